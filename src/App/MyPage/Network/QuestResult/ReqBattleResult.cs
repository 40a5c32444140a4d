/*
 * Fetches the battle result with no parameters; BattleResult extends QuestResultData with garo,
 * exp, chara and user level lists, result_gacha and limited_bonus.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.QuestResult {
	public class BattleResult : QuestResultData{
		public int get_garo;
		public int get_exp;
		public SResultChara[] chara_list;
		public SUserLvData[] user_lv_list;
		public SResultGacha result_gacha;
		/// <summary>
		/// Set to null explicitly, so callers check it before they read text, val or duration.
		/// </summary>
		public LimitedBonus limited_bonus = null;
	}

	public class LimitedBonus{
		public string text;
		public float val;
		public int duration;
	}

	public class ReqBattleResult : ObjBase {
		public ReqBattleResult(){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<BattleResult>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageQuest/questBattleResult";
		}
	}
}
