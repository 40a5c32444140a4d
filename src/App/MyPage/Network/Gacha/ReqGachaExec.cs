/*
 * Runs a gacha through UCObjBase, which posts uc before gacha_id and the two flags, and parses
 * GachaExec, which adds add_garo, bonus and is_prize to GachaTry's get_chara_list and effect_id.
 */
using UnityEngine;
using Network;
using App.MyPage.Network.QuestResult;

namespace App.MyPage.Network.Gacha{
	public class GachaTry : BaseDataUC{
		public GetChara[] get_chara_list;
		public int effect_id;
	}

	public class GachaExec : GachaTry{
		public int add_garo;
		public GachaBonus bonus;
		public bool is_prize;
	}

	public class ReqGachaExec : UCObjBase {

		private int m_gacha_id;
		private bool m_is_continuity;
		private bool m_is_startup;

		/// <summary>
		/// is_startup defaults to false, so callers that pass two arguments post false for it.
		/// </summary>
		public ReqGachaExec(int gacha_id, bool is_continuity, bool is_startup = false){
			m_gacha_id = gacha_id;
			m_is_continuity = is_continuity;
			m_is_startup = is_startup;
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<GachaExec>();
		}

		protected override void createPostData (){
			
			addPostData("gacha_id", m_gacha_id);
			addPostData("is_continuity", m_is_continuity);
			addPostData("is_startup", m_is_startup);
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageGacha/execGacha";
		}
	}
}
