/*
 * Plays a layered ricochet. Awake adds one main source and four ambience sources. PlayRicochet
 * fetches a main clip, ambience clips, a volume and a high-pitch flag from the manager. The main
 * hit gets a random level and pitch, and each ambience layer follows that pitch with its own
 * offset at a lower level. The high-pitch case plays four layers, two of them delayed, and the
 * other case plays three. Music is ducked for as long as the main hit plays.
 */
using System;
using UnityEngine;

public class RicochetAudioHandler : MonoBehaviour {
	private AudioManager manager;

	AudioSource ricochetSource;
	AudioSource[] ricochetAmbience = new AudioSource[4];

	// Use this for initialization
	void Awake () {
		ricochetSource = gameObject.AddComponent<AudioSource>();
		ricochetSource.playOnAwake = false;
		for(int i = 0; i < ricochetAmbience.Length; ++i) {
			ricochetAmbience[i] = gameObject.AddComponent<AudioSource>();
			ricochetAmbience[i].playOnAwake = false;
		}
	}

	/// <summary>
	/// PlayRicochet uses manager, so it must not run before Start.
	/// </summary>
	void Start() {
		manager = AudioManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayRicochet() {
		// A call made while the main hit is still sounding does nothing, so overlapping hits
		// neither restart nor re-randomise it.
		if(!ricochetSource.isPlaying) {
			AudioClip clip;
			AudioClip[] ambience;
			bool highPitch;
			float vol = 1f;
			float pitch = 1f;
			float delay1 = 0f;
			float delay2 = 0f;
			manager.GetRicochetClips(out clip, out ambience, out vol, out highPitch);
			vol *= UnityEngine.Random.Range(0.9f, 1f);
			pitch = UnityEngine.Random.Range(1f, 1.7f);
			ricochetSource.clip = clip;
			ricochetSource.volume = vol;
			ricochetSource.pitch = pitch;

			// Each returned ambience clip goes into the source of the same index, and that source
			// is stopped before its clip is replaced.
			for(int i = 0; i < ambience.Length; ++i) {
				ricochetAmbience[i].Stop();
				ricochetAmbience[i].clip = ambience[i];
			}

			if(highPitch) {
				ricochetAmbience[0].pitch = pitch * UnityEngine.Random.Range(1.05f, 1.15f);
				ricochetAmbience[0].volume = vol * AudioUtils.dbConversion(-8f);
				// Coin flip between slightly sharp (1.04–1.1) and slightly flat (0.9–1.0), then
				// scaled by the main pitch.
				ricochetAmbience[1].pitch = (UnityEngine.Random.Range(0f, 1f) > 0.5 ? UnityEngine.Random.Range(1.04f, 1.1f) : UnityEngine.Random.Range(0.9f, 1f)) * pitch;
				ricochetAmbience[1].volume = vol * AudioUtils.dbConversion(-6f);
				// this one uses a 3D delay
				delay1 = UnityEngine.Random.Range(120f, 150f);
				ricochetAmbience[2].pitch = pitch * UnityEngine.Random.Range(0.9f, 1.1f);
				ricochetAmbience[2].volume = vol * AudioUtils.dbConversion(-8f);
				// this one uses a 3D delay
				delay2 = UnityEngine.Random.Range(220f, 260f);
				ricochetAmbience[3].pitch = pitch * UnityEngine.Random.Range(0.9f, 1.1f);
				ricochetAmbience[3].volume = vol * AudioUtils.dbConversion(-16f);
			}
			else {
				ricochetAmbience[0].pitch = pitch * UnityEngine.Random.Range(1.05f, 1.15f);
				ricochetAmbience[0].volume = vol * AudioUtils.dbConversion(-12f);
				ricochetAmbience[1].pitch = pitch * UnityEngine.Random.Range(1f, 1.1f);
				ricochetAmbience[1].volume = vol * AudioUtils.dbConversion(-8f);
				ricochetAmbience[2].pitch = pitch * UnityEngine.Random.Range(0.9f, 1f);
				ricochetAmbience[2].volume = vol * AudioUtils.dbConversion(-10f);
			}

			// Real playing time at the chosen pitch: a 1.2 s clip at pitch 1.5 lasts 0.8 s, giving
			// DuckMusic(4, 0.1, 0.7, 0.81).
			float dur = ricochetSource.clip.length / ricochetSource.pitch;
			float mfade = 0.1f;
			manager.DuckMusic(4f, mfade, dur - mfade, dur + 0.01f);

			ricochetSource.Play();

			ricochetAmbience[0].Play();
			if(highPitch) {
				ricochetAmbience[1].Play();
				// These two layers start after the delays that AudioUtils.CalculateDelay derives
				// from the random 120–150 and 220–260 values.
				ricochetAmbience[2].Play(AudioUtils.CalculateDelay(delay1));
				ricochetAmbience[3].Play(AudioUtils.CalculateDelay(delay2));
			}
			else {
				ricochetAmbience[1].Play();
				ricochetAmbience[2].Play();
			}
		}
	}
}
