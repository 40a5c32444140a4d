/*
 * Plain data struct carrying a single integer new magic stone count.
 */
namespace App.Game.Network
{
	public struct SResultContinue
	{
		public int new_magic_stone;
	}
}
