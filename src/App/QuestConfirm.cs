/*
 * Quest confirmation payloads. The battle variant lists parties, friends and a guest, and the date
 * event variant gives a background id and a picture id.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace QuestConfirm
			{
				public struct SBattleConfirmData
				{
					public SParty[]	party_list;
					public Friend[]	friend_list;
					public Guest guest;
				}

				public struct SDateEvConfirmData
				{
					public int bg_id;
					public int pic_id;
				}
			}
		}
	}
}
