/*
 * Plain data struct carrying a single long quest id.
 */
namespace App.Event.Network
{
	public struct SStartData
	{
		public long quest_id;
	}
}
