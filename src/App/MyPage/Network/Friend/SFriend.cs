/*
 * User records for the friend screens: MyData and UserData extend BaseUser, whose chara is a
 * UserChara that adds skill_id and skill_lv to BaseChara.
 */
using UnityEngine;

namespace App.MyPage.Network.Friend {
	public class BaseUser{
		public string user_id;
		public string nickname;
		public string comment;
		public int lv;
		public UserChara chara;
	}

	public class UserChara:BaseChara{
		public int skill_id;
		public int skill_lv;
	}

	public class MyData:BaseUser{
		public int login_num;
	}

	public class UserData:BaseUser{
		
		public enum ERequestStatus:int{
			AVAILABLE=0,
			PENDING,
			ACCEPT,
			RECEIVE,
		}

		public int req_status;
		public int time_ago;
	}
}
