using System;
using Network;

namespace App.Network.User
{
	/// <summary>
	/// ユーザ属性変更リクエスト
	/// 
	/// ユーザ属性の更新を行う。
	/// URI	gameUsers/updateFlgs
	/// リクエストタイプ	POST
	/// 
	/// input
	///  	パラメータ	型	詳細
	/// 	session_id	String	
	/// 	user_flgs	int	ユーザ属性
	/// </summary>
	public class ReqUpdateUserFlgs : UserDataObj
	{
		/// <summary>
		/// ユーザ属性
		/// </summary>
		int m_UserFlgs = 0;


		/// <summary>
		/// The value is posted unchanged as user_flgs, so the caller supplies the complete flag
		/// set.
		/// </summary>
		public ReqUpdateUserFlgs(int new_user_flgs)
		{
			m_UserFlgs = new_user_flgs;
		}


		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected override void createPostDataContents()
		{
			this.addPostData("user_flgs", m_UserFlgs);
		} // createPostDataContents()


		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "gameUsers/updateFlgs";
		}
	}
}
