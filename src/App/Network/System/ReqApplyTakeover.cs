using Network;
using App;

namespace App.Network.System
{
	/// <summary>
	/// 引き継ぎユーザーでログインするリクエスト
	/// </summary>
	public class ReqApplyTakeover : Obj
	{
		private string m_Code = string.Empty;

		/// <summary>
		/// This class derives from Obj rather than UserDataObj. No session_id is sent, and a
		/// session error does not start OAuthTask.
		/// </summary>
		public ReqApplyTakeover( string code )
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

		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "gameSystem/applyTakeover";
		} // getURI()
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		/// <returns>レスポンスを解析するクラス</returns>
		protected override IDeserializer createDeserializer()
		{
			return new Deserializer<SResultApplyTakeover>();
		} // createDeserializer()
	}
}
