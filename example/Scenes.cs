/*
 * The scenes the scripts load, in build order, each laid out as code: the objects the scripts look
 * up, their layers and colliders, the fields the Inspector would set, blank placeholder clips and
 * textures, and prefabs kept under an inactive holder.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each builder below runs inside Engine.LoadScene with its loading flag set, under which
/// Engine.AwakeAll returns at once; LoadScene walks the objects through AwakeAll and then StartNew
/// only after the builder has returned.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Length of one tunnel segment along z. Segment places every piece back from the Exit at local
	/// 0, so the Entrance sits at -200. Level moves the live SegmentA1 to z 200, which puts its
	/// Entrance on the world origin where the rider is created.
	/// </summary>
	public const float SegmentLength = 200f;

	/// <summary>
	/// The order of these calls is the scene index: Logos is 0 and Trailer is 6. Host.Start clamps
	/// a name that SceneIndex does not find (-1) to 0, so a missing or unknown scene argument
	/// starts at Logos.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Logos", Logos);
		Engine.AddScene("AnimatedMenuV4", Menu);
		Engine.AddScene("Loading Screens", () => Add<LoadingScenesScreen>(Obj("LoadingScreen")).StringsOffset = new Quaternion(0.1f, 0f, 0.8f, 0.8f));
		Engine.AddScene("Cinematic_Scene", Cinematic);
		Engine.AddScene("FINAL_GAME_BUILD", Level);
		Engine.AddScene("Ending", Ending);
		Engine.AddScene("Trailer", Trailer);
	}

	// Helpers

	static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x, y and z are local to the parent's pivot;
		// with no parent they are world coordinates.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// One channel at 44100 samples a second, seconds * 44100 samples long, so the default second
	/// gives 44100 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false, false); }

	/// <summary>
	/// The size is fixed. The name is what Engine.Frame writes into Engine.drawn, as [name], for an
	/// enabled GUITexture holding this texture.
	/// </summary>
	static Texture2D Texture(string name) { return new Texture2D(1920, 1080) { name = name }; }

	/// <summary>Gives every public clip field, and every empty place of a clip array, a placeholder named after it.</summary>
	static void Clips(object component)
	{
		// GetFields with no flags gives public fields only, so a private clip field is left as it
		// is.
		foreach (FieldInfo f in component.GetType().GetFields())
		{
			// A single clip is filled only while it is null, so one set before the call is kept.
			// The new clip takes the field's name.
			if (f.FieldType == typeof(AudioClip) && f.GetValue(component) == null) f.SetValue(component, Clip(f.Name));
			if (f.FieldType != typeof(AudioClip[])) continue;
			AudioClip[] clips = (AudioClip[])f.GetValue(component);
			// A null or empty array becomes two empty places. A caller that needs another length
			// assigns the array first, as Level does with the three grind stems and the five music
			// loops.
			if (clips == null || clips.Length == 0) f.SetValue(component, clips = new AudioClip[2]);
			// Each empty place gets a clip named after the field and its index, e.g.
			// MainMusicLoops0 to MainMusicLoops4; places already filled are kept.
			for (int i = 0; i < clips.Length; i++) if (clips[i] == null) clips[i] = Clip(f.Name + i);
		}
	}

	static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger, string tag = null, string layer = null)
	{
		// The collider is centred on the object, so a depth of 10 at local z -190 covers -195 to
		// -185.
		BoxCollider box = Add<BoxCollider>(go);
		box.size = new Vector3(sx, sy, sz);
		box.isTrigger = trigger;
		if (tag != null) go.tag = tag;
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		// Returning the collider lets a call chain straight into Sound or take .gameObject.
		return box;
	}

	/// <summary>
	/// A 4 by 4 by 1 trigger tagged Ring, on the parent's centre line at the given z.
	/// </summary>
	static void Ring(Transform parent, float z) { Add<RingScript>(Box(Obj("Ring", parent, 0f, 0f, z), 4f, 4f, 1f, true, "Ring").gameObject); }

	static ParticleSystem Particles(string name, Transform parent) { return Add<ParticleSystem>(Obj(name, parent)); }

	/// <summary>Gives a surface or obstacle the ObstacleAudioHandler every one needs, with its material.</summary>
	static void Sound(BoxCollider box, AudioMaterial material) { Add<ObstacleAudioHandler>(box.gameObject).ObstacleAudioMaterial = material; }

	// Front end

	static void Logos()
	{
		GameObject splash = Obj("Splash");
		// Splash's GUITexture gets no texture here, and Engine.Frame lists only GUITextures whose
		// texture is set. The two textures are handed only to Logos_script.
		Add<GUITexture>(splash);
		Logos_script logos = Add<Logos_script>(splash);
		logos.BulletRide_Logo_Copyright = Texture("BulletRide_Logo_Copyright");
		logos.BeltaRia = Texture("BeltaRia");
	}

	static void Menu()
	{
		GameObject manager = Obj("Menu");
		MenuManager menu = Add<MenuManager>(manager);
		menu.menuItems = new GameObject[4];
		string[] entries = { "Play", "Options", "Credits", "Quit" };
		for (int i = 0; i < 4; i++)
		{
			// Items stand one unit apart downward, y 0 to -3 in the order of entries, so
			// menuItems[i] is entries[i].
			menu.menuItems[i] = Obj(entries[i], null, 0f, -i, 0f);
			menu.menuItems[i].transform.rotation = Quaternion.Euler(0f, 270f, 0f);
			Add<MenuItem>(menu.menuItems[i]);
		}
		menu.menuAudioPlayer = Add<MenuAudioPlayer>(Obj("MenuAudio"));
		// This runs after the assignment, because Clips fills the audio player's own fields, not
		// the manager's.
		Clips(menu.menuAudioPlayer);
	}

	static void Cinematic()
	{
		GameObject movie = Obj("Movie");
		GUITexture screen = Add<GUITexture>(movie);
		screen.texture = new MovieTexture { name = "IntroMovie", duration = 8f };
		// The same GUITexture shows the movie and is handed to CinematicScript, so IntroMovie
		// appears in Engine.drawn while it is enabled.
		Add<CinematicScript>(movie).MYguiTexture = screen;
	}

	static void Ending()
	{
		VictoryScreenMusic music = Add<VictoryScreenMusic>(Obj("VictoryMusic"));
		music.MusicVolume = 0.5f;
		Clips(music);
	}

	static void Trailer()
	{
		GameObject path = Obj("CameraPath");
		iTweenPath tweenPath = Add<iTweenPath>(path);
		// The path's name is the enum value's text, TrailerPath, which is the same value
		// CameraTrailer.Path is set to below.
		tweenPath.pathName = CinematicPaths.TrailerPath.ToString();
		tweenPath.nodes.AddRange(new[] { new Vector3(0, 5, 0), new Vector3(20, 5, 40), new Vector3(0, 10, 80) });
		GameObject camera = Obj("TrailerCamera", null, 0f, 5f, -10f);
		Add<Camera>(camera);
		CameraTrailer trailer = Add<CameraTrailer>(camera);
		trailer.Path = CinematicPaths.TrailerPath;
		// The targets lie 50 and 100 ahead on z; the second is beyond the path's last node at 80.
		trailer.Targets = new[] { Obj("Target1", null, 0f, 0f, 50f).transform, Obj("Target2", null, 10f, 0f, 100f).transform };
		trailer.speed = 10;
		Add<Buttons>(Obj("Loader"));
	}

	// The level

	static void Level()
	{
		Transform prefabs = Obj("Prefabs").transform;
		// The holder is made inactive at once. Engine.AwakeAll and the per-frame behaviour list
		// both test activeInHierarchy, so they skip every child built under it; those children
		// serve as templates.
		prefabs.gameObject.SetActive(false);

		// The ring must exist before any Segment call, because each checkpoint looks it up as
		// prefabs.Find("Ring").
		Ring(prefabs, 0f);

		GameObject rider = Obj("BulletRider");
		// Host.Status and PauseMenu find this object by the name BulletRider.
		rider.tag = "Player";
		CharacterController controller = Add<CharacterController>(rider);
		controller.height = 1f;
		PlayerControl pc = Add<PlayerControl>(rider);
		AudioManager audioManager = Add<AudioManager>(rider);
		audioManager.DefaultGrindStems = new AudioClip[3];
		audioManager.MetalGrindStems = new AudioClip[3];
		Clips(audioManager);
		LevelRepository repository = Add<LevelRepository>(rider);
		BulletEffects effects = Add<BulletEffects>(rider);
		CloseCalls closeCalls = Add<CloseCalls>(rider);
		Add<CharacterSounds>(rider);
		TurboNoise turboNoise = Add<TurboNoise>(rider);
		AudioRider audioRider = Add<AudioRider>(rider);
		Clips(turboNoise);
		Clips(audioRider);
		turboNoise.playerControl = audioRider.playerControl = pc;
		audioRider.closeCalls = closeCalls;

		// The model sits 0.3 above the rider's pivot and carries the hit box. pc.riderHitBox is
		// set to it below, and Host.Status prints turbo whenever this box's collider is disabled.
		GameObject model = Obj("Player", rider.transform, 0f, 0.3f, 0f);
		Add<Animation>(model);
		Animations animations = Add<Animations>(model);
		animations.playerControl = pc;
		Add<AnimationAudio>(model);
		Box(model, 0.8f, 0.8f, 0.8f, true);
		Add<Rigidbody>(model).isKinematic = true;
		Add<RiderHitbox>(model).playerControl = pc;
		audioRider.Player = model;
		GameObject bullet = Obj("Bullet", rider.transform);
		Add<Renderer>(bullet);
		animations.Bullet = bullet.transform;
		Obj("HeadTransform", rider.transform, 0f, 0.6f, 0.2f);
		Obj("RiderDoll", rider.transform);
		Obj("BulletDoll", rider.transform);

		GameObject boundry = Obj("Boundry", rider.transform);
		BoundryForce force = Add<BoundryForce>(boundry);
		force.playerControl = pc;
		force.boundryWinds = Add<BoundryWinds>(boundry);
		force.boundryWinds.windLeft = Particles("WindLeft", boundry.transform);
		force.boundryWinds.windRight = Particles("WindRight", boundry.transform);
		force.boundryWinds.windTop = Particles("WindTop", boundry.transform);
		force.boundryWinds.windBottom = Particles("WindBottom", boundry.transform);

		// Each name becomes its own particle child of the rider; none of them is assigned to a
		// field here.
		foreach (string name in new[] { "WindBreak", "Passing Wind", "SparkBottom", "SparkLeft", "SparkRight", "SparkBirthBottom",
			"SparkBirthLeft", "SparkBirthRight", "SparkMaterialDefaultB", "SparkMaterialWoodB", "SparkMaterialPaperB",
			"SparkMaterialDefaultL", "SparkMaterialWoodL", "SparkMaterialPaperL", "SparkMaterialDefaultR", "SparkMaterialWoodR",
			"SparkMaterialPaperR", "ImpactWood", "ImpactRock", "ImpactMetal", "ImpactFabric", "ImpactPaper", "Impact",
			"CloseCallRight", "CloseCallLeft", "CloseCallTop", "CloseCallBottom", "RingCollect", "SuperTurboEffect", "TurboEffect" })
			Particles(name, rider.transform);
		Add<Light>(Obj("TurboHalo", rider.transform));
		Add<WindLines>(Particles("WindLines", rider.transform).gameObject).playerControl = pc;
		Obj("CinematicCameraPosition", rider.transform, 6f, 2f, 12f);
		// CameraNormalPosition at (0, 1, -4) matches where Main Camera is created below, while the
		// rider still stands at the origin. The turbo and super turbo spots sit 6 and 8 behind.
		Obj("CameraNormalPosition", rider.transform, 0f, 1f, -4f);
		Obj("CameraFPS", rider.transform, 0f, 0.6f, 0.3f);
		Obj("CameraTurboPosition", rider.transform, 0f, 1f, -6f);
		Obj("CameraSuperTurboPosition", rider.transform, 0f, 1.5f, -8f);

		// leftRightAcceleration and upDownAcceleration are not set here, so they keep
		// PlayerControl's own values. PauseMenu later scales all four steering accelerations from
		// the values it first reads.
		pc.maxSpeed = 120f;
		pc.turboAcceleration = 40f;
		pc.turboLeftRightAcceleration = 0.2f;
		pc.turboUpDownAcceleration = 0.3f;
		pc.driftDeceleration = 2f;
		pc.turnDuration = 0.5f;
		pc.turboDelay = 1f;
		pc.superTurboMaxSpeed = 200f;
		pc.tiltAmount = 10f;
		pc.savePositionData = true;
		pc.riderHitBox = model;
		// Glass is a live child 3 ahead of the rider. Ripple, Pow, RiderSplat and ghost are
		// templates under the inactive holder.
		pc.glass = Obj("Glass", rider.transform, 0f, 0f, 3f);
		pc.ripplePosition = Obj("RipplePosition", rider.transform, 0f, 0f, -1f).transform;
		pc.ripple = Obj("Ripple", prefabs);
		pc.Pow = Obj("Pow", prefabs);
		Add<Renderer>(pc.Pow);
		pc.RiderSplat = Obj("RiderSplat", prefabs);
		pc.ghost = Obj("Ghost", prefabs);
		Add<Casper>(pc.ghost);

		effects.playerControl = pc;
		effects.closeCall = closeCalls;
		effects.ricochetSparks = Particles("RicochetSparks", prefabs);
		effects.ricochetSparks.tag = "rSpark";

		GameObject cameraObject = Obj("Main Camera", null, 0f, 1f, -4f);
		cameraObject.tag = "MainCamera";
		Add<Camera>(cameraObject);
		CameraControl cameraControl = Add<CameraControl>(cameraObject);
		cameraControl.deathPosition = Obj("DeathCameraPosition", rider.transform, 0f, 4f, -6f);
		// This chained assignment sets all three eases to 1.
		cameraControl.TurboCameraEase = cameraControl.NormalCameraEase = cameraControl.SuperTurboCameraEase = 1f;
		// Engine.Render passes the picture through the camera's OnRenderImage components in the
		// order they were added, so the order of these lines is the order in which the effects
		// apply.
		Add<radialBlur>(cameraObject).material = new Material(Shader.Find("RadialBlur"));
		Add<ImageRefractionEffect>(cameraObject).material = new Material(Shader.Find("ImageRefraction"));
		Add<ScreenOverlay>(cameraObject);
		SwitchingMusicPlayer music = Add<SwitchingMusicPlayer>(cameraObject);
		music.MainMusicLoops = new AudioClip[5];
		music.WindLoops = new AudioClip[2];
		// The lengths set just above are kept, so Clips fills MainMusicLoops0 to 4 and WindLoops0
		// and 1.
		Clips(music);
		Add<MusicPlayer>(Obj("SingleLoopMusic"));

		GameObject gauge = Obj("Speedometer");
		Speedometer speedometer = Add<Speedometer>(gauge);
		speedometer.speedArrow = Obj("SpeedArrow", gauge.transform);
		speedometer.turboArrow = Obj("TurboArrow", gauge.transform);
		Particles("RedAlert", gauge.transform);
		Particles("TurboPower", gauge.transform);
		Particles("TurboExaust", gauge.transform);
		Add<GuiRatioFixer>(Obj("HudFrame"));
		Add<ConstraintsMovement>(Obj("WindTunnel", null, 0f, 0f, 0f)).player = rider;

		// The track: SegmentA1 is laid out here; LevelGeneration builds SegmentV1 and SegmentZ1 from the prefabs.
		repository.Segments = new[] {
			Segment("SegmentA1", prefabs, LevelTypes.V, prefabs),
			Segment("SegmentV1", prefabs, LevelTypes.Z, prefabs),
			Segment("SegmentZ1", prefabs, null, prefabs) };
		// The three entries above are templates under the inactive holder. This second SegmentA1,
		// with no parent, is the only live segment; at z 200 its Entrance lies at the world origin
		// and its Exit at z 200.
		Segment("SegmentA1", null, LevelTypes.V, prefabs).transform.position = new Vector3(0f, 0f, SegmentLength);
	}

	/// <summary>
	/// One segment of tunnel, SegmentLength long, with its pivot at its Exit and its Entrance
	/// SegmentLength behind it, as LevelGeneration aligns them. next names the segment its
	/// LevelGeneration trigger at the Entrance builds; the last one ends in a LevelEnd trigger instead.
	/// </summary>
	static GameObject Segment(string name, Transform parent, LevelTypes? next, Transform prefabs)
	{
		GameObject segment = Obj(name, parent);
		Transform s = segment.transform;
		float start = -SegmentLength;
		Obj("Entrance", s, 0f, 0f, start);
		GameObject exit = Obj("Exit", s);
		Box(exit, 30f, 30f, 10f, true);
		// Exit is a 30 by 30 by 10 trigger around the pivot, z -5 to 5. Its ExitLevel is handed to
		// this segment's LevelGeneration below.
		ExitLevel exitLevel = Add<ExitLevel>(exit);
		GameObject checkpoint = Obj("Checkpoint", s, 0f, 0f, start + 10f);
		Box(checkpoint, 30f, 30f, 10f, true);
		// The checkpoint spans z -195 to -185. It is given the Ring template from the holder, not
		// one of this segment's own rings.
		Add<CheckPointScript>(checkpoint).newRing = prefabs.Find("Ring").gameObject;
		// The live rings stand at z -160 and -140.
		Ring(s, start + 40f);
		Ring(s, start + 60f);

		// Triggers the rider must not pass between two frames are 10 deep. Each wall is tagged for
		// the side BoundryForce's ray sees it from.
		// Their faces stand 7.5 from the centre line, so BoundryForce's hard push (12 or more from a
		// wall) leaves a free middle of about 4.5 each way; the floor and the shelf stand inside it.
		Box(Obj("WallLeft", s, 8f, 0f, start / 2), 1f, 16f, SegmentLength, false, "LeftBoundry", "Boundry");
		// Centred at start / 2, which is -100, and SegmentLength deep, each wall runs the full
		// segment from z -200 to 0.
		Box(Obj("WallRight", s, -8f, 0f, start / 2), 1f, 16f, SegmentLength, false, "RightBoundry", "Boundry");
		Box(Obj("WallTop", s, 0f, 8f, start / 2), 16f, 1f, SegmentLength, false, "BottomBoundry", "Boundry");
		Box(Obj("WallBottom", s, 0f, -8f, start / 2), 16f, 1f, SegmentLength, false, "TopBoundry", "Boundry");
		// The floor spans y -7 to -5 and x -7 to 7, inside the walls. Its tag and its layer are
		// both named Surface.
		Sound(Box(Obj("Floor", s, 0f, -6f, start / 2), 14f, 2f, SegmentLength, false, "Surface", "Surface"), AudioMaterial.Wood);
		// The shelf spans x -7 to -5 and y -2 to 2, against the right wall. It is on the Surface
		// layer but has no tag.
		Sound(Box(Obj("MetalShelf", s, -6f, 0f, start / 2), 2f, 4f, SegmentLength, false, null, "Surface"), AudioMaterial.Metal);
		// A rider moving up z meets the obstacles in order: Strong at -120, Weak at -100 and Solid
		// at -80, all triggers on the Obstacle layer.
		Sound(Box(Obj("StrongObstacle", s, 0f, 0f, start + 80f), 3f, 3f, 1f, true, "Strong", "Obstacle"), AudioMaterial.Stone);
		Sound(Box(Obj("WeakObstacle", s, 0f, 0f, start + 100f), 3f, 3f, 1f, true, "Weak", "Obstacle"), AudioMaterial.Paper);
		// The solid obstacle is 6 deep, z -83 to -77, and sits 2.5 off centre, so it covers only x
		// 1.5 to 3.5.
		Sound(Box(Obj("SolidObstacle", s, 2.5f, 0f, start + 120f), 2f, 3f, 6f, true, "Solid", "Obstacle"), AudioMaterial.Wood);

		if (next.HasValue)
		{
			// Wholly before the checkpoint's box, so a rider put back at the checkpoint never enters it again.
			GameObject generator = Obj("LevelGeneration", s, 0f, 0f, start);
			// The generator spans z -205 to -195. In the live SegmentA1 that is world -5 to 5,
			// around the rider's starting point at the origin.
			Box(generator, 30f, 30f, 10f, true);
			LevelGeneration generation = Add<LevelGeneration>(generator);
			generation.Exit = exitLevel;
			// The first template gets connector V and the second Z, both with number One, matching
			// the names SegmentV1 and SegmentZ1 in repository.Segments.
			generation.connector = next.Value;
			generation.numerator = LevelNumbers.One;
		}
		// The check is by name, so both the SegmentA1 template and the live copy get the set
		// pieces.
		if (name == "SegmentA1") SetPieces(s, prefabs);
		// Only SegmentV1 gets the first-person zone, which spans z -60 to -40.
		if (name == "SegmentV1") Box(Obj("FirstPerson", s, 0f, 0f, start + 150f), 24f, 24f, 20f, true, "First_Person");
		// Only the segment with no next, SegmentZ1 here, ends the track. It holds RicochetCamera
		// (z -70 to -60), the DirectionChanger (-63 to -57, overlapping it), HeadShot at -20 and
		// LevelEnd (-15 to -5), all before the Exit at -5 to 5.
		if (next == null)
		{
			GameObject changer = Obj("DirectionChanger", s, 0f, 0f, start + 140f);
			Box(changer, 24f, 24f, 6f, true, "DirectionChanger", "Ricochet");
			GameObject arrow = Obj("Arrow", changer.transform);
			arrow.transform.rotation = Quaternion.Euler(0f, 5f, 0f);
			Add<DirectionScript>(changer).myArrow = arrow;
			Add<RicochetAudioHandler>(changer);
			Box(Obj("RicochetCamera", s, 0f, 0f, start + 135f), 24f, 24f, 10f, true, "RicochetCamera");
			Box(Obj("HeadShot", s, 0f, 0f, start + 180f), 30f, 30f, 1f, true);
			// Box returns the collider, so the HeadShot object is found again by name to take its
			// component.
			Add<HeadShotPlayer>(s.Find("HeadShot").gameObject);
			Box(Obj("LevelEnd", s, 0f, 0f, start + 190f), 40f, 40f, 10f, true, "LevelEnd");
		}
		return segment;
	}

	/// <summary>The first segment's set pieces: gunshot, cinematic swoop, window, movers and the gun guy.</summary>
	static void SetPieces(Transform s, Transform prefabs)
	{
		float start = -SegmentLength;
		// GameStart spans z -199 to -197. In the live copy that is world 1 to 3, just ahead of the
		// rider's start.
		Box(Obj("GameStart", s, 0f, 0f, start + 2f), 30f, 30f, 2f, true);
		Add<GameStart>(s.Find("GameStart").gameObject);
		Box(Obj("Cinematic", s, 0f, 0f, start + 150f), 24f, 24f, 1f, true, "CinematicObject");

		GameObject window = Obj("Window", s, 0f, 0f, start + 160f);
		Box(window, 24f, 24f, 1f, true);
		// The SegmentA1 template runs first and makes BrokenGlass under the holder. The live
		// copy's call then finds that object, so both windows point at one BrokenGlass.
		Add<BreakingWindow>(window).Breaking = prefabs.Find("BrokenGlass") ? prefabs.Find("BrokenGlass").gameObject : Obj("BrokenGlass", prefabs);

		GameObject door = Obj("Door", s, 8f, 0f, start + 175f);
		JallevexMover mover = Add<JallevexMover>(door);
		// The door at x 8, z -25 moves up to y 8 and turns to 90 degrees about y, at speed 2,
		// looping.
		mover.destination = Obj("DoorOpen", s, 8f, 8f, start + 175f).transform;
		mover.destinationRotation = new Vector3(0f, 90f, 0f);
		mover.speed = 2f;
		mover.isLooping = true;
		GameObject doorTrigger = Obj("DoorTrigger", s, 0f, 0f, start + 170f);
		Box(doorTrigger, 24f, 24f, 1f, true);
		Add<JallevexTrigger>(doorTrigger).jallevexMover = mover;
		// The door and its trigger, 5 ahead of it at z -30, refer to each other.
		mover.trigger = doorTrigger;

		foreach (string name in new[] { "GunGuy", "SMG" })
		{
			// GunGuy and SMG stand together at x -8, z -10, and each drops to y -8 at speed 3.
			// Unlike the door, they are not set to loop and get no trigger here.
			GameObject enemy = Obj(name, s, -8f, 0f, start + 190f);
			JallevexMover enemyMover = Add<JallevexMover>(enemy);
			enemyMover.destination = Obj(name + "Fallen", s, -8f, -8f, start + 190f).transform;
			enemyMover.speed = 3f;
		}
		Obj("EnemyBullet", s, -6f, 0f, start + 190f);
		GameObject splatter = Obj("BloodSplatter", s, 0f, 0f, start + 185f);
		Box(splatter, 24f, 24f, 1f, true);
		// The splatter trigger at z -15 gets a ParticleSystem on its own object.
		Add<BloodSplatter>(splatter).BloodSplater = Add<ParticleSystem>(splatter);

		// The emitter sits at z -140, level with the second ring.
		GameObject sparks = Obj("SparkEmitter", s, 4f, -5f, start + 60f);
		Add<ParticleSystem>(sparks);
		Box(sparks, 1f, 1f, 1f, false);
		// This Rigidbody keeps its default setting instead of being made kinematic as on the
		// model, and its box is solid rather than a trigger.
		Add<Rigidbody>(sparks);
		Add<SparkEmitter>(sparks);
		GameObject crate = Obj("Crate", s, -4f, 4f, start + 90f);
		Box(crate, 3f, 3f, 3f, true);
		// The crate is a trigger with AudioObjectCollision but has no tag, layer or
		// ObstacleAudioHandler, unlike the pieces the Sound helper makes.
		Add<AudioObjectCollision>(crate);
	}
}
