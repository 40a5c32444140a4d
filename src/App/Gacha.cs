/*
 * Gacha top payload. Each SGachaData carries both a normal and a step-up gacha field, and
 * gacha_type holds an EType value. NORMAL is 1 and STEPUP is 2, so 0 matches neither.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace Gacha
			{
				public struct GachaBonus
				{
					public string name;
					public int amount;
				}

				public struct SGachaData
				{
					public enum EType
					{
						NORMAL = 1,
						STEPUP,
					}

					public int gacha_type;
					public bool event_gacha;
					public SNoarmalGacha normal_gacha;
					public SStepupGacha stepup_gacha;
					public int remaining_time;
				}

				public struct SGachaTop
				{
					public SGachaData[] gacha_data;
				}
			}
		}
	}
}
