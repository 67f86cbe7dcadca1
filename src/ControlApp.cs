using System.Collections;
using UnityEngine;
using UnityEngine.Apple.ReplayKit;

/// <summary>
/// Runs a level's round on the object tagged "controlApp": counts the objectives and rings,
/// decides the round when it ends, pauses, restarts, exits and drives the replay recording.
/// </summary>
public class ControlApp : MonoBehaviour
{
    public static ControlApp instance;

    public bool playerCrashed;
    public GameObject winScreen;
    public GameObject failScreen;
    public GameObject pauseMenu;

    private int objectives;
    private int ringsCleared;
    private int playersEnded;
    private bool completed;
    private bool roundOver;
    private int roundPoints;
    private int pauseFrame = -1;

    void Awake()
    {
        instance = this;
    }

    public void AddObjective()
    {
        objectives++;
    }

    //all the level's rings count one objective
    public void AddRingCleared()
    {
        ringsCleared++;
        if (ringsCleared == GameData.instance.LevelRings)
            AddObjective();
    }

    //one objective each for the extra objective, the rings, the trick and the score the level sets, and one for the landing
    public void CheckCompletion()
    {
        GameData getGameData = GameData.instance;
        int levelObjectives = 1;
        if (getGameData.extraObjective != string.Empty) levelObjectives++;
        if (getGameData.LevelRings > 0) levelObjectives++;
        if (getGameData.LevelTrick != "None") levelObjectives++;
        if (getGameData.LevelScore > 0) levelObjectives++;
        if (objectives < levelObjectives)
            return;

        completed = true;
        UserData user = getGameData.currentUser;
        user.levels[getGameData.level] = 2;
        if (roundPoints > user.levelPoints[getGameData.level])
            user.levelPoints[getGameData.level] = roundPoints;
        getGameData.SaveUserData();
    }

    public void SendPointsSingle(int points)
    {
        roundPoints = points;
        EndRound(1);
    }

    public void Failed()
    {
        EndRound(1);
    }

    public void FailedNoCount()
    {
        EndRound(1);
    }

    public void TimeOver()
    {
        EndRound(BaseGamePad.instance.localPlayers);
    }

    public void lessMinuteLeft()
    {
        GameData.instance.PlaySound("lessMinuteLeft");
    }

    private void EndRound(int players)
    {
        playersEnded += players;
        if (roundOver || playersEnded < BaseGamePad.instance.localPlayers)
            return;
        roundOver = true;
        StartCoroutine(ShowResult());
    }

    //waits for the end of the frame, so that every objective of a landing has counted
    private IEnumerator ShowResult()
    {
        yield return new WaitForEndOfFrame();
        if (completed)
            winScreen.SetActive(true);
        else
            failScreen.SetActive(true);
    }

    public void PauseGame(int player)
    {
        //every player's pack asks in the same frame: the pause toggles once
        if (pauseFrame == Time.frameCount)
            return;
        pauseFrame = Time.frameCount;
        GameData.instance.isPaused = !GameData.instance.isPaused;
        Time.timeScale = GameData.instance.isPaused ? 0 : 1;
        pauseMenu.SetActive(GameData.instance.isPaused);
    }

    public void RestartGame()
    {
        Unpause();
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void ExitGame()
    {
        Unpause();
        Application.LoadLevel("MenuLevels");
    }

    private void Unpause()
    {
        GameData.instance.isPaused = false;
        Time.timeScale = 1;
    }

    public void StartRecordingReplay()
    {
        ReplayKit.StartRecording();
    }

    public void StopRecordingReplay()
    {
        if (ReplayKit.isRecording)
            ReplayKit.StopRecording();
    }

    public void ShareReplay()
    {
        if (ReplayKit.recordingAvailable)
            ReplayKit.Preview();
    }
}
