/*
 * A UCObjBase call that posts only uc to gameUsers/recoverAp; SRecoverApResult returns stone_num,
 * ap and the new uc.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.User { 
	public class SRecoverApResult : BaseDataUC{
		public int stone_num;
		public int ap;
	}

	public class ReqRecoverAp : UCObjBase {
		
		public ReqRecoverAp (){
		}

		protected override string getURI() {
			return getBaseAddress() + "gameUsers/recoverAp";
		}
	
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SRecoverApResult>();
		}
	}
}
