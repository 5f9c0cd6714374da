/*
 * Gives an obstacle its collision sounds. When the player enters it, a one-shot crash plays for
 * its material. Grinding starts through StartGrinding and persists only while KeepGrinding keeps
 * being called, because LateUpdate counts down and then stops it. Crash and grind sources are
 * added to the obstacle and destroyed later, and grind stems are registered with AudioManager for
 * pausing.
 */
using UnityEngine;

public class ObstacleAudioHandler : MonoBehaviour {
	public AudioMaterial ObstacleAudioMaterial = AudioMaterial.Off;

	AudioManager manager;
	bool isGrinding;
	// if larger zero, continue grinding
	int grindCountdown;

	AudioSource[] grindStems;
	const int grindCountdownFrames = 2;

	PlayerControl pc;

	void Start () {
		manager = AudioManager.Instance;
		pc = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
		grindStems = new AudioSource[3];
	}
	
	void Update () {
	}

	void LateUpdate () {
		// KeepGrinding sets the countdown to 2, the next two LateUpdates lower it to 1 and then 0,
		// and the third stops grinding unless KeepGrinding ran again. While idle at 0,
		// StopGrinding runs every frame but does nothing without an active grind.
		if(grindCountdown == 0) {
			StopGrinding();
		}
		if(grindCountdown > 0) {
			grindCountdown--;
		}
	}

	void OnTriggerEnter (Collider Other) {
		if(Other.collider.tag == "Player" && ObstacleAudioMaterial != AudioMaterial.Off) {
			PlayCrash();
		}
	}

	public bool IsGrinding {
		get { return isGrinding; }
	}

	#region private functions

	private static void FillRndAudioSource(AudioSource source, AudioClip clip, float octaveDelta, float dbDelta) {
		AudioUtils.RandomisePitch(source, octaveDelta);
		AudioUtils.RandomiseVolume(source, dbDelta);
		source.clip = clip;
	}

	private float CurrentPitch() {
		// Pitch is 1.0 at relative speed 1.5 and rises 0.1 per unit, so 2.5 gives 1.1.
		return 1.0f + (pc.RelativeSpeed() - 1.5f) * 0.1f;
	}

	private float VolumeFactor() {
		return 0.8f + (pc.RelativeSpeed() - 1.5f) * 0.4f;
	}

	private void PlayCrash() {
		if (manager == null) return;
		AudioSource crashSource;

		AudioClip crashClip;
		float volume;

		manager.GetCrashClip(ObstacleAudioMaterial, out crashClip, out volume);
		// A fresh source per crash lets overlapping crashes play together; each is destroyed after
		// twice the clip length, which covers pitches down to 0.5.
		crashSource = gameObject.AddComponent<AudioSource>();
		crashSource.playOnAwake = false;
		crashSource.volume = volume;
		crashSource.pitch = CurrentPitch();
		FillRndAudioSource(crashSource, crashClip, AudioUtils.Semitone * 2.5f, 2.0f);
		// hard coded window pitch as a special exception
		if(ObstacleAudioMaterial == AudioMaterial.WindowGlass) {
			// Replaces the randomized pitch with 1 to 1.1 times CurrentPitch; the randomized
			// volume is kept.
			crashSource.pitch = CurrentPitch() * Random.Range(1.0f, 1.1f);
		}
		crashSource.Play();
		Destroy(crashSource, crashSource.clip.length * 2.0f);
	}

	public void StartGrinding() {
		AudioClip[] stems;
		float volume = 0.5f;
		float globalPitch = 1.0f;
		manager.GetGrindStems(ObstacleAudioMaterial, out stems, out volume);
		isGrinding = true;

		if(ObstacleAudioMaterial == AudioMaterial.Metal) {
			globalPitch = 1.4f;
		}

		for(int i = 0; i < 3; i++) {
			AudioSource stemSource;
			stemSource = gameObject.AddComponent<AudioSource>();
			stemSource.playOnAwake = false;
			// Dividing by √3 keeps the three stems' combined power at the material volume; metal
			// also plays 1.4 times higher in pitch.
			stemSource.volume = volume / Mathf.Sqrt(3.0f);
			stemSource.pitch = globalPitch * CurrentPitch();
			FillRndAudioSource(stemSource, stems[i], AudioUtils.Semitone * 0.7f, 2.0f);
			stemSource.loop = true;
			grindStems[i] = stemSource;
			stemSource.Play();
			manager.AddActiveSource(stemSource);
		}

		KeepGrinding();
	}

	public void StopGrinding() {
		if(IsGrinding) {
			foreach(AudioSource stem in grindStems) {
				stem.Stop();
				manager.RemoveActiveSource(stem);
				// Each stem is destroyed after 0.5 s, and isGrinding is cleared, so repeated calls
				// do nothing.
				Destroy(stem, 0.5f);
			}
			isGrinding = false;
		}
	}

	public void KeepGrinding() {
		grindCountdown = grindCountdownFrames;
	}

	#endregion
}
