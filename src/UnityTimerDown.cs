/*
 * Counts timeCount down by 0.1 per elapsed tenth of a second, at most once a frame, and shows it
 * as mm:ss. Below 11 it sends lessMinuteLeft once; below zero it sends TimeOver once, shows 0:00
 * and freezes.
 */
using UnityEngine;

public class UnityTimerDown : MonoBehaviour {

    public TextMesh timerText;
    public float timeCount;
    private float nextFire = 0.0f;
    private float fireRate = 0.1f;
    
    public bool stopTimer = false;
    
    private bool timeOver = false;
    private bool lastSeconds = false;
	// Use this for initialization
	void Start () {
        timeOver = false;
        lastSeconds = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (timeOver)
            {
                return;
            }
        if(stopTimer ==false)
        {
            if(Time.time > nextFire)
            {
                nextFire = Time.time + fireRate;
                timeCount -= 0.1f;
                
            }
        }
        
        int intTime = (int)timeCount;
        int minutes = intTime / 60;
        int seconds = intTime % 60;
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        // Both messages can fire in the same frame, and the text set here stays because every
        // later Update returns early.
        if(!timeOver && timeCount < 0)
            {
                this.SendMessage("TimeOver");
                timerText.text = "0:00";
                timeOver = true;
            }
        if(!lastSeconds && timeCount < 11)
            {
                this.SendMessage("lessMinuteLeft");
                lastSeconds = true;
            }
        
	}
}
