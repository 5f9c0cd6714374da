/*
 * Loads the starting gunshot clip and volume from AudioManager once in Start, then plays the
 * gunshot whenever any collider enters this trigger.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {
	AudioSource gunshotSource;
	AudioManager amanager;
	// Use this for initialization
	void Start () {
		amanager = AudioManager.Instance;
		gunshotSource = gameObject.AddComponent<AudioSource>();
		gunshotSource.loop = false;
		gunshotSource.playOnAwake = false;

		AudioClip clip;
		float volume;
		amanager.GetInitialGunshot(out clip, out volume);
		gunshotSource.clip = clip;
		gunshotSource.volume = volume;
	}

	void OnTriggerEnter (Collider other) {
		// Calling Play again restarts the clip from the beginning.
		gunshotSource.Play();
	}


	void OnTriggerStay (Collider other) {
		//none
	}


	void OnTriggerExit (Collider other) {
		//none
	}
}
