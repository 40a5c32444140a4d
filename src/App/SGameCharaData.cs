/*
 * Serializable value combining an SCharaData and an SCharaSkill with a unique id, level, iHp, iAtk
 * and attribute; assigning it copies the fields of the nested structs.
 */
using System;

namespace App {
	[Serializable]
	public struct SGameCharaData {
		public SCharaData charaData;
		public int iUniqueId;
		public int iLv;
		public int iHp;
		public int iAtk;
		public Define.EAttribute attribute;
		public SCharaSkill skill;

		public SGameCharaData( SCharaData _charData, int _iUniqueId, int _iLv, int _iHp, int _iAtk, Define.EAttribute _attribute, SCharaSkill _skill ) {
			charaData = _charData;
			iUniqueId = _iUniqueId;
			iLv = _iLv;
			iHp = _iHp;
			iAtk = _iAtk;
			attribute = _attribute;
			skill = _skill;
		}
	}
}
