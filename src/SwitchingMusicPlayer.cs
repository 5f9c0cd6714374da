/*
 * Blends looped music stems and wind loops by the player's speed relative to deathSpeed. Awake
 * makes one child MusicStem per MainMusicLoops clip. Start plays every stem at once, fades in stem
 * 0, and builds and registers the wind loops. From then on, only volume crossfades in SwitchStems
 * change what is heard, and isSwitching blocks speed-driven switches until each crossfade and its
 * wait have passed. Super turbo, vent and ducking calls from outside reuse the same fades, and
 * ducking tweens MusicVolume, the level that later fades give the active stem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwitchingMusicPlayer : MonoBehaviour {
	private AudioManager manager;
	private PlayerControl pc;

	/// <summary>
	/// Pitch settings copied into each stem in Awake; changing them later does not reach stems
	/// already made.
	/// </summary>
	public float SlowDownThres = 0.6f;
	public float HighSpeedMusicThres = 0.8f;
	public float MinPitch = 0.7f;
	public float AvgWobbleFreq = 1f;
	public float CrossfadeTime = 1f;
	public float MusicVolume;
	public float WindVolume;

	// High speed always loads stem 2
	private int highSpeedLoopIdx = 1;

	// String for static duck tween
	private string duckTweenName = "I am a Duck Tween";

	public AudioClip[] MainMusicLoops;
	public AudioClip[] WindLoops;

	private GameObject[] StemObjects;
	private MusicStem[] Stems;
	private GameObject[] WindObjects;

	//0 for slow, 1 for slow more percussive, 2 for fast
	private int basicLoopIdx;
	private bool isSwitching;
	private bool isDucking;

	// Saved from vent events
	private int savedBasicLoopIdx;
	/// <summary>
	/// Defaults to 1 so that leaving a vent before any vent entry restores the usual high-speed
	/// stem.
	/// </summary>
	private int savedHighSpeedLoopIdx = 1;

	// from awake
	void Awake () {
		int n = MainMusicLoops.Length;
		StemObjects = new GameObject[n];
		Stems = new MusicStem[n];
		for(int i = 0; i < n; ++i) {
			// One child object per clip, so Stems, StemObjects and MainMusicLoops always share
			// indices.
			GameObject stem = new GameObject("MainMusicStem" + (i+1));
			stem.transform.parent = gameObject.transform;
			MusicStem ms = stem.AddComponent<MusicStem>();
			ms.MinPitch = MinPitch;
			ms.SlowDownThres = SlowDownThres;
			ms.AvgWobbleFreq = AvgWobbleFreq;
			ms.AssignClip(MainMusicLoops[i]);
			ms.MusicPlayer = this;
			Stems[i] = ms;
			StemObjects[i] = stem;
		}
		turboWhoosh = gameObject.AddComponent<AudioSource>();
		superTurboScream = gameObject.AddComponent<AudioSource>();
		superTurboScream.loop = false;
		superTurboScream.playOnAwake = false;
	}
	
	// from start
	void Start() {
		int n = StemObjects.Length;
		manager = AudioManager.Instance;
		MusicVolume = manager.MusicVolume;
		WindVolume = manager.FlappingWindVolume;
		pc = GameObject.Find("BulletRider").GetComponent<PlayerControl>();

		// Start all music stems
		for(int i = 0; i < n; ++i) {
			// All stems play from the start; this class only fades their volumes and never stops
			// or restarts a stem.
			StemObjects[i].audio.Play();
		}
		// Stem 0 fades in over 2.5 s, and isSwitching stays set for 17.5 s, so speed cannot change
		// the stem before then.
		SwitchToStem(0, 2.5f, 15f);

		n = WindLoops.Length;
		WindObjects = new GameObject[n];
		for(int i = 0; i < n; ++i) {
			GameObject stem = new GameObject("WindStem" + (i+1));
			stem.transform.parent = gameObject.transform;
			AudioSource asrc = stem.AddComponent<AudioSource>();
			asrc.playOnAwake = false;
			asrc.loop = true;
			// Only the first wind loop is audible at first; the others start silent.
			asrc.volume = (i == 0 ? WindVolume : 0f);
			asrc.pitch = 1f;
			asrc.clip = WindLoops[i];
			WindObjects[i] = stem;
		}
		for(int i = 0; i < WindObjects.Length; ++i) {
			WindObjects[i].audio.Play();
		}

		// Manage wind sources
		mainWindLoop = WindObjects[0].audio;
		fastWindObject = WindObjects[1];
		manager.AddActiveSource(fastWindObject.audio);
		manager.AddActiveSource(mainWindLoop);

		// Set the turbo whoosh to the correct volume and clip
		AudioClip whooshClip;
		manager.GetTurboWhoosh(out whooshClip);
		turboWhoosh.volume = turboWhooshVolume;
		turboWhoosh.loop = false;
		turboWhoosh.playOnAwake = false;
		turboWhoosh.clip = whooshClip;
	}
	
	// from update
	void Update () {
		WindUpdate();
		MusicLoopUpdate();
	}
	
	/// <summary>
	/// Speed relative to deathSpeed, with deathSpeed floored at 1: deathSpeed 50 at velocity 100
	/// gives 1, and at velocity 50 gives 0.
	/// </summary>
	private float RelSpeed() {
		return pc.ForwardVelocity / Math.Max(1f, pc.deathSpeed) - 1f;
	}
	
	//*****************************************
	// Wind Stuff
	//*****************************************
	public void UpdateBoundaryForceFactor(float force) {
		// Force 0 leaves the factor at 1, and force 100 gives about 1.32.
		boundaryForceFactor = 1f + Mathf.Sqrt(force / 1000f);
	}

	private AudioSource mainWindLoop;
	private float boundaryForceFactor = 1f;
	private void WindUpdate() {
		float rs = RelSpeed();
		float vol = GetWindVolume(rs);
		// Volume grows with the square of relative speed, so speeds below deathSpeed also get
		// louder the lower they go.
		mainWindLoop.volume = vol * boundaryForceFactor;
		mainWindLoop.pitch = GetWindPitch(rs);
	}
	
	private float GetWindVolume(float relSpeed) {
		float maxVol = manager.FlappingWindVolume;
		return maxVol * relSpeed * relSpeed;
	}
	
	private float GetWindPitch(float relSpeed) {
		// Relative speed 1.5 gives pitch 1.25, and 0 gives 1.
		return 1f + relSpeed / 1.5f * 0.25f;
	}
	
	//*****************************************
	// Music Switch
	//*****************************************
	private void MusicLoopUpdate() {
		float rs = RelSpeed();
		int newLoop = -1;
		// The gap between 0.8 and 0.48 (with default thresholds) is a hysteresis band in which no
		// switch is asked for. Passing the top threshold also sets the slow stem to 2 from then
		// on.
		if(rs > HighSpeedMusicThres) {
			basicLoopIdx = 2;
			newLoop = highSpeedLoopIdx;
		}
		else if(rs < (0.6f*HighSpeedMusicThres)) {
			newLoop = basicLoopIdx;
		}

		// Only switches to a stem that is currently near-silent, and never during a crossfade.
		if(newLoop > -1 && Stems[newLoop].Volume < 0.001f && !isSwitching) {
			SwitchToStem(newLoop, CrossfadeTime, 0.1f);
		}
	}

	private bool AllStemsQuiet() {
		float vol = 0f;
		foreach(GameObject stem in StemObjects) {
			vol += stem.audio.volume;
		}
		// True only when the summed volume of all stems is below 0.0001.
		return (vol < 0.0001);
	}
	
	//*****************************************
	// Fast Wind
	//*****************************************
	private GameObject fastWindObject;
	private bool fastWindOn;

	// This one will fade to a certain volume
	private string windTweenName = "I am a Wind Tween";
	
	public void FadeFastWind(float targetVolume, float time) {
		// Named so that AbortWindFade can stop this tween without touching others.
		iTween.AudioTo(fastWindObject, iTween.Hash("name", windTweenName, "volume", targetVolume,
		                                           "time", time, "easetype", iTween.EaseType.easeInOutQuad));
	}

	public void FastWindFlipper() {
		fastWindOn = !fastWindOn;
	}

	public void AbortWindFade() {
		iTween.StopByName(windTweenName);
	}

	public void ResetFastWind() {
		// Sets silence at once but does not stop a running wind tween; AbortWindFade does that.
		fastWindObject.audio.volume = 0f;
		fastWindObject.audio.pitch = 1f;
		fastWindOn = false;
	}

	private float fastWindFadeIn = 0.12f;
	private float fastWindFadeOut = 1f;
	// Super turbo
	public void PlaySuperTurbo() {
		// Fades are timed one second short of the player's superTurboDuration: a duration of 5
		// gives 4.
		float totalTime = pc.superTurboDuration - 1f;
		fastWindObject.audio.pitch = 1f;

		PlaySuperTurboScream();
		StartCoroutine(SuperTurboFade(totalTime));
	}

	// These methods deal with the turbo whoosh and the super turbo scream
	private float turboWhooshVolume = 0.8f;

	private void PlayTurboWhoosh() {
		turboWhoosh.Play();
	}

	private void PlaySuperTurboScream() {
		AudioClip screamClip;
		float vol = 1f;
		manager.GetSuperTurboScream(out screamClip, out vol);
		superTurboScream.Stop();
		superTurboScream.volume = vol * 0.5f;
		superTurboScream.clip = screamClip;
		superTurboScream.Play();
	}

	private AudioSource turboWhoosh;
	private AudioSource superTurboScream;
	
	private IEnumerator SuperTurboFade(float dur) {
		// For dur 4 the fade-out is 1 s after a 2.88 s hold. For dur 0.5 the fade-out shrinks to
		// 0.38 s and the hold is 0.
		float fadeOut = Mathf.Min(fastWindFadeOut, dur - fastWindFadeIn);
		float waitTime = dur - fastWindFadeIn - fadeOut;

		fastWindOn = true;

		if(isSwitching) {
			// Stopping by name works only because SwitchStems starts FinishSwitching by name.
			StopCoroutine("FinishSwitching");
		}
		// Index -1 matches no stem, so every stem fades to silence in 0.2 s, and switching stays
		// locked for 0.2 s plus three quarters of dur.
		SwitchStems(-1, 0.2f, dur * 0.75f);

		yield return new WaitForSeconds(0.1f);

		PlayTurboWhoosh();

		// Fade to the fast wind sound
		FadeFastWind(manager.FastWindVolume, fastWindFadeIn);

		yield return new WaitForSeconds(waitTime);

		// Fade out the fast wind
		FadeFastWind(0f, fadeOut);
	}


	// Sets the music to the vent stem
	public void SwitchToVent() {
		// The current stem choices are saved so that SwitchOutOfVent can restore them; stem 4
		// requires at least five music loops.
		savedBasicLoopIdx = basicLoopIdx;
		savedHighSpeedLoopIdx = highSpeedLoopIdx;
		basicLoopIdx = 4;
		highSpeedLoopIdx = 4;
		SwitchStems(4, 0.5f, 0.1f);
	}

	public void SwitchOutOfVent() {
		basicLoopIdx = savedBasicLoopIdx;
		highSpeedLoopIdx = savedHighSpeedLoopIdx;
		// Chooses the stem with the upper speed threshold only, with no hysteresis band.
		SwitchStems(RelSpeed() > HighSpeedMusicThres ? highSpeedLoopIdx : basicLoopIdx, CrossfadeTime, 0.1f);
	}

	//*****************************************
	// Ducking
	//*****************************************
	public void Duck(float newMusicVolume, float time) {
		isDucking = true;
		// The tween writes MusicVolume through MusicVolumeUpdate, and EndOfDucking clears the flag
		// when it completes.
		iTween.ValueTo(gameObject, iTween.Hash("name", duckTweenName, "from", MusicVolume, 
		                                       "to", newMusicVolume, "time", time,
		                                       "easetype", iTween.EaseType.easeInOutQuad,
		                                       "onupdate", "MusicVolumeUpdate", "oncomplete", "EndOfDucking"));
	}

	// to abort ducking on the iTween
	public void AbortDucking() {
		// Only acts while a duck is running, then clears the flag as completion would.
		if(isDucking) {
			iTween.StopByName(duckTweenName);
			EndOfDucking();
		}
	}

	public void MusicVolumeUpdate(float vol) {
		MusicVolume = vol;
	}

	public void EndOfDucking() {
		isDucking = false;
	}
	
	//*****************************************
	// Music Loop Switching
	//*****************************************
	public void SwitchToStem(int newIdx, float crossfadeTime, float waitTime) {
		SwitchStems(newIdx, crossfadeTime, waitTime);
	}
	
	public void AbortFades() {
		// Only stems 0 to 2 are touched here, as in ResetVolumes.
		for(int i = 0; i < 3; ++i) {
			Stems[i].AbortFade();
		}
		isSwitching = false;
	}

	public void AbortSwitching() {
		StopCoroutine("FinishSwitching");
		isSwitching = false;
	}

	public void ResetVolumes() {
		for(int i = 0; i < 3; ++i) {
			// The slow stem gets the current MusicVolume at once and the other two go silent, with
			// no fade.
			Stems[i].Volume = (i == basicLoopIdx ? MusicVolume : 0f);
		}
	}

	private IEnumerator FinishSwitching(float delay) {
		yield return new WaitForSeconds(delay);
		// Frees MusicLoopUpdate to switch again.
		isSwitching = false;
	}

	private void SwitchStems(int newIdx, float crossfadeTime, float waitTime) {
		int n = Stems.Length;
		isSwitching = true;
		for(int i = 0; i < n; ++i) {
			// Every stem other than newIdx is faded to silence, so a crossfade always leaves at
			// most one stem heard.
			float vol = (i == newIdx ? MusicVolume : 0f);
			Stems[i].FadeVolume(vol, crossfadeTime);
		}
		// Started by string name so that StopCoroutine("FinishSwitching") can cancel it.
		StartCoroutine("FinishSwitching", crossfadeTime + waitTime);
	}
}
