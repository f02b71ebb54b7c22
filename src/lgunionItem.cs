/*
 * Represents one row in a union list. Its setters copy a union's ID, icon, name, member count,
 * join condition and declaration onto labels and sprites. The join button sends the stored ID to
 * whichever object and method name SetFun registered.
 */
using UnityEngine;

public class lgunionItem : MonoBehaviour
{
    public GameObject JoinButton;
    public UILabel UnionName;
    public UILabel UnionMemberNum;
    public UILabel UnionLimitLevel;
    public UILabel UnionWord;
    public UILabel UnionIdLabel;
    public UISprite UnionImg;
    public UISprite UnionBg;
    public UISprite UnionFg;

    public int ImgId;
    private int UnionId;
    //L
    public UILabel[] lgunionItems;
    private bool Init_L = false;

    /// <summary>
    /// Label i gets the text for key "lgunionItems" plus i+1, so index 0 reads "lgunionItems1".
    /// </summary>
    private void InitLanguage()
    {
        for (int i = 0; i < lgunionItems.Length; i++)
        {
            lgunionItems[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("lgunionItems" + (i + 1));
        }
        Init_L = true;

    }
    void Start()
    {
        // The button calls Join by name.
        JoinButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        JoinButton.GetComponent<UIButtonMessage>().functionName = "Join";
        JoinButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        if (!Init_L)
        {
            InitLanguage();
        }
    }

    public void SetUnionId(int _id)
    {
        UnionId = _id;
    }

    public void SetUnionName(string _Name)
    {
        UnionName.text = _Name;
    }

    public void SetUnionMemberNum(int _NowMemberNum, int _MaxNum)
    {
        // Places the count just after the name, at the name's width times its scale minus 70; a
        // width of 200 at scale 1 puts it at x 130. The text uses full-width parentheses, as in
        // "（3/20）".
        UnionMemberNum.transform.localPosition = new Vector3(0 + UnionName.relativeSize.x * UnionName.transform.localScale.x - 70, UnionMemberNum.transform.localPosition.y, UnionMemberNum.transform.localPosition.z);
        UnionMemberNum.text = "（" + _NowMemberNum + "/" + _MaxNum + "）";
    }

    /// <summary>
    /// Conditions 0 and 2 show the CheckTitle entry at that index, 1 appends the level to the
    /// level-limit text, and any other value leaves the label unchanged.
    /// </summary>
    public void SetLimitLevel(int Condition, int _LimitLevel)
    {
        if (Condition == 0)
        {
            UnionLimitLevel.text = UIStringMag.inst.CheckTitle[Condition];
        }
        else if (Condition == 1)
        {
            UnionLimitLevel.text = UIStringMag.inst.UnionLvlLimit + _LimitLevel;
        }
        else if (Condition == 2)
        {
            UnionLimitLevel.text = UIStringMag.inst.CheckTitle[Condition];
        }
    }

    /// <summary>
    /// A declaration longer than 15 characters keeps its first 15 plus seven dots; one of 15 or
    /// fewer is shown whole.
    /// </summary>
    public void SetUnionWord(string _Word)
    {
        if (_Word.Length > 15)
        {
            string str = string.Empty;
            for (int i = 0; i < 15; i++)
            {
                str += _Word[i];
            }
            str += ".......";
            UnionWord.text = str;
        }
        else
        {
            UnionWord.text = _Word;
        }
    }

    /// <summary>
    /// ImgId is stored even when the ID has no icon config; in that case the sprite keeps its
    /// previous image.
    /// </summary>
    public void SetUnionImg(int _ImgId)
    {
        ImgId = _ImgId;
        if (unionCfgDB.Ins.get_icon(_ImgId) != null)
        {
            UnionImg.atlas = lgAtlasMag.inst.GetThisAtlas(unionCfgDB.Ins.get_icon(_ImgId).icon_atlas);
            UnionImg.spriteName = unionCfgDB.Ins.get_icon(_ImgId).icon_sprite;
        }
    }
    GameObject Fun_Job;
    string Fun_Str = string.Empty;
    public void SetFun(GameObject _Gob, string _str)
    {
        Fun_Job = _Gob;
        Fun_Str = _str;
    }
    /// <summary>
    /// Sends the union ID with SendMessage, but only once SetFun has supplied a target and a method
    /// name.
    /// </summary>
    private void Join()
    {
        if(Fun_Job != null&&Fun_Str!=string.Empty)
        {
            Fun_Job.SendMessage(Fun_Str,UnionId);
        }
    }


}
