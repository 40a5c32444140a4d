/*
 * Payload for the event quest top screen. SEventQuestTop holds one SEventData per event. Each
 * event bundles its banner, its remaining time, a common button's URL and text with an
 * is_show_cmn_btn flag, a character with an is_have_chara flag, and its quests.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace EventQuest
			{
				public struct SEventData
				{
					public int ev_id;
					public bool is_show_desc;
					public string cmn_btn_url;
					public string cmn_btn_text;
					public bool is_show_cmn_btn;
					public string name;
					public int banner_id;
					public int remaining_time;
					public bool is_have_chara;
					public EventCharaData chara;
					public EventQuestData[] quest_list;
				}

				public struct SEventQuestTop
				{
					public SEventData[] event_list;
				}
			}
		}
	}
}
