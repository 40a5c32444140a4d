/*
 * Friend and guest records: Guest is a Friend plus req_friend_flg, and both carry an SFriendChara,
 * which adds name and skill to BaseChara.
 */
namespace App.MyPage.Network.QuestConfirm
{
	public class SFriendChara : BaseChara
	{
		public string name;
		public SSkill skill;
		
	}
	
	public class Friend
	{
		public string user_id;
		public int lv;
		public string nickname;
		public string comment;
		public int time_ago;
		public SFriendChara chara;

	}
	
	public class Guest:Friend
	{
		public bool req_friend_flg;
	}
}
