/*
 * Shared quest bases: result types extend QuestResultData, and calendar and event quest entries
 * extend BaseQuestData.
 */
using UnityEngine;

namespace App.MyPage.Network {
	public class QuestResultData {
		public bool is_ev_entry;
		public QuestClearItem clear_bonus_item;
	}

	public class QuestClearItem {
		public string name;
		public int value;
	}

	public class BaseQuestData{
		public long quest_id;
		public int genre_type;
		public int use_ap;
		public bool new_flg;
	}
}
