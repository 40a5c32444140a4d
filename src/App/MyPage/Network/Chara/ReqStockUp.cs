/*
 * A UCObjBase request with no parameters of its own, so its body is just uc; SStockUpResult
 * returns new_magic_stone and next_up_num along with the new uc.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Chara {
	public class SStockUpResult : BaseDataUC{
		public int new_magic_stone;
		public int next_up_num;
	}

	public class ReqStockUp : UCObjBase{

		public ReqStockUp (){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SStockUpResult>();
		}

		protected override string getURI() {
			return getBaseAddress() + "shops/charaStockMaxUp";
		}
	}
}
