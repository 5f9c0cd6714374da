/*
 * On any trigger entry, plays the blood particles, starts the movers on GunGuy and SMG and
 * destroys EnemyBullet, all looked up once in Start.
 */
using UnityEngine;

public class BloodSplatter : MonoBehaviour {
	public ParticleSystem BloodSplater;
	JallevexMover enemyMove;
	JallevexMover gunMove;
	GameObject bullet;
	// Use this for initialization
	void Start () {
		enemyMove = GameObject.Find("GunGuy").GetComponent<JallevexMover>();
		gunMove = GameObject.Find("SMG").GetComponent<JallevexMover>();
		bullet = GameObject.Find("EnemyBullet");
	}
	
	void OnTriggerEnter() {
		BloodSplater.Play();
		enemyMove.StartMoving();
		gunMove.StartMoving();
		Destroy(bullet);
	}
}
