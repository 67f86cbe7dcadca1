/*
 * Builds the objects a glider level's scene would hold, wires their references, and replays the
 * take-off on them. Build makes the GameController, the ControlApp with its hidden pause, win and
 * fail screens, the cameras, three tagged collider boxes, the glider with its bones and parachute,
 * the HUD labels and the ragdoll prefab. It adds the PlayerControl last, once everything it points
 * to exists. Set fills the private fields of PlayerControl and RestartScript by reflection. The
 * returned Level keeps the pieces the host reads, and TakeOff and Press drive frames as the start
 * clip and a player would.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part of a glider level: the objects its scene would hold, with the inspector fields
/// set, built on the engine stand-in.
/// </summary>
public class Level
{
    public GameData data;
    public ControlApp control;
    public PlayerControl glider;
    public Animator animator;
    public SmoothFollow2 follow;
    public TextMesh objectives;
    public TextMesh points;
    public TextMesh multiplier;
    public TextMesh bonus;
    public TextMesh slowMotion;
    public GameObject winScreen;
    public GameObject failScreen;
    public GameObject pauseMenu;
    public GameObject landingLight;
    public GameObject ragDoll;

    /// <summary>
    /// A null parent leaves the new object at the scene root. The component is returned so callers
    /// can set it up and reach its GameObject through it.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// With active false the object starts hidden. The pause menu, the win and fail screens and the
    /// landing light stay that way until a script calls SetActive on them.
    /// </summary>
    public static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    // Sets a field as the inspector would, private serialized fields too.
    public static void Set(object target, string field, object value)
    {
        // GetType() gives the runtime type, so a private field declared on a base class is not
        // found. An unknown name makes GetField return null, and the SetValue call then throws a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// One object carries GameData, BaseGamePad, AdManager and the AudioSource that
    /// GameData.ChangeMusic later takes with GetComponent; its clip starts as the "theme"
    /// placeholder. GameData is returned so the host can set the level's objectives on it.
    /// </summary>
    public static GameData Controller()
    {
        GameObject controller = new GameObject("GameController") { tag = "GameController" };
        controller.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("theme");
        controller.AddComponent<BaseGamePad>();
        controller.AddComponent<AdManager>();
        return controller.AddComponent<GameData>();
    }

    /// <summary>
    /// The tag is what sets a surface apart: the slope and the ground get "terrain", the water gets
    /// "water".
    /// </summary>
    public static Collider Box(string name, string tag, Vector3 position, Vector3 size)
    {
        BoxCollider box = Add<BoxCollider>(name);
        box.tag = tag;
        box.transform.position = position;
        box.size = size;
        return box;
    }

    public static Level Build()
    {
        Level level = new Level();
        level.data = Controller();

        level.control = Add<ControlApp>("ControlApp");
        Transform app = level.control.transform;
        // The tag "controlApp" marks the object that runs the round.
        app.tag = "controlApp";
        level.pauseMenu = Child("PauseMenu", app, false);
        level.pauseMenu.AddComponent<PauseMenuOPT>();
        level.winScreen = Screen("WinScreen", app);
        level.failScreen = Screen("FailScreen", app);
        // ControlApp shows one of these screens when the round is decided and toggles the pause
        // menu, so its three fields must point at these objects.
        level.control.pauseMenu = level.pauseMenu;
        level.control.winScreen = level.winScreen;
        level.control.failScreen = level.failScreen;
        ReadObjectives read = Add<ReadObjectives>("Objectives", app);
        // One TextMesh serves both: ReadObjectives writes through its texts field, and the host
        // reads the same label through objectives.
        level.objectives = read.texts = read.gameObject.AddComponent<TextMesh>();

        level.follow = Add<SmoothFollow2>("Main Camera");
        level.follow.tag = "MainCamera";
        level.follow.gameObject.AddComponent<Camera>();
        // Only the SmoothFollow2 behaviour is turned off, so its updates don't run. The Camera on
        // the same object stays enabled, and with the "MainCamera" tag it is what Camera.main
        // returns.
        level.follow.enabled = false;
        Camera vehicles = Add<Camera>("CameraVehicles");
        vehicles.tag = "CameraVehicles";
        vehicles.gameObject.AddComponent<SpriteTarget>();

        // The centres and sizes give these spans. The slope covers x 3 to 5, y 0 to 120 and z 20
        // to 60, so its top is at the glider's start height of 120. The ground covers x -200 to
        // 200 and z -100 to 700, with its top at y 0. The water covers x -500 to -300 over the
        // same z, with its top also at y 0.
        Box("Slope", "terrain", new Vector3(4, 60, 40), new Vector3(2, 120, 40));
        Box("Ground", "terrain", new Vector3(0, -1, 300), new Vector3(400, 2, 800));
        Box("Water", "water", new Vector3(-400, -1, 300), new Vector3(200, 2, 800));

        GameObject g = new GameObject("Glider") { tag = "Respawn" };
        g.transform.position = new Vector3(0, 120, 0);
        // With useGravity false the body gets no gravity from the physics step; the glider starts
        // 120 units up.
        g.AddComponent<Rigidbody>().useGravity = false;
        g.AddComponent<BoxCollider>();
        g.AddComponent<AudioSource>();
        level.animator = g.AddComponent<Animator>();
        windWing wing = g.AddComponent<windWing>();
        // Each bone transform windWing reads is an empty child of the glider, so it moves with the
        // glider's transform.
        wing.boneLegR = Child("LegR", g.transform).transform;
        wing.BoneLegL = Child("LegL", g.transform).transform;
        wing.BoneWingLeg = Child("WingLeg", g.transform).transform;
        wing.BoneWingArmR = Child("ArmR", g.transform).transform;
        wing.BoneWingArmL = Child("ArmL", g.transform).transform;
        // The camera target is a child of the glider, so SmoothFollow2 is given a point that moves
        // with it.
        level.follow.target = Child("CameraTarget", g.transform).transform;
        GameObject parachute = Child("Parachute", g.transform);
        parachute.AddComponent<Animation>();
        // The landing light starts inactive; the example prints its activeSelf after the landing.
        level.landingLight = Child("LandingLight", g.transform, false);

        Transform hud = Child("HUD", null).transform;
        GameObject bar = Child("BarPanel", hud);
        // SlowMotionPanel sits under Counters, which sits under HUD; the slow-motion label and its
        // second TextMesh are both children of the panel.
        Transform slowPanel = Child("SlowMotionPanel", Child("Counters", hud).transform).transform;
        SlowMotionFX slow = Add<SlowMotionFX>("SlowMotion", slowPanel);
        slow.gameObject.AddComponent<AudioSource>();
        slow.gameObject.AddComponent<Animation>();
        // The chained assignment gives SlowMotionFX's p1 and the host's slowMotion field the same
        // TextMesh. The ShowBonus setup below does the same for its bonus label.
        level.slowMotion = slow.p1 = slow.gameObject.AddComponent<TextMesh>();
        slow.p2 = Add<TextMesh>("SlowMotionP2", slowPanel);
        ShowBonus showBonus = Add<ShowBonus>("Bonus", hud);
        showBonus.gameObject.AddComponent<AudioSource>();
        showBonus.gameObject.AddComponent<Animation>();
        level.bonus = showBonus.bonus = showBonus.gameObject.AddComponent<TextMesh>();
        AddPoints xTimes = Add<AddPoints>("xTimes", hud);
        level.multiplier = xTimes.gameObject.AddComponent<TextMesh>();
        level.points = Add<TextMesh>("Points", hud);

        // A prefab stays out of the scene's callbacks, so the ragdoll's Rigidbody, AudioSource and
        // RagDollControl do nothing until it is instantiated. Its one sound is the "crash"
        // placeholder.
        level.ragDoll = Engine.Prefab("RagDoll");
        level.ragDoll.AddComponent<Rigidbody>();
        level.ragDoll.AddComponent<AudioSource>();
        level.ragDoll.AddComponent<RagDollControl>().SoundList = new[] { Resources.Load<AudioClip>("crash") };

        // PlayerControl is added after everything it refers to. All its fields are set here,
        // before the host's first Engine.Step, which is when the engine calls Start on each new
        // behaviour.
        PlayerControl pc = level.glider = g.AddComponent<PlayerControl>();
        pc.animator = level.animator;
        pc.camera = level.follow;
        pc.xTimes = xTimes;
        pc.pointsText = level.points;
        pc.mPoints = Child("MultiplierPoints", hud);
        pc.bonusPt = showBonus;
        pc.ProxyText = Child("ProxyText", hud);
        pc.RagDoll = level.ragDoll;
        pc.ParachuteCrash = Engine.Prefab("ParachuteCrash");
        pc.parachute = parachute;
        pc.parachuteBar = Child("ParachuteBar", hud);
        pc.surfaceAnglePass = Child("SurfaceAngle", hud).transform;
        pc.playerAnglePass = Child("PlayerAngle", hud).transform;
        pc.landingLight = level.landingLight;
        pc.BarAnimation = Add<Animation>("Bar", bar.transform);
        pc.SLmotion = slow.gameObject;
        Camera cameraHud = Add<Camera>("CameraHud", hud);
        cameraHud.enabled = false;
        // Set writes these by name through reflection, so each string must match a field that
        // PlayerControl itself declares. windSpeed receives the windWing component.
        Set(pc, "CameraHud", cameraHud);
        Set(pc, "windSpeed", wing);
        Set(pc, "soundFlapping", Add<AudioSource>("Flapping", g.transform));
        Set(pc, "fingerTips", Child("FingerTips", hud, false));
        return level;
    }

    /// <summary>
    /// Each screen is an inactive child of ControlApp with a RestartScript, whose Submit prefab and
    /// submit button are set by reflection.
    /// </summary>
    static GameObject Screen(string name, Transform parent)
    {
        GameObject screen = Child(name, parent, false);
        RestartScript restart = screen.AddComponent<RestartScript>();
        Set(restart, "SubmitPref", Engine.Prefab("Submit"));
        Set(restart, "SubmitScoreButton", Child("SubmitButton", screen.transform));
        return screen;
    }

    // What the start clip and its events do: the finger tips, Button1, the intro dive, "On Air".
    public void TakeOff()
    {
        // WaitForStart, the Button1 press, StartPlay and Intro come in the order the start clip
        // and its events would send them.
        glider.SendMessage("WaitForStart");
        // MultiPlayer 0 presses "Button1Joy1"; MultiPlayer 1 presses "Button1Joy2".
        Press("Button1Joy" + (glider.MultiPlayer + 1));
        glider.SendMessage("StartPlay");
        glider.SendMessage("Intro");
        animator.Play("On Air");
        // 56 frames at 1/60 s each is about 0.93 s of game time at timeScale 1.
        Engine.Step(56);
    }

    public static void Press(string button)
    {
        // The button is held for one frame and released for the next. In the first frame GetButton
        // and GetButtonDown are true; in the second GetButton is false. A reader that polls every
        // Update, as BaseGamePad does, therefore sees exactly one press.
        Input.SetButton(button, true);
        Engine.Step();
        Input.SetButton(button, false);
        Engine.Step();
    }
}
