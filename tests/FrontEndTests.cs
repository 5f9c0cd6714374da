/*
 * Jobs 1-5, 29 and 30: the splash, the menu and its audio, the loading screen, the cinematic, the
 * trailer camera and the level loader.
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
}
