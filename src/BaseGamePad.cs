using System.Collections.Generic;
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
    private readonly List<string> heldAtCrash = new List<string>();

    void Awake()
    {
        if (instance != null) return;
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        usingRightStick = false;
        for (int i = 0; i < JoyData.Length; i++)
        {
            string joy = "Joy" + (i + 1);
            JoyData[i].leftVector = new Vector2(Input.GetAxis("Horizontal" + joy), Input.GetAxis("Vertical" + joy));
            JoyData[i].rightVector = new Vector2(Input.GetAxis("RightHorizontal" + joy), Input.GetAxis("RightVertical" + joy));
            JoyData[i].button1 = Read("Button1" + joy);
            JoyData[i].button2 = Read("Button2" + joy);
            JoyData[i].button3 = Read("Button3" + joy);
            if (JoyData[i].rightVector != Vector2.zero)
                usingRightStick = true;
        }
    }

    //a button held when the pads are let go counts again once it has been released
    private bool Read(string button)
    {
        bool held = Input.GetButton(button);
        if (!held)
            heldAtCrash.Remove(button);
        return held && !heldAtCrash.Contains(button);
    }

    public void disableGamePad()
    {
        usingRightStick = false;
        for (int i = 1; i <= JoyData.Length; i++)
            for (int b = 1; b <= 3; b++)
                if (Input.GetButton("Button" + b + "Joy" + i))
                    heldAtCrash.Add("Button" + b + "Joy" + i);
        JoyData = new JoyState[] { new JoyState(), new JoyState() };
    }

    //the options screen stores 1 for the remote and 2 for the gamepad
    public void SetPlatformGamePad()
    {
        gameMode = (gMode)GameData.instance.gameMode;
    }
}
