/*
 * Plain data struct pairing an integer attribute with an integer value.
 */
namespace App.Game.Network
{
	public struct SStar
	{
		public int attr;

		public int val;
	}
}
