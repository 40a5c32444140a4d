/*
 * Posts one chara_id to mypageChara/changeHomeChara and reads the reply as ChangeHomeResult, whose
 * only field is the home_status int.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Chara {
	public class ChangeHomeResult {
		public int home_status;
	}

	public class ReqChangeHomeChara : ObjBase {

		private int m_CharaId;

		public ReqChangeHomeChara (int chara_id){
			m_CharaId = chara_id;
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageChara/changeHomeChara";
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<ChangeHomeResult>();
		}

		/// <summary>
		/// The id is posted as given, with no range check here.
		/// </summary>
		protected override void createPostDataContents () {
			this.addPostData ("chara_id", m_CharaId);
		}
	}
}
