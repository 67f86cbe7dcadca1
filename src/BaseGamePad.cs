using UnityEngine;

/// <summary>
/// One player's pad: the three buttons held and both sticks.
/// </summary>
public class JoyState
{
    public bool button1;
    public bool button2;
    public bool button3;
    public Vector2 leftVector;
    public Vector2 rightVector;
}

/// <summary>
/// Reads both players' joysticks every frame into JoyData, kept through level loads.
/// </summary>
public class BaseGamePad : MonoBehaviour
{
    public static BaseGamePad instance;

    public enum gMode { touch, mobileGyro, gamePad }
    public gMode gameMode;
    public int localPlayers = 1;
    public bool usingRightStick;
    public JoyState[] JoyData = { new JoyState(), new JoyState() };
    private bool reading = true;

    void Awake()
    {
        if (instance != null) return;
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (!reading)
            return;
        usingRightStick = false;
        for (int i = 0; i < JoyData.Length; i++)
        {
            string joy = "Joy" + (i + 1);
            JoyData[i].leftVector = new Vector2(Input.GetAxis("Horizontal" + joy), Input.GetAxis("Vertical" + joy));
            JoyData[i].rightVector = new Vector2(Input.GetAxis("RightHorizontal" + joy), Input.GetAxis("RightVertical" + joy));
            JoyData[i].button1 = Input.GetButton("Button1" + joy);
            JoyData[i].button2 = Input.GetButton("Button2" + joy);
            JoyData[i].button3 = Input.GetButton("Button3" + joy);
            if (JoyData[i].rightVector != Vector2.zero)
                usingRightStick = true;
        }
    }

    public void disableGamePad()
    {
        reading = false;
        usingRightStick = false;
        JoyData = new JoyState[] { new JoyState(), new JoyState() };
    }

    //the options screen stores 1 for the remote and 2 for the gamepad
    public void SetPlatformGamePad()
    {
        reading = true;
        gameMode = (gMode)GameData.instance.gameMode;
    }
}
