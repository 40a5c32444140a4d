/*
 * Garo purchase pair: ReqGetGaroPurchaseList loads the options with no parameters, and
 * ReqPurchaseGaro posts one option id after uc and gets garo and stone_num back; SExpPurchase,
 * used by ReqPurchaseExp, is also declared here.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.User {
	public class ReqGetGaroPurchaseList : ObjBase {

		public ReqGetGaroPurchaseList (){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SGaroPurchaseList>();
		}

		protected override string getURI() {
			return getBaseAddress() + "gameUsers/getGaroPurchaseList";
		}
	}

	public class SGaroPurchase : BaseDataUC{
		public int garo;
		public int stone_num;
	}

	public class ReqPurchaseGaro : UCObjBase {

		private int m_id;

		/// <summary>
		/// The id is posted as given under the key id, with no check here.
		/// </summary>
		public ReqPurchaseGaro (int id){
			m_id = id;
		}

		protected override void createPostData () {
			
			this.addPostData ("id", m_id);
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SGaroPurchase>();
		}

		protected override string getURI() {
			return getBaseAddress() + "gameUsers/purchaseGaro";
		}
	}

	public class SExpPurchase : BaseDataUC{
		public SGameUserParam user_data;
		public SUserLvData[] user_lv_list;
	}
}
