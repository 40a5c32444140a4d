/*
 * Facebook login. exec first asks the shared social networking manager to enable Facebook, then
 * waits frame by frame until the manager reports an error or a logged-in user. It then posts that
 * user's Facebook id through the login request and, on success, records the returned user id and
 * nickname. An error in either wait ends in SLEEP with an ERROR result.
 */
using Network;

namespace OBVEVIO
{
	/// <summary>
	/// 
	/// RNFのFacebookログイン処理
	/// 
	/// </summary>
	public class LoginFacebookTask : LoginTask
	{
		public const string LoginType = "fb";
		
		private EPhase m_Phase;
		
		private RequestLoginOBVEVIOFacebook m_netLoginObj;
		
		private class RequestLoginOBVEVIOFacebook : LoginObj
		{
			private string m_FacebookId;
			
			public RequestLoginOBVEVIOFacebook(string facebookId)
			{
				m_FacebookId = facebookId;
			}
			
			protected override string getURI()
			{
				return getBaseAddress() + "UserFacebooks/reqOBVEVIOFacebookIDLoginApp";
			}
			
			protected sealed override void createPostDataLogin()
			{
				addPostData("facebook_id", m_FacebookId);
			}
		}
		
		public override string GetLoginType()
		{
			return LoginType;
		}
		
		protected override void initialize()
		{
			m_Phase = EPhase.INIT;
		}
		
		public override void Start()
		{
		}

		public override void StartFromSession(string name = null, string pass = null)
		{
		}
		
		protected override void exec()
		{
			// Fetched every frame; LOGIN reads the Facebook user id from this singleton after the
			// enable step has finished.
			SocialNetworkingManager manager = SocialNetworkingManager.Instance;
			switch (m_Phase)
			{
			case EPhase.INIT:
				m_Phase = EPhase.FACEBOOK_ENABLE;
				break;
			case EPhase.FACEBOOK_ENABLE:
				manager.EnableFacebook();
				m_Phase = EPhase.FACEBOOK_ENABLE_WAIT;
				break;
			case EPhase.FACEBOOK_ENABLE_WAIT:
				// The task stays in this phase for as long as the manager reports neither an error
				// nor a login; there is no time limit here.
				if (manager.IsErrorFacebook)
				{
					m_Phase = EPhase.SLEEP;
					setResult(EResult.ERROR);
				}
				else if (manager.IsLoginFacebook)
				{
					m_Phase = EPhase.LOGIN;
				}
				break;

			case EPhase.LOGIN:
				// facebookUserId is read only after the manager has reported a login in
				// FACEBOOK_ENABLE_WAIT.
				m_netLoginObj = new RequestLoginOBVEVIOFacebook (manager.facebookUserId);
				AppSystem.Control.EnQueueNetworkRequest(m_netLoginObj);
				m_Phase = EPhase.LOGIN_WAIT;
				break;
			case EPhase.LOGIN_WAIT:
				if (m_netLoginObj.IsError())
				{
					setResult(EResult.ERROR);
					m_Phase = EPhase.SLEEP;
				}
				else if (m_netLoginObj.IsEnd())
				{
					LoginObj.SUserData userData = m_netLoginObj.GetUserData();
					setLoginId(userData.user_id);
					setObvevioNickname(userData.nickname);
					setLoginFlag(true);
					setResult(EResult.SUCCESS);
					m_Phase = EPhase.SLEEP;
				}
				break;
			}
		}
		
		private enum EPhase
		{
			INIT,
			FACEBOOK_ENABLE,
			FACEBOOK_ENABLE_WAIT,
			LOGIN,
			LOGIN_WAIT,
			SLEEP,
		}
	}
}
