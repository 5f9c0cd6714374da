/*
 * Trigger handler that checks whether the entering collider carries the Player tag.
 */
using UnityEngine;

public class AudioObjectCollision : MonoBehaviour {
	void OnTriggerEnter(Collider Other) {
		if(Other.collider.tag == "Player") {
		}
	}
}
