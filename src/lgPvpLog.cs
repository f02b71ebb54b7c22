/*
 * Shows the arena fight log panel. Opening it plays the tween forward, marks the panel open and
 * fills a pool of ten reused rows from arenaSys.Ins.list_fight_describe, walking that list
 * backward. Each row gets a color-tagged text line from SetChallengeLog and is told to call
 * Fight_revenge by name. A revenge request hands off twice through callbacks named by string:
 * Go_Fight is registered on worldPlayerMgr and Enter_JJC on arenaSys. Enter_JJC switches to the
 * fight state and tells MainGameLogic to load the battle. Closing plays the tween backward and
 * deactivates the object when it finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class lgPvpLog : MonoBehaviour
{
    public GameObject Log_Item;
    public GameObject Log_Grid;
    public UITweener Tween;
    public GameObject CloseButton;
    /// <summary>
    /// Row pool, built on the first ShowLog while open and then reused on every refresh; rows are
    /// hidden, not destroyed.
    /// </summary>
    List<GameObject> LogItems = new List<GameObject>();
    /// <summary>
    /// Set true by InitLgPvPLog and false by ClosePanel and its callback; ShowLog does nothing
    /// while it is false.
    /// </summary>
    private bool Is_Open;

    // Use this for initialization
    void Start()
    {
        // The button's click is routed by method name, so ClosePanel must keep that exact name.
        CloseButton.AddComponent<UIButtonMessage>().target = gameObject;
        CloseButton.GetComponent<UIButtonMessage>().functionName = "ClosePanel";
        CloseButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;

        // A click on the MailMainUI child also closes the panel; the child is looked up by path
        // three times.
        transform.FindChild("MailMainUI").gameObject.AddComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("MailMainUI").gameObject.GetComponent<UIButtonMessage>().functionName = "ClosePanel";
        transform.FindChild("MailMainUI").gameObject.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
    }

    public void InitLgPvPLog()
    {
        gameObject.SetActive(true);
        // Clears the close callback left by ClosePanel, or the end of this opening animation would
        // run ClosePanelCallback and deactivate the panel again.
        Tween.onFinished = null;
        Tween.Play(true);
        // Rewinds the tween to its start so the opening always plays in full, even if it is
        // interrupted mid-close.
        Tween.Reset();
        Is_Open=true;
        ShowLog();
    }

    public void ShowLog()
    {
        if (Is_Open)
        {
            if (LogItems.Count == 0)
            {
                // Exactly ten rows are built. Each log entry takes one row by index, so the log
                // must hold no more than ten entries.
                for (int i = 0; i < 10; i++)
                {
                    GameObject LogItemObj = Instantiate(Log_Item) as GameObject;
                    // The rows go under the grid so UIGrid can lay them out. Position and scale
                    // are reset after reparenting.
                    LogItemObj.transform.parent = Log_Grid.transform;
                    LogItemObj.transform.localPosition = Vector3.zero;
                    LogItemObj.transform.localScale = new Vector3(1, 1, 1);
                    LogItems.Add(LogItemObj);
                }
            }
            // num is the row being filled. The list is read from its end, so with 3 entries, index
            // 2 goes to row 0, index 1 to row 1 and index 0 to row 2.
            int num = 0;
            for (int i = arenaSys.Ins.list_fight_describe.Count - 1; i >= 0; i--)
            {
                string log = SetChallengeLog(arenaSys.Ins.list_fight_describe[i].pkType,
                                             arenaSys.Ins.list_fight_describe[i].playerName,
                                             arenaSys.Ins.list_fight_describe[i].quality,
                                             arenaSys.Ins.list_fight_describe[i].win,
                                             arenaSys.Ins.list_fight_describe[i].curRank);
                // The row index is appended after the built text, so row 0's text ends in "0".
                SetInfomation(LogItems[num],
                              log + num.ToString(),
                              arenaSys.Ins.list_fight_describe[i].pkType,
                              arenaSys.Ins.list_fight_describe[i].win,
                              arenaSys.Ins.list_fight_describe[i].World_Id);
                num++;
            }
            // Hides the leftover rows. With 4 entries, rows 4 to 9 are hidden; the filled rows
            // were reactivated by SetInfomation.
            for (int i = arenaSys.Ins.list_fight_describe.Count; i < LogItems.Count; i++)
            {
                LogItems[i].SetActive(false);
            }
            // Asks UIGrid to lay out its active children again, closing the gaps left by the
            // hidden rows.
            Log_Grid.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    /// <summary>
    /// Activates the row, passes its data to lgLogItem and registers this object with
    /// "Fight_revenge" as the row's callback, by name.
    /// </summary>
    void SetInfomation(GameObject LogItem, string _Log, int _nIsChallenge, bool Is_Win, int _PlayerID)
    {
        LogItem.SetActive(true);
        LogItem.GetComponent<lgLogItem>().SetLog(_Log, _nIsChallenge, Is_Win, _PlayerID);
        LogItem.GetComponent<lgLogItem>().SetFun_Callback(gameObject, "Fight_revenge");
    }

    /// <summary>
    /// A revenge needs both a remaining fight count and an elapsed refresh timer. Otherwise a
    /// notice is shown and no request is sent.
    /// </summary>
    void Fight_revenge(int _playerId)
    {
        if (arenaSys.Ins.curFightTimes > 0)
        {
            if (dotaClient.Ins.JJCReflashTime <= 0)
            {
                // Registers Go_Fight by name as the reply target before asking for the player's
                // info.
                worldPlayerMgr.Ins.CB_Obj = gameObject;
                worldPlayerMgr.Ins.CB_Fun = "Go_Fight";
                worldPlayerMgr.Ins.ask_world_player_info_for_revenge(_playerId);

            }
            else
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.revenge_CD, 0);
            }
        }
        else
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT43", 0);
        }
    }
    /// <summary>
    /// Clears the worldPlayerMgr registration first, so later replies aren't routed here. A null
    /// player ends the chain.
    /// </summary>
    void Go_Fight(pkPlayer _pkPlayer)
    {
        worldPlayerMgr.Ins.CB_Obj = null;
        worldPlayerMgr.Ins.CB_Fun = string.Empty;
        if (_pkPlayer == null)
            return;
        arenaSys.Ins.PKPlayer = _pkPlayer;
        // Stores the opponent and registers Enter_JJC by name before the revenge request goes out.
        arenaSys.Ins.Fun_Job = gameObject;
        arenaSys.Ins.Fun_Str = "Enter_JJC";

        arenaSys.Ins.ask_pk_with_player_revenge(_pkPlayer.world_uuid);
    }
    /// <summary>
    /// Clears the arenaSys callback state, switches the main state to "fightState", then sends
    /// three messages to MainGameLogic in order. DontRequireReceiver keeps a missing handler from
    /// raising an error.
    /// </summary>
    void Enter_JJC(pkPlayer _pkPlayer)
    {
        arenaSys.Ins.PKPlayer = null;
        arenaSys.Ins.Fun_Job = null;
        arenaSys.Ins.Fun_Str = string.Empty;

        dotaClient.Ins.ComeFrom = 2;
        dotaClient.Ins.mainState.changeState("fightState");
        mapBaseInfo mbi = mapBaseDB.Ins.getMapBaseInfo(arenaSys.Ins.FightFriendmapID);
        GameObject go = GameObject.Find("MainGameLogic");
        // Find returns null when no such object exists. The double negation uses Unity's
        // object-to-bool conversion, which is also false for a destroyed object.
        if (!!go)
        {
            go.SendMessage("SetDuType", 2, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("SetPKRole", _pkPlayer, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("loadBattleScene", mbi, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Builds one log line. Type 1 lines begin with you_fight and type 2 lines with the opponent's
    /// name and fight_to_you. A win is tagged green [2d7511] and a loss red [e61717]. Any other
    /// type gives an empty string.
    /// </summary>
    string SetChallengeLog(int nIsChallenge, string sName, int quality, bool bIsWin, int nCurCount)
    {
        string sBox = string.Empty;
        if (nIsChallenge == 1 && bIsWin)
        {
            // Only this case and the type 2 loss insert nCurCount as a rank, in [d25900]. Each
            // case ends its line with "\n\r" and then adds one more "\n\r".
            sBox += UIStringMag.inst.you_fight + "[d25900][" + sName + "][-]" + UIStringMag.inst.you_fight_to + "[2d7511]" + UIStringMag.inst.you_win + "[-]！" + UIStringMag.inst.position_up + "[d25900]" + nCurCount.ToString() + "[-]" + UIStringMag.inst.wei + "\n\r";
            sBox += "\n\r";
        }
        if (nIsChallenge == 1 && !bIsWin)
        {
            sBox += UIStringMag.inst.you_fight + "[d25900][" + sName + "][-]" + UIStringMag.inst.you_fight_to + "[e61717]" + UIStringMag.inst.you_lose + "[-]！" + UIStringMag.inst.position_nochange + "\n\r";
            sBox += "\n\r";
        }
        if (nIsChallenge == 2 && !bIsWin)
        {
            sBox += "[d25900][" + sName + "][-]" + UIStringMag.inst.fight_to_you + "[e61717]" + UIStringMag.inst.you_lose + "[-]！" + UIStringMag.inst.position_down + "[d25900]" + nCurCount.ToString() + "[-]" + UIStringMag.inst.wei + "\n\r";
            sBox += "\n\r";
        }
        if (nIsChallenge == 2 && bIsWin)
        {
            sBox += "[d25900][" + sName + "][-]" + UIStringMag.inst.fight_to_you + "[2d7511]" + UIStringMag.inst.you_win + "[-]！" + UIStringMag.inst.position_nochange + "\n\r";
            sBox += "\n\r";
        }
        return sBox;
    }

    /// <summary>
    /// Is_Open drops at once, so ShowLog stops refreshing during the closing animation. The
    /// callback is set before the reverse play so it fires when the tween ends.
    /// </summary>
    void ClosePanel()
    {
        Is_Open = false;
        Tween.onFinished = new UITweener.OnFinished(ClosePanelCallback);
        Tween.Play(false);
        Tween.Reset();
    }
    /// <summary>
    /// Deactivates the panel and keeps the row pool for the next opening.
    /// </summary>
    void ClosePanelCallback(UITweener tween)
    {
        Is_Open = false;
        gameObject.SetActive(false);
    }
}
