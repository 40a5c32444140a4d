// Stand-in for the Partytrack ad-tracking plug-in: records the calls and sends nothing.
using System.Collections.Generic;

public static class Partytrack
{
	public static readonly List<string> s_m_Calls = new List<string>();

	public static void start(int appId, string appKey) { s_m_Calls.Add("start " + appId); }
	public static void sendEvent(int eventId) { s_m_Calls.Add("event " + eventId); }
	public static void sendPayment(string itemName, int itemNum, string currency, double price) { s_m_Calls.Add("payment " + itemName + " " + itemNum + " " + currency + " " + price); }
}
