/*
 * Drives the player rider as a CharacterController that moves each frame by a forward velocity
 * along a separate pointer transform plus a sideways drift from stick input. Start reads the saved
 * difficulty, spawns one ghost per existing path file and aims the velocity along the pointer.
 * LateUpdate then applies turbo, deceleration and drift, spins the bullet model, moves the
 * controller, blur and camera through UpdateVelocity, and records the position for the path file.
 * Update compares the measured forward speed with deathSpeed and starts Death, which ends in the
 * death menu; Respawn either restores the last checkpoint or reloads the scene. Trigger handlers
 * react to obstacles, rings, direction changers and the level end, while short coroutines set
 * flags, vibration and timed bonuses that the other methods read.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using XInputDotNetPure;

/// <summary>
/// Unity adds a CharacterController wherever this component is attached; Start stores it in
/// controller, and every move and speed reading goes through it.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerControl: MonoBehaviour
{   
    public GameLogic gameLogic;
    private BulletEffects bulletEffects;
    //Speed
    public float initialSpeed = 70;
    public float maxSpeed;
    private float startMaxSpeed;
    /// <summary>
    /// Forward speed at or below this value kills the rider in Update unless deathImmunity is set;
    /// RelativeSpeed also measures against it.
    /// </summary>
    public int deathSpeed = 50;
    private float speedMemory;
    /// <summary>
    /// Forward acceleration per second used when turbo is not held. SetDeceleration sets it from
    /// the difficulty (0, -1.5 or -3), and SuperTurbo replaces it with superTurboAcceleration, so
    /// it can be positive.
    /// </summary>
    public float deceleration;
    public float turboHeal;
    public bool invertedAxis;
    public GameObject glass;
    public GameObject Pow;
    private GameObject bullet;
    /// <summary>
    /// Right-motor strength that MotorVibrator ramps up while turbo is held; it is reset to 0 when
    /// that coroutine ends.
    /// </summary>
    private float motorVibration;
    /// <summary>
    /// True while a MotorVibrator coroutine runs, so LateUpdate starts only one at a time.
    /// </summary>
    private bool vibeOn;
    // Gliding
    //left/right acceleration, max speed to the left/right, up/down acceleration
    public float leftRightAcceleration = 0.45f;
    public float upDownAcceleration = 0.6f;
    /// <summary>
    /// Scales normal, non-turbo steering by forward speed; Update sets it to 0.5, 0.6, 0.7 or 1.
    /// </summary>
    private float speedModifier = 1f;
        
    //public variables for the acceleration during TURBO
    public float turboAcceleration;
    public float turboLeftRightAcceleration;
    public float turboUpDownAcceleration;
    
    /// <summary>
    /// Current spin of the bullet model in degrees per second about world forward; rightward input
    /// pushes it positive, leftward negative, clamped to plus or minus bulletRotationSpeedMax.
    /// </summary>
    private float bulletRotationSpeed;
    public float bulletbullletRotationSpeed = 5f;
    //Cinematics
    public bool cinematic = false;
    public float tiltAmount;
    public float turnDuration;
    
    // Positioning
    public Vector3 velocity;
    /// <summary>
    /// Sideways and vertical motion from input, added to velocity when moving and clamped to length
    /// 60 in UpdateVelocity.
    /// </summary>
    public Vector3 drift;
    public float driftDeceleration;
    
    //Position saving
    public bool savePositionData = false;
    /// <summary>
    /// Base name for recorded path files; Start appends the first unused index, after which it
    /// holds the full name this run records under.
    /// </summary>
    public string positionDataName = "Player_Path";
    public int startPositionIndex = 0;
    
    //Ghost
    public GameObject ghost;
    
    //For Ripple effect
    public Transform ripplePosition;
    public GameObject ripple;
    
    //For Turbo vibrations. How fast does the effect go to max and what is the max
    public float VibrationIncreaseRateDuringTurbo = 2.0f;
    private float maximumVibration = 0.6f;
    
    //Camera
    public CameraControl cameraControl;
    
    //Blur
    private radialBlur radialBlur;
    //Pointer
    public Transform pointer;
    
    /// <summary>
    /// Set once death is detected; it blocks input, obstacle effects and a second death until
    /// Respawn clears it.
    /// </summary>
    public bool b_death = false;
    
    public bool b_ringCollected = false;
    public Transform currentCheckPoint;
    public CharacterController controller;
    /// <summary>
    /// True for turboDelay seconds after a strong or solid hit taken while turbo is held; while
    /// set, LateUpdate keeps canTurbo false.
    /// </summary>
    private bool bTurboDelay = false;
    public float turboDelay;
    
    //Super Turbo Deceleration
    public float bulletAcceleration = 40f;
    public float bulletRotationSpeedMax = 400f;
    /// <summary>
    /// Idle spin targets the negation of this, so with -200 the bullet settles at +200 deg/s after
    /// rightward input and -200 after leftward.
    /// </summary>
    public float bulletRotationSpeedDefault = -200f;
    public float bulletRotationAccel = 360f;
    
    public bool b_superTurbo = false;

    //BloodScript
    private BloodScript bloodScript;
    
    //Turbo And Bullet Rotation
    private float turboRotation = 700f;
    
    //TurboCharge
    public float weakSpeedBoost = 10f;
    public float bonusTime = 3f;
    public float bonusMaxSpeed = 10f;
    
    /// <summary>
    /// Direction of the last horizontal input, true for right; it picks the sign of the idle bullet
    /// spin.
    /// </summary>
    private bool walkingForward = true;
    
    public GameObject riderHitBox;
    /// <summary>
    /// While true, low speed cannot kill; DeathImmunity sets it briefly at start and respawn, and
    /// SuperTurbo holds it for its duration.
    /// </summary>
    public bool deathImmunity = true;
    
    //Turbo Bar
    public float turboCharge = 100f;
    public bool canTurbo = true;
    public float turboDrain = 10f;
    
    //Objects for death animation
    private GameObject RiderDoll;
    private GameObject BulletDoll;
    
    //Splat effect
    public GameObject RiderSplat;
    
    //For the raycasts
    private RaycastHit Hit;
    private Ray Raycast;
    // scores
    public Scores cScore;
    public int ringsCollected;
    public int numberCloseCalls;
    public float timeInTurbo;
    
    //Super Turbo
    public float superTurboAcceleration = 20f;
    public float superTurboMaxSpeed = 30f;
    public float superTurboDuration = 5f;
    public float superTurboDrain = 70f;
    
    //Grind
    public float grindBonus = 2f;
    private CheckPointScript checkPointScript;
    public ParticleSystem sparks;
    
    //Ducking Stun Animation
    private Animations animationStun;
    
    // Difficulty factors
    public float weakImpact;
    public float strongImpact;
    public float solidImpact;
    /// <summary>
    /// One row per difficulty level, indexed by the saved difficulty: x is the speed gain from a
    /// weak obstacle, and y and z the speed loss from strong and solid ones, each as a fraction of
    /// velocity. On level 1 a strong hit at 150 leaves 150 - 150 * 0.20 = 120.
    /// </summary>
    private Vector3[] difficulty = {
        new Vector3(0.01f, 0.05f, 0.08f),
        new Vector3(0.01f, 0.20f, 0.40f),
        new Vector3(0.01f, 0.33f, 0.50f),
    };
    
    /// <summary>
    /// True for one frame after SetDirection changes the travel direction.
    /// </summary>
    public bool b_HitRicochet = false;
    /// <summary>
    /// True for 0.5 s after any obstacle trigger; while set, further obstacle hits change no speed.
    /// </summary>
    public bool b_HitObstical = false;
    
    public float blurStrengthModifier = 0.09f;
    public float blurWidthModifier = 0.001f;
    
    //----
    private AudioManager audioManager;
    private int curDifficulty;
    
    //------
    private GameObject Rider;
    private GameObject Bullet;
    private Transform RiderHead;
    private GameObject riderSplatCopy;
    private bool isVictory;
    
    //------
    public bool isVibrating = false;
    /// <summary>
    /// Count of TurboWeakBonus coroutines currently running.
    /// </summary>
    private float ammountOfBonuses = 0f;
	
	//playerControl awake enter the functions
    void Awake()
    {
        // The dolls are found before being deactivated because GameObject.Find returns only active
        // objects; Death and Respawn later toggle them through these stored references.
        RiderDoll = GameObject.Find("RiderDoll");
        RiderDoll.SetActive(false);
        BulletDoll = GameObject.Find("BulletDoll");
        BulletDoll.SetActive(false);
        // bullet and Bullet are looked up by the same name; LateUpdate spins the first, while
        // Death and Respawn hide and show the second.
        bullet = GameObject.Find("Bullet");
		Rider = GameObject.Find("Player");
		Bullet = GameObject.Find("Bullet");
		RiderHead = GameObject.Find("HeadTransform").GetComponent<Transform>();
    }
 	//Start function which calls stuff once
    void Start ()
    {
        audioManager = AudioManager.Instance;
        
        // PlayerPrefs returns 0 when no difficulty was saved; the value must be read here, before
        // the impact lookups and SetDeceleration use it.
        curDifficulty = PlayerPrefs.GetInt("difficulty");
        
        weakImpact = difficulty[curDifficulty].x;
        strongImpact = difficulty[curDifficulty].y;
        solidImpact = difficulty[curDifficulty].z;
        
        SetDeceleration();
        // Baseline that SuperTurbo restores maxSpeed to, taken before any bonus can raise it.
        startMaxSpeed = maxSpeed;
        
        //References
        bulletEffects = GameObject.Find("BulletRider").GetComponent<BulletEffects>();
        
        //Main camera and blur
        cameraControl = GameObject.Find("Main Camera").GetComponent<CameraControl>();
        
        radialBlur = GameObject.Find("Main Camera").GetComponent<radialBlur>();
        
        animationStun = GameObject.Find("Player").GetComponent<Animations>();
        
        gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        
        cScore = GameObject.Find("GameLogic").GetComponent<Scores> ();
        
        bloodScript = GameObject.Find("Blood").GetComponent<BloodScript>();
        
        // controller.velocity is zero until the first Move, so without this half second Update
        // would see a forward speed of 0 and kill the rider at spawn.
        StartCoroutine(DeathImmunity(0.5f));
        
        //CC
        controller = GetComponent<CharacterController >();
        
        bulletRotationSpeed = -bulletRotationSpeedDefault;
        
        // Respawn treats a checkpoint at GameLogic's position as no checkpoint reached and reloads
        // the scene instead.
        currentCheckPoint = gameLogic.transform;
        //Creating player pointer
        GameObject pointerObject = new GameObject("PlayerPointer");
        pointer = pointerObject.transform;
        pointer.rotation = transform.rotation;

        //Ad ghost if files exists
        string positionDataPath;
        // Each existing file gets a ghost replaying it; with Player_Path0 and Player_Path1 on
        // disk, two ghosts are created and the loop stops at index 2.
        while (File.Exists(PositionManager.getFormatedFileLocation(positionDataPath = positionDataName + startPositionIndex.ToString())))
        {
            //Create ghost
            GameObject ghostObject = Instantiate(ghost, Vector3.zero, Quaternion.identity) as GameObject;
            Casper casperComponent = ghostObject.GetComponent<Casper>();
            if (casperComponent)
            {
                casperComponent.positionDataName = positionDataPath;
            }
            startPositionIndex++;
        }
        // positionDataPath is assigned in the loop condition, so it ends as the first name with no
        // file, and this run records under that name.
        positionDataName = positionDataPath;

        // With duration 0 the Turn loop never runs, so this call only waits 0.1 s.
        StartCoroutine(Turn(0));
        // Restores normal time in case the scene loaded while time was frozen.
        if (Time.timeScale == 0.0f)
        {
            Time.timeScale = 1.0f;
        }
        
        if (gameLogic.paused)
        {
            gameLogic.PauseFunction();
        }
        
        
        // The pointer was created above with the rider's spawn rotation, so the first velocity
        // points the way the rider faces.
        velocity = (pointer.forward).normalized * initialSpeed;
        UpdateVelocity();
        
        // Ger metoden från PauseMenu.cs
        GameObject pauseMenu = GameObject.Find ("Pause_Menu");
        PauseMenu pM = pauseMenu.GetComponent<PauseMenu>();
        // Anropar en av dess metoder
        pM.VolumeAndSensitivitySettings();
    }
    
    /// <summary>
    /// Maps the difficulty to the normal-flight forward acceleration; a difficulty outside 0 to 2
    /// leaves deceleration unchanged. SuperTurbo and Respawn call it again to undo the super turbo
    /// value.
    /// </summary>
    void SetDeceleration()
    {
        switch (curDifficulty)
        {
            case 0:
                deceleration = 0f;
                break;
            case 1:
                deceleration = -1.5f;
                break;
            case 2:
                deceleration = -3f;
                break;
        }
    }
    
    //Check for death
    void Update ()
    {

        // Death is judged by the measured forward speed rather than velocity, so being blocked
        // against geometry kills even while velocity is large.
        float forwardSpeed = ForwardVelocity;
        
        if (forwardSpeed <= deathSpeed && !deathImmunity && !b_death && !gameLogic.paused)
        {
            StartCoroutine("Vibration");
            // b_death is set before Death starts so later frames cannot start it again.
            b_death = true;
            
            StartCoroutine("Death");
        }

        // Lower speeds steer more weakly; at a forward speed of 75 the second branch gives 0.6, so
        // normal steering drops to 60 percent.
        if (forwardSpeed < 60)
        {
            speedModifier = 0.5f;
        }
        else if (forwardSpeed < 80)
        {
            speedModifier = 0.6f;
        }
        else if (forwardSpeed < 100)
        {
            speedModifier = 0.7f;
        }
        else
        {
            speedModifier = 1f;
        }
    }

    // Public properties
    
	// Longitudinal speed
    public float ForwardVelocity
    {
        get
        {
            // Projects the controller's actual last-move velocity onto the intended direction, so
            // drift and collisions count only along the travel line; a zero velocity normalizes to
            // zero and gives 0.
            return Vector3.Dot(controller.velocity, velocity.normalized);
        }
    }

    /// <summary>
    /// Runs after Update each frame: recomputes canTurbo, turns input into velocity and drift,
    /// spins the bullet, moves through UpdateVelocity and records one path sample.
    /// </summary>
    void LateUpdate()
    {
        //Makes sure turboCharge doesnt increase or decrease abnormally
        if (turboCharge > 100)
        {
            turboCharge = 100;
        }
        else if (turboCharge < 0)
        {
            turboCharge = 0;
        }
        //Makes sure the player cant Turbo when ducking and that is not true at the same time.
        if (turboCharge > 0 && !bTurboDelay && !animationStun.b_dazed)
        {
            canTurbo = true;
        }
        else if (turboCharge <= 0 || bTurboDelay || animationStun.b_dazed)
        {
            canTurbo = false;
        }

        if (!cinematic)
        {
            BoundryForce boundryForce = GetComponentInChildren<BoundryForce>();
            // The boundary force is updated before this frame's input is applied.
            boundryForce.UpdateAfterPlayer();
            
            if (!gameLogic.paused && !b_death)
            {
                if ((Input.GetButton("Turbo") && canTurbo && !b_superTurbo && !b_death && !bTurboDelay) || (Input.GetKey(KeyCode.Space) && canTurbo && !b_superTurbo && !b_death && !bTurboDelay))
                {
                    //Adds modifyer to turbo charge
                    turboCharge -= turboDrain * Time.deltaTime;
                    
                    velocity += (pointer.forward).normalized * turboAcceleration * Time.deltaTime;
                    // Turbo uses its own steering strengths and ignores speedModifier.
                    drift += (pointer.right).normalized * turboLeftRightAcceleration * Input.GetAxisRaw("Horizontal");
                    
                    //invertedAxis flips the up/down input
                    if (invertedAxis)
                    {
                        drift += (pointer.up).normalized * turboUpDownAcceleration * -(Input.GetAxisRaw("Vertical"));
                    }
                    
                    else
                    {
                        drift += (pointer.up).normalized * turboUpDownAcceleration * Input.GetAxisRaw("Vertical");
                    }
                    
                    // disable hitbox for rider when in turbo
                    riderHitBox.collider.enabled = false;
                    
                    //if TURBO is held, remove motor vibration, if not add motor vibration.
                    if (!vibeOn)
                    {
                        StartCoroutine(MotorVibrator());
                        
                    }
                    
                }
                //no turbo
                else
                {
                    //sets the hitbox to active when not using turbo
                    riderHitBox.collider.enabled = true;
                    
                    // Normally zero or negative and so slowing the rider; during super turbo it is
                    // positive and speeds him up here, since b_superTurbo keeps the turbo branch
                    // from running.
                    velocity += (pointer.forward).normalized * deceleration * Time.deltaTime;
                    drift += (pointer.right).normalized * leftRightAcceleration * speedModifier * Input.GetAxisRaw("Horizontal");
                    
                    if (invertedAxis)
                    {
                        drift += (pointer.up).normalized * upDownAcceleration * speedModifier * -(Input.GetAxisRaw("Vertical"));
                    }
                    
                    else
                    {
                        drift += (pointer.up).normalized * upDownAcceleration * speedModifier * (Input.GetAxisRaw("Vertical"));
                    }
                    
                    // Super turbo needs at least 70 charge, the amount SuperTurbo removes at once.
                    if ((Input.GetButtonDown("SuperTurbo") && canTurbo && turboCharge >= 70f) || (Input.GetKeyDown(KeyCode.X) && canTurbo && turboCharge >= 70f) || (Input.GetKeyDown(KeyCode.LeftShift) && canTurbo && turboCharge >= 70f))
                    {
                        StartCoroutine("SuperTurbo");
                    }
                }
                
                if (Input.GetAxisRaw("Vertical") == 0 && Input.GetAxisRaw("Horizontal") == 0)
                {
                    // Without stick input drift decays by the fraction driftDeceleration *
                    // deltaTime each frame; with 2 and a 0.02 s frame it shrinks by 4 percent.
                    drift = drift - drift * driftDeceleration * Time.deltaTime;
                }
                
                // Subtracting a negated vector adds it, so each held direction pushes drift
                // further toward the raw input side by driftDeceleration per second, regardless of
                // invertedAxis.
                if (Input.GetAxisRaw("Horizontal") > 0.1)
                {
                    drift -= -(pointer.right).normalized * driftDeceleration * Time.deltaTime;
                }
                
                else if (Input.GetAxisRaw("Horizontal") < -0.1)
                {
                    drift -= (pointer.right).normalized * driftDeceleration * Time.deltaTime;
                }
                
                if (Input.GetAxisRaw("Vertical") < -0.1)
                {
                    drift -= (pointer.up).normalized * driftDeceleration * Time.deltaTime;
                }
                
                else if (Input.GetAxisRaw("Vertical") > 0.1)
                {
                    drift -= -(pointer.up).normalized * driftDeceleration * Time.deltaTime;
                }
            }
        }
        
        //plays the ripple effect
        if ((Input.GetButtonDown("Turbo") && canTurbo && !b_superTurbo && !b_death && !bTurboDelay) || (Input.GetKeyDown(KeyCode.Space) && canTurbo && !b_superTurbo && !b_death && !bTurboDelay))
        {
            StartCoroutine(RippleEffect());
        }
        
        //This is only here to save HORIZONTAL
        if((Input.GetButton("Turbo") && canTurbo && !b_superTurbo && !b_death && !bTurboDelay) || (Input.GetKey(KeyCode.Space) && canTurbo && !b_superTurbo && !b_death && !bTurboDelay))
        {   
            // While turbo is held the bullet spins at the fixed turboRotation instead of the
            // steering-driven speed.
            bullet.transform.Rotate(Vector3.forward, turboRotation  * Time.deltaTime, Space.World);
        }
        
        else if (Input.GetAxisRaw("Horizontal") == 0)
        {
            if (walkingForward)
            {
                // At usual frame rates 360 * deltaTime exceeds 1, which Mathf.Lerp clamps, so the
                // spin lands on its idle target within one frame.
                bulletRotationSpeed = Mathf.Lerp(bulletRotationSpeed, -bulletRotationSpeedDefault, bulletRotationAccel * Time.deltaTime);
                bullet.transform.Rotate(Vector3.forward, bulletRotationSpeed * Time.deltaTime, Space.World);    
            }
            
            else if (!walkingForward)
            {
                bulletRotationSpeed = Mathf.Lerp(bulletRotationSpeed, bulletRotationSpeedDefault, bulletRotationAccel * Time.deltaTime);
                bullet.transform.Rotate(Vector3.forward, bulletRotationSpeed * Time.deltaTime, Space.World); 
            }
            
        }
        
        else
        {
            // Horizontal input accelerates the spin by bulletRotationAccel times the input per
            // second; full right over a 0.02 s frame adds 7.2 deg/s before the clamp.
            bulletRotationSpeed = bulletRotationSpeed - (bulletRotationAccel * -Input.GetAxisRaw("Horizontal")) * Time.deltaTime;
            bulletRotationSpeed = Mathf.Clamp(bulletRotationSpeed, -bulletRotationSpeedMax, bulletRotationSpeedMax);
            bullet.transform.Rotate(Vector3.forward * bulletRotationSpeed * Time.deltaTime, Space.World);
            if (Input.GetAxisRaw("Horizontal") > 0)
            {
                walkingForward = true;
            }
            
            else if (Input.GetAxisRaw("Horizontal") < 0)
            {
                walkingForward = false;
            }
        }
        
        // Movement happens once per frame here, after all velocity and drift changes.
        UpdateVelocity();
        //Adds information to the posistiondata files
        PositionManager.getInstance(positionDataName).list.Add(new PositionInformation(transform.position, pointer.rotation));
    }

    // Respawn
    public void Respawn()
    {
        GamePad.SetVibration(PlayerIndex.One,0,0);
        
        StartCoroutine(DeathImmunity(0.5f));
        // Stops the Death sequence if it is still running, so its later death menu and pause
        // cannot fire after respawning.
        StopCoroutine("Death");
        
        b_death = false;
        
        if(RiderSplat != null)
        {
            Destroy(riderSplatCopy);
        }
        
        if (bulletEffects.wallCrackCopy != null)
        {
            Destroy(bulletEffects.wallCrackCopy);
        }
        
        //If no checkpoint has been reached, reload the level so everything gets reset
        if (currentCheckPoint.transform.position == gameLogic.transform.position)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        
        else
        {
            // Every JallevexMover in the scene is stopped before the rider is put back.
            JallevexMover[] allJallevexMovers = FindObjectsOfType(typeof (JallevexMover)) as JallevexMover[];
                        
            foreach (JallevexMover jallevexMover in allJallevexMovers)
            {
                jallevexMover.StopMovers();
            }
            
            GameObject bloodsplat = GameObject.Find("BloodSplatter");
        
            if (bloodsplat != null)
            {
                ParticleSystem bloodSplatSystem = GameObject.Find("BloodSplatter").GetComponent<ParticleSystem>();
            
                if (bloodSplatSystem != null)
                {   
                    bloodSplatSystem.Stop();
                    bloodSplatSystem.Clear();
                
                }
            }

            if (gameLogic.paused)
            {
                gameLogic.PauseFunction();
            }
            
            canTurbo = true;
            RiderDoll.SetActive(false);
            BulletDoll.SetActive(false);
            
            Rider.SetActive(true);
			Bullet.SetActive(true);
			Bullet.renderer.enabled = true;
            animationStun.b_dazed = false;
            
            cameraControl.screenOverlay.intensity = 2.2f;
            
            checkPointScript = currentCheckPoint.GetComponent<CheckPointScript>();
            
            // Score returns to the checkpoint's saved score, and the rings gathered since the
            // checkpoint are taken off the count before the checkpoint respawns them.
            cScore.score = checkPointScript.currentScore;
            ringsCollected = ringsCollected - checkPointScript.currentRingsCollected;
            checkPointScript.currentRingsCollected = 0;
            checkPointScript.RingsRespawn();
            
            
            //Set Position and rotation
            //this sets the rider position to the location of the checkpoint he last touched
            transform.position = currentCheckPoint.transform.position;
            
            // SetDirection also restarts the Turn coroutine, so the rider model swings toward the
            // checkpoint's rotation over turnDuration.
            SetDirection(currentCheckPoint.transform.rotation);

            //Resets the speed to the initial speed
            velocity = (pointer.forward).normalized * initialSpeed;
            
            // Respawning refills turbo to half and costs 2000 points on top of the restored
            // checkpoint score.
            turboCharge = 50f;
            cScore.score -= 2000;
            
            // Restores the difficulty deceleration in case death came during super turbo.
            SetDeceleration();
        }
    }    
    //When the gameis paused it turns off the Vibrations, so the controller is shakeing while in the pause menu
    private void OnApplicationPause()
    {
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
    }
    
    //When the game is quit this saves the position data
    private void OnApplicationQuit()
    {
        if (savePositionData)
        {
            PositionManager.getInstance(positionDataName).save();
        }
        
        GamePad.SetVibration(PlayerIndex.One,0,0);
    }

    // Trigger entering. Both slow down and turn you around
    void OnTriggerEnter(Collider other)
    {
       // Each tag is handled once on entry; tags not listed here are ignored.
       string triggerTag = other.tag;
       switch (triggerTag)
		{
			case "DirectionChanger":
            
				GameObject dirObject = other.GetComponent<DirectionScript>().myArrow;           
				SetDirection(dirObject.transform.rotation);
            
				drift = Vector3.zero;
				// The speed is kept but redirected along the new pointer, and drift is cleared so
				// no old sideways motion carries over.
				velocity = (pointer.forward).normalized * velocity.magnitude;
				UpdateVelocity();
            
				StartCoroutine(Vibration());
            
				RicochetAudioHandler rah = other.GetComponent<RicochetAudioHandler>();
					if(rah != null)
					{
						rah.PlayRicochet();
					}
            
				break;
        
			case "LevelEnd":
            
				LevelEnd();
            
				break;
            
			case "Strong":
            
				// Strong obstacles cut speed by strongImpact only outside the 0.5 s hit window and
				// while alive.
				if (!b_HitObstical && !b_death)
				{
					velocity -= velocity * strongImpact;
                
					cameraControl.Shake();
                
					bloodScript.StartCoroutine("FadeGraphic");
                
					StartCoroutine("Vibration");
					// Hitting while turbo is held also stuns the rider and locks turbo for
					// turboDelay seconds.
					if ((Input.GetButton("Turbo") || Input.GetKey(KeyCode.Space)))
					{
						animationStun.StartCoroutine("StunAnimation");
						StartCoroutine(TurboDelay());    
					}
				}
				
				// The hit window restarts on every strong, weak or solid trigger, including ones
				// that changed no speed.
				StartCoroutine(HitObstical());
				break;
        
			//only shows on turbo
			case "Weak":
            
				if (!b_superTurbo && !b_HitObstical && !b_death)
				{
					// Weak obstacles add speed instead of removing it; at 150 and weakImpact 0.01,
					// velocity becomes 151.5.
					velocity += velocity * weakImpact;
					StartCoroutine("Vibration");
                
					if ((Input.GetButton("Turbo") || Input.GetKey(KeyCode.Space) ))
					{
						// Turbo held on a weak hit starts a timed bonus; overlapping bonuses
						// stack.
						StartCoroutine(TurboWeakBonus(bonusTime));
					}
				}
            
				StartCoroutine(HitObstical());  
				break;
        
			case "Solid":
            
				// Solid obstacles work like strong ones with the larger solidImpact, but have no
				// effect during super turbo.
				if (!b_superTurbo && !b_HitObstical && !b_death)
				{
					velocity -= velocity * solidImpact;
                
					cameraControl.Shake();
                
					bloodScript.StartCoroutine("FadeGraphic");
                
					StartCoroutine("Vibration");
                
					if ((Input.GetButton("Turbo") || Input.GetKey(KeyCode.Space)))
					{
						animationStun.StartCoroutine("StunAnimation");
						StartCoroutine(TurboDelay());
					}
				}
            
				StartCoroutine(HitObstical());              
				break;
        
			case "Ring":
            
				StopCoroutine("RingCollected");
				
				audioManager.PlayRingSound();
				
				// b_ringCollected is true for 0.5 s after the ring.
				StartCoroutine(RingCollected());
            
				break;
        
			case "CinematicObject":
                
				GamePad.SetVibration(PlayerIndex.One, 0, 0);
				// Setting cinematic stops LateUpdate from applying input and boundary forces until
				// CinematicOff is called.
				cinematic = true;
				cameraControl.Cinematic();
            
				break;
                
            case "First_Person":
                cameraControl.FirstPerson(true);
                break;
		}
    }
    
    //Ricochet camera tag
    void OnTriggerStay(Collider other)
    {
        // The camera coroutine is started again on every physics step spent inside the trigger;
        // leaving it clears ricochetCamera in OnTriggerExit.
        string triggerTag = other.tag;
       switch (triggerTag)
        {
            case "RicochetCamera":
                cameraControl.StartCoroutine("RicochetCamera");
                break;  
        }
    }
    
    //Exits the ricochet camera
    void OnTriggerExit(Collider other)
    {
        string triggerTag = other.tag;
        switch(triggerTag)
        {
            case "RicochetCamera":
                cameraControl.ricochetCamera = false;
                break;
            
            case "First_Person":
                cameraControl.FirstPerson(false);
                break;
        }     
    }
    // Triggered at the end of the level/at the end vortex
    private void LevelEnd()
    {
        // isVictory lets the ending sequence start only once, even if the level end trigger is
        // entered again.
        if (!isVictory)
        {
            isVictory = true;
            StopCoroutine("Vibration");
            GamePad.SetVibration(PlayerIndex.One, 0, 0);
            StartCoroutine(EndGame());
        }
    }
    
    //Saves all the score data, such as ringscollected, CloseCall and so on. 
    private void FinalTouches()
    {
        if (savePositionData)
        {
            PositionManager.getInstance(positionDataName).save();
        }
        
        //Sets score
        PlayerPrefs.SetInt("ringsCollected", ringsCollected);
        PlayerPrefs.SetInt("CloseCSalls", numberCloseCalls);
        PlayerPrefs.SetFloat("FinalSpeed", ForwardVelocity);
        PlayerPrefs.SetFloat("GameDuration", gameLogic.gameDuration);
        
        // Worked example: score 5000, 10 rings (1000), 5 close calls (50) and speed 120 (1200)
        // make 7250; over 60 s that is about 120.8, and on difficulty 1 it is multiplied by 1.5 to
        // about 181.25.
        int ringScore = ringsCollected * 100;
        int closeCallScore = numberCloseCalls * 10;
        float speedScore = ForwardVelocity * 10;
        
        //Score multipliers
        Scores score = GameObject.Find("GameLogic").GetComponent<Scores>();
        float finalScore = (score.score + ringScore + closeCallScore + speedScore) / gameLogic.gameDuration;
        finalScore = (curDifficulty + 0.5f) * finalScore;      
        
        PlayerPrefs.SetFloat("Score", finalScore);
        score.NewScore(finalScore);
        
        Application.LoadLevel("Ending");
    }
    
    private void OnControllerColliderHit(ControllerColliderHit hit) {
        // After these two lines drift is the surface normal scaled to 5, so a collision replaces
        // any sideways drift with a small push away from the surface.
        drift = Vector3.Reflect(drift, hit.normal.normalized);
        drift = hit.normal.normalized * 5f;
    }

    // relative speed >0 when going faster than deathspeed
    public float RelativeSpeed()
    {
        // Speed above deathSpeed as a fraction of it, floored at zero; with deathSpeed 50, a
        // forward speed of 75 gives 0.5 and 40 gives 0.
        return Mathf.Max(0, ForwardVelocity/deathSpeed - 1);
    }

    void SetDirection(Quaternion direction)
    {
        // set new direction start turn
        pointer.rotation = direction;

        // Travel direction changes at once through the pointer; the rider model and camera follow
        // over turnDuration.
        StartCoroutine(HitRicochet());
        
        StopCoroutine("Turn");
        // Turn is started by name so the StopCoroutine above can cancel a previous turn still in
        // progress.
        StartCoroutine("Turn", turnDuration);
        
        cameraControl.StartCoroutine("ricochetCameraRotation", turnDuration);
    }
    
    // Disable cinematic
    public void CinematicOff()
    {
        cinematic = false;
    }
    
    // Set velocity
    void SetVelocity(Vector3 newVelocity)
    {
        velocity = newVelocity;
        UpdateVelocity();
    }
    
    // update velocity
    private void UpdateVelocity()
    {
        // Drift is limited to 60 and velocity to maxSpeed before moving, so bonuses or super turbo
        // never push past the current cap.
        drift = Vector3.ClampMagnitude(drift, 60f);
        velocity = Vector3.ClampMagnitude(velocity, maxSpeed);
        if (!gameLogic.paused)
        {
			// While paused nothing moves, but blur and camera are still refreshed.
			controller.Move((velocity + drift) * Time.deltaTime);
        }
			
		//blur effect
		this.radialBlur.blurStrength = (controller.velocity.magnitude * blurStrengthModifier) * Time.fixedDeltaTime;
		this.radialBlur.blurWidth = (controller.velocity.magnitude * blurWidthModifier) * Time.fixedDeltaTime;
        
        //Updates the camera
        cameraControl.UpdateAfterPlayer();
    }
    
    //Delay for Ringsounds
    private IEnumerator RingCollected()
    {
        b_ringCollected = true;
        
        yield return new WaitForSeconds(0.5f);
        
        b_ringCollected = false;
    }
    
    // Death, dies so harsh
    private IEnumerator Death()
    {
        audioManager.PlayDeathImpact();
        
        b_death = true;
        canTurbo = false;
        
        // Layer mask for hit checks
        int surfaceMask = 1 << LayerMask.NameToLayer ("Surface");
        int obstacleMask = 1 << LayerMask.NameToLayer ("Obstacle");
        
        Vector3 riderSplatPos = Bullet.transform.position;
        Quaternion riderSplatRot = transform.rotation;
        
        // A surface hit within 3 units ahead of the head is checked first, then an obstacle hit;
        // either places a splat and hides the rider, otherwise both ragdolls replace him.
        if (Physics.Raycast(RiderHead.position, transform.forward, out Hit, 3.0f, surfaceMask))
        {
            riderSplatCopy = Instantiate(RiderSplat, riderSplatPos, riderSplatRot) as GameObject;
            Bullet.SetActive(false);
			Rider.SetActive(false);
        }
        
        else if (Physics.Raycast(RiderHead.position, transform.forward, out Hit, 3.0f, obstacleMask))
        {
            riderSplatCopy = Instantiate(RiderSplat, Rider.transform.position, Rider.transform.rotation) as GameObject;
            Bullet.SetActive(false);
			Rider.SetActive(false);
        }
        
        else
        {
            BulletDoll.SetActive(true);
            Bullet.SetActive(false);
            RiderDoll.SetActive(true);
            
            Rider.SetActive(false);
            
        }
        
        BulletDoll.transform.Rotate(Vector3.right * Time.deltaTime, Space.World);
        
        // The audio reset steps take 4 + 4 * 0.05 + 0.8 = 5 s in total before the death menu
        // appears.
        yield return new WaitForSeconds(4);
        audioManager.AbortDucking();
        audioManager.AbortFastWind();
        
        yield return new WaitForSeconds(0.05f);
        audioManager.MusicPlayer.AbortDucking();
                        
        yield return new WaitForSeconds(0.05f);
        audioManager.ResetMusicVolume();
        audioManager.ResetFastWind();
        audioManager.MusicPlayer.AbortFades();
        
        yield return new WaitForSeconds(0.05f);
        audioManager.MusicPlayer.ResetVolumes();
        
        yield return new WaitForSeconds(0.05f);
        
        yield return new WaitForSeconds(0.8f);
        
        Debug.Log("Callind Death screen");   
        GameObject.Find("Pause_Menu").GetComponent<PauseMenu>().deathMenuActive = true;
        // PauseFunction pauses the game with the death menu flag already set.
        gameLogic.PauseFunction();
    }
    
    //Super Turbo
    private IEnumerator SuperTurbo()
    {
        StartCoroutine("SuperRippleEffect");
        
        audioManager.PlaySuperTurbo ();
        bulletEffects.EnterSuperTurbo();
        // Strong and solid hits stop costing speed and low speed cannot kill for
        // superTurboDuration; the difficulty values are restored afterward.
        strongImpact = 0;
        solidImpact = 0;
        deathImmunity = true;
        b_superTurbo = true;
        
        // LateUpdate recomputes canTurbo each frame, so it is b_superTurbo that blocks normal
        // turbo during this time.
        canTurbo = false;
        maxSpeed = superTurboMaxSpeed;
        // A positive value here makes the normal-flight branch of LateUpdate accelerate the rider.
        deceleration = superTurboAcceleration;
        
        // The charge drops in one step; 85 becomes 15.
        turboCharge -= superTurboDrain;
        
        yield return new WaitForSeconds(superTurboDuration);
        
        bulletEffects.ExitSuperTurbo();
        
        strongImpact = difficulty[curDifficulty].y;
        solidImpact = difficulty[curDifficulty].z;
        deathImmunity = false;
        b_superTurbo = false;
        canTurbo = true;
        
        maxSpeed = startMaxSpeed;
        SetDeceleration();
    }
    
    private IEnumerator RippleEffect()
    {
        GameObject ripplePlane = Instantiate(ripple, ripplePosition.position, ripplePosition.rotation) as GameObject;
        ripplePlane.transform.parent = transform;
        float duration = 0.4f;
        float time = 0;
        
        // The ripple grows from zero to scale 24 over 0.4 s and is then destroyed;
        // SuperRippleEffect below does the same over 1 s.
        while (time < duration)
        {
            time += Time.deltaTime;
            ripplePlane.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3 (24f, 24f, 24f), time / duration);
            yield return null;
        }
        
        Destroy(ripplePlane);
    }
   
  
    private IEnumerator SuperRippleEffect()
    {
        GameObject ripplePlane = Instantiate(ripple, ripplePosition.position, ripplePosition.rotation) as GameObject;
        ripplePlane.transform.parent = transform;
        float duration = 1f;
        float time = 0;
        
        while (time < duration)
        {
            time += Time.deltaTime;
            ripplePlane.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3 (24f, 24f, 24f), time / duration);
            yield return null;
        }
        
        Destroy(ripplePlane);
    }

    // hit the ricochet ring bool to disable the line calls
    private IEnumerator HitRicochet()
    {
        b_HitRicochet = true;
        
        // Yielding 0 waits one frame, so the flag is visible to other scripts for exactly that
        // frame.
        yield return 0;
        
        b_HitRicochet = false;
    }
    
    private IEnumerator HitObstical()
    {
        b_HitObstical = true;
        
        yield return new WaitForSeconds(0.5f);
        
        b_HitObstical = false;
    }
    
    //Turbo charge for picking up weak obsticals
    private IEnumerator TurboWeakBonus(float duration)
    {
        float time = 0f;
        // maxSpeed and spin rise for the bonus duration and drop back by the same amounts, so two
        // overlapping bonuses add 20 to maxSpeed and 1600 to the spin until each ends.
        maxSpeed += bonusMaxSpeed;
        turboRotation += 800;
        ammountOfBonuses++;
        while(time < duration)
        {
            time += Time.deltaTime;
            // The forward boost is per second, so over the default 3 s bonus it adds about 30 to
            // velocity before the maxSpeed clamp.
            velocity += pointer.forward.normalized * weakSpeedBoost * Time.deltaTime;
            yield return 0;
        }
        turboRotation -= 800f;
        maxSpeed -= bonusMaxSpeed;
        ammountOfBonuses--;
        
    }

    public IEnumerator TurboDelay()
    {
        bTurboDelay = true;
        yield return new WaitForSeconds(turboDelay);
        bTurboDelay = false;
    }
    
    //Turns rider
    private IEnumerator Turn(float duration)
    {
        // The turn starts after 0.1 s and then interpolates from the rotation held at that moment.
        yield return new WaitForSeconds(0.1f);
        Quaternion fromRoation = transform.rotation;
        float time = 0;
        while (time < duration)
        {
            time += Time.deltaTime;
            // pointer.rotation is read each frame, so a direction change during the turn retargets
            // it.
            transform.rotation = Quaternion.Lerp(fromRoation, pointer.rotation, time / duration);
            yield return null;
        }
    }
    
    //Some functions for vibration.
    public IEnumerator Vibration ()
    {
        GamePad.SetVibration(PlayerIndex.One, 1f, 1f);
        yield return new WaitForSeconds(0.5f);
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
    }
    
    public IEnumerator grindVibration()
    {
        isVibrating = true;
        // A light right-motor pulse that lasts one frame; isVibrating is true for just that frame.
        GamePad.SetVibration(PlayerIndex.One, 0, 0.2f);
        yield return null;
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
        isVibrating = false;
    }
    
    private IEnumerator MotorVibrator()
    {
        vibeOn = true;
        // Strength rises at VibrationIncreaseRateDuringTurbo per second up to 0.6, reaching the
        // maximum after 0.3 s at the default rate of 2, and stops once turbo is released or
        // blocked.
        while ((Input.GetButton("Turbo") && canTurbo && !b_superTurbo && !b_death) || (Input.GetKey(KeyCode.Space) && canTurbo && !b_superTurbo && !b_death))
        {
            //stops the vibration from going above the max
            motorVibration += Time.deltaTime * VibrationIncreaseRateDuringTurbo;
            motorVibration = Mathf.Clamp(motorVibration, 0, maximumVibration);
            
            //sets the vibration in the joystick
            GamePad.SetVibration(PlayerIndex.One, 0, motorVibration);
            yield return null;
        }
        
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
        
        motorVibration = 0;
        vibeOn = false;
    }
    
    private IEnumerator DeathImmunity (float immunityTime)
    {
        deathImmunity = true;
        float time = 0f;
        
        // The loop exits once more than immunityTime has passed, counted in frame time.
        while (time <= immunityTime)
        {
            time += Time.deltaTime;
                        
            yield return null;
        }
        
        deathImmunity = false;
    }
    
    private IEnumerator EndGame ()
    {
        audioManager.DuckMusicIn (6f, 0.1f);
        audioManager.PlayHeadshot ();
        
        GameObject powPlane = Instantiate(Pow, transform.position, Pow.transform.rotation) as GameObject;
        Vector3 scaledPowPlane = new Vector3(10.0f,10.0f,10.0f);
        
        // The Pow plane is scaled toward 10 in steps every 0.53 s, and the loop stops once its x
        // or z scale reaches 8, after which the scores are saved and the ending scene loads.
        while (powPlane.transform.localScale.x < 8 && powPlane.transform.localScale.z < 8)
        {
            iTween.ScaleTo(powPlane,scaledPowPlane,0.5f * Time.deltaTime);
            yield return new WaitForSeconds(0.53f);
        }
        
        FinalTouches();
    }
}
