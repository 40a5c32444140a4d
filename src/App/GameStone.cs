using UnityEngine;
namespace App {
	namespace Network {
		namespace Stone {	// 石購入 1
			/// Stoneリストのデータ
			public struct BuyStone{
				public enum EType
				{
					Nomal,	//Nomal
					Sale,	//限定
				}
				/// <summary>
				/// Holds an EType value: 0 is Nomal, 1 is Sale.
				/// </summary>
				public int				type;			// 0=>Nomal, 1=>Sale
				public int				value;			// 何個買えるか
				public int				price;			// 値段
				public int				deals_val;		// 値段安くなってる数
				public int				sale_time;		// 終了までの時間
				public int 				stone_id;		// ストーンのID
				public string			product_id;		// アップルのアイテム番号
			}
			/// 石購入 1 のレスポンス
			public struct SBuyStoneList{
				public BuyStone[]		buy_stone_list;	// リストの中身
				/// <summary>
				/// Product ids sent to the store to look up items.
				/// </summary>
				public string[]			init_productIds;// アイテム検索用
			}
			public struct SCheckResult
			{
				public enum EResult 
				{
					OK	= 0,							// 正常
					ERROR_EXPIRATION,					// 期限切れ
				}
				public int				result;
			}	
		}

        namespace Stone {	// 石購入 2
			/// 石購入 2 のレスポンス
			public struct SResultStone
			{
				/// <summary>
				/// Paid and free counts are kept separately.
				/// </summary>
				public int				paid;	// 有償
				public int				free;	// 無償
 			}	
		}
    }
}
