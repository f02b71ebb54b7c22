/*
 * Runs one battle from setup to result as a per-frame state machine on a MonoBehaviour. A Start…
 * method sets the battle mode, runs IniNecessarySet and moves to Transitions. Update then calls
 * Execute on each unpaused frame. Execute runs the current node's Enter once after each
 * ChangeNowStream, and the node's check method on later frames, through Tip, Fighting, ShowUITip,
 * EndWait, PlayWinMovie and ShowResultUI. Win and lose conditions are built for the level type and
 * reported back through ConditionFinishCallBack; the result is then sent to the server for the
 * mode, and the reply sets b_TipResult so the result dialog can show. ClearBattleSceneLogic and
 * QuitBattleSceneLogic shut down the helper managers, send a quit result if none was sent yet, and
 * notify a registered callback object.
 */
using UnityEngine;
using System.Collections.Generic;
using static mapDefine;

//this script should put on MainGameLogic

public class lgByUseBattleScene : MonoBehaviour
{
    /// <summary>
    /// Win conditions of the current level, rebuilt by ChooseWinOrLoseCondition;
    /// ConditionFinishCallBack overwrites each entry with ConditionFinish as it completes, so a
    /// finished entry is never counted twice.
    /// </summary>
    public BattleSceneWinCondition_ ThisSceneWinNeedCondition;
    /// <summary>
    /// Length of the win condition array, set when the conditions are built;
    /// ConditionFinishCallBack logs an error for any id at or above it.
    /// </summary>
    public int WinConditionNum = 0;
    /// <summary>
    /// Number of win conditions reported finished so far; reset to 0 each time the conditions are
    /// rebuilt, including after a revive.
    /// </summary>
    int useWinConditionNum = 0;
    /// <summary>
    /// Lose conditions and their counters, kept the same way as the win side; LoseConditionPar
    /// holds the time value for a LimitTime entry at the same index.
    /// </summary>
    public BattleSceneLoseCondition_ ThisSceneLoseNeedCondition;
    public int LoseConditionNum = 0;
    int useLoseConditionNum = 0;

    //Start Battle
    public bool BattleSceneLogicOpen = false;	//TD Logic start or not
    /// <summary>
    /// Set true by SetGameWin, ShowFuhuoUI, ZhuchengDie and ConditionFinishCallBack. Once it is
    /// true, Fighting stops ticking NPCs and messages, and EndWaitEnter sends a result only while
    /// it is set.
    /// </summary>
    public bool b_BattleSceneGetResult = false;	//Have got Result
    /// <summary>
    /// At most one of PlayWin and PlayLose is set per result, because ConditionFinishCallBack acts
    /// only while both are false; FightingContinue and IniNecessarySet clear both.
    /// </summary>
    public bool PlayWin = false;
    public bool PlayLose = false;
    /// <summary>
    /// Level type last used to build the conditions; EvaluateWin switches on it to decide which
    /// bonus stars apply.
    /// </summary>
    public mapLvlType thisWinOrLoseDataId;
    /// <summary>
    /// Copied from thisMapInfo.time by every level type that ChooseWinOrLoseCondition handles;
    /// WinInLimitTime compares the battle timer against it.
    /// </summary>
    float LimitTime;
    /// <summary>
    /// Seconds between checks for unloading unused assets in Update; use_jiangeqingli adds up frame
    /// time until it reaches this value.
    /// </summary>
    public float jiangeqingli = 30f;
    float use_jiangeqingli = 0f;

    /// <summary>
    /// Threshold compared against sceneZoneManager's own recycle count when the interval above
    /// expires.
    /// </summary>
    public int clearRecycleCount = 30;	//Clear the Recycle when >

    /// <summary>
    /// Target for the end-of-battle notice, set through IniCallBack; QuitBattleSceneLogic sends the
    /// message once and then clears both fields.
    /// </summary>
    public GameObject ThisCallbackObj = null;
    public string CallBackFun = string.Empty;

    /// <summary>
    /// Battle timer reading captured when a result is decided; the PK and mission reports send it
    /// truncated to int, so 83.7 becomes 83.
    /// </summary>
    float EndBattleTime;
    /// <summary>
    /// Reset to 0 by IniNecessarySet and passed as the argument of the callback message in
    /// QuitBattleSceneLogic.
    /// </summary>
    int EvaluateNum = 0;	//To judge Win has How many Star
    /// <summary>
    /// One-shot guard so each battle reports to the server at most once, whether the report comes
    /// from EndWait or from the quit path in ClearBattleSceneLogic.
    /// </summary>
    bool b_SendToServerBattleResult = false;
    /// <summary>
    /// Set by OnceAgain for normal missions; it blocks further OnceAgain and NextBarriersComeOn
    /// requests until CanLoadBattleScene or NotCanLoadBattleScene clears it.
    /// </summary>
    bool WaitServerResult = false;
    /// <summary>
    /// Player survival captured at the moment of the result; it feeds the Living flag of the
    /// mission report and the loss camera in EndWaitEnter.
    /// </summary>
    bool PlayerIsLive = true;
    /// <summary>
    /// Each Send… result method returns at once while this is false; it starts true and nothing
    /// here changes it.
    /// </summary>
    public bool b_HaveEndGame = true;

    /// <summary>
    /// Update skips Execute while true; PauseBattleSceneLogic sets it and IniNecessarySet clears
    /// it.
    /// </summary>
    public bool PauseLogic = false;
    public mapBaseInfo thisMapInfo;

    /// <summary>
    /// Marks a result ready to show; server replies or the send methods set it, and
    /// CheckShowResultUI clears it when it opens the dialog.
    /// </summary>
    public bool b_TipResult = false;
    /// <summary>
    /// Gain data copied from a successful server reply and handed to TipResult.
    /// </summary>
    public js_map_gain ResultGain;
    /// <summary>
    /// Reward from CB_PKResult, or a new empty object for FriendsLearn and Yuanzheng, which do not
    /// wait for a reply.
    /// </summary>
    PKReward_ PKReward;
    /// <summary>
    /// Decides which dialog and which music are played; a failed server reply can force it to false
    /// after the send set it.
    /// </summary>
    public bool b_ResultWin = false;
    /// <summary>
    /// Set first by each Start… method; almost every branch of the flow keys on it.
    /// </summary>
    public DUType_ NowDUType = DUType_.Normal;

    /// <summary>
    /// Created lazily in IniNecessarySet; the music wrappers dereference it, so they need a battle
    /// to have been started first.
    /// </summary>
    public lgBattleMusicMag m_MusicMag;

    /// <summary>
    /// Update stores this frame's delta here so every countdown in the check methods subtracts the
    /// same value.
    /// </summary>
    public float passTime = 0.0f;

    /// <summary>
    /// Nodes of the battle flow. Each node has a one-time handler in Enter and a per-frame handler
    /// in Execute; the usual path is Transitions, Tip, Fighting, ShowUITip, EndWait, then
    /// PlayWinMovie or ShowResultUI, ending in Node_Null.
    /// </summary>
    enum StreamNode_
    {
        Node_Null,
        Transitions,
        Tip,
        Fighting,
        ShowManjingtou,
        EndWait,
        PlayWinMovie,
        ShowResultUI,
        ShowUITip,
    }
    /// <summary>
    /// Starts at Node_Null, where neither Enter nor Execute does anything, until a Start… method
    /// moves to Transitions.
    /// </summary>
    StreamNode_ NowStreamNode = StreamNode_.Node_Null;

    /// <summary>
    /// Values index MusicEveKeyList_ by their int value, so both must keep the same order;
    /// (int)EveKey.Revive is 5 and MusicEveKeyList_[5] is "Revive".
    /// </summary>
    enum EveKey
    {
        Fighting,
        Win,
        Lose,
        BossAppear,
        EliteAppear,
        Revive,
        Reply,
        Converge,
        Die,
        Hit,
        Maffick,
        Control,
        Switch,
        Pause,
        DisplayName,
        Close,
        Leave,
        Rebirth,
        Cancel,
    }

    /// <summary>
    /// Holds 19 keys, one per EveKey member, in the same order.
    /// </summary>
    public string[] MusicEveKeyList_ = new string[] { "Fighting", "Win", "Lose", "BossAppear", "EliteAppear", "Revive", "Reply", "Converge", "Die", "Hit", "Maffick", "Control", "Switch", "Pause", "DisplayName", "Close", "Leave", "Rebirth", "Cancel" };

    /// <summary>
    /// Set by ChangeNowStream so that the next Execute runs Enter for the new node instead of its
    /// check.
    /// </summary>
    bool NextInEnter = false;

    /// <summary>
    /// Countdown for the PK ready prompt; TipReady reloads it from lgAIFunS, so 2.0 is only the
    /// starting value.
    /// </summary>
    float u_TipReadyTime = 2.0f;
    /// <summary>
    /// Countdown before the reborn dialog; CheckShowUITip counts only while it is above zero, so
    /// the dialog is requested once per countdown.
    /// </summary>
    float usewaitShowUITipTime;
    float waitShowUITipTime = 2.0f;
    /// <summary>
    /// Wait in the ShowManjingtou node: ManjingtouTime seconds when hasmanjingtou is set, otherwise
    /// zero.
    /// </summary>
    float u_ManjingtouTime;
    float ManjingtouTime = 4.0f;
    bool hasmanjingtou = false;
    /// <summary>
    /// Countdowns for EndWait, PlayWinMovie and ShowResultUI, each loaded from lgAIFunS when its
    /// node is entered.
    /// </summary>
    float u_EndWaitTime = 0f;
    float u_PlayWinMovieTime = 0f;
    float u_WaitShowResultUITime = 0f;

    /// <summary>
    /// Lets CreateBatchAll run only on the first IniFighting; a revive re-enters Fighting through
    /// FightingContinue, but the batches are not created again.
    /// </summary>
    bool AnalyzeMonster = true;
    public pkPlayer thisPKRole;

    /// <summary>
    /// 0 for Shilian and -1 for the other Start… methods that set it; IniFighting shows the wave
    /// counter only when it is 0.
    /// </summary>
    public int UITipType = -1;
    /// <summary>
    /// Wave total read in IniFighting for Shilian; -1 until then.
    /// </summary>
    public int MaxWaveNum = -1;

    /// <summary>
    /// Marks that StartTrainSceneLogic scaled the player's stats, so ClearBattleSceneLogic
    /// refreshes them from equipment once.
    /// </summary>
    bool AddPropInTrain = false;

    /// <summary>
    /// Yuanzheng entry for the current progress; GetYzPkHp reads it and ClearBattleSceneLogic sets
    /// it to null.
    /// </summary>
    YZOneInfo_ tiaozhaninfo;

    /// <summary>
    /// Created in IniNecessarySet and ticked at the end of every Execute frame, except frames spent
    /// running Enter.
    /// </summary>
    lgBTTrainMag MyBTTrainMag;
    /// <summary>
    /// Becomes 1 between arenaSys onEnter and onLeave, so each is called only once per PK battle.
    /// </summary>
    public int QuitPK;
    /// <summary>
    /// Type of the last lose condition that finished; ShowUITipEnter skips the reborn prompt when
    /// it is LimitTime.
    /// </summary>
    public enuLogicLoseCondition ThisLoseCondition;
    /// <summary>
    /// Reset to 0 by IniNecessarySet and passed to the failure dialogs.
    /// </summary>
    public int TimeEnd;
    /// <summary>
    /// Battle event manager created by AddBSEve or SetBSEveData; it is ticked during Fighting and
    /// reset when the battle is cleared.
    /// </summary>
    public lgBSEveMag MyBSEveMag;
    /// <summary>
    /// Id from CB_CreateOneZhuChen, recorded only in Shilian.
    /// </summary>
    public int ZhuchenId = -1;

    #region Function
    /// <summary>
    /// Cached instance behind inst; ClearBattleSceneLogic sets it to null so the next access looks
    /// it up again.
    /// </summary>
    static lgByUseBattleScene Inst = null;
    /// <summary>
    /// Looks up the GameObject named MainGameLogic and reuses its component, adding one if none is
    /// found. Unity's overloaded bool test also treats a destroyed component as missing.
    /// </summary>
    public static lgByUseBattleScene inst
    {
        get
        {
            if (!Inst)
            {
                GameObject AObj = GameObject.Find("MainGameLogic");
                if (AObj)
                {
                    Inst = AObj.GetComponent<lgByUseBattleScene>();
                }
                if (!Inst)
                {
                    Inst = (AObj.gameObject.AddComponent(typeof(lgByUseBattleScene)) as lgByUseBattleScene);
                }
            }
            return Inst;
        }
    }


    /// <summary>
    /// Every frame: records the delta, advances the battle flow unless paused, then runs the
    /// periodic asset cleanup.
    /// </summary>
    void Update()
    {
        passTime = Time.deltaTime;
        if (!PauseLogic)
        {
            Execute();
        }
        // Cleanup runs only while the resource bundle manager reports isUseResource; the interval
        // keeps counting during PauseLogic.
        if ((xdBattleSceneLeader.instResBundleMgr.isUseResource))
        {
            use_jiangeqingli += Time.deltaTime;
            if (use_jiangeqingli >= jiangeqingli)
            {
                // With both values at 30: once the interval passes, a recycle count of 31 is reset
                // and unused assets are unloaded, while a count of 12 only restarts the interval.
                if (sceneZoneManager.inst.clearRecycleCount >= clearRecycleCount)
                {
                    sceneZoneManager.inst.clearRecycleCount = 0;
                    Resources.UnloadUnusedAssets();
                }
                use_jiangeqingli = 0.0f;
            }
        }
    }

    /// <summary>
    /// Stores the object and the method name that QuitBattleSceneLogic notifies through
    /// SendMessage.
    /// </summary>
    public void IniCallBack(GameObject CallbackObj, string CallFun)
    {
        ThisCallbackObj = CallbackObj;
        CallBackFun = CallFun;
    }

    /// <summary>
    /// Runs the one-time setup of the node just entered; it is called from Execute, one frame after
    /// ChangeNowStream.
    /// </summary>
    void Enter()
    {
        switch (NowStreamNode)
        {
            case StreamNode_.Node_Null:
                {
                    //a State after Win
                    break;
                }
            case StreamNode_.Transitions:
                {
                    CallTransitions();
                    break;
                }
            case StreamNode_.Tip:
                {
                    TipSome();
                    break;
                }
            case StreamNode_.Fighting:
                {
                    IniFighting();
                    break;
                }
            case StreamNode_.ShowManjingtou:
                {
                    ManjingtouEnter();
                    break;
                }
            case StreamNode_.EndWait:
                {
                    EndWaitEnter();
                    break;
                }
            case StreamNode_.PlayWinMovie:
                {
                    PlayWinMovieEnter();
                    break;
                }
            case StreamNode_.ShowResultUI:
                {
                    ShowResultUIEnter();
                    break;
                }
            case StreamNode_.ShowUITip:
                {
                    ShowUITipEnter();
                    break;
                }
        }
    }

    /// <summary>
    /// Per-frame step. It runs a pending Enter and returns, or else runs the current node's check,
    /// then ticks the train manager.
    /// </summary>
    void Execute()
    {
        // The Enter frame returns early, so the node's check first runs on the following frame.
        if (NextInEnter)
        {
            NextInEnter = false;
            Enter();
            return;
        }
        switch (NowStreamNode)
        {
            case StreamNode_.Node_Null:
                {
                    //a State after Win
                    break;
                }
            case StreamNode_.Transitions:
                {
                    break;
                }
            case StreamNode_.Tip:
                {
                    // Only PK reaches this check, because TipSome sends every other mode,
                    // Explore_PK included, straight to Fighting.
                    if (NowDUType == DUType_.PK || NowDUType == DUType_.Explore_PK)
                    {
                        CheckTipReady();
                    }
                    break;
                }
            case StreamNode_.Fighting:
                {
                    Fighting();
                    break;
                }

            case StreamNode_.ShowManjingtou:
                {
                    CheckManjingtou();
                    break;
                }
            case StreamNode_.EndWait:
                {
                    CheckEndWait();
                    break;
                }

            case StreamNode_.PlayWinMovie:
                {
                    CheckPlayWinMovieEnd();
                    break;
                }

            case StreamNode_.ShowResultUI:
                {
                    CheckShowResultUI();
                    break;
                }
            case StreamNode_.ShowUITip:
                {
                    CheckShowUITip();
                    break;
                }
        }
        // The train manager ticks in every node, not only during Fighting.
        if (MyBTTrainMag != null)
        {
            MyBTTrainMag.Execute();
        }
    }

    /// <summary>
    /// Leave hook for the node being left, called by ChangeNowStream before NowStreamNode changes.
    /// </summary>
    void Exit()
    {
        switch (NowStreamNode)
        {
            case StreamNode_.Node_Null:
                {
                    //a State after Win
                    break;
                }
            case StreamNode_.Transitions:
                {
                    break;
                }
            case StreamNode_.Tip:
                {
                    break;
                }
            case StreamNode_.Fighting:
                {
                    break;
                }
            case StreamNode_.EndWait:
                {
                    break;
                }
            case StreamNode_.PlayWinMovie:
                {

                    break;
                }
            case StreamNode_.ShowResultUI:
                {

                    break;
                }
            case StreamNode_.ShowUITip:
                {

                    break;
                }
        }
    }

    /// <summary>
    /// Switches nodes without running Enter now; Execute runs the new node's Enter on its next
    /// call. exitNow false is used for the first move out of the start state.
    /// </summary>
    void ChangeNowStream(StreamNode_ changeto, bool exitNow)
    {
        if (exitNow)
        {
            Exit();
        }
        NowStreamNode = changeto;
        NextInEnter = true;
    }

    #region Transitions
    /// <summary>
    /// The preview-finished callback is set before activatePreview so that completion lands in
    /// CB_FromTransitions. Explore battles with is_full_fight equal to 1 also show the
    /// full-challenge UI and play the Fighting event music.
    /// </summary>
    void CallTransitions()
    {
        cameraControl.inst.previewOverFunc = CB_FromTransitions;
        cameraControl.inst.activePreview();
        if (NowDUType == DUType_.Explore_Normal || NowDUType == DUType_.Explore_PK)
        {
            if (SoBattleSys.Ins.is_full_fight == 1)
            {
                xdBattleUIMgr.inst.playQuanlitiaozhanUI();
                PlayBattleMusic(BattleMusicMsgType_.PlayEve, MusicEveKeyList_[(int)EveKey.Fighting]);
            }
        }
    }

    /// <summary>
    /// Leaves the camera preview for the Tip node.
    /// </summary>
    public void CB_FromTransitions(GameObject thisCame)
    {
        ChangeNowStream(StreamNode_.Tip, true);
    }
    #endregion

    #region Tip
    /// <summary>
    /// Only PK shows the ready prompt; Train and every other mode move straight to Fighting.
    /// </summary>
    void TipSome()
    {
        if (NowDUType == DUType_.PK)
        {
            xdBattleUIMgr.inst.enableDialog(false);
            TipReady();
        }
        else if (NowDUType == DUType_.Train)
        {
            ChangeNowStream(StreamNode_.Fighting, true);
        }
        else
        {
            ChangeNowStream(StreamNode_.Fighting, true);
        }
    }

    /// <summary>
    /// The countdown length comes from lgAIFunS at each call, and dialogs stay disabled until it
    /// ends.
    /// </summary>
    void TipReady()
    {
        u_TipReadyTime = lgAIFunS.inst.TipReadyTime;
        xdBattleUIMgr.inst.playReadyUI();
    }

    /// <summary>
    /// With a TipReadyTime of 2 at 60 frames per second, about 120 frames pass before dialogs are
    /// re-enabled and Fighting starts.
    /// </summary>
    void CheckTipReady()
    {
        u_TipReadyTime -= passTime;
        if (u_TipReadyTime <= 0)
        {
            xdBattleUIMgr.inst.enableDialog(true);
            ChangeNowStream(StreamNode_.Fighting, true);
        }
    }

    /// <summary>
    /// Entry point for other code that moves the flow to Fighting from whatever node is current.
    /// </summary>
    public void CB_TrainTipSomeReady()
    {
        ChangeNowStream(StreamNode_.Fighting, true);
    }
    #endregion


    #region Fighting
    /// <summary>
    /// Resumes the timer paused by IniNecessarySet, builds monster batches once for the listed
    /// modes and opens the battle logic.
    /// </summary>
    void IniFighting()
    {

        lgTimerMag.inst.PauseTimer(false);

        // Get Some Monster from Dada
        if (AnalyzeMonster)
        {

            // The PK-style modes are not listed; their opposing side comes from CreatePKRole in
            // the Start… methods.
            if (NowDUType == DUType_.Normal ||
                NowDUType == DUType_.Shilian ||
                NowDUType == DUType_.Explore_Normal ||
                NowDUType == DUType_.Train ||
                NowDUType == DUType_.GuildDu)
            {
                AnalyzeMonster = false;
                lgBattleSceneDataAnalyze.inst.CreateBatchAll();
                if (NowDUType == DUType_.Shilian)
                {
                    // Wave total for Shilian, read after CreateBatchAll has built the batches;
                    // with UITipType 0 the counter starts at 0 of that total.
                    MaxWaveNum = lgBattleSceneDataAnalyze.inst.GetWaveNum(CreateMonsterTriggerEvent_.eve_NoMonsterNow, -1);
                    if (UITipType == 0)
                    {
                        xdBattleUIMgr.Inst.showWaveCount(true, 0, MaxWaveNum);
                    }
                    
                }
            }
        }

        BattleSceneLogicOpen = true;

    }

    /// <summary>
    /// Ticks NPCs, battle messages and battle events only while the logic is open and no result has
    /// been decided.
    /// </summary>
    void Fighting()
    {
        if ((!b_BattleSceneGetResult) && BattleSceneLogicOpen)
        {
            BattleSceneNpcMag.inst.Execute(Time.deltaTime);
            BattleLogicMessageDispatcher.inst.Execute();

            if (MyBSEveMag != null)
            {
                MyBSEveMag.Execute();
            }
        }
    }
    #endregion

    /// <summary>
    /// reborn
    /// </summary>
    #region ShowUITip

    void ShowUITipEnter()
    {
        // Stops fighting first, then decides between the reborn prompt and going straight to
        // EndWait.
        FightingEnd();
        if (!PlayWin)
        {
            if (NowDUType == DUType_.Normal ||
                NowDUType == DUType_.Explore_Normal)
            {
                // Only Normal and Explore_Normal losses caused by anything but the time limit
                // start the 2 second wait before the reborn dialog; a win, a timeout or any other
                // mode goes to EndWait.
                if (ThisLoseCondition != enuLogicLoseCondition.LimitTime)
                {
                    usewaitShowUITipTime = waitShowUITipTime;
                }
                else
                {
                    ChangeNowStream(StreamNode_.EndWait, true);
                }
            }
            else
            {
                ChangeNowStream(StreamNode_.EndWait, true);
            }
        }
        else
        {
            ChangeNowStream(StreamNode_.EndWait, true);
        }
    }

    /// <summary>
    /// Uses Time.deltaTime directly; when the countdown crosses zero, the reborn dialog is opened
    /// with CB_UITip as its callback.
    /// </summary>
    void CheckShowUITip()
    {
        if (usewaitShowUITipTime > 0)
        {
            usewaitShowUITipTime -= Time.deltaTime;
            if (usewaitShowUITipTime <= 0)
            {
                xdBattleUIMgr.inst.setRebornDialog(CB_UITip);
            }
        }
    }

    /// <summary>
    /// 0 gives up and moves to EndWait to report the loss; any other value asks the server for a
    /// revive and applies it locally right away through CB_BelieveChunGe_S(0), without waiting for
    /// a reply.
    /// </summary>
    public void CB_UITip(int result)
    {
        // 0 if surrender or 1 if reborn
        if (result == 0)
        {
            ChangeNowStream(StreamNode_.EndWait, true);
        }
        else
        {
            ShopSys.Ins.ask_re_life();
            CB_BelieveChunGe_S(0);
        }
    }

    /// <summary>
    /// 0 revives the battle; any other result does nothing.
    /// </summary>
    public void CB_BelieveChunGe_S(int result)
    {
        if (result == 0)
        {
            // Fight targets are cleared before everyone is revived, and FightingContinue then
            // rebuilds the conditions and clears the result flags.
            BattleSceneNpcMag.inst.SetAllFightNull();
            BattleSceneNpcMag.inst.AllBelieveChunGe();

            //battle continue
            FightingContinue();
            PlayBattleMusic(BattleMusicMsgType_.PlayEve, MusicEveKeyList_[(int)EveKey.Revive]);

            xdBaseRoleLogic.rebornAction();
          


            //trigger all of the skilled skill
            for (int i = 0; i < xdBattleUIMgr.inst.jiNengList.Length; i++)
            {
                // Each non-null skill button in jiNengList that has a logic component gets
                // onSkillShoot called once.
                if (xdBattleUIMgr.inst.jiNengList[i] != null)
                {
                    xd_ui_skillBtn logicScp = xd_ui_skillBtn.getLogic(xdBattleUIMgr.inst.jiNengList[i]);
                    if (logicScp != null)
                    {
                        logicScp.onSkillShoot();
                    }
                }
            }
        }
        else
        {
        }
    }
    #endregion


    #region ShowManjingtou
    /// <summary>
    /// Sets the wait: ManjingtouTime (4 seconds) if SetHasManjingtou was called in this battle,
    /// otherwise zero.
    /// </summary>
    void ManjingtouEnter()
    {
        if (hasmanjingtou)
        {
            u_ManjingtouTime = ManjingtouTime;
        }
        else
        {
            u_ManjingtouTime = 0;
        }
    }

    /// <summary>
    /// With a zero wait the first check moves on to EndWait.
    /// </summary>
    void CheckManjingtou()
    {
        u_ManjingtouTime -= passTime;
        if (u_ManjingtouTime <= 0)
        {
            ChangeNowStream(StreamNode_.EndWait, true);
        }
    }

    /// <summary>
    /// The flag is cleared again by IniNecessarySet.
    /// </summary>
    public void SetHasManjingtou()
    {
        hasmanjingtou = true;
    }
    #endregion

    #region EndWait
    /// <summary>
    /// When a result exists, it reports it by mode; Train sends nothing. It then loads the EndWait
    /// countdown in every case.
    /// </summary>
    void EndWaitEnter()
    {
        if (b_BattleSceneGetResult)
        {
            //Send to Server about PVE Battle Result
            if (NowDUType == DUType_.Normal)
            {
                SendToServerBattleResult();
            }
            else if (NowDUType == DUType_.PK)
            {
                SendPKResultToServer();
            }
            else if (NowDUType == DUType_.Explore_Normal || NowDUType == DUType_.Explore_PK)
            {
                SendExploreResultToServer();
            }
            else if (NowDUType == DUType_.Shilian)
            {
                SendShilianToServerBattleResult(true);
            }
            else if (NowDUType == DUType_.FriendsLearn)
            {
                SendFriendsLearnToServerBattleResult(true);
            }
            else if (NowDUType == DUType_.GuildDu)
            {
                SendGuildDuToServerBattleResult(true);
            }
            else if (NowDUType == DUType_.Yuanzheng)
            {
                SendYuanzhengToServerBattleResult(true);
            }


            // On a loss with the player still alive, the camera moves to the first dead role in
            // TaRoleLogicList, using 0.8 as the second argument.
            if (PlayLose && PlayerIsLive)
            {
                List<lgRoleAIMag> AAiList = BattleSceneNpcMag.inst.RoleListInBattleScene.TaRoleLogicList;
                for (int i = 0; i < AAiList.Count; i++)
                {
                    lgRoleAIMag AiMag = AAiList[i];
                    if (AiMag != null)
                    {
                        xdBaseRoleLogic AiLogic = AiMag.MyLogic;
                        if (AiLogic.selfInZone.mIsLiveLive == false)
                        {
                            cameraControl.inst.setAnimFootman(AiLogic.footMan, 0.8f);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
        }
        // Loaded even when no result exists, so CheckEndWait still moves on after the wait.
        u_EndWaitTime = lgAIFunS.inst.EndWaitTime;
    }

    /// <summary>
    /// Disables dialogs, stops every role, calls SetAllRoleHealthUpdata(true) and pauses the battle
    /// timer.
    /// </summary>
    void FightingEnd()
    {
        xdBattleUIMgr.inst.enableDialog(false);
        SetAllRoleStop();
        SetAllRoleHealthUpdata(true);
        lgTimerMag.inst.PauseTimer(true);
    }

    /// <summary>
    /// Reverses FightingEnd after a revive. It rebuilds the conditions for the level type and
    /// re-registers their checks, then clears the result so Fighting ticks again.
    /// </summary>
    void FightingContinue()
    {
        xdBattleUIMgr.inst.enableDialog(true);
        SetAllRoleHealthUpdata(false);
        ChooseWinOrLoseCondition(thisMapInfo.levelType);
        CreatCheckLogic();

        b_BattleSceneGetResult = false;
        PlayLose = false;
        PlayWin = false;
        ChangeNowStream(StreamNode_.Fighting, true);
    }

    /// <summary>
    /// After the wait, a win with the player alive plays the victory movie; a win with the player
    /// dead and every loss go straight to ShowResultUI.
    /// </summary>
    void CheckEndWait()
    {
        u_EndWaitTime -= passTime;
        if (u_EndWaitTime <= 0)
        {
            if (PlayWin)
            {
                if (BattleSceneNpcMag.inst.PlayerIsSurvival())
                {
                    ChangeNowStream(StreamNode_.PlayWinMovie, true);
                }
                else
                {
                    ChangeNowStream(StreamNode_.ShowResultUI, true);
                }
            }
            else
            {
                ChangeNowStream(StreamNode_.ShowResultUI, true);
            }
        }
    }
    #endregion

    #region PlayWinMovie
    /// <summary>
    /// Stops the music first, then plays the Maffick event, turns all roles to the camera and moves
    /// the camera close before the movie countdown starts.
    /// </summary>
    void PlayWinMovieEnter()
    {
        //To make All fiend GodAI be Victory
        BattleSceneNpcMag.inst.SetAllVictory();
        StopBattleMusic(1);
        PlayBattleMusic(BattleMusicMsgType_.PlayEve, MusicEveKeyList_[(int)EveKey.Maffick]);
        SetAllTurnToCam();
        cameraControl.inst.activePutCameraNearly();

        u_PlayWinMovieTime = lgAIFunS.inst.PlayWinMovieTime;
    }

    /// <summary>
    /// Train quits the battle when the movie ends, without a result dialog; other modes show their
    /// result.
    /// </summary>
    void CheckPlayWinMovieEnd()
    {
        u_PlayWinMovieTime -= passTime;
        if (u_PlayWinMovieTime <= 0)
        {
            if (NowDUType == DUType_.Train)
            {
                QuitBattleSceneLogic();
            }
            else
            {
                ChangeNowStream(StreamNode_.ShowResultUI, true);
            }
        }
    }
    #endregion


    #region ShowResultUI
    /// <summary>
    /// Only loads the delay; the dialog itself waits for b_TipResult in CheckShowResultUI.
    /// </summary>
    void ShowResultUIEnter()
    {
        u_WaitShowResultUITime = lgAIFunS.inst.WaitShowResultUITime;
    }

    /// <summary>
    /// Waits out the delay, then polls b_TipResult every frame until a send method or server reply
    /// sets it.
    /// </summary>
    void CheckShowResultUI()
    {
        if (u_WaitShowResultUITime > 0)
        {
            u_WaitShowResultUITime -= passTime;
            return;
        }

        // Normal, Shilian, Explore and GuildDu use the gain dialog; PK, FriendsLearn and Yuanzheng
        // use the PvP dialog, with true as the last argument only for the latter two.
        if (b_TipResult)
        {
            xdBattleUIMgr.inst.enableDialog(true);
            b_TipResult = false;
            if (NowDUType == DUType_.Normal || NowDUType == DUType_.Shilian)
            {
                TipResult(b_ResultWin, ResultGain);
            }
            else if (NowDUType == DUType_.PK)
            {
                TipPKResult(b_ResultWin, PKReward, false);
            }
            else if (NowDUType == DUType_.Explore_Normal || NowDUType == DUType_.Explore_PK)
            {
                TipResult(b_ResultWin, ResultGain);
            }
            else if (NowDUType == DUType_.FriendsLearn||NowDUType == DUType_.Yuanzheng)
            {
                TipPKResult(b_ResultWin, PKReward,true);
            }
            else if (NowDUType == DUType_.GuildDu)
            {
                TipResult(b_ResultWin, ResultGain);
            }

            // Moving to Node_Null makes this block run only once; the music switches to Win or
            // Lose by b_ResultWin.
            ChangeNowStream(StreamNode_.Node_Null, true);
            if (b_ResultWin)
            {
                StopBattleMusic(1);
                PlayBattleMusic(BattleMusicMsgType_.PlayEve, MusicEveKeyList_[(int)EveKey.Win]);
            }
            else
            {
                StopBattleMusic(1);
                PlayBattleMusic(BattleMusicMsgType_.PlayEve, MusicEveKeyList_[(int)EveKey.Lose]);
            }
        }
    }
    #endregion

    /// <summary>
    /// PK setup. Arena entry, opponent and side actions are set on BattleSceneNpcMag before
    /// IniNecessarySet runs, and the PK roles are created after it unless event mode is on.
    /// </summary>
    public void StartPKSceneLogic(mapBaseInfo thismapInfo)
    {

        NowDUType = DUType_.PK;

        // Calls arenaSys onEnter only on the first entry; ClearBattleSceneLogic resets QuitPK and
        // calls onLeave.
        if (QuitPK == 0)
        {
            QuitPK = 1;
            arenaSys.Ins.onEnter();
        }

        thisMapInfo = thismapInfo;
        thisPKRole = xdBattleSceneLeader.inst.thisPKRole;

        CH_Action_ thisActionInBattle;
        CH_Action_ FriendRoleActionInBattle;

        thisActionInBattle = CH_Action_.CH_Alert;
        FriendRoleActionInBattle = CH_Action_.CH_Attack;
        // The defaults CH_Alert and CH_Attack stay for any level type that ChooseFriendAction does
        // not list.
        ChooseFriendAction(thisMapInfo.levelType, ref thisActionInBattle, ref FriendRoleActionInBattle);

        BattleSceneNpcMag.inst.PkTeamAction = thisActionInBattle;
        BattleSceneNpcMag.inst.PkRoleAction = FriendRoleActionInBattle;
        BattleSceneNpcMag.inst.thisPkRole = thisPKRole;


        //绝对不要把IniNecessarySet() 挪位置
        IniNecessarySet(thisMapInfo.levelType);
        // In event mode, CreatePKRole is skipped here, as are the condition checks in
        // IniNecessarySet.
        if (!lgBattleSceneDataAnalyze.inst.UseEveMode)
        {
            BattleSceneNpcMag.inst.CreatePKRole();
        }


        // exitNow is false because nothing has been entered yet.
        ChangeNowStream(StreamNode_.Transitions, false);
    }

    /// <summary>
    /// Normal mission setup. It registers this object and CallBackCheckInBattleScene with mapLogic
    /// so the mission-over reply reaches the js_map_over overload.
    /// </summary>
    public void StartBattleSceneLogic(mapBaseInfo thismapInfo)
    {

        NowDUType = DUType_.Normal;
        thisMapInfo = thismapInfo;
        UITipType = -1;
        //绝对不要把IniNecessarySet() 挪位置
        IniNecessarySet(thisMapInfo.levelType);

        mapLogic.Ins.Obj_BattleSceneMag = gameObject;
        mapLogic.Ins.MapOverCallFun = "CallBackCheckInBattleScene";

        ChangeNowStream(StreamNode_.Transitions, false);
    }
    /// <summary>
    /// Same as the normal start, for Explore_Normal.
    /// </summary>
    public void StartExploreNormalSceneLogic(mapBaseInfo thismapInfo)
    {
        NowDUType = DUType_.Explore_Normal;
        thisMapInfo = thismapInfo;
        UITipType = -1;
        IniNecessarySet(thisMapInfo.levelType);

        mapLogic.Ins.Obj_BattleSceneMag = gameObject;
        mapLogic.Ins.MapOverCallFun = "CallBackCheckInBattleScene";

        ChangeNowStream(StreamNode_.Transitions, false);
    }

    /// <summary>
    /// Same flow as the PK start for Explore_PK, without the arena entry.
    /// </summary>
    public void StartExplorePKSceneLogic(mapBaseInfo thismapInfo)
    {
        NowDUType = DUType_.Explore_PK;
        thisMapInfo = thismapInfo;
        thisPKRole = xdBattleSceneLeader.inst.thisPKRole;
        UITipType = -1;
        CH_Action_ thisActionInBattle;
        CH_Action_ FriendRoleActionInBattle;

        thisActionInBattle = CH_Action_.CH_Alert;
        FriendRoleActionInBattle = CH_Action_.CH_Attack;
        ChooseFriendAction(thisMapInfo.levelType, ref thisActionInBattle, ref FriendRoleActionInBattle);

        BattleSceneNpcMag.inst.PkTeamAction = thisActionInBattle;
        BattleSceneNpcMag.inst.PkRoleAction = FriendRoleActionInBattle;
        BattleSceneNpcMag.inst.thisPkRole = thisPKRole;


        //绝对不要把IniNecessarySet() 挪位置
        IniNecessarySet(thisMapInfo.levelType);
        if (!lgBattleSceneDataAnalyze.inst.UseEveMode)
        {
            BattleSceneNpcMag.inst.CreatePKRole();
        }

        ChangeNowStream(StreamNode_.Transitions, false);
    }

    /// <summary>
    /// Train boosts the player in place: a life of 2000 becomes 2,000,000, and both attacks are
    /// multiplied by 100. AddPropInTrain marks that ClearBattleSceneLogic must rebuild the stats.
    /// </summary>
    public void StartTrainSceneLogic(mapBaseInfo thismapInfo)
    {
        NowDUType = DUType_.Train;

        dotaClient.Ins.theMe.prop.life *= 1000;
        dotaClient.Ins.theMe.prop.normalAttack *= 100;
        dotaClient.Ins.theMe.prop.skillAttack *= 100;
        AddPropInTrain = true;

        thisMapInfo = thismapInfo;
        UITipType = -1;
        //绝对不要把IniNecessarySet() 挪位置
        IniNecessarySet(thisMapInfo.levelType);

        ChangeNowStream(StreamNode_.Transitions, false);
    }

    /// <summary>
    /// UITipType 0 makes IniFighting show the wave counter.
    /// </summary>
    public void StartShilianScene(mapBaseInfo thismapInfo)
    {
        NowDUType = DUType_.Shilian;
        thisMapInfo = thismapInfo;
        UITipType = 0;
        //绝对不要把IniNecessarySet() 挪位置
        IniNecessarySet(thisMapInfo.levelType);

        ChangeNowStream(StreamNode_.Transitions, false);
    }

    /// <summary>
    /// FriendsLearn follows the PK setup, without the arena entry or a UITipType change.
    /// </summary>
    public void StartFriendsLearnScene(mapBaseInfo thismapInfo)
    {

        NowDUType = DUType_.FriendsLearn;

        thisMapInfo = thismapInfo;
        thisPKRole = xdBattleSceneLeader.inst.thisPKRole;

        CH_Action_ thisActionInBattle;
        CH_Action_ FriendRoleActionInBattle;

        thisActionInBattle = CH_Action_.CH_Alert;
        FriendRoleActionInBattle = CH_Action_.CH_Attack;
        ChooseFriendAction(thisMapInfo.levelType, ref thisActionInBattle, ref FriendRoleActionInBattle);

        BattleSceneNpcMag.inst.PkTeamAction = thisActionInBattle;
        BattleSceneNpcMag.inst.PkRoleAction = FriendRoleActionInBattle;
        BattleSceneNpcMag.inst.thisPkRole = thisPKRole;


        //绝对不要把IniNecessarySet() 挪位置
        IniNecessarySet(thisMapInfo.levelType);
        if (!lgBattleSceneDataAnalyze.inst.UseEveMode)
        {
            BattleSceneNpcMag.inst.CreatePKRole();
        }


        ChangeNowStream(StreamNode_.Transitions, false);
    }

    /// <summary>
    /// GuildDu setup, with no PK role.
    /// </summary>
    public void StartGuildScene(mapBaseInfo thismapInfo)
    {
        NowDUType = DUType_.GuildDu;

        thisMapInfo = thismapInfo;
        UITipType = -1;

        //绝对不要把IniNecessarySet() 挪位置
        IniNecessarySet(thisMapInfo.levelType);

        ChangeNowStream(StreamNode_.Transitions, false);
    }

    /// <summary>
    /// The opponent comes from the Yuanzheng entry at the current progress, not from
    /// xdBattleSceneLeader; tiaozhaninfo is kept for GetYzPkHp.
    /// </summary>
    public void StartYuanzhengScene(mapBaseInfo thismapInfo)
    {

        NowDUType = DUType_.Yuanzheng;

        thisMapInfo = thismapInfo;
        tiaozhaninfo = YZDataMag.Ins.GetOneInfo(YZDataMag.Ins.MySYZInfo.NowProgress);
        thisPKRole = tiaozhaninfo.thispkPlayer;

        CH_Action_ thisActionInBattle;
        CH_Action_ FriendRoleActionInBattle;

        thisActionInBattle = CH_Action_.CH_Alert;
        FriendRoleActionInBattle = CH_Action_.CH_Attack;
        ChooseFriendAction(thisMapInfo.levelType, ref thisActionInBattle, ref FriendRoleActionInBattle);

        BattleSceneNpcMag.inst.PkTeamAction = thisActionInBattle;
        BattleSceneNpcMag.inst.PkRoleAction = FriendRoleActionInBattle;
        BattleSceneNpcMag.inst.thisPkRole = thisPKRole;


        //绝对不要把IniNecessarySet() 挪位置
        IniNecessarySet(thisMapInfo.levelType);
        if (!lgBattleSceneDataAnalyze.inst.UseEveMode)
        {
            BattleSceneNpcMag.inst.CreatePKRole();
        }


        ChangeNowStream(StreamNode_.Transitions, false);
    }

    /// <summary>
    /// Linear search of the Yuanzheng entry's HP list by Realid; it returns 0 when no entry
    /// matches.
    /// </summary>
    public float GetYzPkHp(int thisRealid)
    {
        int i = 0;
        for (i = 0; i < tiaozhaninfo.pkPlayerHpList.Count; i++)
        {
            if (tiaozhaninfo.pkPlayerHpList[i].Realid == thisRealid)
            {
                return (float)tiaozhaninfo.pkPlayerHpList[i].Hp;
            }
        }
        return 0;
    }

    /// <summary>
    /// when battle start, should do these Logic
    /// </summary>
    /// <param name="thismaptype">Thismaptype.</param>
    void IniNecessarySet(mapLvlType thismaptype)
    {
        // The timer is started, its batch count reset, and it stays paused until IniFighting
        // resumes it.
        lgTimerMag.inst.TimerGo(true);
        lgTimerMag.inst.BatchInTimer = 0;
        lgTimerMag.inst.PauseTimer(true);
        BattleLogicMessageDispatcher.inst.Enter();

        // The music manager is created and initialised only once, then reused by later battles.
        if (m_MusicMag == null)
        {
            m_MusicMag = new lgBattleMusicMag();
            m_MusicMag.IniBattleMusicMag();
        }

        // Stops the music player before the map's background track starts further down.
        StopMusicPlayer(0);
        CH_Action_ thisActionInBattle;
        CH_Action_ FriendRoleActionInBattle;

        thisActionInBattle = CH_Action_.CH_Alert;
        FriendRoleActionInBattle = CH_Action_.CH_Attack;
        // These actions are computed locally and handed to BattleSceneNpcMag.Enter below.
        ChooseFriendAction(thismaptype, ref thisActionInBattle, ref FriendRoleActionInBattle);
        bool HasNoMonsterInScene = false;
        // Shilian enters the scene with HasNoMonsterInScene true; the other modes pass false.
        if (NowDUType == DUType_.Shilian)
        {
            HasNoMonsterInScene = true;
        }

        // The monster data is analysed before BattleSceneNpcMag.Enter and before UseEveMode is
        // read.
        lgBattleSceneDataAnalyze.inst.GetSceneDataAndAnalyze(thisMapInfo.monsterInfo);

        BattleSceneNpcMag.inst.Enter(thisMapInfo, thisActionInBattle, FriendRoleActionInBattle, HasNoMonsterInScene);

        
        // Event mode builds no win or lose conditions here, so ConditionFinishCallBack only acts
        // if something else reports them.
        if (!lgBattleSceneDataAnalyze.inst.UseEveMode)
        {
            ChooseWinOrLoseCondition(thismaptype);
            CreatCheckLogic();
        }

        //Start Battle
        BattleSceneLogicOpen = false;//TD Logic start or not
        PauseLogic = false;
        b_BattleSceneGetResult = false;//Have got Result
        PlayerIsLive = true;
        EndBattleTime = 0f;

        EvaluateNum = 0;
        b_SendToServerBattleResult = false;
        b_TipResult = false;


        PlayLose = false;
        PlayWin = false;

        xdBattleUIMgr.inst.setBigGrayBoardShow(false);

        PlayBattleMusic(BattleMusicMsgType_.PlayBg, thisMapInfo.str_music);
        // UI mode 0 is used for Normal, Explore_Normal and GuildDu, 1 for PK and Train, 2 for
        // Explore_PK, FriendsLearn and Yuanzheng, and 3 for Shilian.
        if (NowDUType == DUType_.Explore_Normal || NowDUType == DUType_.Normal || NowDUType == DUType_.GuildDu)
        {
            xdBattleUIMgr.inst.setBattleUIMode(0);
        }
        else if (NowDUType == DUType_.PK || NowDUType == DUType_.Train)
        {
            xdBattleUIMgr.inst.setBattleUIMode(1);
        }
        else if (NowDUType == DUType_.Explore_PK || NowDUType == DUType_.FriendsLearn || NowDUType == DUType_.Yuanzheng)
        {
            xdBattleUIMgr.inst.setBattleUIMode(2);
        }
        else if (NowDUType == DUType_.Shilian)
        {
            xdBattleUIMgr.inst.setBattleUIMode(3);
        }

        // In event mode this dereferences MyBSEveMag, so AddBSEve or SetBSEveData must have
        // created it before the battle starts.
        if (lgBattleSceneDataAnalyze.inst.UseEveMode)
        {
            MyBSEveMag.Execute();
        }

        if (MyBTTrainMag == null)
        {
            MyBTTrainMag = new lgBTTrainMag();
        }
        // A pending TrainStr is handed to the train manager once and then cleared on the leader,
        // so it does not apply to the next battle.
        if (MyBTTrainMag != null && xdBattleSceneLeader.inst.TrainStr != string.Empty)
        {
            MyBTTrainMag.IniBTTrainMag(xdBattleSceneLeader.inst.TrainStr);
            string nulstr = string.Empty;
            xdBattleSceneLeader.inst.SetTrainstr(nulstr);
        }

        // Resets per-battle values that the result dialogs and the ShowManjingtou node read.
        TimeEnd = 0;
        hasmanjingtou = false;
    }

    /// <summary>
    /// Pauses or resumes the flow, the battle timer and the scene zone's role check together.
    /// </summary>
    public void PauseBattleSceneLogic(bool isPause)
    {
        PauseLogic = isPause;
        lgTimerMag.inst.PauseTimer(PauseLogic);
        sceneZoneManager.inst.pauseCheckRoleCycle = isPause;
    }

    /// <summary>
    /// Shuts down the battle-side managers and the timer. If no result has been sent yet, it
    /// reports a quit for the mode, then resets the event and train managers and clears the cached
    /// instance.
    /// </summary>
    public void ClearBattleSceneLogic()
    {
        thisMapInfo = null;
        b_BattleSceneGetResult = false;
        BattleSceneLogicOpen = false;

        xdBattleUIMgr.inst.setBigGrayBoardShow(false);

        lgBattleSceneDataAnalyze.inst.Exit();
        BattleSceneNpcMag.inst.Exit();
        BattleLogicMessageDispatcher.inst.Exit();
        lgCreateRoleMag.inst.Exit();
        lgTimerMag.inst.StopTimer();

        xdBattleSceneLeader.inst.islastMap = 0;
        // For PK, onLeave matches the onEnter from StartPKSceneLogic, and an unreported battle is
        // sent as a loss with the current time.
        if (NowDUType == DUType_.PK)
        {
            if (QuitPK == 1)
            {
                QuitPK = 0;
                arenaSys.Ins.onLeave();
            }
            if (!b_SendToServerBattleResult)
            {
                QuitPKSendToServer();
            }
        }
        else if (NowDUType == DUType_.Explore_Normal || NowDUType == DUType_.Explore_PK)
        {
            // Explore quits report the actual PlayWin, not a forced loss, and register no reply
            // callback.
            if (!b_SendToServerBattleResult)
            {
                int isVic = 0;
                if (PlayWin)
                {
                    isVic = 1;
                }
                b_ResultWin = PlayWin;
                b_SendToServerBattleResult = true;
                if (NowDUType == DUType_.Explore_Normal)
                {
                    SoBattleSys.Ins.ask_battle_over(1, isVic);
                    SoBattleSys.Ins.battleRs = 1;
                }
                else if (NowDUType == DUType_.Explore_PK)
                {
                    SoBattleSys.Ins.ask_battle_over(thisPKRole.world_uuid, isVic);
                    SoBattleSys.Ins.battleRs = 1;
                }
            }
        }
        else if (NowDUType == DUType_.Train)
        {
            // Rebuilds the player's stats from equipment to undo the Train multipliers, only once.
            if (AddPropInTrain)
            {
                dotaClient.Ins.theMe.refreshData(godEquipSys.Ins.list_equips);
                AddPropInTrain = false;
            }
        }
        else if (NowDUType == DUType_.Shilian)
        {
            // The Shilian quit report passes false, so no end callback is registered.
            if (!b_SendToServerBattleResult)
            {
                SendShilianToServerBattleResult(false);
            }
        }
        else if (NowDUType == DUType_.FriendsLearn)
        {
            if (!b_SendToServerBattleResult)
            {
                QuitFriendsLearnSendToServer();
            }
        }
        else if (NowDUType == DUType_.Yuanzheng)
        {
            if (!b_SendToServerBattleResult)
            {
                QuitYuanzhengSendToServer();
            }
        }



        // The train and event managers are reset even when the battle ended normally.
        if (MyBTTrainMag != null)
        {
            MyBTTrainMag.EndBTTrain();
        }

        if (MyBSEveMag != null)
        {
            MyBSEveMag.ReSet();
        }


        // Boss fields on the leader are reset to -1.
        xdBattleSceneLeader.Inst.Boss_Id = -1;
        xdBattleSceneLeader.Inst.Boss_Lav = -1;
        xdBattleSceneLeader.Inst.Boss_NowHp = -1;

        tiaozhaninfo = null;

        // Cleared last, so the next inst access looks up the component on MainGameLogic again.
        Inst = null;

    }

    /// <summary>
    /// Clears the battle, then notifies the registered callback once with EvaluateNum and drops the
    /// registration.
    /// </summary>
    public void QuitBattleSceneLogic()
    {

        ClearBattleSceneLogic();
        if (ThisCallbackObj && CallBackFun != string.Empty)
        {
            ThisCallbackObj.SendMessage(CallBackFun, EvaluateNum);
            ThisCallbackObj = null;
            CallBackFun = string.Empty;
        }

    }

    /// <summary>
    /// Starts at 1 star and adds one for each of two checks, so the range is 1 to 3; an mt_boss win
    /// after the limit with the player alive gives 2. Level types not listed give 1.
    /// </summary>
    public int EvaluateWin()
    {
        int GetStar = 1;

        switch (thisWinOrLoseDataId)
        {
            case mapLvlType.mt_limit_kill_monster:
                if (WinInLimitTime())
                {
                    GetStar++;
                }
                if (BattleSceneNpcMag.inst.PlayerIsSurvival())
                {
                    GetStar++;
                }
                break;
            // The time-survival level uses survival of the player and of all friends, not the time
            // check.
            case mapLvlType.mt_insist_time:
                if (BattleSceneNpcMag.inst.PlayerIsSurvival())
                {
                    GetStar++;
                }
                if (BattleSceneNpcMag.inst.FriendAllSurvival())
                {
                    GetStar++;
                }
                break;
            case mapLvlType.mt_boss:
                if (WinInLimitTime())
                {
                    GetStar++;
                }
                if (BattleSceneNpcMag.inst.PlayerIsSurvival())
                {
                    GetStar++;
                }
                break;
            case mapLvlType.mt_elite:
                if (WinInLimitTime())
                {
                    GetStar++;
                }
                if (BattleSceneNpcMag.inst.PlayerIsSurvival())
                {
                    GetStar++;
                }
                break;
            case mapLvlType.mt_spe_activily:
                if (WinInLimitTime())
                {
                    GetStar++;
                }
                if (BattleSceneNpcMag.inst.PlayerIsSurvival())
                {
                    GetStar++;
                }
                break;
			case mapLvlType.mt_PvP:
				if(WinInLimitTime())
				{
					GetStar++;
				}
				if (BattleSceneNpcMag.inst.PlayerIsSurvival())
				{
					GetStar++;
				}
				break;
        }
        return GetStar;
    }

    /// <summary>
    /// True while the timer is below LimitTime plus one second; with LimitTime 120, a reading of
    /// 120.5 passes and 121 fails.
    /// </summary>
    public bool WinInLimitTime()
    {
        if (lgTimerMag.inst.GetTimerBaseTime() < LimitTime + 1f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides the result directly and goes to EndWait, skipping the reborn prompt of ShowUITip.
    /// </summary>
    public void SetGameWin(bool isWin)
    {

        PlayWin = isWin;
        b_BattleSceneGetResult = true;
        PlayerIsLive = BattleSceneNpcMag.inst.PlayerIsSurvival();
        EndBattleTime = lgTimerMag.inst.GetTimerBaseTime();
        FightingEnd();
        ChangeNowStream(StreamNode_.EndWait, true);
    }

    /// <summary>
    /// Records a loss and goes to ShowUITip, where ShowUITipEnter ends fighting and may offer a
    /// revive.
    /// </summary>
    public void ShowFuhuoUI()
    {

        PlayWin = false;
        b_BattleSceneGetResult = true;
        PlayerIsLive = BattleSceneNpcMag.inst.PlayerIsSurvival();
        EndBattleTime = lgTimerMag.inst.GetTimerBaseTime();
        ChangeNowStream(StreamNode_.ShowUITip, true);

    }

    /// <summary>
    /// Called when a registered condition check finishes. It records the finished id and, once the
    /// threshold is met and no result exists yet, decides the result and moves to ShowUITip.
    /// </summary>
    public void ConditionFinishCallBack(enuCondition finishCondition, int id)
    {

        if (finishCondition == enuCondition.WinCondition)
        {
            // An id already marked ConditionFinish is ignored, so repeated reports for the same id
            // count once.
            if (id < WinConditionNum && ThisSceneWinNeedCondition.WinConditionS[id] != enuLogicWinCondition.ConditionFinish)
            {
                ThisSceneWinNeedCondition.WinConditionS[id] = enuLogicWinCondition.ConditionFinish;
                useWinConditionNum++;
                if (useWinConditionNum > WinConditionNum)
                {
                    Debug.Log("ERROR--ConditionFinishCallBack() useWinConditionNum = " + useWinConditionNum + " WinConditionNum =" + WinConditionNum);
                }
                // With NeedAllFinish false, which every level type here uses, the first finished
                // win condition ends the battle.
                if (!ThisSceneWinNeedCondition.NeedAllFinish || useWinConditionNum >= WinConditionNum)
                {
                    if (!PlayLose && !PlayWin)
                    {

                        // Without any friend left in the battle scene, a met win condition still
                        // ends as a non-win.
                        if (!BattleSceneNpcMag.inst.HasFriendInBS())
                        {
                            PlayWin = false;
                        }
                        else
                        {
                            PlayWin = true;
                        }

                        b_BattleSceneGetResult = true;
                        PlayerIsLive = BattleSceneNpcMag.inst.PlayerIsSurvival();
                        EndBattleTime = lgTimerMag.inst.GetTimerBaseTime();
                        ChangeNowStream(StreamNode_.ShowUITip, true);
                    }
                }
            }
            if (id >= WinConditionNum)
            {
                Debug.Log("ERROR--ConditionFinishCallBack() id =" + id + " WinConditionNum= " + WinConditionNum);
            }
        }
        else if (finishCondition == enuCondition.LoseCondition)
        {
            if (id < LoseConditionNum && ThisSceneLoseNeedCondition.LoseConditionS[id] != enuLogicLoseCondition.ConditionFinish)
            {
                // The condition type is saved before its entry is overwritten, so ShowUITipEnter
                // can tell a timeout from other losses.
                ThisLoseCondition = ThisSceneLoseNeedCondition.LoseConditionS[id];
                ThisSceneLoseNeedCondition.LoseConditionS[id] = enuLogicLoseCondition.ConditionFinish;
                useLoseConditionNum++;
                if (useLoseConditionNum > LoseConditionNum)
                {
                    Debug.Log("ERROR--ConditionFinishCallBack() useLoseConditionNum = " + useLoseConditionNum + " LoseConditionNum =" + LoseConditionNum);
                }
                if (!ThisSceneLoseNeedCondition.NeedAllFinish || useLoseConditionNum >= WinConditionNum)
                {
                    if (!PlayLose && !PlayWin)
                    {
                        PlayLose = true;
                        b_BattleSceneGetResult = true;
                        PlayerIsLive = BattleSceneNpcMag.inst.PlayerIsSurvival();
                        EndBattleTime = lgTimerMag.inst.GetTimerBaseTime();
                        ChangeNowStream(StreamNode_.ShowUITip, true);
                    }
                }
            }
            if (id >= LoseConditionNum)
            {
                Debug.Log("ERROR--ConditionFinishCallBack() id =" + id + " LoseConditionNum= " + LoseConditionNum);
            }
        }
    }


    /// <summary>
    /// Only the team action depends on the level type; the role action is always set to CH_Attack.
    /// </summary>
    void ChooseFriendAction(mapLvlType WinOrLoseDataId, ref CH_Action_ friendTeamAction, ref CH_Action_ friendroleAction)
    {

        switch (WinOrLoseDataId)
        {
            case mapLvlType.mt_limit_kill_monster:
                friendTeamAction = CH_Action_.CH_Follow;
                break;
            case mapLvlType.mt_insist_time:
                friendTeamAction = CH_Action_.CH_Defend;
                break;
            case mapLvlType.mt_boss:
                friendTeamAction = CH_Action_.CH_Follow;
                break;
            case mapLvlType.mt_elite:
                friendTeamAction = CH_Action_.CH_Attack;
                break;
            case mapLvlType.mt_spe_activily:
                friendTeamAction = CH_Action_.CH_Follow;
                break;
            case mapLvlType.mt_PvP:
                friendTeamAction = CH_Action_.CH_Attack;
                break;
        }
        friendroleAction = CH_Action_.CH_Attack;

    }

    /// <summary>
    /// Builds fresh win and lose condition objects for the level type, sets LimitTime and resets
    /// the finished counters; FightingContinue calls it again after a revive.
    /// </summary>
    void ChooseWinOrLoseCondition(mapLvlType WinOrLoseDataId)
    {
        ThisSceneWinNeedCondition = new BattleSceneWinCondition_();
        ThisSceneLoseNeedCondition = new BattleSceneLoseCondition_();

        switch (WinOrLoseDataId)
        {
            // Kill-limit levels win when no enemies are left and lose on either all friends dead
            // (index 0) or the time limit (index 1, parameter thisMapInfo.time), so
            // WinConditionNum is 1 and LoseConditionNum is 2.
            case mapLvlType.mt_limit_kill_monster:
                ThisSceneWinNeedCondition.WinConditionS = new enuLogicWinCondition[1];
                ThisSceneWinNeedCondition.WinConditionS[0] = enuLogicWinCondition.NOEnemy;
                ThisSceneWinNeedCondition.NeedAllFinish = false;

                ThisSceneLoseNeedCondition.LoseConditionS = new enuLogicLoseCondition[2];
                ThisSceneLoseNeedCondition.LoseConditionPar = new float[2];
                
                ThisSceneLoseNeedCondition.LoseConditionS[0] = enuLogicLoseCondition.FriendAllDie;
                ThisSceneLoseNeedCondition.LoseConditionPar[0] = 0;
                
                ThisSceneLoseNeedCondition.LoseConditionS[1] = enuLogicLoseCondition.LimitTime;
                ThisSceneLoseNeedCondition.LoseConditionPar[1] = thisMapInfo.time;

                ThisSceneLoseNeedCondition.NeedAllFinish = false;

                LimitTime = thisMapInfo.time;

                break;

            // The time-survival level wins when the timer reaches thisMapInfo.time and loses only
            // when all friends die.
            case mapLvlType.mt_insist_time:
                ThisSceneWinNeedCondition.WinConditionS = new enuLogicWinCondition[1];
                ThisSceneWinNeedCondition.WinConditionS[0] = enuLogicWinCondition.UntilTime;
                ThisSceneWinNeedCondition.WinConditionPar = new float[1];
                ThisSceneWinNeedCondition.WinConditionPar[0] = thisMapInfo.time;
                ThisSceneWinNeedCondition.NeedAllFinish = false;

                ThisSceneLoseNeedCondition.LoseConditionS = new enuLogicLoseCondition[1];
                ThisSceneLoseNeedCondition.LoseConditionS[0] = enuLogicLoseCondition.FriendAllDie;
                ThisSceneLoseNeedCondition.NeedAllFinish = false;

                LimitTime = thisMapInfo.time;

                break;

            // Boss, elite and special levels win on killing KillThisNum of KillThisId, stored in
            // WinConditionPar[0] and [1], and lose when all friends die.
            case mapLvlType.mt_boss:
                ThisSceneWinNeedCondition.WinConditionS = new enuLogicWinCondition[1];
                ThisSceneWinNeedCondition.WinConditionS[0] = enuLogicWinCondition.KillSomeOne;
                ThisSceneWinNeedCondition.WinConditionPar = new float[2];
                ThisSceneWinNeedCondition.WinConditionPar[0] = thisMapInfo.KillThisId;
                ThisSceneWinNeedCondition.WinConditionPar[1] = thisMapInfo.KillThisNum;
                ThisSceneWinNeedCondition.NeedAllFinish = false;


                ThisSceneLoseNeedCondition.LoseConditionS = new enuLogicLoseCondition[1];
                ThisSceneLoseNeedCondition.LoseConditionS[0] = enuLogicLoseCondition.FriendAllDie;
                ThisSceneLoseNeedCondition.NeedAllFinish = false;

                LimitTime = thisMapInfo.time;

                break;

            case mapLvlType.mt_elite:
                ThisSceneWinNeedCondition.WinConditionS = new enuLogicWinCondition[1];
                ThisSceneWinNeedCondition.WinConditionS[0] = enuLogicWinCondition.KillSomeOne;
                ThisSceneWinNeedCondition.WinConditionPar = new float[2];
                ThisSceneWinNeedCondition.WinConditionPar[0] = thisMapInfo.KillThisId;
                ThisSceneWinNeedCondition.WinConditionPar[1] = thisMapInfo.KillThisNum;
                ThisSceneWinNeedCondition.NeedAllFinish = false;

                ThisSceneLoseNeedCondition.LoseConditionS = new enuLogicLoseCondition[1];
                ThisSceneLoseNeedCondition.LoseConditionS[0] = enuLogicLoseCondition.FriendAllDie;
                ThisSceneLoseNeedCondition.NeedAllFinish = false;
                LimitTime = thisMapInfo.time;

                break;

            case mapLvlType.mt_spe_activily:
                ThisSceneWinNeedCondition.WinConditionS = new enuLogicWinCondition[1];
                ThisSceneWinNeedCondition.WinConditionS[0] = enuLogicWinCondition.KillSomeOne;
                ThisSceneWinNeedCondition.WinConditionPar = new float[2];
                ThisSceneWinNeedCondition.WinConditionPar[0] = thisMapInfo.KillThisId;
                ThisSceneWinNeedCondition.WinConditionPar[1] = thisMapInfo.KillThisNum;
                ThisSceneWinNeedCondition.NeedAllFinish = false;

                ThisSceneLoseNeedCondition.LoseConditionS = new enuLogicLoseCondition[1];
                ThisSceneLoseNeedCondition.LoseConditionS[0] = enuLogicLoseCondition.FriendAllDie;
                ThisSceneLoseNeedCondition.NeedAllFinish = false;

                LimitTime = thisMapInfo.time;

                break;

            case mapLvlType.mt_PvP:
                ThisSceneWinNeedCondition.WinConditionS = new enuLogicWinCondition[1];
                ThisSceneWinNeedCondition.WinConditionS[0] = enuLogicWinCondition.NOEnemy;
                ThisSceneWinNeedCondition.NeedAllFinish = false;

                ThisSceneLoseNeedCondition.LoseConditionS = new enuLogicLoseCondition[2];
                ThisSceneLoseNeedCondition.LoseConditionPar = new float[2];

                ThisSceneLoseNeedCondition.LoseConditionS[0] = enuLogicLoseCondition.FriendAllDie;
                ThisSceneLoseNeedCondition.LoseConditionPar[0] = 0;

                ThisSceneLoseNeedCondition.LoseConditionS[1] = enuLogicLoseCondition.LimitTime;
                ThisSceneLoseNeedCondition.LoseConditionPar[1] = thisMapInfo.time;

                ThisSceneLoseNeedCondition.NeedAllFinish = false;

				LimitTime = thisMapInfo.time;

                break;
        }
        // The counts come from the built arrays, and CreatCheckLogic and ConditionFinishCallBack
        // rely on them.
        WinConditionNum = ThisSceneWinNeedCondition.WinConditionS.Length;
        useWinConditionNum = 0;
        LoseConditionNum = ThisSceneLoseNeedCondition.LoseConditionS.Length;
        useLoseConditionNum = 0;
        thisWinOrLoseDataId = WinOrLoseDataId;
    }

    /// <summary>
    /// Registers a check for each win entry and then each lose entry; both sides use ids from 0,
    /// and the condition kind passed to Enter tells them apart.
    /// </summary>
    void CreatCheckLogic()
    {
        for (int i = 0; i < WinConditionNum; i++)
        {
            ChooseLogic(ThisSceneWinNeedCondition.WinConditionS[i], i);
        }
        for (int i = 0; i < LoseConditionNum; i++)
        {
            ChooseLogic(ThisSceneLoseNeedCondition.LoseConditionS[i], i);
        }
    }



    /// <summary>
    /// Registers the check object for one win condition type under its array index.
    /// </summary>
    void ChooseLogic(enuLogicWinCondition thisCondition, int id)
    {

        switch (thisCondition)
        {
            case enuLogicWinCondition.NOEnemy:
                ConditionNOEnemyLogic.inst.Enter(enuCondition.WinCondition, id);
                break;
            case enuLogicWinCondition.UntilTime:

                // The previous UntilTime timer is deleted before a new one is added, so rebuilding
                // after a revive leaves one timer, not two.
                lgTimerMag.inst.DelOneTimer(BattleLogicMessage.msg_UntilTimeOut);
                TimerData_ AddATimerData1;
                AddATimerData1 = new TimerData_();
                AddATimerData1.GoToThisTime = ThisSceneWinNeedCondition.WinConditionPar[id];
                AddATimerData1.ToTimeSendThisMsg = BattleLogicMessage.msg_UntilTimeOut;
                lgTimerMag.inst.AddOneTimer(AddATimerData1);

                ConditionUntilTimeLogic.inst.Enter(enuCondition.WinCondition, id);
                break;
            case enuLogicWinCondition.KillSomeOne:
                // The kill target id and count are read from fixed slots 0 and 1 and cast to int.
                BattleSceneNpcMag.inst.SetShowWhoDie(true);
                ConditionKillSomeOneLogic.inst.Enter(enuCondition.WinCondition, id, (int)ThisSceneWinNeedCondition.WinConditionPar[0], (int)ThisSceneWinNeedCondition.WinConditionPar[1]);
                break;
        }
    }

    /// <summary>
    /// Registers the check object for one lose condition type; LimitTime also replaces its timeout
    /// timer, as UntilTime does.
    /// </summary>
    void ChooseLogic(enuLogicLoseCondition thisCondition, int id)
    {

        switch (thisCondition)
        {
            case enuLogicLoseCondition.HeroDeath:
                ConditionHeroDeathLogic.inst.Enter(enuCondition.LoseCondition, id);
                break;
            case enuLogicLoseCondition.FriendAllDie:
                ConditionFriendAllDieLogic.inst.Enter(enuCondition.LoseCondition, id);
                break;
            case enuLogicLoseCondition.LimitTime:
                lgTimerMag.inst.DelOneTimer(BattleLogicMessage.msg_SceneLimTimeOut);
                TimerData_ AddATimerData2;
                AddATimerData2 = new TimerData_();
                AddATimerData2.GoToThisTime = ThisSceneLoseNeedCondition.LoseConditionPar[id];
                AddATimerData2.ToTimeSendThisMsg = BattleLogicMessage.msg_SceneLimTimeOut;
                lgTimerMag.inst.AddOneTimer(AddATimerData2);
                ConditionLimTimeLogic.inst.Enter(enuCondition.LoseCondition, id);
                break;
        }
    }

    #region BattleOver
    /// <summary>
    /// Reports an explore result once. It registers CB_ExploreResult as the reply target and sends
    /// 1 for Explore_Normal or the opponent's world_uuid for Explore_PK, with the victory flag.
    /// </summary>
    void SendExploreResultToServer()
    {
        if (!b_HaveEndGame)
        {
            return;
        }
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int isVic = 0;

            if (PlayWin)
            {
                isVic = 1;
            }
            b_ResultWin = PlayWin;

            SoBattleSys.Ins.QS_PK_OBJ = gameObject;
            SoBattleSys.Ins.QS_Fun = "CB_ExploreResult";
            b_TipResult = false;
            b_SendToServerBattleResult = true;
            if (NowDUType == DUType_.Explore_Normal)
            {
                SoBattleSys.Ins.ask_battle_over(1, isVic);
                SoBattleSys.Ins.battleRs = 1;
            }
            else if (NowDUType == DUType_.Explore_PK)
            {
                SoBattleSys.Ins.ask_battle_over(thisPKRole.world_uuid, isVic);
                SoBattleSys.Ins.battleRs = 1;
            }

        }
    }

    /// <summary>
    /// Sends an explore loss with the victory flag fixed at 0, without registering a reply target.
    /// </summary>
    void QuitExploreSendToServer()
    {
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int isVic = 0;

            if (NowDUType == DUType_.Explore_Normal)
            {
                SoBattleSys.Ins.ask_battle_over(1, isVic);
                SoBattleSys.Ins.battleRs = 1;
            }
            else if (NowDUType == DUType_.Explore_PK)
            {
                SoBattleSys.Ins.ask_battle_over(thisPKRole.world_uuid, isVic);
                SoBattleSys.Ins.battleRs = 1;
            }
            b_TipResult = false;
            b_SendToServerBattleResult = true;
        }
    }

    /// <summary>
    /// Drops the reply registration; a zero r supplies the gain, and any other r forces a loss.
    /// Either way the result dialog is released.
    /// </summary>
    public void CB_ExploreResult(js_map_over msg)
    {
        SoBattleSys.Ins.QS_PK_OBJ = null;
        SoBattleSys.Ins.QS_Fun = string.Empty;
        if (msg.r == 0)
        {
            ResultGain = msg.data.gain;
            b_TipResult = true;
        }
        else
        {
            b_TipResult = true;
            b_ResultWin = false;
        }

    }

    /// <summary>
    /// Reports a PK result once, with the opponent, the victory flag and the whole-second end time;
    /// CB_PKResult receives the reply.
    /// </summary>
    void SendPKResultToServer()
    {
        if (!b_HaveEndGame)
        {
            return;
        }
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int isVic = 0;

            if (PlayWin)
            {
                isVic = 1;
            }

            arenaSys.Ins.QS_PK_OBJ = gameObject;
            arenaSys.Ins.QS_Fun = "CB_PKResult";
            b_TipResult = false;
            b_SendToServerBattleResult = true;
            arenaSys.Ins.ask_arena_over(thisPKRole.world_uuid, isVic, (int)EndBattleTime);

        }
    }

    /// <summary>
    /// Quit report for PK: the end time is read now and the victory flag is 0.
    /// </summary>
    void QuitPKSendToServer()
    {
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int isVic = 0;
            EndBattleTime = lgTimerMag.inst.GetTimerBaseTime();
            arenaSys.Ins.ask_arena_over(thisPKRole.world_uuid, isVic, (int)EndBattleTime);
            b_TipResult = false;
            b_SendToServerBattleResult = true;
        }
    }

    /// <summary>
    /// Keeps the reward for the dialog; succ equal to 0 counts as a win.
    /// </summary>
    public void CB_PKResult(PKReward_ msg)
    {
        arenaSys.Ins.QS_PK_OBJ = null;
        arenaSys.Ins.QS_Fun = string.Empty;
        PKReward = msg;

        if (msg.succ == 0)
        {
            b_ResultWin = true;
        }
        else
        {
            b_ResultWin = false;
        }

        b_TipResult = true;
    }

    /// <summary>
    /// Normal mission report. A win is sent to the server and the dialog waits for
    /// CallBackCheckInBattleScene; a loss sends nothing and marks the failure dialog ready at once.
    /// </summary>
    void SendToServerBattleResult()
    {
        if (!b_HaveEndGame)
        {
            return;
        }
        if (!b_SendToServerBattleResult)
        {
            //friend
            lgHeroDefine.inst.IsFriend = 0;
            // The helper friend on lgHeroDefine is cleared before the report and copied back from
            // the leader only after a win sent while IsFriend is -1.
            lgHeroDefine.inst.thisHelper = null;
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int isVic = 0;
            int Living = 0;

            if (PlayWin)
            {
                isVic = 1;

                if (PlayerIsLive)
                {
                    Living = 1;
                }

                // Living is 1 when the player survived, and the last argument is 1 when every
                // friend survived.
                bool FriendAllis5 = BattleSceneNpcMag.inst.CheckFriendAllSurvival();
                int subportInt = 0;
                if (FriendAllis5)
                {
                    subportInt = 1;
                }

                xdBattleUIMgr.inst.showBattleLoading(true);
                gameModule.ask_mission_over(thisMapInfo, isVic, (int)EndBattleTime, Living, subportInt);

                if (xdBattleSceneLeader.inst.IsFriend == -1)
                {
                    if (xdBattleSceneLeader.inst.thisHelper != null)
                    {
                        lgHeroDefine.inst.IsFriend = -1;
                        lgHeroDefine.inst.thisHelper = xdBattleSceneLeader.inst.thisHelper;
                    }
                }

                b_TipResult = false;
            }
            else
            {
                b_TipResult = true;
                b_ResultWin = false;
            }

            b_SendToServerBattleResult = true;
        }

    }

    /// <summary>
    /// Reports the reached wave, with 0 raised to 1, and the victory flag. hasback registers
    /// CB_ShilianEnd for the reply; the quit path passes false.
    /// </summary>
    void SendShilianToServerBattleResult(bool hasback)
    {
        if (!b_HaveEndGame)
        {
            return;
        }
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int batch = BattleSceneNpcMag.inst.getNowInWaveNum();
            if (batch == 0)
            {
                batch = 1;
            }
            int isVic = 0;
            b_ResultWin = false;
            if (PlayWin)
            {
                b_ResultWin = true;
                isVic = 1;
            }
            if (hasback)
            {
                shilianSys.Ins.CB_EndObj = gameObject;
                shilianSys.Ins.CB_EndFun = "CB_ShilianEnd";
            }
            shilianSys.Ins.ask_shilian_over_SB(xdBattleSceneLeader.inst.ZY_Type, xdBattleSceneLeader.inst.shiliantype, batch, isVic);
            b_SendToServerBattleResult = true;
        }
    }

    /// <summary>
    /// Same handling as CB_ExploreResult for the Shilian reply.
    /// </summary>
    public void CB_ShilianEnd(js_map_over msg)
    {
        shilianSys.Ins.CB_EndObj = null;
        shilianSys.Ins.CB_EndFun = string.Empty;
        if (msg.r == 0)
        {
            ResultGain = msg.data.gain;
            b_TipResult = true;
        }
        else
        {
            b_TipResult = true;
            b_ResultWin = false;
        }
    }

    /// <summary>
    /// Sends the sparring result and marks the dialog ready at once with an empty reward, since no
    /// reply is awaited.
    /// </summary>
    void SendFriendsLearnToServerBattleResult(bool hasback)
    {

        if (!b_HaveEndGame)
        {
            return;
        }
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int isVic = 0;
            b_ResultWin = false;
            if (PlayWin)
            {
                b_ResultWin = true;
                isVic = 1;
            }

            friendMgr.Ins.ask_qiecuo_over(thisPKRole.world_uuid, isVic);
            PKReward = new PKReward_();

            b_SendToServerBattleResult = true;
            b_TipResult = true;
        }

    }

    /// <summary>
    /// Quit for FriendsLearn marks the result as sent without contacting the server.
    /// </summary>
    void QuitFriendsLearnSendToServer()
    {
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            b_TipResult = false;
            b_SendToServerBattleResult = true;
        }
    }

    /// <summary>
    /// Builds health shares for both teams and sends them with the victory flag, then shows the
    /// dialog at once with an empty reward.
    /// </summary>
    void SendYuanzhengToServerBattleResult(bool hasback)
    {

        if (!b_HaveEndGame)
        {
            return;
        }
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int isVic = 0;
            b_ResultWin = false;
            if (PlayWin)
            {
                b_ResultWin = true;
                isVic = 1;
            }
            int i = 0;
            List<PlayerHp_> _playerHp = new List<PlayerHp_>();
            for (i = 0; i < BattleSceneNpcMag.inst.MyTeam.Count; i++)
            {
                PlayerHp_ _player = new PlayerHp_();
                _player.Realid = BattleSceneNpcMag.inst.MyTeam[i].Realid;
                // Realid values 1, 2 and 3 are all reported as 0.
                if (_player.Realid == 1 || _player.Realid == 2 || _player.Realid == 3)
                {
                    _player.Realid = 0;
                }
                // A role at zero health that is not yet confirmed dead counts as 1; anything under
                // 1 then becomes 0, and the losing side's health is zeroed.
                double ati = BattleSceneNpcMag.inst.MyTeam[i].RoleBase.propIO.getAgeHealthProp();
                if (ati <= 0)
                {
                    if (!BattleSceneNpcMag.inst.MyTeam[i].RoleBase.prevBesureDead)
                    {
                        ati = 1;
                    }
                }
                if (ati < 1)
                {
                    ati = 0;
                }
                if (isVic == 0)
                {
                    ati = 0;
                }
                double atotai = BattleSceneNpcMag.inst.MyTeam[i].RoleBase.propIO.getFinalHealthProp();
                // Health is scaled to parts of 10000 of final health: 450 of 900 becomes 5000.
                _player.Hp = (int)(ati * 10000 / atotai);
                _playerHp.Add(_player);
            }


            // The opposing team gets the same treatment, except its health is zeroed when the
            // player's side wins.
            List<PlayerHp_> _playerHp2 = new List<PlayerHp_>();
            for (i = 0; i < BattleSceneNpcMag.inst.PkTeam.Count; i++)
            {
                PlayerHp_ _player2 = new PlayerHp_();
                _player2.Realid = BattleSceneNpcMag.inst.PkTeam[i].Realid;
                if (_player2.Realid == 1 || _player2.Realid == 2 || _player2.Realid == 3)
                {
                    _player2.Realid = 0;
                }
                double ati = BattleSceneNpcMag.inst.PkTeam[i].RoleBase.propIO.getAgeHealthProp();
                if (ati <= 0)
                {
                    if (!BattleSceneNpcMag.inst.PkTeam[i].RoleBase.prevBesureDead)
                    {
                        ati = 1;
                    }
                }

                if (ati < 1)
                {
                    ati = 0;
                }
                if (isVic == 1)
                {
                    ati = 0;
                }


                double atotai = BattleSceneNpcMag.inst.PkTeam[i].RoleBase.propIO.getFinalHealthProp();
                _player2.Hp = (int)(ati * 10000 / atotai);
                _playerHp2.Add(_player2);

            }

            // Both lists, the victory flag and the opponent's world_uuid go to YZDataMag.
            YZDataMag.Ins.YzPkOver(_playerHp, _playerHp2, isVic, thisPKRole.world_uuid);


            PKReward = new PKReward_();
            b_SendToServerBattleResult = true;
            b_TipResult = true;
        }

    }

    /// <summary>
    /// Quit for Yuanzheng marks the result as sent without contacting the server.
    /// </summary>
    void QuitYuanzhengSendToServer()
    {
        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            b_TipResult = false;
            b_SendToServerBattleResult = true;
        }
    }


    /// <summary>
    /// Reports the player team's health shares, scaled to parts of 10000 as in the Yuanzheng
    /// report, together with the boss id and the boss's remaining health. hasback registers
    /// CB_GuildDuEnd for the reply.
    /// </summary>
    void SendGuildDuToServerBattleResult(bool hasback)
    {

        if (!b_HaveEndGame)
        {
            return;
        }

        if (!b_SendToServerBattleResult)
        {
            xdBattleUIMgr.inst.setBigGrayBoardShow(false);
            int isVic = 0;

            b_ResultWin = false;
            if (PlayWin)
            {
                b_ResultWin = true;
                isVic = 1;
            }

            int i = 0;
            List<PlayerHp_> _playerHp = new List<PlayerHp_>();
            for (i = 0; i < BattleSceneNpcMag.inst.MyTeam.Count; i++)
            {
                PlayerHp_ _player = new PlayerHp_();
                _player.Realid = BattleSceneNpcMag.inst.MyTeam[i].Realid;
                if (_player.Realid == 1 || _player.Realid == 2 || _player.Realid == 3)
                {
                    _player.Realid = 0;
                }
                double ati = BattleSceneNpcMag.inst.MyTeam[i].RoleBase.propIO.getAgeHealthProp();
                if (ati <= 0)
                {
                    if (!BattleSceneNpcMag.inst.MyTeam[i].RoleBase.prevBesureDead)
                    {
                        ati = 1;
                    }
                }
                if (ati < 1)
                {
                    ati = 0;
                }

                if (isVic == 0)
                {
                    ati = 0;
                }

                double atotai = BattleSceneNpcMag.inst.MyTeam[i].RoleBase.propIO.getFinalHealthProp();
                _player.Hp = (int)(ati * 10000 / atotai);
                _playerHp.Add(_player);
            }

            // A positive boss health is passed on as it is; zero or below becomes 0.
            int nowhp = BattleSceneNpcMag.inst.GetBossAHeath();
            int nowpercent = 0;
            if (nowhp > 0)
            {
                if (nowhp < 1)
                {
                    nowpercent = 1;
                }
                else
                {
                    nowpercent = nowhp;
                }
            }

            if (hasback)
            {
                unionSys.Ins.CB_EndObj = gameObject;
                unionSys.Ins.CB_EndFun = "CB_GuildDuEnd";
            }

            unionSys.Ins.ask_union_battle_over(xdBattleSceneLeader.Inst.Boss_Id, _playerHp, nowpercent);

            b_SendToServerBattleResult = true;
        }

    }

    /// <summary>
    /// Same handling as CB_ExploreResult for the guild reply.
    /// </summary>
    public void CB_GuildDuEnd(js_map_over msg)
    {
        unionSys.Ins.CB_EndObj = null;
        unionSys.Ins.CB_EndFun = string.Empty;
        if (msg.r == 0)
        {
            ResultGain = msg.data.gain;
            b_TipResult = true;
        }
        else
        {
            b_TipResult = true;
            b_ResultWin = false;
        }
    }

    /// <summary>
    /// Mission-over reply registered by the normal and explore starts: it hides the loading view,
    /// and r equal to 0 is a win with gain, any other value a loss.
    /// </summary>
    public void CallBackCheckInBattleScene(js_map_over msg)
    {
        xdBattleUIMgr.inst.showBattleLoading(false);
        if (msg.r == 0)
        {

            ResultGain = msg.data.gain;
            b_TipResult = true;
            b_ResultWin = true;
        }
        else
        {
            b_TipResult = true;
            b_ResultWin = false;
        }

    }

    /// <summary>
    /// fightLocalSort is 1 for explore modes and 0 otherwise. A loss shows the DKP dialog with gain
    /// for GuildDu, and the failure dialog with TimeEnd for the other modes.
    /// </summary>
    void TipResult(bool win, js_map_gain gain)
    {
        gain.fightLocalSort = 0;
        if (NowDUType == DUType_.Explore_PK || NowDUType == DUType_.Explore_Normal)
        {
            gain.fightLocalSort = 1;
        }
        if (win)
        {
            xdBattleUIMgr.inst.setVictroyDialog(gain);
        }
        else
        {
            if (NowDUType == DUType_.GuildDu)
            {
                xdBattleUIMgr.inst.setFaildDialogDKP(gain);
            }
            else
            {
                xdBattleUIMgr.inst.setFaildDialog(TimeEnd);
            }
        }
    }

    /// <summary>
    /// Picks the PvP victory or failure dialog; the last flag goes only to the victory dialog.
    /// </summary>
    void TipPKResult(bool win, PKReward_ gain,bool _shengliTiaochu)
    {
        if (win)
        {
            xdBattleUIMgr.inst.setPvPVictroyDialog(gain,_shengliTiaochu);
        }
        else
        {
            xdBattleUIMgr.inst.setPvPFaildDialog(gain, TimeEnd);
        }
    }
    #endregion

    /// <summary>
    /// Requests a replay of the same battle. Normal missions must meet the stamina and level needs
    /// and set WaitServerResult; explore replays ask with 1 for Explore_Normal or 2 for Explore_PK
    /// and reply to CB_ExploreOnceAgain.
    /// </summary>
    public void OnceAgain()
    {
        if (!WaitServerResult)
        {
            if (NowDUType == DUType_.Normal)
            {
                if (dotaClient.Ins.theMe.sta < thisMapInfo.stamina)
                {
                    return;
                }
                if (dotaClient.Ins.theMe.lvl < thisMapInfo.lvl_need)
                {
                    return;
                }
                mapLogic.Ins.Obj_DungeonMag = gameObject;
                mapLogic.Ins.MapStartCallFun = "CallBackCheckInBattleScene";
                WaitServerResult = true;
                gameModule.ask_mission_start(thisMapInfo.areaID, thisMapInfo.mapType, thisMapInfo.areaPos);
            }
            else if (NowDUType == DUType_.Explore_Normal)
            {
                SoSys.Ins.QS_PK_OBJ = gameObject;
                SoSys.Ins.QS_Fun = "CB_ExploreOnceAgain";
                SoSys.Ins.ask_battleStart(1, 0, 1);
            }
            else if (NowDUType == DUType_.Explore_PK)
            {
                SoSys.Ins.QS_PK_OBJ = gameObject;
                SoSys.Ins.QS_Fun = "CB_ExploreOnceAgain";
                SoSys.Ins.ask_battleStart(2, 0, 1);
            }
        }
    }

    /// <summary>
    /// On 0 the battle is cleared and reloaded with the current map; any other value keeps the
    /// current scene.
    /// </summary>
    public void CB_ExploreOnceAgain(int result)
    {
        SoSys.Ins.QS_PK_OBJ = null;
        SoSys.Ins.QS_Fun = string.Empty;
        if (result == 0)
        {
            CanLoadBattleScene();
        }
        else
        {
        }
    }


    /// <summary>
    /// Moves to the next normal mission position. At area 3 position 10 with 10 normal missions, 11
    /// is past the end, so area 4 position 1 is used if area 4 exists; otherwise position 10 is
    /// replayed.
    /// </summary>
    public void NextBarriersComeOn()
    {
        if (!WaitServerResult)
        {
            int AatoareaId = thisMapInfo.areaID;
            int smallpos = thisMapInfo.areaPos;
            int newareaid = AatoareaId;
            int newsmallpos = smallpos + 1;
            areaData ataarea = mapBaseDB.Ins.getArea(AatoareaId);
            int normalnum = ataarea.list_normal_mission.Count;
            int elitnum = ataarea.list_elite_mission.Count;
            if (newsmallpos > normalnum)
            {
                bool is_HaveNextNormalPos = mapBaseDB.Ins.HasArea(AatoareaId + 1);
                if (is_HaveNextNormalPos)
                {
                    newareaid++;
                    newsmallpos = 1;
                }
                else
                {
                    newsmallpos = smallpos;
                }
            }

            // thisMapInfo is replaced before the checks, so a failed lookup leaves it null and a
            // failed stamina or level check leaves the new map stored.
            thisMapInfo = null;
            thisMapInfo = GetThisMapInfo(newareaid, newsmallpos, false);
            if (thisMapInfo == null)
            {
                return;
            }
            if (dotaClient.Ins.theMe.sta < thisMapInfo.stamina)
            {
                return;
            }
            if (dotaClient.Ins.theMe.lvl < thisMapInfo.lvl_need)
            {
                return;
            }
            mapLogic.Ins.Obj_DungeonMag = gameObject;
            mapLogic.Ins.MapStartCallFun = "CallBackCheckInBattleScene";
            gameModule.ask_mission_start(thisMapInfo.areaID, thisMapInfo.mapType, thisMapInfo.areaPos);

        }
    }


    /// <summary>
    /// Clears the battle, then reloads the scene with thisMapInfo; the field is kept before
    /// ClearBattleSceneLogic, which sets it to null.
    /// </summary>
    void CanLoadBattleScene()
    {
        WaitServerResult = false;
        mapBaseInfo AMapInfo = thisMapInfo;
        ClearBattleSceneLogic();
        xdBattleSceneLeader.inst.goBackGameScene(AMapInfo);
    }

    /// <summary>
    /// Releases the wait and quits the battle, which also notifies the registered callback.
    /// </summary>
    void NotCanLoadBattleScene()
    {
        WaitServerResult = false;
        QuitBattleSceneLogic();
    }

    /// <summary>
    /// Mission-start reply: r equal to 0 reloads with the current map, anything else quits.
    /// </summary>
    public void CallBackCheckInBattleScene(js_map_start msg)
    {
        if (msg.r == 0)
        {
            CanLoadBattleScene();
        }
        else
        {
            NotCanLoadBattleScene();
        }
    }

    /// <summary>
    /// Finds the main area at BigDuPosId, then searches its elite or normal list for the matching
    /// areaPos; it returns null if the area or the position is missing.
    /// </summary>
    public mapBaseInfo GetThisMapInfo(int BigDuPosId, int smallPosId, bool isElite)
    {
        areaData theArea = mapBaseDB.Ins.getAreaByPos(BigDuPosId, areaType.at_main);
        if (theArea == null)
        {
            return null;
        }
        mapBaseInfo thisinfo = null;
        if (isElite)
        {
            int aliteNum = theArea.list_elite_mission.Count;
            int i = 0;
            for (i = 0; i < aliteNum; i++)
            {
                if (theArea.list_elite_mission[i].areaPos == smallPosId)
                {
                    thisinfo = theArea.list_elite_mission[i];

                    break;
                }
            }

        }
        else
        {
            int anormalnum = theArea.list_normal_mission.Count;
            int i = 0;
            for (i = 0; i < anormalnum; i++)
            {
                if (theArea.list_normal_mission[i].areaPos == smallPosId)
                {

                    thisinfo = theArea.list_normal_mission[i];
                    break;
                }
            }
        }
        theArea = null;
        return thisinfo;
    }

    /// <summary>
    /// The role control methods below forward to BattleSceneNpcMag without adding logic.
    /// </summary>
    public void SetPlayerAutoAttack()
    {
        BattleSceneNpcMag.inst.SetPlayerAutoAttack();
    }

    public void SetPlayerDefend()
    {
        BattleSceneNpcMag.inst.SetPlayerDefend();
    }

    public void SetAllRoleStop()
    {

        BattleSceneNpcMag.inst.SetAllRoleStop();

    }

    public void SetAllRoleStop_NoFroce()
    {

        BattleSceneNpcMag.inst.SetAllRoleStop_NoFroce();

    }

    public void SetAllRoleHealthUpdata(bool updata)
    {
        BattleSceneNpcMag.inst.SetAllRoleHealthUpdata(updata);
    }

    public void SetAllTurnToCam()
    {
        BattleSceneNpcMag.inst.SetAllTurnToCam();
    }

    public xdBaseRoleLogic CreatRoleBySkill(xdBaseRoleLogic CreatByMe, int CreatRoleId, int CreatRoleLevel, int CreatRoleQuality, float LifeTime, bool IniAi, bool Active)
    {
        return BattleSceneNpcMag.inst.CreatRoleBySkill(CreatByMe, CreatRoleId, CreatRoleLevel, CreatRoleQuality, LifeTime, IniAi, Active);
    }

    public void PlayerDoOnceAttack()
    {
        BattleSceneNpcMag.inst.PlayerDoOnceAttack();
    }

    /// <summary>
    /// Wraps the type and the name in a music message struct for the music manager; m_MusicMag must
    /// already exist.
    /// </summary>
    public void PlayBattleMusic(BattleMusicMsgType_ thistype, string musicName)
    {
        BattleMusicMsg_ AMsg;
        AMsg.PlayType = thistype;
        AMsg.PlayDate = musicName;
        m_MusicMag.PlayMusicMsg(AMsg);
    }

    public void StopBattleMusic(int all)
    {
        m_MusicMag.StopMusicPlayer(all);
    }

    /// <summary>
    /// The music stop overloads return whatever the music manager reports.
    /// </summary>
    public bool StopMusicPlayer()
    {
        return m_MusicMag.StopMusicPlayer();
    }

    public bool StopMusicPlayer(int all)
    {
        return m_MusicMag.StopMusicPlayer(all);
    }

    public bool CheckHasMusicKeyInElite(string key)
    {
        return m_MusicMag.CheckHasMusicKeyInElite(key);
    }



    public bool CheckHasMusicKeyInBoss(string key)
    {
        return m_MusicMag.CheckHasMusicKeyInBoss(key);
    }

    public void SetPlayerAutoUseSkill(bool autoUse)
    {
        BattleSceneNpcMag.inst.SetPlayerAutoUseSkill(autoUse);
    }

    /// <summary>
    /// Sets the client's return data to ComeFrom 2 and From2Menu PVP.
    /// </summary>
    public void SetReturnFunId()
    {
        dotaClient.Ins.ComeFrom = 2;
        dotaClient.Ins.From2Menu = (int)DungeonType.PVP;
    }

    public void SetLineup(int LineupId)
    {
        BattleSceneNpcMag.inst.SetLineup(LineupId);
    }

    /// <summary>
    /// Returns the current ZhenXinId regardless of the argument.
    /// </summary>
    public int GetLineup(int LineupId)
    {
        return (int)BattleSceneNpcMag.inst.ZhenXinId;
    }

    /// <summary>
    /// Only Shilian registers the created id as a lose condition, through ConditionZhuchengDie.
    /// </summary>
    public void CB_CreateOneZhuChen(int id)
    {
        if (NowDUType == DUType_.Shilian)
        {
            ZhuchenId = id;
            ConditionZhuchengDie.inst.AddCondition(enuCondition.LoseCondition, id);
        }
    }

    public void CB_CreateOneMosterZhuChen(int id)
    {

    }

    /// <summary>
    /// In Shilian this records a loss and goes to ShowUITip, where ShowUITipEnter sends Shilian
    /// straight to EndWait.
    /// </summary>
    public void ZhuchengDie()
    {
        if (NowDUType == DUType_.Shilian)
        {
            PlayLose = true;
            b_BattleSceneGetResult = true;
            PlayerIsLive = BattleSceneNpcMag.inst.PlayerIsSurvival();
            EndBattleTime = lgTimerMag.inst.GetTimerBaseTime();
            ChangeNowStream(StreamNode_.ShowUITip, true);
        }
    }

    public void MosterZhuchengDie()
    {

    }

    /// <summary>
    /// Registers GetWaveAward as the reply target before asking for the wave award.
    /// </summary>
    public void SendPKWave(int waveid)
    {
        shilianSys.Ins.CB_Obj = gameObject;
        shilianSys.Ins.CB_Fun = "GetWaveAward";
        shilianSys.Ins.ask_batch_award(xdBattleSceneLeader.inst.shiliantype, waveid);

    }

    /// <summary>
    /// Drops the reply registration, then shows the reward on the battle UI.
    /// </summary>
    public void GetWaveAward(batchAward theAward)
    {
        shilianSys.Ins.CB_Obj = null;
        shilianSys.Ins.CB_Fun = string.Empty;

        xdBattleUIMgr.Inst.showAddWaveReward(theAward.reward);
    }

    /// <summary>
    /// Creates the event manager on first use, then adds the event ids.
    /// </summary>
    public void AddBSEve(List<int> eveids)
    {
        if (MyBSEveMag == null)
        {
            MyBSEveMag = new lgBSEveMag();
        }
        MyBSEveMag.AddBSEve(eveids);
    }

    /// <summary>
    /// Creates the manager on first use, then resets it before loading the new event data, so
    /// earlier events are dropped.
    /// </summary>
    public void SetBSEveData(List<BSEve_> evedata)
    {
        if (MyBSEveMag == null)
        {
            MyBSEveMag = new lgBSEveMag();
        }
        MyBSEveMag.ReSet();
        MyBSEveMag.SetBSEveData(evedata);
    }

    /// <summary>
    /// Makes the same health call as FightingEnd for the length of the story sequence; CB_JuqingEnd
    /// is passed in as the dialog's end callback.
    /// </summary>
    public void JuqingStart(List<juqingData_> juqinglist)
    {
        SetAllRoleHealthUpdata(true);
        xdBattleUIMgr.inst.setJuqingBegin(CB_JuqingEnd, juqinglist);
    }

    /// <summary>
    /// Undoes JuqingStart's health setting, then lets the event manager continue.
    /// </summary>
    public void CB_JuqingEnd()
    {
        SetAllRoleHealthUpdata(false);
        if (MyBSEveMag != null)
        {
            MyBSEveMag.CB_JuqingEnd();
        }
    }

    /// <summary>
    /// Placement and death of roles are forwarded to the event manager only when one exists.
    /// </summary>
    public void PutInBattleScene(lgRoleAIMag thisAi, Vector3 thisPos)
    {
        if (MyBSEveMag != null)
        {
            MyBSEveMag.PutInBattleScene(thisAi, thisPos);
        }
    }

    public void RoleDie(lgRoleAIMag thisAi)
    {
        if (MyBSEveMag != null)
        {
            MyBSEveMag.RoleDie(thisAi);
        }
    }

    public void PlayChangeChoose(ChangeAllianceType_ thistype)
    {
        BattleSceneNpcMag.inst.PlayChangeChoose(thistype);
    }

    #endregion
}
