/*
 * Restores normal time, then relays a numbered menu choice upward by message: 0 sends PauseGame
 * with argument 0, 1 sends RestartGame, 2 sends ExitGame.
 */
using UnityEngine;

public class PauseMenuOPT : MonoBehaviour {
	GameData getGameData;
	// Use this for initialization
	void Start () {
		getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
	}
	
	void SetOptions(int action)
	{
		// Runs for any action; a value outside 0 to 2 only resets the time scale.
		Time.timeScale = 1f;
		if(action == 0){
			//计算值中计算操作,不关注。单纯的SendMessageUpwards中包含对应的函数 ,然后调用
			SendMessageUpwards("PauseGame", 0, SendMessageOptions.RequireReceiver);
		}
		if (action == 1)
		{     //重启游戏
			SendMessageUpwards("RestartGame");
		
		}
		if (action == 2)
		{    //退出游戏
			SendMessageUpwards("ExitGame");
		}
	}
}
