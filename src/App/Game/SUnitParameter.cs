/*
 * Serializable unit stats: health, action points, attack, attribute, rest timing and an optional
 * skill.
 */
using System;
using App.Game.Network;

namespace App.Game
{
	[Serializable]
	public struct SUnitParameter
	{
		public int iHp;

		public int iHpMax;

		public int iAp;

		public float fApChargeTime;

		public int iAtk;

		public Define.EAttribute attribute;

		public float fRestTime;

		public float fRestTimeMax;

		public int iRestHp;

		/// <summary>
		/// Nullable, so check HasValue before reading the skill.
		/// </summary>
		public SSkill? skill;
	}
}
