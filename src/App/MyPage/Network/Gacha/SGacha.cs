/*
 * Gacha listing entries: SBaseGacha carries the id, name, tab, banner_id and cost_obj_id, and
 * SNoarmalGacha and SStepupGacha each add their own cost field plus counts specific to their type.
 */
using UnityEngine;

namespace App.MyPage.Network.Gacha{
	public class SBaseGacha{
		public int gacha_id;
		public string name;
		public string tab;
		public int banner_id;
		public long cost_obj_id;
	}

	public class SNoarmalGacha : SBaseGacha{
		public int cost;
		public int before_cost;
		public int continuity_cost;
		public int continuity_num;
		public int continuity_before_cost;
		public string balloon;
		public bool is_startup;
		public bool is_retry;
	}

	public class SStepupGacha : SBaseGacha{
		public int cost;
		public int num;
		public int max_num;
		public string explain;
		public int get_num;
	}
}
