/*
 * Holds the segment prefabs that LevelGeneration looks up by name, and in Awake creates the
 * GameLogic, Blood and Pause_Menu objects the level runs on.
 */
using UnityEngine;

public class LevelRepository : MonoBehaviour 
{
	public GameObject[] Segments;

	void Awake()
	{
		//Create The Game Logic
		GameObject gameLogic =  new GameObject("GameLogic");
		gameLogic.AddComponent<GameLogic>();
		gameLogic.AddComponent<Scores>();
		
		//Create Blood
		GameObject blood = new GameObject("Blood");
		blood.AddComponent<GUITexture>();
		blood.AddComponent<BloodScript>();
		
		//Create Pause Menu
		GameObject pauseMenu = new GameObject("Pause_Menu");
		pauseMenu.AddComponent<GUITexture>();
		pauseMenu.AddComponent<PauseMenu>();
	}

	public GameObject FindLevelPrefab(string name)
	{
		GameObject prefab = null;
		
		int length = Segments.Length;
		
		for(int i = 0; i < length; i++)
		{
			// Linear search in which the first prefab with an exactly equal name wins. If nothing
			// matches, an error is logged and null is returned.
			if(Segments[i].name == name)
			{
				prefab = Segments[i];
				break;
			}
		}
		
		if(prefab)
		{
			return prefab;	
		}
		
		Debug.LogError("Cannot find level " + name);
		return null;

	}
}
