using AppSystem;

namespace App.Network.RemoteNotification
{
	/// <summary>
	/// ユーザー指定の通知送信リクエスト
	/// </summary>
	public class RequestSendUser : RequestBase
	{
		
		/// <summary>
		/// ターゲットUserID
		/// </summary>
		private string m_TargetUserId = string.Empty;
		
		
		/// <summary>
		/// Constructor:コンストラクタ
		/// </summary>		
		public RequestSendUser( string target_userid, string title, string msg) : base( title, msg )
		{
			// The recipient is posted as userid. It is separate from the session_id that
			// UserDataObj adds for the caller.
			m_TargetUserId		= target_userid;
		}
		
		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getURI()
		{ 
			return getBaseAddress() + "PushNotices/SendUser"; 
		}
		
		/// <summary>
		/// 共通で必要な PostDataを作成する
		/// </summary>
		protected override void createPostDataContents()
		{
			// The base adds pushmsg and pushtitle first, then the recipient is added.
			base.createPostDataContents();
			
			// ターゲットUserID
			this.addPostData("userid", m_TargetUserId );
		} // createPostDataContents()
		
	} // RequestSendUser
} // App.Network.RemoteNotification
