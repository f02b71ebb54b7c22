/*
 * Drives one row in a union member list. SetInfo fills name, job and score, then shows either the
 * last-login text or a like button. Start routes clicks on the like button to Like_God and clicks
 * on the row to OpenMember, and fills the localized labels once. Both handlers pass the member's
 * world_id by SendMessage to targets registered through SetFunGod and SetFunMember, so SetInfo
 * must run before a click.
 */
using System;
using UnityEngine;


public class lgMemberItem : MonoBehaviour
{

    public UILabel MemberName;

    public UILabel JobDescrip;

    public UILabel LastLoginTime;

    public GameObject HeadPicFather;

    public GameObject Like_God_Button;

    public unionMember Member;

    public UILabel Score;

    /// <summary>
    /// Copied from Member.world_id by SetId, and sent as the argument of both click messages.
    /// </summary>
    int MemberID;

    /// <summary>
    /// Label i gets the text for key "lgMemberItems" followed by i + 1, so the first uses suffix 1.
    /// </summary>
    public UILabel[] lgMemberItems;


    private GameObject Fun_GodJob;
    private GameObject Fun_MemberJob;

    private string Fun_GodStr = string.Empty;
    private string Fun_MemberStr = string.Empty;


    bool Init_L = false;
    void InitLanguage()
    {
        for (int i = 0; i < lgMemberItems.Length; i++)
        {
            lgMemberItems[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("lgMemberItems" + (i + 1).ToString());
        }

        Init_L = true;
    }

    void Start()
    {
        if (Like_God_Button)
        {
            Like_God_Button.AddComponent<UIButtonMessage>().target = this.gameObject;
            Like_God_Button.GetComponent<UIButtonMessage>().functionName = "Like_God";
            Like_God_Button.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        }

        this.gameObject.AddComponent<UIButtonMessage>().target = this.gameObject;
        this.gameObject.GetComponent<UIButtonMessage>().functionName = "OpenMember";
        this.gameObject.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;

        if (!Init_L)
        {
            InitLanguage();
        }
    }
    //设置信息
    public void SetInfo(unionMember _Member, bool IsManageMember)
    {
        Member = _Member;

        SetId();

        SetMemberJob();

        SetName();

        SetScore();

        // Manage mode hides the like button and shows the login time. Otherwise the player's own
        // row hides the like button and returns early, leaving LastLoginTime as it was. Other rows
        // show the like button only when that member's level is above the player's, and hide the
        // login time.
        if (IsManageMember)
        {
            if (Like_God_Button)
            {
                Like_God_Button.SetActive(false);

            }

            SetLastLoginTime();
        }
        else
        {
            if (dotaClient.Ins.theMe.world_id == Member.world_id)
            {
                if (Like_God_Button)
                {
                    Like_God_Button.SetActive(false);
                }
                return;
            }

            if (Like_God_Button && dotaClient.Ins.theMe.lvl < Member.lvl)
            {
                Like_God_Button.SetActive(true);
            }
            else if (Like_God_Button && dotaClient.Ins.theMe.lvl >= Member.lvl)
            {
                Like_God_Button.SetActive(false);
            }

            if (LastLoginTime)
            {
                LastLoginTime.gameObject.SetActive(false);
            }
        }




    }

    //设置ID
    public void SetId()
    {
        MemberID = Member.world_id;
    }
    //设置职业
    public void SetMemberJob()
    {
        // Jobs 3 and 2 get localized titles and job 1 gets blank text. Any other value leaves the
        // previous text.
        if (Member.member_job == 3)
        {
            JobDescrip.text = UIStringMag.inst.UnionHuizhang;
        }
        else if (Member.member_job == 1)
        {
            JobDescrip.text = string.Empty;
        }
        else if (Member.member_job == 2)
        {
            JobDescrip.text = UIStringMag.inst.UnionZhanglao;
        }
    }
    //设置姓名
    public void SetName()
    {
        MemberName.text = Member.name;
    }

    public void SetScore()
    {
        if (Score)
        {
            Score.text = Member.unionpoints.ToString();
        }
    }

    //设置最后在线时间
    public void SetLastLoginTime()
    {
        if (LastLoginTime)
        {
            LastLoginTime.gameObject.SetActive(true);
            if (Member.last_login != null)
            {
                // last_login is treated as Unix seconds and converted to Int32 before formatting.
                LastLoginTime.text = DateTimeToStr(Convert.ToInt32(Member.last_login));

            }
        }
    }

    public void SetFunGod(GameObject _Job, string _Str)
    {

        Fun_GodJob = _Job;

        Fun_GodStr = _Str;
    }

    public void SetFunMember(GameObject _Job, string _Str)
    {
        Fun_MemberJob = _Job;

        Fun_MemberStr = _Str;

    }

    void Like_God()
    {
        // A click does nothing until both a target and a method name are set.
        if (Fun_GodJob != null && Fun_GodStr != string.Empty)
        {
            Fun_GodJob.SendMessage(Fun_GodStr, MemberID);
        }
    }

    void OpenMember()
    {
        if (Fun_MemberJob != null && Fun_MemberStr != string.Empty)
        {

            Fun_MemberJob.SendMessage(Fun_MemberStr, MemberID);
        }

    }

    void AnalseTime(string _time)
    {
        for (int i = 0; i < _time.Length; i++)
        {

        }
    }




    /// <summary>
    /// 将 Unix时间戳 转换为 将要显示的一个字符串，此函数会根据时间与现在时间的相差大小来显示不同的字符串
    /// 例如：1分钟前、2小时前等
    /// </summary>
    /// <param name="time">一串数字，代表 Unix 时间戳</param> 
    /// <returns>时间的描写</returns>
    public string DateTimeToStr(int time)
    {
        // Example: 2 days 5 hours gives "2" plus s_SomeDays, 3 h 40 min gives "3" plus
        // s_SomeHours, and 30 s gives "1" plus s_SomeMinutes. The casts truncate. Zero or negative
        // elapsed time returns the empty string.
        string _time = string.Empty;


        DateTime LoginTime = GetTime(time.ToString());
        DateTime NowTime = DateTime.Now;

        TimeSpan elapsed = NowTime - LoginTime;


        if (elapsed.TotalDays >= 1)
        {
            _time = ((Int32)elapsed.TotalDays).ToString() + UIStringMag.inst.s_SomeDays;
        }
        else if (elapsed.TotalHours >= 1)
        {
            _time = ((Int32)elapsed.TotalHours).ToString() + UIStringMag.inst.s_SomeHours;
        }
        else if (elapsed.TotalMinutes >= 1)
        {
            _time = ((Int32)elapsed.TotalMinutes).ToString() + UIStringMag.inst.s_SomeMinutes;
        }
        else if (elapsed.TotalSeconds > 0 && elapsed.TotalSeconds < 60)
        {
            _time = "1" + UIStringMag.inst.s_SomeMinutes;
        }

        return _time;
    }

    ///<summary>  
    ///Unix时间戳转换为DateTime时间类型 
    ///</summary>  
    ///<param name="timeStamp">Unix时间戳格式,例如1482115779</param>  
    ///<returns>DataTime</returns> 
    public DateTime GetTime(string timeStamp)
    {
        // The epoch is shifted to the local zone, so the result is compared with the local
        // DateTime.Now.
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); //当地时区

        // Seven appended zeros multiply seconds by 10^7 to get 100 ns ticks, for example 60
        // becomes 600000000 ticks, which is 60 s.
        long lTime = long.Parse(timeStamp + "0000000");

        TimeSpan toNow = new TimeSpan(lTime); //你的时间戳是精确到秒的，这里扩大到100ns(0000000)

        return dtStart.Add(toNow);
    }
}
