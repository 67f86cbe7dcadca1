/*
 * Plays a round's end through ControlApp and the screens Level.Build wires to it: objectives,
 * rings and points decide between the win and fail screens, and the countdown and the player count
 * can also end the round. PauseMenuOPT, RestartScript and the player packs pause, resume, restart
 * or leave. Each test starts after one frame on the built level. Results are read from the
 * screens' active state, GameData, Time.timeScale, the loaded level and, after Engine.Reset, the
 * saved user.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Apple.ReplayKit;
using Xunit;

/// <summary>
/// The round: ControlApp, RestartScript, PauseMenuOPT, PlayerPack and PlayerPackGlider.
/// </summary>
public class RoundTests : Scene
{
    readonly Level level;
    readonly ControlApp control;

    public RoundTests()
    {
        level = Level.Build();
        control = level.control;
        Engine.Step();
    }

    [Fact]
    public void AllObjectivesWinKeepTheBestPointsAndSave()
    {
        level.data.level = 3;
        level.data.LevelScore = 100;
        level.data.LevelRings = 2;
        level.data.currentUser.levelPoints[3] = 9000;
        // Two objectives and points over LevelScore are met, but only one of the two rings, so the
        // first check must not win.
        control.AddRingCleared();
        control.AddObjective();
        control.SendPointsSingle(5000);
        control.AddObjective();
        control.CheckCompletion();
        Assert.False(level.winScreen.activeSelf);
        control.AddRingCleared();
        control.CheckCompletion();
        Engine.Step();
        Assert.True(level.winScreen.activeSelf);
        Assert.False(level.failScreen.activeSelf);
        // After a reload the level mark is 2 and the old 9000 points stay, as 5000 is lower.
        Engine.Reset();
        GameData saved = Level.Controller();
        Assert.Equal(2, saved.currentUser.levels[3]);
        Assert.Equal(9000, saved.currentUser.levelPoints[3]);
    }

    [Fact]
    public void ALandingShortOfTheObjectivesFails()
    {
        level.data.LevelScore = 100;
        // 50 of the required 100 points fail the round and leave level 0's mark at 0.
        control.SendPointsSingle(50);
        control.AddObjective();
        control.CheckCompletion();
        Engine.Step();
        Assert.True(level.failScreen.activeSelf);
        Assert.Equal(0, level.data.currentUser.levels[0]);
    }

    [Fact]
    public void TwoPlayersGetOneScreenWhenBothHaveEnded()
    {
        // With two local players the first Failed shows nothing; the screen comes with the second
        // player's FailedNoCount.
        BaseGamePad.instance.localPlayers = 2;
        control.Failed();
        Engine.Step();
        Assert.False(level.failScreen.activeSelf);
        control.FailedNoCount();
        Engine.Step();
        Assert.True(level.failScreen.activeSelf);
    }

    [Fact]
    public void TheCountdownEndsTheRound()
    {
        UnityTimerDown timer = control.gameObject.AddComponent<UnityTimerDown>();
        timer.timerText = control.gameObject.AddComponent<TextMesh>();
        // 11.25 s left: 20 frames at 60 a second take about 0.33 s, leaving about 10.9 s, shown as
        // "00:10" together with one lessMinuteLeft object.
        timer.timeCount = 11.25f;
        Engine.Step(3);
        Assert.Equal(0, Count("lessMinuteLeft"));
        Engine.Step(17);
        Assert.Equal("00:10", timer.timerText.text);
        Assert.Equal(1, Count("lessMinuteLeft"));
        // 14 s more runs the clock out: "0:00" and the fail screen, with no change in the
        // following 30 frames.
        Engine.Step(14 * 60);
        Assert.Equal("0:00", timer.timerText.text);
        Assert.True(level.failScreen.activeSelf);
        Engine.Step(30);
        Assert.Equal("0:00", timer.timerText.text);
    }

    [Fact]
    public void VPausesAndTheMenuResumes()
    {
        PlayerPack pack = Level.Add<PlayerPack>("PlayerPack");
        pack.camHud = Level.Add<Camera>("HudCamera");
        pack.playerNumber = 1;
        Level.Add<PlayerPack>("PlayerPack0").camHud = Level.Add<Camera>("HudCamera0");
        // Press and release in separate frames, so each call is one fresh press.
        void PressV()
        {
            Input.SetKey("v", true);
            Engine.Step();
            Input.SetKey("v", false);
            Engine.Step();
        }
        Engine.Step();
        // Pack number 1 puts its HUD camera on layer 10 and culls every other layer.
        Assert.Equal(10, pack.camHud.gameObject.layer);
        Assert.Equal(1 << 10, pack.camHud.cullingMask);
        PressV();
        Assert.True(level.data.isPaused);
        Assert.Equal(0, Time.timeScale);
        Assert.True(level.pauseMenu.activeSelf);
        // A second V resumes; a third pauses again so that the menu's option 0 can be checked as
        // resume.
        PressV();
        Assert.False(level.data.isPaused);
        PressV();
        level.pauseMenu.SendMessage("SetOptions", 0);
        Assert.False(level.data.isPaused);
        Assert.Equal(1, Time.timeScale);
        Assert.False(level.pauseMenu.activeSelf);
    }

    [Theory]
    [InlineData(1, "Level1")]
    [InlineData(2, "MenuLevels")]
    public void ThePauseMenuRestartsOrExits(int option, string next)
    {
        // Pauses without any player pack; option 1 reloads Level1 and option 2 returns to
        // MenuLevels, and either way control is destroyed, the pause is cleared and time runs
        // again.
        control.PauseGame(0);
        Engine.Step();
        level.pauseMenu.SendMessage("SetOptions", option);
        Engine.Step();
        Assert.Equal(next, Application.loadedLevelName);
        Assert.False(control);
        Assert.False(level.data.isPaused);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheGliderPackPausesOnlyWithForceJoystick()
    {
        Level.Add<PlayerPackGlider>("PlayerPackGlider");
        level.data.forceJoystick = false;
        Engine.Step();
        Input.SetKey("v", true);
        Engine.Step();
        Assert.False(level.data.isPaused);
        level.data.forceJoystick = true;
        // The key is released for a frame so that the next press counts as new once forceJoystick
        // is on.
        Input.SetKey("v", false);
        Engine.Step();
        Input.SetKey("v", true);
        Engine.Step();
        Assert.True(level.data.isPaused);
    }

    [Fact]
    public void TheScreenStopsTheReplayAndButton1OrAClickRestarts()
    {
        control.StartRecordingReplay();
        // Showing the win screen stops the recording; a mouse click then reloads Level1.
        level.winScreen.SetActive(true);
        Engine.Step();
        Assert.False(ReplayKit.isRecording);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.False(control);
    }

    [Fact]
    public void Button2BacksOutOnlyWithUseNegative()
    {
        RestartScript screen = level.failScreen.GetComponent<RestartScript>();
        level.failScreen.SetActive(true);
        Input.SetButton("Button2Joy1", true);
        // Holding Button2 does nothing while useNegative is false; once it is true, MenuLevels
        // loads.
        Engine.Step(2);
        Assert.True(control);
        screen.useNegative = true;
        Engine.Step(2);
        Assert.Equal("MenuLevels", Application.loadedLevelName);
    }

    [Fact]
    public void AutoContinueRemovesTheButtonsAndContinues()
    {
        level.failScreen.GetComponent<RestartScript>().autoContinue = true;
        level.failScreen.SetActive(true);
        Engine.Step();
        // autoContinue strips the screen's children and reloads Level1 in the first frame.
        Assert.Equal(0, level.failScreen.transform.childCount);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.False(control);
    }

    [Fact]
    public void SubmittingParentsTheFormAndHidesTheButton()
    {
        RestartScript screen = level.winScreen.GetComponent<RestartScript>();
        screen.showButtons = true;
        level.winScreen.SetActive(true);
        Engine.Step();
        screen.SendMessage("SubmitScore");
        // The form is added as the screen's second child; ScoreSubmitted then hides the first, the
        // button.
        Assert.Equal("Submit(Clone)", level.winScreen.transform.GetChild(1).name);
        screen.SendMessage("ScoreSubmitted");
        Assert.False(level.winScreen.transform.GetChild(0).gameObject.activeSelf);
        screen.SendMessage("ShareReplay");
    }

    [Fact]
    public void OnlyAFinishedAdEarnsAnEscape()
    {
        AdManager.instance.showAdsCount = 4;
        level.winScreen.GetComponent<RestartScript>().showButtons = true;
        level.winScreen.SetActive(true);
        // Without a finished ad, EarnEscape leaves savemode at 0 and resets showAdsCount to 0;
        // with ShowResult.Finished it sets savemode to 1.
        level.winScreen.SendMessage("EarnEscape");
        Assert.Equal(0, level.data.savemode);
        Assert.Equal(0, AdManager.instance.showAdsCount);
        Advertisement.SetAnswer(ShowResult.Finished);
        level.winScreen.SendMessage("EarnEscape");
        Assert.Equal(1, level.data.savemode);
    }
}
