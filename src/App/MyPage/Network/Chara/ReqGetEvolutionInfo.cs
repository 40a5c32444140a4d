/*
 * Fetches the evolution options for one chara_id; the reply fills CharaEvolutionInfo, which holds
 * the base chara, its evo_chara_list and the garo value.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Chara {
	public class ReqGetEvolutionInfo : ObjBase {

		private int m_CharaId;

		public ReqGetEvolutionInfo (int chara_id){
			m_CharaId = chara_id;
		}


		protected override void createPostDataContents () {

			this.addPostData ("chara_id", m_CharaId);
		}


		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<CharaEvolutionInfo>();
		}


		protected override string getURI() {
			return getBaseAddress() + "mypageChara/getEvolutionInfo";
		}
	}
}
