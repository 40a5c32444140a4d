/*
 * Fetches the event quest top data as SEventQuestTop with no post parameters; EventQuestData
 * extends BaseQuestData with reward_item and need_item, both QuestItemData.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.EventQuest {
	public class EventCharaData {
		public int chara_id;
		public int pic_id;

	}


	public class EventQuestData: BaseQuestData{
		public QuestItemData reward_item;
		public QuestItemData need_item;
	}

	public class ReqEventQuestTop : ObjBase {

		public ReqEventQuestTop (){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SEventQuestTop>();
		}
	
		protected override string getURI() {
			return getBaseAddress() + "mypageQuest/eventQuestTop";
		}
	}
}
