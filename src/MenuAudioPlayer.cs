/*
 * Drives menu audio: three looping music layers, two interface sounds, a character voice source
 * and a looping office background. Crossfade picks the audible music layer purely by volume, and
 * fades go through AudioUtils. Start creates every source, so it must run before any public method
 * is called.
 */
using UnityEngine;

public class MenuAudioPlayer : MonoBehaviour {

	public AudioClip[] MenuMusicLoops = new AudioClip[3];
	public AudioClip[] MenuSounds = new AudioClip[2];
	public AudioClip[] CharacterSounds = new AudioClip[3];
	public AudioClip OfficeBGLoop;

	public float MusicVolume = 0.3f;
	public float MenuVolume = 0.35f;
	public float CharacterVolume = 0.5f;
	public float CrossfadeTime = 0.5f;
	public float BGVolume = 0.5f;

	GameObject[] musicObjects = new GameObject[3];
	AudioSource[] menuSources = new AudioSource[2];
	AudioSource characterSource;
	GameObject officeBgObject;

	// Use this for initialization
	void Start () {
		// Every layer is created and looped, but only the first is audible. The inspector arrays
		// must hold at least three music loops, two menu sounds and enough character sounds for
		// the indices used.
		for(int i = 0; i < 3; i++) {
			GameObject go = new GameObject("Music" + (i + 1));
			AudioSource source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.volume = (i == 0 ? MusicVolume : 0.0f);
			source.pitch = 1.0f;
			source.loop = true;
			source.clip = MenuMusicLoops[i];
			musicObjects[i] = go;
		}
		for(int i = 0; i < 3; i++) {
			// All three start in the same frame, so they share a start point and Crossfade changes
			// only which one is heard.
			musicObjects[i].audio.Play();
		}

		for(int i = 0; i < 2; i++) {
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.volume = MenuVolume;
			source.pitch = 1.0f;
			source.loop = false;
			source.clip = MenuSounds[i];
			menuSources[i] = source;
		}
	
		// Starts at BGVolume; PlayLaughter sets CharacterVolume before each play.
		characterSource = gameObject.AddComponent<AudioSource>();
		characterSource.playOnAwake = false;
		characterSource.volume = BGVolume;
		characterSource.pitch = 1.0f;
		characterSource.loop = false;

		officeBgObject = new GameObject("OfficeBGs");
		AudioSource officebgSource = officeBgObject.AddComponent<AudioSource>();
		officebgSource.playOnAwake = false;
		officebgSource.volume = BGVolume;
		officebgSource.pitch = 1.0f;
		officebgSource.loop = true;
		officebgSource.clip = OfficeBGLoop;
		officebgSource.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayMenuChangeSound() {
		menuSources[0].Play();
	}

	public void PlayMenuSelectSound() {
		menuSources[1].Play();
	}

	public void Crossfade(int newSourceIdx, float crossfade) {
		for(int i = 0; i < 3; i++) {
			// The target is MusicVolume for the chosen index and 0 for the others, so an
			// out-of-range index fades all three out.
			float volume = (i == newSourceIdx ? MusicVolume : 0.0f);
			AudioUtils.FadeAudio(musicObjects[i], volume, crossfade);
		}
	}

	public void FadeBGsOut(float time) {
		// -40 dB is a linear 0.01, so the background becomes nearly silent but keeps playing.
		AudioUtils.FadeAudio(officeBgObject, AudioUtils.dbConversion(-40.0f), time);
	}

	public void PlayLaughter(int idx) {
		characterSource.Stop();
		characterSource.clip = CharacterSounds[idx];
		characterSource.volume = CharacterVolume;
		characterSource.Play();
	}
}
