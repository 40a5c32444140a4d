/*
 * Serializable enemy group: an array of enemy lines, a float interval and a boss parameter.
 */
using System;

namespace App.Game.Network
{
	[Serializable]
	public struct SEnemyGroup
	{
		public SEnemyLine[] line_list;

		public float itvl;

		public BossParam boss;
	}
}
