/*
 * The splash, the menu and its audio, the loading screen, the cinematic, the trailer camera and
 * the level loader.
 */
using UnityEngine;
using Xunit;

public class FrontEndTests : Game
{
	[Fact]
	public void SplashShowsBothImagesThenLoadsTheMenu()
	{
		Run("149");
		Assert.Contains("[BulletRide_Logo_Copyright]", Engine.drawn);
		Run("1");
		Assert.Contains("[BeltaRia]", Engine.drawn);
		Run("149");
		Assert.Equal("Logos", Application.loadedLevelName);
		Run("1");
		Assert.Equal("AnimatedMenuV4", Application.loadedLevelName);
	}

	[Fact]
	public void MenuMovesTheHighlightClampedAndActsOnTurbo()
	{
		Load("AnimatedMenuV4");
		// Moving up first plays no MenuSounds0, so the highlight cannot go above Play. The four
		// downs that follow give only three sounds because the last one is clamped at the final
		// entry, where Turbo then quits.
		Run("1 Vertical=1", "20");
		Assert.False(Logged("sound: MenuSounds0"));
		Run("1 Vertical=-1", "20", "1 Vertical=-1", "50");
		// After two downs the highlighted Credits entry is pulled to negative x and turned to
		// about 230 degrees. Play, no longer highlighted, is back at x 0 and faces 270.
		Transform entry2 = GameObject.Find("Credits").transform, entry0 = GameObject.Find("Play").transform;
		Assert.InRange(entry2.position.x, -2f, -0.3f);
		Assert.InRange(entry2.rotation.eulerAngles.y, 229f, 231f);
		Assert.InRange(entry0.position.x, -0.01f, 0.01f);
		Assert.InRange(entry0.rotation.eulerAngles.y, 269f, 271f);
		Run("1 Vertical=-1", "20", "1 Vertical=-1", "20", "1 Turbo", "1");
		Assert.Equal(3, Host.log.FindAll(l => l == "sound: MenuSounds0").Count);
		Assert.True(Logged("sound: MenuSounds1"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MenuEntryZeroLoadsTheLoadingScreen()
	{
		Load("AnimatedMenuV4");
		// Turbo with no move acts on the first entry.
		Run("1 Turbo", "2");
		Assert.Equal("Loading Screens", Application.loadedLevelName);
	}

	[Fact]
	public void MenuAudioPlaysLoopsAndFadesWhenCalled()
	{
		Load("AnimatedMenuV4");
		MenuAudioPlayer audio = Find<MenuAudioPlayer>("MenuAudio");
		Assert.Equal(audio.MusicVolume, GameObject.Find("Music1").audio.volume);
		Assert.Equal(0f, GameObject.Find("Music2").audio.volume);
		Assert.True(GameObject.Find("OfficeBGs").audio.isPlaying);
		audio.Crossfade(1, audio.CrossfadeTime);
		audio.FadeBGsOut(1f);
		audio.PlayLaughter(2);
		Run("60");
		Assert.Equal(0f, GameObject.Find("Music1").audio.volume, 3);
		Assert.Equal(audio.MusicVolume, GameObject.Find("Music2").audio.volume, 3);
		// The background fade ends at 0.01 volume, not silence.
		Assert.Equal(0.01f, GameObject.Find("OfficeBGs").audio.volume, 3);
		Assert.True(Logged("sound: CharacterSounds2"));
	}

	[Fact]
	public void LoadingScreenShowsATipForThreeSecondsThenTheCinematic()
	{
		Load("Loading Screens");
		// At the fixed 0.02-second step, 150 frames make the three seconds. So 140 keeps the
		// loading scene, and 10 more reach the cinematic.
		Run("140");
		Assert.StartsWith("Tip: ", Engine.drawn[0]);
		Assert.Equal("Loading Screens", Application.loadedLevelName);
		Run("10");
		Assert.Equal("Cinematic_Scene", Application.loadedLevelName);
	}

	[Fact]
	public void CinematicPlaysTheMovieUntilItEndsOrASkipKey()
	{
		Load("Cinematic_Scene");
		Assert.True(((MovieTexture)Find<GUITexture>("Movie").texture).isPlaying);
		// Return skips the movie at once. Without a key, the scene outlasts the run of 390 and
		// changes within 11 more, when the movie ends.
		Run("1 Return", "1");
		Assert.Equal("FINAL_GAME_BUILD", Application.loadedLevelName);
		Load("Cinematic_Scene");
		Run("390");
		Assert.Equal("Cinematic_Scene", Application.loadedLevelName);
		Run("11");
		Assert.Equal("FINAL_GAME_BUILD", Application.loadedLevelName);
	}

	[Fact]
	public void TrailerCameraFollowsItsPathLooksAtItsTargetAndSpaceReloads()
	{
		Load("Trailer");
		Transform camera = GameObject.Find("TrailerCamera").transform;
		Run("100");
		Assert.True(camera.position.x > 1f);
		Vector3 toTarget = GameObject.Find("Target1").transform.position - camera.position;
		// A dot product above 0.999 allows only about 2.6 degrees between the camera's forward and
		// the direction to the target.
		Assert.True(Vector3.Dot(camera.forward, toTarget.normalized) > 0.999f);
		Run("1 Space");
		// The Trailer scene is logged once for its first load and once for the reload that Space
		// triggers.
		Assert.Equal(2, Host.log.FindAll(l => l == "scene: Trailer").Count);
	}

	[Fact]
	public void LevelLoaderButtonsLoadTheirScenes()
	{
		Load("Trailer");
		// GUI.Button is true when the clicks hold its label, so the text must match the button
		// exactly.
		Run("1 click=Level 1");
		Assert.Equal("AnimatedMenuV4", Application.loadedLevelName);
		Load("Trailer");
		Run("1 click=Level 2");
		Assert.Equal("Loading Screens", Application.loadedLevelName);
	}
}
