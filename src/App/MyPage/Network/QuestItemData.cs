/*
 * Item entry used by quest data, made of a type, a long obj_id and a value.
 */
using UnityEngine;

namespace App.MyPage.Network {
	public class QuestItemData{
		public int type;
		public long obj_id;
		public int value;
	}
}
