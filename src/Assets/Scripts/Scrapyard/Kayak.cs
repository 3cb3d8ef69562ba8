/*
 * Runs a timed kayak race: physics floats the hull on water, and swipes, presses, touches or the
 * horizontal axis choose a paddling state whose animation timing decides when stroke forces land.
 * FixedUpdate handles buoyancy and the water current, Update moves through start screen,
 * countdown, race and finish phases, and LateUpdate damps roll and moves the spawned scout model
 * onto the kayak. MouseInput and TouchInput write shared swipe fields (start, end, side,
 * direction, strength, held), which PaddleInput reads only while paddleFree is set. Entering the
 * Finish trigger stores the penalised time and re-enables myGUI, and LevelFinished then loads the
 * next scene.
 */
using UnityEngine;

public class Kayak : MonoBehaviour
{
    #region Public Variables

    /// <summary>
    /// Each point casts a ray upward every physics step and gets its own lift force; Start also
    /// picks the point with the largest world z as frontPoint, where all steering forces are
    /// applied.
    /// </summary>
    public Transform[] bouyancyPoints;

    /// <summary>
    /// Sets how fast lift grows with depth: bouyancyMult = 1 - (pointY - waterY) / floatHeight, so
    /// with floatHeight 1 a point 0.5 below the surface gets 1.5.
    /// </summary>
    public float floatHeight = 1;
    /// <summary>
    /// Subtracts vertical speed from the lift multiplier: sinking at 2 with damping 0.05 adds 0.1
    /// to it, which opposes bobbing.
    /// </summary>
    public float bounceDamp = 0.05f;

    public Transform frontPoint;

    /// <summary>
    /// The last point where an upward ray hit WaterSource; splashes and the trail are placed 0.1
    /// above its y.
    /// </summary>
    public Vector3 waterLevel = new Vector3();

    #endregion

    #region Private Variables

    private Vector3 mouseSwipeStart = Vector3.zero;
    private Vector3 mouseSwipeEnd = Vector3.zero;

    private bool swiping = false;
    private bool touchSwiping = false;


    /// <summary>
    /// Set from which half of the screen the press began in, not from the direction of the drag.
    /// </summary>
    private bool swipeLeft = false;
    /// <summary>
    /// True when the release point is higher on screen than the press point; screen y grows upward.
    /// </summary>
    private bool swipeUp = false;

    private float swipeLength = 0;
    private Vector3 swipeVector = Vector3.zero;
    private bool mouseSwiped = false;
    /// <summary>
    /// Swipe length divided by screen height, so a 540 px swipe on a 1080 px screen gives 0.5; axis
    /// input sets a fixed 0.5. It scales every non-hold stroke force and has no upper bound.
    /// </summary>
    private float swipeStrengthModifier = 1;

    /// <summary>
    /// 0 when the press starts at screen centre and 1 at either edge; a start at x 240 on a 1920 px
    /// screen gives 1 - 240/960 = 0.75.
    /// </summary>
    private float swipeRotationModifier = 0;

    /// <summary>
    /// Grows while the button or touch is down; a hold needs more than 0.25 s for the mouse and
    /// more than 1 s for touch.
    /// </summary>
    private float holdTimer = 0;
    private bool mouseHeld = false;

    /// <summary>
    /// Mouse swipe speed in pixels per second, capped at maxSwipeSpeed; stroke animations play at 1
    /// + swipeSpeed / maxSwipeSpeed, from 1 to 2.
    /// </summary>
    private float swipeSpeed = 0;
    private float swipeTimer = 0;

    private bool clickOrtouch;

    private Animation kayakAnimation;

    private bool firstRun = true;

    /// <summary>
    /// Set whenever movementState changes so the next Update runs that state's entry block once.
    /// </summary>
    private bool stateStarted = false;

    /// <summary>
    /// Paddle states drive forward strokes, PaddleBack states reverse strokes, and PaddleHold
    /// states steer for as long as the press lasts.
    /// </summary>
    public enum MovementState
    {
        Idle,
        PaddleLeft,
        PaddleRight,
        PaddleBackLeft,
        PaddleBackRight,
        PaddleHoldLeft,
        PaddleHoldRight
    }
    public MovementState movementState;
    private float paddleSpeed = 110;
    private float paddleRotation = 80;
    private float holdRotation = 65;

    private bool forceApplied;

    /// <summary>
    /// Divides current speed in hold steering, so steering grows as the kayak moves faster.
    /// </summary>
    public float topSpeed = 18;

    public GameObject playerGirlPrefab;
    public GameObject playerBoyPrefab;
    public GameObject scoutInstance;

    public Vector3 scoutOffset;

    private float maxSwipeSpeed = 5000;

    public GameObject leftSplash;
    public GameObject rightSplash;

    public ParticleEmitter splashEffect;
    /// <summary>
    /// Pool of noofParticleEffects splash emitters made in Start; PaddleForces reuses the first one
    /// with no live particles.
    /// </summary>
    private ParticleEmitter[] particleArray;

    private Vector3 touchPos = Vector3.zero;

    public ParticleEmitter trailparticle;

    public int noofParticleEffects = 10;

    /// <summary>
    /// PaddleInput runs only while this is true; stroke states clear it and PaddleForces sets it
    /// again, so a new input can replace a stroke after its force has landed.
    /// </summary>
    private bool paddleFree = true;

    bool finished = false;

    private float raceTimer = 0;


    public GUIText endText;

    /// <summary>
    /// Countdown length in seconds; the race begins once it drops below zero.
    /// </summary>
    float startTimer = 3;
    bool started = false;

    public GUIText raceTimeText;

    float gameOverTimer = 0;

    private bool calibrate = true;

    private BoardingGateManager gateManager;

    FlowManager flowManager;

    /// <summary>
    /// Time.smoothDeltaTime cached at the top of Update and also read by the input methods and by
    /// hold steering.
    /// </summary>
    private float deltaTime;

    private Transform kayakTransform;

    private AudioSource paddleSound;
    public GUITexture[] startNumbers;


    #endregion

    // Use this for initialization
    void Start()
    {
        // Cleared so the start screen waits until myGUI reports a new calibration.
        myGUI.calibrationDone = false;
        paddleSound = gameObject.GetComponent<AudioSource>();
        //Pick correct prefab and instantiate
        if (OverController.playerMeshName == "Scout_F")
        {
            // Any playerMeshName other than "Scout_F" gets the boy prefab.
            scoutInstance = Instantiate(playerGirlPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        }
        else
        {
            scoutInstance = Instantiate(playerBoyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        }
        // Stroke timing and the return to Idle are read from this component's clips.
        kayakAnimation = scoutInstance.GetComponent<Animation>();
        kayakAnimation.CrossFade("Idle");

        movementState = MovementState.Idle;

        kayakTransform = transform;

        //Find front most boyancy point
        foreach (Transform point in bouyancyPoints)
        {
            // An inspector-set frontPoint is kept only when no buoyancy point lies further along
            // world z.
            if (frontPoint == null)
            {
                frontPoint = point;
            }
            else
            {
                if (frontPoint.position.z < point.position.z)
                {
                    frontPoint = point;
                }
            }
        }

        // Both managers are components on the same object named GateManager.
        gateManager = GameObject.Find("GateManager").GetComponent<BoardingGateManager>();
        flowManager = GameObject.Find("GateManager").GetComponent<FlowManager>();
        // Create the splash pool once so strokes reuse emitters instead of instantiating them.
        particleArray = new ParticleEmitter[noofParticleEffects];
        for (int i = 0; i < noofParticleEffects; i++)
        {
            particleArray[i] = Instantiate(splashEffect, Vector3.zero, Quaternion.identity) as ParticleEmitter;
        }

        // Build index 28 starts the race with no countdown and hides the race time text and the
        // three countdown images.
        if (Application.loadedLevel == 28)
        {
            started = true;
            raceTimeText.enabled = false;
            startNumbers[0].enabled= false;
            startNumbers[1].enabled = false;
            startNumbers[2].enabled = false;
        }

        // Update keeps the kayak still and returns early until calibration clears this flag.
        myGUI.miniGameStartScreen = true;

    }

    void FixedUpdate()
    {
        RaycastHit hit;
        bool hitWater = false;

        if (firstRun)
        {
            firstRun = false;
        }

        foreach (Transform t in bouyancyPoints)
        {
            // Reset for each point so a missed ray skips lift and current for that point alone.
            hitWater = false;
            Debug.DrawRay(t.position, Vector3.up * 100);

            // Rays start at the point and go up, so a hit means the point is under a collider
            // named WaterSource.
            if (Physics.Raycast(t.position, Vector3.up, out hit))
            {
                if (hit.collider.name == "WaterSource")
                {
                    waterLevel = hit.point;

                    hitWater = true;
                }

            }

            if (!hitWater)
                continue;

            // Because the hit is above the point, a point at the surface gives 1 and deeper points
            // give more.
            float bouyancyMult = 1.0f - ((t.position.y - hit.point.y) / floatHeight);

            if (bouyancyMult > 0)
            {
                // Negative gravity points up; with gravity (0, -9.81, 0), multiplier 1.5 and
                // rising speed 1 with damping 0.05, the force is 9.81 * 1.45 ≈ 14.2 upward.
                Vector3 appliedOffset = -Physics.gravity * (bouyancyMult - rigidbody.velocity.y * bounceDamp);

                rigidbody.AddForceAtPosition(appliedOffset, t.position);
            }

            // Current is sampled at the kayak's centre but added once per submerged point, so its
            // push scales with how many points are under water.
            Vector3 flow = flowManager.ReturnFlow(kayakTransform.position);
            rigidbody.AddForce(flow);
        }


    }

    // Update is called once per frame
    void Update()
    {
        // Smoothed frame time damps spikes in the timers and the hold steering.
        deltaTime = Time.smoothDeltaTime;

        if (myGUI.miniGameStartScreen)
        {
            rigidbody.velocity = Vector3.zero;
            startNumbers[0].enabled = false;
            startNumbers[1].enabled = false;
            startNumbers[2].enabled = false;

            // After calibration, clear both flags, show the first countdown image unless the race
            // has already started, and disable myGUI for the race.
            if (myGUI.calibrationDone)
            {
                
                myGUI.miniGameStartScreen = false;
                
                myGUI.calibrationDone = false;
                startNumbers[2].enabled = !started;
                ((myGUI)GameObject.Find("GameController(Clone)").GetComponent("myGUI")).enabled = false;              
            }
            return;
        }

        if (!started)
        {
            // Image index is floor(startTimer) + 1 - 1: at 2.4 s it is 2, at 0.3 s it is 0, and
            // below zero no image is shown.
            startTimer -= deltaTime;

            if (startTimer < 0)
            {
                Destroy(startNumbers[0]);
                Destroy(startNumbers[1]);
                Destroy(startNumbers[2]);

                started = true;
            }

            int countdownNumber = Mathf.FloorToInt(startTimer);
            countdownNumber++;

            startNumbers[0].enabled = false;
            startNumbers[1].enabled = false;
            startNumbers[2].enabled = false;

            if (countdownNumber > 0)
            {
                startNumbers[countdownNumber - 1].enabled = true;
            }

            return;
        }



        if (finished)
        {
            // OnTriggerEnter clears calibrationDone, so the level is left only after myGUI sets it
            // again on the end screen.
            if (myGUI.calibrationDone)
            {
                LevelFinished();
            }
            return;
        }

        // Counts only during the race phase and is shown with no rounding.
        raceTimer += deltaTime;

        raceTimeText.text = "Race Time: " + raceTimer;

        // Checks every frame whether the pointer is on the Quit collider.
        ClickOrTouch();

        switch (movementState)
        {
            case MovementState.Idle:
                if (stateStarted)
                {
                    kayakAnimation.CrossFade("Idle");
                    forceApplied = false;
                    paddleFree = true;
                    stateStarted = false;
                }
                break;
            case MovementState.PaddleLeft:
                if (stateStarted) //Just started paddleLeft animation
                {
                    // A swipe at 2500 px/s plays the clip at 1 + 2500/5000 = 1.5 times speed.
                    stateStarted = false;
                    //Speed of animation depends on swipe speed
                    
                    kayakAnimation["PaddleLeft"].speed = 1 + (swipeSpeed / maxSwipeSpeed);

                    kayakAnimation.CrossFade("PaddleLeft");
                    paddleFree = false;
                    forceApplied = false;
                    paddleSound.Play();
                }

                // When the clip ends the state returns to Idle, whose entry block reopens input.
                if (!kayakAnimation.IsPlaying("PaddleLeft"))
                {
                    movementState = MovementState.Idle;
                    stateStarted = true;
                }
                else
                {

                    // The force lands once, past the clip's halfway point; forceApplied blocks
                    // repeats in later frames.
                    if (kayakAnimation["PaddleLeft"].normalizedTime > 0.5f && !forceApplied)
                    {
                        PaddleForces(true, true);
                    }
                }

                break;
            case MovementState.PaddleRight:

                if (stateStarted) //Just started paddleRight animation
                {
                    stateStarted = false;
                    //Speed of animation depends on swipe speed

                    kayakAnimation["PaddleRight"].speed = 1 + (swipeSpeed / maxSwipeSpeed);

                    kayakAnimation.CrossFade("PaddleRight");
                    paddleFree = false;
                    forceApplied = false;
                    paddleSound.Play();
                }

                if (!kayakAnimation.IsPlaying("PaddleRight"))
                {
                    movementState = MovementState.Idle;
                    stateStarted = true;
                }
                else
                {

                    if (kayakAnimation["PaddleRight"].normalizedTime > 0.5f && !forceApplied)
                    {
                        PaddleForces(true, false);
                    }
                }
                break;
            case MovementState.PaddleBackLeft:

                if (stateStarted) //Just started paddleBackLeft animation
                {
                    stateStarted = false;
                    //Speed of animation depends on swipe speed
                    Debug.Log("swipeSpeed " + swipeSpeed + " maxSwipeSpeed " + maxSwipeSpeed);
                    kayakAnimation["PaddleBackLeft"].speed = 1 + (swipeSpeed / maxSwipeSpeed);

                    kayakAnimation.CrossFade("PaddleBackLeft");
                    paddleFree = false;
                    forceApplied = false;
                    paddleSound.Play();
                }

                if (!kayakAnimation.IsPlaying("PaddleBackLeft"))
                {
                    movementState = MovementState.Idle;
                    stateStarted = true;
                }
                else
                {
                    // Reverse strokes test clip time in seconds, not the normalized fraction used
                    // by forward strokes.
                    if (kayakAnimation["PaddleBackLeft"].time > 0.4f && !forceApplied)
                    {
                        PaddleForces(false, true);
                    }
                }

                break;
            case MovementState.PaddleBackRight:

                if (stateStarted) //Just started paddleBackRight animation
                {
                    stateStarted = false;
                    //Speed of animation depends on swipe speed

                    kayakAnimation["PaddleBackRight"].speed = 1 + (swipeSpeed / maxSwipeSpeed);

                    kayakAnimation.CrossFade("PaddleBackRight");
                    paddleFree = false;
                    forceApplied = false;
                    paddleSound.Play();
                }

                if (!kayakAnimation.IsPlaying("PaddleBackRight"))
                {
                    movementState = MovementState.Idle;
                    stateStarted = true;
                }
                else
                {
                    if (kayakAnimation["PaddleBackRight"].time > 0.4f && !forceApplied)
                    {
                        PaddleForces(false, false);
                    }
                }

                break;
            case MovementState.PaddleHoldLeft:

                // The hold state plays the reverse clip and freezes it mid-stroke while steering
                // force is applied every frame.
                if (stateStarted)
                {
                    stateStarted = false;
                    kayakAnimation.CrossFade("PaddleBackLeft");

              
                }
                else
                {
                  // Release is tested before the freeze, so the release frame can still apply one
                  // last steering force.
                  if (!mouseHeld)
                  {
                      movementState = MovementState.Idle;
                      stateStarted = true;
                  }

                	if (kayakAnimation["PaddleBackLeft"].time > 0.5f)
                  	{
                       // Pinning the clip time at 0.5 s holds the pose while PaddleForces applies
                       // hold steering each frame.
                       kayakAnimation["PaddleBackLeft"].time = .5f; 
                    	PaddleForces(false, true, true);	
                  	}                        
                }
                break;

            case MovementState.PaddleHoldRight:

                if (stateStarted)
                {
                    stateStarted = false;
                    kayakAnimation.CrossFade("PaddleBackRight");
                  
                }
                else
                {
                    if (!mouseHeld)
                    {
                        movementState = MovementState.Idle;
                        stateStarted = true;
                    }
                    
         				if (kayakAnimation["PaddleBackRight"].time > 0.5f)
                    	{
                        	kayakAnimation["PaddleBackRight"].time = 0.5f; 
                            PaddleForces(false, false, true);	
                    	}   
                    	
                }
                break;
        }

        // New input is read only while no stroke is waiting for its force.
        if (paddleFree)
        {
            PaddleInput();
        }


        //Keep the trailing particle effect behind the kayak at water level
        Vector3 offsetPos = kayakTransform.position - (kayakTransform.forward * 12);
        // The trail sits 12 units behind the kayak and 0.1 above the last water hit.
        offsetPos.y = waterLevel.y + 0.1f;
        trailparticle.transform.position = offsetPos;

        // Falling below y -100 ends the level in the same way as a finished race.
        if (kayakTransform.position.y < -100)
        {
            LevelFinished();

        }
    }

    void LateUpdate()
    {
        // Removes 10% of world-z angular velocity each frame to damp rolling; the amount depends
        // on frame rate.
        Vector3 angularPosition = gameObject.rigidbody.angularVelocity;
        angularPosition.z *= 0.9f;
        gameObject.rigidbody.angularVelocity = angularPosition;

        //position scout here
        scoutInstance.transform.position = kayakTransform.position;
        // scoutOffset is applied along the kayak's own axes, so z 2 places the scout 2 units ahead
        // along its heading.
        scoutInstance.transform.position += kayakTransform.forward * scoutOffset.z;
        scoutInstance.transform.position += kayakTransform.right * scoutOffset.x;
        scoutInstance.transform.position += kayakTransform.up * scoutOffset.y;


        // Runs after Update and physics so the model matches the kayak's final pose for the frame.
        scoutInstance.transform.rotation = kayakTransform.rotation;
    }

    void PaddleInput()
    {
        MouseInput();
        // TouchInput returns early while the mouse button is down, so mouse input takes
        // precedence.
        TouchInput();

        // Holds, swipes and the axis are checked in this order, and a later check overwrites an
        // earlier one in the same frame.
        if (mouseHeld && movementState != MovementState.PaddleHoldLeft && movementState != MovementState.PaddleHoldRight)
        {
            if (swipeLeft)
            {
                movementState = MovementState.PaddleHoldLeft;
                stateStarted = true;
            }
            else
            {
                movementState = MovementState.PaddleHoldRight;
                stateStarted = true;
            }
        }

        if (mouseSwiped)
        {
            mouseSwiped = false;
            // An upward swipe makes a reverse stroke and any other swipe a forward stroke; the
            // side comes from the press position.
            if (swipeUp)
            {
                if (swipeLeft)
                {
                    movementState = MovementState.PaddleBackLeft;
                    stateStarted = true;
                }
                else
                {
                    movementState = MovementState.PaddleBackRight;
                    stateStarted = true;
                }
            }
            else
            {
                if (swipeLeft)
                {
                    movementState = MovementState.PaddleLeft;
                    stateStarted = true;
                }
                else
                {
                    movementState = MovementState.PaddleRight;
                    stateStarted = true;
                }
            }
        }
        // Axis input gives only forward strokes, at a fixed half strength.
        if (Input.GetAxis("Horizontal") < 0)
        {
            movementState = MovementState.PaddleLeft;

            stateStarted = true;
            paddleFree = false;
            swipeStrengthModifier = 0.5f;

      
            
        }
        else if (Input.GetAxis("Horizontal") > 0)
        {
            movementState = MovementState.PaddleRight;

            stateStarted = true;
            paddleFree = false;
            swipeStrengthModifier = 0.5f;

        }
    }

    /// <summary>
    /// Applies one stroke's forces, then reopens input and emits a splash; hold steering returns
    /// before the splash code.
    /// </summary>
    void PaddleForces(bool forwards, bool left, bool hold = false)
    {
        Debug.Log("============Paddle forces===========");
        forceApplied = true;
        paddleFree = true;
        Debug.Log("speed = " + rigidbody.velocity.magnitude);
        if (hold)
        {
            // Steering scales with speed: at 9 with topSpeed 18 and a 0.016 s frame it is 0.5 * 65
            // * 0.016 ≈ 0.52, and a stopped kayak gets none.
            float speedBonus = rigidbody.velocity.magnitude / topSpeed;

            speedBonus = holdRotation * speedBonus * deltaTime;

            if (left)
            {
                Vector3 moveVect = kayakTransform.right * -speedBonus;
                rigidbody.AddForceAtPosition(moveVect, frontPoint.position);
            }
            else
            {
                Vector3 moveVect = kayakTransform.right * speedBonus;
                rigidbody.AddForceAtPosition(moveVect, frontPoint.position);
            }
            return;
        }
        if (!forwards)
        {
            // With strength 0.5 a reverse stroke pushes back with 55 and turns with 60 at the bow.
            Vector3 moveVect = -(kayakTransform.forward * (paddleSpeed * swipeStrengthModifier));
            rigidbody.AddForce(moveVect);


            if (left)
            {
                Vector3 rotateVect = kayakTransform.right * -((paddleRotation * 1.5f) * swipeStrengthModifier);
                rigidbody.AddForceAtPosition(rotateVect, frontPoint.position);
            }
            else
            {
                Vector3 rotateVect = kayakTransform.right * ((paddleRotation * 1.5f) * swipeStrengthModifier);
                rigidbody.AddForceAtPosition(rotateVect, frontPoint.position);
            }
        }
        else
        {
            // With strength 0.5 a forward stroke pushes ahead with 137.5 and turns with 40; a left
            // stroke pushes the bow to the right.
            Vector3 moveVect = kayakTransform.forward * ((paddleSpeed * 2.5f) * swipeStrengthModifier);
            rigidbody.AddForce(moveVect);

            if (left)
            {
                Vector3 rotateVect = kayakTransform.right * (paddleRotation * swipeStrengthModifier);
                rigidbody.AddForceAtPosition(rotateVect, frontPoint.position);
            }
            else
            {
                Vector3 rotateVect = kayakTransform.right * -(paddleRotation * swipeStrengthModifier);
                rigidbody.AddForceAtPosition(rotateVect, frontPoint.position);
            }
        }

        Vector3 offsetPos;

        // A left stroke splashes at rightSplash and a right stroke at leftSplash; if every pooled
        // emitter still has particles, no splash appears.
        if (left)
        {
            offsetPos = rightSplash.transform.position;
            offsetPos.y = waterLevel.y + 0.1f;

            for (int i = 0; i < noofParticleEffects; i++)
            {
                if (particleArray[i].particleCount == 0)
                {
                    particleArray[i].transform.position = offsetPos;
                    particleArray[i].Emit();
                    break;
                }
            }
        }
        else
        {
            offsetPos = leftSplash.transform.position;
            offsetPos.y = waterLevel.y + 0.1f;

            for (int i = 0; i < noofParticleEffects; i++)
            {
                if (particleArray[i].particleCount == 0)
                {
                    particleArray[i].transform.position = offsetPos;
                    particleArray[i].Emit();
                    break;
                }
            }
        }
    }

    void MouseInput()
    {
        if (swiping)
        {
            swipeTimer += deltaTime;
        }

        if (Input.GetMouseButton(0))
        {
            holdTimer += deltaTime;

            // Past 0.25 s, staying within 3 px of the press point turns the press into a hold on
            // the side where it began; moving further restarts the hold timer.
            if (holdTimer > 0.25f)
            {
                swipeVector = Input.mousePosition - mouseSwipeStart;
                if (swipeVector.magnitude < 3)
                {
                    if (mouseSwipeStart.x < Screen.width * .5f)
                    {
                        swipeLeft = true;
                    }
                    else
                    {
                        swipeLeft = false;
                    }

                    mouseHeld = true;
                }
                else
                {
                    holdTimer = 0;
                }
            }

        }

        if (Input.GetMouseButtonDown(0))
        {
            // The press records the start point and restarts the swipe timer.
            mouseSwipeStart = Input.mousePosition;
            swiping = true;
            swipeTimer = 0;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            //Can't have a swipe with a hold
            if (mouseHeld)
            {
                // Releasing a hold leaves swiping set, so swipeTimer keeps counting until the next
                // press resets it.
                mouseHeld = false;
                holdTimer = 0;
                return;
            }

            mouseSwipeEnd = Input.mousePosition;
            swiping = false;
            swipeVector = mouseSwipeEnd - mouseSwipeStart;

            // 600 px covered in 0.2 s gives 3000 px/s.
            swipeSpeed = swipeVector.magnitude / swipeTimer;

            if (swipeSpeed > maxSwipeSpeed)
            {
                swipeSpeed = maxSwipeSpeed;
            }

            if (mouseSwipeStart.x < Screen.width * .5f)
            {
                swipeLeft = true;
                swipeRotationModifier = 1 - (mouseSwipeStart.x / (Screen.width * .5f));
            }
            else
            {
                swipeLeft = false;
                swipeRotationModifier = (mouseSwipeStart.x - (Screen.width * .5f)) / (Screen.width * .5f);
            }

            if (mouseSwipeStart.y < mouseSwipeEnd.y)
            {
                swipeUp = true;
            }
            else
            {
                swipeUp = false;
            }

            swipeLength = swipeVector.magnitude;
            // Short swipes give weak strokes, and a swipe longer than the screen height gives a
            // strength above 1.
            swipeStrengthModifier = swipeLength / Screen.height;

            mouseSwiped = true;
        }
    }

    void TouchInput()
    {
        if (Input.GetMouseButton(0))
        {
            //Take the mouse button inputs
            return;
        }

        // Only the first touch is tracked: the start is taken on its first frame and the end is
        // updated on each later frame.
        if (Input.touchCount > 0)
        {
            Debug.Log("Touch Count = " + Input.touchCount);
            if (!touchSwiping)
            {
                touchSwiping = true;
                Debug.Log("Swiping is true, start position =  " + Input.touches[0].position);
                mouseSwipeStart = Input.touches[0].position;
            }
            else
            {
                mouseSwipeEnd = Input.touches[0].position;
            }

            // Unlike the mouse path, a touch becomes a hold after 1 s however far it has moved.
            holdTimer += deltaTime;
            if (holdTimer > 1.0f)
            {
                //Can't have a swipe with a hold

                if (mouseSwipeStart.x < Screen.width * .5f)
                {
                    swipeLeft = true;
                }
                else
                {
                    swipeLeft = false;
                }

                mouseHeld = true;
            }

        }
        else //Touch isn't held down
        {
            if (touchSwiping && !mouseHeld) //Previously was swiping, so need to perform a touch swipe
            {
                // Touch swipes never set swipeSpeed, so their animations use the last mouse swipe
                // speed, or 1x before any mouse swipe.
                swipeVector = mouseSwipeEnd - mouseSwipeStart;

                if (mouseSwipeStart.x < Screen.width * .5f)
                {
                    swipeLeft = true;
                    swipeRotationModifier = 1 - (mouseSwipeStart.x / (Screen.width * .5f));
                }
                else
                {
                    swipeLeft = false;
                    swipeRotationModifier = (mouseSwipeStart.x - (Screen.width * .5f)) / (Screen.width * .5f);
                }

                if (mouseSwipeStart.y < mouseSwipeEnd.y)
                {
                    swipeUp = true;
                }
                else
                {
                    swipeUp = false;
                }

                swipeLength = swipeVector.magnitude;
                swipeStrengthModifier = swipeLength / Screen.height;

                mouseSwiped = true;
            }

            // Runs on every frame with no touch or mouse button, clearing hold state for both
            // input paths.
            touchSwiping = false;
            mouseHeld = false;
            holdTimer = 0;
        }
    }

    void ClickOrTouch()
    {
        int fingerCount = Input.touchCount;

        if (fingerCount > 0)
        {
            // With several fingers down, the last touch in the list decides the ray.
            for (int i = 0; i < fingerCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                touchPos = touch.position;

                clickOrtouch = true;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            touchPos = Input.mousePosition;
            clickOrtouch = true;
        }

        if (clickOrtouch)
        {
            clickOrtouch = false;

            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            RaycastHit hit;

            // Inverting 1 << 8 makes the mask hit every layer except layer 8.
            int layerMask = 1 << 8;
            layerMask = ~layerMask;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
            {
                // A collider named Quit calls LastLevel on OverController and broadcasts "button
                // pressed".
                if (hit.collider.name == "Quit")
                {
                    GameObject.Find("OverController").GetComponent<OverController>().LastLevel();
                    Messenger<bool>.Broadcast("button pressed", true);

                }
            }
        }
    }


    void OnTriggerEnter(Collider other)
    {
        
        if (other.name == "Finish")
        {
            finished = true;

            // Each gate not cleared adds 5 s: with 10 gates, 8 cleared and 130 s raced, the total
            // is 130 + 10 = 140.
            int gateCount = gateManager.noofGates - gateManager.gatesCleared;

            endText.gameObject.active = true;
            endText.enabled = true;
            endText.text = "Congratulations! Your Time Was : " + (raceTimer + (gateCount * 5)) + "\n" +(gateCount * 5) + " second penalty";

            // The penalised time is stored under a key with the save slot appended and also as
            // "lastTime".
            PlayerPrefs.SetFloat("kayakTime" + OverController.currentSaveSlot, raceTimer + (gateCount * 5));
            PlayerPrefs.SetFloat("lastTime", raceTimer + (gateCount * 5));

            Debug.Log("Time : " + (raceTimer + (gateCount * 5)));

            // A total under 140 sets the completion flag and the unlock; under 120 in mini-game
            // mode it also broadcasts "badge awarded" with 16.
            if (raceTimer + (gateCount * 5) < 140)
            {
                //set flags for race complete
                OverController.globalFlagsArray[2] = 1;
                OverController.kayakingUnlocked = 1;
            }
            if (raceTimer + (gateCount * 5) < 120 && OverController.miniGameMode)
            {
                Messenger<int>.Broadcast("badge awarded", 16);
            }


            ((myGUI)GameObject.Find("GameController(Clone)").GetComponent("myGUI")).enabled = true;
            // Shows the end screen and clears calibration so Update's finished phase waits for
            // myGUI.
            myGUI.miniGameEndScreen = true;
            myGUI.calibrationDone = false;
        }
    }

    void LevelFinished()
    {
        // Reached from the finished phase or when the kayak falls below y -100.
        Debug.Log("===============Level finished in " + raceTimer + " seconds====================");

        ((myGUI)GameObject.Find("GameController(Clone)").GetComponent("myGUI")).enabled = true;
        // "glider_spawn" is broadcast on every path; the story path then broadcasts "lakespawn" as
        // well.
        Messenger<string>.Broadcast("levelchanged", "glider_spawn");
        myGUI.miniGameEndScreen = false;

        // Demo mode is checked before mini-game mode, and only the story path loads level3_5.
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
	        Messenger<string>.Broadcast("levelchanged", "lakespawn");
            Application.LoadLevel("level3_5");
        }
     
    }



}
