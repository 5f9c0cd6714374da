/*
 * The game's start: runs the scenes with typed input, one line a step ("<frames> [held...]"), and
 * prints what happens and a status line after each step. End of input quits the game. An argument
 * names the scene to start from instead of the splash screen, e.g. Trailer.
 */
using System;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		Host.Start(true, args.Length > 0 ? args[0] : null);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Host.Run(line);
			Console.WriteLine(Host.Status());
		}
		Application.Quit();
	}
}
