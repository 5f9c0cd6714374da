/*
 * Forces fullscreen and moves this object along the iTween path named by Path at linear ease over
 * speed seconds. Update keeps it facing Targets[CurrentTarget], wrapping the index, and Space
 * reloads the level.
 */
using UnityEngine;

public class CameraTrailer : MonoBehaviour {

	public CinematicPaths Path;
	
	public Transform[] Targets;
	public int CurrentTarget;

	public int speed;
	
	void Start () {

		Screen.fullScreen = true;

		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(Path.ToString()), "EaseType", "linear", "time", speed));
	}
	
	void Update () {

		if (CurrentTarget >= Targets.Length) 
			CurrentTarget = 0;
		else if ( CurrentTarget < 0)
         	CurrentTarget = Targets.Length - 1;

		gameObject.transform.LookAt(Targets[CurrentTarget].position);

		if (Input.GetKey (KeyCode.Space)) {
				Application.LoadLevel(Application.loadedLevel);
		}
	}
}
