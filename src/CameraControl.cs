/*
 * Places the camera each time UpdateAfterPlayer is called, following marker objects found by name
 * in Awake. Field of view tracks speed up to maxFov. A branch chooses death handling, turbo, super
 * turbo or normal follow, and each mode eases toward its marker with a factor that grows every
 * call and is zeroed when another mode runs. Coroutines drive the cinematic swoop and the ricochet
 * look-at and rotation; their flags suspend the follow branch while set. Shake adds decaying
 * random jitter.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour
{
	#region Varibales
	radialBlur radialBlur;
	PlayerControl playerControl;
	
	//Cinematic Init
	bool cinematic;
	bool firstPerson;
	
	GameObject cinematicPosition;
	GameObject cameraNormalPosition;
	GameObject cameraFPS;
	GameObject superTurboPosition;
	GameObject riderDoll;
	
	//Death Camera Position Settings
	public GameObject deathPosition;
	
	private Vector3 offset;
	/// <summary>
	/// Rotation captured by Shake; jitter is applied around it, so during a shake the camera's
	/// rotation stays anchored there.
	/// </summary>
	private Quaternion originRotation;
	
	/// <summary>
	/// Shake sets intensity 0.1 and decay 0.003, so jitter lasts 34 calls before intensity drops
	/// below zero.
	/// </summary>
	private float shakeDecay;
	private float shakeIntensity;
	public float shakeValue;
	
	public ScreenOverlay screenOverlay;
	
	GameObject turboPosition;

	/// <summary>
	/// Each ease multiplies the lerp step toward its marker and grows by its acceleration every
	/// call, so a newly chosen mode moves slowly at first and then tightens.
	/// </summary>
	public float NormalCameraEase;
	public float TurboCameraEase;
	public float SuperTurboCameraEase;

	float movementX;
	float movementZ;
	float movementY;
	
	bool ricochetRotation;
	
	
	public bool ricochetCamera;
	public bool ricochetCameraEnd;

	public float rotationSpeed = 20;

	public float TurboAcceleration = 160;
	public float NormalAcceleration = 500;
	public float SuperTurboAcceleration = 300;
	public float DeathAcceleration = 1;

	public bool pressedTurbo = true;

	/// <summary>
	/// Field of view equals speed magnitude, capped here: speed 150 gives 135.
	/// </summary>
	public int maxFov = 135;
	/// <summary>
	/// Seconds for which CameraReturn holds canTurbo false after turbo is released.
	/// </summary>
	public float cameraReturnRate = 1;

	public float CinematicDuration = 0.6f;
	#endregion
	
	/// <summary>
	/// Lookups are by exact name; a missing object surfaces later as a null reference when its
	/// marker is read.
	/// </summary>
	void Awake ()
	{
		playerControl = GameObject.Find("BulletRider").GetComponent<PlayerControl>();

		//Camera Positions
		cinematicPosition 	= GameObject.Find("CinematicCameraPosition");
		cameraNormalPosition = GameObject.Find("CameraNormalPosition");
		cameraFPS = GameObject.Find("CameraFPS");
		turboPosition = GameObject.Find("CameraTurboPosition");
		superTurboPosition = GameObject.Find("CameraSuperTurboPosition");
		
		riderDoll = GameObject.Find ("RiderDoll");
		
		radialBlur = GetComponent<radialBlur>();
		screenOverlay = GetComponent<ScreenOverlay>();
	}

	void Start ()
	{
		ricochetRotation = false;
		transform.position = cameraNormalPosition.transform.position;
	}

	public void UpdateAfterPlayer(){
		Camera.main.fieldOfView = playerControl.velocity.magnitude;
		if (Camera.main.fieldOfView > maxFov) {
			Camera.main.fieldOfView = maxFov;
		}
		
		if(!playerControl.gameLogic.paused){
			//Death Camera method
			if (playerControl.b_death == true) {
				// Runs on every call while dead. Each FadeOut lowers the overlay once, so the fade
				// advances once per call, and the string form lets StopCoroutine("FadeOut") cancel
				// them all.
				StartCoroutine ("FadeOut");

				if (Input.GetButtonUp("Turbo") || Input.GetKey(KeyCode.Space)) {
					StopCoroutine("FadeOut");
					playerControl.StopCoroutine("Death");
					playerControl.Respawn();
				}

			}
			//Cinematic camera trigger
			else if (cinematic == false && firstPerson == false && ricochetCamera == false && ricochetCameraEnd == false ) {

				// Turbo step is fixedDeltaTime * ease; with a 0.02 fixed step, once the ease
				// passes 50 the lerp factor reaches 1 and the camera sits on the turbo marker.
				if ((Input.GetButton ("Turbo") && playerControl.canTurbo || Input.GetKey(KeyCode.Space)) && playerControl.canTurbo) {
					//Camera trigger for turbo mode
					SuperTurboCameraEase = 0;
					NormalCameraEase = 0;
					transform.position = Vector3.Lerp(transform.position, turboPosition.transform.position, Time.fixedDeltaTime * TurboCameraEase);
					TurboCameraEase += Time.smoothDeltaTime * TurboAcceleration;
					if(!ricochetRotation){
						CameraTiltTurbo ();
					}
				} else if (playerControl.b_superTurbo) {
					NormalCameraEase = 0;
					TurboCameraEase = 0;
					transform.position = Vector3.Lerp(transform.position, superTurboPosition.transform.position, Time.fixedDeltaTime * SuperTurboCameraEase);
					SuperTurboCameraEase += Time.fixedDeltaTime * SuperTurboAcceleration;
				} else {
					//Camera trigger positions for other camera modes
					TurboCameraEase = 0;
					SuperTurboCameraEase = 0;
					// Started on every normal-mode call, but it only acts on the frame turbo is
					// released.
					StartCoroutine (CameraReturn ());
					
					//Moving the Camera to the normal CameraPositon
					transform.position = Vector3.Lerp(transform.position, cameraNormalPosition.transform.position, Time.smoothDeltaTime * NormalCameraEase);
					NormalCameraEase += Time.fixedDeltaTime * NormalAcceleration;

					if(!ricochetRotation){
						CameraTilt ();

					}
				}

				// The follow modes also ease rotation toward the player's pointer at
				// rotationSpeed.
				transform.rotation = Quaternion.Lerp(transform.rotation, playerControl.pointer.rotation, rotationSpeed * Time.deltaTime);

			} else if ( firstPerson ){
				transform.position = cameraFPS.transform.position;
				transform.rotation = cameraFPS.transform.rotation;
			}

			if (shakeIntensity > 0) {
				transform.position = transform.position + Random.insideUnitSphere * shakeIntensity;
				// Each quaternion component of originRotation is offset by up to 0.2 times the
				// current intensity.
				transform.rotation = new Quaternion(originRotation.x + Random.Range(-shakeIntensity, shakeIntensity) * .2f, originRotation.y + Random.Range(-shakeIntensity, shakeIntensity) * .2f, originRotation.z + Random.Range(-shakeIntensity, shakeIntensity) * .2f, originRotation.w + Random.Range(-shakeIntensity, shakeIntensity) * .2f);
				
				shakeIntensity -= shakeDecay;
			}
		}
	}

	IEnumerator FadeOut() {
		if (screenOverlay.intensity > 0) {
			screenOverlay.intensity -= 0.5f * Time.deltaTime;
		}
		yield return new WaitForSeconds(4.0f);
	}

	/// <summary>
	/// Blocks turbo for cameraReturnRate seconds after release, giving the camera time to return.
	/// </summary>
	IEnumerator CameraReturn (){
		
		if (Input.GetButtonUp("Turbo")) {
			playerControl.canTurbo = false;
			yield return new WaitForSeconds(cameraReturnRate);
			playerControl.canTurbo = true;
		} 
		
	}
	
	IEnumerator CameraDelay(){
		yield return null;
		pressedTurbo = ( false );
	}

	/// <summary>
	/// For 0.4 s it keeps looking at the player and zeroes all eases, but only if turbo is held or
	/// super turbo is off. ricochetCamera stays true afterwards, and the follow branch runs only
	/// while both ricochet flags are false.
	/// </summary>
	IEnumerator RicochetCamera(){
		ricochetCameraEnd = true;
		ricochetCamera = true;
		float time = 0;
		float duration = 0.4f;
		
		if(Input.GetButton("Turbo")){
			while (time < duration) {
				time += Time.deltaTime;
				transform.LookAt(playerControl.transform.position);
				NormalCameraEase = 0;
				SuperTurboCameraEase = 0;
				TurboCameraEase = 0;
				yield return null;
			}
		} else if(playerControl.b_superTurbo == false){
			while (time < duration) {
				time += Time.deltaTime;
				transform.LookAt(playerControl.transform.position);
				NormalCameraEase = 0;
				SuperTurboCameraEase = 0;
				TurboCameraEase = 0;
				yield return null;
			}
		}
		
		ricochetCameraEnd = false;
	}
	
	/// <summary>
	/// Rolls at 90 degrees per second from Horizontal and pitches at 60 from Vertical, about world
	/// axes; turbo mode only rolls.
	/// </summary>
	void CameraTilt(){
		transform.Rotate(Vector3.back * Input.GetAxisRaw ("Horizontal") * Time.deltaTime * 90, Space.World);
		transform.Rotate(Vector3.left * Input.GetAxisRaw ("Vertical") * Time.deltaTime * 60, Space.World);
	}
	
	void CameraTiltTurbo(){
		transform.Rotate(Vector3.back * Input.GetAxisRaw ("Horizontal") * Time.deltaTime * 90, Space.World);
	}
	
	public void Shake(){
		originRotation = transform.rotation;
		shakeIntensity = .1f;
		shakeDecay = .003f;
	}
	
	/// <summary>
	/// Blends from the captured rotation to the pointer over duration; ricochetRotation blocks tilt
	/// meanwhile.
	/// </summary>
	IEnumerator ricochetCameraRotation (float duration){
		ricochetRotation = true;
		Quaternion fromRoation = transform.rotation;
		
		float time = 0;
		while (time < duration) {
			time += Time.deltaTime;
			transform.rotation = Quaternion.Lerp( fromRoation, playerControl.pointer.rotation, time/duration );
			yield return null;
		}

		ricochetRotation = false;
	}
	
	/// <summary>
	/// Runs the held cinematic shot, then the swoop back, in sequence.
	/// </summary>
	IEnumerator FollowPlayer(){
		yield return StartCoroutine(CinematicAnimation());
		yield return StartCoroutine(ZoomOutOfCinematic());
	}
	
	/// <summary>
	/// Holds at the cinematic marker looking at the player, with radial blur, for CinematicDuration
	/// seconds.
	/// </summary>
	IEnumerator CinematicAnimation() {
		float time = 0;

		while (time <= CinematicDuration) {
			radialBlur.blurStrength = 2.0f;
			radialBlur.blurWidth = 0.2f;
			time += Time.deltaTime;
			transform.position = cinematicPosition.transform.position;
			transform.LookAt(playerControl.transform.position);
			
			yield return null;
		}
	}

	//Camera zoom out swoop
	IEnumerator ZoomOutOfCinematic() {
		float time = 0;

		float duration = 0.4f;
		
		// Keeps the follow branch suspended during the swoop; it ends by calling
		// PlayerControl.CinematicOff.
		cinematic = true;
		
		Vector3 startPos = transform.position; 
		Quaternion startRot = transform.rotation;
		
		while (time <= duration) {
			radialBlur.blurStrength = 2.0f;
			radialBlur.blurWidth = 0.5f;
			time += Time.deltaTime;
			// The last step can push time/duration slightly past 1, which Lerp clamps, so the
			// camera ends exactly on the normal marker.
			transform.position = Vector3.Lerp (startPos, cameraNormalPosition.transform.position, time/duration );
			transform.rotation = Quaternion.Lerp (startRot, playerControl.pointer.rotation, time/duration );
			
			yield return null;
		}
		cinematic = false;
		playerControl.CinematicOff ();
	}
	
	/// <summary>
	/// Sets cinematic at once so the follow branch stops before the coroutine's first frame.
	/// </summary>
	public void Cinematic(){
		cinematic = true;
		StartCoroutine (FollowPlayer ());
	}


	//Triggered first person camera.
	public void FirstPerson(bool triggered){
		// While true, the camera copies the first-person marker each call instead of easing.
		firstPerson = triggered;
	}
	
}//End of the normal camera
