using UnityEngine;

public class HeadShotPlayer : MonoBehaviour {
	AudioManager audioManager;
	// Use this for initialization
	void Start () {
		audioManager = AudioManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {}

	void OnTriggerEnter(Collider Other) {
		if(Other.collider.tag == "Player") {
			audioManager.PlayHeadshot();
		}
	}
}
