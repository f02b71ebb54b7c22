/*
 * A second banner that runs the same openLiuChen state machine as xiaoLaBaShowMgr, but for
 * labaLvList[2] (level 3). It uses an inspector-assigned mBoard, retires through
 * SysmoveMsgInReserve, replays from SysreserveLabaList when idle, and holds each message for its
 * own time. If the board is still open, state 0 goes to 1 then 33, reusing it; otherwise it goes
 * 2, 30, 31. The board is hidden only when state 0 finds no message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xiaoLaBaSysShow : MonoBehaviour
{
    public static xiaoLaBaSysShow Inst = null;

	public static xiaoLaBaSysShow inst{
		get	{
			return Inst;
		}
	}

    /// <summary>
    /// 消息不显示后的缓存队列,新太喇叭上限。
    /// </summary>
    public int reserveOldMsgLv = 5;
    /// <summary>
    /// reserveOldMsgCount caps SysreserveLabaList.
    /// </summary>
    public int reserveOldMsgCount = 6;
    /// <summary>
    /// 空闲的时间,小于指定时间将在缓存队列中循环
    /// </summary>
    public float beIdleTime = 4f;
    /// <summary>
    /// 消息停留时间
    /// </summary>
    public float msgStopTime = 6f;
    /// <summary>
    /// 飘动时间
    /// </summary>
    public float msgFlyTime = 0.5f;
	/// <summary>
	/// Duration in seconds of the slide out in state 3.
	/// </summary>
	public float msgFlyOut = 5f;

    public xiaoLaBaInput msgInputBoard;


	/// <summary>
	/// new message
	/// </summary>
	public UILabel SysLabel;

	/// <summary>
	/// Must be assigned; while it is null, Update does nothing.
	/// </summary>
	public GameObject mBoard;
	private TweenScale mBoardSprite;
	private TweenAlpha mLaBaIcon;

	private float moveYBottom,moveYCenter,moveYTop;

    float beIdleAge = 0;
    float msgStopAge = 0;
    float msgFlyAge = 0;
    float msgFlyOutAge = 0;
	float iconAppAge = 0;

	float sysmoveXBottom,sysmoveXCenter,sysmoveXtop;

    int curLvSysList = 0;
	int sysLiuChen = 0;
    
    int curLvList = 0;
    int curUseLabelIdx = 0;

    int openLiuChen = 0;
    /// <summary>
    /// Stays true while the board is shown, letting consecutive messages skip reopening it.
    /// </summary>
    bool openBoard = false;
    xiaoLaBaMsg curMsg = null;
    xiaoLaBaMsg sysMsg = null;
    UILabel labelNew;
    UILabel labelOld;
	bool NowIsPause = false;
	bool oldisshow = false;
	
	void Awake(){
		// SysLabel must already be assigned when Awake runs.
		SysLabel.gameObject.SetActive(false);
		
		openBoard = false;

		Inst = this;
	}

	void OnDestroy(){
		Inst = null;
	}
	// Use this for initialization
	void Start () {

	}

    /// <summary>
    /// Clears mBoard, so Update stays idle until mBoard is assigned again.
    /// </summary>
    public void CloseUI(){
		openLiuChen = 0;
		if (mBoard != null)
		{
			mBoard.gameObject.SetActive(false);
			mBoard = null;
		}
    }
	
	public void PauseXiaolaba(bool ispause)
	{
		NowIsPause = ispause;
		
		if(mBoard != null && mBoard.gameObject.activeInHierarchy && ispause)
		{
			oldisshow = true;
			mBoard.gameObject.SetActive(false);
		}
		
		if(!ispause && oldisshow)
		{
			oldisshow = false;
			if (mBoard != null)
			{
				mBoard.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// 更新小喇叭内容
	/// </summary>
    void Update () {
		if (NowIsPause){
			return;
		}
		if (mBoard == null){
			return;
		}

		float tt;
		Vector3 tempPos;
		switch (openLiuChen){
			case 0:
				List<List<xiaoLaBaMsg>> list = xiaoLaBaMgr.inst.labaLvList;
				// Same replay rule as xiaoLaBaShowMgr: repeat 2 shows a message three times.
				if (curMsg != null && curMsg.curRepeat > 0){
					curMsg.curRepeat -= 1;
				}else{
					if (curMsg != null)	{
						if (curLvList > 0){
							if (curLvList == reserveOldMsgLv){
								xiaoLaBaMgr.inst.SysmoveMsgInReserve(curMsg, curLvList, reserveOldMsgCount);
							}else{
								xiaoLaBaMgr.inst.popAMessage(curMsg);
							}
						}else{
							curMsg.resetRepeat();
						}
					}
					curMsg = null;
					curLvList = -1;
					for (int i = list.Count-1; i >-1; --i){
						// Only index 2 (level 3) is examined; its first message is chosen and
						// curLvList becomes 3.
						if (i == 2){
							List<xiaoLaBaMsg> tempList = list[i];
							for (int j = 0; j < tempList.Count; ++j){
								curMsg = tempList[0];
								curLvList = i+1;
								break;
							}
						}
						if (curMsg != null){
							break;
						}
					}
				}

				msgStopAge = 0;
				msgFlyAge = 0;

					if (curMsg == null){
						mBoard.gameObject.SetActive(false);
						openBoard = false;
                        beIdleAge = 0;
                        openLiuChen = 41;
					}else{
						// The board stays visible between back-to-back messages.
						if (openBoard && curMsg != null)
						{
						openLiuChen = 1;
						}
						else{
                        openLiuChen = 2;
			        }
                    }
			break;
			case 1:
				SysLabel.text = curMsg.lastMsg;
				SysLabel.gameObject.SetActive(true);

				msgFlyAge = 0;
				openLiuChen = 33;
			break;
			case 33:
				msgFlyAge += Time.deltaTime;
				if (msgFlyAge >= msgFlyTime){
					msgStopAge = 0;
					openLiuChen = 40;
					msgFlyAge = msgFlyTime;
				}
				tt = msgFlyAge / msgFlyTime;
				tempPos = SysLabel.transform.localPosition;
				// Slides from 800 to 0; with msgFlyTime 0.5, x is 400 at 0.25 s.
				tempPos.x = Mathf.Lerp(800,0 , tt);
				
				SysLabel.transform.localPosition = tempPos;
			break;
			case 34:
			break;
            case 2:
				mBoard.gameObject.SetActive(true);
                openBoard = true;
                openLiuChen = 30;
            break;
			case 30:
				SysLabel.gameObject.SetActive(true);

				SysLabel.text = curMsg.lastMsg;

				msgFlyAge = 0;
				openLiuChen = 31;
			break;
			case 31:
				msgFlyAge += Time.deltaTime;
				if (msgFlyAge >= msgFlyTime){
					msgStopAge = 0;
					openLiuChen = 40;
					msgFlyAge = msgFlyTime;
				}
				tt = msgFlyAge / msgFlyTime;
				tempPos = SysLabel.transform.localPosition;
				tempPos.x = Mathf.Lerp(800,0, tt);
				SysLabel.transform.localPosition = tempPos;
			break;
			case 40:
				msgStopAge += Time.deltaTime;
				// The hold uses the per-message time from the config, in seconds.
				if (msgStopAge >= curMsg.time){
					msgFlyOutAge = 0;
					openLiuChen = 3;
				}
			break;
			case 3:
				msgFlyOutAge += Time.deltaTime;
				if (msgFlyOutAge >= msgFlyOut){
					openLiuChen = 0;
					msgFlyOutAge = msgFlyOut;
				}
				tt = msgFlyOutAge / msgFlyOut;
				tempPos = SysLabel.transform.localPosition;
				
				// After 2.5 s of a 5 s msgFlyOut, x is -600.
				tempPos.x = Mathf.Lerp(0, -1200, tt);
				
				SysLabel.transform.localPosition = tempPos;
				
			break;
            case 41:
                // Any queued message at any level returns to state 0.
                if (xiaoLaBaMgr.inst.allListCount > 0){
                    openLiuChen = 0;
                }else{
                    beIdleAge += Time.deltaTime;
                    if (beIdleAge >= beIdleTime){
                        List<xiaoLaBaMsg>  tempList = xiaoLaBaMgr.inst.SysreserveLabaList;
                        if (tempList.Count > 0){
                            curMsg = tempList[UnityEngine.Random.Range(0, tempList.Count)];
                            curLvList = -1;
                            openLiuChen = 2;
						}else{
							openLiuChen = 0;
						}
                    }
                }
            break;
		}

	}
}
