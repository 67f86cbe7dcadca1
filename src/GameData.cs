using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The user's saved record: name, best score, ad mode and the state and points of the 14 levels.
/// </summary>
[Serializable]
public class UserData
{
    public string name = string.Empty;
    public int score;
    public int AdMode;
    public int[] levels = new int[14];
    public int[] levelPoints = new int[14];
}

/// <summary>
/// Game-wide state on the object tagged "GameController": kept through level loads, plays music
/// and sounds, and saves the user to a JSON file in persistentDataPath.
/// </summary>
public class GameData : MonoBehaviour
{
    public static GameData instance;

    public UserData currentUser = new UserData();
    public int savemode;
    public bool forceJoystick;
    public bool LoadingOn;
    public bool stopUpdates;
    public bool isPaused;
    public bool slowMotion;
    public bool isGamePad;
    public bool LandObjective;
    public int gameType; //0 levels, 1 two players, 2 adrenaline
    public int gameMode;
    public int players;
    public int screenTipLoad;
    public int level;
    public int LevelRings;
    public int LevelScore;
    public string LevelTrick = "None";
    public string extraObjective = string.Empty;
    public string lastMenu;
    public int Player1ppt;
    public int Player2ppt;

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "user.json"); }
    }

    void Awake()
    {
        // Only the first copy stays; the copy that comes with a reloaded scene goes.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        forceJoystick = !Application.isMobilePlatform;
        if (File.Exists(SavePath))
            currentUser = JsonUtility.FromJson<UserData>(File.ReadAllText(SavePath));
    }

    public void SaveUserData()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(currentUser));
    }

    public void ChangeMusic(string name)
    {
        AudioSource music = GetComponent<AudioSource>();
        music.clip = Resources.Load<AudioClip>(name);
        music.Play();
    }

    public void PlaySound(string name)
    {
        NewSound(name);
    }

    public void PlaySoundNoDestroy(string name)
    {
        DontDestroyOnLoad(NewSound(name));
    }

    //a new object plays the clip and goes when it ends
    private GameObject NewSound(string name)
    {
        GameObject sound = new GameObject(name);
        AudioSource source = sound.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>(name);
        source.Play();
        Destroy(sound, source.clip.length);
        return sound;
    }
}
