/*
	共通ベース
 */
using UnityEngine;

namespace App.Game.Network
{
	/*
		@brief	通信共通
	*/
	public abstract class ObjBase : App.Network.UserDataObj
	{
		/// <summary>
		/// Response IDs that errorProcess compares against iResponseId; each of the three values
		/// decides which screen closeWindow returns to.
		/// </summary>
		protected enum EResId
		{
			//クエストへ戻る
			RETURN_QUEST     =   2502,
			//イベントクエストへ戻る
			RETURN_EVENT_QUEST   =   2503,
			//クエスト挑戦権へ戻る
			RETURN_CHALLENGE   =   2504,
		};
		
		/// <summary>
		/// Runs INIT to WAIT in openWindow, then WAIT to END in closeWindow, so one error window is
		/// shown per object.
		/// </summary>
		private enum EStep
		{
			INIT = 0,           //初期化
			WAIT,               //待機
			END,                //終了
		}
		
		private bool m_bReturnEventQuest;
		private bool m_bReturnHome;
		private EStep m_Step;

		/// <summary>
		/// The three listed IDs return true while in INIT or WAIT, and only INIT opens a window. In
		/// END, bOpenWindow and bRetry are cleared and false is returned. Every other ID returns
		/// false.
		/// </summary>
		protected sealed override bool errorProcess(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId)
		{
			switch ((EResId)iResponseId)
			{
				//クエストへ戻る、イベントクエストへ戻る、クエスト挑戦権へ戻る、ホームへ戻る
				case EResId.RETURN_QUEST:
				case EResId.RETURN_EVENT_QUEST:
				case EResId.RETURN_CHALLENGE:
					
					switch (m_Step)
					{
						case EStep.INIT:
							// RETURN_QUEST leaves both flags false, so closeWindow falls through
							// to ReturnQuest.
							m_bReturnEventQuest = iResponseId == (int)EResId.RETURN_EVENT_QUEST;
							m_bReturnHome = iResponseId == (int)EResId.RETURN_CHALLENGE;
							
							//ウィンドウを開く
							openWindow();
							break;
							
						case EStep.END:
							//ウィンドウを閉じる
							bOpenWindow = false;
							
							//リトライ
							bRetry = false;
							
							return false;
					}
					
					return true;
			}
			
			return false;
		}
		
		protected override void returnTitleFunc()
		{
			//タイトルへ戻る
			App.Game.Control.TransitionTitle();
		}
		
		private void openWindow()
		{
			string message  = AppSystem.Control.GetMessage( 0 );
			string response = GetResponseDescription();
			// closeWindow is passed as the close callback, so navigation happens only when the
			// player dismisses the window.
			openWindow( message, response, closeWindow );
			
			// Setting WAIT here keeps later calls in this state from opening a second window.
			m_Step = EStep.WAIT;
		}
		
		private void closeWindow()
		{
			//クエスト画面へ戻る
			if( m_bReturnEventQuest )
			{
				//イベント
				App.Game.Control.ReturnEventQuest();
			}
			else if( m_bReturnHome )
			{
				//ホーム
				App.Game.Control.ReturnHome();
			}
			else
			{
				//通常クエスト
				App.Game.Control.ReturnQuest();
			}

			m_Step = EStep.END;
		}
	}
}
