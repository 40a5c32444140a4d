/*
 * Posts the current user's id, the game id and an OAuth token to the platform's
 * OAuth/AuthorizeToken path, then reads the reply into ResponseAuthorizeToken, whose only field is
 * verifier.
 */
namespace OBVEVIO
{
	/// <summary>
	/// RNFサーバーに認証用トークンを承認させ, verifierを受け取るリクエスト.
	/// </summary>
	public class AuthorizeTokenObject : NetWorkObj
	{
		/// <summary>
		/// The token is kept from construction and sent unchanged in the post body.
		/// </summary>
		private string m_OAuthToken;

		public AuthorizeTokenObject(string OAuthToken)
		{
			m_OAuthToken = OAuthToken;
		}

		protected override string getURI()
		{
			return getBaseAddress() + "OAuth/AuthorizeToken";
		}

		protected override void createPostDataContents()
		{
			// The user id is read when the post data is built, not when the object is constructed.
			addPostData("user_id", App.Data.GetUserData().UserId);
			addPostData("game_id", Define.GameId);
			addPostData("oauth_token", m_OAuthToken);
		}

		protected override IDeserializer createDeserializer()
		{
			return new Deserializer<ResponseAuthorizeToken>();
		}
	}

	/// <summary>
	/// OAuth/AuthorizeToken のレスポンス
	/// </summary>
	public class ResponseAuthorizeToken
	{
		public string verifier;
	}
}
