/*
 * Loads SBattleConfirmData from mypageQuest/getBattleConfirmData; it posts no quest id or other
 * parameters.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.QuestConfirm {
	public class ReqGetBattleConfirmData : ObjBase {

		public ReqGetBattleConfirmData (){
		}
	
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SBattleConfirmData>();
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageQuest/getBattleConfirmData";
		}

	}
}
