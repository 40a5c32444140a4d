/*
 * Quest calendar requests that all parse SCalendarData: one loads the last played month, one a
 * given month number and one the most recent month; QuestData adds an item to BaseQuestData.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.QuestCalendar {
	public class QuestData:BaseQuestData{
		public QuestItemData item;
	}

	public class ReqGetLastPlayMonth : ObjBase {

		public ReqGetLastPlayMonth (){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SCalendarData>();
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageQuest/getQuestLastPlayMonthData";
		}	
	}

	public class ReqGetMonth : ObjBase {

		private int m_Month;

		/// <summary>
		/// The month int is posted unchanged, with no range check here, so its format is whatever
		/// the server expects.
		/// </summary>
		public ReqGetMonth (int month){
			m_Month = month;
		}

		protected override void createPostDataContents () {

			this.addPostData ("month", m_Month);
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SCalendarData>();
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageQuest/getQuestMonthData";
		}	
	}

	public class ReqGetRecentMonth : ObjBase {

		public ReqGetRecentMonth (){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SCalendarData>();
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageQuest/getQuestRecentMonthData";
		}	
	}
}
