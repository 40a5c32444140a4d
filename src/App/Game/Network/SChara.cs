/*
 * Serializable character entry combining an id, a skill, attack parameters, extra data and two
 * flags.
 */
using System;

namespace App.Game.Network
{
	[Serializable]
	public struct SChara
	{
		public int chara_id;

		public SSkill skill;

		public AtkParam atk_prm;

		public bool is_birthday;

		public ExtraCharaData extra_data;

		public bool is_ex_effect;
	}
}
