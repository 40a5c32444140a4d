/*
 * Two friend-screen requests: ReqFriendTop loads SFriendTop with no parameters, and
 * ReqFriendSearch posts one target_user_id to searchFriend and parses SSearchResult.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.Friend {
	public class ReqFriendTop : ObjBase {

		public ReqFriendTop(){
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SFriendTop>();
		}
		
		protected override string getURI() {
			return getBaseAddress() + "mypageFriend/friendTop";
		}
	}

	public class ReqFriendSearch : ObjBase {

		private string m_UserId;

		/// <summary>
		/// The id string is posted unchanged, with no format check here.
		/// </summary>
		public ReqFriendSearch (string target_user_id){
			m_UserId = target_user_id;
		}

		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SSearchResult>();
		}

		protected override void createPostDataContents () {
			this.addPostData ("target_user_id", m_UserId);
		}

		protected override string getURI() {
			return getBaseAddress() + "mypageFriend/searchFriend";
		}
	}
}
