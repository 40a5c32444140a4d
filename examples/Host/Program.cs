// The host example: does Unity's part. It builds a scene the way Unity would load it (a
// GameObject holding StartUp with its director's name), loads every later scene the same way from
// the scene name that App.Define gives, and runs the frame loop.
//
//   dotnet run --project examples/Host -- [Director] [frames] [--taps file] [--text value]... [--data dir] [--server host:port/]
//
// Director defaults to the title scene's (App.Title.Director); frames defaults to 600 (20 s at
// 30 fps). --taps feeds taps from a file of "frame x y" lines (screen pixels, origin at the bottom
// left, 640x1136) and drags from "frame x y x2 y2 n" lines (moving over n frames); each --text is what the touch-screen keyboard returns, one per keyboard opened;
// --data sets the data folder (default .data/ under the working folder); --server points the
// client at a server stand-in other than the one AppSettings names.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		var positional = new List<string>();
		string server = null;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--taps":
					foreach (var line in File.ReadAllLines(args[++i]))
					{
						var f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
						if (line.TrimStart().StartsWith("#")) continue;
						if (f.Length == 3) Input.AddTap(int.Parse(f[0]), float.Parse(f[1]), float.Parse(f[2]));
						if (f.Length == 6) Input.AddDrag(int.Parse(f[0]), float.Parse(f[1]), float.Parse(f[2]), float.Parse(f[3]), float.Parse(f[4]), int.Parse(f[5]));
					}
					break;
				case "--text": TouchScreenKeyboard.AddText(args[++i]); break;
				case "--data": Application.SetPersistentDataPath(args[++i]); break;
				case "--server": server = args[++i]; break;
				default: positional.Add(args[i]); break;
			}
		}
		string director = positional.Count > 0 ? positional[0] : "App.Title.Director";
		int frames = positional.Count > 1 ? int.Parse(positional[1]) : 600;

		// The first scene loads as every later one does: App.<Scene>.Director is scene <Scene>.
		Engine.SceneLoader = scene => StartScene(scene == director.Split('.')[1] ? director : "App." + scene + ".Director");
		Engine.LoadFirstLevel(director.Split('.')[1]);
		int run = 0;
		if (server != null)
		{
			// The settings are read on the first frame; the server is set after them.
			run = Engine.Run(1);
			App.Network.Define.FQDN = OBVEVIO.Define.FQDN = App.Define.WebViewFQDN = server;
		}
		run += Engine.Run(frames - run);
		Console.WriteLine("[host] ran " + run + " frames" + (Engine.IsQuit ? " (quit)" : ""));
		return 0;
	}

	// As in a Unity scene, the StartUp's serialized director name is set before its Awake runs.
	public static void StartScene(string director)
	{
		var go = new GameObject("StartUp");
		go.SetActive(false);
		go.AddComponent<StartUp>().m_DirectorName = director;
		go.SetActive(true);
	}
}
