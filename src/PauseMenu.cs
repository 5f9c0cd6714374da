using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	public GUITexture menu;
	public int currentSelection;
	public bool pauseMenuActive;
	public bool deathMenuActive;

	public void VolumeAndSensitivitySettings()
	{
	}
}
