/*
 * Level generation, level end, scores, music, the ghost, set pieces, image effects, the direction
 * gizmo and the singleton.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the example level through whole scenarios and checks the scene afterwards: segments built
/// ahead of the rider and removed behind it, music stems chosen by speed and by the vent segment,
/// results and best scores written to PlayerPrefs and the savedtimes file, a recorded path replayed
/// as a ghost, set pieces, camera image effects, the direction gizmo and the singleton lookup. Each
/// test places the rider or sets its velocity, advances with typed input through the base class,
/// then reads engine state, the drawn HUD strings or the host log.
/// </summary>
public class LevelTests : Game
{
	[Fact]
	public void LevelGenerationBuildsTheNextSegmentAndRemovesTheOldOne()
	{
		StartLevel(0f, 0f, 0f);
		Run("25");
		GameObject next = GameObject.Find("SegmentV1(Clone)");
		// The new segment is placed so that its Entrance lands exactly on the current segment's
		// Exit, joining the track with no gap.
		Assert.Equal(GameObject.Find("SegmentA1/Exit").transform.position, next.transform.Find("Entrance").position);
		Rider.transform.position = new Vector3(0f, 0f, 195f);
		Run("10");
		// Flying into the new segment activates its checkpoint.
		Assert.True(next.transform.Find("Checkpoint").GetComponent<CheckPointScript>().CheckpointActivated);
		Run("145");
		// SegmentA1 survives 145 more steps and is gone within ten after that, by which point a
		// third segment stands.
		Assert.NotNull(GameObject.Find("SegmentA1"));
		Run("10");
		Assert.Null(GameObject.Find("SegmentA1"));
		Assert.NotNull(GameObject.Find("SegmentZ1(Clone)"));
	}

	[Fact]
	public void VentSegmentSwitchesTheMusicToTheVentStemAndBack()
	{
		BuildTrack();
		// Building the track leaves the rider inside the vent segment.
		Assert.True(AudioManager.Instance.IsInVent);
		Run("40");
		SwitchingMusicPlayer music = Find<SwitchingMusicPlayer>("Main Camera");
		// Inside the vent only the fifth stem plays at full music volume, and the first stem is
		// silent.
		Assert.Equal(music.MusicVolume, Find<MusicStem>("MainMusicStem5").Volume, 3);
		Assert.Equal(0f, Find<MusicStem>("MainMusicStem1").Volume, 3);
		// Out of the vent at a speed between the slow and the fast stem's thresholds.
		Rider.velocity = new Vector3(0f, 0f, 80f);
		Rider.transform.position = new Vector3(0f, 0f, 390f);
		Run("10");
		Assert.False(AudioManager.Instance.IsInVent);
		Run("50");
		Assert.Equal(music.MusicVolume, Find<MusicStem>("MainMusicStem1").Volume, 3);
		Assert.Equal(0f, Find<MusicStem>("MainMusicStem5").Volume, 3);
	}

	[Fact]
	public void LevelEndStoresTheResultsAndTheBestScoresThenLoadsTheEnding()
	{
		// Eighteen stored entries, 10_p0 up to 180_p17, so the list is already full before this
		// run's score is added.
		string[] saved = new string[18];
		for (int i = 0; i < 18; i++) saved[i] = (10 * (i + 1)) + "_p" + i;
		File.WriteAllLines("BulletRide_Data/savedtimes.txt", saved);
		PlayerControl pc = BuildTrack();
		// Jumps the rider to the level's end trigger.
		pc.transform.position = new Vector3(0f, 0f, 575f);
		Run("12");
		Assert.True(Logged("sound: HeadshotClip"));
		// The ending ducks the music below its configured volume.
		Assert.True(Find<SwitchingMusicPlayer>("Main Camera").MusicVolume < AudioManager.Instance.MusicVolume);
		Assert.Equal(10f, GameObject.Find("Pow(Clone)").transform.localScale.x, 3);
		Scores scores = Find<Scores>("GameLogic");
		Run("30");
		Assert.Equal("Ending", Application.loadedLevelName);
		float score = scores.score, duration = pc.gameLogic.gameDuration, speed = pc.ForwardVelocity;
		int rings = pc.ringsCollected, closeCalls = pc.numberCloseCalls;
		Assert.Equal(rings, PlayerPrefs.GetInt("ringsCollected"));
		Assert.Equal(closeCalls, PlayerPrefs.GetInt("CloseCSalls"));
		Assert.Equal(duration, PlayerPrefs.GetFloat("GameDuration"), 2);
		// The final score is half the weighted sum per second of play: with score 5000, 2 rings, 3
		// close calls, speed 70 and 10 s, 0.5 × (5000 + 200 + 30 + 700) / 10 = 296.5.
		float final = 0.5f * (score + rings * 100 + closeCalls * 10 + speed * 10) / duration;
		Assert.Equal(final, PlayerPrefs.GetFloat("Score"), 0);
		string[] best = File.ReadAllLines("BulletRide_Data/savedtimes.txt");
		// The run's score, named ----, goes to the top, the old entries shift down one and the
		// lowest, 10_p0, drops out, so the file keeps eighteen lines.
		Assert.Equal(18, best.Length);
		Assert.Equal(PlayerPrefs.GetFloat("Score") + "_----", best[0]);
		Assert.Equal("180_p17", best[1]);
		Assert.Equal("20_p1", best[17]);
		Run("2");
		Assert.True(Logged("sound: MusicLoop"));
		VictoryScreenMusic victory = Find<VictoryScreenMusic>("VictoryMusic");
		// Fading out over one second leaves the victory music at 0.01 after 50 steps.
		victory.FadeMusicOut(1f);
		Run("50");
		Assert.Equal(0.01f, victory.audio.volume, 3);
	}

	[Fact]
	public void ScoresGrowWithSpeedAndTheBestAreListedAndNamedOnQuit()
	{
		PlayerControl pc = StartLevel(0f, 0f, -200f);
		Run("1");
		Scores scores = Find<Scores>("GameLogic");
		float start = scores.score;
		Run("50");
		// At speed 70 the score grows by 0.02 × 20 × 70 = 28 per step, so by 1400 over 50 steps.
		Assert.Equal(start + 50 * 0.02f * 20f * 70f, scores.score, 0);
		pc.velocity = new Vector3(0f, 0f, 115f);
		start = scores.score;
		Run("1");
		// At speed 115 one step adds 0.02 × (20 × 115 + 3000) = 106; the 3000 term applies here
		// but not at 70.
		Assert.Equal(start + 0.02f * (20f * 115f + 3000f), scores.score, 0);
		scores.NewScore(500f);
		scores.NewScore(900f);
		scores.ShowBestScores();
		// The best-score list is drawn highest first and numbered from 1.
		Assert.Contains("1) 900_----", Engine.drawn);
		Assert.Contains("2) 500_----", Engine.drawn);
		Application.Quit();
		// Quitting writes the list with the ---- placeholder replaced by nd, and reloading reads
		// that name back.
		Assert.Equal(new[] { "900_nd", "500_nd" }, File.ReadAllLines("BulletRide_Data/savedtimes.txt"));
		scores.LoadScores();
		Assert.Equal("nd", scores.bestScores[1].name);
	}

	[Fact]
	public void MusicSwitchesStemsByspeedDucksAndFollowsWindAndSlowness()
	{
		PlayerControl pc = StartLevel(0f, 0f, -1500f);
		Run("880");
		SwitchingMusicPlayer music = Find<SwitchingMusicPlayer>("Main Camera");
		MusicStem basic = Find<MusicStem>("MainMusicStem1"), fast = Find<MusicStem>("MainMusicStem2");
		Assert.Equal(music.MusicVolume, basic.Volume, 3);
		// After the long stretch with no input the rider has slowed, and both the stem and the
		// single music loop play below normal pitch.
		Assert.True(basic.MusicSource.pitch < 0.99f);
		Assert.True(Find<MusicPlayer>("SingleLoopMusic").MusicLoop.pitch < 0.99f);
		pc.velocity = new Vector3(0f, 0f, 100f);
		Run("60 Horizontal=1");
		// At speed 100 the second stem takes over at full volume and its pitch is back at 1.
		Assert.Equal(music.MusicVolume, fast.Volume, 3);
		Assert.Equal(0f, basic.Volume, 3);
		Assert.Equal(1f, fast.MusicSource.pitch, 1);
		float relSpeed = pc.ForwardVelocity / pc.deathSpeed - 1f;
		// Wind loudness exceeds FlappingWindVolume times the squared excess over deathSpeed: at
		// speed 100 with a deathSpeed of 80, relSpeed is 0.25 and the bound is 0.0625 of that
		// volume.
		Assert.True(GameObject.Find("WindStem1").audio.volume > AudioManager.Instance.FlappingWindVolume * relSpeed * relSpeed);
		pc.velocity = new Vector3(0f, 0f, 70f);
		Run("60");
		Assert.Equal(0f, fast.Volume, 3);
		// Back at 70 after being fast, the third stem plays rather than the first.
		Assert.Equal(music.MusicVolume, Find<MusicStem>("MainMusicStem3").Volume, 3);
		float full = music.MusicVolume;
		AudioManager.Instance.DuckMusicIn(6f, 0.2f);
		Run("11");
		// Eleven steps outlast the 0.2 ramp, so the duck has settled at 0.501 of full volume, and
		// ducking out restores the full value.
		Assert.Equal(full * 0.501f, music.MusicVolume, 3);
		AudioManager.Instance.DuckMusicOut(0.2f);
		Run("11");
		Assert.Equal(full, music.MusicVolume, 3);
	}

	[Fact]
	public void SavedPathComesBackAsAGhostInTheNextRun()
	{
		PlayerControl pc = StartLevel(0f, 0f, -100f);
		Run("20");
		Application.Quit();
		// Quitting saves the rider's path, with at least twenty lines after twenty steps.
		string[] path = File.ReadAllLines("BulletRider_Data/DynamicData/Player_Path0.txt");
		Assert.True(path.Length >= 20);
		// A fresh host start begins a second run in the same folder, where the saved path is still
		// found.
		Host.Start(false);
		Load("FINAL_GAME_BUILD");
		// The live rider records to the next index while the ghost replays the previous file.
		Assert.Equal("Player_Path1", Rider.positionDataName);
		Casper ghost = Find<Casper>("Ghost(Clone)");
		Assert.Equal("Player_Path0", ghost.positionDataName);
		Run("3");
		PositionInformation third = new PositionInformation();
		third.setDataFromString(path[2]);
		// After three steps the ghost stands on the third saved node.
		Assert.Equal(third.nodePosition, ghost.transform.position);
	}

	[Fact]
	public void SetPiecesMoveSoundBreakAndEmit()
	{
		Screen.width = 1440;
		PlayerControl pc = StartLevel(0f, 0f, -5f);
		Run("10");
		Assert.True(Logged("sound: InitialGunshot"));
		// The HUD frame scales by width over 1080, here 1440 / 1080 ≈ 1.333.
		Assert.Equal(1440f / 1080f, GameObject.Find("HudFrame").transform.localScale.x, 3);
		Assert.True(Find<ParticleSystem>("SparkEmitter").particleCount >= 2);
		// The wind tunnel keeps pace, at most 1.5 units behind the rider.
		Assert.InRange(pc.transform.position.z - GameObject.Find("WindTunnel").transform.position.z, 0f, 1.5f);
		Transform door = GameObject.Find("Door").transform;
		pc.transform.position = new Vector3(0f, 0f, 150f);
		Run("15");
		Assert.NotNull(GameObject.Find("BrokenGlass(Clone)"));
		Run("10");
		Assert.True(door.position.y > 0.5f);
		Run("20");
		Assert.True(Find<ParticleSystem>("BloodSplatter").isPlaying);
		Assert.True(GameObject.Find("GunGuy").transform.position.y < -0.5f);
		// The gunman has dropped with blood playing, and no enemy bullet remains.
		Assert.Null(GameObject.Find("EnemyBullet"));
		Run("40");
		Assert.Null(GameObject.Find("BrokenGlass(Clone)"));
		pc.velocity = new Vector3(0f, 0f, 90f);
		Run("2");
		Assert.True(Find<ParticleSystem>("WindLines").particleCount > 0);
		pc.Respawn();
		Run("1");
		// Respawning puts the door back at its starting place.
		Assert.Equal(new Vector3(8f, 0f, 175f), door.position);
		// Screen.width is shared static state, so it is set back to 1920 for the tests that
		// follow.
		Screen.width = 1920;
	}

	[Fact]
	public void ImageEffectsPassTheImageThroughTheirMaterials()
	{
		PlayerControl pc = StartLevel(0f, 0f, -100f);
		Run("2");
		radialBlur blur = Find<radialBlur>("Main Camera");
		// The refraction effect blits last, with the blur's blit as its source, so the blur runs
		// first in the chain.
		Assert.Same(Find<ImageRefractionEffect>("Main Camera").material, Engine.screen.blitMaterial);
		Assert.Same(blur.material, Engine.screen.blitSource.blitMaterial);
		// Blur settings are copied into the material's shader properties.
		Assert.Equal(blur.blurStrength, blur.material.GetFloat("_BlurStrength"));
		Assert.Equal(blur.blurWidth, blur.material.GetFloat("_BlurWidth"));
		SystemInfo.supportsImageEffects = false;
		// Without image-effect support, a freshly loaded level disables both effects.
		Load("FINAL_GAME_BUILD");
		Run("1");
		Assert.False(Find<radialBlur>("Main Camera").enabled || Find<ImageRefractionEffect>("Main Camera").enabled);
	}

	[Fact]
	public void DirectionGizmoDrawsTheArrowsRay()
	{
		BuildTrack();
		Engine.drawGizmos = true;
		Run("1");
		Transform arrow = GameObject.Find("Arrow").transform;
		Ray ray = Gizmos.rays[Gizmos.rays.Count - 1];
		Assert.Equal(arrow.position, ray.origin);
		// The gizmo ray starts at the arrow and stretches 1000 units along its forward axis.
		Assert.Equal(arrow.forward * 1000f, ray.direction);
	}

	[Fact]
	public void SingletonFindsTheScenesInstanceOrLogsItsAbsence()
	{
		StartLevel(0f, 0f, 0f);
		Assert.Same(AudioManager.Instance, Singleton<AudioManager>.Instance);
		Assert.Null(Singleton<VictoryScreenMusic>.Instance);
		// A missing instance gives null and logs an error instead of throwing.
		Assert.True(Logged("error: An instance of VictoryScreenMusic is needed in the scene, but there is none."));
		// Clearing the log keeps this expected error from failing the check in Dispose.
		Host.log.Clear();
	}

	[Fact]
	public void UnknownSegmentsAndImpossibleDucksAreRefusedWithAnError()
	{
		StartLevel(0f, 0f, -100f);
		Assert.Null(Find<LevelRepository>("BulletRider").FindLevelPrefab("SegmentQ9"));
		Assert.True(Logged("error: Cannot find level SegmentQ9"));
		SwitchingMusicPlayer music = Find<SwitchingMusicPlayer>("Main Camera");
		Run("1");
		float full = music.MusicVolume;
		// These timings cannot fit inside the total given, so the duck is refused.
		AudioManager.Instance.DuckMusic(6f, 0.5f, 0.5f, 0.8f);
		Run("20");
		Assert.True(Logged("error: Duck totalTime should be greater than inTime and outTime together"));
		// A refused duck leaves the music volume untouched.
		Assert.Equal(full, music.MusicVolume);
		// The expected errors are cleared before Dispose scans the log.
		Host.log.Clear();
	}
}
