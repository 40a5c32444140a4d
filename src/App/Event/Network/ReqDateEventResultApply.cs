/*
 * Posts the answers held in ApplyDateEventData to dateEvent/applyResult under the key
 * date_event_data; the event ObjBase handles its quest-return errors.
 */
namespace App.Event.Network
{
	public class ApplyDateEventData
	{
		public System.Collections.Generic.List<Answer> answer_list = new System.Collections.Generic.List<Answer>();
	}
	
	public class ReqDateEventResultApply : ObjBase
	{
		private ApplyDateEventData m_DateEventData;

		public ReqDateEventResultApply(ApplyDateEventData dateEventData)
		{
			m_DateEventData = dateEventData;
		}

		protected override void createPostDataContents()
		{
			addPostData("date_event_data", m_DateEventData);
		}

		protected override string getURI()
		{
			return getBaseAddress() + "dateEvent/applyResult";
		}
	};
}
