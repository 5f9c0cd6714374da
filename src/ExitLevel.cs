/*
 * Switches audio back out of the vent mix when a living player enters this trigger inside a
 * qualifying segment. It also holds the delayed destroy of its parent segment, which
 * LevelGeneration starts.
 */
using UnityEngine;
using System.Collections;

public class ExitLevel : MonoBehaviour {
	private AudioManager manager;

	// Use this for initialization
	void Start () {
		manager = AudioManager.Instance;
	}
	
	void OnTriggerEnter(Collider other)
	{
		PlayerControl player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
		if(other.CompareTag("Player") && !player.b_death)
		{
			SwitchAudio();
		}
	}
	
	void SwitchAudio()
	{
		// A GameObject's string form begins with its name, so this tests the eighth character of
		// the parent's name.
		if(transform.parent.gameObject.ToString()[7] == 'V')
		{
			manager.SwitchOutOfVent();
		}
	}

	IEnumerator Destruction_Delay()
	{
		yield return new WaitForSeconds(3);
		Destroy(this.transform.parent.gameObject);
	
	}
	
	
}
