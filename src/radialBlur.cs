/*
 * Radial blur image effect on the main camera. PlayerControl and CameraControl set its strength and
 * width; each frame they go to the material the camera image is passed through.
 */
using UnityEngine;

[AddComponentMenu ("Image Effects/Radial Blur")]
public class radialBlur : WeltarexImageEffectBase {

	public float blurStrength = 2.2f;
	public float blurWidth = 1.0f;

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetFloat ("_BlurStrength", blurStrength);
		material.SetFloat ("_BlurWidth", blurWidth);
		ImageEffects.BlitWithMaterial (material, source, destination);
	}
}
