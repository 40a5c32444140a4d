/*
 * Two retry gacha requests: ReqRetryGachaExec reuses ReqGachaExec's post body but parses the
 * narrower GachaTry from execRetryGacha, and ReqRetryGachaApplyResult posts only gacha_id to
 * retryGachaApplyResult and parses GachaExec.
 */
using UnityEngine;
using Network;
using App.MyPage.Network.QuestResult;

namespace App.MyPage.Network.Gacha{
	/// <summary>
	/// Inherits createPostData, so gacha_id, is_continuity and is_startup go out exactly as they do
	/// for a normal draw.
	/// </summary>
	public class ReqRetryGachaExec : ReqGachaExec{
		public ReqRetryGachaExec(int gacha_id, bool is_continuity, bool is_startup)
			:base(gacha_id, is_continuity, is_startup){
		}
		
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<GachaTry>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageGacha/execRetryGacha";
		}
	}


	public class ReqRetryGachaApplyResult : UCObjBase {

		private int m_gacha_id;

		public ReqRetryGachaApplyResult (int gacha_id){
			m_gacha_id = gacha_id;
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<GachaExec> ();
		}

		protected override void createPostData (){

			addPostData("gacha_id", m_gacha_id);

		}

		protected override string getURI () {
			return getBaseAddress () + "mypageGacha/retryGachaApplyResult";
		}
	}
}
