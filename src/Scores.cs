/*
 * Accumulates the current run's score each frame from speed and bonuses, and keeps a best-scores
 * table of at most rememberAtMost entries, saved as score_name lines in a text file. Start loads
 * the table and, outside the menu level, finds the player components; when they are absent Update
 * adds nothing. Quitting replaces placeholder names before a final save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Scores : MonoBehaviour 
{	
	private PlayerControl playerControl;
	private CloseCalls closeCalls;
	
	public float score = 0;
	
	private float pps = 0;
	public int scoreFontSize = 75;
	
	public int rememberAtMost = 18;
	public float pointsPerSecond = 20;
	public float closeCallBonus = 500;
	public float topSpeedBonus = 3000;
	
	//scores filename stuff
	private string bestScoresFileName = "BulletRide_Data/savedtimes.txt";
	public List<ScoreItem> bestScores = new List<ScoreItem>();
	
	private int counter;
	
	
	void Start () 
	{
		LoadScores();
		
		// If BulletRider is missing, GetComponent is called on null and throws; the empty catch
		// leaves both references null.
		try
		{
			if(Application.loadedLevelName != "AnimatedMenuV2")
			{
				playerControl = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
				closeCalls = GameObject.Find("BulletRider").GetComponent<CloseCalls>();
			}
		}
		catch
		{

		}

	}

	public void NewScore(float newScore)
	{
		// add new ScoreItem
		bestScores.Add(new ScoreItem(newScore));
				
		// sort list (by score)
		bestScores.Sort(new ScoreItemOrder());
		
		// .Sort sorts list in ascending order, we want it in descending
		bestScores.Reverse();
		
		// remove extra scores
		while (bestScores.Count > rememberAtMost)
		{
			// After the reverse the lowest scores sit at the end, so 19 entries with
			// rememberAtMost 18 lose only the 19th.
			bestScores.RemoveAt(bestScores.Count-1);
		}
		
		SaveScores();
	}
	
	public void OnApplicationQuit()
	{
		for(int i = 0; i < bestScores.Count; i++)
		{
			if(bestScores[i].name == ScoreItem.INSERT_NAME_INDICATOR)
			{
				bestScores[i].name = "nd";
			}
		}
		SaveScores();
	}
	
	public void LoadScores()
	{
		// clear best scores
		bestScores.Clear();
		
		
		// make sure file exists
		if(File.Exists(bestScoresFileName))
		{
			string[] lines = File.ReadAllLines(bestScoresFileName);
			
			foreach (string line in lines)
			{
				// Splitting into at most two parts keeps any underscore inside the name; a line
				// with no underscore throws at split[1].
				string[] split = line.Split(new char[]{'_'}, 2);
				
				ScoreItem item = new ScoreItem(float.Parse(split[0]), split[1]);
				bestScores.Add(item);
			}
		}		
	}
	
	public void SaveScores()
	{
		string[] lines = new string[bestScores.Count];
		
		for(int i = 0; i < bestScores.Count; i++)
		{
			lines[i] = bestScores[i].score.ToString()+"_"+bestScores[i].name;
		}
		
		File.WriteAllLines(bestScoresFileName, lines);
		
	}
	
	public void ShowBestScores()
	{
		Rect scorerect = new Rect(100, 100, 100, 600);
		
		GUILayout.BeginArea(scorerect);
		for(int i = 0; i < bestScores.Count; i++)
		{
			GUILayout.Label((i+1) + ") " + bestScores[i].ToString());
		}
		GUILayout.EndArea();
	}

	void Update () 
	{
		if(playerControl)
		{
			// Points per second scale with speed: at speed 100 and pointsPerSecond 20, the score
			// grows by 2000 per second.
			pps = pointsPerSecond * playerControl.velocity.magnitude;
			score = score + pps * Time.deltaTime;
			
			if(closeCalls.b_closeCall)
			{
				// This bonus is added whole on every frame b_closeCall is set, not scaled by frame
				// time.
				score = score + closeCallBonus;
			}
			
			else if(playerControl.velocity.magnitude >= 110)
			{
				score = score + topSpeedBonus * Time.deltaTime;
			}
		}
		
	}
	
	public float[] getBestTimes()
	{
		float[] bestTimes = new float[bestScores.Count];
		
		for(int i = 0; i < bestScores.Count; i++)
		{
			bestTimes[i] = bestScores[i].score;
		}
		return bestTimes;
	}
	
	public string[] getBestNames()
	{
		string[] names = new string[bestScores.Count];
		
		for(int i = 0; i < bestScores.Count; i++)
		{
			names[i] = bestScores[i].name;
		}
		return names;
	}
}
