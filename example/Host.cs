/*
 * The host's part of the example: registers the scenes, makes the player's data folders, feeds one
 * typed step of input ("<frames> [held...]", e.g. "50 Turbo Horizontal=-1", or "1 click=Level 1"
 * with the click last) and prints what happened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>Everything printed since Start: scene loads, Debug output and the sounds started.</summary>
	public static List<string> log = new List<string>();

	/// <summary>Starts a run in the current folder, from the named scene or else the first one.</summary>
	public static void Start(bool echo, string scene = null)
	{
		Engine.Reset();
		log.Clear();
		Directory.CreateDirectory("BulletRide_Data");
		Directory.CreateDirectory("BulletRider_Data/DynamicData");
		Action<string> print = text => { log.Add(text); if (echo) Console.WriteLine(text); };
		Engine.Logged += print;
		Engine.SceneLoaded += name => print("scene: " + name);
		Engine.SoundStarted += source => print("sound: " + (source.clip == null ? "(none)" : source.clip.name));
		Scenes.Register();
		Engine.LoadScene(Math.Max(0, Engine.SceneIndex(scene)));
	}

	public static void Run(string line)
	{
		// A click comes last on its line, since a button's text may hold spaces.
		int click = line.IndexOf("click=");
		string[] words = (click >= 0 ? line.Substring(0, click) : line).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int frames;
		if (words.Length == 0 || !int.TryParse(words[0], out frames) || !Input.Set(words.Skip(1)))
		{
			Console.WriteLine("input: expected '<frames> [held...] [click=<button text>]'");
			return;
		}
		if (click >= 0) Engine.clicks.Add(line.Substring(click + 6).Trim());
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
		Engine.clicks.Clear();
	}

	public static string Status()
	{
		string status = "[" + Engine.SceneName(Engine.loadedScene) + "] frame " + Time.frameCount + " t=" + Time.time.ToString("0.00");
		if (Engine.drawn.Count > 0) status += " gui: " + string.Join(" | ", Engine.drawn);
		GameObject rider = GameObject.Find("BulletRider");
		PlayerControl pc = rider == null ? null : rider.GetComponent<PlayerControl>();
		if (pc != null && pc.cScore != null)
		{
			status += " pos " + rider.transform.position + " speed " + pc.ForwardVelocity.ToString("0.0") + " charge " + pc.turboCharge.ToString("0.0") + " score " + pc.cScore.score.ToString("0");
			string[] flags = {
				pc.b_superTurbo ? "superturbo" : null, pc.b_death ? "dead" : null, pc.gameLogic.paused ? "paused" : null,
				pc.riderHitBox.collider.enabled ? null : "turbo", pc.b_HitObstical ? "hit" : null, pc.deathImmunity ? "immune" : null };
			status += " " + string.Join(",", flags.Where(f => f != null));
			foreach (Casper ghost in UnityEngine.Object.FindObjectsOfType(typeof(Casper))) status += " ghost " + ghost.transform.position;
		}
		return status;
	}
}
