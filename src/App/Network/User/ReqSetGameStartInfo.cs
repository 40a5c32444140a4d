using System;
using Network;

namespace App.Network.User
{
    /// <summary>
    /// ゲーム開始情報設定リクエスト
    /// 
    /// ニックネーム、誕生日の設定を行う
    /// URI	gameUsers/setGameStartData
    /// リクエストタイプ	POST
    /// 
    /// input
    ///  	パラメータ	型	詳細
    /// 	session_id	String	
    /// 	nickname	String	ニックネーム
    /// 	birth_m	Integer	誕生月
    /// 	birth_d	Integer	誕生日
    /// </summary>
	public class ReqSetGameStartInfo : UserDataObj
	{
        /// <summary>
        /// ニックネーム
        /// </summary>
        string m_Nickname = "";

        /// <summary>
        /// 誕生月
        /// </summary>
        int m_BirthMonth = 1;

        /// <summary>
        /// 誕生日
        /// </summary>
        int m_BirthDay = 1;

		/// <summary>
		/// Month and day are stored without range checks. The default values of 1 are always
		/// replaced by the constructor arguments.
		/// </summary>
		public ReqSetGameStartInfo(string nickname, int birthMonth, int birthDay)
		{
            m_Nickname  = nickname;
            m_BirthMonth = birthMonth;
            m_BirthDay = birthDay;
		}


		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected override void createPostDataContents()
		{
            // These three fields follow the session_id and device_id added by UserDataObj, which
            // is where the documented session_id comes from.
            this.addPostData("nickname", m_Nickname);
            this.addPostData("birth_m", m_BirthMonth);
            this.addPostData("birth_d", m_BirthDay);
		} // createPostDataContents()


		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "gameUsers/setGameStartData";
		}

		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		protected override IDeserializer createDeserializer()
		{
			// The response is parsed as SResultStartInfo.
			return new Deserializer<SResultStartInfo>();
		} // createDeserializer()
	}
}
