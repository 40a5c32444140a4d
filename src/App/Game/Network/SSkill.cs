/*
 * Serializable skill record with an int type, an id, a target attribute and three floats.
 */
using System;

namespace App.Game.Network
{
	[Serializable]
	public struct SSkill
	{
		public enum EType
		{
			NONE,
			RECOVERY_SELF,
			ALL_ATK,
			STOP,
			RECOVERY_ATTR,
			DMG_DOWN,
			ATK_UP,
			CHARGE_UP,
			EXP_UP,
			GARO_UP,
			DRAIN,
			REVIVAL,
			ATK_UP_JOIN,
			DMG_DOWN_SELF,
			PENETRATION,
			HIT_STOP,
			RELOAD_UP,
			HASTEGA,
			SUPER_ARMOR
		}

		/// <summary>
		/// Stored as a plain int; casting it to EType names 0 as NONE through 18 as SUPER_ARMOR.
		/// </summary>
		public int type;

		public int skill_id;

		public int tgt_attr;

		public float charge;

		public float duration;

		public float value;
	}
}
