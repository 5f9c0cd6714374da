/*
 * Pushes the player's drift away from the play area's edges. Each call casts 50-unit rays along
 * the object's right, left, up and down axes against the Boundry layer. Each ray that hits its
 * tagged boundary adds a push and wind particles from the matching BoundryWinds system, and at 12
 * units or more from the hit point it adds a stronger push and a camera shake. boundryForceFinal
 * carries over between calls and is reported to the audio manager at the end.
 */
using UnityEngine;

public class BoundryForce : MonoBehaviour {

	public BoundryWinds boundryWinds;
	RaycastHit Hit;
	Ray rightRay;
	public PlayerControl playerControl;

	/// <summary>
	/// Base push per second, applied on a side whenever that side's tagged boundary is hit.
	/// </summary>
	float boundryForceInitial = 30f;
	/// <summary>
	/// Starts at 0 and is never reset except to 100 when all four rays hit, so it otherwise keeps
	/// growing call after call.
	/// </summary>
	float boundryForceFinal;

	float distanceDown;
	float distanceUp;
	float distanceRight;
	float distanceLeft;

	public void UpdateAfterPlayer () {
		// Mask holding only the Boundry layer's bit, so every ray here ignores colliders on other
		// layers.
		int layermask = 1 << LayerMask.NameToLayer("Boundry");

		if(Physics.Raycast(transform.position, transform.right, out Hit, 50f, layermask) &&
		   Physics.Raycast(transform.position, -transform.right, out Hit, 50f, layermask)  && 
		   Physics.Raycast(transform.position, transform.up, out Hit, 50f, layermask)  && 
		   Physics.Raycast(transform.position, -transform.up, out Hit, 50f, layermask)) {
			boundryForceFinal = 100;
		}
		else {
			// Grows by 0.2 × drift length per call: a drift of length 5 adds 1, so about 100 calls
			// lift it from 0 to 100.
			boundryForceFinal += 0.2F * playerControl.drift.magnitude;
		}

		/// LEFT ///
		if(Physics.Raycast(transform.position, transform.right, out Hit, 50f, layermask) ) {
			if (Hit.collider.gameObject.CompareTag("LeftBoundry"))
			{
				Vector3 endPos = Hit.point;
				distanceLeft = Vector3.Distance(transform.position, endPos);
				
				// Scaled by frame time: at 30 per second and a 0.02 s frame, drift gains 0.6 along
				// pointer.right.
				playerControl.drift += playerControl.pointer.right * boundryForceInitial * Time.deltaTime;
				if(!playerControl.gameLogic.paused)
					boundryWinds.windLeft.Emit(15);
				// At this range the accumulated boundryForceFinal is added on top of the base
				// push, with a shake and a 200-particle burst.
				if(distanceLeft >= 12f) {
					playerControl.drift += playerControl.pointer.right * boundryForceFinal * Time.deltaTime;
					playerControl.cameraControl.Shake();
					boundryWinds.windLeft.Emit(200);
				}
			}
			else
				boundryWinds.windLeft.Stop();
		}

		/// RIGHT ///
		if(Physics.Raycast(transform.position, -transform.right, out Hit, 50f, layermask) ) {
			if (Hit.collider.gameObject.CompareTag("RightBoundry"))
			{
				Vector3 endPos = Hit.point;
				distanceRight = Vector3.Distance(transform.position, endPos);
				
				playerControl.drift += -playerControl.pointer.right * boundryForceInitial * Time.deltaTime;
				if(!playerControl.gameLogic.paused)
					boundryWinds.windRight.Emit(15);
				if(distanceRight >= 12f) {
					playerControl.drift += -playerControl.pointer.right * boundryForceFinal * Time.deltaTime;
					playerControl.cameraControl.Shake();
					boundryWinds.windRight.Emit(200);
				}
			}
			else
				boundryWinds.windRight.Stop();
		}

		/// TOP ///
		if(Physics.Raycast(transform.position, transform.up, out Hit, 50f, layermask) ) {
			if (Hit.collider.gameObject.CompareTag("BottomBoundry"))
			{
				Vector3 endPos = Hit.point;
				distanceUp = Vector3.Distance(transform.position, endPos);
				
				playerControl.drift += playerControl.pointer.up * boundryForceInitial * Time.deltaTime;
				if(!playerControl.gameLogic.paused)
					boundryWinds.windBottom.Emit(15);
				if(distanceUp >= 12f) {
					playerControl.drift += playerControl.pointer.up * boundryForceFinal * Time.deltaTime;
					playerControl.cameraControl.Shake();
					boundryWinds.windBottom.Emit(200);
				}
			}
			else
				boundryWinds.windBottom.Stop();
		}

		/// BOTTOM ///
		if(Physics.Raycast(transform.position, -transform.up, out Hit, 50f, layermask) ) {
			if (Hit.collider.gameObject.CompareTag("TopBoundry"))
			{
				Vector3 endPos = Hit.point;
				distanceDown = Vector3.Distance(transform.position, endPos);
				
				playerControl.drift += -playerControl.pointer.up * boundryForceInitial * Time.deltaTime;
				if(!playerControl.gameLogic.paused)
					boundryWinds.windTop.Emit(15);
				if(distanceDown >= 12f) {
					playerControl.drift += -playerControl.pointer.up * boundryForceFinal * Time.deltaTime;
					playerControl.cameraControl.Shake();
					boundryWinds.windTop.Emit(200);
				}
			}
			else
				boundryWinds.windTop.Stop();
		}

		// Sent on every call, whether or not any side pushed.
		AudioManager.Instance.UpdateBoundaryForceFactor(boundryForceFinal);
	}
}
