/*
 * Runs a rescue gacha through UCObjBase, posting gacha_id, campaign_id and is_startup after uc;
 * the reply, SRescueGachaExec, is a GachaExec plus a result_gacha of type SResultGacha.
 */
using UnityEngine;
using Network;
using App.MyPage.Network.Gacha;
using App.MyPage.Network.QuestResult;

namespace App.MyPage.Network.Gacha{
	public class SRescueGachaExec : GachaExec{
		public SResultGacha result_gacha;
	}

	public class ReqRescueGachaExec : UCObjBase {
		
		private int m_gacha_id;
		private int m_campaign_id;
		private bool m_is_startup;
		
		/// <summary>
		/// Unlike ReqGachaExec, is_startup has no default value here, and there is no is_continuity
		/// flag.
		/// </summary>
		public ReqRescueGachaExec(int gacha_id, int campaign_id, bool is_startup){
			m_gacha_id = gacha_id;
			m_campaign_id = campaign_id;
			m_is_startup = is_startup;
		}
		
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SRescueGachaExec>();
		}
		
		protected override void createPostData (){
			
			addPostData("gacha_id", m_gacha_id);
			addPostData("campaign_id", m_campaign_id);
			addPostData("is_startup", m_is_startup);
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageGacha/execRescueGacha";
		}
	}
}
