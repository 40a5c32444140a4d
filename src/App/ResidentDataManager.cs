/*
 * Loads the common message resource when the behaviour starts. Once the resource load queue is
 * empty, it registers itself with the static ResidentDataControl and deactivates its own game
 * object. Static lookups made before that registration get an empty string rather than reaching a
 * manager whose messages are not set yet.
 */
namespace App
{
	public static class ResidentDataControl
	{
		private static ResidentDataManager s_m_Instance;
		
		public static void SetInstance(ResidentDataManager instance)
		{
			s_m_Instance = instance;
		}
		
		public static string GetCommonMessage(int iIndex)
		{
			if (s_m_Instance == null)
			{
				return string.Empty;
			}
			return s_m_Instance.GetCommonMessage(iIndex);
		}
	}
	public class ResidentDataManager : AppSystem.Base
	{
		private Message.Manager m_CommonMessageManager;
		
		public string GetCommonMessage(int iIndex)
		{
			return this.m_CommonMessageManager.GetMessage(iIndex);
		}
		
		protected override void createBehaviour()
		{
			this.setCallback(BehaviourObj.ECallbackType.START, new System.Action(this.start));
			this.setCallback(BehaviourObj.ECallbackType.UPDATE, new System.Action(this.update));
		}
		
		protected override string getObjName()
		{
			return "MenuCommonCreater";
		}
		
		private void start()
		{
			// The message data arrives asynchronously in loadedCommonMessage, which builds the
			// message manager under this object.
			AppSystem.Control.LoadResource(new AppSystem.ResourceLoadSuccessCallback(this.loadedCommonMessage), ResourceDefine.ECategory.MESSAGE, 2);
		}
		
		private void update()
		{
			if (AppSystem.Control.GetNumQue() > 0)
			{
				return;
			}
			this.getGameObject().SetActive(false);
			// Registration waits until the queue drains, so the manager created in
			// loadedCommonMessage exists before any static lookup reaches it.
			ResidentDataControl.SetInstance(this);
		}
		
		private void loadedCommonMessage(UnityEngine.Object obj)
		{
			this.m_CommonMessageManager = new Message.Manager();
			this.m_CommonMessageManager.CreateBehaviour();
			this.m_CommonMessageManager.SetParentGameObject(this.getGameObject());
			this.m_CommonMessageManager.SetMessageData(obj);
		}
	}
}
