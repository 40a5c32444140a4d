/*
 * Serializable enemy line holding an array of enemy parameters.
 */
using System;

namespace App.Game.Network
{
	[Serializable]
	public struct SEnemyLine
	{
		public EnemyParam[] em_list;
	}
}
