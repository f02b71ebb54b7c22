/*
 * Handles the bulletin popup: it reads the bulletin IDs saved in the app's temporary cache, sends
 * them to the server, and shows whatever bulletins come back as stacked UI items. IniBulletin
 * starts the process. SendMeHasBulletinList registers this object and the callback name with
 * packCallBack, and CB_GetServerShowBullet then either builds the UI or calls EndBulletin.
 * EndBulletin, which the quit button also calls, destroys the items, hides this object, tells
 * NoticeMsg and empties every list so the next IniBulletin starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using LitJson;

public class lgBulletinMag : MonoBehaviour
{
    /// <summary>
    /// Set to true when a request goes out and back to false in the server callback.
    /// </summary>
    bool b_waitServer = false;
    /// <summary>
    /// IDs sent to the server. UpdataSendBulletinList appends to it and only EndBulletin empties
    /// it.
    /// </summary>
    List<int> SendBulletinList = new List<int>(0);
    List<BulletinData_> ShowBulletinList = new List<BulletinData_>(0);
    List<BulletinData_> HasBulletinList = new List<BulletinData_>(0);
    List<BulletinData_> ServerBackBulletinList = new List<BulletinData_>(0);
    public GameObject BulletinUIRoot;
    public GameObject bulletinOnePrab;
    public GameObject jiangePrab;
    public GameObject QuitBt;
    public float IniX = -402.0f;
    /// <summary>
    /// Vertical position of the next item to be placed. ShowBulletinUI lowers it after each item
    /// and separator, and nothing shown here resets it.
    /// </summary>
    public float IniH = 0.0f;
    public float IniZ = -10.0f;
    /// <summary>
    /// Height taken by each separator between two bulletins.
    /// </summary>
    public float jiangeH = 32;
    public UITweener[] showAnimList;

    /// <summary>
    /// The leading slashes join these names onto Application.temporaryCachePath.
    /// </summary>
    public string fileName = "//BulletinLog.txt";
    public string LoginLogName = "//LoginLog.txt";
    public bool NeedAskBulletin = true;
    public bool ShowBulletin = true;
    List<GameObject> bulletinUiObjlist = new List<GameObject>();

    void Start()
    {

    }

    void ReadHasBulletin()
    {
        string p = Application.temporaryCachePath + fileName;
        // A missing file is created holding "-1", which stands for "no bulletins saved". Anything
        // else is parsed as a JSON list of BulletinData_.
        if (!File.Exists(p))
            File.WriteAllText(p, "-1");

        string str = File.ReadAllText(p);

        Debug.Log("ReadHasBulletin path:" + Application.temporaryCachePath + "  str =" + str);
        if (str != "-1")
        {
            HasBulletinList = JsonMapper.ToObject<List<BulletinData_>>(str);
        }
        UpdataSendBulletinList();
    }
    void ReadLoginData()
    {
        string p = Application.temporaryCachePath + LoginLogName;
        // The date is written with DateTime.ToString and read back with DateTime.Parse, so both
        // use the current culture's format. Only year, month and day are compared, so the bulletin
        // shows at most once per calendar day.
        System.DateTime day = System.DateTime.Now;

        if (!File.Exists(p))
        {
            File.WriteAllText(p, day.ToString());
            ShowBulletin = true;
            return;
        }
        string str = File.ReadAllText(p);
        System.DateTime dataday = System.DateTime.Parse(str);
        if (dataday.Year == day.Year && dataday.Month == day.Month && dataday.Day == day.Day)
            ShowBulletin = false;
        else
            ShowBulletin = true;
    }
    void UpdataSendBulletinList()
    {
        // With no saved bulletins the list holds only -1, matching the "-1" marker used in the
        // file.
        if (HasBulletinList == null || HasBulletinList.Count <= 0)
            SendBulletinList.Add(-1);
        else
        {
            for (int i = 0; i < HasBulletinList.Count; i++)
            {
                SendBulletinList.Add(HasBulletinList[i].Id);
            }
        }
    }

    void SendMeHasBulletinList()
    {
        string send_str = string.Empty;
        // Joins the IDs with commas and no trailing comma. For example, [3, 7] becomes "3,7" and
        // an empty history becomes "-1".
        for (int i = 0; i < SendBulletinList.Count; i++)
        {
            send_str += SendBulletinList[i].ToString();
            if (i != SendBulletinList.Count - 1)
                send_str += ",";
        }
        // The target object and the callback name are registered before the request is sent;
        // CB_GetServerShowBullet clears them again when the reply arrives.
        packCallBack.bulletinobj = gameObject;
        packCallBack.cb_fun = "CB_GetServerShowBullet";
        loginModule.ask_first_board(send_str);

    }

    public void CB_GetServerShowBullet(string strdata)
    {
        Loading.Ins.StopLoading();
        packCallBack.bulletinobj = null;
        packCallBack.cb_fun = string.Empty;
        ServerBackBulletinList.Clear();
        // When the server answers "-1", the saved file is reset to "-1" and the UI is suppressed,
        // so EndBulletin runs below.
        if (strdata == "-1")
        {
            string p = Application.temporaryCachePath + fileName;
            File.WriteAllText(p, "-1");
            ShowBulletin = false;
        }
        else
        {
            ServerBackBulletinList = JsonMapper.ToObject<List<BulletinData_>>(strdata);
        }

        ShowBulletinList.Clear();
        // The null check covers a JSON parse that returns null.
        if (ServerBackBulletinList != null)
        {
            for (int i = 0; i < ServerBackBulletinList.Count; i++)
                ShowBulletinList.Add(ServerBackBulletinList[i]);
        }

        b_waitServer = false;

        if (ShowBulletin)
            ShowBulletinUI();
        else
            EndBulletin();
        
    }
    /// <summary>
    /// Returns the index of the first entry whose Id matches, or -1 for a null list or no match.
    /// </summary>
    int FindIdInList(List<BulletinData_> thisdata, int id)
    {
        int find = -1;
        if (thisdata != null)
        {
            for (int i = 0; i < thisdata.Count; i++)
            {
                if (thisdata[i].Id == id)
                {
                    find = i;
                    break;
                }
            }
        }
        return find;
    }

    public void IniBulletin()
    {
        SoundMag.Ins.Play("BG1", true, PlayType.PT_BG);
        for (int i = 0; i < showAnimList.Length; i++)
        {
            // Stops at the first empty slot, so animations after a null entry are not started.
            if (showAnimList[i] == null)
                break;
            showAnimList[i].Reset();
            showAnimList[i].Play(true);
        }
        // Set just before the test, so the else branch cannot run from here.
        ShowBulletin = true;

        if (ShowBulletin)
        {
            ReadHasBulletin();
            // When NeedAskBulletin is false, no request is sent and no callback follows, so
            // nothing here shows or ends the bulletin.
            if (NeedAskBulletin)
            {
                SendMeHasBulletinList();
                b_waitServer = true;
                Loading.Ins.StartLoading();
            }
        }
        else
            EndBulletin();
    }
    public void EndBulletin()
    {
        ClearbulletinUiObjlist();

        gameObject.SetActive(false);
        NoticeMsg.Ins.CB_EndShowBulletin();

        SendBulletinList.Clear();
        ShowBulletinList.Clear();
        HasBulletinList.Clear();
        ServerBackBulletinList.Clear();
    }
    
    void ShowBulletinUI()
    {
        if (QuitBt!= null)
        {
            UIButtonMessage uib = QuitBt.GetComponent<UIButtonMessage>();
            if(uib == null)
            uib =QuitBt.AddComponent<UIButtonMessage>();

            uib.target = this.gameObject;
            uib.functionName = "CB_Quit";
        }

        // Items from any earlier display are removed before the new ones are built.
        ClearbulletinUiObjlist();

        for (int i = 0; i < ShowBulletinList.Count; i++)
        {
            if (ShowBulletinList[i] == null)
                break;

            GameObject uiobj = GameObject.Instantiate(bulletinOnePrab) as GameObject;
            bulletinUiObjlist.Add(uiobj);
            lgInfoItem tpUiItem = uiobj.GetComponent<lgInfoItem>();
            float one_h = 0;
            if (tpUiItem != null)
            {
                string name_str = ShowBulletinList[i].biaoti;
                string shuju_str = ShowBulletinList[i].neirong;
                tpUiItem.SetShow(name_str, shuju_str);
            }
            // tpUiItem is dereferenced here, outside the null check above, so the prefab must
            // carry an lgInfoItem.
            Vector3 local1 = tpUiItem.Name.gameObject.transform.localScale;
            Vector3 local2 = tpUiItem.Data.gameObject.transform.localScale;
            Vector3 local3 = uiobj.transform.localScale;
            Vector2 rsize1 = tpUiItem.Name.relativeSize;
            Vector2 rsize2 = tpUiItem.Data.relativeSize;
            // Item height is the title and body label heights added together, each being local
            // scale y times relativeSize y. For example, 30*1 + 20*5 gives 130.
            one_h += (local1.y * rsize1.y + local2.y * rsize2.y);

            uiobj.transform.parent = this.BulletinUIRoot.transform;
            // The prefab's own scale is saved before parenting and set again after it.
            uiobj.transform.localScale = local3;
            uiobj.transform.localPosition = new Vector3(0, IniH, IniZ);
            // With IniH at 0 and an item 130 high, the item sits at 0, the separator at -130, and
            // the next item at -162 when jiangeH is 32.
            IniH -= one_h;

            // Separators go only between bulletins, never after the last one.
            if (i < ShowBulletinList.Count - 1)
            {
                GameObject jp = GameObject.Instantiate(jiangePrab) as GameObject;
                Vector3 local4 = jp.transform.localScale;
                jp.transform.parent = this.BulletinUIRoot.transform;
                jp.transform.localScale = local4;
                jp.transform.localPosition = new Vector3(IniX, IniH, IniZ);
                IniH -= jiangeH;
                bulletinUiObjlist.Add(jp);
            }
        }

    }

    void ClearbulletinUiObjlist()
    {
        if (bulletinUiObjlist != null)
        {
            for (int j = 0; j < bulletinUiObjlist.Count; j++)
            {
                // Stops at the first null entry; the list is cleared in full either way.
                if (bulletinUiObjlist[j] == null)
                    break;
                bulletinUiObjlist[j].SetActive(false);
                // The object is detached before Destroy so it stops counting as a child of the
                // bulletin root during the rest of this frame.
                bulletinUiObjlist[j].transform.parent = null;
                Destroy(bulletinUiObjlist[j]);
            }
            bulletinUiObjlist.Clear();
        }

    }

    public void CB_Quit(GameObject go)
    {
        EndBulletin();
    }

}
public class BulletinData_
{
    public int Id;
    public string biaoti;
    public string neirong;
}
