/*
 * Shows one row of a combat log. SetLog fills the text, decides whether the revenge button shows
 * and stores the other player's ID. A click on that button forwards the ID by SendMessage to the
 * object and method given to SetFun_Callback. Labels are localised from the keys lgLogItem1,
 * lgLogItem2 and so on.
 */
using UnityEngine;

public class lgLogItem : MonoBehaviour {

    public UILabel Log;
    
    public GameObject revengeButton;
    public int PlayerID;

    public UILabel[] lgLogItems;

    bool Init_L = false;
    void InitLanguage()
    {
        for (int i = 0; i < lgLogItems.Length; i++)
        {
            lgLogItems[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("lgLogItem"+(i+1).ToString());
        }
        Init_L = true;
    }

    void Start()
    {
        revengeButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        revengeButton.GetComponent<UIButtonMessage>().functionName = "revenge";
		revengeButton.GetComponent<UIButtonMessage>().target = gameObject;
		if (!Init_L)
		{
			InitLanguage();
		}
    }

    /// <summary>
    /// 设置显示
    /// </summary>
    /// <param name="_Log"></param>
    /// <param name="_nIsChallenge">1-已经挑战过 2-没有挑战过 复仇状态</param>
    /// <param name="_PlayerID"></param>
    public void SetLog(string _Log, int _nIsChallenge,bool is_win, int _PlayerID)
    {
        Log.text = _Log;
        // A won fight or state 1 hides the button, and a lost fight with state 2 shows it; any
        // other state leaves the button as it was.
        if (is_win || _nIsChallenge == 1)
        {
            revengeButton.SetActive(false);
        }
        else if (!is_win && _nIsChallenge == 2)
        {
            revengeButton.SetActive(true);
        }
        PlayerID = _PlayerID;
    }

    GameObject Fun_Job;
    string Fun_String = string.Empty;
    public void SetFun_Callback(GameObject _Fun_Job, string _Fun_String)
    {
        Fun_Job = _Fun_Job;
        Fun_String = _Fun_String;
    }

    public void revenge()
    {
        
        // Does nothing until SetFun_Callback has supplied a target and a non-empty method name.
        if (Fun_Job != null && Fun_String != string.Empty)
        {
            Fun_Job.SendMessage(Fun_String,PlayerID);
           
        }
        
    }


}
