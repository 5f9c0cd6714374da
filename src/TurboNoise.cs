/*
 * Plays the turbo clip from an AudioSource added in Start while Turbo is held and allowed;
 * otherwise it pauses, so playback resumes mid-clip.
 */
using UnityEngine;

public class TurboNoise : MonoBehaviour 
{
	public PlayerControl playerControl;
	
	private AudioSource TurboSource;
	public AudioClip TurboClip;
	
	void Start () 
	{
		TurboSource = gameObject.AddComponent<AudioSource>();
		TurboSource.clip = TurboClip;
	}
	
	void Update () 
	{
		if(Input.GetButton("Turbo")  && playerControl.canTurbo)
		{
			if(!TurboSource.isPlaying)
			{
				audio.volume = 1f;
				TurboSource.Play();
			}
		}
		else
		{
			TurboSource.Pause();
		}
	}
}
