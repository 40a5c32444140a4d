/*
 * Account takeover and asset bundle responses. ETakeoverInputCodeStatus uses 1 for success and 2
 * to 5 or 10 for errors. SResultAssetBundleInfo gives where the asset list JSON lives and its file
 * name. Code inside App.Network that writes System. resolves to this namespace before the global
 * System namespace.
 */
using UnityEngine;
namespace App
{
	namespace Network{
		namespace System
		{
			public enum ETakeoverInputCodeStatus
			{
				SUCCESS	= 1,
				ERROR_NOT_FOUND = 2,
				ERROR_ALREADY_TAKEOVER = 3,
				ERROR_EXPIRATION = 4,
				ERROR_SAME_DEVICE = 5,
				ERROR_UNKNOWN	= 10,
			}

			public struct SCheckTakeoverCode
			{
				public int					status;
				public TakeoverConfirmData	data;
			}
		
			public struct SResultApplyTakeover
			{
				public int status;
			}
		
			public struct SResultAssetBundleInfo
			{
				public string	asset_uri;			// アセットバンドルデータ(JSON)配置場所
				public string	asset_list_name;	// アセットバンドルデータ(JSON)ファイル名
			};
		}
	}
}
