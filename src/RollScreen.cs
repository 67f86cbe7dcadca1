/*
 * Slides this object between two fixed x positions with iTween, switching direction on each call
 * to RollIt, and mirrors the state into GameDataStatic.instructionScreen. Start triggers one roll
 * straight away. The moving flag blocks new rolls until MoveCompleted, named as iTween's
 * oncomplete callback, clears it.
 */
using UnityEngine;

public class RollScreen : MonoBehaviour
{

    public bool show;
    private GameObject _myGameObj;

    private bool moving;
    public float value;



    private void Start()
    {

        moving = false;
        _myGameObj = this.gameObject;

        RollIt();
    }



    private void RollIt()
    {

        if (moving) return;

        if (!show)
        {
            show = true;
            moving = true;
            // On the showing path the flag becomes false at once; on the hiding path it changes
            // only in MoveCompleted, after the slide has finished.
            GameDataStatic.instructionScreen = !show;
            iTween.MoveTo(_myGameObj, iTween.Hash("x", 26.05444f, "time", 1, "oncomplete", "MoveCompleted", "oncompletetarget", _myGameObj));
        }
        else
        {
            show = false;
            moving = true;
            iTween.MoveTo(_myGameObj, iTween.Hash("x", 15.68195f, "time", 1, "oncomplete", "MoveCompleted", "oncompletetarget", _myGameObj));
        }
    }
    private void MoveCompleted()
    {

        moving = false;
        GameDataStatic.instructionScreen = !show;
    }

}
