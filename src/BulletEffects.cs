/*
 * Drives the rider's particle effects every frame from PlayerControl and CloseCalls state and from
 * raycasts cast out of this object. Start fetches each particle system by scene object name.
 * Update scales the wind with speed and sets the turbo and super-turbo trails. It then casts down,
 * left and right at the "Surface" layer and passes each hit to Grind, which keeps the obstacle's
 * grinding sound in step with sparks whose material variant follows the obstacle's audio material.
 * Later casts choose the impact effect, and flags trigger close-call and ring bursts.
 */
using UnityEngine;
using System.Collections;

public class BulletEffects : MonoBehaviour
{
	//New Hit Grind Varables
	public float touching = 1;
	/// <summary>
	/// A hit closer than this starts a grind; an ongoing grind continues out to grindStopDist, so
	/// the two values form a band (1 to 3 by default) in which grinding neither starts nor stops.
	/// </summary>
	public float grindStartDist = 1;
	/// <summary>
	/// Beyond this distance grinding stops; Grind also divides by it to scale spark counts, so it
	/// must stay above zero.
	/// </summary>
	public float grindStopDist = 3;

	/// <summary>
	/// Assigned in the inspector; Update and Grind read its death, turbo, velocity and flag fields
	/// every frame.
	/// </summary>
	public PlayerControl playerControl;
	public CloseCalls closeCall;

	#region Grind Effects Varables
	//Wind Effects
	ParticleSystem windBreak;
	ParticleSystem windStreak;

	ParticleSystem sparkBottom;
	ParticleSystem sparkLeft;
	ParticleSystem sparkRight;

	ParticleSystem sparkBirthBottom;
	ParticleSystem sparkBirthLeft;
	ParticleSystem sparkBirthRight;

	ParticleSystem sparkMaterialB;
	ParticleSystem sparkMaterialWoodB;
	ParticleSystem sparkMaterialPaperB;

	ParticleSystem sparkMaterialL;
	ParticleSystem sparkMaterialWoodL;
    ParticleSystem sparkMaterialPaperL;
	
	ParticleSystem sparkMaterialR;
	ParticleSystem sparkMaterialWoodR;
	ParticleSystem sparkMaterialPaperR;
	
	ParticleSystem windLines;
	/// <summary>
	/// Copied into the scene at the ricochet point on every frame the ricochet ray hits within 3
	/// units.
	/// </summary>
	public ParticleSystem ricochetSparks;

	/// <summary>
	/// The impact system currently played or stopped; the impact section reassigns it to one of the
	/// material variants below, and it keeps the last choice on frames with no hit.
	/// </summary>
	private ParticleSystem impact;

	private ParticleSystem impactRock;
	private ParticleSystem impactWood;
	private ParticleSystem impactMetal;
	private ParticleSystem impactFabric;
	private ParticleSystem impactPaper;
	
	ParticleSystem SuperTurboEffect;
	ParticleSystem TurboEffect;

	ParticleSystem CloseCallRight;
	ParticleSystem CloseCallLeft;
	ParticleSystem CloseCallBottom;
	ParticleSystem CloseCallTop;

	ParticleSystem RingCollect;
	#endregion

	#region Water Effects
	public ParticleSystem[] handStreams;
	#endregion

	RaycastHit Hit;
	Ray Raycast;
	
	public Material HitWood;
	public Material HitRock;

	public GameObject wallCrack;
	public GameObject wallCrackCopy;
	
	bool makeCrack = false;

	/// <summary>
	/// Super turbo fades windBreak from this blue tint back to defaultWind; both keep alpha 0.15.
	/// </summary>
	Color turboWind = new Color (0, 0, 1, 0.15f);
	Color defaultWind = new Color (1, 1, 1, 0.15f);


	/// <summary>
	/// Seconds spent in the current super turbo, reset by EnterSuperTurbo and divided by
	/// superTurboDuration to drive the fades.
	/// </summary>
	float timeInSuperTurbo = 0;

	/// <summary>
	/// Every lookup is by exact object name; if any object is absent, GameObject.Find returns null
	/// and the GetComponent call throws.
	/// </summary>
	void Start ()
	{
		windBreak = GameObject.Find("WindBreak").GetComponent<ParticleSystem>();
		windLines = GameObject.Find("Passing Wind").GetComponent<ParticleSystem>();
		
		sparkBottom = GameObject.Find("SparkBottom").GetComponent<ParticleSystem>();
		sparkLeft = GameObject.Find("SparkLeft").GetComponent<ParticleSystem>();
		sparkRight = GameObject.Find("SparkRight").GetComponent<ParticleSystem>();
		
		sparkBirthBottom = GameObject.Find("SparkBirthBottom").GetComponent<ParticleSystem>();
		sparkBirthLeft = GameObject.Find("SparkBirthLeft").GetComponent<ParticleSystem>();
		sparkBirthRight = GameObject.Find("SparkBirthRight").GetComponent<ParticleSystem>();
		
		sparkMaterialB = GameObject.Find("SparkMaterialDefaultB").GetComponent<ParticleSystem>();
		sparkMaterialWoodB = GameObject.Find("SparkMaterialWoodB").GetComponent<ParticleSystem>();
		sparkMaterialPaperB = GameObject.Find("SparkMaterialPaperB").GetComponent<ParticleSystem>();
		
		sparkMaterialL = GameObject.Find("SparkMaterialDefaultL").GetComponent<ParticleSystem>();
		sparkMaterialWoodL = GameObject.Find("SparkMaterialWoodL").GetComponent<ParticleSystem>();
        sparkMaterialPaperL = GameObject.Find("SparkMaterialPaperL").GetComponent<ParticleSystem>();

		sparkMaterialR = GameObject.Find("SparkMaterialDefaultR").GetComponent<ParticleSystem>();
		sparkMaterialWoodR = GameObject.Find("SparkMaterialWoodR").GetComponent<ParticleSystem>();
		sparkMaterialPaperR = GameObject.Find("SparkMaterialPaperR").GetComponent<ParticleSystem>();

		impactWood = GameObject.Find("ImpactWood").GetComponent<ParticleSystem>();
		impactRock = GameObject.Find("ImpactRock").GetComponent<ParticleSystem>();
		impactMetal = GameObject.Find("ImpactMetal").GetComponent<ParticleSystem>();
		impactFabric = GameObject.Find ("ImpactFabric").GetComponent<ParticleSystem>();
		impactPaper = GameObject.Find ("ImpactPaper").GetComponent<ParticleSystem>();
		impact = GameObject.Find ("Impact").GetComponent<ParticleSystem>();

		CloseCallRight = GameObject.Find ("CloseCallRight").GetComponent<ParticleSystem>();
		CloseCallLeft = GameObject.Find ("CloseCallLeft").GetComponent<ParticleSystem>();
		CloseCallTop = GameObject.Find ("CloseCallTop").GetComponent<ParticleSystem>();
		CloseCallBottom = GameObject.Find ("CloseCallBottom").GetComponent<ParticleSystem>();

		RingCollect = GameObject.Find ("RingCollect").GetComponent<ParticleSystem>();
		
		SuperTurboEffect = GameObject.Find("SuperTurboEffect").GetComponent<ParticleSystem>();
		TurboEffect = GameObject.Find("TurboEffect").GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Handles one raycast hit. Past grindStopDist, or after death, it stops the obstacle's grind
	/// sound. Otherwise, on an obstacle with an ObstacleAudioHandler, it either starts a grind or
	/// continues one, and in both cases emits sparks. A hit without a handler emits nothing.
	/// </summary>
	void Grind(RaycastHit hit, ParticleSystem sparks, ParticleSystem sparkBirth, ParticleSystem sparkMaterial){
		float dist = hit.distance;
		ObstacleAudioHandler obsAudio = hit.collider.gameObject.GetComponent<ObstacleAudioHandler>();

		if(dist > grindStopDist || playerControl.b_death){
			if(obsAudio != null && obsAudio.IsGrinding)
				obsAudio.StopGrinding();
		}
		else if (obsAudio != null) {
			// A grind already in progress keeps going up to grindStopDist, while a new one needs
			// dist < grindStartDist.
			if(obsAudio.IsGrinding || dist < grindStartDist){
				if (!obsAudio.IsGrinding && dist < grindStartDist)
					obsAudio.StartGrinding();
				else {
					// Only continuing frames, not the starting frame, add turbo charge (2 per
					// second) and start the vibration coroutine.
					obsAudio.KeepGrinding();
					playerControl.turboCharge += 2.0f * Time.deltaTime;
					if(!playerControl.isVibrating)
						playerControl.StartCoroutine("grindVibration");
				}
				sparks.enableEmission = true;
				sparkBirth.enableEmission = true;

				// Spark count falls off linearly with distance: with grindStopDist 3, dist 0.6
				// gives (1 - 0.2) * 5 = 4, dist 0 gives 5 and dist 3 gives 0.
				int numSparks = Mathf.RoundToInt((1.0f - dist / grindStopDist) * 5);

				sparks.Emit(numSparks);
				sparkBirth.Emit(numSparks);
				sparkMaterial.Emit(numSparks);
			}
		}
	}

	void Update ()
	{
		if (!playerControl.b_death) {
			// Example at speed 100: startSpeed 70, wind line emission 140, and windBreak emission
			// 160 below.
			windLines.startSpeed = Mathf.RoundToInt (playerControl.velocity.magnitude * 0.7f);
			windLines.emissionRate = Mathf.RoundToInt (playerControl.velocity.magnitude * 0.1f * 14);
		
			windBreak.emissionRate = Mathf.RoundToInt (playerControl.velocity.magnitude * 1.6f);

			// Each side of the || carries its own full condition because && binds tighter: either
			// the Turbo button or Space, held while turbo is available and super turbo is off.
			if (Input.GetButton ("Turbo") && playerControl.canTurbo && !playerControl.b_superTurbo && !playerControl.b_death || Input.GetKey (KeyCode.Space) && playerControl.canTurbo && !playerControl.b_superTurbo && !playerControl.b_death) {
				// Lifetime is speed/10 rounded, times frame time; at speed 100 and 0.016 s per
				// frame that is 10 * 0.016 = 0.16.
				TurboEffect.startLifetime = Mathf.Round (playerControl.velocity.magnitude * 0.1f) * Time.deltaTime;
			} 
			else if (Input.GetButtonUp ("Turbo") && playerControl.canTurbo && !playerControl.b_superTurbo && !playerControl.b_death || Input.GetKeyUp (KeyCode.Space) && playerControl.canTurbo && !playerControl.b_superTurbo && !playerControl.b_death) {
				// Only on the release frame does the lifetime take one small step toward 0.15;
				// every later frame falls to the reset below.
				TurboEffect.startLifetime = Mathf.Lerp (TurboEffect.startLifetime, 0.15f, 0.5f * Time.deltaTime);
			} 
			else {
				// Resting trail lifetime, matching the target of the release step above.
				TurboEffect.startLifetime = 0.15f;
			}

			// The fraction timeInSuperTurbo / superTurboDuration runs from 0 to 1. For example, 1
			// s into a 4 s super turbo, the wind is a quarter of the way from blue to white and
			// the lifetime is 0.1125.
			if (playerControl.b_superTurbo && !playerControl.b_death) {
				SuperTurboEffect.Play (); 
				timeInSuperTurbo += 1.0f * Time.deltaTime;
				windBreak.startColor = Color.Lerp (turboWind, defaultWind, timeInSuperTurbo / playerControl.superTurboDuration);
				SuperTurboEffect.startLifetime = Mathf.Lerp (0.15f, 0, timeInSuperTurbo / playerControl.superTurboDuration);
			} 
			else if (playerControl.b_death) {
				windBreak.Stop (); 
			} 
			//Checks if the ball is turbo is false and superturbo is off.
			//If so it sets the windbreak.startcolour var to be the default colour
			else {
				SuperTurboEffect.Stop ();
				windBreak.startColor = defaultWind;
			}

		}

		#region Ground grind
		// One mask for all three grind rays: only "Surface" colliders are hit, at any range, and
		// Grind decides by distance.
		int layerMask = 1 << LayerMask.NameToLayer("Surface");
		if(Physics.Raycast(transform.position, -transform.up, out Hit, Mathf.Infinity, layerMask)){
			ObstacleAudioHandler obsAudio = Hit.collider.gameObject.GetComponent<ObstacleAudioHandler>();
			// Obstacles without a handler fall into the default case as Off, and Grind then emits
			// nothing for them.
			switch(obsAudio != null ? obsAudio.ObstacleAudioMaterial : AudioMaterial.Off){
			case AudioMaterial.Wood:
				Grind(Hit, sparkBottom, sparkBirthBottom, sparkMaterialWoodB);
				break;
				
			case AudioMaterial.Paper:
				Grind(Hit, sparkBottom, sparkBirthBottom, sparkMaterialPaperB);
				break;
				
			default:
				Grind(Hit, sparkBottom, sparkBirthBottom, sparkMaterialB);
				break;
			}
		}
		#endregion
		
		#region Left grind
		if(Physics.Raycast(transform.position, -transform.right, out Hit, Mathf.Infinity, layerMask)){
			ObstacleAudioHandler obsAudio = Hit.collider.gameObject.GetComponent<ObstacleAudioHandler>();
			switch(obsAudio != null ? obsAudio.ObstacleAudioMaterial : AudioMaterial.Off){
			case AudioMaterial.Wood:
				Grind(Hit, sparkLeft, sparkBirthLeft, sparkMaterialWoodL);
				break;
				
			case AudioMaterial.Paper:
				Grind(Hit, sparkLeft, sparkBirthLeft, sparkMaterialPaperL);
				break;

			// A wallpaper surface on the left runs Grind twice on the same hit: wood sparks first,
			// then the default material system used as spark and birth emitter with paper
			// material.
			case AudioMaterial.WallPaper:
				Grind(Hit, sparkLeft, sparkBirthLeft, sparkMaterialWoodL);

				Grind(Hit, sparkMaterialL, sparkMaterialL, sparkMaterialPaperL);
				break;
				
			default:
				Grind(Hit, sparkLeft, sparkBirthLeft, sparkMaterialL);
				break;
			}
		}
		#endregion
		
		#region Right grind
		if(Physics.Raycast(transform.position, transform.right, out Hit, Mathf.Infinity, layerMask)){
			ObstacleAudioHandler obsAudio = Hit.collider.gameObject.GetComponent<ObstacleAudioHandler>();
			switch(obsAudio != null ? obsAudio.ObstacleAudioMaterial : AudioMaterial.Off){
			case AudioMaterial.Wood:
				Grind(Hit, sparkRight, sparkBirthRight, sparkMaterialWoodR);
				break;
				
			case AudioMaterial.Paper:
				Grind(Hit, sparkRight, sparkBirthRight, sparkMaterialPaperR);
				break;
				
			default:
				Grind(Hit, sparkRight, sparkBirthRight, sparkMaterialR);
				break;
			}
		}
		#endregion

		#region Ricochet Sparks
		// A forward ray of up to 20 units on the "Ricochet" layer: within 3 units a spark copy is
		// spawned facing along the surface normal. Between 3 and 20 units, every object tagged
		// "rSpark" is set to be destroyed after one second.
		int newLayerMask = 1 << LayerMask.NameToLayer ("Ricochet");
		if (Physics.Raycast (transform.position, transform.forward, out Hit, 20, newLayerMask)) {
			if (Hit.distance <= 3) {			
				Instantiate (ricochetSparks, transform.position, Quaternion.LookRotation (Hit.normal));
			}
			else {
				StartCoroutine(SecondDelay());
				GameObject[] rSpark = GameObject.FindGameObjectsWithTag ("rSpark");
				for ( int i = 0; i < rSpark.Length; i++){
					Destroy(rSpark[i], 1.0f);
				}
			}
		}
		#endregion

		#region Impact effects
		
		// Forward, right, then left, each up to 3 units; the || short-circuits, so Hit holds the
		// first of these to hit.
		int layerMask1 = 1 << LayerMask.NameToLayer("Obstacle");
		if(Physics.Raycast(transform.position, transform.forward, out Hit, 3, layerMask1) ||
			 Physics.Raycast(transform.position, transform.right, out Hit, 3, layerMask1) ||
			 Physics.Raycast(transform.position, -transform.right, out Hit, 3, layerMask1)){
			ObstacleAudioHandler obsAudio = Hit.collider.gameObject.GetComponent<ObstacleAudioHandler>();
			switch(obsAudio != null ? obsAudio.ObstacleAudioMaterial : AudioMaterial.Off){
			case AudioMaterial.Wood:
				impact = impactWood;
				break;
				
			case AudioMaterial.Metal:
				impact = impactMetal;
				break;

			case AudioMaterial.RippingCloth:
				impact = impactFabric;
				break;

			case AudioMaterial.Paper:
				impact = impactPaper;
				break;

			default:
				impact = impactRock;
				break;
			}
		}

		// Playback follows PlayerControl's obstacle-hit flag, not the rays, and uses whichever
		// system was last chosen (at first the "Impact" object).
		if (playerControl.b_HitObstical) {
			impact.enableEmission = true;
			impact.particleSystem.Play();
		}else 
			impact.particleSystem.Stop();
		#endregion

		#region Close calls
		// Each close-call side plays while its CloseCalls flag is set and the rider is alive and
		// not in super turbo, and stops otherwise. Only the bottom one also turns its emission
		// off.
		if ( closeCall.b_CCR && !playerControl.b_death && !playerControl.b_superTurbo) {
			CloseCallRight.enableEmission = true;
			CloseCallRight.Play();
		}
		else 
			CloseCallRight.Stop ();
			
		if ( closeCall.b_CCL && !playerControl.b_death && !playerControl.b_superTurbo) {
			CloseCallLeft.enableEmission = true;
			CloseCallLeft.Play();
		}
		else 
			CloseCallLeft.Stop ();

		if ( closeCall.b_CCT && !playerControl.b_death && !playerControl.b_superTurbo) {
			CloseCallTop.enableEmission = true;
			CloseCallTop.Play();
		}
		else 
			CloseCallTop.Stop ();
		
		if ( closeCall.b_CCB && !playerControl.b_death && !playerControl.b_superTurbo) {
			CloseCallBottom.enableEmission = true;
			CloseCallBottom.Play();
		}
		else{
			CloseCallBottom.enableEmission = false;
			CloseCallBottom.Stop();
		}
		#endregion

		#region Ring Collection
		// The ring flag is consumed here, so each collection plays the burst once; the next frame
		// takes the Stop branch.
		if (playerControl.b_ringCollected && !playerControl.b_death) {
			RingCollect.Play();
			playerControl.b_ringCollected = false;
		}
		else
			RingCollect.Stop();
		#endregion
	}

	/// <summary>
	/// Restarts the fade clock; call it when super turbo begins, or the fades in Update start
	/// partway through.
	/// </summary>
	public void EnterSuperTurbo(){
		timeInSuperTurbo = 0;
	}

	/// <summary>
	/// Restores the 0.15 lifetime that the super turbo fade had lowered toward zero.
	/// </summary>
	public void ExitSuperTurbo(){
		SuperTurboEffect.Stop ();
		SuperTurboEffect.startLifetime = 0.15f;
	}

	IEnumerator SecondDelay(){
		yield return new WaitForSeconds(1.0f);
	}

}
