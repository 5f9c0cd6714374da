/*
 * Maps OnGUI drawing from a 1920x1080 design space onto the real screen. At 1280x720, both axes
 * scale by 0.667.
 */
using UnityEngine;

public static class GuiScale
{
    public static float width = 1920.0f;
    public static float height = 1080.0f;
	public static void Scale()
	{
		float scaleX = Screen.width / width;
		float scaleY = Screen.height / height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(scaleX, scaleY, 1));
	}
}
