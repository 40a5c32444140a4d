/*
 * Quest calendar payload. SCalendarData names a selected month and day and holds that month's
 * data. The month data has a day_list giving each day's holiday flag and quests, alongside the
 * open_day, prev_open_day, unlock_day and start_day_type values.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace QuestCalendar
			{
				public struct SCalendarData
				{
					public int recent_type;
					public int sel_month;
					public int sel_day;
					public SMonthData month_data;
				}

				public struct SDayData
				{
					public bool is_holiday;
					public QuestData[] quest_list;
				}

				public struct SMonthData
				{
					public int open_day;
					public int prev_open_day;
					public int unlock_day;
					public int start_day_type;
					public SDayData[] day_list;
				}
			}
		}
	}
}
