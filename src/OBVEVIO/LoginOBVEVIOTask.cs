/*
 * Account login by user name and password. exec posts both values through a login request; on
 * success it stores the returned user id and nickname and also the credentials themselves through
 * setLoginUser. Start or StartFromSession fills the credentials before exec reaches LOGIN, and
 * StartFromSession also marks the run as automatic.
 */
using Network;

namespace OBVEVIO
{
	public class LoginOBVEVIOTask : LoginTask
	{
		public const string LoginType = "obvevio";
		
		private EPhase m_Phase;
		
		private string m_UserName;
		private string m_Password;
		/// <summary>
		/// Set by StartFromSession and cleared after a successful login; nothing else in this class
		/// reads it.
		/// </summary>
		private bool m_AutoLogin;
		private RequestLoginOBVEVIO m_netLoginObj;

		private class RequestLoginOBVEVIO : LoginObj
		{
			private string m_UserName;
			private string m_UserPassword;
			
			public RequestLoginOBVEVIO(string userName, string userPass)
			{
				m_UserName = userName;
				m_UserPassword = userPass;
			}
			
			protected override string getURI()
			{
				return getBaseAddress() + "UserParams/reqObvevioLoginApp";
			}
			
			protected sealed override void createPostDataLogin()
			{
				addPostData("user_name", m_UserName);
				addPostData("password", m_UserPassword);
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
			m_UserName = string.Empty;
			m_Password = string.Empty;
			m_UserName = "test";
			m_Password = "1234";
		}

		public override void StartFromSession(string name = null, string pass = null)
		{
			m_UserName = name;
			m_Password = pass;
			m_AutoLogin = true;
		}
		
		protected override void exec()
		{
			switch (m_Phase)
			{
			case EPhase.INIT:
				m_Phase = EPhase.LOGIN;
				break;
				
			case EPhase.LOGIN:
				// The credentials are read when LOGIN runs, so Start or StartFromSession must be
				// called before the first exec that reaches this phase.
				m_netLoginObj = new RequestLoginOBVEVIO(m_UserName, m_Password);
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
					// Unlike the device, Facebook and Google tasks, this one also records the
					// credentials on success.
					setLoginUser(m_UserName, m_Password);
					setLoginFlag(true);
					setResult(EResult.SUCCESS);
					if (m_AutoLogin)
					{
						m_AutoLogin = false;
					}
					m_Phase = EPhase.SLEEP;
				}
				break;
			}
		}
		
		private enum EPhase
		{
			INIT,
			LOGIN,
			LOGIN_WAIT,
			SLEEP,
		}
	}
}
