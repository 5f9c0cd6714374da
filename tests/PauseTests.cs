/*
 * Death, respawn and the pause menu with its settings.
 */
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>
/// Covers pausing, dying and respawning, and the pause menu's settings, all driven through typed
/// key and axis input. Each test loads the level, steps frames, then checks the menu state, the
/// time scale, the rider's flags, rumble and the logged scene loads. The last test quits and starts
/// a fresh host to show that settings persist.
/// </summary>
public class PauseTests : Game
{
	static PauseMenu Menu { get { return Find<PauseMenu>("Pause_Menu"); } }

	[Fact]
	public void EscapePausesWithTheMenuAndResumesWithImmunity()
	{
		Load("FINAL_GAME_BUILD");
		Rider.transform.position = new Vector3(0f, 0f, 75f);
		Run("5");
		// Five steps from z = 75 put the right rumble motor at full.
		Assert.Equal(1f, GamePad.RightMotor);
		Run("1 Escape", "1");
		Assert.True(Rider.gameLogic.paused);
		// The pause takes effect at once, but the menu only appears some steps later.
		Assert.False(Menu.menu.enabled);
		Run("12");
		Assert.True(Menu.menu.enabled && Menu.pauseMenuActive);
		Assert.Equal(0, Menu.currentSelection);
		Assert.Contains("> Resume", Engine.drawn);
		// While paused, the music is ducked below half and the rumble stops.
		Assert.True(Find<SwitchingMusicPlayer>("Main Camera").MusicVolume < 0.5f * AudioManager.Instance.MusicVolume);
		Assert.Equal(0f, GamePad.RightMotor);
		Assert.Equal(0f, Time.timeScale);
		Vector3 standing = Rider.transform.position;
		Run("20");
		// With the time scale at zero, twenty steps leave the rider where it stood.
		Assert.Equal(standing, Rider.transform.position);

		Run("1 Escape", "1");
		Assert.False(Rider.gameLogic.paused || Menu.menu.enabled);
		Assert.Equal(1f, Time.timeScale);
		// Resuming grants a short death immunity that is gone within 26 steps.
		Assert.True(Rider.deathImmunity);
		Run("26");
		Assert.False(Rider.deathImmunity);
	}

	[Fact]
	public void DeathOpensTheDeathMenuAndItsFirstEntryRespawnsAtTheCheckpoint()
	{
		PlayerPrefs.SetInt("difficulty", 2);
		Load("FINAL_GAME_BUILD");
		Run("100");
		Assert.True(Rider.b_death);
		Assert.True(Logged("sound: DeathImpactClip"));
		// On death a rider doll replaces the Player object.
		Assert.True(GameObject.Find("RiderDoll") != null && GameObject.Find("Player") == null);
		Assert.True(Find<ScreenOverlay>("Main Camera").intensity < 1f);
		// The death menu opens only after a long delay and pauses the game.
		Run("240");
		Assert.True(Menu.deathMenuActive && Menu.menu.enabled && Rider.gameLogic.paused);
		Assert.Contains("> Resume (respawn)", Engine.drawn);

		Transform checkpoint = Rider.currentCheckPoint;
		float checkpointScore = checkpoint.GetComponent<CheckPointScript>().currentScore;
		Assert.Equal("Checkpoint", checkpoint.name);
		Run("1 Turbo", "1");
		Assert.False(Rider.b_death || Rider.gameLogic.paused || Menu.deathMenuActive);
		Assert.InRange(Vector3.Distance(checkpoint.position, Rider.transform.position), 0f, 1.5f);
		// Respawning costs 2000 points against the score recorded at the checkpoint.
		Assert.Equal(checkpointScore - 2000f, Rider.cScore.score, 0);
		// The respawned rider gets half turbo charge and about the starting speed of 70.
		Assert.Equal(50f, Rider.turboCharge);
		Assert.InRange(Rider.velocity.magnitude, 69.5f, 70f);
		checkpoint.GetComponent<CheckPointScript>().RingsRespawn();
		Run("1");
		int rings = 0;
		foreach (Transform child in checkpoint.parent) if (child.CompareTag("Ring")) rings++;
		// Respawning the rings puts two of them back in the checkpoint's segment.
		Assert.Equal(2, rings);
		Run("20");
		// Exactly one ExitLevel remains, and it belongs to the SegmentV1 clone.
		Assert.Single(Object.FindObjectsOfType(typeof(ExitLevel)), e => ((ExitLevel)e).transform.parent.name == "SegmentV1(Clone)");
	}

	[Fact]
	public void ReleasingTurboWhileDeadWithNoCheckpointReloadsTheLevel()
	{
		PlayerPrefs.SetInt("difficulty", 2);
		Load("FINAL_GAME_BUILD");
		Rider.transform.position = new Vector3(0f, 0f, -450f);
		Run("360");
		Assert.True(Rider.b_death);
		Run("1 Turbo", "1");
		// The reload shows as a second load of the level scene in the log.
		Assert.Equal(2, Host.log.FindAll(l => l == "scene: FINAL_GAME_BUILD").Count);
		Assert.False(Rider.b_death);
	}

	[Fact]
	public void ChangedVolumeAndSensitivityLastIntoTheNextRun()
	{
		Load("FINAL_GAME_BUILD");
		float steering = Rider.leftRightAcceleration;
		// Down, left, down, right in the menu lowers the volume by one notch of 0.1 and raises
		// steering sensitivity by 10%.
		Run("1 Escape", "12", "1 Vertical=-1", "1", "1 Horizontal=-1", "1", "1 Vertical=-1", "1", "1 Horizontal=1", "1");
		Assert.Equal(0.9f, AudioListener.volume, 3);
		Assert.Equal(steering * 1.1f, Rider.leftRightAcceleration, 4);
		Menu.VolumeAndSensitivitySettings();
		// Applying the settings again does not compound the sensitivity change.
		Assert.Equal(steering * 1.1f, Rider.leftRightAcceleration, 4);
		Run("1 Vertical=-1", "1", "1 Turbo", "2");
		// Choosing the entry below returns to the menu scene with time running again.
		Assert.Equal("AnimatedMenuV4", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);

		Application.Quit();
		Host.Start(false);
		// A fresh host starts at full volume, and the saved settings return only once the level
		// loads.
		Assert.Equal(1f, AudioListener.volume);
		Load("FINAL_GAME_BUILD");
		Assert.Equal(0.9f, AudioListener.volume, 3);
		Assert.Equal(steering * 1.1f, Rider.leftRightAcceleration, 4);
	}
}
