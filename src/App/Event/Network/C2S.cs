/*
 * Two plain data structs: a question id paired with a selected answer id, and a script id.
 */
namespace App.Event.Network
{
	public struct Answer
	{
		public int q_id;

		public int sel_a_id;
	}

	public struct SDateEventData
	{
		public int script_id;
	}
}
