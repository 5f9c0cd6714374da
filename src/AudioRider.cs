/*
 * Adds three audio sources to its own object at start, each given one assigned clip and its own
 * distance falloff, then checks the Turbo button every frame. While Turbo is held, playerControl
 * allows turbo and the turbo source is idle, it sets the object's audio volume to 1 and turns off
 * Doppler on the turbo source.
 */
using UnityEngine;

public class AudioRider : MonoBehaviour {
	public PlayerControl playerControl;
	public CloseCalls closeCalls;
	public GameObject Player;

	private AudioSource TurboSource;
	private AudioSource WindSource;
	private AudioSource RicochetSource;

	public AudioClip TurboClip;
	public AudioClip WindClip;
	public AudioClip RicochetClip;

	// Use this for initialization
	void Start () {
		TurboSource = gameObject.AddComponent<AudioSource>();
		WindSource = gameObject.AddComponent<AudioSource>();
		RicochetSource = gameObject.AddComponent<AudioSource>();
		WindSource.clip = WindClip;
		TurboSource.clip = TurboClip;
		RicochetSource.clip = RicochetClip;
		TurboSource.minDistance = 500;
		WindSource.minDistance = 1;
		RicochetSource.rolloffMode = AudioRolloffMode.Linear;
		RicochetSource.minDistance = 20;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButton("Turbo") && playerControl.canTurbo) {
			if(!TurboSource.isPlaying) {
				audio.volume = 1f;
				TurboSource.dopplerLevel = 0f;
			}
		}
		else if(Input.GetButtonUp("Turbo")) {
		}
	}
}
