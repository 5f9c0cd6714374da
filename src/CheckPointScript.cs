/*
 * On trigger entry, makes this the player's checkpoint, saves the current score and records the
 * positions and rotations of sibling objects named "Ring". RingsRespawn later destroys the
 * remaining rings and rebuilds them from that record, with a scale chosen from the parent's name.
 */
using UnityEngine;

public class CheckPointScript : MonoBehaviour
{
	
	public float currentScore;
	public bool  CheckpointActivated;
	public int currentRingsCollected;
	public GameObject newRing;
	
	/// <summary>
	/// At most ten rings per parent fit; an eleventh throws IndexOutOfRangeException when recorded.
	/// </summary>
	private Vector3[] ringsPositions = new Vector3[10];
	private Quaternion[] ringsRotations = new Quaternion[10];
	
	void OnTriggerEnter ()
	{
		PlayerControl player = (PlayerControl) GameObject.Find ("BulletRider").GetComponent ("PlayerControl");
		
		// Entries by a dead player change nothing.
		if (!player.b_death) 
		{
			CheckpointActivated = true;
			player.currentCheckPoint = transform;
			currentScore = player.cScore.score;
			
			// Recording restarts at slot 0 on each entry, overwriting earlier slots; slots past
			// the current count keep older values.
			int i = 0;		
			foreach(Transform child in transform.parent.transform)
			{		
				if(child.name == "Ring")
				{	
					ringsPositions[i] = child.position;
					ringsRotations[i] = child.rotation;
					i++;
				}
			}
		}
	}
	
	public void RingsRespawn()
	{
		foreach(Transform child in transform.parent.transform)
		{	
			if(child.name == "Ring")
			{
				Destroy(child.gameObject);
			}
		}
		
		for(int i = 0; i < ringsPositions.Length; i++)
		{
			// A zero vector marks an empty slot, so a ring recorded exactly at the world origin is
			// not rebuilt.
			if (ringsPositions[i].magnitude > 0) 
			{
				GameObject gameObj = Instantiate(newRing, ringsPositions[i], ringsRotations[i]) as GameObject;
				gameObj.transform.parent = transform.parent.transform;
				gameObj.name = "Ring";
				
				// Characters 7 and 8 of the parent's name choose the scale, so a parent name
				// shorter than nine characters throws ArgumentOutOfRangeException.
				if(transform.parent.name.Substring(7,2) == "A1")
				{
					gameObj.transform.localScale = new Vector3(0.00171556f, 0.00171556f, 0.00171556f);
				}
				
				if(transform.parent.name.Substring(7,2) == "B1")
				{
					gameObj.transform.localScale = new Vector3(0.00203802f, 0.00203802f, 0.00203802f);
				}
				
				if(transform.parent.name.Substring(7,2) == "C1")
				{
					gameObj.transform.localScale = new Vector3(0.00119103f, 0.00119103f, 0.00119103f);
				}
				
				if(transform.parent.name.Substring(7,2) == "Z1")
				{
					gameObj.transform.localScale = new Vector3(0.001724484f, 0.001724484f, 0.001724484f);
				}
				
				if(transform.parent.name.Substring(7,2) == "V1")
				{
					gameObj.transform.localScale = new Vector3(5.17345f, 5.17345f, 5.17345f);
				}
				if(transform.parent.name.Substring(7,2) == "V2")
				{
					gameObj.transform.localScale = new Vector3(5.173451f, 5.173451f, 5.173451f);
				}
				if(transform.parent.name.Substring(7,2) == "V3")
				{
					gameObj.transform.localScale = new Vector3(5.173451f, 5.173451f, 5.173451f);
				}
			}
		}
	}
}
