/*
 * Drives a freshly built level's glider through engine steps and checks take-off, scoring, tricks,
 * slow motion, parachute landings, crashes, water, objectives, rings, moving landings and the
 * escape button. xUnit makes a new instance for each test, so every test gets its own level from
 * the constructor. A test acts by setting input axes and buttons, placing the glider with MoveTo
 * and sending messages. It then steps the engine and reads texts, animator flags, stored data and
 * spawned objects. Stick, OpenParachute and StepUntil bundle the step patterns the tests share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Apple.ReplayKit;
using Xunit;

/// <summary>
/// The glider of a level (PlayerControl) on the example's level.
/// </summary>
public class GliderTests : Scene
{
    readonly Level level;
    /// <summary>
    /// The glider's Rigidbody, read for its vertical velocity in the parachute and escape tests.
    /// </summary>
    readonly Rigidbody body;

    public GliderTests()
    {
        level = Level.Build();
        body = level.glider.GetComponent<Rigidbody>();
        // One step runs before any test acts, so each test starts from a level that has already
        // been updated once.
        Engine.Step();
    }

    void MoveTo(float x, float y, float z) => level.glider.transform.position = new Vector3(x, y, z);

    /// <summary>
    /// Holds the axis for a single step, recentres it, then steps twice more, so the input reads as
    /// a flick that has already returned to zero.
    /// </summary>
    void Stick(string axis, float value)
    {
        Input.SetAxis(axis, value);
        Engine.Step();
        Input.SetAxis(axis, 0);
        Engine.Step(2);
    }

    /// <summary>
    /// Presses the button for one step and checks that the animator's Parachute flag is set. It
    /// then releases the button, sends StartParachute to the glider directly and steps five times
    /// before the caller goes on.
    /// </summary>
    void OpenParachute(string button = "Button3Joy1")
    {
        Input.SetButton(button, true);
        Engine.Step();
        Assert.True(level.animator.GetBool("Parachute"));
        Input.SetButton(button, false);
        level.glider.SendMessage("StartParachute");
        Engine.Step(5);
    }

    /// <summary>
    /// Gives up after 1200 steps, so a condition that never holds ends the loop and the caller's
    /// next assertion fails instead of the test hanging.
    /// </summary>
    void StepUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 1200 && !done(); i++) Engine.Step();
    }

    /// <summary>
    /// First entry of the current user's level list; the tests expect 0 while the level is
    /// unfinished and 2 once CheckCompletion accepts it.
    /// </summary>
    int Mark => level.data.currentUser.levels[0];

    [Fact]
    public void TakeOffDivesThenTheStickSteers()
    {
        GameObject fingerTips = Get<GameObject>(level.glider, "fingerTips");
        // With an object tagged vehicle in the scene, take-off is expected to set movingLanding
        // and to clear LandObjective, which is set true just below.
        new GameObject("Boat") { tag = "vehicle" };
        level.data.LandObjective = true;
        level.data.gameMode = 2;
        level.glider.SendMessage("WaitForStart");
        Assert.True(fingerTips.activeSelf);
        level.TakeOff();
        Assert.False(fingerTips.activeSelf);
        Assert.True(level.follow.enabled);
        Assert.True(Get<Camera>(level.glider, "CameraHud").enabled);
        Assert.True(ReplayKit.isRecording);
        Assert.Equal(BaseGamePad.gMode.gamePad, BaseGamePad.instance.gameMode);
        Assert.InRange(level.glider.transform.position.y, 80, 86);
        Assert.True(level.glider.movingLanding);
        Assert.False(level.data.LandObjective);
        // The axis is left at full right for ten steps; any yaw other than zero shows that the
        // stick steers.
        Input.SetAxis("HorizontalJoy1", 1);
        Engine.Step(10);
        Assert.NotEqual(0, level.glider.transform.eulerAngles.y);
    }

    [Fact]
    public void FlyingCloseToTheSlopeScoresAndPaysTheMultiplierBonus()
    {
        // After 60 steps of flight from take-off the shown points must pass this 100, the bar
        // animation must have advanced and the glider's audio pitch must be above 1.
        level.data.LevelScore = 100;
        level.TakeOff();
        Engine.Step(60);
        Assert.True(int.Parse(level.points.text) > 100);
        Assert.True(level.glider.BarAnimation["BarAnimation"].time > 0.01f);
        Assert.True(level.glider.GetComponent<AudioSource>().pitch > 1);
        Assert.Equal("x2", level.multiplier.text);
        // Waits for the bonus text, then expects 500 times the square of the shown multiplier: x2
        // gives +2000, x3 gives +4500.
        StepUntil(() => level.bonus.text != "");
        int m = int.Parse(level.multiplier.text.Substring(1));
        Assert.Equal("+" + 500 * m * m, level.bonus.text);
        Engine.Step();
        // close is the score one step after the bonus showed. At (-50, 60, 200), away from the
        // slope, the score must hold for 30 steps while the bar animation runs back below bar.
        int close = int.Parse(level.points.text);
        float bar = level.glider.BarAnimation["BarAnimation"].time;
        MoveTo(-50, 60, 200);
        Engine.Step(30);
        Assert.Equal(close, int.Parse(level.points.text));
        Assert.True(level.glider.BarAnimation["BarAnimation"].time < bar);
        // With no objective recorded, CheckCompletion leaves Mark at 0 despite the score; one
        // AddObjective is enough for it to write 2.
        level.control.CheckCompletion();
        Assert.Equal(0, Mark);
        level.control.AddObjective();
        level.control.CheckCompletion();
        Assert.Equal(2, Mark);
    }

    [Fact]
    public void ATrickScoresAndCountsAsTheLevelTrickOnlyCloseToTheSlope()
    {
        level.data.LevelTrick = "BackFlip";
        level.TakeOff();
        MoveTo(-50, 80, 30);
        Engine.Step();
        int before = int.Parse(level.points.text);
        // The right stick held down for a step, then a cross-fade into BackFlip, is expected to
        // add 500 points and raise the slow-motion text to X1.
        Input.SetAxis("RightVerticalJoy1", -1);
        Engine.Step();
        level.animator.CrossFade("BackFlip", 0.1f);
        Engine.Step(10);
        Assert.Equal(before + 500, int.Parse(level.points.text));
        Assert.Equal("X1", level.slowMotion.text);
        // Back in On Air, a second downward flick is expected to add another 500, for before +
        // 1000.
        level.animator.Play("On Air");
        Stick("RightVerticalJoy1", -1);
        Assert.Equal(before + 1000, int.Parse(level.points.text));
        // Mark stays 0 after AddObjective and CheckCompletion, so the tricks at x = -50 scored but
        // did not count as the level trick.
        level.control.AddObjective();
        level.control.CheckCompletion();
        Assert.Equal(0, Mark);
        // At x = 0 a Button1 press with the stick half left must not complete the level by itself.
        // Only the downward flick after it does, and CheckCompletion then writes 2 without a
        // second AddObjective.
        MoveTo(0, 80, 30);
        Input.SetAxis("HorizontalJoy1", -0.5f);
        Level.Press("Button1Joy1");
        Input.SetAxis("HorizontalJoy1", 0);
        Assert.Equal(0, Mark);
        Stick("RightVerticalJoy1", -1);
        level.control.CheckCompletion();
        Assert.Equal(2, Mark);
    }

    [Fact]
    public void SlowMotionSpendsTheChargeForASecondOfGameTime()
    {
        level.TakeOff();
        MoveTo(-50, 80, 30);
        // The right horizontal flick provides the charge that Button2 spends. The press is
        // expected to drop timeScale to 0.2, spawn one CameraSlow clone and show X0, and 170 steps
        // later both are undone.
        Stick("RightHorizontalJoy1", -1);
        Level.Press("Button2Joy1");
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(1, Count("CameraSlow(Clone)"));
        Assert.Equal("X0", level.slowMotion.text);
        Engine.Step(170);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Count("CameraSlow(Clone)"));
    }

    [Fact]
    public void SlowMotionNeedsAChargeOneLocalPlayerAndALevelGame()
    {
        level.TakeOff();
        MoveTo(-50, 80, 30);
        // A press with no charge changes nothing. The upward flick then supplies one, so the later
        // presses are refused only for gameType 1, and then for two local players with gameType 2.
        Level.Press("Button2Joy1");
        Assert.Equal(1f, Time.timeScale);
        Stick("RightVerticalJoy1", 1);
        level.data.gameType = 1;
        Level.Press("Button2Joy1");
        Assert.Equal(1f, Time.timeScale);
        level.data.gameType = 2;
        BaseGamePad.instance.localPlayers = 2;
        Level.Press("Button2Joy1");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheParachuteBrakesAndALevelTouchdownWinsTheLevel()
    {
        level.data.LandObjective = true;
        level.TakeOff();
        MoveTo(-50, 30, 100);
        OpenParachute();
        Engine.Step(30);
        // The fall speed after 30 steps under the open parachute is the baseline; holding Button3
        // for 30 more must make the vertical velocity larger, that is, less downward.
        float fall = body.velocity.y;
        Input.SetButton("Button3Joy1", true);
        Engine.Step(30);
        Assert.True(body.velocity.y > fall);
        Input.SetButton("Button3Joy1", false);
        Assert.True(level.landingLight.activeSelf);
        // With LandObjective set, the touchdown must show the win screen, copy Player1ppt into the
        // shown points and the user's score, and write 2 to Mark.
        StepUntil(() => level.winScreen.activeSelf);
        Assert.True(level.winScreen.activeSelf);
        Assert.Equal(level.points.text, level.data.Player1ppt.ToString());
        Assert.Equal(level.data.Player1ppt, level.data.currentUser.score);
        Assert.Equal(2, Mark);
    }

    [Fact]
    public void PlayerTwosLandingScoresForPlayerTwo()
    {
        // MultiPlayer 1 puts the glider under player two, so the parachute opens with Button3Joy2
        // and the points go to Player2ppt, leaving Player1ppt at 0.
        level.glider.MultiPlayer = 1;
        level.TakeOff();
        MoveTo(0, 20, 30);
        Engine.Step(10);
        MoveTo(-50, 20, 100);
        OpenParachute("Button3Joy2");
        StepUntil(() => level.winScreen.activeSelf);
        Assert.True(level.data.Player2ppt > 0);
        Assert.Equal(0, level.data.Player1ppt);
    }

    [Fact]
    public void HittingTheSlopeCrashesIntoARagDoll()
    {
        level.TakeOff();
        // Button1 is held through the crash. It is released and stepped once before the press on
        // the fail screen, so that press starts from a released button.
        Input.SetButton("Button1Joy1", true);
        // At (2.7, 60, 30) the glider meets the slope within two steps. The rag doll is expected
        // to leave at a speed of 185 to 195 and take the follow camera, with the score left at 0
        // and no parachute wreck.
        MoveTo(2.7f, 60, 30);
        Engine.Step(2);
        GameObject ragDoll = Engine.Objects.Single(g => g.name == "RagDoll(Clone)");
        Assert.InRange(ragDoll.GetComponent<Rigidbody>().velocity.magnitude, 185, 195);
        Assert.Same(ragDoll.transform, level.follow.target);
        Assert.True(level.control.playerCrashed);
        // A destroyed Unity object tests false, so this checks that the glider is gone.
        Assert.False(level.glider);
        Assert.Equal(0, level.data.currentUser.score);
        Assert.Equal(0, Count("ParachuteCrash(Clone)"));
        Engine.Step();
        Assert.True(level.failScreen.activeSelf);
        Assert.True(level.control);
        Input.SetButton("Button1Joy1", false);
        Engine.Step();
        // The press on the fail screen is expected to destroy the controller. A newly built level
        // must then start on WaitForStart and a Button1 press, which shows as its follow camera
        // turning on.
        Level.Press("Button1Joy1");
        Assert.False(level.control);
        Level next = Level.Build();
        Engine.Step();
        next.glider.SendMessage("WaitForStart");
        Level.Press("Button1Joy1");
        Assert.True(next.follow.enabled);
    }

    [Fact]
    public void AnUnalignedTouchdownWrecksTheParachute()
    {
        level.TakeOff();
        MoveTo(-50, 20, 100);
        OpenParachute();
        // A 30 degree pitch at touchdown under the parachute must destroy the glider, spawn one
        // ParachuteCrash clone and show the fail screen, with Mark still 0.
        level.glider.transform.eulerAngles = new Vector3(30, 0, 0);
        StepUntil(() => !level.glider);
        Assert.Equal(1, Count("ParachuteCrash(Clone)"));
        Assert.True(level.failScreen.activeSelf);
        Assert.Equal(0, Mark);
    }

    [Fact]
    public void WaterSplashesAndFails()
    {
        level.TakeOff();
        // A height of 0.4 at x = -400, z = 300 is expected to count as water. That gives two
        // SplashWater clones, one CameraSplash clone, one splash02Official and one ughMan object,
        // no glider and the fail screen.
        MoveTo(-400, 0.4f, 300);
        Engine.Step(2);
        Assert.Equal(2, Count("SplashWater(Clone)"));
        Assert.Equal(1, Count("CameraSplash(Clone)"));
        Assert.Equal(1, Count("splash02Official"));
        Assert.Equal(1, Count("ughMan"));
        Assert.False(level.glider);
        Assert.True(level.failScreen.activeSelf);
    }

    [Fact]
    public void ObjectivesAndRingsCount()
    {
        level.data.extraObjective = "Reach the tower";
        level.data.LevelRings = 1;
        // The objective is a 4 by 4 by 4 trigger box at (-50, 60, 60); flying into it must destroy
        // it.
        Collider objective = Level.Box("Objective", "Untagged", new Vector3(-50, 60, 60), new Vector3(4, 4, 4));
        objective.isTrigger = true;
        // The ring marker is a SpriteTarget on a camera tagged CameraRing. Ring2 starts inactive
        // at zero scale as the nextRing of Ring1, whose trigger hoop sits at (-50, 40, 100).
        Camera ringCamera = Level.Add<Camera>("CameraRing");
        ringCamera.tag = "CameraRing";
        SpriteTarget marker = ringCamera.gameObject.AddComponent<SpriteTarget>();
        RingPlace ring = Level.Add<RingPlace>("Ring1");
        Collider hoop = Level.Box("RingCollider", "Untagged", new Vector3(-50, 40, 100), new Vector3(4, 4, 4));
        hoop.isTrigger = true;
        // The parent setter keeps the world pose, so the hoop stays at (-50, 40, 100) under the
        // ring.
        hoop.transform.parent = ring.transform;
        RingPlace next = Level.Add<RingPlace>("Ring2");
        next.transform.localScale = Vector3.zero;
        next.gameObject.SetActive(false);
        ring.nextRing = next.gameObject;
        level.TakeOff();
        MoveTo(-50, 60, 60);
        Engine.Step(2);
        Assert.False(objective);
        MoveTo(-50, 40, 100);
        Engine.Step(2);
        // Passing the hoop is expected to create one RingCleared and activate Ring2. Ring1 must be
        // gone within 40 steps with Ring2 grown to unit scale, and the marker must be on Ring2
        // within 40 more.
        Assert.Equal(1, Count("RingCleared"));
        Assert.True(next.gameObject.activeSelf);
        Engine.Step(40);
        Assert.False(ring);
        Assert.Equal(Vector3.one, next.transform.localScale);
        Engine.Step(40);
        Assert.Same(next.transform, marker.target);
        level.control.AddObjective();
        level.control.CheckCompletion();
        Assert.Equal(2, Mark);
    }

    [Theory]
    [InlineData("Pouso", true)]
    [InlineData("boat", false)]
    public void AMovingLandingRidesThePadAndTheBoatCrashes(string part, bool lands)
    {
        GameObject vehicle = new GameObject("Vehicle") { tag = "vehicle" };
        // Both boxes are 10 by 2 by 10 with centres at height 5, so their tops are at 6 and the
        // glider is set 0.4 above the chosen one.
        Collider pad = Level.Box("Pouso", "Untagged", new Vector3(-50, 5, 120), new Vector3(10, 2, 10));
        Collider boat = Level.Box("boat", "Untagged", new Vector3(-50, 5, 140), new Vector3(10, 2, 10));
        // The vehicle is at the origin and the parent setter keeps world positions, so both boxes
        // stay where they were placed.
        pad.transform.parent = boat.transform.parent = vehicle.transform;
        level.TakeOff();
        MoveTo(-50, 20, 100);
        OpenParachute();
        Transform target = part == "Pouso" ? pad.transform : boat.transform;
        MoveTo(-50, 6.4f, target.position.z);
        Engine.Step(2);
        Assert.Equal(lands, level.winScreen.activeSelf);
        Assert.Equal(!lands, level.failScreen.activeSelf);
        if (!lands) return;
        // On the pad the glider is expected to become its child, so moving the vehicle 10 along x
        // carries the glider from -50 to -40.
        Assert.Same(pad.transform, level.glider.transform.parent);
        vehicle.transform.position += new Vector3(10, 0, 0);
        Assert.Equal(-40, level.glider.transform.position.x, 3);
    }

    [Fact]
    public void AnEscapePushesTheGliderUpWhileAnyAreLeft()
    {
        // Each display gets two TextMesh labels in its xText field; the second of each is read
        // after the escape, and the pub's first after savemode changes.
        ButtonEscape button = Level.Add<ButtonEscape>("ButtonEscape");
        TextMesh[] labels = { button.gameObject.AddComponent<TextMesh>(), Level.Add<TextMesh>("Shadow") };
        Level.Set(button, "xText", labels);
        EscapeButtonPub pub = Level.Add<EscapeButtonPub>("EscapePub");
        TextMesh[] pubLabels = { pub.gameObject.AddComponent<TextMesh>(), Level.Add<TextMesh>("PubShadow") };
        Level.Set(pub, "xText", pubLabels);
        level.data.savemode = 1;
        level.TakeOff();
        MoveTo(-50, 60, 60);
        // With savemode 1, one click spends the only escape. After three steps that leaves
        // savemode 0, both second labels at x0, SaveMe on and the vertical velocity at 0.
        button.SendMessage("OnMouseDown");
        Engine.Step(3);
        Assert.Equal(0, level.data.savemode);
        Assert.Equal("x0", labels[1].text);
        Assert.Equal("x0", pubLabels[1].text);
        Assert.True(level.animator.GetBool("SaveMe"));
        Assert.Equal(0, body.velocity.y, 3);
        // Sixty steps later SaveMe is off, and a click with none left must neither set it again
        // nor change savemode.
        Engine.Step(60);
        Assert.False(level.animator.GetBool("SaveMe"));
        button.SendMessage("OnMouseDown");
        Engine.Step(2);
        Assert.False(level.animator.GetBool("SaveMe"));
        Assert.Equal(0, level.data.savemode);
        // Raising savemode to 3 by hand must show x3 on the pub's first label after one step.
        level.data.savemode = 3;
        Engine.Step();
        Assert.Equal("x3", pubLabels[0].text);
    }
}
