using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine holds one static level, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the start does: its levels, its commands, what it prints.
public static class Play
{
	// The score server stand-in on a free port; the game's requests reach it as a proxy.
	static Play()
	{
		WebApplication server = ScoreServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
		server.StartAsync().Wait();
		HttpClient.DefaultProxy = new WebProxy(server.Urls.First());
		Levels.Register();
	}

	// A request of the game's own form, from another device.
	public static string Ask(string fields)
	{
		return new WWW("http://scores.example/allscores.aspx?v=" + WWW.EscapeURL(Encryption.Encrypt(fields))).text;
	}

	public static void Load(string level)
	{
		Engine.quit = false;
		Application.LoadLevel(level);
		Engine.Frame();
	}

	// The main level started, with no swarms from the emitters; its lamps in the README's order.
	public static beacon[] StartGame()
	{
		Load("main");
		Engine.Frame();
		values.emitSpeed = 1000;
		return (beacon[])Object.FindObjectsOfType(typeof(beacon));
	}

	// Every lamp put out as the swarms do it, with this score; what show prints once the server's
	// reply is in.
	public static string GameOver(int score)
	{
		foreach (beacon b in StartGame())
			b.removeBugs(b.bugCount);
		values.score = score;
		Run("wait 0.1");
		return Run("show");
	}

	// The digits that show prints in a row of spriteText2d, by their glyphs' atlas x.
	public static string Row(string shown, int y)
	{
		return string.Concat(shown.Split('\n').Select(l => l.Split(' ', ','))
			.Where(w => w[0] == "sprite" && w[1] == "spriteText2d" && Math.Abs(int.Parse(w[4]) - y) <= 10)
			.Select(w => Array.IndexOf(Levels.glyphLeft, float.Parse(w[8]))));
	}

	public static string Run(params string[] commands)
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			foreach (string c in commands)
				Levels.Run(c, output);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
