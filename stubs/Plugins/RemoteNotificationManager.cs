// Stand-in for the push-notification plug-in: records the registrations and registers nothing,
// so there is never a device token.
using System.Collections.Generic;

namespace Teldanor
{
	public class RemoteNotificationManager
	{
		static readonly RemoteNotificationManager s_m_Instance = new RemoteNotificationManager();

		public readonly List<string> m_SenderIdList = new List<string>();

		public static RemoteNotificationManager GetInstance() { return s_m_Instance; }
		public void RegisterForAndroid(string senderId) { m_SenderIdList.Add(senderId); }
		public string GetDeviceToken() { return null; }
	}
}
