// The start: registers the levels, loads "loader" and runs a command a line from standard input.
using System;
using UnityEngine;

Levels.Register();
Application.LoadLevel("loader");
Engine.Frame();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
	try { Levels.Run(line.Trim(), Console.Out); }
	catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine(e.Message); }
}
