/*
 * Serializable value holding a character id, name and affection, filled by one constructor.
 */
using System;

namespace App {
	[Serializable]
	public struct SCharaData {
		public int iCharaId;
		public string name;
		public int iAffection;

		public SCharaData( int _iCharaId, string _name, int _iAffection ) {
			iCharaId = _iCharaId;
			name = _name;
			iAffection = _iAffection;
		}
	}
}
