/*
 * Seven battle end conditions listen for battle messages through BattleLogicMessageDispatcher and
 * report to lgByUseBattleScene when their trigger arrives; each is created on first use through
 * its inst property. A caller arms one through its parameterised Enter, or AddCondition for
 * ConditionZhuchengDie, which stores the condition id and the win or lose flag and registers the
 * instance for its messages once. The dispatcher then calls DoMessage, which filters by message
 * type and runs Execute. Execute reports the result, then Exit unregisters and resets the stored
 * values, so the condition must be armed again before it can fire another time.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ConditionFriendAllDieLogic : ConditionLogicState
{
    /// <summary>
    /// Guards against registering with the dispatcher twice; Enter sets it and Exit clears it.
    /// </summary>
    public bool HasRegister = false;
    /// <summary>
    /// Condition id passed back through ConditionFinishCallBack; Exit sets it to -1.
    /// </summary>
    public int ThisId = 0;
    public enuLogicLoseCondition ThisCondition = enuLogicLoseCondition.FriendAllDie;
    /// <summary>
    /// Messages this condition subscribes to; Enter and Exit loop over the same array, so
    /// registration and removal stay paired.
    /// </summary>
    public BattleLogicMessage[] ThisMessage = new BattleLogicMessage[] { BattleLogicMessage.msg_FriendAllDown };
    /// <summary>
    /// Decides whether firing is reported as a win or a loss; Exit sets it to DrawCondition until
    /// the next Enter.
    /// </summary>
    public enuCondition ThisIsWinCondition = enuCondition.LoseCondition;
    private ConditionFriendAllDieLogic() { }
    private static ConditionFriendAllDieLogic Inst = null;
    /// <summary>
    /// Created on first access; the private constructor makes this the only instance, and it is the
    /// object handed to the dispatcher.
    /// </summary>
    public static ConditionFriendAllDieLogic inst
    {
        get
        {
            if (Inst == null)
            {
                Inst = new ConditionFriendAllDieLogic();
            }
            return Inst;
        }
    }
    //初始化
    public override void Enter()
    {
    }
    /// <summary>
    /// Arms the condition. A second call while still registered only replaces the id and flag, so
    /// the latest call decides what is reported. Example: Enter(LoseCondition, 4) then
    /// Enter(WinCondition, 7) reports a win for id 7 without registering twice.
    /// </summary>
    public void Enter(enuCondition isWinCondition, int Id)
    {
        ThisId = Id;
        ThisIsWinCondition = isWinCondition;
        if (!HasRegister)
        {
            for (int i = 0; i < ThisMessage.Length; i++)
            {
                BattleLogicMessageDispatcher.inst.RegisterGetMessageObj(ThisMessage[i], ConditionFriendAllDieLogic.Inst);
            }
            HasRegister = true;
        }
    }
    /// <summary>
    /// Reports first and exits afterwards, so ConditionFinishCallBack still receives the armed id
    /// and flag before Exit resets them.
    /// </summary>
    public override void Execute()
    {
        lgByUseBattleScene.inst.ConditionFinishCallBack(ThisIsWinCondition, ThisId);
        Exit();
    }

    /// <summary>
    /// Unregisters every message in ThisMessage without checking HasRegister.
    /// </summary>
    public override void Exit()
    {
        HasRegister = false;
        for (int i = 0; i < ThisMessage.Length; i++)
        {
            BattleLogicMessageDispatcher.inst.UnRegisterGetMessageObj(ThisMessage[i], ConditionFriendAllDieLogic.Inst);
        }
        ThisId = -1;
        ThisIsWinCondition = enuCondition.DrawCondition;
    }
    //事件处理
    public override void DoMessage(MessageData_ msg)
    {
        // Any other message type is ignored, and the condition stays armed.
        if (msg.ThisMessage == BattleLogicMessage.msg_FriendAllDown)
        {
            Execute();
        }
    }
    ~ConditionFriendAllDieLogic()
    {
    }
}

/// <summary>
/// Same lifecycle as ConditionFriendAllDieLogic, triggered by msg_HeroDeath and reporting a loss by
/// default.
/// </summary>
public class ConditionHeroDeathLogic : ConditionLogicState
{
    public bool HasRegister = false;
    public int ThisId = 0;
    public enuLogicLoseCondition ThisCondition = enuLogicLoseCondition.HeroDeath;
    public BattleLogicMessage[] ThisMessage = new BattleLogicMessage[] { BattleLogicMessage.msg_HeroDeath };
    public enuCondition ThisIsWinCondition = enuCondition.LoseCondition;
    private ConditionHeroDeathLogic() { }
    private static ConditionHeroDeathLogic Inst = null;
    public static ConditionHeroDeathLogic inst
    {
        get
        {
            if (Inst == null)
            {
                Inst = new ConditionHeroDeathLogic();
            }
            return Inst;
        }
    }
    //初始化
    public override void Enter()
    {
    }
    /// <summary>
    /// Registers for msg_HeroDeath once; later calls while armed only update the id and flag.
    /// </summary>
    public void Enter(enuCondition isWinCondition, int Id)
    {
        ThisId = Id;
        ThisIsWinCondition = isWinCondition;
        if (!HasRegister)
        {
            for (int i = 0; i < ThisMessage.Length; i++)
            {
                BattleLogicMessageDispatcher.inst.RegisterGetMessageObj(ThisMessage[i], ConditionHeroDeathLogic.Inst);
            }
            HasRegister = true;
        }
    }
    /// <summary>
    /// A single hero death message is enough to fire; unlike ConditionKillSomeOneLogic there is no
    /// count or id check.
    /// </summary>
    public override void Execute()
    {
        lgByUseBattleScene.inst.ConditionFinishCallBack(ThisIsWinCondition, ThisId);
        Exit();
    }

    public override void Exit()
    {
        HasRegister = false;
        for (int i = 0; i < ThisMessage.Length; i++)
        {
            BattleLogicMessageDispatcher.inst.UnRegisterGetMessageObj(ThisMessage[i], ConditionHeroDeathLogic.Inst);
        }
        ThisId = -1;
        ThisIsWinCondition = enuCondition.DrawCondition;
    }
    //事件处理
    public override void DoMessage(MessageData_ msg)
    {
        if (msg.ThisMessage == BattleLogicMessage.msg_HeroDeath)
        {
            Execute();
        }
        else
        {
            return;
        }
    }
    ~ConditionHeroDeathLogic()
    {
    }
}

/// <summary>
/// Win condition that counts kills of one id and fires only after the required number of matching
/// msg_SomeOneBeKilled messages.
/// </summary>
public class ConditionKillSomeOneLogic : ConditionLogicState
{
    public bool HasRegister = false;
    public int ThisId = 0;
    /// <summary>
    /// Id that must equal the killed unit's id carried in the message's f_data.
    /// </summary>
    public int thisKillId = 0;
    /// <summary>
    /// Kills still needed; decremented on each match and set to -1 by Exit.
    /// </summary>
    public int thisKillNum = 0;
    public enuLogicWinCondition ThisCondition = enuLogicWinCondition.KillSomeOne;
    public BattleLogicMessage[] ThisMessage = new BattleLogicMessage[] { BattleLogicMessage.msg_SomeOneBeKilled };
    public enuCondition ThisIsWinCondition = enuCondition.WinCondition;
    private ConditionKillSomeOneLogic() { }
    private static ConditionKillSomeOneLogic Inst = null;
    public static ConditionKillSomeOneLogic inst
    {
        get
        {
            if (Inst == null)
            {
                Inst = new ConditionKillSomeOneLogic();
            }
            return Inst;
        }
    }
    //初始化
    public override void Enter()
    {
    }
    /// <summary>
    /// Arming again while registered resets the remaining count to KillNum, so progress already
    /// counted is discarded.
    /// </summary>
    public void Enter(enuCondition isWinCondition, int Id, int KillthisId, int KillNum)
    {
        ThisId = Id;
        thisKillId = KillthisId;
        thisKillNum = KillNum;
        ThisIsWinCondition = isWinCondition;
        if (!HasRegister)
        {
            for (int i = 0; i < ThisMessage.Length; i++)
            {
                BattleLogicMessageDispatcher.inst.RegisterGetMessageObj(ThisMessage[i], ConditionKillSomeOneLogic.Inst);
            }
            HasRegister = true;
        }
    }
    /// <summary>
    /// DoMessage does not call this overload; it calls Execute(float) with the killed id.
    /// </summary>
    public override void Execute()
    {

    }
    /// <summary>
    /// The float id is truncated to int before comparison, so 12.0f and 12.9f both match 12.
    /// Example: KillNum 3 fires on the third matching kill as the count goes 2, 1, 0; a KillNum of
    /// 0 or less fires on the first match.
    /// </summary>
    public void Execute(float thisNameId)
    {
        if (thisKillId == (int)thisNameId)
        {
            thisKillNum--;
            if (thisKillNum <= 0)
            {
                lgByUseBattleScene.inst.ConditionFinishCallBack(ThisIsWinCondition, ThisId);
                Exit();
            }
        }
    }

    /// <summary>
    /// Besides unregistering, also clears the kill target and the remaining count.
    /// </summary>
    public override void Exit()
    {
        HasRegister = false;
        for (int i = 0; i < ThisMessage.Length; i++)
        {
            BattleLogicMessageDispatcher.inst.UnRegisterGetMessageObj(ThisMessage[i], ConditionKillSomeOneLogic.Inst);
        }
        ThisId = -1;
        ThisIsWinCondition = enuCondition.DrawCondition;
        thisKillId = -1;
        thisKillNum = -1;
    }
    //事件处理
    public override void DoMessage(MessageData_ msg)
    {
        if (msg.ThisMessage == BattleLogicMessage.msg_SomeOneBeKilled)
        {
            Execute(msg.f_data);
        }
    }
    ~ConditionKillSomeOneLogic()
    {
    }
}

/// <summary>
/// Time-limit condition triggered by msg_SceneLimTimeOut, reporting a loss by default.
/// </summary>
public class ConditionLimTimeLogic : ConditionLogicState
{
    public bool HasRegister = false;
    public int ThisId = 0;
    public enuLogicLoseCondition ThisCondition = enuLogicLoseCondition.LimitTime;
    public BattleLogicMessage[] ThisMessage = new BattleLogicMessage[] { BattleLogicMessage.msg_SceneLimTimeOut };
    public enuCondition ThisIsWinCondition = enuCondition.LoseCondition;
    private ConditionLimTimeLogic() { }
    private static ConditionLimTimeLogic Inst = null;
    public static ConditionLimTimeLogic inst
    {
        get
        {
            if (Inst == null)
            {
                Inst = new ConditionLimTimeLogic();
            }
            return Inst;
        }
    }
    //初始化
    public override void Enter()
    {
    }

    /// <summary>
    /// Registers for msg_SceneLimTimeOut once; later calls while armed only update the id and flag.
    /// </summary>
    public void Enter(enuCondition isWinCondition, int Id)
    {
        ThisId = Id;
        ThisIsWinCondition = isWinCondition;
        if (!HasRegister)
        {
            for (int i = 0; i < ThisMessage.Length; i++)
            {
                BattleLogicMessageDispatcher.inst.RegisterGetMessageObj(ThisMessage[i], ConditionLimTimeLogic.Inst);
            }
            HasRegister = true;
        }
    }
    /// <summary>
    /// Only a losing timeout sets lgByUseBattleScene.TimeEnd, and it is already 1 when the callback
    /// runs; a winning timeout leaves TimeEnd unchanged.
    /// </summary>
    public override void Execute()
    {
        if (ThisIsWinCondition == enuCondition.LoseCondition)
        {
            lgByUseBattleScene.inst.TimeEnd = 1;
        }
        lgByUseBattleScene.inst.ConditionFinishCallBack(ThisIsWinCondition, ThisId);
        Exit();
    }

    public override void Exit()
    {
        HasRegister = false;
        for (int i = 0; i < ThisMessage.Length; i++)
        {
            BattleLogicMessageDispatcher.inst.UnRegisterGetMessageObj(ThisMessage[i], ConditionLimTimeLogic.Inst);
        }
        ThisId = -1;
        ThisIsWinCondition = enuCondition.DrawCondition;
    }
    //事件处理
    public override void DoMessage(MessageData_ msg)
    {
        if (msg.ThisMessage == BattleLogicMessage.msg_SceneLimTimeOut)
        {
            Execute();
        }
        else
        {
            return;
        }
    }
    ~ConditionLimTimeLogic()
    {
    }

}
//怪物全部死亡
public class ConditionNOEnemyLogic : ConditionLogicState
{
    /// <summary>
    /// Win condition fired by msg_EnemyAllDown; otherwise it follows the same lifecycle as
    /// ConditionFriendAllDieLogic.
    /// </summary>
    public bool HasRegister = false;
    public int ThisId = 0;
    public enuLogicWinCondition ThisCondition = enuLogicWinCondition.NOEnemy;
    public BattleLogicMessage[] ThisMessage = new BattleLogicMessage[] { BattleLogicMessage.msg_EnemyAllDown };
    public enuCondition ThisIsWinCondition = enuCondition.WinCondition;
    private ConditionNOEnemyLogic() { }
    private static ConditionNOEnemyLogic Inst = null;
    public static ConditionNOEnemyLogic inst
    {
        get
        {
            if (Inst == null)
            {
                Inst = new ConditionNOEnemyLogic();
            }
            return Inst;
        }
    }
    //初始化
    public override void Enter()
    {
    }
    public void Enter(enuCondition isWinCondition, int Id)
    {
        ThisId = Id;
        ThisIsWinCondition = isWinCondition;
        if (!HasRegister)
        {
            for (int i = 0; i < ThisMessage.Length; i++)
            {
                BattleLogicMessageDispatcher.inst.RegisterGetMessageObj(ThisMessage[i], ConditionNOEnemyLogic.Inst);
            }
            HasRegister = true;
        }
    }
    /// <summary>
    /// Reports first, then Exit, so the callback sees the armed id and flag.
    /// </summary>
    public override void Execute()
    {
        lgByUseBattleScene.inst.ConditionFinishCallBack(ThisIsWinCondition, ThisId);
        Exit();
    }

    public override void Exit()
    {
        HasRegister = false;
        for (int i = 0; i < ThisMessage.Length; i++)
        {
            BattleLogicMessageDispatcher.inst.UnRegisterGetMessageObj(ThisMessage[i], ConditionNOEnemyLogic.Inst);
        }
        ThisId = -1;
        ThisIsWinCondition = enuCondition.DrawCondition;
    }
    //事件处理
    public override void DoMessage(MessageData_ msg)
    {
        if (msg.ThisMessage == BattleLogicMessage.msg_EnemyAllDown)
        {
            Execute();
        }
    }
    ~ConditionNOEnemyLogic()
    {
    }
}

/// <summary>
/// Fires on msg_UntilTimeOut and reports a win by default; unlike ConditionLimTimeLogic it never
/// touches TimeEnd.
/// </summary>
public class ConditionUntilTimeLogic : ConditionLogicState
{
    public bool HasRegister = false;
    public int ThisId = 0;
    public enuLogicLoseCondition ThisCondition = enuLogicLoseCondition.LimitTime;
    public BattleLogicMessage[] ThisMessage = new BattleLogicMessage[] { BattleLogicMessage.msg_UntilTimeOut };
    public enuCondition ThisIsWinCondition = enuCondition.WinCondition;
    private ConditionUntilTimeLogic() { }
    private static ConditionUntilTimeLogic Inst = null;
    public static ConditionUntilTimeLogic inst
    {
        get
        {
            if (Inst == null)
            {
                Inst = new ConditionUntilTimeLogic();
            }
            return Inst;
        }
    }
    //初始化
    public override void Enter()
    {
    }
    public void Enter(enuCondition isWinCondition, int Id)
    {
        ThisId = Id;
        ThisIsWinCondition = isWinCondition;
        if (!HasRegister)
        {
            for (int i = 0; i < ThisMessage.Length; i++)
            {
                BattleLogicMessageDispatcher.inst.RegisterGetMessageObj(ThisMessage[i], ConditionUntilTimeLogic.Inst);
            }
            HasRegister = true;
        }
    }
    /// <summary>
    /// Reports before Exit resets the id to -1 and the flag to DrawCondition.
    /// </summary>
    public override void Execute()
    {
        lgByUseBattleScene.inst.ConditionFinishCallBack(ThisIsWinCondition, ThisId);
        Exit();
    }
    public override void Exit()
    {
        HasRegister = false;
        for (int i = 0; i < ThisMessage.Length; i++)
        {
            BattleLogicMessageDispatcher.inst.UnRegisterGetMessageObj(ThisMessage[i], ConditionUntilTimeLogic.Inst);
        }
        ThisId = -1;
        ThisIsWinCondition = enuCondition.DrawCondition;
    }
    //事件处理
    public override void DoMessage(MessageData_ msg)
    {
        if (msg.ThisMessage == BattleLogicMessage.msg_UntilTimeOut)
        {
            Execute();
        }
        else
        {
            return;
        }
    }
    ~ConditionUntilTimeLogic()
    {
    }

}


/// <summary>
/// Watches two unit ids at once, one whose death calls ZhuchengDie and one whose death calls
/// MosterZhuchengDie, through a single dispatcher registration.
/// </summary>
public class ConditionZhuchengDie : ConditionLogicState
{
    public bool HasRegister = false;
    public BattleLogicMessage[] ThisMessage = new BattleLogicMessage[] { BattleLogicMessage.msg_SomeOneBeKilled };
    /// <summary>
    /// -1 means this slot is not armed; Exit sets both slots back to -1.
    /// </summary>
    public int ThisZhuchengId = -1;
    public int ThisMosterZhuchengId = -1;
    public ConditionZhuchengDie()
    { }
    private static ConditionZhuchengDie Inst = null;
    public static ConditionZhuchengDie inst
    {
        get
        {
            if (Inst == null)
            {
                Inst = new ConditionZhuchengDie();
            }
            return Inst;
        }
    }
    /// <summary>
    /// LoseCondition fills ThisZhuchengId and any other flag fills ThisMosterZhuchengId, so two
    /// calls can arm both slots with one registration. Example: AddCondition(LoseCondition, 5) then
    /// AddCondition(WinCondition, 9) watches units 5 and 9.
    /// </summary>
    public void AddCondition(enuCondition isWinCondition, int Id)
    {
        if (isWinCondition == enuCondition.LoseCondition) ThisZhuchengId = Id;
        else ThisMosterZhuchengId = Id;

        if (!HasRegister)
        {
            for (int i = 0; i < ThisMessage.Length; i++)
            {
                BattleLogicMessageDispatcher.inst.RegisterGetMessageObj(ThisMessage[i], ConditionZhuchengDie.Inst);
            }
            HasRegister = true;
        }
    }
    public override void Execute()
    {

    }
    /// <summary>
    /// ThisZhuchengId is checked first. Whichever slot matches fires, and Exit then clears both ids
    /// and unregisters, so after either unit dies the other is no longer watched.
    /// </summary>
    public void Execute(int dieid)
    {
        if (ThisZhuchengId == dieid)
        {
            lgByUseBattleScene.inst.ZhuchengDie();
            Exit();
        }
        else if (ThisMosterZhuchengId == dieid)
        {
            lgByUseBattleScene.inst.MosterZhuchengDie();
            Exit();
        }
    }

    public override void Exit()
    {
        HasRegister = false;
        for (int i = 0; i < ThisMessage.Length; i++)
        {
            BattleLogicMessageDispatcher.inst.UnRegisterGetMessageObj(ThisMessage[i], ConditionZhuchengDie.Inst);
        }
        ThisZhuchengId = -1;
        ThisMosterZhuchengId = -1;
    }
    //事件处理
    public override void DoMessage(MessageData_ msg)
    {
        if (msg.ThisMessage == BattleLogicMessage.msg_SomeOneBeKilled)
        {
            // The killed unit's id arrives as a float in f_data and is truncated to int here.
            Execute((int)msg.f_data);
        }
    }
}
