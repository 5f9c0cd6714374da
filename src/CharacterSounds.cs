/*
 * Plays the rider's turbo scream while the turbo input is held and turbo is allowed, stops it on
 * release, and plays laughter on request. Clips and volumes come from AudioManager.
 */
using UnityEngine;

public class CharacterSounds : MonoBehaviour {

	AudioSource turboScream;
	AudioSource laughter;
	AudioManager manager;
	PlayerControl pc;

	void Start () {
		manager = AudioManager.Instance;

		turboScream = gameObject.AddComponent<AudioSource>();
		turboScream.playOnAwake = false;
		turboScream.loop = false;
		laughter = gameObject.AddComponent<AudioSource>();
		laughter.playOnAwake = false;
		laughter.loop = false;

		pc = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
	}

	private bool TurboPressed() {
		return Input.GetButton("Turbo") || Input.GetKey(KeyCode.Space);
	}
	
	void Update () {
		bool turboPressed = TurboPressed() && pc.canTurbo && !pc.gameLogic.paused;
		// Acts only on changes. A new scream starts whenever none is playing, so holding turbo
		// past the clip's end starts another random one.
		if(!turboScream.isPlaying && turboPressed) {
			PlayTurboScream();
		} else if(turboScream.isPlaying && !turboPressed) {
			StopTurboScream();
		}
	}

	public void PlayTurboScream() {
		// Speed is taken relative to deathSpeed, with the divisor floored at 1. Pitch is 0.9 at
		// deathSpeed and 1.0 at 1.5 times it, then jittered by ±0.02.
		float relSpeed = pc.ForwardVelocity / Mathf.Max(1.0f, pc.deathSpeed);
		float basePitch = RelSpeedToPitch(relSpeed);

		AudioClip clip;
		float volume;
		manager.GetTurboScream(out clip, out volume);
		
		turboScream.Stop();
		turboScream.clip = clip;
		float relVol = Random.Range(0.85f, 1.15f);
		turboScream.volume = volume * relVol;

		basePitch = Random.Range(basePitch - 0.02f, basePitch + 0.02f);
		turboScream.pitch = basePitch;
		turboScream.Play();
		// Registered so AudioManager can pause it; laughter is not registered.
		manager.AddActiveSource(turboScream);
	}

	public void PlayLaughter() {
		AudioClip clip;
		float volume;
		manager.GetLaughter(out clip, out volume);

		laughter.Stop();
		laughter.clip = clip;
		laughter.volume = volume;
		laughter.pitch = 1.0f;
		laughter.Play();
	}

	private float RelSpeedToPitch(float relSpeed) {
		return (0.9f + (relSpeed - 1.0f) * 0.2f);
	}

	public void StopTurboScream() {
		turboScream.Stop();
	}
}
