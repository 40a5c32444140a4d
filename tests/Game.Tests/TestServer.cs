using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// The server stand-in on a free port of this machine, with the client's settings pointed at it.
	/// </summary>
	public sealed class TestServer : System.IDisposable
	{
		public readonly GameServer.Server Server;
		public readonly int Port;

		public TestServer() : this(null) { }

		/// <param name="dataDir">Body files (default the stand-in's own data folder).</param>
		public static TestServer With(string dataDir) { return new TestServer(dataDir); }

		TestServer(string dataDir)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Server = new GameServer.Server(Port, dataDir ?? Path.Combine(HostRun.Root, "stubs", "GameServer", "data"));
			Server.Start();
			UnityEngine.Application.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "game-tests-" + Port));
		}

		/// <summary>Runs a request's Exec as the network manager does, until its answer is parsed.</summary>
		public T Send<T>(T request) where T : Network.ObjBase
		{
			Use();
			var e = request.Exec();
			while (e.MoveNext()) System.Threading.Thread.Sleep(1);
			return request;
		}

		/// <summary>Points the client's settings at this server.</summary>
		public void Use()
		{
			App.Network.Define.FQDN = OBVEVIO.Define.FQDN = "127.0.0.1:" + Port + "/";
			OBVEVIO.Define.NetworkPath = App.Network.Define.Path;
		}

		public void Dispose() { Server.Stop(); }
	}
}
