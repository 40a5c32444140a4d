/*
 * Loads the gacha top data as SGachaTop from mypageGacha/getGachaTop; no parameters are posted.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Gacha{
	public class ReqGachaTop : ObjBase {
		public ReqGachaTop(){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SGachaTop>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageGacha/getGachaTop";
		}
	}
}
