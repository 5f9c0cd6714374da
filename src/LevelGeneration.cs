/*
 * Builds the track ahead when the player enters this segment's trigger. It instantiates the named
 * next segment at the Exit marker and shifts it by the offset between the new prefab's Exit and
 * Entrance markers. The prefab is looked up by name in LevelRepository. Once the new segment's
 * checkpoint activates, this segment is removed, and audio switches to the vent mix when this
 * segment qualifies.
 */
using UnityEngine;

public class LevelGeneration : MonoBehaviour 
{

public ExitLevel Exit;
public LevelTypes connector;
public LevelNumbers numerator;
private AudioManager manager;

	private LevelRepository levelRepository ;
	private CheckPointScript checkPoint;

	private bool entranceActive= false;

	void Start () 
	{
		levelRepository = GameObject.Find("BulletRider").GetComponent<LevelRepository>();
		manager = AudioManager.Instance;
	}


// Sets a block to appear on collider contact
	void OnTriggerEnter(Collider other)
	{
			if(other.CompareTag("Player"))
			{
			// The name comes from the two enum values; for example, connector A and numerator 3
			// give SegmentA3. It must match a prefab name in Segments exactly.
			string segmentName = "Segment" +connector.ToString() + ((int)numerator).ToString();

				GameObject newLevelPrefab = Instantiate(levelRepository.FindLevelPrefab(segmentName),
				        										Exit.transform.position, 
				        										Exit.transform.rotation ) as GameObject;

				Transform entranceTransform = newLevelPrefab.transform.Find("Entrance");
				Transform exitTransform = newLevelPrefab.transform.Find ("Exit");

				checkPoint = newLevelPrefab.transform.Find ("Checkpoint").GetComponent<CheckPointScript>();

				// align exit of new prefab to entrance of this prefab								
				newLevelPrefab.transform.position += exitTransform.position - entranceTransform.position;

				// Set only after checkPoint is assigned, so Update never reads it while it is
				// still null.
				entranceActive = true;
				SwitchAudio();

			}
	}

	void Update()
	{
	
		// Destruction_Delay on Exit destroys this segment 3 s after the new segment's checkpoint
		// activates.
		if(entranceActive && checkPoint.CheckpointActivated)
		{
			Exit.StartCoroutine("Destruction_Delay");
		}
	}
	
	void SwitchAudio()
	{
		// Same eighth-character name test as in ExitLevel, which switches back out of the vent
		// mix.
		if(transform.parent.gameObject.ToString()[7] == 'V')
		{
			manager.SwitchToVent();
		}
	}
}
