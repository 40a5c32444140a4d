/*
 * Present box requests: the list and the history each load with no parameters, and ReqGetPresent
 * posts an array of present ids to getPresent and parses SGetPresentData.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Present {
	public class ReqGetPresentList : ObjBase {

		public ReqGetPresentList (){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SPresentBoxData>();
		}

		protected override string getURI() {
			return getBaseAddress() + "mypagePresent/getPresentList";
		}
	}

	/// <summary>
	/// Same shape as ReqGetPresentList; only the endpoint and the result type differ.
	/// </summary>
	public class ReqGetPresentHistory : ObjBase {
		
		public ReqGetPresentHistory (){
		}
		
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SPresentHistoryData>();
		}	
		
		protected override string getURI() {
			return getBaseAddress() + "mypagePresent/getPresentHistory";
		}
	}

	public class ReqGetPresent : ObjBase {
		
		/// <summary>
		/// Holds the caller's own array, not a copy, and it is posted whole under the single key
		/// ids.
		/// </summary>
		private long [] m_ids;

		public ReqGetPresent ( long [] ids ){
			m_ids = ids;
		}
		
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SGetPresentData>();
		}

		protected override void createPostDataContents () {
			
			this.addPostData ("ids", m_ids);
			
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypagePresent/getPresent";
		}
	}
}
