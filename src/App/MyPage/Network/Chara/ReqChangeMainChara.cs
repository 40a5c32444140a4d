/*
 * Posts chara_id to mypageChara/changeMainChara; createDeserializer is not overridden, so the
 * reply goes through the inherited deserializer.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Chara {
	public class ReqChangeMainChara : ObjBase {

		private int m_CharaId;

		public ReqChangeMainChara (int chara_id){
			m_CharaId = chara_id;
		}

		protected override void createPostDataContents () {

			this.addPostData ("chara_id", m_CharaId);
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageChara/changeMainChara";
		}
	}
}
