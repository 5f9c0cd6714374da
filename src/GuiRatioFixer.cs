/*
 * Rescales this object's x so content designed for 16:9 keeps its proportions. On a 4:3 screen, x
 * is multiplied by 1.78 / 1.33 = 1.33.
 */
using UnityEngine;

public class GuiRatioFixer : MonoBehaviour
{
	public float m_NativeRatio = 16.0f / 9.0f;
	
	void Start()
	{
		float ratio = (float)Screen.width / (float)Screen.height;
		Vector3 scale = transform.localScale;
		scale.x *= m_NativeRatio / ratio;
		transform.localScale = scale;
	}
}
