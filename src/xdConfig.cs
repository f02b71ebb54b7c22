/*
 * Holds battle message records by id in a lazily created singleton. addCfg keeps the first record
 * for an id and logs an error and drops any later duplicate; getCfg returns the stored record.
 */
using System.Collections.Generic;

using LitJson;
using MiniJSON;

public class xdBattleEventMsgDb
{
    public int id;        //战斗信息ID号    
    public float time;        //延时
    public string msg = string.Empty;        //战斗信息文本
}

public class fightMessage
{
    public Dictionary<int, xdBattleEventMsgDb> dic_message = new Dictionary<int, xdBattleEventMsgDb>();

    private static fightMessage _ins = null;
    public static fightMessage Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new fightMessage();
            }

            return _ins;
        }

    }


    public void addCfg(xdBattleEventMsgDb mess)
    {
        if (dic_message.ContainsKey(mess.id))
        {
            UnityEngine.Debug.LogError("战斗信息错误");
            return;
        }

        dic_message.Add(mess.id, mess);
    }


    public xdBattleEventMsgDb getCfg(int id)
    {
        xdBattleEventMsgDb item = null;

        // TryGetValue leaves item null when the id is unknown, so callers get null instead of an
        // exception.
        dic_message.TryGetValue(id, out item);

        return item;

    }

}
