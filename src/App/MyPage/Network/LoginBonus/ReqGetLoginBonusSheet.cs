/*
 * Two login bonus calls without parameters: UpdateLoginBonus parses SLoginBonusData from
 * updateLoginBonus, and ReqGetLoginBonusSheet parses SLoginBonusSheet; Sheet pairs a laps count
 * with an SSheetItemParam array.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.LoginBonus { 
	public class Sheet {
		public int laps;
		public SSheetItemParam[] item_list;
	}

	public class UpdateLoginBonus : ObjBase {

		public UpdateLoginBonus(){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SLoginBonusData>();
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageLoginBonus/updateLoginBonus";
		}
	}

	public class ReqGetLoginBonusSheet : ObjBase {
		public ReqGetLoginBonusSheet(){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SLoginBonusSheet>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageLoginBonus/getLoginBonusSheet";
		}
	}
}
