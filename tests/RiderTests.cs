/*
 * The rider and what flies with it, in the example level.
 */
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>
/// Exercises the rider and the systems tied to it in the example level: steering and drift, turbo
/// and super turbo, impacts, ricochets, rings, checkpoints, close calls, grinding, boundary walls,
/// HUD prompts, the camera, animation and the audio clip pickers. Most tests start the rider at a
/// chosen point in front of a set piece, advance a few steps and check the effects the contact left
/// behind. Impact expectations follow the difficulty chosen before the level loads.
/// </summary>
public class RiderTests : Game
{
	[Fact]
	public void LevelStartCreatesItsObjectsAndReadsTheDifficulty()
	{
		PlayerPrefs.SetInt("difficulty", 1);
		PlayerControl pc = StartLevel(0f, 0f, 0f);
		Assert.NotNull(Find<Scores>("GameLogic"));
		Assert.NotNull(Find<BloodScript>("Blood"));
		Assert.NotNull(Find<PauseMenu>("Pause_Menu"));
		// Difficulty 1 sets these impact factors and the deceleration.
		Assert.Equal(0.20f, pc.strongImpact);
		Assert.Equal(0.40f, pc.solidImpact);
		Assert.Equal(-1.5f, pc.deceleration);
		Assert.Equal(new Vector3(0f, 0f, 70f), pc.velocity);
		Run("50");
		// Decelerating at 1.5 per second, 50 steps of 0.02 s take 70 down to about 68.5.
		Assert.InRange(pc.ForwardVelocity, 68f, 68.6f);
	}

	[Fact]
	public void SteeringBuildsDriftAndTheCameraAndBlurFollowSpeed()
	{
		PlayerControl pc = StartLevel(0f, 0f, 0f);
		Run("25");
		// With no input, the rider holds the centre line.
		Assert.True(Mathf.Abs(pc.transform.position.x) < 0.1f && Mathf.Abs(pc.transform.position.y) < 0.1f);
		int frame = Time.frameCount;
		Run("5 Horizontal=abc");
		// A malformed axis value advances no frames at all.
		Assert.Equal(frame, Time.frameCount);
		Quaternion spin = GameObject.Find("Bullet").transform.rotation;
		Run("10 Horizontal=1");
		Assert.True(pc.drift.x > 2f && pc.transform.position.x > 0.3f);
		Assert.True(Quaternion.Angle(spin, GameObject.Find("Bullet").transform.rotation) > 1f);
		// The field of view equals the speed in value.
		Assert.Equal(pc.velocity.magnitude, Camera.main.fieldOfView, 3);
		radialBlur blur = Find<radialBlur>("Main Camera");
		// Blur strength is the controller's speed times blurStrengthModifier times the fixed time
		// step.
		Assert.Equal(pc.controller.velocity.magnitude * pc.blurStrengthModifier * Time.fixedDeltaTime, blur.blurStrength, 4);
		pc.invertedAxis = true;
		pc.drift = Vector3.zero;
		Run("10 Vertical=1");
		// With the axis inverted, pushing up drives the vertical drift downward.
		Assert.True(pc.drift.y < -2f);
		pc.velocity = pc.velocity * 5f;
		Run("1");
		// A speed five times higher is clamped to maxSpeed within one step.
		Assert.Equal(pc.maxSpeed, pc.velocity.magnitude, 3);
	}

	[Fact]
	public void TurboDrainsChargeAcceleratesAndShowsItsEffects()
	{
		PlayerControl pc = StartLevel(0f, 0f, -100f);
		Transform camera = GameObject.Find("Main Camera").transform;
		Run("2 Turbo");
		Assert.NotNull(GameObject.Find("Ripple(Clone)"));
		Run("48 Turbo");
		// Fifty steps of turbo leave the charge at about 90 and the speed above 105.
		Assert.InRange(pc.turboCharge, 89.5f, 90.5f);
		Assert.InRange(pc.ForwardVelocity, 105f, 111f);
		// During turbo the rider's hitbox collider is switched off.
		Assert.False(pc.riderHitBox.collider.enabled);
		Assert.True(GamePad.RightMotor > 0.5f);
		Assert.True(Vector3.Distance(camera.position, GameObject.Find("CameraTurboPosition").transform.position) < 0.5f);
		Assert.True(Logged("sound: TurboScreams") && Logged("sound: TurboClip"));
		Assert.True(Find<ParticleSystem>("TurboExaust").isPlaying);
		pc.turboCharge = 0f;
		Run("1 Turbo", "10 Turbo");
		// Turbo with no charge ends it, re-enabling the hitbox and stopping the exhaust.
		Assert.True(pc.riderHitBox.collider.enabled);
		Assert.False(Find<ParticleSystem>("TurboExaust").isPlaying);
	}

	[Fact]
	public void SuperTurboGivesImmunityAndSuperSpeedForItsDuration()
	{
		PlayerControl pc = StartLevel(0f, 0f, -400f);
		Run("30", "1 SuperTurbo", "100");
		Assert.True(pc.b_superTurbo && pc.deathImmunity);
		Assert.Equal(pc.superTurboMaxSpeed, pc.maxSpeed);
		// Super turbo leaves the charge at 30 while raising maxSpeed to superTurboMaxSpeed.
		Assert.Equal(30f, pc.turboCharge, 0);
		Assert.True(pc.ForwardVelocity > 80f);
		Assert.True(Find<ParticleSystem>("SuperTurboEffect").isPlaying);
		Assert.True(Logged("sound: SuperTurboScreams") && Logged("sound: TurboWhooshClip"));
		Run("100");
		Assert.Equal(135f, Camera.main.fieldOfView);
		Run("1 X", "50");
		Assert.False(pc.b_superTurbo);
		// Pressing X ends super turbo, after which maxSpeed is back at 120 and strongImpact is
		// 0.05.
		Assert.Equal(120f, pc.maxSpeed);
		Assert.Equal(0.05f, pc.strongImpact);
	}

	[Fact]
	public void StrongObstacleSlowsShakesFlashesStunsAndDelaysTurbo()
	{
		PlayerPrefs.SetInt("difficulty", 1);
		PlayerControl pc = StartLevel(0f, 0f, 75f);
		Run("3 Turbo");
		float before = pc.velocity.magnitude;
		Run("3 Turbo");
		// With difficulty 1, strongImpact is 0.20, so the hit leaves 1 − 0.2 = 0.8 of the speed.
		Assert.Equal(before * 0.8f, pc.velocity.magnitude, 0);
		Assert.True(Find<Animations>("Player").b_dazed);
		Assert.False(pc.canTurbo);
		Assert.True(Find<GUITexture>("Blood").enabled);
		Assert.True(Logged("sound: StoneCrashClips"));
		// Camera shake moves the camera off its turbo position.
		Assert.True(Vector3.Distance(GameObject.Find("Main Camera").transform.position, GameObject.Find("CameraTurboPosition").transform.position) > 0.01f);
	}

	[Fact]
	public void SolidObstacleOnTheRiderHitboxSlows()
	{
		PlayerPrefs.SetInt("difficulty", 1);
		PlayerControl pc = StartLevel(2.5f, -2.1f, 115.8f);
		pc.drift = Vector3.zero;
		float before = pc.velocity.magnitude;
		Run("2");
		// A solid hit at difficulty 1 leaves 1 − 0.4 = 0.6 of the speed.
		Assert.Equal(before * 0.6f, pc.velocity.magnitude, 0);
		Assert.True(Find<Animations>("Player").b_dazed);
	}

	[Fact]
	public void RicochetTurnsTheRiderToItsArrowAndKeepsTheSpeed()
	{
		PlayerControl pc = BuildTrack();
		pc.transform.position = new Vector3(0f, 0f, 525f);
		pc.drift = new Vector3(3f, 0f, 0f);
		Run("6");
		// Six steps in, there are no sparks yet; they appear within the next two.
		Assert.True(GameObject.Find("RicochetSparks(Clone)") == null);
		Run("2");
		Assert.NotNull(GameObject.Find("RicochetSparks(Clone)"));
		Run("2");
		Transform arrow = GameObject.Find("Arrow").transform;
		Assert.True(pc.pointer.rotation == arrow.rotation);
		Assert.Equal(70f, pc.velocity.magnitude, 0);
		// The ricochet turns the rider's pointer and velocity to the arrow's heading and keeps the
		// speed at 70.
		Assert.True(Vector3.Dot(pc.velocity.normalized, arrow.forward) > 0.9999f);
		Assert.Equal(1f, GamePad.LeftMotor);
		Assert.True(Logged("sound: RicochetClips") && Logged("sound: RicochetVentVerb"));
		Assert.True(Find<CameraControl>("Main Camera").ricochetCameraEnd);
		// The vent's first slap comes 120 to 150 ms after the ricochet.
		Run("10");
		// Finds the source holding the vent's first slap, which has started playing by now.
		AudioSource slap = System.Array.Find(GameObject.Find("DirectionChanger").GetComponents<AudioSource>(), a => a.clip != null && a.clip.name.StartsWith("RicochetVentSlap1"));
		Assert.True(slap.time > 0f);
	}

	[Fact]
	public void RingAddsChargeAndGoesAndCheckpointRecordsTheScore()
	{
		PlayerControl pc = StartLevel(0f, 0f, -5f);
		Run("10");
		CheckPointScript checkpoint = pc.currentCheckPoint.GetComponent<CheckPointScript>();
		Assert.True(checkpoint.CheckpointActivated);
		// The checkpoint records a positive score no greater than the current one.
		Assert.InRange(checkpoint.currentScore, 1f, pc.cScore.score);
		pc.turboCharge = 50f;
		while (pc.ringsCollected == 0) Run("1");
		Assert.True(Find<ParticleSystem>("RingCollect").isPlaying);
		// A ring adds 20 charge, taking 50 to 70.
		Assert.Equal(50f + 20f, pc.turboCharge, 0);
		Assert.Equal(1, pc.ringsCollected);
		Assert.Equal(1, checkpoint.currentRingsCollected);
		// The collected ring is moved to z = 60.
		Assert.Equal(60f, GameObject.Find("SegmentA1/Ring").transform.position.z);
		Assert.True(Logged("sound: RingPickupClip"));
	}

	[Fact]
	public void CloseCallBesideAStrongOrSolidObstacleCharges()
	{
		// Starting half a unit off centre at z = 116 passes close beside an obstacle.
		PlayerControl pc = StartLevel(0.5f, 0f, 116f);
		pc.turboCharge = 50f;
		Run("3");
		// A close call adds charge, ducks the music and lights the halo.
		Assert.True(pc.turboCharge > 51f);
		Assert.True(pc.numberCloseCalls > 0);
		Assert.True(GameObject.Find("BulletRider").GetComponent<CloseCalls>().b_CCR);
		Assert.True(Logged("sound: WhooshLowStems") && Logged("sound: WhooshHiStems"));
		Assert.True(Find<SwitchingMusicPlayer>("Main Camera").MusicVolume < AudioManager.Instance.MusicVolume);
		Assert.True(Find<Light>("TurboHalo").enabled);
		Assert.True(Find<ParticleSystem>("CloseCallRight").isPlaying);
	}

	[Fact]
	public void GrindingOnASurfaceStartsKeepsAndStops()
	{
		// Low enough, at y = −4.4, to grind along the floor.
		PlayerControl pc = StartLevel(0f, -4.4f, 20f);
		pc.turboCharge = 50f;
		Run("5");
		ObstacleAudioHandler floor = GameObject.Find("SegmentA1/Floor").GetComponent<ObstacleAudioHandler>();
		Assert.True(floor.IsGrinding);
		Assert.True(Logged("sound: DefaultGrindStems"));
		Assert.True(Find<ParticleSystem>("SparkBottom").particleCount > 0 && Find<ParticleSystem>("SparkMaterialWoodB").particleCount > 0);
		Assert.True(pc.turboCharge > 50f);
		pc.transform.position = new Vector3(0f, 0f, pc.transform.position.z);
		Run("3");
		// Back at the centre line, grinding stops.
		Assert.False(floor.IsGrinding);

		// A surface, then an obstacle, with no ObstacleAudioHandler, below and beside the rider: no
		// script may throw on it.
		GameObject plain = new GameObject("Plain");
		// A 2 × 2 × 40 box, placed in turn below and beside the rider.
		plain.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 40f);
		plain.layer = LayerMask.NameToLayer("Surface");
		foreach (Vector3 side in new[] { new Vector3(0f, -3f, 15f), new Vector3(3f, 0f, 15f) })
		{
			plain.transform.position = pc.transform.position + side;
			Run("2");
		}
		plain.layer = LayerMask.NameToLayer("Obstacle");
		Run("2");
	}

	[Fact]
	public void BoundaryWallsPushTheRiderBack()
	{
		PlayerControl pc = StartLevel(-5f, 3f, 20f);
		pc.drift = Vector3.zero;
		Run("5");
		// The left wall pushes the drift more than 5 to the right.
		Assert.True(pc.drift.x > 5f);
		Assert.True(Find<ParticleSystem>("WindLeft").particleCount >= 200);
	}

	[Fact]
	public void HudDrawsScorePromptsTutorialsAndTheFadeIn()
	{
		PlayerControl pc = StartLevel(0f, 0f, -100f);
		GameLogic logic = Find<GameLogic>("GameLogic");
		Run("1");
		// The first frame draws the fade-in overlay and the X prompt.
		Assert.Contains("[WhiteOverlay]", Engine.drawn);
		Assert.Contains("[HoldX_Reg_PNG]", Engine.drawn);
		logic.b_DisplayObjective = logic.b_RicochetTut = true;
		Run("100");
		Assert.DoesNotContain("[WhiteOverlay]", Engine.drawn);
		// Score per second of play is drawn as four digits: 12000 over 2 s shows 6000.
		Assert.Contains((pc.cScore.score / logic.gameDuration).ToString("0000"), Engine.drawn);
		Assert.Contains("[ObjectiveDisplay]", Engine.drawn);
		Run("52");
		Assert.False(logic.b_DisplayObjective);
		// The objective clears first, and the ricochet tutorial about 50 steps later.
		Assert.True(logic.b_RicochetTut);
		Run("50");
		Assert.False(logic.b_RicochetTut);
		pc.turboCharge = 60f;
		Run("1");
		// At 60 charge the A prompt is drawn.
		Assert.Contains("[HoldA_Reg]", Engine.drawn);
		pc.turboCharge = 100f;
		Run("1 X", "1");
		// Full charge and X hide the X prompt.
		Assert.DoesNotContain("[HoldX_Reg_PNG]", Engine.drawn);
	}

	[Fact]
	public void CameraSwoopsForTheCinematicAndGoesFirstPerson()
	{
		PlayerControl pc = BuildTrack();
		pc.transform.position = new Vector3(0f, 0f, 145f);
		Run("5");
		// Flying through z = 145 starts the cinematic, with the camera near its cinematic
		// position.
		Assert.True(pc.cinematic);
		Transform camera = GameObject.Find("Main Camera").transform;
		Assert.InRange(Vector3.Distance(GameObject.Find("CinematicCameraPosition").transform.position, camera.position), 0f, 2f);
		Run("50");
		Assert.False(pc.cinematic);
		pc.transform.position = new Vector3(0f, 0f, 335f);
		Run("5");
		// Around z = 335 the camera moves to its first-person spot.
		Assert.InRange(Vector3.Distance(GameObject.Find("CameraFPS").transform.position, camera.position), 0f, 2f);
	}

	[Fact]
	public void AnimationCrossFadesTurboAndFootstepsPlay()
	{
		PlayerControl pc = StartLevel(0f, 0f, -100f);
		Animation animation = Find<Animation>("Player");
		Run("2 Turbo");
		Assert.Equal("Turbo", animation.playing);
		// The Turbo clip plays at speed 6, and an Idle_F_ clip follows after turbo ends.
		Assert.Equal(6f, animation["Turbo"].speed);
		Run("2");
		Assert.StartsWith("Idle_F_", animation.playing);
		AnimationAudio steps = Find<AnimationAudio>("Player");
		foreach (string step in new[] { "fl", "br", "xr", "bx" })
		{
			// Clearing the log first makes each check see only this step's sound.
			Host.log.Clear();
			steps.Footstep(step);
			// The codes fl, br, xr and bx give ball left, heel right, ball right and heel left.
			Assert.True(Logged(step == "fl" ? "sound: FootBallLeft" : step == "br" ? "sound: FootHeelRight" : step == "xr" ? "sound: FootBallRight" : "sound: FootHeelLeft"));
		}
	}

	[Fact]
	public void SpeedometerFollowsSpeedAndCharge()
	{
		PlayerControl pc = StartLevel(0f, 0f, -100f);
		Run("20");
		// At the slower speed both red alert and turbo power play, and the arrow has turned past
		// 10 degrees.
		Assert.True(Find<ParticleSystem>("RedAlert").isPlaying);
		Assert.True(Find<ParticleSystem>("TurboPower").isPlaying);
		Assert.True(GameObject.Find("SpeedArrow").transform.localRotation.eulerAngles.y > 10f);
		Run("50 Turbo");
		// Under turbo the red alert stops.
		Assert.False(Find<ParticleSystem>("RedAlert").isPlaying);
		Assert.True(Find<ParticleSystem>("TurboExaust").isPlaying);
	}

	[Fact]
	public void RicochetScreamAndLaughterClipsNeverRepeatTwiceInARow()
	{
		StartLevel(0f, 0f, -100f);
		AudioManager manager = AudioManager.Instance;
		AudioClip last = null, lastScream = null, lastLaugh = null;
		for (int i = 0; i < 20; i++)
		{
			AudioClip clip, scream, laugh;
			AudioClip[] verbs;
			float volume;
			bool inVent;
			// Each round draws a ricochet clip with three reverb clips, a turbo scream and a
			// laugh.
			manager.GetRicochetClips(out clip, out verbs, out volume, out inVent);
			manager.GetTurboScream(out scream, out volume);
			manager.GetLaughter(out laugh, out volume);
			// No pick may repeat the previous round's; the first round compares against null.
			Assert.NotSame(last, clip);
			Assert.NotSame(lastScream, scream);
			Assert.NotSame(lastLaugh, laugh);
			Assert.Equal(3, verbs.Length);
			last = clip;
			lastScream = scream;
			lastLaugh = laugh;
		}
	}
}
