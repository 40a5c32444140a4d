/*
 * Sets the favorite mark of one chara on or off by posting chara_id and the enable bool; no
 * deserializer is set, so the inherited one handles the reply.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Chara {
	public class ReqSetFavoriteChara : ObjBase {

		private int m_CharaId;
		private bool m_Enable;

		public ReqSetFavoriteChara (int chara_id, bool enable){
			m_CharaId = chara_id;
			m_Enable = enable;
		}

		protected override void createPostDataContents () {

			this.addPostData ("chara_id", m_CharaId);
			this.addPostData ("enable", m_Enable);
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageChara/setFavoriteChara";
		}
	}
}
