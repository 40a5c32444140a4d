/*
 * Loads the home data as SHomeData from mypageHome/getHome; the request posts no parameters.
 */
using UnityEngine;
using Network;
using App.MyPage.Network.Item;
using App.MyPage.Network.Present;

namespace App.MyPage.Network.Home { 
	public class ReqHome : ObjBase {
		public ReqHome(){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SHomeData>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageHome/getHome";
		}
	}
}
