/*
 * Plays one looping clip on its own source from scene start, and FadeMusicOut eases that source's
 * volume to AudioUtils.dbConversion(-40f) over the given time.
 */
using UnityEngine;

public class VictoryScreenMusic : MonoBehaviour {
	public AudioClip MusicLoop;
	public float MusicVolume;

	AudioSource musicSource;

	// from awake
	void Awake () {
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		musicSource.clip = MusicLoop;
		// Volume is read once here, so later changes to MusicVolume leave the source unchanged.
		musicSource.volume = MusicVolume;
	}
	
	// from start
	void Start () {
		musicSource.Play();
	}
	
	// per frame
	void Update () {
	
	}

	public void FadeMusicOut(float time) {
		iTween.AudioTo(gameObject, iTween.Hash("audiosource", musicSource, "volume", AudioUtils.dbConversion(-40f),
		                                       "time", time, "easetype", iTween.EaseType.easeInOutQuad));
	}
}
