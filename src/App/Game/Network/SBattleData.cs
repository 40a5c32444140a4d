/*
 * Serializable battle data holding numeric settings, an array of enemy groups, an array of member
 * characters and one helper character.
 */
using System;

namespace App.Game.Network
{
	[Serializable]
	public struct SBattleData
	{
		public int continue_stone;

		public float combo_rate;

		public int rec_time;

		public int rec_val;

		public int love_max;

		public int love_time;

		public int friend_bonus;

		public int bgm_id;

		public int boss_bgm_id;

		public int bg_id;

		public float em_spd_rate;

		public SEnemyGroup[] em_grp_list;

		public SChara[] membar_list;

		public SChara help_chara;
	}
}
