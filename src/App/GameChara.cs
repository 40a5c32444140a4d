/*
 * Character screen payloads. They cover a profile made of related ids, the owned-character list
 * with need_num and up_num counts, an evolution result with the character gained, and party lists
 * in which each party is an array of character ids.
 */
using UnityEngine;
namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace Chara
			{
				public struct SCharaProfile
				{
					public int age;
					public int birth_day;
					public int birth_month;
					public int stella_id;
					public int illustrator_id;
					public int cv_id;
				}

				public struct SCharaTop
				{
					public int need_num;
					public int up_num;
					public StockChara[] chara_list;
				}

				public struct SEvolutionExec
				{
					public GetChara get_chara;
					public int garo;
					public int home_status;
				}

				public struct SMemberIdList
				{
					public int[] chara_id_list;
				}

				public struct SPartyList
				{
					public SMemberIdList[] party_list;
				}
			}
		}
	}
}
