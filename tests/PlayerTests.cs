/*
 * Flies the keyboard-driven Player in a small scene built by the constructor: a bird at height 100
 * with gravity off, a follow camera, and Dead, Splash and PauseMenu prefabs wired into the Player.
 * Tests set axes, buttons and keys, step frames, and check pitch, velocity, animator flags,
 * Player1ppt points, spawned clones and the loaded level. Gravity is off, so physics does not pull
 * the body's velocity down.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The keyboard glider (Player).
/// </summary>
public class PlayerTests : Scene
{
    readonly GameData data;
    readonly SmoothFollow2 follow;
    readonly Player player;
    readonly Rigidbody body;

    public PlayerTests()
    {
        data = Level.Controller();
        follow = Level.Add<SmoothFollow2>("Main Camera");
        follow.tag = "MainCamera";
        follow.gameObject.AddComponent<Camera>();
        GameObject bird = new GameObject("Bird");
        bird.transform.position = new Vector3(0, 100, 0);
        body = bird.AddComponent<Rigidbody>();
        body.useGravity = false;
        bird.AddComponent<BoxCollider>();
        bird.AddComponent<AudioSource>();
        player = bird.AddComponent<Player>();
        player.anim = bird.AddComponent<Animator>();
        player.anim.Play("idle");
        GameObject dead = Engine.Prefab("Dead");
        dead.AddComponent<Rigidbody>().useGravity = false;
        player.dead = dead.transform;
        player.Splash = Engine.Prefab("Splash").transform;
        GameObject menu = Engine.Prefab("PauseMenu");
        menu.tag = "ScreenMenu";
        player.PauseMenu = menu.transform;
        Engine.Step();
    }

    [Fact]
    public void SteeringStaysInThePitchBand()
    {
        Input.SetAxis("Vertical", 1);
        Engine.Step(300);
        // Full nose-down input holds forward.y between -0.85 and -0.75, and the body moves along
        // forward at speed 10.
        Assert.InRange(player.transform.forward.y, -0.85f, -0.75f);
        Assert.Equal(player.transform.forward * 10, body.velocity);
        Input.SetAxis("Vertical", -1);
        Engine.Step(300);
        // Full nose-up input stops between 0.15 and 0.25.
        Assert.InRange(player.transform.forward.y, 0.15f, 0.25f);
    }

    [Fact]
    public void ATrickPlaysAndScoresOnceRaisedByTheProximityLevel()
    {
        // A terrain cliff at x 21 lies near the bird; with it the roll is expected to score 500 ×
        // 5 = 2500.
        Level.Box("Cliff", "terrain", new Vector3(21, 100, 100), new Vector3(2, 200, 400));
        Input.SetAxis("Horizontal", 1);
        Input.SetButton("Fire3", true);
        Engine.Step(3);
        Input.SetAxis("Horizontal", 0);
        Input.SetButton("Fire3", false);
        Assert.True(player.anim.GetBool("RollRight"));
        Assert.Equal(500 * 5, data.Player1ppt);
        // A back flip asked for straight after the roll must not play and must add no points.
        Input.SetKey("left shift", true);
        Input.SetKey("down", true);
        Engine.Step();
        Input.SetKey("down", false);
        Engine.Step(3);
        Assert.False(player.anim.GetBool("BackFlipP"));
        Assert.Equal(500 * 5, data.Player1ppt);
    }

    [Fact]
    public void AnArrowReleasedOnAFrameWithoutAPhysicsStepStillFlips()
    {
        Input.SetKey("left shift", true);
        Input.SetKey("down", true);
        // Steps until Time.frameCount is 6, whatever the constructor already used, so the release
        // falls on frame 7.
        Engine.Step(6 - Time.frameCount);
        // Frame 7 runs no physics step: 60 frames a second against 50 steps.
        Input.SetKey("down", false);
        Engine.Step(2);
        Assert.True(player.anim.GetBool("BackFlipP"));
        // With no terrain nearby the flip scores 1000.
        Assert.Equal(1000, data.Player1ppt);
    }

    [Fact]
    public void Fire1OpensOnePauseMenuAndAfterTheRunReturnReloads()
    {
        Level.Press("Fire1");
        // A second Fire1 press must not add a second menu.
        Level.Press("Fire1");
        Assert.Equal(1, Count("PauseMenu(Clone)"));
        // After finishedP the body stops within two frames, and return then reloads Game.
        player.SendMessage("finishedP");
        Engine.Step(2);
        Assert.Equal(Vector3.zero, body.velocity);
        Input.SetKey("return", true);
        Engine.Step();
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void WaterSplashesAndLeavesTheBody()
    {
        // A trigger box 2 units ahead along z.
        Level.Box("Lake", "water", new Vector3(0, 100, 2), new Vector3(4, 4, 1)).isTrigger = true;
        Engine.Step(10);
        Assert.Equal(1, Count("Splash(Clone)"));
        GameObject dead = Engine.Objects.Single(g => g.name == "Dead(Clone)");
        // The dead body is expected to move on at z velocity 100, and the Player object is gone.
        Assert.Equal(100, dead.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.False(player);
    }

    [Fact]
    public void TouchingTheGroundWithoutTheParachuteCrashes()
    {
        // Ground box just under the bird, touched within the first frames.
        Level.Box("Ground", "terrain", new Vector3(0, 99, 0), new Vector3(10, 1.2f, 10));
        Engine.Step(2);
        Assert.Equal("Dead(Clone)", GameObject.FindWithTag("Player").name);
        // After the crash the Player-tagged object is the dead clone and the follow camera's
        // distance is 4.
        Assert.Equal(4, follow.distance);
        Assert.False(player);
    }
}
