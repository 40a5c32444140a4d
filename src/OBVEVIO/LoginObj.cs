/*
 * Base for login requests. Every login posts the game id, a push token when the notification
 * manager has one, and the device name, then lets the subclass add its own fields. The response is
 * decoded as SUserData.
 */
using Network;
using Common;

namespace OBVEVIO
{
	public abstract class LoginObj : NetWorkObj
	{
		public struct SUserData
		{
			public string user_id;
			public string nickname;
		}
		
		protected LoginObj(){}
		
		protected sealed override void createPostDataContents()
		{
			addPostData("game_id", Define.GameId);
			
			Teldanor.RemoteNotificationManager manager;
			manager = Teldanor.RemoteNotificationManager.GetInstance ();
			
			string deviceToken = null;
			if(manager != null) deviceToken = manager.GetDeviceToken ();
			// If either the manager or its token is null, the token field is left out entirely
			// instead of being sent empty.
			if(deviceToken != null) addPostData("android_push_token", deviceToken);
			
			addPostData("device", "android");
			
			createPostDataLogin();
		}
		
		protected virtual void createPostDataLogin()
		{
		}
		
		protected sealed override IDeserializer createDeserializer()
		{
			return new Deserializer<SUserData>();
		}
		
		public SUserData GetUserData()
		{
			return base.GetResponseData<SUserData>();
		}
	}
}
