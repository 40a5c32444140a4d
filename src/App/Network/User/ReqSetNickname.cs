using System;
using Network;

namespace App.Network.User
{
    /// <summary>
    /// ニックネーム設定リクエスト
    /// 
    /// URI	gameUsers/setNickname
    /// リクエストタイプ	POST
    /// 
    /// input
    ///  	パラメータ	型	詳細
    /// 	session_id	String	
    /// 	nickname	String	ニックネーム
    /// </summary>
	public class ReqSetNickname : UserDataObj
	{
        /// <summary>
        /// ニックネーム
        /// </summary>
        string m_Nickname = "";

		/// <summary>
		/// The nickname is stored as given, with no length or null check here.
		/// </summary>
		public ReqSetNickname(string nickname)
		{
            m_Nickname = nickname;
		}


		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected override void createPostDataContents()
		{
            // Follows the session_id and device_id added by UserDataObj, which supplies the
            // documented session_id.
            this.addPostData("nickname", m_Nickname);
		} // createPostDataContents()


		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "gameUsers/setNickname";
		}

		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		protected override IDeserializer createDeserializer()
		{
			return new Deserializer<SResultNickname>();
		} // createDeserializer()
	}
}
