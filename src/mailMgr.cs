/*
 * Keeps the client's mail in three lists by kind, merges each server batch into them and sends the
 * mail requests. ask_first_enter starts ask_mail_init once, passing the highest ids the mail
 * screen reports. The reply comes through handle_mail_init, and do_mail_init merges its system,
 * reward and player sections and then refreshes the screen. is_init gates this: only a successful
 * init sets it, and re_login_game clears it and empties the lists. Claiming a reward and messaging
 * a player follow the same ask, handle, do pattern.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//---------------------------------------------

public class mailInfo
{
    public enum mailType
    {
        mt_ReplyPlayer = -1,
        mt_system = 0,
        mt_reward = 1,
        mt_player = 2,
        /// <summary>
        /// An alias: mt_public has the same value 0 as mt_system, so the two cannot be told apart
        /// once stored.
        /// </summary>
        mt_public = mt_system,
    }
}

/* 基础数据 */
public class mailBase
{
    public mailInfo.mailType type;
    public int id;                  // 邮件ID
    public int bornTime;            // 发送时间， 单位 秒
    public string title;            // 标题 (从表格中读)
    public string sendHost;         // 发送人 (从表格中)
    public string describe;         //邮件内容 (从表格读)
    public bool is_open;            // 是否已读 

    public int quality;             // 品质（颜色）
    public int validTime;           // 有效时间 单位秒 0为永久
};

/*玩家发送过来的*/
public class mailPlayer : mailBase
{
    public int world_id;            // 发送玩家ID

    public mailPlayer()
    {
        type = mailInfo.mailType.mt_player;
    }
};

/*系统发送获奖的*/
public class mailSystem : mailBase
{
    public mailSystem()
    {
        type = mailInfo.mailType.mt_system;
    }

};
/*系统发送的带奖品的邮件*/
public class mailReward : mailBase
{
    public int icon_id;                     // 图标ID
    public itemResourcesData icon;          // 图标资源

    public rewardContent exReward = new rewardContent();    // 附件长如果有特定的奖励 

    public mailReward()
    {
        type = mailInfo.mailType.mt_reward;
    }

    /// <summary>
    /// Write-only: setting it stores the id and looks up the matching resource through itemDataDB,
    /// so icon follows icon_id only when the id is set through this property.
    /// </summary>
    public int Icon
    {
        set
        {
            icon_id = value;
            icon = itemDataDB.Ins.getItemResource(icon_id);
        }

    }
};



//邮件处理类
public class mailMgr
{
    private static mailMgr _ins;

    public bool is_init;
    public GameObject CB_NewMailobj;            //收到系统邮件自己发送的通知对象
    /// <summary>
    /// Told the result code after every reward claim reply, success included.
    /// </summary>
    public GameObject CB_RewardObj;
    public List<mailBase> list_sys = new List<mailBase>();
    public List<mailBase> list_reward = new List<mailBase>();
    public List<mailBase> list_player = new List<mailBase>();
    /// <summary>
    /// Upper bound on the length of a player message, counted in UTF-16 characters before encoding.
    /// </summary>
    public int send_mag_len = 300;
    public int MailMaxNum = 200;            // 邮件最大数量

    public string CB_NewMailfun = string.Empty;
    public string CB_RewardFun = string.Empty;
    

    /// <summary>
    /// Created on first access and never replaced, so every caller shares the same lists and
    /// callbacks.
    /// </summary>
    public static mailMgr Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new mailMgr();
            }

            return _ins;
        }
    }

    /***********************************************************************/
    public void re_login_game()
    {
        // Clearing is_init lets the next ask_first_enter run a full init again instead of only
        // refreshing the screen.
        is_init = false;
        list_sys.Clear();
        list_reward.Clear();
        list_player.Clear();

        if (loadInfo.Ins != null)
        {
            loadInfo.Ins.closeInfo();
        }
    }

    private bool is_have_and_same(mailBase a, List<mailBase> list)
    {
        // A stored mail counts as the same only when both its id and its read flag match, so a
        // mail whose read flag changed is let through and replaces the stored one.
        int len = list.Count;
        for (int i = 0; i < len;i++)
        {
            mailBase tmp = list[i];
            if (a.id == tmp.id && a.is_open == tmp.is_open)
                return true;
        }
        return false;
    }

    private bool _is_the_same(mailBase left, mailBase right)
    {
        if (left.id == right.id && left.is_open == right.is_open)
            return true;
        return false;
    }
    /// <summary>
    /// Returns the first stored mail with the same id, or null.
    /// </summary>
    public mailBase _is_have_mail_by_id(mailBase a, List<mailBase> list)
    {
        int len = list.Count;
        for (int i = 0; i < len; i++)
        {
            mailBase tmp = list[i];
            if (a.id == tmp.id)
                return tmp;
        }
        return null;
    }

    private void _update_tmp_to_list(List<mailBase> left, List<mailBase> list)
    {
        // Each incoming mail removes any stored mail with its id and is then appended, so an
        // updated mail moves to the end: ids 3,5,7 with 5 arriving again become 3,7,5.
        int mmm = left.Count;
        if (mmm > 0)
        {
            for (int i = 0; i < mmm; i++)
            {
                mailBase mm = left[i];
                mailBase tm = _is_have_mail_by_id(mm, list);
                if (tm != null)
                    list.Remove(tm);
                list.Add(mm);
            }
        }
    }
    
    /*服务器发送过来的系统邮件*/
    public void _analyze_mail_system(object msg)
    {
        // Only mails that are new or changed reach tmp. Only system mails fire the new-mail
        // callback here; reward and player batches are returned to the caller, and bs_mail_reward
        // and bs_mail_player send the same notification for them.
        List<mailBase> o_tmp = helpFunction.analyze_mail_system(msg);
        List<mailBase> tmp = new List<mailBase>();
        int o_num = o_tmp.Count;
        int all_num = list_sys.Count;
        for (int i = 0; i < o_num; i++)
        {
            mailBase tmp_mail = o_tmp[i];
            if (is_have_and_same(tmp_mail, list_sys))
                continue;

             tmp.Add(tmp_mail);
        }
        _update_tmp_to_list(tmp, list_sys);

        // Skipped when nothing changed, so a repeated batch stays silent.
        if (tmp.Count > 0 && CB_NewMailobj != null && CB_NewMailfun != string.Empty)
        {
            CB_NewMailobj.SendMessage(CB_NewMailfun, tmp, SendMessageOptions.DontRequireReceiver);
        }
    }

    /*服务器发送过来的奖励邮件*/
    public List<mailBase> _analyze_mail_reward(object msg)
    {
        List<mailBase> o_tmp = helpFunction.analyze_mail_reward(msg);
        List<mailBase> tmp = new List<mailBase>();
        for (int i = 0; i < o_tmp.Count; i++)
        {
            mailBase tmp_mail = o_tmp[i];
            if (is_have_and_same(tmp_mail, list_reward))
                continue;

            tmp.Add(tmp_mail);
        }
        _update_tmp_to_list(tmp, list_reward);

        return tmp;
    }

    /*服务器发送过来的玩家邮件*/
    public List<mailBase> _analyze_mail_player(object msg)
    {
        List<mailBase> o_tmp = helpFunction.analyze_mail_player(msg);
        List<mailBase> tmp = new List<mailBase>();
        for (int i = 0; i < o_tmp.Count; i++)
        {
            mailBase tmp_mail = o_tmp[i];
            if (is_have_and_same(tmp_mail, list_player))
                continue;

            tmp.Add(tmp_mail);
        }
        _update_tmp_to_list(tmp, list_player);

        return tmp;
    }

    public void bs_mail_reward(List<mailBase> tmp)
    {
        if (CB_NewMailobj != null && CB_NewMailfun != string.Empty)
        {
            CB_NewMailobj.SendMessage(CB_NewMailfun, tmp, SendMessageOptions.DontRequireReceiver);
        }
    }
    public void bs_mail_player(List<mailBase> tmp)
    {
        if (CB_NewMailobj != null && CB_NewMailfun != string.Empty)
        {
            CB_NewMailobj.SendMessage(CB_NewMailfun, tmp, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ask_first_enter()
    {
        if (!is_init)
        {
            // The loading text stays until do_mail_init closes it.
            loadInfo.Ins.setInfo(UIStringMag.inst.loadmail);
            ask_mail_init();
        }
        else
        {
            lgMailMag t = UIIndexPanelLogic.Ins.MyMailMag;
            if (t != null)
                t.UpdataMailMag();
        }
    }

    // --------------
    public int ask_mail_init()
    {
        // A second init is refused with -1 so the lists are not requested twice; 0 means the
        // request went out.
        if (is_init)
        {
            Debug.LogError("重复初始化邮件系统");
            return -1;
        }
        Loading.Ins.StartLoading();

        int sysMaxID = 0;
        int awardMaxID = 0;
        int leaverole_startMaxID = 0;
        // Without the mail screen, all three ids stay 0.
        lgMailMag t = UIIndexPanelLogic.Ins.MyMailMag;
        if (t != null)
        {
            t.IniMailMag();
            sysMaxID = t.GetSysMailMaxId();
            awardMaxID = t.GetAwardMailMaxId();
            leaverole_startMaxID = t.GetLeaveMsgMailMaxId();
        }
        gameModule.ask_mail_init(sysMaxID, awardMaxID, leaverole_startMaxID);

        return 0;
    }

    // -- 领取奖励
    public int ask_mail_receiveReward(int reward_id)
    {
        Loading.Ins.StartLoading();
        gameModule.ask_mail_receiveReward(reward_id);
        return 0;
    }

    //发送消息给指定世界id的玩家
    public int ask_mail_send_player_msg(int world_id, string msg)
    {
        int chang_desribe = msg.Length;
        // Empty messages and messages longer than send_mag_len are rejected with -1 before any
        // request is sent; 300 characters pass and 301 do not.
        if (chang_desribe <= 0 || chang_desribe > send_mag_len)
        {
            Debug.LogError("发送邮件数值不合格");
            return -1;
        }
        
        //标题内容做了base64编码，防止屏蔽字被绕过
        byte[] imgbuf0 = System.Text.Encoding.UTF8.GetBytes(msg);
        string nmsg = System.Convert.ToBase64String(imgbuf0);

        gameModule.ask_mail_send_player_msg(world_id, nmsg);
        Loading.Ins.StartLoading();
        return 0;
    }

    // -- 邮件初始化
    public void do_mail_init(int succ, IDictionary netMsg, packItem pack)
    {
        // The indicators are stopped before the result is checked, so a failed init also clears
        // them while is_init stays false.
        Loading.Ins.StopLoading();
        loadInfo.Ins.closeInfo();
        if (succ == 0)
        {
            is_init = true;
            object msys = netMsg["system"];
            object mreward = netMsg["reward"];
            object mplayer = netMsg["player"];
            _analyze_mail_system(msys);
            _analyze_mail_reward(mreward);
            _analyze_mail_player(mplayer);

            // The screen is refreshed once, after all three sections are merged.
            lgMailMag t = UIIndexPanelLogic.Ins.MyMailMag;
            if (t != null)
                t.CB_UpdataMailInfo();
        }
        else
        {
            Debug.LogError("邮件初始化错误:  " + succ);
        }
    }

    // --
    public void do_mail_receiveReward(int succ, IDictionary netMsg, packItem pack)
    {
        Loading.Ins.StopLoading();
        if (succ == 0)
        {
            /*领取奖励成功*/
        }
        else
        {
            // Codes 1 to 4 each show their own notice; other nonzero codes show nothing, but every
            // failure is logged.
            if (succ == 1)
            {
                if (NoticeMsg.Ins != null)
                    NoticeMsg.Ins.CallNoticeMsg("YJ1", 0);
            }
            else if (succ == 2)
            {
                if (NoticeMsg.Ins != null)
                    NoticeMsg.Ins.CallNoticeMsg("YJ2", 0);
            }
            else if (succ == 3)
            {
                if (NoticeMsg.Ins != null)
                    NoticeMsg.Ins.CallNoticeMsg("YJ3", 0);
            }else if (succ == 4)
            {
                if (NoticeMsg.Ins != null)
                    NoticeMsg.Ins.CallNoticeMsg("SH11", 0);
            }
            Debug.LogError("邮件领取错误:  " + succ);
        }


        // Runs on success and on failure alike, passing the code so the receiver can tell the two
        // apart.
        if (CB_RewardObj != null && CB_RewardFun != string.Empty)
        {
            CB_RewardObj.SendMessage(CB_RewardFun, succ);
        }
    }

    public void do_mail_send_player_msg(int succ, IDictionary netMsg, packItem pack)
    {
        // Only stops the indicator started by ask_mail_send_player_msg; the result code is not
        // checked.
        Loading.Ins.StopLoading();
    }


    // ----------------------
    #region pTable
    public static void handle_mail_init(int returnCode, IDictionary d, packItem pack)
    {
        // Static entry points for the reply table; each forwards to the shared instance.
        Ins.do_mail_init(returnCode, d, pack);
    }

    public static void handle_mail_receiveReward(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_mail_receiveReward(returnCode, d, pack);
    }

    //发送邮件成功
    public static void handle_mail_send_player_msg(int returnCode, IDictionary d, packItem pack)
    {
        Ins.do_mail_send_player_msg(returnCode, d, pack);
    }

    #endregion
}
