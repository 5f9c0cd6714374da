/*
 * Emits wind-line particles each frame by speed: one from 80 up to maxSpeed, two above maxSpeed,
 * none below 80.
 */
using UnityEngine;

public class WindLines : MonoBehaviour 
{
	public PlayerControl playerControl;
	
	void Update () 
	{
		if(playerControl.controller.velocity.magnitude >= 80 && playerControl.controller.velocity.magnitude <= playerControl.maxSpeed)
		{
			particleSystem.Emit(1);
		}
		else if(playerControl.controller.velocity.magnitude > playerControl.maxSpeed)
		{
			particleSystem.Emit(2);
		}
		
	}
}
