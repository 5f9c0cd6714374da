/*
 * Emits two sparks when the body collides with a Surface-tagged collider; other collisions switch
 * emission off.
 */
using UnityEngine;

public class SparkEmitter : MonoBehaviour 
{
	void OnCollisionEnter(Collision Other)
	{
		if(Other.collider.tag == "Surface")
		{
			particleSystem.enableEmission = true;
			particleSystem.Emit(2);
		}
		else
		{
			particleSystem.enableEmission = false;
		}
	}
}
