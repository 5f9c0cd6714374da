/*
 * Passes every frame this camera renders through the inherited material before it reaches the
 * screen, also while editing.
 */
using UnityEngine;

[AddComponentMenu ("Image Effects/Image Refraction")] // You will have to create a sub-menu for it.
[ExecuteInEditMode] // Make this script run in edit mode rather than just during playtime
public class ImageRefractionEffect : WeltarexImageEffectBase {

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		ImageEffects.BlitWithMaterial (material, source, destination);
	}

}
