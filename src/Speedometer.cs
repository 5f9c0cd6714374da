/*
 * Drives a speed needle and a turbo needle from the player's state, easing each toward its target,
 * and toggles particle lights for low speed, high turbo charge and turbo exhaust. Awake finds
 * scene objects by name; Start stores the needles' rest rotations, onto which each frame's angle
 * is applied.
 */
using UnityEngine;

public class Speedometer : MonoBehaviour 
{
	
	private PlayerControl playerControl;
	
	private float newAngle;
	public GameObject speedArrow;
	private Quaternion startRot;
	
	private float newAngleTurbo;
	private Quaternion turboStartRot;
	public GameObject turboArrow;
	
	private float maxAngle = 380f;
	private float maxVel = 200f;
	
	private float maxAngleTurbo = 65f;
	private float maxVelTurbo = 100f;
	
	private ParticleSystem redAlert;
	private ParticleSystem turboCharged;
	private ParticleSystem turboExaust;


	void Awake()
	{
		playerControl = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
		redAlert = GameObject.Find("RedAlert").GetComponent<ParticleSystem>();
		turboCharged = GameObject.Find("TurboPower").GetComponent<ParticleSystem>();
		turboExaust = GameObject.Find("TurboExaust").GetComponent<ParticleSystem>();
		
	}
	
	void Start () 
	{
		startRot = speedArrow.transform.rotation;
		turboStartRot = turboArrow.transform.rotation;
	}
	
	void Update () 
	{
		//SpeedometerControl
		float newAngTemp = newAngle;
		// Maps forward velocity so deathSpeed reads 0 degrees and maxVel reads maxAngle; with
		// deathSpeed 50, speed 125 gives 75 * 380 / 150 = 190 degrees.
		newAngle = (playerControl.ForwardVelocity - playerControl.deathSpeed) * maxAngle / (maxVel - playerControl.deathSpeed);
		// Eases from last frame's angle instead of snapping; Mathf.Lerp clamps a factor above 1 to
		// the target.
		newAngle = Mathf.Lerp(newAngTemp, newAngle, 3f * Time.deltaTime);
		
		// Speeds below deathSpeed would give a negative angle, so the needle rests at zero.
		if(newAngle < 0f)
		{
			newAngle = 0f;
		}
		
		speedArrow.transform.localRotation = Quaternion.Euler(0, newAngle, 0) * startRot;
		
		
		//TurboControl
		float newAngTempTurbo = newAngleTurbo;
		// A charge of 100 maps to 65 degrees; a charge of 50 gives 32.5.
		newAngleTurbo = playerControl.turboCharge * maxAngleTurbo / maxVelTurbo;
		newAngleTurbo = Mathf.Lerp(newAngTempTurbo, newAngleTurbo, 3f * Time.deltaTime);
		
		turboArrow.transform.localRotation = Quaternion.Euler(0, newAngleTurbo, 0) * turboStartRot;
		
		//Light's on the Guage
		if(playerControl.velocity.magnitude <= 75)
		{
			redAlert.Play();
		}
		else
		{
			redAlert.Stop();
		}
		
		if(playerControl.turboCharge >= 70)
		{
			turboCharged.Play();
		}
		else
		{
			turboCharged.Stop();
		}
		
		
		// Either the Turbo button or Space counts as turbo input; both branches apply the same
		// player-state conditions.
		if(Input.GetButton("Turbo") && playerControl.canTurbo && !playerControl.b_superTurbo && !playerControl.b_death)
		{
			turboExaust.Play();
		}
		else if(Input.GetKey(KeyCode.Space) && playerControl.canTurbo && !playerControl.b_superTurbo && !playerControl.b_death)
		{
			turboExaust.Play();
		}
		else
		{
			turboExaust.Stop();
		}
		
	}

}
