/*
 * Home screen payload. SHomeData combines date events, counts of presents and new friend requests,
 * and the current mission. Each date event is dated by month and day, with a day_type, a quest_id
 * and an is_open flag.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace Home
			{
				public struct SDateEvent
				{
					public int chara_id;
					public int pic_id;
					public int attr_id;
					public int rarity;
					public int month;
					public int day;
					public int day_type;
					public long quest_id;
					public bool is_open;
				}

				public struct SDateEventInfo
				{
					public SDateEvent[] date_ev_list;
				} 

				public struct SHomeData
				{
					public SDateEventInfo date_ev_info;
					public int present_num;
					public int new_friend_req_num;
					public SMissionData mission;
				}

				public struct SMissionData
				{
					public enum EStatus
					{
						IN_PROGRESS,
						SUCCESS,						// クリア (報酬が全て配布が終了していない)
						ALREADY_COMPLATE,				// 全ての報酬が配布済み (報酬が全て配布済)
					}

					public long reward_obj_id;
					public int reward_val;
					public string condition_text;
					public int remaining_time;
					/// <summary>
					/// Holds an EStatus value by declaration order: IN_PROGRESS is 0, SUCCESS is 1
					/// and ALREADY_COMPLATE is 2.
					/// </summary>
					public int status;
				}
			}
		}
	}
}
