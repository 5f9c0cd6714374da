/*
 * The pause and death menus. GameLogic shows menu when it pauses, and PlayerControl's Death sets
 * deathMenuActive first. While the menu is shown the game stands still, strong vertical input moves
 * the highlight between the entries, horizontal input changes the volume and sensitivity entries,
 * and releasing Turbo acts on the current entry. VolumeAndSensitivitySettings applies the stored
 * settings, at level start and after each change.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	public GUITexture menu;
	public int currentSelection;
	public bool pauseMenuActive;
	public bool deathMenuActive;
	public float settingStep = 0.1f;

	string[] entries = new string[]{"Resume", "Volume", "Sensitivity", "Main Menu"};
	float lastVertical;
	float lastHorizontal;

	// Steering accelerations as the Inspector set them, scaled by the sensitivity
	bool steeringRead;
	float leftRight, upDown, turboLeftRight, turboUpDown;

	void Awake()
	{
		menu = GetComponent<GUITexture>();
		menu.enabled = false;
	}

	void Update()
	{
		pauseMenuActive = menu.enabled;
		if(!pauseMenuActive)
		{
			return;
		}
		Time.timeScale = 0;

		// Up beyond 0.9 moves toward index 0 and stops there; each push moves one entry.
		float vertical = Input.GetAxisRaw("Vertical");
		if(vertical > 0.9f && lastVertical <= 0.9f && currentSelection > 0)
		{
			currentSelection--;
			AudioManager.Instance.PlayMenuSound(0);
		}
		else if(vertical < -0.9f && lastVertical >= -0.9f && currentSelection < entries.Length - 1)
		{
			currentSelection++;
			AudioManager.Instance.PlayMenuSound(0);
		}
		lastVertical = vertical;

		float horizontal = Input.GetAxisRaw("Horizontal");
		if(Mathf.Abs(horizontal) > 0.9f && Mathf.Abs(lastHorizontal) <= 0.9f)
		{
			float step = horizontal > 0 ? settingStep : -settingStep;
			if(currentSelection == 1)
			{
				PlayerPrefs.SetFloat("volume", Mathf.Clamp01(PlayerPrefs.GetFloat("volume", 1f) + step));
			}
			if(currentSelection == 2)
			{
				PlayerPrefs.SetFloat("sensitivity", Mathf.Clamp(PlayerPrefs.GetFloat("sensitivity", 1f) + step, settingStep, 2f));
			}
			VolumeAndSensitivitySettings();
		}
		lastHorizontal = horizontal;

		if(Input.GetButtonUp("Turbo"))
		{
			AudioManager.Instance.PlayMenuSound(1);
			if(currentSelection == 0 && deathMenuActive)
			{
				deathMenuActive = false;
				GameObject.Find("BulletRider").GetComponent<PlayerControl>().Respawn();
			}
			else if(currentSelection == 0)
			{
				GameObject.Find("GameLogic").GetComponent<GameLogic>().PauseFunction();
			}
			if(currentSelection == 3)
			{
				Time.timeScale = 1;
				Application.LoadLevel("AnimatedMenuV4");
			}
		}
	}

	void OnGUI()
	{
		if(!menu.enabled)
		{
			return;
		}
		GuiScale.Scale();
		GUI.skin.label.fontSize = 55;
		string[] values = new string[]{deathMenuActive ? " (respawn)" : "",
			" " + Mathf.RoundToInt(PlayerPrefs.GetFloat("volume", 1f) * 100) + "%",
			" " + PlayerPrefs.GetFloat("sensitivity", 1f).ToString("0.0"), ""};
		for(int i = 0; i < entries.Length; i++)
		{
			string marker = (i == currentSelection ? "> " : "  ");
			GUI.Label(new Rect(GuiScale.width * 0.4f, GuiScale.height * (0.3f + 0.1f * i), 800, 100), marker + entries[i] + values[i]);
		}
	}

	public void VolumeAndSensitivitySettings()
	{
		AudioListener.volume = PlayerPrefs.GetFloat("volume", 1f);
		float sensitivity = PlayerPrefs.GetFloat("sensitivity", 1f);

		PlayerControl rider = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
		if(!steeringRead)
		{
			leftRight = rider.leftRightAcceleration;
			upDown = rider.upDownAcceleration;
			turboLeftRight = rider.turboLeftRightAcceleration;
			turboUpDown = rider.turboUpDownAcceleration;
			steeringRead = true;
		}
		rider.leftRightAcceleration = leftRight * sensitivity;
		rider.upDownAcceleration = upDown * sensitivity;
		rider.turboLeftRightAcceleration = turboLeftRight * sensitivity;
		rider.turboUpDownAcceleration = turboUpDown * sensitivity;
	}
}
