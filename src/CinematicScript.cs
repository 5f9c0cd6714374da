/*
 * Plays the intro movie while the main game scene loads in the background with activation held
 * back. The scene switches in when the movie's duration has passed or the player releases a skip
 * key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CinematicScript : MonoBehaviour {
	AsyncOperation async;
	public GUITexture MYguiTexture;
	private MovieTexture movTex;
	private void Start()
	{
		MovieTexture movTex = (MovieTexture)(MYguiTexture.texture);
		movTex.Play();
		StartCoroutine("delay",movTex.duration);
		
		// load runs up to its first yield inside StartCoroutine, so async is already set before
		// any Update can call ActivateScene.
		StartCoroutine("load");
	}
	
	private void Update()
	{
		if(Input.GetButtonUp("Pause")||Input.GetKeyUp(KeyCode.Space)||Input.GetKeyUp(KeyCode.Escape) || Input.GetButtonUp("Turbo")
			||   Input.GetKeyUp(KeyCode.Return))
		{
			ActivateScene();
		}
	}

	IEnumerator delay(float duration)
	{
		yield return new WaitForSeconds(duration);
		ActivateScene();
	}
	
	IEnumerator load()
	{
		async = Application.LoadLevelAsync("FINAL_GAME_BUILD");
		async.allowSceneActivation = false;
		yield return async;
	}
	
	void ActivateScene()
	{
		// The scene still switches only once loading has finished; calling this a second time
		// changes nothing.
		async.allowSceneActivation = true;
	}
}
