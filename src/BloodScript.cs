/*
 * Drives a full-screen hit overlay. Awake loads the HitEffectNormal texture into the object's
 * GUITexture and hides it. FadeGraphic shows it, fades it up to 0.3 within 0.1 s, then fades it to
 * zero over 1 s and hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BloodScript : MonoBehaviour {
	private GUITexture blood;

	// from awake
	void Awake () {
		blood = GetComponent<GUITexture> ();
		blood.texture = Resources.Load ("HitEffectNormal") as Texture;
		blood.enabled = false;
	}

	IEnumerator FadeGraphic() {
		blood.enabled = true;
		transform.position = Vector3.zero;
		transform.localScale = Vector3.zero;
		blood.pixelInset = new Rect (0, 0, Screen.width, Screen.height);
		iTween.FadeTo (gameObject, 0.3f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		iTween.FadeTo (gameObject, 0, 1f);
		yield return new WaitForSeconds(1f);
		blood.enabled = false;
	}
}
