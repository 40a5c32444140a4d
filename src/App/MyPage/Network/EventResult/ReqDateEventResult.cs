/*
 * Fetches a date event result with no parameters; DateEventResult adds bg_id, get_love_pt,
 * love_pt, the condition list, chara_id and rarity to the QuestResultData fields.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.EventResult {
	public class DateEventResult : QuestResultData {
		public int bg_id;
		public int get_love_pt;
		public int love_pt;
		public SDateEventCondition[] date_event_condition_list;
		public int chara_id;
		public int rarity;
	}


	public class ReqDateEventResult : ObjBase {
		public ReqDateEventResult(){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<DateEventResult>();
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageQuest/questDateEventResult";
		}
	}
}
