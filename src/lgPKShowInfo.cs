/// <summary>
/// 查看PK角色界面
/// </summary>
using UnityEngine;
using System.Collections.Generic;
public class lgPKShowInfo : MonoBehaviour
{
    public UIButtonMessage UIClose;
    public UILabel Name;
    public UILabel Liansheng;
    public GameObject Paiming;
    public GameObject PaimingNumber;
    public UILabel Gonghui;
    public UILabel Zhandouli;
    public GameObject RoleRoot;
    public GameObject RoleItemprab;            //加载原型
    /// <summary>
    /// Cards made by CreatePkRole, destroyed by ClearPkRole on the next ShowUI.
    /// </summary>
    private List<lgHeroCardMag> pkRolelist = new List<lgHeroCardMag>();
    /// <summary>
    /// Horizontal step per card: card i sits at RoleHeadInix + i * 100, so i = 2 is 200 right of
    /// the start.
    /// </summary>
    private float RoleHeadAddx = 100;  //头像宽度逐个累加
    public int MidDiscence = 51;  //数 数字中心间距，和地区
    public bool ShowTz;       //自己的界面显示
    private List<GameObject> PicList = new List<GameObject>();
    public UITweener UIscale;  //缩放式
    public float RoleHeadInix, RoleHeadIniy, RoleHeadIniz;
    public UIGrid TzRoleRootGridCS;
    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="playerData"></param>
    public void ShowUI(pkPlayer playerData)
    {
        // Null data returns early, leaving the previous contents on screen.
        if (playerData == null)
        {
            return;
        }
        if (Name != null) { Name.text = playerData.player.NickName; }
        if (Gonghui != null) { Gonghui.text = playerData.union_name; }
        if (Zhandouli != null) { Zhandouli.text = playerData.GetFightValue().ToString(); }
        if (Liansheng != null) { Liansheng.text = playerData.win.ToString(); }
        if (Paiming != null) { UIStringMag.inst.Num_Pic(playerData.fightRank, PicList, Paiming, PaimingNumber, MidDiscence, true); }
        // Cleared first so the previous player's cards do not pile up under RoleRoot.
        ClearPkRole();
        CreatePkRole(playerData);
        //下面是动画
        if (UIClose != null)
        {
            // UIButtonMessage calls by name, so a click reaches the parameterless CB_EndShowUI,
            // which plays the closing animation.
            UIClose.target = gameObject;
            UIClose.functionName = "CB_EndShowUI";
            UIClose.trigger = UIButtonMessage.Trigger.OnClick;
        }
        if (UIscale != null)
        {
            UIscale.Play(true);
            // Plays forward from the start; the receiver is cleared so opening does not run
            // UiCloseFinish, which the last close may have set.
            UIscale.Reset();
            UIscale.eventReceiver = null;
            UIscale.callWhenFinished = string.Empty;
        }
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void CB_EndShowUI() { CB_EndShowUI(true); }
    /// <summary>
    /// With showsale false or no tween the panel hides at once; otherwise the tween runs backwards
    /// and UiCloseFinish hides it when done.
    /// </summary>
    public void CB_EndShowUI(bool showsale)
    {
        ShowTz = false;
        if (showsale && UIscale != null)
        {
            UIscale.Play(false);
            UIscale.Reset();
            UIscale.eventReceiver = gameObject;
            UIscale.callWhenFinished = "UiCloseFinish";
        }
        else { gameObject.SetActive(false); }
    }
    /// <summary>
    /// 缩放时间到了
    /// </summary>
    public void UiCloseFinish()
    {
        gameObject.SetActive(false);
    }
    private void ClearPkRole()
    {
        for (int i = 0; i < pkRolelist.Count; i++)
        {
            pkRolelist[i].gameObject.SetActive(false);
            // Destroy is deferred to the end of the frame; detaching removes the card from
            // RoleRoot immediately.
            pkRolelist[i].gameObject.transform.parent = null;
            UnityEngine.Object.Destroy(pkRolelist[i].gameObject);
        }
        pkRolelist.Clear();
    }

    /// <summary>
    /// 创建出来宠物出来
    /// </summary>
    /// <param name="Play"></param>
    private void CreatePkRole(pkPlayer Play)
    {
        for (int i = 0; i < Play.list_baby.Count; i++)
        {
            // Null entries are skipped but keep their index, leaving a gap in the row.
            if (Play.list_baby[i] != null)
            {
                GameObject Obj = UnityEngine.Object.Instantiate(RoleItemprab) as GameObject;
                Obj.transform.parent = RoleRoot.transform;
                Obj.transform.localScale = RoleItemprab.transform.localScale;
                Obj.transform.localPosition = new Vector3(RoleHeadInix + i * RoleHeadAddx, RoleHeadIniy, RoleHeadIniz);
                lgHeroCardMag Magic = Obj.GetComponent<lgHeroCardMag>();
                if (Magic)
                {
                    Magic.InitTouxiang(Play.list_baby[i], false, true);
                    pkRolelist.Add(Magic);
                }
            }
        }
    }
}
