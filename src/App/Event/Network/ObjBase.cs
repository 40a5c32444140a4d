/*
 * Base for event requests that turns the two quest-return error responses into a one-shot flow.
 * The first one opens a communication error window, and closing it sends the player back to the
 * quest or the event quest. Such errors while the window is open are just reported as handled.
 * After it closes they turn off the window and retry and return false, as every other response id
 * does.
 */
using Network;

namespace App.Event.Network
{
	public abstract class ObjBase : App.Network.UserDataObj
	{
		protected enum EResId
		{
			RETURN_QUEST = 2502,
			RETURN_EVENT_QUEST = 2503,
		}

		private enum EStep
		{
			INIT = 0,
			WAIT,
			END,
		};

		private bool m_bReturnEventQuest;
		private EStep m_Step;

		protected ObjBase()
		{
			
		}

		protected sealed override bool errorProcess(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId)
		{
			switch(iResponseId)
			{
			case (int)EResId.RETURN_QUEST:
			case (int)EResId.RETURN_EVENT_QUEST:
				switch(m_Step)
				{
				case EStep.INIT:
					// Remembered here so closeWindow picks the matching return after the player
					// closes the window.
					m_bReturnEventQuest = (iResponseId == (int)EResId.RETURN_EVENT_QUEST);
					openWindow();
					break;
				case EStep.END:
					bOpenWindow = false;
					bRetry = false;
					return false;
				}
				return true;
			}
			return false;
		}

		protected override void returnTitleFunc()
		{
			App.Event.Control.TransitionTitle();
		}

		private void openWindow()
		{
			string title = AppSystem.Control.GetMessage((int)MessageDefine.ESystem.COMMUNICATION_ERROR000);
			string text = GetResponseDescription();
			openWindow(title, text, closeWindow);

			m_Step = EStep.WAIT;
		}
		
		private void closeWindow()
		{
			if(m_bReturnEventQuest)
			{
				App.Event.Control.ReturnEventQuest();
			}
			else
			{
				App.Event.Control.ReturnQuest();
			}
			m_Step = EStep.END;
		}
	};
}
