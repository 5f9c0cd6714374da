/*
 * Shows two full-screen splash images for 3 seconds each, then loads the animated menu scene.
 */
using UnityEngine;
using System.Collections;

public class Logos_script : MonoBehaviour
{
    private GUITexture Splash_Screen;

    public Texture2D BulletRide_Logo_Copyright;

    public Texture2D BeltaRia;


    private void Start()
    {
        Splash_Screen = GetComponent<GUITexture>();
        StartCoroutine(NextScreen());
    }

    private IEnumerator NextScreen()
    {
		Splash_Screen.texture = BulletRide_Logo_Copyright;
		// Zero position and scale make the GUITexture draw only by its pixel inset, which here
		// covers the whole screen from the bottom-left corner.
		transform.position = Vector3.zero;
		transform.localScale = Vector3.zero;
        Splash_Screen.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        yield return new WaitForSeconds(3);

		Splash_Screen.texture = BeltaRia;
		transform.position = Vector3.zero;
		transform.localScale = Vector3.zero;
        Splash_Screen.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        yield return new WaitForSeconds(3);
        Application.LoadLevel("AnimatedMenuV4");
    }
}
