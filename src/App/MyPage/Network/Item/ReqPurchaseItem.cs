/*
 * Buys an item option through UCObjBase: uc, item_id and list_id are posted in that order, and
 * SItemPurchase returns item_num, stone_num and the new uc.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Item {
	public class SItemPurchase : BaseDataUC{
		public int item_num;
		public int stone_num;
	}

	public class ReqPurchaseItem : UCObjBase {

		private int m_item_id;
		private int m_list_id;

		/// <summary>
		/// Both ids are stored unchecked and sent as given.
		/// </summary>
		public ReqPurchaseItem (int item_id, int list_id){
			m_item_id = item_id;
			m_list_id = list_id;
		}
		
		protected override void createPostData (){
			
			addPostData("item_id", m_item_id);
			addPostData("list_id", m_list_id);
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SItemPurchase>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageItem/purchaseItem";
		}
	}
}
