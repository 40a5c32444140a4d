using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
	/// <summary>
	/// Runs the program as a user does, through the host example, against the test's server stand-in,
	/// with its own data folder; gives back what it printed.
	/// </summary>
	public static class HostRun
	{
		public static string Root
		{
			get
			{
				var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
				while (!File.Exists(Path.Combine(dir.FullName, "Game.slnx"))) dir = dir.Parent;
				return dir.FullName;
			}
		}

		/// <param name="taps">"frame x y" lines.</param>
		public static string Run(TestServer server, string dataDir, string director, int frames, string[] taps = null, params string[] texts)
		{
			string host = Directory.GetFiles(Path.Combine(Root, "examples", "Host", "bin"), "Host.dll", SearchOption.AllDirectories)
				.OrderByDescending(File.GetLastWriteTimeUtc).First();
			var args = new System.Collections.Generic.List<string> { host, director, frames.ToString(), "--data", dataDir, "--server", "127.0.0.1:" + server.Port + "/" };
			if (taps != null)
			{
				string tapFile = Path.Combine(dataDir, "taps.txt");
				Directory.CreateDirectory(dataDir);
				File.WriteAllLines(tapFile, taps);
				args.AddRange(new[] { "--taps", tapFile });
			}
			foreach (var t in texts) args.AddRange(new[] { "--text", t });
			var info = new ProcessStartInfo("dotnet") { WorkingDirectory = Root, RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (var a in args) info.ArgumentList.Add(a);
			using var process = Process.Start(info);
			var error = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output + error.Result;
		}

		/// <summary>Each item stands in the log after the one before it.</summary>
		public static void InOrder(string log, params string[] items)
		{
			int i = 0;
			foreach (string item in items)
			{
				int at = log.IndexOf(item, i, System.StringComparison.Ordinal);
				Xunit.Assert.True(at >= 0, "missing after " + i + ": " + item);
				i = at + item.Length;
			}
		}

		public static string NewDataDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
