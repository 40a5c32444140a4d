/*
 * Runs a three-request token exchange as a state machine that update advances. It fetches a
 * temporary token and session, authorizes the token to get a verifier, then trades the verifier
 * and temporary session for the session id kept in user data. Each phase sends one request and
 * waits for its IsEnd. It then reads that request's typed response before sending the next. A
 * request that fails with response 101 flags a retry, and the chain restarts from AUTH_START with
 * its state cleared. IsEnd turns true only after the session id is stored.
 */
using AppSystem;

namespace App.Network
{
	/// <summary>
	/// リモート通知使用サーバー or ゲームサーバーから認証情報を取得する処理
	/// </summary>
	public class OAuthTask : AppSystem.Task
	{
		/// <summary>
		/// フェイズ
		/// </summary>
		private enum EStep
		{
			AUTH_START,
			FETCH_TOKEN,
			AUTH_TOKEN,
			TOKEN_VERIFIER,
			END,
		}

		/// <summary>
		/// FETCH_TOKEN, AUTH_TOKEN and TOKEN_VERIFIER each wait on the matching request field
		/// below; AUTH_START only sends.
		/// </summary>
		private EStep m_Step;
		private RequsetFetchToken m_ReqFetchToken;
		private AuthorizeTokenObject m_ReqAuthToken;
		private RequsetVerifier m_ReqVerifier;
		/// <summary>
		/// Temporary session id from the fetch response, carried into the verifier request.
		/// </summary>
		private string m_TempSessionID;

		#region RemoteNotification Method
		/// <summary>
		/// リモートプッシュリクエスト 基本クラス
		/// </summary>
		private abstract class RequestBase : UserObj, IRequest
		{
			/// <summary>
			/// These requests derive from UserObj, not UserDataObj, so they post no session_id and
			/// a session error does not start a nested OAuthTask.
			/// </summary>
			private bool m_bAuthorizeRetry = false;
			public bool IsAuthorizeRetry() { return m_bAuthorizeRetry; }
			/// <summary>
			/// Only 101 counts as an authorization failure: retry and the error window are turned
			/// off so the request ends and update restarts the chain. Any other id clears the flag
			/// and leaves the caller's flags untouched.
			/// </summary>
			protected override bool error(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId)
			{
				if(iResponseId == 101)
				{
					bRetry = false;
					bOpenWindow = false;
					m_bAuthorizeRetry = true;
				}
				else
				{
					m_bAuthorizeRetry = false;
				}
				return false;
			}
		}

		/// <summary>
		/// 認証用のトークンを取得するリクエスト
		/// </summary>
		private class RequsetFetchToken : RequestBase
		{
			public RequsetFetchToken() {}

			/// <summary>
			/// アドレスを取得
			/// </summary>
			protected override string getURI()
			{
				return getBaseAddress() + "OAuth/TemporaryCredential";
			}
			protected override global::Network.ObjBase.IDeserializer createDeserializer()
			{
				return new global::Network.ObjBase.Deserializer<ResponseFetchToken>();
			} // createDeserializer()
		} // RequsetFetchToken

		/// <summary>
		/// レスポンスデータ
		/// </summary>
		private class ResponseFetchToken
		{
			/// <summary>
			/// oauth_token
			/// </summary>
			public string oauth_token;

			/// <summary>
			/// oauth_token_secret
			/// </summary>
			public string oauth_token_secret;

			/// <summary>
			/// session_id
			/// </summary>
			public string session_id;
		} // ResponseFetchToken
		
		/// <summary>
		/// 認証用の認証用トークン取得リクエスト
		/// </summary>
		private class RequsetVerifier : RequestBase
		{
			private string m_Verifier;
			private string m_TempSessionID;

			public RequsetVerifier(string verifier, string tempSessionID)
			{
				m_Verifier = verifier;
				m_TempSessionID = tempSessionID;
			}

			/// <summary>
			/// アドレスを取得
			/// </summary>
			protected override string getURI()
			{
				return getBaseAddress() + "OAuth/TokenCredential";
			}

			/// <summary>
			/// Obj.createPostData posts platform_id first, then these four fields; session_id here
			/// is the temporary one from the fetch step, since AUTH_START cleared the stored
			/// session.
			/// </summary>
			protected override void createBasePostData()
			{
				this.addPostData("user_id", Data.GetUserData().UserId);
				this.addPostData("verifier", m_Verifier);
				this.addPostData("session_id", m_TempSessionID);
				this.addPostData("device_id", Common.Device.getDeviceId());
			}
			protected override global::Network.ObjBase.IDeserializer createDeserializer()
			{
				return new global::Network.ObjBase.Deserializer<ResponseVerifier>();
			} // createDeserializer()
		} // RequsetVerifier

		/// <summary>
		/// レスポンスデータ
		/// </summary>
		private class ResponseVerifier
		{
			/// <summary>
			/// session_id
			/// </summary>
			public string session_id;
		} // ResponseVerifier

		/// <summary>
		/// サーバー に認証用トークンを生成して返却するよう に要求するメッセージに関連する結果を処理するクラス
		/// </summary>
		private class AuthorizeTokenObject : OBVEVIO.AuthorizeTokenObject, IRequest
		{
			/// <summary>
			/// Same 101 handling as RequestBase, repeated because this class derives from
			/// OBVEVIO.AuthorizeTokenObject instead.
			/// </summary>
			private bool m_bAuthorizeRetry = false;
			public bool IsAuthorizeRetry() { return m_bAuthorizeRetry; }
			public AuthorizeTokenObject(string OAuthToken) : base(OAuthToken) {}
			protected override bool error(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId)
			{
				if(iResponseId == 101)
				{
					m_bAuthorizeRetry = true;
					bRetry = false;
					bOpenWindow = false;
				}
				else
				{
					m_bAuthorizeRetry = false;
				}
				return false;
			}
		} // AuthorizeTokenObject
		#endregion

		/// <summary>
		/// リクエストクラスに持たせるインターフェース
		/// </summary>
		private interface IRequest
		{
			/// <summary>
			/// 認証エラーによるリトライを必要とするかどうか
			/// </summary>
			bool IsAuthorizeRetry();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public OAuthTask()
		{
			DebugLog.Print("**** OAuthTask ****", DebugLog.ECategory.NETWORK);
		} // OAuthTask()

		/// <summary>
		/// 終了チェック
		/// </summary>
		public override bool IsEnd()
		{
			return m_Step == EStep.END;
		} // IsEnd()

		protected override void init()
		{
			// Only the phase is reset here; the first update in AUTH_START clears the request
			// fields and the stored session.
			m_Step = EStep.AUTH_START;
		} // init()

		protected override void update()
		{
			switch(m_Step)
			{
			case EStep.AUTH_START:
				{
					m_ReqFetchToken		= null;
					m_ReqAuthToken		= null;
					m_ReqVerifier		= null;
					m_TempSessionID		= null;

					// Cleared so an old session cannot outlive a restart; only TOKEN_VERIFIER
					// stores a new one.
					Data.GetUserData().SessionID = null;

					m_ReqFetchToken = new RequsetFetchToken();
					AppSystem.Control.NetworkRequest(m_ReqFetchToken);
					m_Step = EStep.FETCH_TOKEN;
				}
				break;
			case EStep.FETCH_TOKEN:
				{	
					// Still in flight: stay in this phase and poll again on the next update.
					if(m_ReqFetchToken.IsEnd() == false)
					{
						break;
					}
					
					// Checked before reading the response, so data from a failed fetch is never
					// used.
					if(m_ReqFetchToken.IsAuthorizeRetry() == true)
					{
						m_Step = authorizeRetry();
						break;
					}
					
					ResponseFetchToken responseData = m_ReqFetchToken.GetResponseData<ResponseFetchToken>();
					m_TempSessionID = responseData.session_id;
					m_ReqAuthToken = new AuthorizeTokenObject(responseData.oauth_token);
					AppSystem.Control.NetworkRequest(m_ReqAuthToken);
					
					// 使い終わったので解放しておく
					m_ReqFetchToken = null;
					m_Step = EStep.AUTH_TOKEN;
				}
				break;
			case EStep.AUTH_TOKEN:
				{
					if(m_ReqAuthToken.IsEnd() == false)
					{
						break;
					}

					if(m_ReqAuthToken.IsAuthorizeRetry() == true)
					{
						m_Step = authorizeRetry();
						break;
					}

					OBVEVIO.ResponseAuthorizeToken response1 = m_ReqAuthToken.GetResponseData<OBVEVIO.ResponseAuthorizeToken>();
					// The verifier is paired with the temporary session from the fetch step; both
					// go into the final request.
					m_ReqVerifier = new RequsetVerifier(response1.verifier, m_TempSessionID);
					AppSystem.Control.NetworkRequest(m_ReqVerifier);
					
					// 使い終わったので解放しておく
					m_ReqAuthToken = null;
					m_Step = EStep.TOKEN_VERIFIER;
				}
				break;
			case EStep.TOKEN_VERIFIER:
				{
					if(m_ReqVerifier.IsEnd() == false)
					{
						break;
					}

					if(m_ReqVerifier.IsAuthorizeRetry() == true)
					{
						m_Step = authorizeRetry();
						break;
					}
					
					ResponseVerifier responseData = m_ReqVerifier.GetResponseData<ResponseVerifier>();
					// This replaces the session cleared at AUTH_START; UserDataObj requests post
					// it as session_id.
					Data.GetUserData().SessionID = responseData.session_id;

					// 使い終わったので解放しておく
					m_ReqVerifier = null;
					m_Step = EStep.END;
				}
				break;
			}
		} // update()

		/// <summary>
		/// 終了処理
		/// </summary>
		protected override void cleanUp(){}

		/// <summary>
		/// 認証エラーリトライ
		/// </summary>
		private EStep authorizeRetry()
		{
			// The chain restarts from the first request rather than the failed step, because the
			// tokens and temporary session belong to one run.
			DebugLog.Print("Auth Error! Retry Start", DebugLog.ECategory.NETWORK);
			return EStep.AUTH_START;
		}
	} // OAuthTask
} // App.Network
