/*
 * Posts the comment string to gameUsers/setComment as a plain ObjBase request and parses
 * SCommentResult.
 */
using UnityEngine;
using Network;

namespace App.MyPage.Network.User { 
	public class ReqSetComment : ObjBase {

		/// <summary>
		/// Sent unchanged, with no length check made here.
		/// </summary>
		private string m_Comment;

		public ReqSetComment ( string comment ){
			m_Comment = comment;
		}

		protected override void createPostDataContents () {
			
			this.addPostData ("comment", m_Comment);
		}

		protected override string getURI() {
			return getBaseAddress() + "gameUsers/setComment";
		}
	
		protected override ObjBase.IDeserializer createDeserializer() {
			return new Deserializer<SCommentResult>();
		}
	}
}
