using System;
using Network;

namespace App.Network.User
{
	/// <summary>
	///  アセットバンドルバージョン更新リクエスト
	/// 
	/// URI	gameUserSystem/updateABVersion
	/// リクエストタイプ	POST
	/// 
	/// input
	///  	パラメータ	型	詳細
	/// 	session_id	String	
	/// </summary>
	public class ReqUpdateAssetBundleVersion : UserDataObj
	{
		/// <summary>
		/// Has no deserializer or post data override. Only session_id and device_id are sent.
		/// </summary>
		public ReqUpdateAssetBundleVersion()
		{
		}


		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "gameUserSystem/updateABVersion";
		}
	}
}
