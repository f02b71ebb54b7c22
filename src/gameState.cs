/*
 * Tracks the game phase, shows the UI root that matches each new phase, and counts play time.
 * Start registers the static instance and enters the start phase. Update then adds frame time to
 * gameStartTime only while the phase is gs_gaming.
 */
using UnityEngine;

public class gameState : MonoBehaviour 
{
	public enum game_state
	{
		gs_loading=1,
		gs_start=2,				//游戏刚开始状态，等到按钮以后进入load或者gaming
		gs_gaming=3,			//游戏中
		gs_gameend=4,			//游戏内结束
		gs_max
	}
	private game_state _curState;
	
	//游戏开始时间记录
	public float gameStartTime=0;

	public GameObject ui_gameStart=null;
	public GameObject ui_gaming=null;
	public GameObject ui_gameOver=null;
	public GameObject hostHero=null;
	
	public static gameState Inst=null;
	
	public static gameState inst
	{
		get
		{
			return gameState.Inst;
		}
	}

	public game_state curState
	{
		get
		{
			return _curState;
		}
		set
		{
			// Assigning the phase it already has returns here, so the UI toggles and the timer
			// reset run only on a real change.
			if(_curState == value)
				return;
			
			_curState = value;
			
			if (_curState == game_state.gs_start)
			{
				ui_gameOver.SetActive(false);
				ui_gameStart.SetActive(true);
				ui_gaming.SetActive(false);
				gameStartTime=0;
			}

			if(_curState==game_state.gs_gaming)
			{
				ui_gaming.SetActive(true);

				ui_gameStart.SetActive(false);
				ui_gameOver.SetActive(false);
			}

			// Ending leaves ui_gaming as it was and keeps gameStartTime, which stops growing
			// because Update counts only in gs_gaming.
			if(_curState==game_state.gs_gameend)
			{
				ui_gameStart.SetActive(false);
				ui_gameOver.SetActive(true);
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		gameState.Inst=this;

		gameStartTime=0;
		// _curState starts at 0, which no member uses, so this assignment passes the equality
		// check and shows the start UI.
		curState=game_state.gs_start;
	}
	void updateGameLogic()
	{

	}
	// Update is called once per frame
	void Update () 
	{
		if(curState==game_state.gs_gaming)
		{
			updateGameLogic();

			gameStartTime+=Time.deltaTime;
		}
	}
}
