/*
 * Posts the start data to dateEvent/startDateEvent under start_data and reads the reply as
 * SDateEventData through the deserializer it creates.
 */
namespace App.Event.Network
{
	public class ReqDateEventStart : ObjBase
	{
		
		private SStartData m_StartData;

		public ReqDateEventStart(SStartData startData)
		{
			m_StartData = startData;
		}

		protected override global::Network.ObjBase.IDeserializer createDeserializer()
		{
			return new global::Network.ObjBase.Deserializer<SDateEventData>();
		}

		protected override void createPostDataContents()
		{
			addPostData("start_data", m_StartData);
		}

		protected override string getURI()
		{
			return getBaseAddress() + "dateEvent/startDateEvent";
		}
	};	
}
