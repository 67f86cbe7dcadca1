/*
 * Checks small props, effects and helpers one at a time: each test adds a component to a fresh
 * object, steps frames and compares transforms, material floats, renderer settings, files or
 * return values. Where fields must be set before a component first runs, the object is built
 * inactive and activated afterwards. Utils and ContentManager are called directly, without
 * stepping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Props, effects and utilities.
/// </summary>
public class PropTests : Scene
{
    [Fact]
    public void RotatorsTurnAtTheirRates()
    {
        RotateObjY y = Level.Add<RotateObjY>("Y");
        TrophyRotate trophy = Level.Add<TrophyRotate>("Trophy");
        RotateObjXYZ xyz = Level.Add<RotateObjXYZ>("XYZ");
        xyz.rotateValue = new Vector3(0, 0, 1);
        EolicaRotate turbine = Level.Add<EolicaRotate>("Turbine");
        Engine.Step(60);
        // After 60 frames RotateObjY is expected at 50 degrees and TrophyRotate at 100, to two
        // decimals.
        Assert.Equal(50, y.transform.eulerAngles.y, 2);
        Assert.Equal(100, trophy.transform.eulerAngles.y, 2);
        // rotateValue (0, 0, 1) gives 60 degrees after 60 frames, one per frame.
        Assert.Equal(60, xyz.transform.eulerAngles.z, 2);
        Engine.Step(150);
        // The turbine is only checked to have left 0.
        Assert.NotEqual(0, turbine.transform.eulerAngles.z);
    }

    [Fact]
    public void TheTribalCutoffSweepsDownAndBackUp()
    {
        Renderer renderer = Level.Add<Renderer>("Tribal");
        renderer.gameObject.AddComponent<TribalAnimation>();
        Engine.Step(60);
        // Precision 1 rounds to one decimal, so these check 0.7, 0.1 and 0.5: down by frame 300,
        // back up by frame 360.
        Assert.Equal(0.667f, renderer.material.GetFloat("_Cutoff"), 1);
        Engine.Step(240);
        Assert.Equal(0.123f, renderer.material.GetFloat("_Cutoff"), 1);
        Engine.Step(60);
        Assert.Equal(0.456f, renderer.material.GetFloat("_Cutoff"), 1);
    }

    [Fact]
    public void TheWaterSplashScreenShowsItsEffectThenGoes()
    {
        Camera camera = Level.Add<Camera>("SplashCamera");
        camera.gameObject.SetActive(false);
        WaterSplashScreen splash = camera.gameObject.AddComponent<WaterSplashScreen>();
        splash.display = Level.Add<Renderer>("Display");
        camera.gameObject.SetActive(true);
        // Display hidden at activation, shown after 5 frames with _Effect 0.04, and the component
        // destroyed 6 frames later.
        Assert.False(splash.display.enabled);
        Engine.Step(5);
        Assert.True(splash.display.enabled);
        Assert.Equal(0.04f, splash.display.material.GetFloat("_Effect"), 3);
        Engine.Step(6);
        Assert.False(splash);
    }

    [Fact]
    public void WindSwaysTheWingBones()
    {
        windWing wing = Level.Add<windWing>("Wing");
        wing.boneLegR = Level.Child("LegR", wing.transform).transform;
        wing.BoneLegL = Level.Child("LegL", wing.transform).transform;
        wing.BoneWingLeg = Level.Child("WingLeg", wing.transform).transform;
        wing.BoneWingArmR = Level.Child("ArmR", wing.transform).transform;
        wing.BoneWingArmL = Level.Child("ArmL", wing.transform).transform;
        // Leg bones at y -1 and 1, both at z 2.
        wing.boneLegR.position = new Vector3(0, -1, 2);
        wing.BoneLegL.position = new Vector3(0, 1, 2);
        Engine.Step(30);
        float wind = wing.BoneWingArmR.localPosition.x;
        // The arm's x stays within -1.2..1.8 and has moved off -1.2; the WingLeg bone takes that
        // x, with the legs' middle y of 0 and their shared z of 2.
        Assert.InRange(wind, -1.2f, 1.8f);
        Assert.NotEqual(-1.2f, wind);
        Assert.Equal(new Vector3(wind, 0, 2), wing.BoneWingLeg.position);
    }

    [Fact]
    public void DisplayHelpersSetTheirValues()
    {
        BringTextToFront front = Level.Add<Renderer>("Text").gameObject.AddComponent<BringTextToFront>();
        front.layer = 5;
        front.SortingLayerID = 2;
        Camera camera = Level.Add<Camera>("Hud");
        camera.transform.position = new Vector3(3, 4, -10);
        camera.orthographic = true;
        camera.orthographicSize = 4.5f;
        // Created inactive so side, mainCam and difference are set before the pivots first run.
        PivotScreen[] pivots = { Level.Child("TopRight", null, false).AddComponent<PivotScreen>(), Level.Child("BottomLeft", null, false).AddComponent<PivotScreen>() };
        pivots[0].side = PivotScreen.screenSide.topRight;
        pivots[1].side = PivotScreen.screenSide.bottomLeft;
        foreach (PivotScreen pivot in pivots)
        {
            pivot.mainCam = camera;
            pivot.difference = new Vector3(1, 1, 0);
            pivot.transform.position = new Vector3(0, 0, 5);
            pivot.gameObject.SetActive(true);
        }
        TestBar bar = Level.Add<TestBar>("Bar");
        bar.BarAnimation = bar.gameObject.AddComponent<Animation>();
        bar.anim = 0.05f;
        TimeController time = Level.Add<TimeController>("Time");
        time.timercontrol = 0.5f;
        Engine.Step();
        Assert.Equal(5, front.GetComponent<Renderer>().sortingOrder);
        Assert.Equal(2, front.GetComponent<Renderer>().sortingLayerID);
        // The expected values imply a half-height of 4.5 and a half-width of 8: top-right x = 3 +
        // 8 + 1 = 12, y = 4 + 4.5 + 1 = 9.5; bottom-left x = 3 - 8 + 1 = -4, y = 4 - 4.5 + 1 =
        // 0.5; both add difference and keep z 5.
        Assert.Equal(new Vector3(12, 9.5f, 5), pivots[0].transform.position);
        Assert.Equal(new Vector3(-4, 0.5f, 5), pivots[1].transform.position);
        // anim 0.05 shows as time 0.01; below, 1.5 shows as 0.99.
        Assert.Equal(0.01f, bar.BarAnimation["BarAnimation"].time);
        Assert.Equal(0.5f, Time.timeScale);
        bar.anim = 1.5f;
        Engine.Step();
        Assert.Equal(0.99f, bar.BarAnimation["BarAnimation"].time);
    }

    [Fact]
    public void SoundsPlayAndTheRagDollSplashesInWater()
    {
        Level.Controller();
        Level.Add<CallSound>("Explosion");
        GameObject ragDoll = new GameObject("RagDoll");
        ragDoll.AddComponent<Rigidbody>();
        ragDoll.AddComponent<BoxCollider>();
        AudioSource cry = ragDoll.AddComponent<AudioSource>();
        RagDollControl control = ragDoll.AddComponent<RagDollControl>();
        control.SoundList = new[] { Resources.Load<AudioClip>("crash") };
        control.PlayerSplash = Engine.Prefab("Splash");
        Level.Box("Lake", "water", new Vector3(0, -2, 0), new Vector3(10, 2, 10));
        Engine.Step();
        // One explode1 object exists after the first frame, and the rag doll plays its only clip,
        // crash.
        Assert.Equal(1, Count("explode1"));
        Assert.Equal("crash", cry.clip.name);
        Assert.True(cry.isPlaying);
        Engine.Step(60);
        // After 60 frames in the lake two splash clones exist and the rag doll is destroyed.
        Assert.Equal(2, Count("Splash(Clone)"));
        Assert.False(ragDoll);
    }

    [Fact]
    public void BTakesANumberedScreenshot()
    {
        ScreenShot shot = Level.Add<ScreenShot>("Shot");
        shot.namet = "Test";
        // b is down on the first frame and up on the second, then down again, giving two presses
        // and the files -0 and -1.
        for (int i = 0; i < 2; i++)
        {
            Input.SetKey("b", i == 0);
            Engine.Step();
        }
        Input.SetKey("b", true);
        Engine.Step();
        Assert.True(File.Exists("ScreenshotTest-1.png"));
        // Both files are removed so the working folder is left as found.
        File.Delete("ScreenshotTest-0.png");
        File.Delete("ScreenshotTest-1.png");
    }

    [Fact]
    public void UtilitiesStampShuffleAndShare()
    {
        // The time 03:04:05.678 ends as 030405 followed by 6780: fourteen date-and-time digits
        // plus four fraction digits make 18 characters, as the next check also expects for the
        // current time.
        Assert.Equal("202401020304056780", Utils.GetTimestamp(new DateTime(2024, 1, 2, 3, 4, 5, 678)));
        Assert.Equal(18, Utils.GetTimestamp().Length);
        List<int> items = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
        Utils.Shuffle(items);
        // Sorting after the shuffle shows no item was lost or duplicated.
        items.Sort();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, items);
        // A null list must be accepted without an exception.
        Utils.Shuffle<int>(null);
        // Repeated calls to Shared return one instance.
        Assert.Same(ContentManager.Shared(), ContentManager.Shared());
    }
}
