// Stand-in for the game and platform servers: runs Server on 127.0.0.1:<port> (first argument,
// default 8765) with the body files in data/ (second argument overrides), and prints each request.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		private const int c_m_iDefaultPort = 8765;

		public static void Main(string[] args)
		{
			int iPort = args.Length > 0 ? int.Parse(args[0]) : c_m_iDefaultPort;
			string dataDir = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
			Server server = new Server(iPort, dataDir);
			server.Log = Console.Out;
			server.Start();
			Console.WriteLine("GameServer on 127.0.0.1:" + iPort + " data " + dataDir);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
