/*
 * Stand-ins for the standard image effects the scripts use: ScreenOverlay (a renderer part, kept
 * as its intensity setting) and ImageEffects.BlitWithMaterial (records the blit on its target).
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScreenOverlay : MonoBehaviour
{
	public float intensity = 1.0f;
}

public class ImageEffects
{
	public static void BlitWithMaterial(Material material, RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}
}
