/*
 * Holds the material derived camera effects draw with, and turns itself off on systems without
 * image-effect support.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
[AddComponentMenu("")] // Make this not show up in the component menu since it's a base class
public class WeltarexImageEffectBase : MonoBehaviour {
	
	public Material material;
	
	protected void Start() {
		// Disable if we don't support image effects
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
	}
}
