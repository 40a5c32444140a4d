/*
 * Chara shapes shared across screens. BaseChara holds the core stats that MemberChara and the
 * chara types in other files extend. GetChara describes one entry of a gacha get_chara_list as a
 * MeetChara or a ReinforceChara, both built on the separate BaseGetChara.
 */
using UnityEngine;

namespace App.MyPage.Network {
	public class BaseChara {
		public int chara_id;
		public int lv;
		public int pic_id;
		public int rarity;
		public int attr_id;
		public int hp;
		public int atk;
	}

	public class MemberChara : BaseChara {
		public string name;
		public SSkill skill;
		public float exp_rate;
		public int love_pt;
		public int awake_pt;
		
	}

	public class GetChara {

		/// <summary>
		/// MEET is 1 and REINFORCE is 2; type is a plain int that sits beside the separate meet and
		/// reinforce fields.
		/// </summary>
		public enum EType:int{
			MEET=1,
			REINFORCE,
		}

		public int type;
		public MeetChara meet;
		public ReinforceChara reinforce;
		public bool is_next_same;
	}

	public class BaseGetChara{
		public int chara_id;
		public int lv;
		public int pic_id;
		public int rarity;
		public int attr_id;
		public int hp;
		public int atk;
		public string name;
		public int voice_id;
	}

	public class MeetChara:BaseGetChara{
		public string introduction;
	}

	public class ReinforceChara:BaseGetChara{
		public float exp_rate;
		public int need_exp;
		public int love_pt;
		public int get_love_pt;
		public SDateEventCondition[] date_event_condition_list;
		public int skill_lv;
		public int awake_hp;
		public int awake_atk;
		public int awake_pt;
		public int max_lv;
		public int add_hp;
		public int add_atk;
		public int add_skill_lv;
		public int add_awake_pt;
		public int add_garo;
		public int add_lv;
	}
}
