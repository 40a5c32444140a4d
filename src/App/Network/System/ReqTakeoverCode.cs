using Network;
using App;

namespace App.Network.System
{
	/// <summary>
	/// 引き継ぎコード確認時の対象ユーザー情報
	/// </summary>
	public class TakeoverConfirmData
	{
		/// <summary>
		/// 対象となるユーザーID
		/// </summary>
		public string user_id;

		/// <summary>
		/// 対象となるユーザーのニックネーム
		/// </summary>
		public string nickname;

		public int lv;
	}

	/// <summary>
	/// 引き継ぎコード検証リクエスト
	/// </summary>
	public class ReqCheckTakeoverCode : Obj
	{
		private string m_Code = string.Empty;

		/// <summary>
		/// Sends the same code and device_id fields as ReqApplyTakeover, but without session_id and
		/// to the check endpoint.
		/// </summary>
		public ReqCheckTakeoverCode( string code )
		{
			m_Code = code;
		}
		
		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected sealed override void createBasePostData()
		{
			// 引継ぎコード
			this.addPostData("code", m_Code);
			// デバイスID
			this.addPostData("device_id", Common.Device.getDeviceId());
		} // createBasePostData()

		protected override string getURI()
		{
			return getBaseAddress() + "gameSystem/checkTakeoverCode";
		} // getURI()
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		/// <returns>レスポンスを解析するクラス</returns>
		protected override IDeserializer createDeserializer()
		{
			// The response is parsed as SCheckTakeoverCode.
			return new Deserializer<SCheckTakeoverCode>();
		} // createDeserializer()
	}
}
