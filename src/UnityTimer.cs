/*
 * Counts up in 0.1 steps, adding at most one step per frame once each tenth of a second passes,
 * unless stopTimer is set, and shows whole seconds as mm:ss after a "Tempo: " label.
 */
using UnityEngine;

public class UnityTimer : MonoBehaviour {

    public TextMesh textTimer;
    public float timeCount;
    public string Thetimer;
    private float nextFire = 0.0f;
    private float fireRate = 0.1f;
    public bool stopTimer ;

	// Use this for initialization
	void Start () 
	{
        timeCount = 0f;	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (stopTimer == false)
        {
            if (Time.time > nextFire)
            {
                nextFire = Time.time + fireRate;
                timeCount += 0.1f;

            }


        }

        // Truncates to whole seconds; e.g. 75.3 shows 01:15.
        int intTime = (int)timeCount;
        int minutes = intTime / 60;
        int seconds = intTime % 60;

        
        textTimer.text = "Tempo: ";
        Thetimer = string.Format("{0:00}:{1:00}", minutes,seconds);
        textTimer.text += Thetimer;
        
	}
}
