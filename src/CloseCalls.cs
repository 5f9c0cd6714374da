/*
 * Detects near misses with obstacles and turns them into turbo charge, sound and light. Each frame
 * Update casts four short rays from the rider to its right, left, up and down, but only on the
 * Obstacle layer. A hit on a Strong or Solid obstacle adds closeCallBonus to the shared
 * PlayerControl's turboCharge and flashes the turbo halo. The per-direction flags then decide when
 * a whoosh plays: once when a close call starts, and again only after every direction is clear.
 */
using UnityEngine;
using System.Collections;


public class CloseCalls : MonoBehaviour {
	
	//Raycast Variables
	private RaycastHit Hit;
	private Ray Raycast;
	/// <summary>
	/// Length of each probe ray in world units; an obstacle farther away than this is not a close
	/// call.
	/// </summary>
	public float closeCallDistance = 2;
	
	//Movement Variables
	private PlayerControl playerControl;
	public float closeCallBonus = 1;
	/// <summary>
	/// While true, Update skips all four ray checks, and the direction flags keep their last
	/// values.
	/// </summary>
	public bool b_closeCall;

	/// <summary>
	/// One flag per probe direction along the rider's own axes: right, left, up and down. Any flag
	/// that is set makes IsCloseCall true.
	/// </summary>
	public bool b_CCR;
	public bool b_CCL;
	public bool b_CCT;
	public bool b_CCB;


// Sound	
	private bool		b_inCloseCall;
	private AudioManager 	manager;
	/// <summary>
	/// The three stems of one whoosh, each played on its own source at the same time.
	/// </summary>
	private AudioSource[]	WhooshStems;

		private Light TurboHalo;
		
	
	// Use this for initialization
	void Start () 
	{
		playerControl = GameObject.Find("BulletRider").GetComponent<PlayerControl>();

		// Sound
		manager = AudioManager.Instance;
		// Three non-looping sources are added to this object so each stem has its own source.
		WhooshStems = new AudioSource[3];
		int i;
		for(i = 0; i < 3; i++)
		{
			AudioSource current = gameObject.AddComponent<AudioSource>();
			current.playOnAwake = false;
			current.loop = false;
			WhooshStems[i] = current;
		}

		TurboHalo = GameObject.Find("TurboHalo").GetComponent<Light>();
		TurboHalo.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	 {
				// Close Call Raycasts
				if (!playerControl.b_HitObstical && b_closeCall == false && playerControl.b_superTurbo == false && playerControl.b_death == false) 
				{
					// Bit mask with only the Obstacle layer set; for example, layer 9 gives 1 << 9
					// = 512, so the rays ignore every other layer.
					int Mask = (1 << LayerMask.NameToLayer("Obstacle"));
				
					
					// gets the reverse right side of the player.
					if(Physics.Raycast(transform.position,transform.right, out Hit, closeCallDistance, Mask))
					{
							// Only hits tagged Strong or Solid add the bonus, count the close call
							// and set b_CCR.
							if(Hit.collider.gameObject.CompareTag("Strong"))
							{
								playerControl.turboCharge+= closeCallBonus;
								   StartCoroutine(ChargeGauge(30f));
								
								
								playerControl. numberCloseCalls +=1;
								b_CCR = true;
								
							}
							else if(Hit.collider.gameObject.CompareTag("Solid"))
							{
									playerControl.turboCharge+= closeCallBonus;
									StartCoroutine(ChargeGauge(30f));
								
									playerControl. numberCloseCalls +=1;
									b_CCR = true;
								
							}
							else
							{
								b_CCR = false;
							}
							
					}
					else
					{
						b_CCR = false;
					}
					
						// gets the left side of the player.
					if(Physics.Raycast(transform.position,-transform.right, out Hit, closeCallDistance, Mask))
					{
							if(Hit.collider.gameObject.CompareTag("Strong"))
							{
								playerControl.turboCharge+= closeCallBonus;
								 StartCoroutine(ChargeGauge(30f));
								
								playerControl. numberCloseCalls +=1;
								b_CCL = true;
							}
							else if(Hit.collider.gameObject.CompareTag("Solid"))
							{
								playerControl.turboCharge+= closeCallBonus;
								StartCoroutine(ChargeGauge(30f));
								
								playerControl. numberCloseCalls +=1;
								b_CCL = true;
							}
							else
							{
								b_CCL = false;
							}
								
					}
					else
					{
						b_CCL = false;
					}
					
					
					// gets the forward of the player.
					
					if(Physics.Raycast(transform.position,transform.up, out Hit, closeCallDistance, Mask))
					{
						if(Hit.collider.gameObject.CompareTag("Strong"))
						{
								playerControl.turboCharge+= closeCallBonus;
								StartCoroutine(ChargeGauge(30f));
								
								playerControl. numberCloseCalls +=1;
								b_CCT = true;
						}
						else if(Hit.collider.gameObject.CompareTag("Solid"))
						{
								playerControl.turboCharge+= closeCallBonus;
								StartCoroutine(ChargeGauge(30f));
								
								playerControl. numberCloseCalls +=1;
								b_CCT = true;
						}
						else
						{
							b_CCT = false;
						}
						
					}
					else
					{
						b_CCT = false;
					}
					
							// gets the bottom of the player.
					if(Physics.Raycast(transform.position,-transform.up, out Hit, closeCallDistance, Mask))
					{
						// The bottom flag is set for any hit on the Obstacle layer, before the tag
						// is checked.
						b_CCB = true;
								if(Hit.collider.gameObject.CompareTag("Strong"))
								{
								playerControl.turboCharge+= closeCallBonus;
									   StartCoroutine(ChargeGauge(30f));
								
								
								
								}
								if(Hit.collider.gameObject.CompareTag("Solid"))
								{
								playerControl.turboCharge+= closeCallBonus;
									   StartCoroutine(ChargeGauge(30f));
								
								
								}
							playerControl. numberCloseCalls +=1;
					}
					else
					{
						b_CCB = false;
					}

		}

		// Plays a whoosh only on the frame a close call begins, and only if no stem from the
		// previous whoosh is still sounding. b_inCloseCall stays set until all four flags clear,
		// so one long pass gives a single whoosh.
		if(IsCloseCall() &&	!b_inCloseCall && !WhooshPlaying())
		{
			PlayWhoosh();
			b_inCloseCall = true;
		}
		else if(b_inCloseCall && !IsCloseCall())
		{
			b_inCloseCall = false;
		}
			
	}
	
	bool WhooshPlaying()
	{
		bool result = false;
		for(int i = 0; i < 3; i++)
		{
			result = result || WhooshStems[i].isPlaying; 
		}
		return result;
	}

	void PlayWhoosh()
	{
		AudioClip[] clips;
		float Level = 1;
		float pitchShift = 1;
		float length = 0;
		
		float buzz = 0.1f;
		//Random pitch shift for close calls
		pitchShift = Random.Range(0.95f, 1.25f);
		
		// Fills clips with the stems and Level with their target loudness; the loops below read
		// clips[0] to clips[2].
		manager.GetWhooshStems(out clips, out Level);
		
		for(int i = 0; i < 3; i++)
		{
			length = Mathf.Max(length, clips[i].length);
		}
		
		// A higher pitch shortens playback, so the longest stem's time is divided by the shift. A
		// 2 s stem at 1.25 lasts 1.6 s, and buzz becomes 0.08 s.
		length = length / pitchShift;
		buzz = buzz / pitchShift;
		
		// Music ducking is timed to this whoosh, using buzz, the remaining length and an end just
		// past the whoosh.
		manager.DuckMusic(4, buzz, length - buzz, length + 0.001f);
		
		for(int i = 0; i < 3; i++)
		{
			WhooshStems[i].clip = clips[i];
			// Dividing by the square root of three keeps the power of the three stems together
			// close to Level.
			WhooshStems[i].volume = Level / Mathf.Sqrt(3);
			WhooshStems[i].pitch = pitchShift;
			AudioUtils.RandomiseVolume(WhooshStems[i], 3f);
			WhooshStems[i].Play();
			manager.AddActiveSource(WhooshStems[i]);
		}
	}

	bool IsCloseCall()
	{
		return (b_CCB || b_CCT || b_CCR || b_CCL);
	}

// Turbo Halo behaviour
	
   IEnumerator ChargeGauge(float haloSpeed)
	{
		// The halo starts at range 70 and shrinks by haloSpeed per second until it reaches 10,
		// then turns off. At 30 per second this takes 2 seconds. A close call while it shrinks
		// only sets the running halo back to 70.
		if(TurboHalo.enabled) { TurboHalo.range =70; yield break; }
		TurboHalo.enabled = true;
		TurboHalo.range =70;
		while(TurboHalo.range >10)
		{
		TurboHalo.range -= haloSpeed * Time.deltaTime;

		yield return null;		
		}
		TurboHalo.enabled = false;
	}
		
}
