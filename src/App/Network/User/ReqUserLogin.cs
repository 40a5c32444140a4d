using Network;
using App;

namespace App.Network.User
{
	/// <summary>
	/// ログインリクエスト
	/// </summary>
	public class ReqUserLogin : UserDataObj
	{
		public ReqUserLogin()
		{
		}


		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getURI()
		{
			// As a UserDataObj, a session error here runs OAuthTask and then retries the login.
			return getBaseAddress() + "gameUserSystem/loginUser";
		}

		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		protected override IDeserializer createDeserializer()
		{
			return new Deserializer<SResultLogin>();
		} // createDeserializer()
	}
}
