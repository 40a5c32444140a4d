/*
 * Response shapes for the challenge battle screen. STopData carries the current boss round: a
 * status, start and end times, the options for spending BP on an attack, current and next
 * progress, active attack bonuses, the damage dealt and any kill reward. SBPAtkInfo pairs a BP
 * cost with a damage rate, and each SAtkBonus pairs a value with its remaining time.
 */
using UnityEngine;
using System;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace ChallengeBattle
			{
				public struct SAtkBonus
				{
					public string	name;
					public string	text;
					public float	val;
					public int		remaining_time;		//	残り時間
				}

				public struct SBPAtkInfo
				{
					public int	use_bp;
					public float dmg_rate;
				}

				public struct STopData
				{
					public enum EStatus
					{
						IN_PROGRESS,
						BOSS_DAMAGE,
						BOSS_KILL,
						BOSS_FIRST_ENTRY,
						CALC_TIME_OUT,
						TIME_OUT,
					}

					/// <summary>
					/// Holds an EStatus value as a plain int, numbered by declaration order, so
					/// IN_PROGRESS is 0 and TIME_OUT is 5.
					/// </summary>
					public int		status;
					public int		id;
					public long		quest_id;
					public int		start_time;
					public int		end_time;				// 残り時間
					public SBPAtkInfo[]	bp_atk_info_list;
					public Progress	progress;
					public Progress	next_progress;
					public SAtkBonus[]	atk_bonus_list;
					public int		damage;					// 与えたダメージ
					public int		next_start_time;
					public KillReward get_reward;
					public bool		is_disp_user_info;		// 討伐ユーザ情報が表示できるか否か
				}
			}
		}
	}
}
