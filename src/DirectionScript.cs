/*
 * Draws a magenta editor gizmo ray from myArrow along its forward axis, gizmosDistance units long.
 */
using UnityEngine;

public class DirectionScript : MonoBehaviour {
	
	// DIRECTION HELPER SCRIPT
	    
	public GameObject myArrow;
	public int gizmosDistance = 1000;
	
	private void OnDrawGizmos()
	
	{
        Gizmos.color = Color.magenta;
        Gizmos.DrawRay(myArrow.transform.position, myArrow.transform.TransformDirection(Vector3.forward) * gizmosDistance);
	}
}
