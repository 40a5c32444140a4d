/*
 * Requests FullCharaDetails for a chara chosen by index rather than by id: the constructor's
 * get_chara_index is posted as get_chara_idx to mypageChara/getGachaGetCharaDetails.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Chara {
	public class ReqGetGachaGetCharaDetails : ObjBase {

		private int m_GetCharaIdx;

		public ReqGetGachaGetCharaDetails (int get_chara_index){
			m_GetCharaIdx = get_chara_index;
		}
	
	
		protected override void createPostDataContents () {
			
			this.addPostData ("get_chara_idx", m_GetCharaIdx);
		}
		
		
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<FullCharaDetails>();
		}
		

		protected override string getURI() {
			return getBaseAddress() + "mypageChara/getGachaGetCharaDetails";
		}
	}
}
