/*
 * Loads the confirm data for one date event quest: the long quest id is posted as quest_id, and
 * the reply is parsed as SDateEvConfirmData.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.QuestConfirm {
	public class ReqGetDateEventConfirmData : ObjBase {

		/// <summary>
		/// A long, matching BaseQuestData.quest_id.
		/// </summary>
		private long m_QuestId;

		public ReqGetDateEventConfirmData ( long questId ){
			m_QuestId = questId;
		}	

		protected override void createPostDataContents () {
			
			this.addPostData ("quest_id", m_QuestId);
		}
		
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SDateEvConfirmData>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageQuest/getDateEventConfirmData";
		}
	}
}
