/*
 * Shared My Page definitions. EMenu lists the screens, EQuestIconType lists the quest icon kinds,
 * and the network structs mirror payloads. SMypageData is the main page response, nesting user
 * parameters, the home character, notices, banners, shop items and owned-character counts. Fields
 * such as SBannerData.action and SHomeChara.status are plain ints holding enum values, so
 * renumbering or reordering an enum changes what every stored int means.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		public enum EMenu
		{
			FRAME,
			HOME,
			QUEST,			// ストーリー
			QUEST_CONFIRM,	// クエスト確認
			CHARA,
			GACHA,
			MENU_LIST,
			QUEST_RESULT,	// ストーリー結果
			EVENT_RESULT,	// イベント結果
			LOGIN_BONUS,
			ITEM_LIST,
			FRIEND,
			PRESENT,
			RESULT_GACHA,	// ガチャ結果
			FRIEND_REQUEST,
			SETTINGS,
			EVENT_QUEST,	// イベント
			CHALLENGE_BATTLE,

			/// <summary>
			/// Equals 18, the count of menus declared before it. A new menu must be placed above
			/// this entry so that TOTAL still counts them all.
			/// </summary>
			TOTAL,
		}
		public enum EQuestIconType
		{
			NONE,
			DATE,		// カレンダー
			EVENT_DATE,	// カレンダーイベント
			BIRTHDAY,	// 誕生日
			USER_BIRTHDAY,// ユーザ誕生日
			BATTLE,		// バトル
			REWARD_BATTLE,// 報酬付きバトル
			EVENT_BATTLE, // イベントバトル

			/// <summary>
			/// Equals 8, the number of icon kinds including NONE. It must stay last to keep that
			/// count.
			/// </summary>
			TOTAL,
		}

		// イベント結果
		[System.Serializable]
		public struct SEventResultData
		{
			/// <summary>
			/// The Serializable attribute lets Unity serialize the public fields of this struct,
			/// for example when it is a field of a MonoBehaviour.
			/// </summary>
			public SEventResultCharaData	charaData;
            public int    iBgId;
            public string dateTime;
		}
	}
	namespace MyPage
	{
		namespace Network
		{
			public struct SBannerData
			{
				public int banner_id;
				public enum EAction
				{
					WEBVIEW = 1,
					BROWSER,
					GARO_SHOP,
					EXP_SHOP,
					STONE_SHOP,
					ITEM_SHOP,
					GACHA,
					EVENT_QUEST,
					CHALLENGE_BATTLE,
				}
				/// <summary>
				/// Holds an EAction value as an int, from 1 to 9. Because WEBVIEW starts at 1, 0
				/// matches no action.
				/// </summary>
				public int action;
				public string url;
				public int sub_id;
				public int start;
				public int end;
			}
			public struct SDateEventCondition
			{
				public enum EInfoType
				{
					NONE,
					QUEST,
					TARGET_LOVE_PT,
					LOVE_PT_UP,
					END,

				}
				/// <summary>
				/// Holds an EInfoType value by declaration order, from NONE at 0 to END at 4.
				/// </summary>
				public int info_type;
				public long value;
			}
			public struct SGameUserParam
			{
				public string nickname;
				public int lv;
				public int exp;
				/// <summary>
				/// Stored as a long, unlike the int exp and next_exp fields, so this total has a
				/// wider range.
				/// </summary>
				public long total_exp;
				public int ap;
				public int max_ap;
				public int next_exp;
				public int add_lv_cost;
				public int money;
				public int magic_stone;
				public int full_rec;
				public int one_rec;
				public int bp;
				public int max_bp;
				public int bp_full_rec;
				public int bp_one_rec;
			}
			public struct SHomeChara
			{
				public int chara_id;
				public int pic_id;
				public enum EStatus {
					NORMAL,
					DERE,
				};
				/// <summary>
				/// Holds an SHomeChara.EStatus value: NORMAL is 0 and DERE is 1.
				/// </summary>
				public int status;
			}
			public struct SItemData
			{
				public int item_id;
				public int pic_id;
				public bool is_buyable;
				public int num;
			}
			public struct SMypageData
			{
				public SGameUserParam	user_data;
				public int login_bonus_time;
				public SHomeChara home_chara;
				public int sel_party_id;
				public SNoticeData[] notice_list;
				public SBannerData[] banner_list;
            	public SItemData[] item_list;	// お宝屋に並べられているアイテム一覧
				public SStockCharaInfo stock_chara_info;
				public int server_time;
				public bool is_gacha_ev;
				public int ap_recovery_stone;
				public int bp_recovery_stone;
				public int bp_add_num;
				public bool is_cb_open;
				public string	uc;
			}
			public struct SNoticeData
			{
				public string	content;
				public int		start;
				public int		end;
			}
			public struct SParty
			{
				public MemberChara[] chara_list;
			}
			public struct SSkill
			{
				public int skill_id;
				public int lv;
				public float duration;
				public int percent;
				public int spd;
			}
			public struct SStockCharaInfo	// 所持キャラ情報
			{
				public int stock_num;		// 所持数
				public int max_stock;		// 所持上限数
			}
			public struct SUserLvData
			{
				public int lv;
				public int exp;
				public int next_exp;
				public int max_ap;
				public int max_friend;
				public int max_stock;
			}
		}
	}
}
