/*
 * Plain data struct carrying a single integer damage value.
 */
namespace App.Game.Network
{
	public struct SBossData
	{
		public int damage;
	}
}
