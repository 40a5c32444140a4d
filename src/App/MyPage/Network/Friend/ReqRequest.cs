/*
 * The friend-request actions share one shape: BaseReq stores the target user id, posts it as
 * target_user_id and parses SRequestResult, and each of the five subclasses only picks its
 * endpoint under mypageFriend.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Friend {
	/// <summary>
	/// Abstract because getURI is left to the subclasses; a new action needs a subclass whose
	/// constructor passes the id up and an override of getURI.
	/// </summary>
	public abstract class BaseReq : ObjBase {
		
		private string m_UserId;
		
		public BaseReq (string target_user_id){
			m_UserId = target_user_id;
		}
		
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SRequestResult>();
		}
		
		/// <summary>
		/// Overriding this hook here covers every subclass, so none of them declares post data of
		/// its own.
		/// </summary>
		protected override void createPostDataContents () {
			this.addPostData ("target_user_id", m_UserId);
		}
	}

	public class ReqFriendRequest : BaseReq {

		public ReqFriendRequest (string target_user_id) : base(target_user_id){

		}

		protected override string getURI() {
			return getBaseAddress() + "mypageFriend/friendRequest";
		}
	}

	public class ReqRequestCancel : BaseReq {
		
		public ReqRequestCancel (string target_user_id) : base(target_user_id){
			
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageFriend/requestCancel";
		}
	}

	public class ReqRequestApprove : BaseReq {
		
		public ReqRequestApprove (string target_user_id) : base(target_user_id){
			
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageFriend/requestApprove";
		}
	}

	public class ReqRequestReject : BaseReq {
		
		public ReqRequestReject (string target_user_id) : base(target_user_id){
			
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageFriend/requestReject";
		}
	}

	public class ReqRemoveFriend : BaseReq {
		
		public ReqRemoveFriend (string target_user_id) : base(target_user_id){
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageFriend/removeFriend";
		}
	}
}
