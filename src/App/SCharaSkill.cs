/*
 * Serializable value holding a skill's id, level, name, description and speed, filled by its
 * constructor.
 */
using System;

namespace App {
	[Serializable]
	public struct SCharaSkill {
		public int iId;
		public int iLv;
		public string name;
		public string desc;
		public int iSpeed;

		public SCharaSkill( int _iId, int _iLv, string _name, string _desc, int _iSpeed ) {
			iId = _iId;
			iLv = _iLv;
			name = _name;
			desc = _desc;
			iSpeed = _iSpeed;
		}
	}
}
