using UnityEngine;
using Teldanor;

namespace Network
{
	/// <summary>
	/// プッシュ通知の登録を行うクラス.
	/// </summary>
	public class RemotoNotification
	{
		/// <summary>
		/// プッシュ通知を登録する.
		/// </summary>
		/// <param name='senderID'>Sender ID.</param>
		public static void Register(string senderID){
			// Registers for push only through the Android path, using the given sender ID.
			RemoteNotificationManager instance = RemoteNotificationManager.GetInstance();
			instance.RegisterForAndroid(senderID);
		}
	}
}
