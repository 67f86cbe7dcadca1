/*
 * Flies a character each physics step. Three raycasts measure how close terrain is, and that
 * closeness drives a score multiplier and the engine pitch. Input steers the character and starts
 * tricks that add points to GameData, and the parachute flags switch to slower steering and
 * braking. Update records arrow-key releases in keysUp; FixedUpdate reads them and then clears the
 * list. Water or a crash swaps the object for the dead prefab and destroys it, while finishedP
 * stops all motion and turns menu input into a level reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	public float speed = 0.6f;
	public float ForwardSpeed = 10f;
	public Animator anim;
	private AnimatorStateInfo currentBaseState; 
	/// <summary>
	/// Compared against the base layer's current state so tricks and idle requests happen only from
	/// idle.
	/// </summary>
	static int idleState = Animator.StringToHash("Base Layer.idle"); 
	private bool netJumpRotate;
	private bool netJumpSit;
	private float netDirection;
	private bool manobra;
	public Transform dead;
	private bool isDead;
	private bool onParachute;
	private bool openingP;
	public Transform parachutePref; //used for renderer
	public Transform parachuteScale;
	private SmoothFollow2 camDist;
	private bool pouso;
	/// <summary>
	/// Time until which a near-pass streak stays open; each counted near pass pushes it 3 seconds
	/// ahead.
	/// </summary>
	private float bufferTrick;
	/// <summary>
	/// Counts near passes within the open streak window and is reset to zero once bufferTrick
	/// lapses.
	/// </summary>
	private int mutiplier;
	/// <summary>
	/// Earliest time the next near pass may count, so passes score at most once per second.
	/// </summary>
	private float waitSec;
	private int[] ptsArray;
	private bool finished = true;
	public Transform Splash;
	private bool tibum;
	private AudioSource Music;
	private static bool locked = true;//是否锁定
	private bool lockBody;
	private List<KeyCode> keysUp = new List<KeyCode>();//arrow keys released since the last physics step
	static KeyCode[] arrows = {KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.RightArrow};

	public AudioClip[] Musics;
	public AudioClip musicClip;
	public AudioClip musicWIN;

	//菜单界面
	public Transform PauseMenu;

	void Start () {
		manobra = false;
		pouso = false;
		finished = false;
		camDist = (SmoothFollow2)Camera.main.GetComponent("SmoothFollow2");
		bufferTrick = Time.time;
		mutiplier = 0;
		Music = GetComponent<AudioSource>();
	}
	
	void FixedUpdate () {
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0); //起飞状态
		RaycastHit h;
		Vector3 dRay = Vector3.zero;
		if(Physics.Raycast(transform.position,-transform.right,out h, 100)){
			if(h.distance > 0 && h.transform.tag == "terrain"){
				// A terrain hit stores 100 minus its distance, so nearer terrain gives a larger
				// value: a hit at 20 stores 80. Any other hit stores 0.
				dRay.x = -(-100 + h.distance);
			}
			else{
				dRay.x = 0;
			}
			// A hit closer than 7 units, on any surface, counts as a near pass unless the
			// parachute is opening.
			if(h.distance < 7 && waitSec < Time.time && !openingP){//不算分
				mutiplier++;
				waitSec = Time.time + 1f;
				bufferTrick = Time.time + 3f;
			}
		}
		if(Physics.Raycast(transform.position,transform.right,out h, 100)){
			if(h.distance > 0 && h.transform.tag == "terrain"){
				dRay.y = -(-100 + h.distance);
			}
			else{
				dRay.y = 0;
			}
			if(h.distance < 7 && waitSec < Time.time && !openingP){//不算分
				mutiplier++;
				waitSec = Time.time + 1f;
				bufferTrick = Time.time + 3f;
			}
		}
		if(Physics.Raycast(transform.position,-transform.up,out h, 100)){
			if(h.distance > 0 && h.transform.tag == "terrain"){
				dRay.z = -(-100 + h.distance);
			}
			else{
				dRay.z = 0;
			}
			if(h.distance < 7 && waitSec < Time.time && !openingP){//不算分
				mutiplier++;
				waitSec = Time.time + 1f;
				bufferTrick = Time.time + 3f;
			}
		}
		// Components 80, 0, 0 give 80 / 20 = 4. pitchBonus uses integer division (4 gives 2, and 5
		// also gives 2) and is taken before the cap of 6 below.
		int displayInt = Mathf.RoundToInt(dRay.magnitude / 20);
		float pitchBonus = displayInt/2;
		float speedCalc = Mathf.Abs(transform.forward.y*2);
		if(displayInt > 6){
			displayInt = 6;
		}
		if(!openingP){
			GetComponent<AudioSource>().pitch = pitchBonus + 1 + speedCalc;
			// When the window lapses the streak ends: counts from 1 to 39 only print, and the
			// count resets either way.
			if(bufferTrick < Time.time){
				if(mutiplier >= 1 && mutiplier < 40){
					print("add points");
				}
				mutiplier = 0;
			}
		}
		if(finished){
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}else{
			GetComponent<Rigidbody>().velocity = transform.forward * ForwardSpeed;
		}
		if(!onParachute){//降落伞
			float pitch = (Input.GetAxis("Vertical")  / 2);//方向
			// Ignores negative pitch input while forward.y is above 0.2 and positive input while
			// it is below -0.8, which bounds how steep climbs and dives get.
			if(transform.forward.y > 0.2 && pitch  < 0){
				pitch = 0;
			}
			if(transform.forward.y < -0.8 && pitch > 0){
				pitch = 0;
			}
			Vector3 newDirection = new Vector3(pitch, 0, - (Input.GetAxis("Horizontal") / 2));
			transform.Rotate(newDirection);//以物体方向为方向旋转？
			// Yaws and rolls by minus right.y degrees, so a banked wing both turns the heading and
			// eases the bank; level wings add nothing.
			transform.Rotate(0, -transform.right.y, -transform.right.y);//以物体右边为方向旋转？
			//可以前滚翻后滚翻等操作
			if((Input.GetKey("left shift")  && keysUp.Contains(KeyCode.DownArrow)) || (Input.GetAxis("Vertical") < -0.8 && Input.GetButton("Fire3"))) { 
				if(!manobra && currentBaseState.nameHash == idleState){//idle
					anim.SetBool("BackFlipP",true);//后滚翻
					AddPoints(1000,displayInt);
					manobra = true;
				}
			}
			if((Input.GetKey("left shift")  && keysUp.Contains(KeyCode.UpArrow)) || (Input.GetAxis("Vertical") > 0.8 && Input.GetButton("Fire3"))) { 
				if(!manobra && currentBaseState.nameHash == idleState){
					anim.SetBool("FrontFlip",true);
					AddPoints(1000,displayInt);
					manobra = true;
				}
			}
			if((Input.GetKey("left shift")  && keysUp.Contains(KeyCode.LeftArrow)) || (Input.GetAxis("Horizontal") < -0.8 && Input.GetButton("Fire3"))) { 
				if(!manobra && currentBaseState.nameHash == idleState){
					anim.SetBool("RollLeft",true);
					AddPoints(500,displayInt);
					manobra = true;
				}
			}
			if((Input.GetKey("left shift")  && keysUp.Contains(KeyCode.RightArrow)) || (Input.GetAxis("Horizontal") > 0.8 && Input.GetButton("Fire3"))) { 
				if(!manobra && currentBaseState.nameHash == idleState){
					anim.SetBool("RollRight",true);
					AddPoints(500,displayInt);
					manobra = true;
				}
			}
			if((Input.GetKey(KeyCode.Z) && keysUp.Contains(KeyCode.DownArrow)) || (Input.GetAxis("Vertical") < -0.8 && Input.GetButton("Jump"))) { 
				if(!manobra && currentBaseState.nameHash == idleState){
					anim.SetBool("backC",true);
					AddPoints(500,displayInt);
					manobra = true;
				}
			}
			// Holding forward raises speed by 0.01 per step up to 1. Releasing resets both speeds
			// and requests idle when no trick is running.
			if(Input.GetAxis("Vertical") > 0){
				if(speed < 1f){
					speed += 0.01f;
				}
				if(ForwardSpeed < 4){
					ForwardSpeed += 0.001f;
				}
			}else{
				speed = 0.6f;
				ForwardSpeed = 10;
				if(!manobra && currentBaseState.nameHash == idleState){
					anim.SetBool("idle",true);
				}
			}
		}else{
			// While idle, the canopy shows and grows by 0.1 per axis each step: from zero, six
			// steps give a length of about 1.04, which stops the growth.
			GetComponent<AudioSource>().pitch = 0.7f + speedCalc;//速度改变音调
			if(currentBaseState.nameHash == idleState) {
				parachutePref.GetComponent<Renderer>().enabled =  true;
				if(parachuteScale.localScale.magnitude < 1){
					parachuteScale.localScale += new Vector3(0.1f, 0.1f, 0.1f);
				}
			} 
			// Any streak in progress is dropped rather than scored under the parachute.
			if(mutiplier >= 1 && mutiplier < 40){
				mutiplier = 0;
			}
			if(openingP){
				if(!pouso){
					if(ForwardSpeed > 10f){
						ForwardSpeed -= 0.1f;
					}
					float pitch = (Input.GetAxis("Vertical")  / 2);
					// Braking lowers speed slowly toward 0.1; otherwise speed drifts toward 0.2.
					// OnCollisionEnter accepts a landing only below 0.21.
					if (Input.GetKey("space") || Input.GetButton("Fire2")){//控制速度
						if(speed > 0.1f){//横向速度改变
							speed -= 0.001f;//加减速
						}
					} else if(speed > 0.2f) {
						speed -= 0.01f;
					}else if(speed < 0.2f) {
						speed += 0.01f;
					}
					if(transform.forward.y > 0.15 && pitch < 0){
						pitch = 0;
					}
					if(transform.forward.y < -0.4 && pitch > 0){
						pitch = 0;
						}
					Vector3 newDirection = new Vector3(pitch, 0, -(Input.GetAxis("Horizontal") / 2));
					transform.Rotate(newDirection);
					transform.Rotate(0, -transform.right.y, -transform.right.y);
				}
			}
		}
		// Releases are consumed here so each one triggers a trick in only one step.
		keysUp.Clear();
	}	
	void OnTriggerEnter(Collider other){
		// tibum keeps a second water contact from spawning another splash and corpse.
		if(other.tag == "water" && !tibum){
				Instantiate(Splash,transform.position,Quaternion.identity);
				GameObject d = Instantiate(dead,transform.position,transform.rotation).gameObject;
				if(openingP){
					d.GetComponent<Rigidbody>().velocity = d.transform.forward * 30;
				}
				else{
					d.GetComponent<Rigidbody>().velocity = d.transform.forward * 100;
				}
				tibum = true;
				Music.volume = 0.18f;
				Destroy(gameObject);
		}
	}
	void OnCollisionEnter(Collision other){
		// A landing needs an open parachute, speed under 0.21 and up.y above 0.96. It freezes
		// rotation and slows forward motion to 1.5; any other contact crashes.
		if(openingP && speed < 0.21) {
			if(transform.up.y > 0.96 && !pouso){ //if rotation is not facing vertically, bird crashed
				pouso  = true;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
				ForwardSpeed = 1.5f;

			}
			else{
					
					if(!isDead && !tibum){
					crash();
					}
				}
		}else{//没打开降落伞
			if(!isDead && !tibum){
				crash();
			}
		}
	}
	/// <summary>
	/// Replaces the player with the dead prefab, tagged Player and launched at forward speed 100,
	/// and pulls the camera in to distance 4. Destroy takes effect at the end of the frame, so
	/// isDead is still set.
	/// </summary>
	void crash(){
		camDist.distance = 4f;
		GameObject d = Instantiate(dead,transform.position,transform.rotation).gameObject;
		d.GetComponent<Rigidbody>().velocity = d.transform.forward * 100;
		d.tag = "Player";
		Destroy(gameObject);
		isDead = true;
	}
	/// <summary>
	/// Matches crash, but the debris moves at 30 and the music volume is lowered.
	/// </summary>
	void crashSuave(){
		camDist.distance = 4f;
		GameObject d = Instantiate(dead,transform.position,transform.rotation).gameObject;
		d.GetComponent<Rigidbody>().velocity = d.transform.forward * 30;
		d.tag = "Player";
		Music.volume = 0.18f;
		Destroy(gameObject);
		isDead = true;
	}
	/// <summary>
	/// Adds a × (b + 1): a backflip at proximity 4 adds 1000 × 5 = 5000.
	/// </summary>
	void AddPoints(int a, int b){
		GameData.instance.Player1ppt += a * (b + 1);
	}
	/// <summary>
	/// Takes children 1 to 7 of parachuteScale and skips child 0; fewer than eight children make
	/// GetChild throw.
	/// </summary>
	void ParaquedasJoint(){
		ParachuteParts = new Transform[7];
		ParachuteParts[0] = parachuteScale.GetChild(1);
		ParachuteParts[1] = parachuteScale.GetChild(2);
		ParachuteParts[2] = parachuteScale.GetChild(3);
		ParachuteParts[3] = parachuteScale.GetChild(4);
		ParachuteParts[4] = parachuteScale.GetChild(5);
		ParachuteParts[5] = parachuteScale.GetChild(6);
		ParachuteParts[6] = parachuteScale.GetChild(7);
	}

	private Transform[] ParachutePivots;//伞部，物体伞
	private Transform[] ParachuteParts;//伞的绳索，伞的各个部分
	private Material colorMat;
	/// <summary>
	/// 设置暂停菜单
	/// </summary>
	void Update() {
		// A key-up lasts one frame, which may run no physics step or several; it is kept for the
		// next FixedUpdate.
		foreach (KeyCode k in arrows)
			if (Input.GetKeyUp(k)) keysUp.Add(k);
		// Opens a menu only when no object tagged ScreenMenu exists, so pause menus don't stack.
		// After finishing, the same input reloads the Game scene instead.
		if (Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.Escape))//打开菜单
        {
            //如果当前界面上没有菜单界面
            if (!GameObject.FindGameObjectWithTag("ScreenMenu"))
            {
                if (!finished)
                {
					//实例化暂停菜单
                    Instantiate(PauseMenu);
                }
                else
                {
					//重新加载该关卡
					Application.LoadLevel("Game");
                }
            }
        }

        // Fire3 also starts tricks in flight, but here it does something only after finishing.
        if (Input.GetButtonDown("Fire3") || Input.GetKeyDown(KeyCode.Return))
        {
            if (finished)
            {
                Application.LoadLevel("Game");
            }
        }
    }

	/// <summary>
	/// Once set, FixedUpdate zeroes velocity and the menu and confirm inputs reload the level.
	/// </summary>
	void finishedP() {
		finished = true;
	}
		
}
