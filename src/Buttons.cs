using UnityEngine;

public class Buttons : MonoBehaviour
{
	// The loader menu is the nested GUITest, which the editor cannot attach on its own.
	void Start(){
		gameObject.AddComponent<GUITest>();
	}

	public class GUITest : MonoBehaviour {
		void OnGUI(){
			GUI.Box (new Rect (10, 10, 100, 90), "Loader Menu");

			if (GUI.Button (new Rect (20, 40, 80, 20), "Level 1")) {
				Application.LoadLevel(1);
			}
			if (GUI.Button (new Rect (20, 70, 80, 20), "Level 2")) {
				Application.LoadLevel(2);
			}
		}
		
	}
}
