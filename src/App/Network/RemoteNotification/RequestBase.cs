using AppSystem;

namespace App.Network.RemoteNotification
{
	/// <summary>
	/// リモート通知使用サーバー へのリクエスト ベースクラス
	/// </summary>	
	public abstract class RequestBase : UserDataObj
	{
		/// <summary>
		/// タイトル
		/// </summary>
		private string m_Title 		= string.Empty;
		
		/// <summary>
		/// ボディメッセージ
		/// </summary>
		private string m_BodyMsg 	= string.Empty;
		

		/// <summary>
		/// Consructor：コンストラクタ
		/// </summary>		
		public RequestBase( string title, string msg)
		{
			m_Title 	= title;
			m_BodyMsg 	= msg;
		}

		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected override void createPostDataContents()
		{
			// メッセージ
			this.addPostData("pushmsg", m_BodyMsg);
			// タイトル
			if ( !string.IsNullOrEmpty(m_Title) )
			{
				// pushtitle is left out entirely when the title is null or empty. pushmsg is
				// always sent, even when empty.
				this.addPostData("pushtitle", m_Title);
			}
				
		} // createPostDataContents()

	} // RequestBase
} // App.Network.RemoteNotification
