/*
 * Logs in with the device identifier. exec runs once per frame through INIT, LOGIN, LOGIN_WAIT and
 * SLEEP, sends one request that posts the device id, and on success stores the returned user id
 * and nickname in the base LoginTask.
 */
using Network;

namespace OBVEVIO
{
	/// <summary>
	/// 
	/// RNFのログインデバイス処理
	/// 
	/// </summary>
	public class LoginDeviceTask : LoginTask
	{
		public const string LoginType = "device";

		/// <summary>
		/// initialize resets this to INIT; SLEEP is final because exec has no case for it.
		/// </summary>
		private EPhase m_Phase;
		
		private RequestLoginOBVEVIODevice m_netLoginObj;
		
		private class RequestLoginOBVEVIODevice : LoginObj
		{
			private string m_DeviceId;
			
			public RequestLoginOBVEVIODevice(string deviceId)
			{
				m_DeviceId = deviceId;
			}
			
			protected override string getURI()
			{
				return getBaseAddress() + "UserDevices/reqOBVEVIODeviceIDLoginApp";
			}
			
			protected sealed override void createPostDataLogin()
			{
				addPostData("device_id", m_DeviceId);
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
			switch (m_Phase)
			{
			case EPhase.INIT:
				m_Phase = EPhase.LOGIN;
				break;
				
			case EPhase.LOGIN:
				// The request object is kept so LOGIN_WAIT can poll it on later frames.
				m_netLoginObj = new RequestLoginOBVEVIODevice (Common.Device.getDeviceId ());
				AppSystem.Control.EnQueueNetworkRequest(m_netLoginObj);
				m_Phase = EPhase.LOGIN_WAIT;
				break;
			case EPhase.LOGIN_WAIT:
				// The error check comes first, so a request that has ended with an error counts as
				// a failure, not a success.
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
			LOGIN,
			LOGIN_WAIT,
			SLEEP,
		}
	}
}
