/*
 * Central audio hub attached to the BulletRider object. Other components fetch it through
 * Instance, ask it for randomly chosen clips with their configured volumes, and play those clips
 * on their own sources. It also owns three sources for menu, ring and end-of-game one-shots. It
 * tracks sources that callers register so that Pause and UnPause can hold and resume them.
 * Ducking, stem switching, wind and vent changes are forwarded to the SwitchingMusicPlayer found
 * on the main camera, and the vent flag it keeps decides which ricochet reverb set is returned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Linear gains handed out with clips or set directly on sources; MusicVolume is also the level
	/// the music returns to after ducking.
	/// </summary>
	public float MusicVolume = 0.2f;
	public float CrashVolume = 0.3f;
	public float GrindVolume = 0.8f;
	public float RicochetVolume = 0.5f;
	public float FootstepVolume = 1.0f;
	public float CloseCallWhooshVolume = 0.5f;
	public float MenuVolume = 0.5f;
	public float CharacterVolume = 1.0f;
	public float TurboScreamVerbVolume = 0.5f;
	public float TurboScreamVentVolume = 0.5f;
	public float RingVolume = 0.5f;
	public float InitialGunshotVolume = 0.5f;
	public float HeadshotVolume = 0.5f;
	public float DeathImpactVolume = 0.5f;
	public float FlappingWindVolume = 0.01f;
	public float FastWindVolume = 0.05f;

	public AudioClip RingPickupClip;
	public AudioClip InitialGunshot;
	public AudioClip TurboWhooshClip;
	public AudioClip[] WoodCrashClips;
	public AudioClip[] StoneCrashClips;
	public AudioClip[] MetalCrashClips;
	public AudioClip[] GlassCrashClips;
	public AudioClip[] CeramicCrashClips;
	public AudioClip[] WindowCrashClips;
	public AudioClip[] ClothCrashClips;
	public AudioClip DefaultCrashClip;
	public AudioClip DeathImpactClip;
	public AudioClip HeadshotClip;
	public AudioClip DefaultMusicLoop;
	public AudioClip[] FootBallLeft;
	public AudioClip[] FootBallRight;
	public AudioClip[] FootHeelLeft;
	public AudioClip[] FootHeelRight;
	public AudioClip[] FootStepScuffLeft;
	public AudioClip[] FootStepScuffRight;
	public AudioClip[] FootScuffLeft;
	public AudioClip[] FootScuffRight;
	public AudioClip[] DefaultGrindStems;
	public AudioClip[] MetalGrindStems;
	public AudioClip[] RicochetClips;
	public AudioClip[] RicochetVerbs;
	public AudioClip[] RicochetDly1;
	public AudioClip[] RicochetDly2;
	public AudioClip[] RicochetVentVerb;
	public AudioClip[] RicochetVentER;
	public AudioClip[] RicochetVentSlap1;
	public AudioClip[] RicochetVentSlap2;
	public AudioClip[] WhooshHiStems;
	public AudioClip[] WhooshMidStems;
	public AudioClip[] WhooshLowStems;
	public AudioClip[] MenuSounds;
	public AudioClip[] TurboScreams;
	public AudioClip[] TurboScreamVerbs;
	public AudioClip[] TurboScreamVents;
	public AudioClip[] SuperTurboScreams;
	public AudioClip[] Laughter;

	/// <summary>
	/// Maps each crash material to its clip array, filled in Awake; any material not mapped there
	/// gets DefaultCrashClip from GetCrashClip.
	/// </summary>
	private Dictionary<AudioMaterial, AudioClip[]> audioCrashClips =
			new Dictionary<AudioMaterial, AudioClip[]>();
	/// <summary>
	/// Index of the previously returned clip for each category, -1 until the first pick, used to
	/// avoid an immediate repeat.
	/// </summary>
	private int lastRicochet = -1;
	private int lastTurboScream = -1;
	private int lastSuperTurboScream = -1;
	private int lastLaughter = -1;

	private AudioSource menuSource;
	private AudioSource ringSource;
	private AudioSource endGameSource;

	public SwitchingMusicPlayer MusicPlayer;
	private bool isInVent = false;
	private bool isPaused = false;

	/// <summary>
	/// Sources registered by callers for pause handling; Update drops those that have finished
	/// playing.
	/// </summary>
	private HashSet<AudioSource> activeSources = new HashSet<AudioSource>();

	private static AudioManager instance;

	/// <summary>
	/// Runs in Awake, so the crash map and the three shared sources exist before any scene object's
	/// Start runs.
	/// </summary>
	void Awake() {
		audioCrashClips[AudioMaterial.Wood] = WoodCrashClips;
		audioCrashClips[AudioMaterial.Stone] = StoneCrashClips;
		audioCrashClips[AudioMaterial.Metal] = MetalCrashClips;
		audioCrashClips[AudioMaterial.Glass] = GlassCrashClips;
		audioCrashClips[AudioMaterial.Ceramics] = CeramicCrashClips;
		audioCrashClips[AudioMaterial.WindowGlass] = WindowCrashClips;
		audioCrashClips[AudioMaterial.RippingCloth] = ClothCrashClips;

		// Three sources are added to this object; the menu and end-game sources get a clip on each
		// call, while the ring source keeps RingPickupClip.
		menuSource = gameObject.AddComponent<AudioSource>();
		menuSource.playOnAwake = false;

		ringSource = gameObject.AddComponent<AudioSource>();
		ringSource.clip = RingPickupClip;
		ringSource.playOnAwake = false;

		endGameSource = gameObject.AddComponent<AudioSource>();
		endGameSource.playOnAwake = false;
	}

	// Use this for initialization
	void Start () {
		// Replaces any inspector-assigned MusicPlayer with the one on "Main Camera"; every
		// music-affecting method below dereferences it, so they need Start to have run.
		MusicPlayer = GameObject.Find("Main Camera").GetComponent<SwitchingMusicPlayer>();

	}
	
	/// <summary>
	/// Searches for the object named BulletRider on every access; callers such as CharacterSounds
	/// store the result once in Start.
	/// </summary>
	public static AudioManager Instance {
		get { return GameObject.Find("BulletRider").GetComponent<AudioManager>(); }
	}

	// Update is called once per frame
	void Update () {
		UpdateActiveSources();
	}

	#region public audio queries

	// Audio queries
	public void GetCrashClip(AudioMaterial material, out AudioClip clip, out float volume) {
		// failsafe if material has been forgotten
		if(audioCrashClips.ContainsKey(material)) {
			// Each mapped array must be non-empty; the int overload of Random.Range excludes the
			// upper bound, so the index falls in 0..Length-1.
			AudioClip[] clips = audioCrashClips[material];
			clip = clips[Random.Range(0, clips.Length)];
		} else {
			clip = DefaultCrashClip;
		}
		volume = CrashVolume;
		// Per-material adjustment on top of CrashVolume: with the default 0.3, cloth yields 0.15
		// and window glass 0.285.
		switch(material) {
		case AudioMaterial.RippingCloth:
			volume *= 0.5f;
			break;
		case AudioMaterial.WindowGlass:
			volume *= 0.95f;
			break;
		}
	}

	public void GetRicochetClips(out AudioClip mainClip, out AudioClip[] verbClips, 
			out float volume, out bool inVent) {
		int numClips = RicochetClips.Length;
		int idx = Random.Range(0, numClips);
		// make sure that you never get the same clip twice in a row
		if(lastRicochet > (-1) && idx == lastRicochet) {
			idx = (idx + 1) % numClips;
		}
		lastRicochet = idx;
		mainClip = RicochetClips[idx];
		// The verb arrays are read with the same idx, so each must be at least as long as
		// RicochetClips and ordered to match it; the vent branch returns four layers, the other
		// three.
		if(isInVent) {
			verbClips = new AudioClip[4];
			verbClips[0] = RicochetVentVerb[idx];
			verbClips[1] = RicochetVentER[idx];
			verbClips[2] = RicochetVentSlap1[idx];
			verbClips[3] = RicochetVentSlap2[idx];
		} else {
			verbClips = new AudioClip[3];
			verbClips[0] = RicochetVerbs[idx];
			verbClips[1] = RicochetDly1[idx];
			verbClips[2] = RicochetDly2[idx];
		}
		volume = RicochetVolume;
		// Reports the vent flag alongside, so the caller knows which of the two verbClips layouts
		// it received.
		inVent = isInVent;
	}

	public void GetGrindStems(AudioMaterial material, out AudioClip[] stems, out float volume) {
		// Metal gets 0.6 of GrindVolume (0.48 with the default 0.8). Every other material uses the
		// default stems at full GrindVolume. ObstacleAudioHandler reads three stems from the
		// result.
		if(material == AudioMaterial.Metal) {
			stems = MetalGrindStems;
			volume = GrindVolume * 0.6f;
		} else {
			// default is wood
			volume = GrindVolume;
			stems = DefaultGrindStems;
		}
	}

	public void GetWhooshStems(out AudioClip[] stems, out float volume) {
		volume = CloseCallWhooshVolume;
		// One independent random pick per band, stored in low, mid, high order.
		stems = new AudioClip[3];
		int idx, numClips;
		numClips = WhooshLowStems.Length;
		idx = Random.Range(0, numClips);
		stems[0] = WhooshLowStems[idx];
		numClips = WhooshMidStems.Length;
		idx = Random.Range(0, numClips);
		stems[1] = WhooshMidStems[idx];
		numClips = WhooshHiStems.Length;
		idx = Random.Range(0, numClips);
		stems[2] = WhooshHiStems[idx];
	}

	public void GetMusicLoop(out AudioClip clip, out float volume) {
		clip = DefaultMusicLoop;
		volume = MusicVolume;
	}

	public float GetFootstepVolume() {
		return FootstepVolume;
	}

	public void GetTurboScream(out AudioClip clip, out float volume) {
		int numClips = TurboScreams.Length;
		int idx = Random.Range(0, numClips);
		// Same no-immediate-repeat bump as ricochets, with a separate last index for each
		// category.
		if(lastTurboScream > (-1) && idx == lastTurboScream) {
			idx = (idx + 1) % numClips;
		}
		lastTurboScream = idx;
		clip = TurboScreams[idx];
		volume = CharacterVolume;
	}
	
	public void GetSuperTurboScream(out AudioClip clip, out float volume) {
		int numClips = SuperTurboScreams.Length;
		int idx = Random.Range(0, numClips);
		if(lastSuperTurboScream > (-1) && idx == lastSuperTurboScream) {
			idx = (idx + 1) % numClips;
		}
		lastSuperTurboScream = idx;
		clip = SuperTurboScreams[idx];
		volume = CharacterVolume;
	}

	public void GetLaughter(out AudioClip clip, out float volume) {
		int numClips = Laughter.Length;
		int idx = Random.Range(0, numClips);
		if(lastLaughter > (-1) && idx == lastLaughter) {
			idx = (idx + 1) % numClips;
		}
		lastLaughter = idx;
		clip = Laughter[idx];
		volume = CharacterVolume;
	}

	public void GetTurboWhoosh(out AudioClip clip) {
		clip = TurboWhooshClip;
	}

	public void GetInitialGunshot (out AudioClip clip, out float volume) {
		clip = InitialGunshot;
		volume = InitialGunshotVolume;
	}

	#endregion

	#region instant One-Shot playback functions

	/// <summary>
	/// The single menu source is stopped before its clip is swapped, so a new menu sound cuts off
	/// the previous one; idx must be within MenuSounds.
	/// </summary>
	public void PlayMenuSound(int idx) {
		menuSource.Stop();
		menuSource.volume = this.MenuVolume;
		menuSource.clip = MenuSounds[idx];
		menuSource.Play();
	}

	/// <summary>
	/// Play on the same source restarts the clip, so rapid pickups retrigger it rather than
	/// overlap.
	/// </summary>
	public void PlayRingSound() {
		ringSource.volume = RingVolume;
		ringSource.Play();
	}

	public void PlaySuperTurbo() {
		MusicPlayer.PlaySuperTurbo();
	}

	/// <summary>
	/// Ducks music by 6 dB. It reaches that level in 0.1 s, holds for 0.1 s (0.5 minus 0.1 in minus
	/// 0.3 out), then recovers over 0.3 s. Death impact and headshot share endGameSource, so
	/// whichever plays last replaces the other.
	/// </summary>
	public void PlayDeathImpact() {
		DuckMusic(6.0f, 0.1f, 0.3f, 0.5f);
		endGameSource.Stop();
		endGameSource.clip = DeathImpactClip;
		endGameSource.volume = DeathImpactVolume;
		endGameSource.Play();
	}

	public void PlayHeadshot() {
		// Ducks in only; the music stays lowered until DuckMusicOut, ResetMusicVolume or another
		// duck changes it.
		DuckMusicIn(6.0f, 0.05f);
		endGameSource.Stop();
		endGameSource.clip = HeadshotClip;
		endGameSource.volume = HeadshotVolume;
		endGameSource.Play();
	}

	#endregion

	#region maintaining the list of pausable sounds

	public void AddActiveSource(AudioSource source) {
		// Registering the same source twice still leaves one entry.
		if(!activeSources.Contains(source)) {
			activeSources.Add(source);
		}
	}

	public void RemoveActiveSource(AudioSource source) {
		activeSources.Remove(source);
	}

	private void UpdateActiveSources() {
		// Skipped while paused, because a paused AudioSource reports isPlaying as false and
		// pruning then would drop every held source before UnPause could resume it. Building a new
		// set avoids modifying the set while iterating over it.
		if(!isPaused) {
			HashSet<AudioSource> newActiveSources = new HashSet<AudioSource>();
			foreach(AudioSource source in activeSources) {
				if(source.isPlaying) {
					newActiveSources.Add(source);
				}
			}
			activeSources = newActiveSources;
		}
	}

	public void Pause() {
		isPaused = true;
		// Only registered sources are held; the menu, ring and end-game sources keep playing.
		foreach(AudioSource source in activeSources) {
			source.Pause();
		}
	}

	public void UnPause() {
		// Sources are started again before the flag clears, so the next Update sees them playing
		// and keeps them.
		foreach(AudioSource source in activeSources) {
			source.Play();
		}
		isPaused = false;
	}

	#endregion

	public bool IsInVent {
		get { return isInVent; }
	}

	#region music affecting functions

	public void DuckMusicIn(float duckByDb, float inTime) {
		// Converts the dB cut into a linear gain relative to MusicVolume: 6 dB gives 10^(-6/20) ≈
		// 0.501, so 0.2 becomes about 0.1.
		float dbFactor = MusicVolume * AudioUtils.dbConversion(-duckByDb);
		MusicPlayer.Duck(dbFactor, inTime);
	}

	public void DuckMusicOut(float outTime) {
		MusicPlayer.Duck(MusicVolume, outTime);
	}

	public void UpdateBoundaryForceFactor(float force) {
		MusicPlayer.UpdateBoundaryForceFactor(force);
    }

	public void DuckMusic(float duckByDb, float inTime, float outTime, float totalTime) {
		// Time held at the ducked level. totalTime must cover inTime plus outTime; otherwise it
		// logs an error and leaves the music untouched.
		float stayTime = totalTime - inTime - outTime;
		float dbFactor = MusicVolume * AudioUtils.dbConversion(-duckByDb);
		if(stayTime < 0) {
			Debug.LogError("Duck totalTime should be greater than inTime and outTime together, get it!?");
			return;
		}
		MusicPlayer.Duck(dbFactor, inTime);
		// Started by name so AbortDucking can stop it with StopCoroutine("DuckOut"); the string
		// overload takes one argument, so both times are packed into an array.
		StartCoroutine("DuckOut", new float[]{inTime + stayTime, outTime});
	}

	private IEnumerator DuckOut(float[] times) {
		// Waits for the fade-in plus the hold, then fades back to MusicVolume over times[1].
		yield return new WaitForSeconds(times[0]);
		MusicPlayer.Duck(MusicVolume, times[1]);
	}

	public void SwitchMusicStem(int newStemIdx, float crossfadeTime, float noSwitchTime) {
		MusicPlayer.SwitchToStem(newStemIdx, crossfadeTime, noSwitchTime);
	}

	public void AbortDucking() {
		// Cancels only the pending recovery; nothing here restores the music level.
		StopCoroutine("DuckOut");
	}

	public void AbortFastWind() {
		MusicPlayer.AbortWindFade();
	}

	public void ResetFastWind() {
		MusicPlayer.ResetFastWind();
	}

	public void ResetMusicVolume() {
		// Sets the player's level directly, with no fade.
		MusicPlayer.MusicVolume = MusicVolume;
	}

	public void SwitchToVent() {
		// Always notifies the player, even when already in the vent, whereas SwitchOutOfVent
		// notifies only on an actual change.
		isInVent = true;
		MusicPlayer.SwitchToVent();
	}

	public void SwitchOutOfVent() {
		if(isInVent) {
			isInVent = false;
			MusicPlayer.SwitchOutOfVent();
		}
	}
	#endregion
}
