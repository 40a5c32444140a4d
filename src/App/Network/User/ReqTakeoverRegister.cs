using Network;
using App;

namespace App.Network.User
{
	/// <summary>
	/// 引き継ぎ登録した結果に付与される情報
	/// </summary>
	public class TakeoverData
	{
		/// <summary>
		/// 引き継ぎコード
		/// </summary>
		public string code;

		/// <summary>
		/// コードの有効期限
		/// </summary>
		public int limit_time;
	}

	/// <summary>
	/// 引き継ぎコード発行のリクエストの有無を確認するリクエスト
	/// </summary>
	public class ReqCheckTakeoverRegister : UserDataObj
	{
		/// <summary>
		/// No request-specific fields, so only session_id and device_id are posted.
		/// </summary>
		public ReqCheckTakeoverRegister()
		{}
		
		protected override string getURI()
		{
			return getBaseAddress() + "gameUsers/checkRegisterTakeover";
		} // getURI()
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		/// <returns>レスポンスを解析するクラス</returns>
		protected override IDeserializer createDeserializer()
		{
			return new Deserializer<SCheckTakeoverRegister>();
		} // createDeserializer()
	}

	/// <summary>
	/// 引き継ぎ登録リクエスト
	/// </summary>
	public class ReqTakeoverRegister : UserDataObj
	{
		/// <summary>
		/// チケットの更新を要求するかどうか
		/// </summary>
		private bool m_ReqRenew = false;

		/// <summary>
		/// reqRenew defaults to false, so calling this with no arguments registers without asking
		/// for renewal.
		/// </summary>
		public ReqTakeoverRegister( bool reqRenew = false )
		{
			m_ReqRenew = reqRenew;
		}
		
		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected override void createPostDataContents()
		{
			// 要請フラグ
			this.addPostData("req_renew", m_ReqRenew);
		} // createPostDataContents()

		protected override string getURI()
		{
			return getBaseAddress() + "gameUsers/registerTakeover";
		} // getURI()
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		/// <returns>レスポンスを解析するクラス</returns>
		protected override IDeserializer createDeserializer()
		{
			// The response is parsed as SResultTakeoverRegister. TakeoverData describes the code
			// and limit_time values that go with a registration.
			return new Deserializer<SResultTakeoverRegister>();
		} // createDeserializer()
	}
}
