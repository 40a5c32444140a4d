/*
 * Base for requests tied to a signed-in user: it posts session_id and device_id before each
 * subclass's own fields and takes over error handling. error is called again while it returns
 * true. For session errors it runs a nested OAuthTask, one update per call, then asks for a retry
 * with no window. For the quit and return-title ids it shows a window once and ends after that
 * window's callback runs. Any other id goes to errorProcess.
 */
using System;
using AppSystem;

namespace App.Network
{
	/// <summary>
	/// ゲーム進行を管理するユーザーデータを必要とするリクエストオブジェクト
	/// </summary>
	public abstract class UserDataObj : UserObj
    {
		/// <summary>
		/// 認証状態
		/// </summary>
		private enum EAuthorizeError
		{
			NONE,
			WAIT
		} // enum EAuthorizeError

		#region CanAccess
		/// <summary>
		/// NONE until a session error creates m_Task; WAIT while that task is being stepped.
		/// </summary>
		private EAuthorizeError m_AuthorizeError = EAuthorizeError.NONE;

		/// <summary>
		/// 認証タスク
		/// </summary>
		private AppSystem.Task m_Task;
		#endregion

		/// <summary>
		/// ウィンドウを閉じた時の処理
		/// </summary>
		private global::System.Action m_Callback;

		#region Post Data
		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected sealed override void createBasePostData()
		{
			this.addPostData("session_id", Data.GetUserData().SessionID);
			this.addPostData("device_id", Common.Device.getDeviceId());
			this.createPostDataContents();
		} // createBasePostData()

		/// <summary>
		/// リクエストクラス個別のデータを作成する
		/// </summary>
		protected virtual void createPostDataContents() {}
		#endregion

		#region Response Data
		#region エラーハンドリング
		/// <summary>
		/// 終了状態
		/// </summary>
		private enum EStep
		{
			/// <summary>
			/// 初期化
			/// </summary>
			INIT,

			/// <summary>
			/// 汎用ウィンドウ表示中
			/// </summary>
			WAIT,

			/// <summary>
			/// 終了
			/// </summary>
			END
		} // enum EStep

		/// <summary>
		/// Starts as INIT by default and tracks the quit or return-title window. No branch handles
		/// WAIT, so error keeps returning true until the callback sets END.
		/// </summary>
		private EStep m_Step;

		#region Create Response
		/// <summary>
		/// エラーを処理する
		/// </summary>
		/// <returns>true:継続 false:終了</returns>
		protected sealed override bool error(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId)
		{
			// Ids 5, 100 and 101 all mean the session must be set up again.
			switch(iResponseId)
			{
			// 認証がまだできていない場合は認証を行う
			case (int)EResId.ERROR_SESSION:
			case 100:
			case 101:
				{
					// The first call creates and starts the task and returns true. Each later call
					// steps it once, and when it ends the request retries with no window.
					if(m_AuthorizeError == EAuthorizeError.NONE)
					{
						m_AuthorizeError = EAuthorizeError.WAIT;
						m_Task = new OAuthTask();
						m_Task.Init();
					}
					else
					{
						m_Task.Update();
						if(m_Task.IsEnd() == true)
						{
							m_Task = null;
							m_AuthorizeError = EAuthorizeError.NONE;
							bOpenWindow = false;
							bRetry = true;
							return false;
						}
					}
				}
				break;
			case (int)EResId.QUIT_APPLICATION:
			case (int)EResId.RETURN_TITLE:
				{
					switch(m_Step)
					{
					case EStep.INIT:
						{
							if(iResponseId == (int)EResId.QUIT_APPLICATION)
							{
								openWindow(quit);
							}
							else
							{
								openWindow(returnTitle);
							}
						}
						break;
					case EStep.END:
						{
							bOpenWindow = false;
							bRetry = false;
							return false;
						}
					}
				}
				break;

			// 通常のエラー処理
			default:
				{
					return errorProcess(ref bOpenWindow, ref bOpenSelectWindow, ref bRetry, iResponseId);
				} // break
			} // switch

			return true;
		} // error()

		/// <summary>
		/// エラー用の画面を表示する
		/// </summary>
		private void openWindow(global::System.Action callback)
		{
			m_Callback = callback;

			string title = Control.GetMessage(0);
			string description = this.GetResponseDescription();
			base.openWindow(title, description, closeWindow);

			// Set after opening so later calls wait instead of opening a second window.
			m_Step = EStep.WAIT;
		} // openWindow()

		/// <summary>
		/// エラー用の画面を閉じる
		/// </summary>
		private void closeWindow()
		{
			m_Callback();
		} // closeWindow()
		#endregion

		#region End Extension
		/// <summary>
		/// アプリケーションを停止する
		/// </summary>
		private void quit()
		{
			// Application.Quit does nothing in the Unity editor, so setting END is what lets the
			// request finish there.
			UnityEngine.Application.Quit();
			m_Step = EStep.END;
		} // quit()

		/// <summary>
		/// タイトルへ戻す
		/// </summary>
		private void returnTitle()
		{
			returnTitleFunc();
			m_Step = EStep.END;
		} // returnTitle()

		/// <summary>
		/// タイトルへ戻す
		/// </summary>
		protected virtual void returnTitleFunc() {}
		
		/// <summary>
		/// エラー毎の処理を実行する
		/// </summary>
		protected virtual bool errorProcess(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId) { return false; } 
		#endregion
		#endregion
		#endregion
	}
}
