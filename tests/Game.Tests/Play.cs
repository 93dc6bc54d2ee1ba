using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine holds one static level, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the start does: its levels, its commands, what it prints.
public static class Play
{
	static Play()
	{
		Levels.Register();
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
