/*
 * Each frame moves this object to the player's z position while keeping its own x and y.
 */
using UnityEngine;

public class ConstraintsMovement : MonoBehaviour {

	public GameObject player;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (player.transform.position.z));
    }
}
