/*
 * Schedules local notifications through Unity's NotificationServices from a list of notices with
 * no repeated IDs. On Start it builds two notices for today, at 12:00 and six hours later, and
 * adds them. When the app pauses every listed notice is scheduled, and when it resumes all pending
 * and delivered local notifications are cancelled and cleared. On quit the notices are cleared and
 * scheduled again unless HasPushNotice is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class lgPushNotice : MonoBehaviour
{
    public bool HasPushNotice = false;
    public List<PushNoticeData_> NoticeList = new List<PushNoticeData_>();

    void Start()
    {
        //1970,1,1
        System.DateTime start_time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        
        int nowyear = System.DateTime.Now.Year;
        int month = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;

        // Today at 12:00:00 local time.
        System.DateTime eyear = new System.DateTime(nowyear, month, day, 12, 0, 0);
        PushNoticeData_ aa;
        aa = new PushNoticeData_();
        aa.NoticeId = 1;
        aa.NoticeMsg = "每天12点可以领体力了。";
        System.TimeSpan ctest = eyear - start_time;
        aa.NoticeTime = (int)ctest.TotalSeconds;
        aa.isRepeatDay = false;
        PushNoticeData_ bb;
        bb = new PushNoticeData_();
        bb.NoticeId = 2;
        bb.NoticeMsg = "每天18点可以领体力了。";
        // 21600 seconds is 6 hours, so the second notice falls at 18:00 on the same day.
        bb.NoticeTime = aa.NoticeTime + 21600;//18点
        bb.isRepeatDay = false;
        List<PushNoticeData_> tptp = new List<PushNoticeData_>();
        tptp.Add(aa);
        tptp.Add(bb);
        StartPushNotice(tptp);
    }
    public void StartPushNotice(List<PushNoticeData_> thisNoticeList)
    {
        for (int i = 0; i < thisNoticeList.Count; i++)
        {
            AddOneNotice(thisNoticeList[i]);
        }
    }
    public void UpdataOncePushNotice()
    {
        CleanNotification();
        PushNowNoticeList();
    }
    public void CleanNotification()
    {
        NotificationServices.CancelAllLocalNotifications();
        NotificationServices.ClearLocalNotifications();
    }
    public void AddOneNotice(PushNoticeData_ thisNotice)
    {
        int i = 0;
        bool hadpush = false;
        // Notices are keyed by NoticeId. A later notice with an ID already in the list is dropped,
        // not merged.
        for (i = 0; i < NoticeList.Count; i++)
        {
            if (NoticeList[i].NoticeId == thisNotice.NoticeId)
            {
                hadpush = true;
                break;
            }
        }

        if (!hadpush)
        {
            NoticeList.Add(thisNotice);
        }

    }
    void PushNowNoticeList()
    {
        for (int i = 0; i < NoticeList.Count; i++)
        {
            // GetTime returns a DateTime, so the DateTime overload of NotificationMessage is the
            // one called here.
            NotificationMessage(NoticeList[i].NoticeMsg, GetTime(NoticeList[i].NoticeTime.ToString()), NoticeList[i].isRepeatDay);
        }
    }

    /// <summary>
    /// Fires today at the given whole hour, and hour must be 0 to 23. A time already past today is
    /// still passed on unchanged.
    /// </summary>
    public void NotificationMessage(string message, int hour, bool isRepeatDay)
    {
        int nowyear = System.DateTime.Now.Year;
        int month = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;
        System.DateTime newdata = new System.DateTime(nowyear, month, day, hour,0,0);

        NotificationMessage(message, newdata, isRepeatDay);
    }
    public void NotificationMessage(string message, System.DateTime newDate, bool isRepeatDay)
    {
        LocalNotification localNotification = new LocalNotification();
        localNotification.fireDate = newDate;
        localNotification.alertBody = message;
        if (isRepeatDay)
        {
            // Repeating notices recur once per calendar day.
            localNotification.repeatInterval = CalendarUnit.Day;
        }
        NotificationServices.ScheduleLocalNotification(localNotification);
    }
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            PushNowNoticeList();
        }
        else
        {
            // Returning to the foreground removes everything scheduled at pause, so notices only
            // fire while the app is in the background.
            CleanNotification();
        }
    }
    //时间戳转为C#格式时间
    public System.DateTime GetTime(string timeStamp)
    {
        System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10,000,000, which turns them into
        // TimeSpan ticks of 100 nanoseconds. For example, 43200 seconds becomes 432000000000
        // ticks, which is 12 hours.
        long lTime = long.Parse(timeStamp + "0000000");
        System.TimeSpan toNow = new System.TimeSpan(lTime);
        return dtStart.Add(toNow);
    }
    void OnApplicationQuit()
    {
        if (!HasPushNotice)
        {
            UpdataOncePushNotice();
        }
    }
}
