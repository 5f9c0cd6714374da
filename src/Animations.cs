/*
 * Each frame, reads input and the player's speed, stun and turbo flags to pick a movement state,
 * then cross-fades to a matching animation only when that state changes and the player is not
 * dead. Turbo rotates the model 90 degrees about z and lifts it to height 0.2, while every other
 * state restores the rotation and the position captured in Start. Each state maps to one of two
 * clip names picked at random, and backward states play at negative speed. StunAnimation is a
 * coroutine that keeps the dazed flag set for two seconds.
 */
using UnityEngine;
using System.Collections;

public class Animations : MonoBehaviour
{
	public enum animationState
	{
		Idle_Fwd,
		Idle_Bwd,
		Up_Fwd,
		Up_Bwd,
		Down_Fwd,
		Down_Bwd,
		Dazed_Fwd,
		Dazed_Bwd,
		Slow_Fwd,
		Slow_Bwd,
		Starting_Turbo,
		Turbo,
		Ending,
		Off
	}
	animationState currentState;
	public PlayerControl playerControl;
	bool walkingForward = true;
	/// <summary>
	/// Off is never produced by AnalyzeState, so the first live frame always starts an animation.
	/// </summary>
	animationState lastState = animationState.Off;
	
	public float AnimSpeed = 3.0f;
	public float RotationSpeed = 1200.0f;
	public float SuperRotationSpeed = 1600.0f;
	
	public Transform Bullet;
	
	public bool b_dazed;
	bool b_slow;

	float controlEps = 0.01f;
	
	Vector3 StartPos;

	string currAnim;
	float currAnimSpeed;
	
	IEnumerator StunAnimation ()
	{
		b_dazed = true;
		yield return new WaitForSeconds (2.0f);
		b_dazed = false;
	}
	
	// Use this for initialization.
	void Start ()
	{
		currAnimSpeed = AnimSpeed;
		currAnim = "Idle_F_3_Sound";
		StartPos = transform.localPosition;
	}

	// Update is called once per frame.
	void Update ()
	{
		// Slow means forward speed at most 1.2 times deathSpeed; with deathSpeed 5, any speed of 6
		// or less counts as slow.
		b_slow = playerControl.ForwardVelocity <= playerControl.deathSpeed * 1.2f;

		AnalyzeState ();
		// While the player is dead, lastState is left unchanged, so the first frame after death
		// plays whatever state then differs from it.
		if (currentState != lastState && !playerControl.b_death) {
			changeAnim ();
			animation.CrossFade (currAnim);
			animation [currAnim].speed = currAnimSpeed;
			lastState = currentState;
		}
	}
	
	void ChooseAnim (string anim1, string anim2, float speed)
	{
		// With integer bounds the upper one is excluded, so this yields 0 or 1; passing the same
		// name twice fixes the clip.
		switch (Random.Range(0,2)) {
		
		case 0:
			currAnim = anim1;
			break;
		
		case 1:
			currAnim = anim2;
			break;		
		}
		currAnimSpeed = speed;
	}
	
	void AnalyzeState ()
	{		
		float strafe = Input.GetAxisRaw ("Horizontal");
		float lat = Input.GetAxisRaw ("Vertical");
		
		// Only leftward input beyond controlEps counts as backward; no input or right input counts
		// as forward.
		if (strafe < -controlEps) {
			walkingForward = false;
		} else {
			walkingForward = true;
		}
	
		// The order of these branches sets priority: super turbo, then dazed, then held turbo,
		// then slow, then vertical input.
		if(playerControl.b_superTurbo && !playerControl.b_death)
		{
			currentState = animationState.Turbo;
			transform.localRotation = Quaternion.Euler(0,0,90);
			transform.localPosition = new Vector3(transform.localPosition.x, 0.2f, transform.localPosition.z);
		}
		else if(b_dazed) {
			if(walkingForward)
			{
				currentState = animationState.Dazed_Fwd;
			}
			else 
			{
				currentState = animationState.Dazed_Bwd;
			}
		}
		else if (((Input.GetButton ("Turbo") && playerControl.canTurbo && !playerControl.b_death && !playerControl.b_superTurbo) || 
		         (Input.GetKey (KeyCode.Space) && playerControl.canTurbo && !playerControl.b_death && !playerControl.b_superTurbo)))
		{
			currentState = animationState.Turbo;	
			transform.localRotation = Quaternion.Euler(0,0,90);
			transform.localPosition = new Vector3(transform.localPosition.x, 0.2f, transform.localPosition.z);
		}
		else if(b_slow)
		{
			if(walkingForward)
			{
				currentState = animationState.Slow_Fwd;
			}
			else 
			{
				currentState = animationState.Slow_Bwd;
			}
		}
		else if (lat > controlEps) {
			if (walkingForward) {
				currentState = animationState.Up_Fwd;
			} else {
				currentState = animationState.Up_Bwd;
			}
		} else if (lat < -controlEps) {
			if (walkingForward) {
				currentState = animationState.Down_Fwd;
			} else {
				currentState = animationState.Down_Bwd;
			}
		} else {
			if (walkingForward) {
				currentState = animationState.Idle_Fwd;
			} else {
				currentState = animationState.Idle_Bwd;
			}
		}
		
		// Runs every non-turbo frame, so leaving turbo returns the model to its start pose at
		// once.
		if (currentState != animationState.Turbo) {
			transform.localRotation = Quaternion.Euler(0,90,0);	
			transform.localPosition = StartPos;
		}
	}
	
	void
		changeAnim ()
	{
		switch (currentState) {
		
		case animationState.Turbo:
			// Turbo plays at a fixed speed of 6, whatever AnimSpeed is.
			ChooseAnim ("Turbo", "Turbo", 6.0f);
			break;
		
		case animationState.Idle_Fwd:
			ChooseAnim ("Idle_F_3_Sound", "Idle_F_4_Sound", AnimSpeed);
			break;
		
		case animationState.Idle_Bwd:
			// A negative speed plays the clip in reverse.
			ChooseAnim ("Idle_B_3_Sound", "Idle_B_3_Sound", -AnimSpeed);
			break;
		
		case animationState.Down_Fwd:
			ChooseAnim ("Move_F_1_Sound", "Move_F_4_Sound", AnimSpeed);		
			break;
		
		case animationState.Down_Bwd:
			ChooseAnim ("Move_B_1_Sound", "Move_B_4_Sound", -AnimSpeed);
			break;
		
		case animationState.Up_Fwd:
			ChooseAnim ("Move_F_2_Sound", "Move_F_3_Sound", AnimSpeed);				
			break;
		
		case animationState.Up_Bwd:
			ChooseAnim ("Idle_B_2_Sound", "Idle_B_2_Sound", -AnimSpeed);
			break;
		
		case animationState.Dazed_Fwd:
			// Dazed clips run at 0.6 of AnimSpeed, so the default 3 gives 1.8.
			ChooseAnim ("Dazed_F_1_Sound", "Dazed_I_1_Sound", AnimSpeed * .6f);
			break;
		
		case animationState.Dazed_Bwd:
			ChooseAnim ("Dazed_R_1_Sound", "Dazed_L_1_Sound", -AnimSpeed * .6f);
			break;
		
		case animationState.Slow_Fwd:
			ChooseAnim ("Slow_F_1_Sound", "Slow_F_1_Sound", AnimSpeed);
			break;
		
		case animationState.Slow_Bwd:
			ChooseAnim ("Slow_B_1_Sound", "Slow_B_1_Sound", -AnimSpeed);
			break;
		
		default:
			ChooseAnim ("Idle_F_3_Sound", "Idle_F_3_Sound", AnimSpeed);

			break;
		}
	}
}
