/*
 * Fetches the purchase options for one item: item_id is posted to mypageItem/getPurchaseList and
 * the reply is parsed as SPurchaseList; this class derives from ObjBase, not UCObjBase.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Item {
	public class ReqGetPurchaseList : ObjBase {

		private int m_item_id;

		public ReqGetPurchaseList (int item_id){
			m_item_id = item_id;
		}


		protected override void createPostDataContents () {

			this.addPostData ("item_id", m_item_id);
		}


		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SPurchaseList>();
		}


		protected override string getURI() {
			return getBaseAddress() + "mypageItem/getPurchaseList";
		}

	}
}
