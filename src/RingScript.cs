/*
 * Collects a ring when the player enters its trigger: counts it on the player and its current
 * checkpoint, adds ringCharge to turbo, then destroys itself.
 */
using UnityEngine;

public class RingScript : MonoBehaviour 
{
	public float ringCharge = 20;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			PlayerControl player = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
			player.ringsCollected++;
			player.turboCharge += ringCharge;
			CheckPointScript cps = player.currentCheckPoint.GetComponent<CheckPointScript>();
			cps.currentRingsCollected++;	
			Destroy(gameObject);
		}
	}
}
