// The start: registers the levels, loads "loader" and runs a command a line from standard input.
using System;
using UnityEngine;

Levels.Register();
Application.LoadLevel("loader");
Engine.Frame();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
	Levels.Run(line.Trim(), Console.Out);
