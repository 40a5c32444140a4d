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

		/// <summary>
		/// The stand-in on a copy of its body files and assets where each "controller/action" of
		/// uriBody is answered with the JSON body that follows it.
		/// </summary>
		public static TestServer With(params string[] uriBody)
		{
			string from = Path.Combine(HostRun.Root, "stubs", "GameServer"), dir = HostRun.NewDataDir();
			foreach (string sub in new[] { "data", "assets" })
				foreach (string f in Directory.GetFiles(Path.Combine(from, sub), "*", SearchOption.AllDirectories))
				{
					string to = Path.Combine(dir, Path.GetRelativePath(from, f));
					Directory.CreateDirectory(Path.GetDirectoryName(to));
					File.Copy(f, to);
				}
			for (int i = 0; i < uriBody.Length; i += 2) File.WriteAllText(Path.Combine(dir, "data", uriBody[i] + ".json"), uriBody[i + 1]);
			return new TestServer(Path.Combine(dir, "data"));
		}

		/// <summary>The body the stand-in answers for "controller/action".</summary>
		public static string Body(string uri)
		{
			return File.ReadAllText(Path.Combine(HostRun.Root, "stubs", "GameServer", "data", uri + ".json"));
		}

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
