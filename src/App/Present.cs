/*
 * Present box payloads. They cover the box and history lists, each with a max_num, and the result
 * of receiving presents. That result reports the characters and items granted, the currency
 * gained, and how many presents were received or failed.
 */
using UnityEngine;
namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace Present
			{
				public struct SGetPresentData
				{
					// 付与したキャラ(プレゼントのみ)
					public GetChara[]	chara_list;
					// 付与したアイテム(プレゼントのみ)
					public	SItem[]	item_list;
					// 以下はおたから算(プレゼントBOXではおたから算だけ返ってくる)
					public int	garo;			// 増加したガロ
					public int	stone;			// 増加した魔石
					public bool is_expiration;	// ストーン購入条件を満たしかどうか
					public int received_num;	// 受け取ったプレゼント数
					public int failed_num;		// 受け取りに失敗したプレゼント数
				}

				public struct SItem
				{
					public int	item_id;	//	アイテムID
					public int	num;		//	アイテム数
				}
		
				public struct SPresentBoxData
				{
					public SPresentItem[] items;
					public int max_num;
				}

				public struct SPresentHistoryData
				{
					public SPresentHistoryItem[] items;
					public int max_num;
				}

				public struct SPresentHistoryItem
				{
					public enum EType
					{
						RECEIVED	= 0,
						EXPIRED,
						LIMITED,
					}

					public long	id;
					public long obj_id;
					public int	num;
					public int	pic_id;
					/// <summary>
					/// Kept as a string, unlike the int time fields in SPresentItem, so it must be
					/// parsed before any arithmetic.
					/// </summary>
					public string	received_at;
					public int	reason_type;
					public string	reason_msg;
					/// <summary>
					/// Holds an SPresentHistoryItem.EType value as an int: 0 is received, 1 is
					/// expired and 2 is limited.
					/// </summary>
					public int history_type;
				}

				public struct SPresentItem
				{
					public long	id;				//	id	
					public long	obj_id;			//	objId
					public int	num;			//	数量
					public int	pic_id;			//	※取得できる条件を満たしていないとnull
					public int	remaining_time;	//	有効期限
					public int	reason_type;	//	贈与理由タイプ
					public string	reason_msg;		//	贈与理由メッセージ
				}
			}
		}
	}
}
