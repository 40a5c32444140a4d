/*
 * Serializable helper profile: user identity, level, text fields and one character's id, level and
 * stats.
 */
using System;

namespace App
{
	[Serializable]
	public struct SHelperData
	{
		public string userId;

		public int iUserLv;

		public string nickName;

		public string comment;

		public string lastLogin;

		public int iUniqueId;

		public int iCharaId;

		public int iCharaLv;

		public int iHp;

		public int iAtk;

		public int iSkillId;
	}
}
