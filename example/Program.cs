/*
 * The game's start: runs the scenes with typed input, one line a step ("<frames> [held...]"), and
 * prints what happens and a status line after each step. End of input quits the game.
 */
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Host.Start(true);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Host.Run(line);
			Console.WriteLine(Host.Status());
		}
		Application.Quit();
	}
}
