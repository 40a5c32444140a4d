using Network;

namespace App.Network
{
	/// <summary>
	/// ユーザーのリクエストオブジェクト
	/// </summary>
	public abstract class UserObj : Obj
    {
		/// <summary>
		/// レスポンスID
		/// </summary>
		protected enum EResId
		{
			/// <summary>
			/// セッションエラー
			/// </summary>
			ERROR_SESSION = 5,

			/// <summary>
			/// ユーザーデータオブジェクトが取得できなかった
			/// </summary>
			APP_RET_NOT_USER_DATA = 2000,

			/// <summary>
			/// アプリケーションを終了する
			/// </summary>
			QUIT_APPLICATION = 2500,	
	
			/// <summary>
			/// タイトルへ遷移する
			/// </summary>
			RETURN_TITLE = 2501,
		}
    } // UserObj
} // App.Network
