/*
 * Drives a player-controlled board down a gated course using a Unity rigidbody, and mirrors it
 * with a separate animated rider model. Start spawns the rider and caches wheels, sounds and
 * managers. Update then runs a fixed sequence each frame: start-screen hold, countdown, finish
 * wait, animation state machine, steering and jump input, speed, air and ground checks, and deck
 * sync. FallOff hands the rider to physics and to the camera, and when its fall animation ends,
 * RespawnOnTrack puts the board back at the nearest gate point. Reaching the trigger named Finish
 * scores the run with gate penalties, and LevelFinished then loads the next scene.
 */
using UnityEngine;
using System;

public class Board : MonoBehaviour
{
    /// <summary>
    /// Full speed for sound and dust: speed divided by this gives the wheel volume, so 45 units/s
    /// gives 0.5.
    /// </summary>
    private float maxSpeed = 90.0f;
    /// <summary>
    /// Steering rate in degrees per second, added to both the board's yaw and the held in-air
    /// launchOrientation.
    /// </summary>
    private float turnSpeed = 60f;
    /// <summary>
    /// Jump cooldown: a jump is accepted only while this exceeds 2.5, and accepting one resets it
    /// to 0; starting at 3 allows the first jump at once.
    /// </summary>
    private float boostTimer = 3f;

    public enum MovementState {
        Idle,
        LeanLeft,
        LeanRight,
        Jump,
        Crouch,
        Fall
    }

    /// <summary>
    /// Selects which rider animation Update plays; input, landing, FallOff and respawn all write
    /// it.
    /// </summary>
    public MovementState movementState;    

    Animation boarderAnimation;

    /// <summary>
    /// Set true whenever movementState changes, so the matching switch case crossfades its clip
    /// once and then clears the flag.
    /// </summary>
    bool stateStarted;

    /// <summary>
    /// Dust particle counts per unit of emissionScale; Update multiplies both by the scale each
    /// frame.
    /// </summary>
    private float minParticles = 10;
    private float maxParticles = 20;

    /// <summary>
    /// Consecutive speed samples; a drop of more than 15 between two frames counts as a crash.
    /// </summary>
    float currentSpeed;
    float lastSpeed;

    Vector3 lastVelocity;
    Transform boardTransform;
    Rigidbody boardBody;
    Vector3 lastPos;
    private Vector3 touchPos = Vector3.zero;


    public GameObject playerBoyPrefab;
    public GameObject playerGirlPrefab;
    public GameObject playerDummyInstance;

    BoxCollider playerBoxCollider;
    Rigidbody playerRigidbody;
  
    ParticleEmitter dustEmitter;
    float emissionScale;

    /// <summary>
    /// Set when a touch or held mouse button was read in this pass, and cleared before that input's
    /// raycast.
    /// </summary>
    bool clickOrtouch;
    bool leftButton;
    bool rightButton;
    bool boostButton;

    //Wheel Colliders
    WheelCollider backWheel;
    WheelCollider backWheelRight;
    WheelCollider frontWheel;
    WheelCollider frontWheelLeft;

    /// <summary>
    /// While true, steering, jumping and speed handling are skipped, and the rider moves on its own
    /// rigidbody.
    /// </summary>
    bool fallenOff = false;

    bool finished = false;

    /// <summary>
    /// Set by RespawnOnTrack so that the next Update only zeros velocity and speed samples before
    /// normal play resumes.
    /// </summary>
    bool justFallen = false;

    public GUIText timeText;

    float gameOverTimer = 0f;

    /// <summary>
    /// True after the first frame with all four wheels off the ground; launchOrientation holds the
    /// rotation captured then and is reapplied on every later airborne frame.
    /// </summary>
    bool leftGround = false;
    Vector3 launchOrientation;
    /// <summary>
    /// Seconds since the countdown ended; shown on screen and scored at the finish.
    /// </summary>
    float raceTimer = 0f;

    public GUIText raceTimeText;

    public GUITexture [] startNumbers = new GUITexture[3];

    /// <summary>
    /// Countdown seconds; Update shows one of startNumbers per whole second until this drops below
    /// zero.
    /// </summary>
    float startTimer = 3f;

    BoardingGateManager gateManager;

    /// <summary>
    /// Seconds spent below 1 unit/s; more than 5 forces a fall.
    /// </summary>
    float stoppedTimer = 0f;

    /// <summary>
    /// Keeps Jump from adding force more than once per jump; cleared when a new jump is accepted.
    /// </summary>
    bool forceApplied = false;

    /// <summary>
    /// Height above the board at which the shadow projector is placed each frame.
    /// </summary>
    public float shadowOffset = 25f;

    /// <summary>
    /// Seconds airborne; landing after more than 0.5 triggers the crouch and the landing sound.
    /// </summary>
    float airTimer = 0f;

    public GameObject deck;
    bool calibrate = true;

    AudioSource wheelSound;
    float wheelVolume = 0f;

    AudioSource landingSound;

    bool started = false;

    GameObject boardProjector;

    /// <summary>
    /// Holds Time.smoothDeltaTime, which every timer and turn step in Update uses.
    /// </summary>
    float deltaTime = 0;

	// Use this for initialization
	void Start () { 
        // The rider model is chosen by the stored mesh name; any name other than "Scout_F" gets
        // the boy prefab.
        if (OverController.playerMeshName == "Scout_F")
        {
            playerDummyInstance = Instantiate(playerGirlPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        }
        else
        {
            playerDummyInstance = Instantiate(playerBoyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        }

        wheelSound = gameObject.GetComponent<AudioSource>();

        // The wheel sound starts silent (wheelVolume is 0) and is set from speed once the race
        // runs.
        wheelSound.volume = wheelVolume;

        landingSound = GameObject.Find("WheelColliders").GetComponent<AudioSource>();

        boardTransform = gameObject.transform;
        boardBody = gameObject.rigidbody;

        // Lowering the centre of mass below the board makes the rigidbody less prone to rolling
        // over.
        boardBody.centerOfMass = new Vector3(0f, -1f, 0f);
        dustEmitter = gameObject.transform.Find("Dust").GetComponent<ParticleEmitter>();

        backWheel = GameObject.Find("BackleftWheelCollider").GetComponent<WheelCollider>();
        backWheelRight = GameObject.Find("BackRightWheelCollider").GetComponent<WheelCollider>();
        frontWheel = GameObject.Find("FrontRightWheelCollider").GetComponent<WheelCollider>();
        frontWheelLeft = GameObject.Find("FrontLeftWheelCollider").GetComponent<WheelCollider>();

        gateManager = GameObject.Find("GateManager").GetComponent<BoardingGateManager>();
        
        

        boarderAnimation = playerDummyInstance.GetComponent<Animation>();
        boarderAnimation.CrossFade("Idle");

        movementState = MovementState.Idle;

        Vector2 offSet = new Vector2();
        // Places the race timer near the top left: on a screen 600 pixels high, the offset is
        // (-120, 280).
        offSet.x = 0.0f - (Screen.height / 5f);
        offSet.y = (Screen.height / 2f) - 20.0f;

        raceTimeText.pixelOffset = offSet;


        playerBoxCollider = playerDummyInstance.gameObject.GetComponent<BoxCollider>();
        // The rider's collider stays off while it rides; FallOff turns it on together with a new
        // rigidbody.
        playerBoxCollider.enabled = false;

        boardProjector = GameObject.Find("BoardProjector");

        //Start with Mini Game Instructions

        myGUI.miniGameStartScreen = true;
	}

    void Update()
    {
        deltaTime = Time.smoothDeltaTime;
        
        // Before play, the board is held still and the countdown digits stay hidden until the GUI
        // reports calibration done; the flags are then cleared, the GUI component is disabled, and
        // the next frame begins the countdown.
        if (myGUI.miniGameStartScreen)
        {
            rigidbody.velocity = Vector3.zero;
            startNumbers[0].enabled = false;
            startNumbers[1].enabled = false;
            startNumbers[2].enabled = false;

            if (myGUI.calibrationDone)
            {
                myGUI.miniGameStartScreen = false;
                myGUI.calibrationDone = false;
                startNumbers[2].enabled = false;
                GameObject.Find("GameController(Clone)").GetComponent<myGUI>().enabled = false;
            }
            return;
        }
        else if (justFallen)
        {
            // This frame runs once after a respawn: zeroing velocity and both speed samples keeps
            // the reset from reading as a sudden speed drop.
            boardBody.velocity = Vector3.zero;
            justFallen = false;
            lastSpeed = 0f;
            currentSpeed = 0f;
            return;
        }

        Vector3 currentBoardOrientation = boardTransform.eulerAngles;
        // The dust scale is rebuilt each frame: 0.5 while steering, plus the speed fraction.
        emissionScale = 0;

        Vector3 shadowPosition = boardTransform.position;
        shadowPosition.y += shadowOffset;

        // The shadow projector sits shadowOffset above the board and points straight down,
        // following the board's heading.
        boardProjector.transform.position = shadowPosition;
        boardProjector.transform.eulerAngles = new Vector3(90f, boardTransform.eulerAngles.y, 0f);

        // Countdown: the board is pinned, the rider and deck are synced, and the rest of Update is
        // skipped.
        if (started == false)
        {
            startTimer -= deltaTime;

            if (startTimer < 0f)
            {
                // The digits are destroyed once the timer passes zero; setting started keeps this
                // branch from running again.
                Destroy(startNumbers[0]);
                Destroy(startNumbers[1]);
                Destroy(startNumbers[2]);
                started = true;
            }

            playerDummyInstance.transform.position = boardTransform.position;

            currentBoardOrientation = boardTransform.eulerAngles;
            // The rider faces 90 degrees off the board's yaw and keeps only yaw, so it stays
            // upright when the board tilts.
            currentBoardOrientation.y -= 90f;
            currentBoardOrientation.z = 0;
            currentBoardOrientation.x = 0;
            playerDummyInstance.transform.eulerAngles = currentBoardOrientation;

            deck.transform.position = transform.position;
            Quaternion qq = transform.rotation;
            qq.eulerAngles = new Vector3(qq.eulerAngles.x, qq.eulerAngles.y, 0f);
            deck.transform.rotation = qq;

            boardBody.velocity = Vector3.zero;

            // The shown index is floor(startTimer): at 2.4 s, startNumbers[2] shows; at 0.3 s,
            // startNumbers[0]; below zero, none.
            int countdownNumber = Mathf.FloorToInt(startTimer);
            countdownNumber ++;

            startNumbers[0].enabled = false;
            startNumbers[1].enabled = false;
            startNumbers[2].enabled = false;

            if (countdownNumber > 0)
            {
                startNumbers[countdownNumber - 1].enabled = true;
            }
            wheelSound.volume = 0;
            dustEmitter.minEmission = 0;
            dustEmitter.maxEmission = 0;

            return;
        }
        else if (finished == true)
        {
            //Handle level finish stats screen
            gameOverTimer += deltaTime;

            // After the finish trigger, the board is held and silenced; LevelFinished runs once
            // the GUI sets calibrationDone again, which OnTriggerEnter had cleared.
            rigidbody.velocity = Vector3.zero;

            wheelSound.volume = 0;
            dustEmitter.minEmission = 0;
            dustEmitter.maxEmission = 0;

            if (myGUI.calibrationDone)
            {
                LevelFinished();
            }
            return;
        }
        else
        {
            // Race time advances only in normal play, not during the countdown, the finish, or the
            // frame after a respawn.
            raceTimer += deltaTime;
            raceTimeText.text = "Race Time: " + raceTimer;
        }

        // One-shot states (Crouch, Jump, Fall) crossfade on entry and return to Idle when their
        // clip stops playing.
        switch(movementState)
        {
            case MovementState.Idle:
                boarderAnimation.CrossFade("Idle");
                break;
            case MovementState.Crouch:
                if (stateStarted == true)
                {
                    stateStarted = false;
                    boarderAnimation.CrossFade("Crouch");
                    
                }
                else
                {
                    if (!boarderAnimation.IsPlaying("Crouch"))
                    {
                        movementState = MovementState.Idle;
                    }
                }
                break;
            case MovementState.LeanLeft:
                if (stateStarted == true)
                {
                    stateStarted= false;
                    boarderAnimation.CrossFade("LeanLeft");
                }
                // The lean clips are frozen at their midpoint so the rider holds the lean pose for
                // as long as the turn lasts.
                if (boarderAnimation["LeanLeft"].normalizedTime > 0.5f)
                {
                    boarderAnimation["LeanLeft"].normalizedTime = 0.5f;
                }
                break;
            case MovementState.LeanRight:
                if (stateStarted == true)
                {
                    stateStarted = false;
                    boarderAnimation.CrossFade("LeanRight");
                }
                if (boarderAnimation["LeanRight"].normalizedTime > 0.5f)
                {
                    boarderAnimation["LeanRight"].normalizedTime = 0.5f;
                }
                break;
            case MovementState.Jump:
                if (stateStarted == true)
                {
                    stateStarted = false;
                    boarderAnimation.CrossFade("Jump");                    
                }
                else
                {
                    if (!boarderAnimation.IsPlaying("Jump"))
                    {
                        movementState = MovementState.Idle;
                    }
                }
                // Force is applied once the jump clip passes its halfway point; Jump sets
                // forceApplied, so this happens once per jump.
                if (boarderAnimation["Jump"].normalizedTime > 0.5f && forceApplied == false)
                {
                    Jump();
                }
                break;
            case MovementState.Fall:
                if (stateStarted == true)
                {
                    stateStarted = false;
                    boarderAnimation.CrossFade("Fall");
                }
                else
                {
                    // When the fall clip ends, the board respawns, and this frame's steering,
                    // physics checks and deck sync are skipped.
                    if (!boarderAnimation.IsPlaying("Fall"))
                    {
                        Debug.Log("Fall over");
                        movementState = MovementState.Idle;
                        RespawnOnTrack();
                        currentBoardOrientation = boardTransform.eulerAngles;
                        return;
                    }
                }
                
                break;

        }

        // Steering is read only while riding; if both directions are pressed, right wins because
        // it is tested first.
        if (!fallenOff)
        {
            //Pushing control for moving the player
            //kept the arrow keys for ease of use on pc
            ClickOrTouch();

            if (Input.GetAxis("Horizontal") > 0 || rightButton)
            {
                // Turning also rotates launchOrientation, so the board still turns in the air,
                // where that value overrides the rotation.
                currentBoardOrientation.y += turnSpeed * deltaTime;
                launchOrientation.y += turnSpeed * deltaTime;
                emissionScale = 0.5f;
                if (movementState != MovementState.LeanRight)
                {
                    movementState = MovementState.LeanRight;
                    stateStarted = true;
                }
            }
            else if (Input.GetAxis("Horizontal") < 0 || leftButton)
            {
                currentBoardOrientation.y -= turnSpeed * deltaTime;
                launchOrientation.y -= turnSpeed * deltaTime;
                emissionScale = 0.5f;
                if (movementState != MovementState.LeanLeft)
                {
                    movementState = MovementState.LeanLeft;
                    stateStarted = true;
                }
            }
            else
            {
                // With no steering input, Jump and Crouch keep playing, and any other state
                // returns to Idle.
                if (movementState != MovementState.Jump && movementState != MovementState.Crouch)
                {
                    movementState = MovementState.Idle;
                }
            }

            //Apply Rotation
            boardTransform.eulerAngles = currentBoardOrientation;

            // The cooldown counts up only while it is at or below 2.5; above that, space or the
            // boost button starts a jump whose force the Jump case applies later.
            if (boostTimer > 2.5f)
            {
                if (Input.GetKeyDown("space") || boostButton == true)
                {
                    boostTimer = 0f;
                    movementState = MovementState.Jump;
                    stateStarted = true;
                    forceApplied = false;
                }
            }
            else
            {
                boostTimer += deltaTime;
            }

            if (!fallenOff)
            {
                // The rider is snapped to the board each frame, with the same yaw-only offset as
                // during the countdown.
                playerDummyInstance.transform.position = boardTransform.position;

                currentBoardOrientation = boardTransform.eulerAngles;
                currentBoardOrientation.y -= 90f;
                currentBoardOrientation.z = 0f;
                currentBoardOrientation.x = 0f;
                playerDummyInstance.transform.eulerAngles = currentBoardOrientation;
            }

            lastSpeed = currentSpeed;
            currentSpeed = boardBody.velocity.magnitude;
           
            // Crash test: going from 40 to 22 units/s in one frame is a drop of 18, which calls
            // FallOff.
            if (lastSpeed - currentSpeed > 15f)
            {
                Debug.Log("Current speed = " + currentSpeed + " Last Vel  = " + lastSpeed);
                FallOff();
            }


            // Below 0.1 units/s, the steering dust is dropped.
            if (currentSpeed < 0.1f)
            {
                emissionScale = 0f;
            }

            // At 45 units/s while steering, emissionScale is 0.5 + 0.5 = 1, giving 10–20 particles
            // and a volume of 0.5.
            float normalizedWheelVolume = currentSpeed / maxSpeed;
            emissionScale += normalizedWheelVolume;
            wheelSound.volume = normalizedWheelVolume;
        }

        if (dustEmitter != null)
        {
            dustEmitter.minEmission = minParticles * emissionScale;
            dustEmitter.maxEmission = maxParticles * emissionScale;
            
            if (backWheel)
            {
                // Dust stops whenever the back-left wheel is off the ground.
                if (backWheel.isGrounded == false)
                {
                    dustEmitter.minEmission = 0;
                    dustEmitter.maxEmission = 0;
                }

                // With all four wheels off the ground, the first frame records the rotation and
                // stops any spin; later frames hold that rotation, count air time and mute the
                // wheels.
                if (backWheel.isGrounded == false && frontWheel.isGrounded == false && backWheelRight.isGrounded == false && frontWheelLeft.isGrounded == false)
                {
                    if (leftGround == false)
                    {
                        leftGround = true;
                        launchOrientation = transform.eulerAngles;
                        rigidbody.angularVelocity = Vector3.zero;
                    }
                    else
                    {
                        airTimer += deltaTime;
                        transform.eulerAngles = launchOrientation;
                        wheelSound.volume = 0f;
                    }
                }
                else
                {
                    leftGround = false;

                    // Landing after more than half a second in the air crouches and plays the
                    // landing sound at a random pitch and volume; air time then resets.
                    if (airTimer > 0.5f && fallenOff == false)
                    {
                        movementState = MovementState.Crouch;
                        stateStarted = true;
                        landingSound.pitch = UnityEngine.Random.Range(0.7f,1f);
                        landingSound.volume = UnityEngine.Random.Range(0.5f,1.0f);
                        landingSound.Play();
                    }

                    airTimer = 0f;
                }
            }

            // Any speed of 1 unit/s or more resets the stop timer; a board slower than that for
            // over 5 seconds falls off.
            if (rigidbody.velocity.magnitude < 1f)
            {
                stoppedTimer += deltaTime;

                if (stoppedTimer > 5f)
                {
                    Debug.Log("stopped timer");
                    stoppedTimer = 0f;
                    FallOff();
                }
            }
            else
            {
                stoppedTimer = 0f;
            }
        }

        RaycastHit hitInfo;
        Vector3 rayOrigin = transform.position;
        Debug.DrawRay(rayOrigin, -(transform.up * 200), Color.green);
        // Ground check straight down from the board: only colliders named "MB_collision" or
        // "BoardingGate(Clone)" count as track, and anything else, or no hit, calls FallOff. This
        // also runs while fallen, where FallOff returns early.
        if (Physics.Raycast(rayOrigin, -transform.up, out hitInfo))
        {
            if (hitInfo.collider.name == "MB_collision" || hitInfo.collider.name == "BoardingGate(Clone)")
            {
                
            }
            else
            {
                Debug.Log("not ground " + hitInfo.collider.name);
                FallOff();
            }

        }
        else
        {
            Debug.Log("ray miss");
            FallOff();
        }

        // The deck follows the board's position and rotation, with roll removed.
        deck.transform.position = transform.position;
        Quaternion q = transform.rotation;
        q.eulerAngles = new Vector3(q.eulerAngles.x, q.eulerAngles.y, 0f);
        deck.transform.rotation = q;
    }

    /// <summary>
    /// Pushes the board up by 600 and forward by 500, using AddForce's default force mode.
    /// </summary>
    void Jump()
    {
        forceApplied = true;
        boardBody.AddForce(Vector3.up * 600f);
        boardBody.AddForce(boardTransform.forward* 500f);
    }

    void FallOff()
    {
        Debug.Log("Fallen off called");
        // The fallenOff guard makes repeated calls act once, since several checks in a frame can
        // each call this.
        if (fallenOff)
            return;

        Debug.Log("Fallen off function");
        fallenOff = true;

        //Add Rigidbody to the Clone

        playerBoxCollider.enabled = true;
        // The rider gets its own rigidbody carrying the board's velocity, so it flies on while the
        // camera follows it; the Fall state later calls RespawnOnTrack.
        playerRigidbody = playerDummyInstance.AddComponent("Rigidbody") as Rigidbody;

        //Make Camera Follow the player instead of the board
        GameCamera gc = Camera.main.GetComponent<GameCamera>();
        gc.SetTarget(playerDummyInstance.transform);

        movementState = MovementState.Fall;
        stateStarted = true;
        playerRigidbody.velocity = boardBody.velocity;
        landingSound.pitch = UnityEngine.Random.Range(0.7f,1f);
        landingSound.volume = UnityEngine.Random.Range(0.5f,1.0f);
        landingSound.Play();

        // Zeroed so the next speed sample is not compared against the pre-crash speed.
        currentSpeed = 0f;
        lastSpeed = 0f;
    }

    /// <summary>
    /// Moves the board 1 unit above the gate point nearest its position, with that point's
    /// rotation, clears its motion, and returns the rider, camera and controls to riding.
    /// </summary>
    void RespawnOnTrack()
    {
        Debug.Log("Respawn called ===================== *********************");

        //Reset to Closest Waypoint
        int gateIndex = gateManager.ReturnClosestGatePos(transform.position);

        //Place just above the gate point
        Vector3 gatePosition = gateManager.gatePoints[gateIndex].transform.position;
        gatePosition.y += 1f;
        boardBody.velocity = Vector3.zero;
        boardBody.angularVelocity = Vector3.zero;
        boardBody.rotation = gateManager.gatePoints[gateIndex].transform.rotation;
        transform.position = gatePosition;
        transform.rotation = gateManager.gatePoints[gateIndex].transform.rotation;
        transform.eulerAngles = gateManager.gatePoints[gateIndex].transform.eulerAngles;

        boardTransform.eulerAngles = gateManager.gatePoints[gateIndex].transform.eulerAngles;
        boardTransform.rotation = gateManager.gatePoints[gateIndex].transform.rotation;
        // Reset so that an airborne frame right after respawn holds the gate's rotation rather
        // than the pre-fall one.
        launchOrientation = gateManager.gatePoints[gateIndex].transform.eulerAngles;

        movementState = MovementState.Idle;

        stateStarted = true;

        playerBoxCollider.enabled = false;
        // Removing the rider's rigidbody and collider lets Update place it again.
        Destroy(playerRigidbody);
        playerDummyInstance.transform.position = transform.position;
        playerDummyInstance.transform.rotation = transform.rotation;

        fallenOff = false;

        GameCamera gc = Camera.main.GetComponent<GameCamera>();
        gc.SetTarget(transform);

        currentSpeed = 0f;
        lastSpeed = 0f;

        // 5 exceeds the 2.5 cooldown threshold, so a jump is available right away.
        boostTimer = 5f;

        //Disable Physics for a bit
        justFallen = true;
    }

   

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Finish")
        {
            finished = true;

            // Each uncleared gate adds 5 seconds: 32 s with 2 of 10 gates missed scores 42 and
            // shows a 10-second penalty.
            int gatesRemaining = gateManager.noofGates - gateManager.gatesCleared;

            Debug.Log("NoofGates : " + gateManager.noofGates + " Gates Cleared : " + gateManager.gatesCleared);

            timeText.gameObject.active = true;
            timeText.text = "Congratulations! Your Time Was : " + (raceTimer + (gatesRemaining * 5)) + "\n" + (gatesRemaining * 5) + " second penalty";

            // The penalised time is saved for the current save slot and also as the last time.
            PlayerPrefs.SetFloat("boardTime" + OverController.currentSaveSlot, raceTimer + (gatesRemaining * 5));
            PlayerPrefs.SetFloat("lastTime", raceTimer + (gatesRemaining * 5));

            // Under 40 unlocks boarding and, in mini-game mode, broadcasts badge 31; under 30 in
            // mini-game mode, the badge is broadcast a second time.
            if (raceTimer + (gatesRemaining * 5) < 40f)
            {
                OverController.boardingUnlocked = 1;
                if (OverController.miniGameMode == true)
                {
                    Messenger<int>.Broadcast("badge awarded", 31);
                }
            }

            if ((raceTimer + (gatesRemaining * 5)) < 30f && OverController.miniGameMode)
            {
                Messenger<int>.Broadcast("badge awarded", 31);
            }

            // Enables the GUI for the end screen; clearing calibrationDone makes Update wait on it
            // before calling LevelFinished.
            GameObject.Find("GameController(Clone)").GetComponent<myGUI>().enabled = true;

            myGUI.miniGameEndScreen = true;
            myGUI.calibrationDone = false;
        }
    }

    //Finish the level
    void LevelFinished()
    {
        // Re-enables the GUI, announces the level change, and then loads DemoMenu, MainMenu
        // (clearing mini-game mode) or Level2_4, depending on the mode flags; the Quit button also
        // calls this.
        Debug.Log("===============Level finished in " + raceTimer + " seconds====================");

        GameObject.Find("GameController(Clone)").GetComponent<myGUI>().enabled = true;
        Messenger<String>.Broadcast("levelchanged", "BoardSpawn");
        myGUI.miniGameEndScreen = false;

        //Load Next Level
        if (OverController.DEMO_MODE)
        {
            Application.LoadLevel("DemoMenu");
        }
        else if (OverController.miniGameMode)
        {
            OverController.miniGameMode = false;
            Application.LoadLevel("MainMenu");
        }
        else
        {
            Application.LoadLevel("Level2_4");
        }
    }

    void ClickOrTouch(){
        int touchCount = Input.touchCount;

        //every finger is tested, so a steer button and boost can be held together; a finger that leaves a button lets it go
        leftButton = false;
        rightButton = false;
        boostButton = false;

        // The loop runs once even with no touches (i == 0), so the mouse is checked in that case;
        // with touches, each finger is raycast in turn.
        for (int i = 0; i < touchCount || i == 0; i++) {
            if (touchCount > 0) {
                Touch touch = Input.GetTouch(i);
                touchPos = touch.position;
                clickOrtouch = true;
            } else if (Input.GetMouseButton(0)) {
                touchPos = Input.mousePosition;
                clickOrtouch = true;
            }
            
            if (clickOrtouch) {
                clickOrtouch = false;
                Ray ray = Camera.main.ScreenPointToRay(touchPos);
                RaycastHit hit;
                int layerMask = 1 << 8;          
                // bit shift the index of the layer (8) to get a bit mask
                layerMask = ~layerMask;          
                // This would cast rays only against colliders in layer 8.
                // But instead we want to collide against everything except layer 8. The ~ operator does this, it inverts a bitmask.
                if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask)) {
                    // Only colliders tagged "Button" are read, by name; left and right exclude
                    // each other per finger, while boost and Quit are checked separately.
                    if(hit.collider.tag == "Button"){
                        
                        if(hit.collider.name == "BoardLeft"){
                            leftButton = true;
                        }else if(hit.collider.name == "BoardRight"){
                            rightButton = true;
                        }
                        if(hit.collider.name == "BoardBoost"){
                            boostButton = true;
                        }
                        if(hit.collider.name == "Quit"){
                            LevelFinished();
                        }
                    }
                }
            }
        }

    }

}
