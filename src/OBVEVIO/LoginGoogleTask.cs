/*
 * Google login through an in-app web view. exec opens a page on the configured server and polls
 * the web view each frame for a message with the path result. On a true result it takes the Google
 * id from that message and posts it through the login request. After the request ends, it waits
 * for the view to be hidden, uninstalls the view and reaches Sleep, which IsEnd treats as
 * finished; a false result hides the view and goes straight to Sleep.
 */
using Network;
using UnityEngine;
using LitJson;

namespace OBVEVIO
{
	/// <summary>
	/// 
	/// RNFのグーグルログイン処理
	/// 
	/// </summary>
	public class LoginGoogleTask : LoginTask
	{
		public const string LoginType = "ggl";
		
		private EPhase m_Phase;
		
		private RequestLoginGoogle m_netLoginObj;
		/// <summary>
		/// Empty until the web view's result message supplies the id.
		/// </summary>
		private string m_GoogleId;
		
		private static string GoogleLoginWebViewURL
		{
			get{ return Define.URI + "GoogleLogin/ReqLogin";}
		}
		
		private class RequestLoginGoogle : LoginObj
		{
			private string m_GoogleId;
			
			public RequestLoginGoogle(string googleId)
			{
				m_GoogleId = googleId;
			}
			
			protected override string getURI()
			{
				return getBaseAddress() + "UserGoogles/reqOBVEVIOGoogleIDLoginApp";
			}
			
			protected sealed override void createPostDataLogin()
			{
				addPostData("google_id", m_GoogleId);
			}
		}
		
		public override string GetLoginType()
		{
			return LoginType;
		}
		
		protected override void initialize()
		{
			m_Phase = EPhase.Init;
			m_GoogleId = string.Empty;
		}
		
		public override void Start()
		{
		}

		public override void StartFromSession(string name = null, string pass = null)
		{
		}
		
		protected override void exec()
		{
			switch (m_Phase)
			{
			case EPhase.Init:
				m_Phase = EPhase.GoogleEnable;
				break;

			case EPhase.Sleep:
				break;

			case EPhase.GoogleEnable:
				createWevView(GoogleLoginWebViewURL);
				m_Phase = EPhase.GoogleEnableWait;
				break;
			
			case EPhase.GoogleEnableWait:
				// PollMessage gives null when nothing is waiting; messages whose path is not
				// result are skipped, and polling goes on next frame.
				WebMediatorMessage message = messageWevView();
				if(message == null)
					break;
				if(message.path != "result")
					break;
				
				DebugLog.Print("result=" + JsonMapper.ToJson(message.args), DebugLog.ECategory.NETWORK);
				
				// Both result and google_id are read from args as strings, and only the exact text
				// true counts as success.
				if((string)message.args["result"] != "true") {
					requestReleaseWevView();
					m_Phase = EPhase.Sleep;
					break;
				}
				
				m_GoogleId = (string)message.args["google_id"];
				m_Phase = EPhase.Login;
				// The hide is requested here, so ReleaseWait later finds the view invisible and
				// can uninstall it.
				requestReleaseWevView();
				break;

			case EPhase.Login:
				m_netLoginObj = new RequestLoginGoogle(m_GoogleId);
				AppSystem.Control.EnQueueNetworkRequest(m_netLoginObj);
				m_Phase = EPhase.LoginWait;
				break;

			case EPhase.LoginWait:
				if (!m_netLoginObj.IsEnd())
				{
					break;
				}

				// User data is stored only when there is no error, but both outcomes move to
				// ReleaseWait; this task never calls setResult.
				if (!m_netLoginObj.IsError())
				{
					LoginObj.SUserData userData = m_netLoginObj.GetUserData();
					setLoginId(userData.user_id);
					setObvevioNickname(userData.nickname);
					setLoginFlag(true);
				}

				m_Phase = EPhase.ReleaseWait;

				break;
				
			case EPhase.Release:
				requestReleaseWevView();
				m_Phase = EPhase.ReleaseWait;
				break;
			case EPhase.ReleaseWait:
				if(releaseWaitWevView() == false)
					break;
				releaseWevView();
				m_Phase = EPhase.Sleep;
				break;
			}
		}
		
		public override bool IsEnd()
		{
			return m_Phase == EPhase.Sleep;
		}
		
		private void createWevView(string url)
		{
			WebMediator.Install ();
			WebMediator.LoadUrl (url);
			// The first and third margins are 5% of screen width and the second and fourth are 20%
			// of height, e.g. 54 and 384 pixels on a 1080x1920 screen.
			WebMediator.SetMargin (
				(int)(Screen.width * 0.050), (int)(Screen.height * 0.200), 
				(int)(Screen.width * 0.050), (int)(Screen.height * 0.200));
			WebMediator.Show ();
		}
		
		private WebMediatorMessage messageWevView()
		{
			return WebMediator.PollMessage ();
		}
		
		private void requestReleaseWevView()
		{
			WebMediator.Hide ();
			// Loading a blank page after hiding replaces the login page inside the view.
			WebMediator.LoadUrl ("about:blank");
		}
		
		private bool releaseWaitWevView()
		{
			// The release counts as complete only when the view reports that it is not visible.
			return WebMediator.IsVisible () == false;
		}
		
		private void releaseWevView()
		{
			WebMediator.unInstall ();
		}
		
		private enum EPhase
		{
			Init,
			Sleep,
			GoogleEnable,
			GoogleEnableWait,
			Login,
			LoginWait,
			Release,
			ReleaseWait,
		}
	}
}
