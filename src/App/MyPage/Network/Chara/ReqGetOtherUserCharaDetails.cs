/*
 * Looks up one chara owned by another user: the user id string and chara_id are posted, and the
 * reply is parsed as CharaDetails.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Chara {
	public class ReqGetOtherUserCharaDetails : ObjBase {

		private string m_UserId;
		private int m_CharaId;

		public ReqGetOtherUserCharaDetails (string user_id, int chara_id){
			m_UserId = user_id;
			m_CharaId = chara_id;
		}
	
	
		protected override void createPostDataContents () {
			
			// The user id goes out under the key other_user_id, not user_id.
			this.addPostData ("other_user_id", m_UserId);
			this.addPostData ("chara_id", m_CharaId);
		}
		
		
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<CharaDetails>();
		}
		

		protected override string getURI() {
			return getBaseAddress() + "mypageChara/getOtherUserCharaDetails";
		}
	}
}
