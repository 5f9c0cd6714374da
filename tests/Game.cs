/*
 * Test helper: starts the example's scenes in a fresh temporary working folder and drives them
 * with typed input as the example does.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	readonly string folder, previous;

	protected Game()
	{
		previous = Directory.GetCurrentDirectory();
		folder = Path.Combine(Path.GetTempPath(), "bulletride-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		UnityEngine.Random.seed = 1;
		Host.Start(false);
	}

	/// <summary>Every test also fails on an exception a script threw.</summary>
	public void Dispose()
	{
		Directory.SetCurrentDirectory(previous);
		try { Directory.Delete(folder, true); } catch (IOException) { }
		Assert.DoesNotContain(Host.log, l => l.StartsWith("exception") || l.StartsWith("error"));
	}

	/// <summary>Runs typed input lines, e.g. "50 Turbo".</summary>
	protected static void Run(params string[] lines) { foreach (string line in lines) Host.Run(line); }

	/// <summary>Switches to a scene as its loader would and lets it start.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Run("1");
	}

	protected static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
	protected static PlayerControl Rider { get { return Find<PlayerControl>("BulletRider"); } }
	protected static bool Logged(string text) { return Host.log.Exists(l => l.Contains(text)); }

	/// <summary>Starts the level and places the rider.</summary>
	protected static PlayerControl StartLevel(float x, float y, float z)
	{
		Load("FINAL_GAME_BUILD");
		Rider.transform.position = new Vector3(x, y, z);
		return Rider;
	}

	/// <summary>Flies through the first two LevelGeneration triggers, so all three segments stand.</summary>
	protected static PlayerControl BuildTrack()
	{
		StartLevel(0f, 0f, 0f);
		Run("25");
		Rider.transform.position = new Vector3(0f, 0f, 195f);
		Run("25");
		return Rider;
	}
}
