/*
 * On any trigger entry, spawns the Breaking prefab at the BulletRider player's glass position,
 * turned 90 degrees about Y, and removes that copy 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BreakingWindow : MonoBehaviour {

	public GameObject Breaking;

	void OnTriggerEnter(Collider other) {
		PlayerControl pc = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
		GameObject temp = Instantiate(Breaking, pc.glass.transform.position, Quaternion.Euler(0, 90, 0)) as GameObject;
		StartCoroutine(DestroyGlass(temp));
	}

	IEnumerator DestroyGlass(GameObject glass) {
		yield return new WaitForSeconds(1.5F);
		if(Breaking != null)
			Destroy(glass);
	}
}
