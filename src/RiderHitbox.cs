/*
 * Slows the rider when its trigger enters a collider tagged Strong or Solid, unless
 * playerControl.b_HitObstical is set, and plays hit feedback: camera shake, blood fade, stun
 * animation and vibration.
 */
using UnityEngine;

public class RiderHitbox : MonoBehaviour
{
	public PlayerControl playerControl;
	
	private CameraControl cameraControl;
	private BloodScript bloodScript;
	private Animations animationStun;
	private GameLogic gamelogic;
	
	void Start () 
	{
		gamelogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		
		bloodScript = GameObject.Find("Blood").GetComponent<BloodScript>();
		
		cameraControl = GameObject.Find("Main Camera").GetComponent<CameraControl>();
		
		animationStun = GetComponent<Animations>();
	}

	void OnTriggerEnter(Collider riderHitBox)
	{

		if (riderHitBox.CompareTag("Strong") && !playerControl.b_HitObstical)
		{
			// Removes the strongImpact fraction of the velocity: with strongImpact 0.3, a velocity
			// of 100 becomes 70.
			playerControl.velocity = playerControl.velocity - playerControl.velocity * playerControl.strongImpact;
			cameraControl.Shake();
			bloodScript.StartCoroutine("FadeGraphic");
			animationStun.StartCoroutine("StunAnimation");
			StartCoroutine(playerControl.Vibration());
			// If turbo is held when the hit lands, by the Turbo button or Space, and the game is
			// not paused, TurboDelay runs as a coroutine on this component.
			if(Input.GetButton("Turbo") && !gamelogic.paused)
			{
				StartCoroutine(playerControl.TurboDelay());
			}
			else if(Input.GetKey(KeyCode.Space) && !gamelogic.paused)
			{
				StartCoroutine(playerControl.TurboDelay());
			}
		}
		if (riderHitBox.CompareTag("Solid") && !playerControl.b_HitObstical)
		{
			// Same response as the Strong branch, but scaled by solidImpact instead.
			playerControl.velocity = playerControl.velocity - playerControl.velocity * playerControl.solidImpact;
			cameraControl.Shake();
			bloodScript.StartCoroutine("FadeGraphic");
			animationStun.StartCoroutine("StunAnimation");
			StartCoroutine(playerControl.Vibration());
			if(Input.GetButton("Turbo") && !gamelogic.paused)
			{
				StartCoroutine(playerControl.TurboDelay());
			}
			else if(Input.GetKey(KeyCode.Space) && !gamelogic.paused)
			{
				StartCoroutine(playerControl.TurboDelay());
			}
		}
	}
}
