/*
 * Asks the server to evolve chara_id into evo_chara_id and parses the reply as SEvolutionExec; the
 * two ids are posted in that order.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Chara {
	public class ReqEvolutionExec : ObjBase {

		private int m_chara_id;
		private int m_evo_chara_id;

		/// <summary>
		/// Both ids are stored unchecked, so zero or unknown ids reach the server as they are.
		/// </summary>
		public ReqEvolutionExec (int chara_id, int evo_char_id){
			m_chara_id = chara_id;
			m_evo_chara_id=evo_char_id;
		}


		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SEvolutionExec>();
		}


		protected override void createPostDataContents () {

			this.addPostData ("chara_id", m_chara_id);
			this.addPostData ("evo_chara_id", m_evo_chara_id);

		}


		protected override string getURI() {
			return getBaseAddress() + "mypageChara/execEvolution";
		}
	}
}
