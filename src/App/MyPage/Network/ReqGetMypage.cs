/*
 * Loads the MyPage top data as SMypageData from mypage/getMypage; no parameters are posted.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network { 
	public class ReqGetMypage : ObjBase {
		public ReqGetMypage(){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SMypageData>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypage/getMypage";
		}
	}
}
