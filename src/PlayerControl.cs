using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the glider body each physics step, scores proximity to terrain and tricks, and ends the
/// run by landing, splashing into water or spawning a ragdoll. Several methods here are only
/// reached by name through Animator events or SendMessage.
/// </summary>
public class PlayerControl : MonoBehaviour {

    //animation player
    public Animator animator;
    /// <summary>
    /// Full path hash of the free-flight state; a trick or parachute call only counts as finished
    /// once the base layer is back in this state.
    /// </summary>
    private int idleState = Animator.StringToHash("Base Layer.On Air");
    private AnimatorStateInfo currentBaseState;
    private bool lockCommands = true; //lock commands for 1 sec after crash
    private bool isTrickFinished = true; //define if current trick is finished, if not can't start another
    private float gSpeed = -10; //define initial gravity values
    private float fSpeed = 30; //define initial velocity values
    private bool startGame = false; //flag to start stuff
    private bool intro = false; //check if had intro ok
    private Vector3 autoControl = Vector3.zero; //main control for velocity
    private Vector3 trickVelocity = Vector3.zero; //extra velocity while doing a trick
    private Rigidbody rigidBody;
    //camera
    public SmoothFollow2 camera;
    private float finalAngle = 0.8f; //test this value
    private float turn; //values to determine  rotation direction animation
    //sliders
    private Vector2 ParachuteBrake = Vector2.zero; //children values
    //msg
    private string trickString = string.Empty;
    //script points
    private Vector3 proximity = Vector3.zero; //closeness to terrain on the left, right and down rays
    private Vector3 hitDistFloat = Vector3.zero; //var to fix bug
    //counter
    private int bufferTrick = 0; //counter to buffer trick
    private int mutiplier = 0; //mutiplier, this is for perfect dive points
    public AddPoints xTimes; //script to add points
    private int waitSec = 0; //time before counting the multiplier again
    private int setHP = 0; //points for the round
    public TextMesh pointsText; //point text to show on screen
    public GameObject mPoints; //mutiplier object
    public ShowBonus bonusPt; //bonus points
    public GameObject ProxyText; //animation that show on trick realise
    //ragdoll management
    private bool onTrick; //verify if is on trick
    private float camAngle = 0; // get camera angle
    private float StartSpeed;
    private float StartGravity;
    public GameObject RagDoll; //ragdoll instantiated when crashed
    public GameObject ParachuteCrash; //parachut crashed
    private bool onParachute = false; //dont take dommage if on parachute
    //parachute
    public GameObject parachute; //parachute object
    private Vector3 parachuteScale; //scalevector
    bool OnParachuteMode = false; //check if its using
    bool fixAngle = false; //true if im on ignore angle mode
    float parachuteGravity; //backup speed for parachute
    float parachuteSpeed; //backup speed for parachute
    public GameObject parachuteBar; //parachute bar
    public Transform surfaceAnglePass; //transform that follows surface angle
    public Transform playerAnglePass; //transformer that follows player angle
    public GameObject landingLight; //flashing light for landing
    private bool canLand = false; //if user is aligned to land
    private bool landed = false; //flag to stop updates
    //landings
    public bool movingLanding = false; //if is moving landing
    private bool brake = false; //brake parachute when close to ground
    public Animation BarAnimation; //bar animation
    //movingLanding
    public Transform BoatTarget;
    public GameObject SLmotion; //counter for sm
    private int SLMotionCount = 0; //count levels of SLmotion
    //splash
    public GameObject PlayerSplash;
    //camera hud
    [SerializeField]
    private Camera CameraHud;
    //multiplayer
    public int MultiPlayer = 0;
    //sound and particles
    [SerializeField]
    private windWing windSpeed;
    [SerializeField]
    private AudioSource soundFlapping;
    private AudioSource thisSound;
    //game over verifier
    private bool verifyCollision, verifyScore, verifyTrick;
    //gameobject to fugure out when the game ended
    private GameObject objectiveOk;
    //animationfingers
    [SerializeField]
    private GameObject fingerTips;
    private bool canStart = false;
    //movement vector
    private Vector3 DirectionVec;
    //no controlling more
    private bool stopControlling = false;
    //gamesingleton
    private GameData getGameData;
    //animation check
    private bool AniStarted = false;
    //sloemotion cam
    private GameObject slowMCam;

	// Use this for initialization
	void Start () {
        xTimes.gameObject.SetActive(false);
        mPoints.SetActive(false);
        AniStarted = false;
        thisSound = GetComponent<AudioSource>();
        startGame = false;
        lockCommands = true;
        isTrickFinished = true;

        verifyCollision = false;
        verifyScore = false;
        verifyTrick = false;
        trickString = string.Empty;

        camera.NewDistance = 3.32f;
        camera.NewHeight = 0.72f;
        camera.distance = 3.32f;
        camera.height = 0.72f;
        GameDataStatic.activateTarget = false;

        autoControl = Vector3.zero;
        rigidBody = GetComponent<Rigidbody>();
        turn = 0f;
        parachuteBar.SetActive(false);
        parachuteScale = parachute.transform.localScale;
        parachute.transform.localScale = Vector3.zero;
        OnParachuteMode = false;
        fixAngle = false;

        BarAnimation["BarAnimation"].time = 0.01f; // start animation at begining
        BarAnimation["BarAnimation"].speed = 0;
        BarAnimation.Play();

        objectiveOk = ControlApp.instance.gameObject; //get control app
        getGameData.Player1ppt = 0;
        getGameData.Player2ppt = 0;
	}

    //allow the player to start
    private void WaitForStart()
    {
        canStart = true;
        fingerTips.SetActive(true);
    }

    //set camera target after a second
    private IEnumerator SetTargetCam()
    {
        yield return new WaitForSeconds(1f);
        GameDataStatic.activateTarget = true;
        GameObject CameraTarget = GameObject.FindWithTag("CameraVehicles");
        if (CameraTarget)
            CameraTarget.SendMessage("SetTarget", gameObject);
    }

    void Awake()
    {
        getGameData = GameData.instance;
    }

    //push player up to escape from crashing
    private IEnumerator EscapeFromDie()
    {
        // Same gates as Update; without them the rescue push could fire during pause, loading,
        // after landing or before the intro ends.
        bool checkUse = !canStart || getGameData.stopUpdates || getGameData.isPaused || getGameData.LoadingOn || landed || !intro;
        if (!onTrick && !onParachute && !checkUse)
        {
            onTrick = true;
            stopControlling = true;
            animator.SetBool("SaveMe", true);
            yield return new WaitForEndOfFrame();
            camera.SendMessage("OnDamage", SendMessageOptions.DontRequireReceiver);
            // A trickVelocity of one unit becomes ten units of upward speed because FixedUpdate
            // scales trickVelocity by 10.
            trickVelocity = transform.up * 1f;
            yield return new WaitForSeconds(1f);
            animator.SetBool("SaveMe", false);
            trickVelocity = Vector3.zero;
            stopControlling = false;
            onTrick = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        //stop updates
        if (!canStart)
            return;
        if (getGameData.stopUpdates) //stop main update
            return;
        if (getGameData.isPaused)
            return;
        if (getGameData.LoadingOn)
            return;
        if (landed)
            return;
        if (stopControlling)
            return;

        // Only button1 starts the game; the intro coroutine is expected to be started from the
        // animation, so intro stays false until it completes.
        if (!startGame && BaseGamePad.instance.JoyData[MultiPlayer].button1) //OnDown
            StartGame();

        //dont take commands before intro ends
        if (!intro)
            return;

        // Slow motion changes the global time scale, so it is limited to a single local player.
        if (BaseGamePad.instance.JoyData[MultiPlayer].button2 && BaseGamePad.instance.localPlayers == 1) //OnDown //only use sm if one player
            SlowMotionEffect();

        //tricks
        if (!onTrick && !onParachute)
        {
            // Left-stick tricks need button1 held, while right-stick tricks fire on the stick
            // alone with a higher 0.5 threshold. The checks run in order, so a diagonal input
            // favours the rolls over the flips.
            if (BaseGamePad.instance.JoyData[MultiPlayer].button1 && !BaseGamePad.instance.usingRightStick)
            {
                if (BaseGamePad.instance.JoyData[MultiPlayer].leftVector.x > 0.2f) //roll RIGHT
                {
                    CallTrick("RollRight", 500);
                    rollTrick(1);
                }
                else if (BaseGamePad.instance.JoyData[MultiPlayer].leftVector.x < -0.2f) //roll LEFT
                {
                    CallTrick("RollLeft", 500);
                    rollTrick(-1);
                }
                else if (BaseGamePad.instance.JoyData[MultiPlayer].leftVector.y > 0.2f) //front flip
                {
                    CallTrick("FrontFlip", 500);
                }
                else if (BaseGamePad.instance.JoyData[MultiPlayer].leftVector.y < -0.2f) //back flip
                {
                    CallTrick("BackFlip", 500);
                }
            }
            else if (BaseGamePad.instance.usingRightStick)
            {
                if (BaseGamePad.instance.JoyData[MultiPlayer].rightVector.x > 0.5f) //roll RIGHT
                {
                    CallTrick("RollRight", 500);
                    rollTrick(1);
                }
                else if (BaseGamePad.instance.JoyData[MultiPlayer].rightVector.x < -0.5f) //roll LEFT
                {
                    CallTrick("RollLeft", 500);
                    rollTrick(-1);
                }
                else if (BaseGamePad.instance.JoyData[MultiPlayer].rightVector.y > 0.5f) //front flip
                {
                    CallTrick("FrontFlip", 500);
                }
                else if (BaseGamePad.instance.JoyData[MultiPlayer].rightVector.y < -0.5f) //back flip
                {
                    CallTrick("BackFlip", 500);
                }
            }
        }

        // A parachute request is ignored mid-trick; the parachute press also requires the animator
        // to be back in the idle state.
        if (getGameData.forceJoystick && !onTrick)
            ParachuteControls(BaseGamePad.instance.JoyData[MultiPlayer].button3);
	}

    //set trick on x axis only
    private void rollTrick(int side)
    {
        StartCoroutine(rollTrickC(side));
    }

    IEnumerator rollTrickC(int side)
    {
        // The sideways push lasts half a second; at the x10 scale in FixedUpdate a side of 1 adds
        // 10 units of lateral speed.
        trickVelocity = transform.right * side;
        yield return new WaitForSeconds(0.5f);
        trickVelocity = Vector3.zero;
    }

    //physics engine jetpack movement >> .125 max value - 0.25 men no force
    void FixedUpdate()
    {
        if (getGameData.isPaused)
            return;
        if (getGameData.LoadingOn)
            return;
        if (landed)
            return;
        if (!intro)
            return;

        // Velocity is overwritten every step rather than added as a force, so collisions and
        // gravity from the physics engine do not carry over between steps. For example, with
        // fSpeed 30 and gSpeed -10 the body moves 30 forward and 10 down along its own axes.
        autoControl = transform.forward * fSpeed + transform.up * gSpeed + trickVelocity * 10;
        rigidBody.velocity = autoControl;
        camera.target.localPosition = Vector3.Lerp(camera.target.localPosition, new Vector3(0, -0.04f, 0.5f), Time.deltaTime);
        camAngle = Mathf.Abs(transform.forward.y * 2);

        float verticalDown = BaseGamePad.instance.JoyData[MultiPlayer].leftVector.y;
        
        // Clamps the pitch input: with the nose above -0.1 in forward.y it cannot pitch further
        // up, and below -0.8 it cannot dive further, keeping the dive inside that band.
        if (transform.forward.y > -0.1f && verticalDown < 0f)
            verticalDown = 0f;
        if (transform.forward.y < -0.8f && verticalDown > 0f)
            verticalDown = 0f;

        // Player 2 has the yaw input mirrored compared with player 1.
        if (MultiPlayer == 0)
            DirectionVec = new Vector3(verticalDown, 0, -BaseGamePad.instance.JoyData[MultiPlayer].leftVector.x);
        else if (MultiPlayer == 1)
            DirectionVec = new Vector3(verticalDown, 0, BaseGamePad.instance.JoyData[MultiPlayer].leftVector.x);

        transform.Rotate(DirectionVec);
        // Feeds the bank (right.y) back into yaw and roll, so a tilted body turns and levels
        // itself a little each step.
        transform.Rotate(0, -transform.right.y * 2, -transform.right.y * 2);

        //animation //cal anima
        turn = Mathf.Lerp(turn, DirectionVec.z, Time.deltaTime / 2f);
        animator.SetFloat("Direction", turn);

        //call for parachute mode texts
        if (!onParachute)
            points();
        if (OnParachuteMode)
            parachuteMode();

        //left trick mode
        currentBaseState = animator.GetCurrentAnimatorStateInfo(0);        
        // Clears onTrick once the animator is back in the idle state and not fading out of it,
        // which lets the next trick or the parachute start.
        if (onTrick && currentBaseState.nameHash == idleState && !animator.IsInTransition(0))
            onTrick = false;
    }    

    //controls for parachute only
    private void ParachuteControls(bool action)
    {
        if (action && !onParachute && !onTrick && currentBaseState.nameHash == idleState) //call parachute for the 1 st time
        {
            // The parachute trigger may be missed by the animator, so VerifyParachute re-sends it
            // every second until StartParachute turns on parachute mode.
            CallOnce("Parachute");
            onParachute = true;
            Animation para = parachute.GetComponent<Animation>(); //set idle animation at starts
            para["idle"].speed = 3;
            StartCoroutine("VerifyParachute");
        }
        else if (OnParachuteMode)
        {
            // Holding the button selects ParachuteBrake.y, which is gSpeed/4 and therefore a
            // smaller fall than the released value of gSpeed/1.5.
            brake = action;
            animator.SetBool("brake", brake);
            if (brake)
                parachuteGravity = ParachuteBrake.y;
            else
                parachuteGravity = ParachuteBrake.x;
        }
    }

    IEnumerator VerifyParachute()
    {
        while (onParachute && !OnParachuteMode)
        {
            yield return new WaitForSeconds(1f);
            if (!OnParachuteMode)
                CallOnce("Parachute");
            else
                break; //end coroutine
        }
    }

    //call start game by touch gamePad
    private void StartGame()
    {
        AniStarted = true;
        camera.enabled = true;
        fingerTips.SetActive(false);
        CallOnce("start");
    }

    //start gameplay
    private void StartPlay()
    {
        startGame = true; //start animation
        camera.NewDistance = 0.1f;
        camera.NewHeight = 4;
    }

    private IEnumerator Intro()
    {
        int i = 0;
        int e = 0;
        thisSound.Play();
        soundFlapping.Play();
        ControlApp.instance.StartRecordingReplay(); //start recording replay here
        while (i < 55)
        {
            // The downward step grows with i while the forward step shrinks, and after frame 40 e
            // adds extra forward push. For example, at i=20 the step is 0.5 down and 0.25 forward.
            // The loop runs 55 frames.
            transform.Translate(0, -0.1f * (i / 4f),(0.3f - i / 400f) + e / 9f);
            if (i > 40)
                e++;
            i++;
            if (i == 40)
            {
                camera.NewDistance = 3.32f;
                camera.NewHeight = 0.72f;
            }
            thisSound.volume = i * 0.01f;
            thisSound.pitch = i * 0.025f;
            soundFlapping.pitch = i * 0.025f;
            yield return new WaitForEndOfFrame();
        }       
        //start game now
        CameraHud.enabled = true;
        // Rotation is frozen only after the intro, so from then on the orientation comes solely
        // from transform.Rotate in FixedUpdate.
        rigidBody.constraints = RigidbodyConstraints.FreezeRotation;
        intro = true;
        BaseGamePad.instance.SetPlatformGamePad();
        GameObject vehicle = GameObject.FindGameObjectWithTag("vehicle");

        if (vehicle)
        {
            vehicle.SendMessage("StartMoving", SendMessageOptions.DontRequireReceiver);
            movingLanding = true;
            // With a moving target present, a landing must be made on it, and the landing
            // objective is reset.
            getGameData.LandObjective = false;
        }
    }

    //land mode
    private void parachuteMode()
    {
        camera.NewHeight = 4.8f + camAngle;
        // Speeds ease toward the parachute values set in StartParachute instead of switching at
        // once.
        fSpeed = Mathf.Lerp(fSpeed, parachuteSpeed, Time.deltaTime);
        gSpeed = Mathf.Lerp(gSpeed, parachuteGravity, Time.deltaTime * 2);

        float angle = surfaceAngle(); //get surface angle behind player

        float realAngle = transform.eulerAngles.x; //get player angle
        // The Euler values are taken as 180 minus the angle, so a level body (0 degrees) gives 180
        // and a tilt of 10 degrees gives 170. Landing needs both axes within 10 degrees of level
        // and the ground slope below 40 degrees.
        float angleZ = Mathf.Abs(transform.eulerAngles.z - 180); //force angle to aim
        float angleX = Mathf.Abs(transform.eulerAngles.x - 180); //force angle to aim Y
        
        surfaceAnglePass.eulerAngles = new Vector3(surfaceAnglePass.eulerAngles.x, surfaceAnglePass.eulerAngles.y, angle);
        playerAnglePass.eulerAngles = new Vector3(surfaceAnglePass.eulerAngles.x, surfaceAnglePass.eulerAngles.y, realAngle);

        canLand = (angle < 40 && angleX > 170 && angleZ > 170); //check arrow to land
        landingLight.SetActive(canLand);
        float pitchBase = 1 + camAngle;
        thisSound.pitch = pitchBase;
        windSpeed.windSpeed = pitchBase + 1;
        soundFlapping.pitch = pitchBase * 0.01f;
        parachute.SetActive(true);

        camera.NewDistance = 4;
        parachute.transform.localScale = Vector3.Lerp(parachute.transform.localScale, parachuteScale, Time.deltaTime * 4);
    }

    //set parachute mode off
    private void StartParachute()
    {
        // Built from the gSpeed at the moment the parachute opens. With gSpeed -10 this gives
        // (-6.67, -2.5).
        ParachuteBrake = new Vector2(gSpeed / 1.5f, gSpeed / 4);

        if (!movingLanding)
        {
            // A moving landing keeps more forward speed (1/1.5 instead of 1/5) so the player can
            // keep up with the target.
            parachuteSpeed = fSpeed / 5;
            parachuteGravity = ParachuteBrake.x;
        }
        else
        {
            parachuteSpeed = fSpeed / 1.5f;
            parachuteGravity = ParachuteBrake.x;
        }
        OnParachuteMode = true;
        parachuteBar.SetActive(true);
        SLmotion.transform.parent.parent.gameObject.SetActive(false);
        BarAnimation.transform.parent.gameObject.SetActive(false);
    }

    //get angle of surface behind player
    private float surfaceAngle()
    {
        RaycastHit hitPass;
        float angle = 0;
        // Gives 0 when no ground is found within 100 units, which counts as flat for the landing
        // check.
        if (Physics.Raycast(transform.position, -Vector3.up, out hitPass, 100))
            angle = Vector3.Angle(hitPass.normal, Vector3.up);

        return angle;
    }

    //calculate point system
    private void points()
    {
        proximity = Vector3.zero;
        RaycastHit hit;
        bool infrontRay = false;
        Vector3 hitDist = new Vector3(100,100,100);
        if (Physics.Raycast(transform.position, -transform.right, out hit, 100))
        {
            if (hit.distance > 0 && hit.transform.tag == "terrain")
            {
                // This equals 100 minus the distance, so nearer terrain scores higher; a hit at 10
                // units gives 90.
                proximity.x = -(-100 + hit.distance);
                infrontRay = true;
                hitDist.x = hit.distance;
            }
            else
            {
                proximity.x = 0;
                hitDist.x = 100;
            }
        }

        if (Physics.Raycast(transform.position, transform.right, out hit, 100))
        {
            if (hit.distance > 0 && hit.transform.tag == "terrain")
            {
                proximity.y = -(-100 + hit.distance);
                infrontRay = true;
                hitDist.y = hit.distance;
            }
            else
            {
                hitDist.y = 100;
                proximity.y = 0;
            }
        }
        if (Physics.Raycast(transform.position, -transform.up, out hit, 100))
        {
            if (hit.distance > 0 && hit.transform.tag == "terrain")
            {
                proximity.z = -(-100 + hit.distance);
                infrontRay = true;
                hitDist.z = hit.distance;
            }
            else
            {
                hitDist.z = 100;
                proximity.z = 0;
            }
        }
        float points = Mathf.Max(proximity.x, proximity.y, proximity.z);
        // The nearest terrain hit on any of the three rays drives the multiplier; 100 means
        // nothing was near.
        float hitDistFloat = Mathf.Min(hitDist.x, hitDist.y, hitDist.z);
        
        //calculate multiplier if ray is ok
        if(infrontRay)
            countBuffer(hitDistFloat);
        
        //points to add at time
        float increasePts = points / 24;

        // Taken before the cap, so the sound pitch still follows the uncapped value.
        float pitchBonus = increasePts / 2; 
        
        //if its higher, well set back to 6
        if (increasePts > 6)
            increasePts = 6;
               
        //set camera distance by multiplier
        camera.NewHeight = 0.84f + camAngle;
        camera.height = camera.NewHeight;
        //set sound effet
        thisSound.pitch = pitchBonus + 1 + camAngle;
        windSpeed.windSpeed = camAngle + 3;
        soundFlapping.pitch = pitchBonus + 1 + (camAngle * 0.01f);
       
        //if hit distance is different than 100 mm, count points for multiplier and animation
        AnimateBar(increasePts / 4.12f); //max angle 4.5

        //set points to a storage place
        if(increasePts > 3)
            setHP += (int)increasePts;
        //show points on screen
        pointsText.text = setHP.ToString();

        // A LevelScore of 0 means the level has no score goal. The flag makes the objective fire
        // only once.
        if (!verifyScore && getGameData.LevelScore > 0 && getGameData.LevelScore < setHP) //verify if not completed the goal, if score > 0, check points to verify
        {
            verifyScore = true; //save checkpoint
            objectiveOk.SendMessage("AddObjective", SendMessageOptions.DontRequireReceiver);
        }
        if (!verifyTrick && onTrick && getGameData.LevelTrick != "None") //verify if is doing the trick right, unlock then
        {
            // The trick objective needs the named trick to be performed within 4.4 units of
            // terrain.
            if (getGameData.LevelTrick == trickString && infrontRay && hitDistFloat < 4.4f)
            {
                verifyTrick = true; //save checkpoint                
                objectiveOk.SendMessage("AddObjective", SendMessageOptions.DontRequireReceiver);
            }
        }
        //verify time for text end
        if (bufferTrick < Time.time)
        {
            //if multiplier is way better
            if (mutiplier >= 1)
            {
                // The bonus is 500 times the multiplier squared; a multiplier of 3 adds 4500.
                int addtional = mutiplier * (500 * mutiplier);
                bonusPt.ShowMultiplier(addtional);
                setHP += addtional;
            }
            xTimes.gameObject.SetActive(false);
            ProxyText.SetActive(true);
            mPoints.SetActive(false);
            mutiplier = 0;
        }
    }

    //count 3 sec buffer input
    private void countBuffer(float hitDist)
    {
        // At most one multiplier step per second while within 4.4 units of terrain. Each step
        // pushes the cash-out deadline 3 seconds ahead, so the chain ends after 3 seconds without
        // a close pass.
        if (hitDist < 4.4f && waitSec < Time.time)
        {
            mutiplier++;
            waitSec = (int)Time.time + 1;
            bufferTrick = (int)Time.time + 3;
            xTimes.gameObject.SetActive(true);
            xTimes.AddPoint(mutiplier);
            mPoints.SetActive(true);
            ProxyText.SetActive(false);
        }
    }

    //animate bar to do
    private void AnimateBar(float action) //pass number from 0 to 0.99
    {
        if (action < 0.1)
            action = 0.01f;
        if (action > 0.99)
            action = 0.99f;
        // The bar animation has speed 0, so it works as a gauge by setting its normalized time
        // directly.
        BarAnimation["BarAnimation"].time = action; // start animation at begining
    }

    //calltrick
    private void CallTrick(string a, int points)
    {
        onTrick = true;
        trickString = a; //save string to verify later
        setHP += points;
        // At most one slow-motion charge is held at a time.
        if (SLMotionCount < 1 && !getGameData.slowMotion) //dont add if the max quantity is reached
        {
            SLmotion.SendMessage("AddSM", 1, SendMessageOptions.DontRequireReceiver);
            SLMotionCount++;
        }
        CallOnce(a);
    }

    //verify if animation is playing
    void CallOnce(string a)
    {
        StartCoroutine(callAnim(a));
    }

    //free animator from calls
    IEnumerator callAnim(string a)
    {
        // Holds the animator bool for about one frame and then clears it, so the flag acts like a
        // trigger and does not retrigger the state.
        animator.SetBool(a, true); //call animation      
        yield return new WaitForEndOfFrame();        
        yield return null;
        animator.SetBool(a, false); //stop
    }

    //unlock all commands
    public void unlockControls()
    {
        lockCommands = false;
    }

    //trick is finished
    private IEnumerator trickFinished()
    {
        yield return new WaitForSeconds(1f);
        onTrick = false;
    }

    //stop rigibody from movin on landings
    void StopWalking()
    {
        if (GetComponent<Rigidbody>() == null)
            return;

        rigidBody.velocity = Vector3.zero;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezePositionZ;
    }

    //verify trigger action
    void OnTriggerEnter(Collider other)
    {
        //if is objective
        if (other.name == "Objective")
        {
            objectiveOk.SendMessage("AddObjective", SendMessageOptions.DontRequireReceiver);
            Destroy(other.gameObject);
        }
        if (other.name == "RingCollider")
        {
            other.transform.parent.gameObject.SendMessage("ClearRing", SendMessageOptions.DontRequireReceiver);
        }
    }

    //collision effect
    void OnCollisionEnter(Collision other)
    {
        // Only the first collision counts; every path below either lands or destroys this object.
        if (!verifyCollision)
        {
            verifyCollision = true;
            // The contact normal is measured against world up; more than 87 degrees means hitting
            // a wall or ceiling rather than the ground.
            float angle = Vector3.Angle(Vector3.up, other.contacts[0].normal); //test angle of crash
            string OtherStr = other.contacts[0].otherCollider.name; //get object
            GameObject otherObject = other.contacts[0].otherCollider.gameObject; //pass object
            if (OtherStr == "CollisionElice1")
            {
                Destroy(otherObject, 1);
            }

            //water collision effect -----------------------
            if (other.transform.tag == "water")
            {
                // Time.timeScale must go back to 1 before this object is destroyed, or the slowmo
                // coroutine that would restore it dies with the object.
                if (getGameData.slowMotion)
                    ForceSlowMotionDown(); //force sm down if colided with water

                getGameData.PlaySound("splash02Official");
                getGameData.PlaySound("ughMan");
                Instantiate(Resources.Load("SplashWater"), other.contacts[0].point, Quaternion.identity);
                Instantiate(Resources.Load("SplashWater"), other.contacts[0].point, Quaternion.identity);
                camera.target = null;                
                parachuteBar.SetActive(false);
                BarAnimation.transform.parent.gameObject.SetActive(false);
                SLmotion.transform.parent.parent.gameObject.SetActive(false);
                Instantiate(Resources.Load("CameraSplash"));
                objectiveOk.SendMessage("Failed", SendMessageOptions.DontRequireReceiver);
                Destroy(this.gameObject);
            }
            else if (movingLanding)
            {
                //fail landings
                if (OtherStr == "boat")
                {
                    LandingCrash();
                }
                else if (OtherStr == "Pouso")
                {
                    if (canLand)
                    {
                        // Parenting to the landing pad keeps the player riding the moving target
                        // once its Rigidbody is removed.
                        transform.parent = otherObject.transform;
                        Destroy(GetComponent<Rigidbody>());
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                        if (!getGameData.LandObjective)
                        {
                            objectiveOk.SendMessage("AddObjective", SendMessageOptions.DontRequireReceiver);
                            objectiveOk.SendMessage("CheckCompletion", SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    ReadLanding();
                }
                else
                {
                    if (angle > 87)
                    {
                        LandingCrash();
                    }
                    else
                    {
                        ReadLanding();
                    }
                }
            }
            else if (angle > 87)
            {
                LandingCrash();
            }
            else
            {
                ReadLanding();
            }
        }
    }

    //activate slowmotion
    void SlowMotionEffect()
    {
        if (onParachute)
            return;

        if (!getGameData.slowMotion && SLMotionCount > 0)
        {
            if (getGameData.gameType == 0 || getGameData.gameType == 2)
            {
                StartCoroutine("slowmo");
                SLmotion.SendMessage("RemoveSM", SendMessageOptions.DontRequireReceiver);
                if (SLMotionCount > 0)
                    SLMotionCount--;
            }
        }
    }

    IEnumerator slowmo()
    {
        // Because the wait uses scaled time, the 0.55 second wait at timeScale 0.2 lasts about
        // 2.75 real seconds.
        getGameData.slowMotion = true;
        getGameData.GetComponent<AudioSource>().Pause();
        soundFlapping.Pause();
        getGameData.PlaySound("SlowMotionFX");
        camera.SendMessage("OnDamage", SendMessageOptions.DontRequireReceiver);
        GetComponent<AudioSource>().Pause();
        if (slowMCam == null)
            slowMCam = (GameObject)Instantiate(Resources.Load("CameraSlow"));
        Time.timeScale = 0.2f;
        yield return new WaitForSeconds(0.55f);
        ForceSlowMotionDown();
    }

    void ForceSlowMotionDown()
    {
        if (slowMCam != null)
            Destroy(slowMCam);
        Time.timeScale = 1f;
        getGameData.GetComponent<AudioSource>().Play();
        getGameData.slowMotion = false;
        GetComponent<AudioSource>().Play();
        soundFlapping.Play();
    }

    //read landings based on trigger over palm
    private void ReadLanding()
    {
        if (!canLand) //verify if can land
        {
            LandingCrash();
            return;
        }

        Destroy(GetComponent<Rigidbody>());
        CallOnce("Pouso");
        GameDataStatic.activateTarget = false;

        RaycastHit locator;        
        if (Physics.Raycast(transform.position, -transform.up, out locator, 100))
            transform.position = new Vector3(locator.point.x, locator.point.y + 1f, locator.point.z);
        if (MultiPlayer == 1) getGameData.Player2ppt = setHP;
        else getGameData.Player1ppt = setHP;
        objectiveOk.SendMessage("SendPointsSingle", setHP, SendMessageOptions.DontRequireReceiver);
        GameData.instance.currentUser.score = setHP;
        landed = true;
        camera.NewDistance = 4;
        camera.NewHeight = 2;
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        parachuteBar.SetActive(false);
        SLmotion.transform.parent.parent.gameObject.SetActive(false);
        Animation para = parachute.GetComponent<Animation>(); //set idle animation at starts
        para["pouso"].speed = 1;
        para.Play("pouso");
        //check missions completed
        objectiveOk.SendMessage("AddObjective", SendMessageOptions.DontRequireReceiver);
        objectiveOk.SendMessage("CheckCompletion", SendMessageOptions.DontRequireReceiver);
    }    

    //crash on walls and failed landings
    private void LandingCrash()
    {
        // A crash records a score of 0 for the current user.
        GameData.instance.currentUser.score = 0;

        GameObject ragDoll = Instantiate(RagDoll, transform.position, transform.rotation);
        ragDoll.transform.parent = transform.parent;

        if (onParachute)
        {
            GameObject parachutebroke = Instantiate(ParachuteCrash, transform.position, transform.rotation);
            parachutebroke.transform.parent = transform.parent;
        }

        camera.target = ragDoll.transform;

        if (getGameData.slowMotion)
            ForceSlowMotionDown();

        // The ragdoll inherits six times the last flight velocity so the crash carries momentum.
        ragDoll.GetComponent<Rigidbody>().velocity = autoControl * 6;
        parachuteBar.SetActive(false);
        BarAnimation.transform.parent.gameObject.SetActive(false);
        SLmotion.transform.parent.parent.gameObject.SetActive(false);
        ControlApp.instance.playerCrashed = true;
        BaseGamePad.instance.disableGamePad();
        objectiveOk.SendMessage("FailedNoCount", SendMessageOptions.DontRequireReceiver);
        GameDataStatic.activateTarget = false;
        Destroy(this.gameObject);
    }
}
