/*
 * Runs the in-level HUD and the pause flow. It counts unpaused play time, shows the score as
 * points per second, draws turbo button prompts and timed tutorial images, and toggles pause with
 * music ducking. Start finds the rider, its PlayerControl and the Pause_Menu object by name, so
 * those must already exist. Other scripts set the tutorial flags, and each flag clears itself a
 * few seconds later.
 */
using UnityEngine;
using System.Collections;
using XInputDotNetPure;

public class GameLogic : MonoBehaviour 
{
	   public bool paused ;
	
	// Time
	   public float gameDuration;
	
	// Position
	   public GameObject playerPosition;
	   public PlayerControl playerControl;
	
	// GUI Assets
       Texture2D holdA;
	   Texture2D holdX;
	   Texture2D ObjectiveDisplay;
	   Texture2D RicochetTutDisplay;
	   Texture2D TurboTutDisplay;
	   Texture2D CloseCallTutDisplay;
	   Texture2D whiteOverlay;
	   
		
		PauseMenu pauseMenu_script;
		
		public bool b_DisplayObjective;
		
		public bool b_RicochetTut;
		
		// In Game Tutorial Prompts
		public bool b_TurboTut;
		public bool b_CloseCallTut;
		public float guiTutorialDuration = 8;
	
	private bool startFade;
	private AudioManager amanager;
	/// <summary>
	/// Becomes true once Super Turbo is triggered while the hold-X prompt is up; after that the
	/// prompt is never drawn again.
	/// </summary>
	private bool beenAlerted = false;
	
	// Initialisation Values	
	void Start()
	{
		whiteOverlay = Resources.Load("WhiteOverlay") as Texture2D;
		holdA = Resources.Load("HoldA_Reg") as Texture2D;
		holdX = Resources.Load("HoldX_Reg_PNG") as Texture2D;
		ObjectiveDisplay = Resources.Load("ObjectiveDisplay") as Texture2D;
		RicochetTutDisplay = Resources.Load("RicochetTut") as Texture2D;
		TurboTutDisplay = Resources.Load("TurboTut") as Texture2D;
		CloseCallTutDisplay = Resources.Load("Close Call Display") as Texture2D;
		
		pauseMenu_script = GameObject.Find("Pause_Menu").GetComponent<PauseMenu>();
		playerPosition = GameObject.Find("BulletRider");
		playerControl = playerPosition.GetComponent<PlayerControl>();
		
		// Places this object at the rider's starting position.
		transform.position = playerPosition.transform.position;
		
		amanager = AudioManager.Instance;
		startFade = true;
	}
	
	void Update()
	{
		// The Pause button or Escape toggles pause when released, and play time only accumulates
		// while not paused.
		if (Input.GetButtonUp("Pause") || Input.GetKeyUp(KeyCode.Escape)) 
		{PauseFunction();}
		
		// Game Activity Time
		if (paused == false)
		{gameDuration += Time.deltaTime;} 
	    
		if(startFade)
		{
			startFade = false;
			StartCoroutine(FadeIn());
		}
			
	}
	
	// Setting up the GUI with Texture 2D
	void OnGUI() 
	{
		// All rects below are in 1920x1080 design units; GuiScale stretches them to the real
		// screen.
		GuiScale.Scale();
		GUI.skin.label.fontSize = 55;
		
		// Score per second of unpaused play; for example, 12000 points over 40 s is shown as 0300.
		float scorePerSecond = playerControl.cScore.score / gameDuration;
		
		GUI.Label(new Rect(GuiScale.width * 0.5f,GuiScale.height * 0.05f,400,400), scorePerSecond.ToString("0000"));
		
		if(playerControl.turboCharge >= playerControl.superTurboDrain && !beenAlerted)
		{
			GUI.DrawTexture(new Rect(GuiScale.width * 0.35f, GuiScale.height * 0.85f, holdX.width * 0.5f, holdX.height * 0.5f),holdX);
			
			// && binds tighter than ||, so either the SuperTurbo button or the X key counts, each
			// only with canTurbo and a charge of at least 70.
			if(Input.GetButtonDown("SuperTurbo") && playerControl.canTurbo && playerControl.turboCharge >= 70 || Input.GetKeyDown(KeyCode.X) && playerControl.canTurbo && playerControl.turboCharge >= 70)
			{
				beenAlerted = true;
			}
		}
		
	     else if(playerControl.velocity.magnitude <= 75 && playerControl.turboCharge > 0 && !playerControl.b_death)
		 {
	     // The hold-A prompt shows when the rider is alive, has some charge and has a speed of at
	     // most 75, but only when the hold-X prompt is not showing.
	     GUI.DrawTexture(new Rect(GuiScale.width * 0.35f, GuiScale.height * 0.85f, holdA.width * 0.5f, holdA.height * 0.5f),holdA);
		
		 }
			 
		// Mission Objective
			 
			 if(b_DisplayObjective == true)
			 {
			 	GUI.Label(new Rect(GuiScale.width * 0.32f, GuiScale.height * 0.4f, 800,450),ObjectiveDisplay);
				// OnGUI runs several times per frame, so a new coroutine starts on every pass
				// while the flag is true. The first one to finish clears the flag, about 3 s after
				// it was set.
				StartCoroutine(DisplayObjective());
			 }
			 
			 if(b_RicochetTut == true)
			 {
			 	GUI.Label(new Rect(GuiScale.width * 0.32f, GuiScale.height * 0.4f, 800,450),RicochetTutDisplay);
				StartCoroutine(DisplayRicochetTut());
			 }
			 
			 if(b_TurboTut == true)
			 {
			 	GUI.Label(new Rect(GuiScale.width * 0.32f, GuiScale.height * 0.4f, 800,450),TurboTutDisplay);
				StartCoroutine(TurboTut());
			 }
			 
			 if(b_CloseCallTut == true)
			 {
			 	GUI.Label(new Rect(GuiScale.width * 0.32f, GuiScale.height * 0.4f, 800,450),CloseCallTutDisplay);
				StartCoroutine(CloseCallTut());
			 }
			 
	}
	
	IEnumerator DisplayObjective()
	{
		yield return new WaitForSeconds(3);
		b_DisplayObjective = false;
	}
	
	IEnumerator DisplayRicochetTut()
	{
		yield return new WaitForSeconds(4);
		b_RicochetTut = false;
	}
	
	IEnumerator TurboTut()
	{
		yield return new WaitForSeconds(3);
		b_TurboTut = false;
	}
	
	IEnumerator CloseCallTut()
	{
		yield return new WaitForSeconds(3);
		b_CloseCallTut = false;
	}
	
	public void PauseFunction()
	{
		StartCoroutine(DelayedPause());
	}
	
	IEnumerator DelayedPause()
	{
		if (paused == false)
		{
			paused = true;
			// Music ducks over 0.2 s. The 0.201 s wait lets the duck finish before the menu opens
			// on its first item.
			amanager.DuckMusicIn(8, 0.2f);
			amanager.Pause();
			yield return new WaitForSeconds(0.201f);
			if (paused == false) yield break;
		    pauseMenu_script.menu.enabled = true;
		    pauseMenu_script.currentSelection = 0;
		    pauseMenu_script.pauseMenuActive = true;
			// Stops controller rumble so it does not continue while the menu is open.
			GamePad.SetVibration(PlayerIndex.One, 0,0);
		}
		else if (paused == true)
		{
			// On resume, the rider gets 0.5 s of DeathImmunity, and the time scale is set back to
			// 1.
			playerControl.StartCoroutine("DeathImmunity",0.5f);
			paused = false;
		    pauseMenu_script.menu.enabled = false;
			Time.timeScale = 1;
			amanager.DuckMusicOut(0.2f);
			amanager.UnPause();
		}
	}
	
	
	 IEnumerator FadeIn()
	{
		float fadeValue = 1;
		
		while(fadeValue > 0)
		{
		Debug.Log (fadeValue.ToString());
		fadeValue -= Mathf.Clamp01(Time.deltaTime / 2f);
		GUI.color = new Color(0, 0, 0, fadeValue); 
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), whiteOverlay);
				
		yield return null;
		}
		startFade = false;
	}
}
