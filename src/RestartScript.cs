/*
 * Runs the end-of-round screen. It either continues at once or waits for a positive or negative
 * input, then forwards the matching message name to the object tagged controlApp through
 * SendMessage. Start stops replay recording and caches the controlApp object and GameData, which
 * every later handler relies on. The parameterless private methods are never called in this class;
 * they can be reached by name through SendMessage to forward continue, back or share requests,
 * spawn the submit prefab, or hide the submit button.
 */
using UnityEngine;

public class RestartScript : MonoBehaviour
{
    public string msgToSend = "RestartGame";
    public string msgToSendNegative = "ExitGame";
    private GameObject control;
    [SerializeField]
    private GameObject SubmitPref;
    [SerializeField]
    private GameObject SubmitScoreButton;
    private bool positiveButton;
    private bool negativeButton;
    private GameData getGameData;

    public bool useNegative;
    public bool autoContinue;
    public bool showButtons;

    private void Start()
    {
        ControlApp.instance.StopRecordingReplay();
        control = GameObject.FindGameObjectWithTag("controlApp");
        getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
        // With autoContinue set, all child objects are destroyed and the continue message goes out
        // at once; Update then returns early on every frame.
        if (autoContinue)
        {
            foreach (Transform child in this.transform)
            {
                Destroy(child.gameObject);
            }
            control.SendMessage(msgToSend, SendMessageOptions.DontRequireReceiver);
        }

    }
    private void EarnEscape()
    {
		AdManager.instance.ShowRewardADS();
		AdManager.instance.showAdsCount = 0;
    }

    private void SubmitScore()
    {
        GameObject newSubmitPref = Instantiate(SubmitPref);
        // The spawned prefab becomes a child of this object rather than a scene root.
        newSubmitPref.transform.parent = this.transform;

    }

    private void ShareReplay()
    {
        control.SendMessage("ShareReplay", SendMessageOptions.DontRequireReceiver);
    }

    private void Continue()
    {
        control.SendMessage(msgToSend, SendMessageOptions.DontRequireReceiver);
    }
    private void Back()
    {
        control.SendMessage(msgToSendNegative, SendMessageOptions.DontRequireReceiver);
    }
    private void ScoreSubmitted()
    {
        SubmitScoreButton.SetActive(false);
    }

    private void Update()
    {
        // Input is ignored while paused, when continuing automatically, and when showButtons is
        // set.
        if (getGameData.isPaused) return;
        if (autoContinue) return;
        if (showButtons) return;
        // Button states are refreshed only when forceJoystick is set; otherwise the fields keep
        // their last values, which start as false.
        if (getGameData.forceJoystick)
        {
            // A left mouse click also counts as the positive input.
            positiveButton = BaseGamePad.instance.JoyData[0].button1 || Input.GetMouseButtonDown(0);
            negativeButton = BaseGamePad.instance.JoyData[0].button2;
        }
        if (positiveButton)
        {
            control.SendMessage(msgToSend, SendMessageOptions.DontRequireReceiver);
        }


        // The negative message is sent only when useNegative is enabled, even if the button is
        // pressed.
        if (useNegative && negativeButton)
        {
            control.SendMessage(msgToSendNegative, SendMessageOptions.DontRequireReceiver);
        }

    }

}
