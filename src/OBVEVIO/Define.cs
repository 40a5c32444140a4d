namespace OBVEVIO
{
	/// <summary>
	/// プラットフォーム通信の定義. FQDN and NetworkPath are copied from App.Network.Define at start.
	/// </summary>
	public static class Define
	{
		public static string URI
		{
			get { return "http://" + FQDN + NetworkPath; }
		}

		public static string FQDN { get; set; }

		public static string NetworkPath { get; set; }

		public const string GameId = "YOUR_GAME_ID";

		public const string SessionSaveKey = "OBVEVIOSession";

		public const string SessionPass = "YOUR_SESSION_PASSWORD";
	}
}
