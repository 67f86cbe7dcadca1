/*
 * Builds single HUD, display and camera components next to the GameData from Level.Controller and
 * wires their texts, sprites, cameras and targets by hand. It then steps the engine and checks
 * what they show, where they move or whom they mark. The constructor only fetches that GameData,
 * and each test sets on it just the values its displays read. Private fields of the markers, such
 * as canSee and angle1, are read by name through Get.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The HUD and displays: objectives, scores, timers, cameras and the target marker.
/// </summary>
public class HudTests : Scene
{
    readonly GameData data;

    public HudTests()
    {
        data = Level.Controller();
    }

    [Fact]
    public void TheObjectivesAreNumberedInOrder()
    {
        data.extraObjective = "Reach the tower";
        // Extra objective, rings and landing must come out in that order, numbered from 1, with
        // the ring count in the second line and Good Luck! after a blank line.
        data.LevelRings = 3;
        data.LandObjective = true;
        ReadObjectives read = Level.Add<ReadObjectives>("Objectives");
        read.texts = read.gameObject.AddComponent<TextMesh>();
        Engine.Step();
        Assert.Equal("1 - Reach the tower\n2 - Get all the 3 rings\n3 - Land safely on a flat surface\n\nGood Luck!", read.texts.text);
    }

    [Fact]
    public void ScoresShowTheStoredPoints()
    {
        data.currentUser.score = 1234;
        data.Player1ppt = 300;
        data.Player2ppt = 500;
        // Level 4 is expected to show as Level 5. Player2ppt 500 against Player1ppt 300 must light
        // only crown 2 and name player two.
        data.level = 4;
        Level.Add<ControlApp>("ControlApp").tag = "controlApp";
        TextMesh best = Level.Add<TextMesh>("Best");
        best.gameObject.AddComponent<BestScore>();
        TextMesh p2 = Level.Add<TextMesh>("p2");
        p2.gameObject.AddComponent<PlayerShowPPT>();
        SpriteRenderer crown1 = Winner(1), crown2 = Winner(2);
        TextMesh winner = Level.Add<TextMesh>("Winner");
        winner.gameObject.AddComponent<ShowWinner>();
        SinglePlayerPPT single = Level.Add<SinglePlayerPPT>("Single");
        // Index 1 is left null; only entries 0 and 2 are expected to be written.
        single.texts = new[] { Level.Add<TextMesh>("Level"), null, Level.Add<TextMesh>("Total") };
        Engine.Step();
        Assert.Equal("Best Score: 1234", best.text);
        Assert.Equal("Player 2    -    500", p2.text);
        Assert.False(crown1.enabled);
        Assert.True(crown2.enabled);
        Assert.Equal("Player 2 wins!", winner.text);
        Assert.Equal("Level 5", single.texts[0].text);
        Assert.Equal("Total Score\n300", single.texts[2].text);

        // Second round: with the points tied at 500, a newly added ShowWinner must leave the
        // preset Draw. With gameType 2, a new SinglePlayerPPT sharing the same texts must title
        // the first entry Adrenaline instead of a level number.
        data.Player1ppt = 500;
        data.gameType = 2;
        winner.text = "Draw";
        winner.gameObject.AddComponent<ShowWinner>();
        single.gameObject.AddComponent<SinglePlayerPPT>().texts = single.texts;
        Engine.Step();
        Assert.Equal("Draw", winner.text);
        Assert.Equal("Adrenaline", single.texts[0].text);
    }

    /// <summary>
    /// Builds a crown for one player: a sprite with a TextMesh and a ShowWinner, whose enabled
    /// state tells whether that player won.
    /// </summary>
    SpriteRenderer Winner(int player)
    {
        SpriteRenderer sprite = Level.Add<SpriteRenderer>("Crown" + player);
        sprite.gameObject.AddComponent<TextMesh>();
        sprite.gameObject.AddComponent<ShowWinner>().player = player;
        return sprite;
    }

    [Fact]
    public void SlowMotionChargesCapAtOneAndTheBonusShows()
    {
        SlowMotionFX slow = Level.Add<SlowMotionFX>("SlowMotion");
        slow.gameObject.AddComponent<AudioSource>();
        slow.gameObject.AddComponent<Animation>();
        slow.p1 = slow.gameObject.AddComponent<TextMesh>();
        slow.p2 = Level.Add<TextMesh>("P2");
        // Two additions still show X1, so charges stop at one, and the pitch is expected to be
        // 1.1; two removals show X0.
        slow.AddSM(1);
        slow.AddSM(1);
        Assert.Equal("X1", slow.p2.text);
        Assert.Equal(1.1f, slow.GetComponent<AudioSource>().pitch, 3);
        slow.RemoveSM();
        slow.RemoveSM();
        Assert.Equal("X0", slow.p1.text);

        ShowBonus bonus = Level.Add<ShowBonus>("Bonus");
        bonus.gameObject.AddComponent<AudioSource>();
        bonus.gameObject.AddComponent<Animation>();
        bonus.bonus = bonus.gameObject.AddComponent<TextMesh>();
        // 4500 is the bonus for multiplier x3 (500 × 3 × 3); the text gains a leading plus and the
        // animation starts.
        bonus.ShowMultiplier(4500);
        Assert.Equal("+4500", bonus.bonus.text);
        Assert.True(bonus.GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void TheTimerCountsUpInMinutesAndSeconds()
    {
        UnityTimer timer = Level.Add<UnityTimer>("Timer");
        timer.textTimer = timer.gameObject.AddComponent<TextMesh>();
        // 150 steps are expected to read as two whole seconds.
        Engine.Step(150);
        Assert.Equal("Tempo: 00:02", timer.textTimer.text);
        // With stopTimer set, the count is expected not to advance while the text is still
        // redrawn: 125 seconds is 2 × 60 + 5, shown as 02:05.
        timer.stopTimer = true;
        timer.timeCount = 125;
        Engine.Step(60);
        Assert.Equal("Tempo: 02:05", timer.textTimer.text);
    }

    [Fact]
    public void TheChaseCameraEasesFollowsTheYawAndClimbsOverTerrainAfterACrash()
    {
        ControlApp control = Level.Add<ControlApp>("ControlApp");
        SmoothFollow2 follow = Level.Add<SmoothFollow2>("Camera");
        // A 90 degree yaw points the target along +x, so with the target at x = 0, a camera 4
        // behind it ends at x = -4, looking straight at it (a dot product of 1).
        follow.target = Level.Child("Target", null).transform;
        follow.target.eulerAngles = new Vector3(0, 90, 0);
        follow.NewDistance = 4;
        follow.NewHeight = 1;
        Engine.Step(300);
        Assert.Equal(4, follow.distance, 1);
        Assert.Equal(90, follow.transform.eulerAngles.y, 0);
        Assert.Equal(-4, follow.transform.position.x, 1);
        Assert.Equal(1, Vector3.Dot(follow.transform.forward, (follow.target.position - follow.transform.position).normalized), 3);
        // The hill is a terrain-tagged box from 4 to 6 high at the camera's spot. Before a crash
        // the camera is expected to stay below 2; after playerCrashed it sits on the hill top, 5 +
        // 2 / 2 = 6.
        Level.Box("Hill", "terrain", new Vector3(-4, 5, 0), new Vector3(2, 2, 2));
        Engine.Step();
        Assert.True(follow.transform.position.y < 2);
        control.playerCrashed = true;
        Engine.Step();
        Assert.Equal(6, follow.transform.position.y, 3);
    }

    [Fact]
    public void TheOtherCamerasFollowReachAndShake()
    {
        CameraFollowArrow arrow = Level.Add<CameraFollowArrow>("Arrow");
        arrow.ObjToFollow = Level.Child("Goal", null).transform;
        arrow.ObjToFollow.position = new Vector3(0, 0, 10);
        // After 200 steps the arrow is expected within rounding of the goal's z = 10.
        Engine.Step(200);
        Assert.Equal(10, arrow.transform.position.z, 1);

        SmoothFollow2 ring = Level.Add<SmoothFollow2>("CameraRing");
        ring.tag = "CameraRing";
        // ChangeFirstDistance is expected to copy its distance 7 and height 3 into the
        // SmoothFollow2 tagged CameraRing. The shake, with amount 5, must leave the field of view
        // between 70 and 75 after 40 steps.
        ChangeFirstDistance change = Level.Add<ChangeFirstDistance>("Change");
        change.distance = 7;
        change.height = 3;
        CameraShake shake = Level.Add<CameraShake>("Shake");
        shake.thisCam = shake.gameObject.AddComponent<Camera>();
        shake.shakeAmount = 5;
        shake.Shake = 1;
        Engine.Step(40);
        Assert.Equal(7, ring.NewDistance);
        Assert.Equal(3, ring.NewHeight);
        Assert.InRange(shake.thisCam.fieldOfView, 70, 75);
    }

    [Fact]
    public void VSpawnsThePlayerUnderTheCamerasParent()
    {
        GameObject player = Engine.Prefab("Glider");
        SmoothFollow2 follow = Level.Add<SmoothFollow2>("Camera", Level.Child("Rig", null).transform);
        TurnOnControls spawner = Level.Add<TurnOnControls>("Spawner");
        spawner.transform.position = new Vector3(1, 2, 3);
        spawner.PlayerCamera = follow;
        spawner.thePlayer = player;
        // Pressing v is expected to clone thePlayer at the spawner's (1, 2, 3) and put it under
        // the camera's parent Rig as the camera's target. The spawner itself must be destroyed.
        Input.SetKey("v", true);
        Engine.Step();
        Assert.Equal("Glider(Clone)", follow.target.name);
        Assert.Same(follow.transform.parent, follow.target.parent);
        Assert.Equal(new Vector3(1, 2, 3), follow.target.position);
        Assert.False(spawner);
    }

    [Fact]
    public void TheMarkerAimsOnScreenAndPointsTheArrowOffScreen()
    {
        GameDataStatic.activateTarget = true;
        SpriteTarget marker = Level.Add<Camera>("CameraVehicles").gameObject.AddComponent<SpriteTarget>();
        GameObject target = Level.Child("Target", null);
        marker.SendMessage("SetTarget", target);
        target.transform.position = new Vector3(0, 0, 10);
        // (0, 0, 10) must give canSee 2, (30, 0, 10) must give 0 with angle1 at 90, and (0, -5,
        // -10) must give 1 with angle1 at 180.
        Engine.Step();
        Assert.Equal(2, Get<int>(marker, "canSee"));
        target.transform.position = new Vector3(30, 0, 10);
        Engine.Step();
        Assert.Equal(0, Get<int>(marker, "canSee"));
        Assert.Equal(90, Get<float>(marker, "angle1"), 1);
        target.transform.position = new Vector3(0, -5, -10);
        Engine.Step();
        Assert.Equal(1, Get<int>(marker, "canSee"));
        Assert.Equal(180, Get<float>(marker, "angle1"), 1);
        // The [0, 1] entry of GUI.matrix must match the identity's once the step is over.
        Assert.Equal(Matrix4x4.identity[0, 1], GUI.matrix[0, 1]);
    }

    [Fact]
    public void TheMarkersDrawOnlyInLevelGamesAndThePadOneOnlyWithTheInstructionsAway()
    {
        GameDataStatic.activateTarget = true;
        GameDataStatic.instructionScreen = false;
        SpriteTargetGamePad pad = Level.Add<Camera>("PadCamera").gameObject.AddComponent<SpriteTargetGamePad>();
        GameObject target = Level.Child("Target", null);
        target.transform.position = new Vector3(0, 0, 10);
        pad.SendMessage("SetTarget", target);
        // With instructionScreen false the pad marker shows canSee 0; setting it true gives 2.
        Engine.Step();
        Assert.Equal(0, Get<int>(pad, "canSee"));
        GameDataStatic.instructionScreen = true;
        Engine.Step();
        Assert.Equal(2, Get<int>(pad, "canSee"));

        // gameType 1 keeps a plain SpriteTarget at canSee 0 for the same target.
        data.gameType = 1;
        SpriteTarget twoPlayers = Level.Add<Camera>("Vehicles").gameObject.AddComponent<SpriteTarget>();
        twoPlayers.SendMessage("SetTarget", target);
        Engine.Step();
        Assert.Equal(0, Get<int>(twoPlayers, "canSee"));
    }

    [Fact]
    public void WaypointsHandTheCameraOnToTheNext()
    {
        SpriteTarget marker = Level.Add<Camera>("CameraRing").gameObject.AddComponent<SpriteTarget>();
        marker.tag = "CameraRing";
        SetMeAsTarget first = Level.Add<SetMeAsTarget>("First");
        first.StartObject = true;
        SetMeAsTarget second = Level.Add<SetMeAsTarget>("Second");
        first.nextTarget = second.gameObject;
        // The first waypoint claims the CameraRing marker after more than 100 and at most 130
        // steps, and turns activateTarget on. OnTriggerEnter sent to it turns that off, and within
        // 65 steps the marker is on the second.
        Engine.Step(100);
        Assert.Null(marker.target);
        Engine.Step(30);
        Assert.Same(first.transform, marker.target);
        Assert.True(GameDataStatic.activateTarget);
        first.SendMessage("OnTriggerEnter");
        Assert.False(GameDataStatic.activateTarget);
        Engine.Step(65);
        Assert.Same(second.transform, marker.target);
    }
}
