using System;
using System.IO;
using UnityEngine;
using Xunit;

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
		Application.LoadLevel(level);
		Engine.Frame();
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
