/*
 * Drives the main menu from one endless coroutine. Strong vertical input moves the highlight
 * between entries, and releasing Turbo acts on the current entry. Highlight changes reach the
 * entries as OnSelected messages, which MenuItem handles.
 */
using UnityEngine;
using System.Collections;

public class MenuManager : MonoBehaviour
{

    public GameObject[] menuItems;
    int currentMenuItem;
    public float keyDelay = 0.25f;
    public MenuAudioPlayer menuAudioPlayer;
    // Use this for initialization

    void Start()
    {

        StartCoroutine(Menu());
    }

    IEnumerator Menu()
    {
		
        // The first entry is highlighted at start, since currentMenuItem starts at 0.
        menuItems[currentMenuItem].SendMessage("OnSelected", true);
        int lastMenuItem = currentMenuItem;

        while (true)
        {
            // Up beyond 0.9 moves toward index 0 and stops there. Only a real change notifies both
            // entries, and keyDelay then slows repeats while the stick is held.
            if (Input.GetAxisRaw("Vertical") > 0.9f)
            {
                lastMenuItem = currentMenuItem;
                currentMenuItem--;
                if (currentMenuItem < 0)
                {
                    currentMenuItem = 0;
                }
                if (lastMenuItem != currentMenuItem)
                {
                    menuItems[lastMenuItem].SendMessage("OnSelected", false);
                    menuItems[currentMenuItem].SendMessage("OnSelected", true);
                    menuAudioPlayer.PlayMenuChangeSound();
                }

                yield return new WaitForSeconds(keyDelay);

            }
            else if (Input.GetAxisRaw("Vertical") < -0.9f)
            {
                lastMenuItem = currentMenuItem;
                currentMenuItem++;
                // Down is clamped at the last entry.
                if (currentMenuItem >= menuItems.Length)
                {
                    currentMenuItem = menuItems.Length - 1;
                }
                if (lastMenuItem != currentMenuItem)
                {
                    menuItems[lastMenuItem].SendMessage("OnSelected", false);
                    menuItems[currentMenuItem].SendMessage("OnSelected", true);
                    menuAudioPlayer.PlayMenuChangeSound();
                }

                yield return new WaitForSeconds(keyDelay);
            }

			yield return null;
			// Checked only after the frame yield. Entry 0 loads the loading-screen scene, entry 3
			// quits, and any other entry does nothing here.
			if(Input.GetButtonUp("Turbo"))
			{
                menuAudioPlayer.PlayMenuSelectSound();
                if (currentMenuItem == 0)
                {
                    Application.LoadLevel("Loading Screens");
                }
				if (currentMenuItem == 3)
				{
					Application.Quit();
				}
			}
        }
    }
}
