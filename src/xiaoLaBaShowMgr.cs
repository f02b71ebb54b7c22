/*
 * Shows queued messages from xiaoLaBaMgr one at a time through a state machine in Update, keyed by
 * openLiuChen. State 0 replays or picks a message, 2 opens the board, and 30 sets the label text
 * and computes fly-out timing. Then 31 slides the label in, 40 holds it, and 3 slides it out and
 * returns to 0. State 41 waits while nothing is queued and, after beIdleTime, replays a random
 * reserved message. Finished messages are retired through xiaoLaBaMgr; clearMessage stops the
 * banner via CloseUI and PauseXiaolaba freezes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xiaoLaBaShowMgr : MonoBehaviour
{
    public static xiaoLaBaShowMgr Inst = null;

	public static xiaoLaBaShowMgr inst{
		get	{
			return Inst;
		}
	}

    /// <summary>
    /// 消息不显示后的缓存队列,新太喇叭上限。
    /// </summary>
    public int reserveOldMsgLv = 5;
    /// <summary>
    /// reserveOldMsgLv is compared with a finished message's level to choose reserving over
    /// popping; reserveOldMsgCount caps reserveLabaList.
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
    public float msgFlyTime = 10f;
    /// <summary>
    /// Set by CheckTime from the message length.
    /// </summary>
    public float msgFlyOutTime;

    public xiaoLaBaInput msgInputBoard;


	/// <summary>
	/// new message
	/// </summary>
	public UILabel CurMsgLabel;

	UILabel[] mScrollInfo = new UILabel[2];

	private GameObject mBoard;
	private TweenScale mBoardSprite;
	private TweenAlpha mLaBaIcon;

	private float moveYBottom,moveYCenter,moveYTop;

    /// <summary>
    /// Each age accumulates Time.deltaTime only while its state runs.
    /// </summary>
    float beIdleAge = 0;
    float msgStopAge = 0;
    float msgFlyAge = 0;
    float msgFlyOutAge = 0;
	float iconAppAge = 0;

	float sysmoveXBottom,sysmoveXCenter,sysmoveXtop;

    /// <summary>
    /// 1-based level of curMsg; it is -1 when curMsg came from the reserve list or nothing was
    /// found.
    /// </summary>
    int curLvList = 0;
    int curUseLabelIdx = 0;
	int find_times = 0;

    /// <summary>
    /// Current state; see the switch in Update.
    /// </summary>
    int openLiuChen = 0;
    bool openBoard = false;
    xiaoLaBaMsg curMsg = null;
    UILabel labelNew;
    UILabel labelOld;
	float dismissPos;
	/// <summary>
	/// While NowIsPause is set, Update returns at once, so every timer freezes. oldisshow remembers
	/// that the pause hid a visible board.
	/// </summary>
	bool NowIsPause = false;
	bool oldisshow = false;
	
	void Awake(){
        // Needs the "UI_Notice (2D)" hierarchy to exist when Awake runs; the board, labels and
        // icon start hidden.
        GameObject subGame = GameObject.Find("UI_Notice (2D)");
        mBoard = subGame.transform.Find("Camera_UI/Anchor/Panel_Share/Panel_Trumpet").gameObject;

		mScrollInfo[0] = mBoard.transform.Find("Panel_Label/Label1").gameObject.GetComponent<UILabel>();
		mScrollInfo[1] = mBoard.transform.Find("Panel_Label/Label2").gameObject.GetComponent<UILabel>();

		mBoardSprite = mBoard.transform.Find("BG").gameObject.GetComponent<TweenScale>();
		mLaBaIcon = mBoard.transform.Find("Panel_IMG_Trumpet").gameObject.GetComponent<TweenAlpha>();

		mBoard.gameObject.SetActive(false);
		
		mScrollInfo[0].gameObject.SetActive(false);
		mScrollInfo[1].gameObject.SetActive(false);
		mLaBaIcon.gameObject.SetActive(false);

		moveYCenter = mScrollInfo[0].transform.position.x;
		moveYBottom = mScrollInfo[1].transform.position.x;
		moveYTop = moveYCenter + Mathf.Abs(moveYCenter - moveYBottom);

		openBoard = false;

		Inst = this;
	}

	void OnDestroy(){
		Inst = null;
	}
	// Use this for initialization
	void Start () {
	}

    public void CloseUI(){
		openLiuChen = 0;
		if (mBoard != null)
		{
			mBoard.gameObject.SetActive(false);
			find_times = 0;
		}
    }

	public void PauseXiaolaba(bool ispause)
	{
		NowIsPause = ispause;
		
		if(mBoard.gameObject.activeInHierarchy && ispause)
		{
			oldisshow = true;
			mBoard.gameObject.SetActive(false);
		}
		
		if(!ispause && oldisshow)
		{
			oldisshow = false;
			mBoard.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 更新小喇叭内容
	/// </summary>
    void Update () {
		if (NowIsPause){
			return;
		}
		
		if(mBoard == null)
		{
			// While mBoard is missing, the lookup is retried for up to 11 frames (find_times 0
			// through 10), after which Update only returns.
			if(find_times <= 10)
			{
				GameObject subGame = GameObject.Find("UI_Notice (2D)");
				mBoard = subGame.transform.Find("Camera_UI/Anchor/Panel_Share/Panel_Trumpet").gameObject;
				find_times++;
			}
		  return;
		}
        float tt;
        Vector3 tempPos;
		switch (openLiuChen){
			case 0:
				List<List<xiaoLaBaMsg>> list = xiaoLaBaMgr.inst.labaLvList;
                // Replay: if curRepeat is above zero, it is decremented and the same message runs
                // again.
                if (curMsg != null && curMsg.curRepeat > 0){
                    curMsg.curRepeat -= 1;
                }else{
                    if (curMsg != null){
                        // A queued message is reserved or popped; a reserve replay (curLvList -1)
                        // only gets its countdown reset.
                        if (curLvList > 0)
						{
                            if (curLvList == reserveOldMsgLv){
                                xiaoLaBaMgr.inst.moveMsgInReserve(curMsg, curLvList, reserveOldMsgCount);
                            }else{
                                xiaoLaBaMgr.inst.popAMessage(curMsg);
                            }
                        }
						else
						{
							curMsg.resetRepeat();
						}
                    }
                    curMsg = null;
                    curLvList = -1;
                    // Only index 3 (level 4) is examined; its first message is chosen and
                    // curLvList becomes 4.
                    for (int i = list.Count - 1; i >-1; --i)
					{	
						if (i == 3){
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

					// The board is hidden between messages and reopened in state 2.
					mBoard.gameObject.SetActive(false);
					if (curMsg == null){
                        beIdleAge = 0;
                        openLiuChen = 41;
                    }else{
					    openLiuChen = 2;
                    }
			break;
			case 2:
				mBoardSprite.Reset();
				mBoardSprite.Play(true);

				mLaBaIcon.gameObject.SetActive(false);
				mBoard.gameObject.SetActive(true);
				openBoard = true;
				iconAppAge = 0;
				openLiuChen = 30;
				break;
			case 30:
				CurMsgLabel.gameObject.SetActive(true);
				
				CurMsgLabel.text = curMsg.lastMsg;
				
				// This must run before state 3, which uses dismissPos and msgFlyOutTime.
				CheckTime(curMsg.lastMsg);
				
				msgFlyAge = 0;
				openLiuChen = 31;
			break;
			case 31:
				iconAppAge += Time.deltaTime;
				// The icon appears once state 31 has run for more than 0.3 s.
				if(iconAppAge > 0.3f){
					mLaBaIcon.Play(true);
					mLaBaIcon.gameObject.SetActive(true);
				}
				
				msgFlyAge += Time.deltaTime;
				if (msgFlyAge >= msgFlyTime){
					msgStopAge = 0;
					openLiuChen = 40;
					msgFlyAge = msgFlyTime;
				}
				// With msgFlyTime 10, after 5 s tt is 0.5 and x is 30.
				tt = msgFlyAge / msgFlyTime;
				tempPos = CurMsgLabel.transform.localPosition;
				tempPos.x = Mathf.Lerp(300,-240, tt);
				CurMsgLabel.transform.localPosition = tempPos;
				break;
			case 40:
				msgStopAge += Time.deltaTime;
				if (msgStopAge >= msgStopTime){
					openLiuChen = 3;
					msgFlyOutAge = 0;
				}
			break;
			case 3:
				msgFlyOutAge += Time.deltaTime;
				if (msgFlyOutAge >= msgFlyOutTime){
					openLiuChen = 0;
					msgFlyOutAge = msgFlyOutTime;
				}
				tt = msgFlyOutAge / msgFlyOutTime;
				tempPos = CurMsgLabel.transform.localPosition;
				
			    tempPos.x = Mathf.Lerp(-240, -240 - dismissPos, tt);
				
				CurMsgLabel.transform.localPosition = tempPos;
			break;
            case 41:
                // allListCount counts every level, so a message at any level sends the banner back
                // to state 0.
                if (xiaoLaBaMgr.inst.allListCount > 0){
                    openLiuChen = 0;
                }else{
                    beIdleAge += Time.deltaTime;
                    if (beIdleAge >= beIdleTime){
                        List<xiaoLaBaMsg>  tempList = xiaoLaBaMgr.inst.reserveLabaList;
                        if (tempList.Count > 0){
                            // curLvList -1 makes retirement reset the countdown instead of
                            // removing the message from the reserve.
                            curMsg = tempList[UnityEngine.Random.Range(0, tempList.Count)];
                            curLvList = -1;
                            openLiuChen = 2;
                        }else{
                            // With an empty reserve, state 0 finds nothing and returns here with
                            // beIdleAge reset.
                            openLiuChen = 0;
                        }
                    }
                }
            break;
		}

	}

	void CheckTime(string Msg)
	{
		// If the part through the first '：' has length L, the sum below is
		// (Msg.Length-L-16)+(L-16), which is Msg.Length-32, with or without a colon. A
		// 72-character message gives 2 s and 1000 units. The Substring needs Msg.Length ≥ L+16.
		string RoleName_left = Msg.Substring(0,Msg.IndexOf('：')+1);
		int name_length = RoleName_left.Length;
		
		int show_length_left = name_length - 16;
		
		string speek_left = Msg.Substring(Msg.IndexOf('：')+1,Msg.Length-name_length-16);
		
		msgFlyOutTime = (speek_left.Length+show_length_left)*0.05f;

		dismissPos =(speek_left.Length+show_length_left)*25f;
	}
}
