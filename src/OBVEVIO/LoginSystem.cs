/*
 * Handles one login, logout or destroy request at a time from a per-frame update callback. The
 * public calls record a requested phase only when the system is idle (m_ReqPhase is WAIT), and
 * update copies that request into m_Phase. For LOGIN it creates a LoginTask of the chosen type and
 * advances it until it ends; on success it keeps the user id and nickname and writes an
 * RC4-encrypted JSON session to PlayerPrefs. LoginFromSession reuses the saved session's login
 * type and credentials, Logout deletes the session, and callers poll IsBusy, IsSuccess, IsError or
 * GetState for the outcome.
 */
using LitJson;
using UnityEngine;
using System;
using System.Text;

namespace OBVEVIO
{
	/// <summary>
	/// 
	/// RNFのログイン処理
	/// 
	/// </summary>
	public class LoginSystem : AppSystem.Base
	{
		public enum EType
		{
			OBVEVIO,
			GOOGLE,
			FACEBOOK,
			TWITTER,
			DEVICE,
		}
		
		public enum EState
		{
			BUSY,
			SUCCESS,
			CANCEL,
			ERROR,
		}
		
		protected class SessionData
		{
			/// <summary>
			/// Holds one of the LoginType strings from the task classes; createLoginTask maps it
			/// back to an EType.
			/// </summary>
			public string type;
			public string name;
			public string password;
			public DateTime date;
		}
		
		private EType m_LoginType;
		private EState m_State;
		private EPhase m_Phase;
		/// <summary>
		/// The request pending from the public methods; WAIT means idle, and phaseEnd resets both
		/// phases to WAIT so that a new request is accepted.
		/// </summary>
		private EPhase m_ReqPhase;
		private EMode m_Mode;
		private SessionData m_SessionData;

		private LoginTask m_LoginTask;
		
		private string m_OBVEVIOLoginId;
		private string m_OBVEVIONickname;
		
		private enum EMode
		{
			Normal,
			SessionStart,
		}
		
		private enum EPhase
		{
			WAIT,
			LOGIN,
			LOGIN_WAIT,
			LOGOUT,
			DESTROY,
			DESTROY_WAIT,
		}
		
		public LoginSystem()
		{
			CreateBehaviour();
			// Loads any saved session before the first update, so IsValidSession and
			// LoginFromSession can use it.
			sessionDataLoad();
			
			// ログイン状態のチェックもしているので
			m_State = EState.BUSY;
		}

		/*	RNFでセッション暗号化に使用している値なので、
		 * 	暗号化にセッション情報以外を残す際には注意が必要。
		 */
		private static readonly byte[] c_m_aPassword = Encoding.UTF8.GetBytes(Define.SessionPass);

		protected override void createBehaviour()
		{
			setCallback(BehaviourObj.ECallbackType.UPDATE, new System.Action(update));
		}
		
		protected override string getObjName()
		{
			return "OBVEVIOLoginSystem";
		}
		
		public void Login(EType loginType)
		{
			// A request made while another is pending is ignored without any state change; the
			// same guard is used by LoginFromSession, Logout and Destroy.
			if (m_ReqPhase != EPhase.WAIT)
			{
				return ;
			}
			
			m_State = EState.BUSY;
			m_LoginType = loginType;
			m_Mode = EMode.Normal;
			m_ReqPhase = EPhase.LOGIN;
		}
		
		public void LoginFromSession()
		{
			if (m_ReqPhase != EPhase.WAIT)
			{
				return ;
			}
			
			m_State = EState.BUSY;
			m_Mode = EMode.SessionStart;
			m_ReqPhase = EPhase.LOGIN;
		}
		
		public bool IsLogin()
		{
			// Depends only on the stored user id, not on m_State, so a failed login after an
			// earlier success still reports true.
			return m_OBVEVIOLoginId != null;
		}
		
		public void Logout()
		{
			if (m_ReqPhase != EPhase.WAIT)
			{
				return ;
			}
			
			m_State = EState.BUSY;
			m_ReqPhase = EPhase.LOGOUT;
		}
		
		public string GetOBVEVIOUserId()
		{
			return m_OBVEVIOLoginId;
		}
		
		public string GetOBVEVIONickname()
		{
			return m_OBVEVIONickname;
		}
		
		public bool IsBusy()
		{
			return m_State == EState.BUSY;
		}
		
		public bool IsSuccess()
		{
			return m_State == EState.SUCCESS;
		}

		public bool IsError()
		{
			return m_State == EState.ERROR;
		}

		public EState GetState()
		{
			return m_State;
		}
		
		public void Destroy()
		{
			if (m_ReqPhase != EPhase.WAIT)
			{
				return ;
			}
			
			m_State = EState.BUSY;
			m_ReqPhase = EPhase.DESTROY;
		}
		
		public virtual bool IsValidSession()
		{
			if (m_SessionData == null)
			{
				return false;
			}
			
			// A session counts as valid when its type string is non-empty, whatever its name,
			// password or date.
			return !string.IsNullOrEmpty(m_SessionData.type);
		}

		private void update()
		{
			switch (m_Phase)
			{
			// Covers WAIT; a pending request is copied here and acted on in the next update, one
			// frame after it was made.
			default:
				if (m_ReqPhase != EPhase.WAIT)
				{
					m_Phase = m_ReqPhase;
				}
				break;
				
			case EPhase.LOGIN:
				createLoginTask();
				m_Phase = EPhase.LOGIN_WAIT;
				break;
			case EPhase.LOGIN_WAIT:
				// The task is advanced only from here, so its exec runs only while the system is
				// in LOGIN_WAIT.
				m_LoginTask.Update();
				if (m_LoginTask.IsEnd())
				{
					if (m_LoginTask.IsLogin())
					{
						m_OBVEVIOLoginId = m_LoginTask.GetLoginId();
						m_OBVEVIONickname = m_LoginTask.GetObvevioNickname();
						
						sessionDataSave(
							m_LoginTask.GetLoginType(),
							m_LoginTask.GetAccountName(),
							m_LoginTask.GetAccountPass());
						// On failure the task is neither cleaned up nor cleared; the next login
						// replaces it.
						m_LoginTask.CleanUp();
						m_LoginTask = null;
						
						m_State = EState.SUCCESS;
					}
					else
					{
						m_State = EState.ERROR;
					}
					phaseEnd();
				}
				break;
			
			case EPhase.LOGOUT:
				sessionDataDelete();
				m_SessionData = null;
				m_OBVEVIOLoginId = null;
				m_OBVEVIONickname = null;
				
				m_State = EState.SUCCESS;				
				phaseEnd();
				break;
			
			case EPhase.DESTROY:
				// DESTROY_WAIT is never left and m_ReqPhase stays DESTROY, so later requests are
				// ignored and m_State stays BUSY.
				UnityEngine.Object.Destroy(getGameObject());
				m_Phase = EPhase.DESTROY_WAIT;
				break;
			case EPhase.DESTROY_WAIT:
				break;
			}
		}
		
		private void phaseEnd()
		{
			m_Phase = EPhase.WAIT;
			m_ReqPhase = EPhase.WAIT;
		}
		
		protected virtual void sessionDataLoad()
		{
			string data = PlayerPrefs.GetString(Define.SessionSaveKey, string.Empty);
			if (string.IsNullOrEmpty(data))
			{
				return ;
			}
			
			// The saved string is JSON encrypted with the fixed session key; a missing or empty
			// pref leaves m_SessionData null.
			m_SessionData = JsonMapper.ToObject<SessionData>(
				Common.Utility.DecryptRc4 (data, c_m_aPassword));
		}
		
		protected virtual void sessionDataSave(string loginType, string name, string password)
		{
			m_SessionData = new SessionData();
			m_SessionData.type = loginType;
			m_SessionData.name = name;
			m_SessionData.password = password;
			m_SessionData.date = DateTime.Now;
			
			// Replaces any previous session, and the stored date is the local time of the save.
			string data = Common.Utility.EncryptRc4(JsonMapper.ToJson(m_SessionData), c_m_aPassword);
			PlayerPrefs.SetString(Define.SessionSaveKey, data);
			PlayerPrefs.Save();
		}
		
		protected virtual void sessionDataDelete()
		{
			PlayerPrefs.DeleteKey(Define.SessionSaveKey);
		}

		private void createLoginTask()
		{
			// セッションでの起動かチェック
			// また、セッションでの起動ならログイン方法をセッション情報に合わせる
			bool isSession = IsValidSession() && m_Mode == EMode.SessionStart;
			if (isSession)
			{
				// A type that matches none of the known strings leaves m_LoginType unchanged, e.g.
				// OBVEVIO, the enum's zero value, on first use.
				if (m_SessionData.type == LoginDeviceTask.LoginType)
				{
					m_LoginType = EType.DEVICE;
				}
				else
				if (m_SessionData.type == LoginOBVEVIOTask.LoginType)
				{
					m_LoginType = EType.OBVEVIO;
				}
				else
				if (m_SessionData.type == LoginGoogleTask.LoginType)
				{
					m_LoginType = EType.GOOGLE;
				}
				else
				if (m_SessionData.type == LoginFacebookTask.LoginType)
				{
					m_LoginType = EType.FACEBOOK;
				}
				else
				if (m_SessionData.type == LoginTwitterTask.LoginType)
				{
					m_LoginType = EType.TWITTER;
				}
			}
			
			switch (m_LoginType)
			{
			case EType.DEVICE:
				m_LoginTask = new LoginDeviceTask();
				break;
			case EType.OBVEVIO:
				m_LoginTask = new LoginOBVEVIOTask();
				break;
			case EType.GOOGLE:
				m_LoginTask = new LoginGoogleTask();
				break;
			case EType.FACEBOOK:
				m_LoginTask = new LoginFacebookTask();
				break;
			case EType.TWITTER:
				m_LoginTask = new LoginTwitterTask();
				break;
			}
			
			DebugLog.Print("LoginTaskType = " + m_LoginType , DebugLog.ECategory.NETWORK);
			
			// Init runs before Start or StartFromSession; the session path passes the stored name
			// and password, which the device, Facebook and Google tasks ignore.
			m_LoginTask.Init();
			
			if (isSession)
			{
				m_LoginTask.StartFromSession(m_SessionData.name, m_SessionData.password);
			}
			else
			{
				m_LoginTask.Start();
			}
		}
	}
}
