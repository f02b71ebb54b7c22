/*
 * Drives one map entry in an explorer list: its picture, name, level range and cost, plus a mask
 * that marks whether it is the centered entry. HideMask and ShowMask toggle the mask, scale the
 * click target with its TweenScale and set IsInCenter. Clicks reach CallFunc through a
 * btExplorerListEvent added by SetButtonClick. CallFunc acts only on the centered entry: it calls
 * the explorer callback when the player's level is in range, and otherwise shows a notice.
 */
using UnityEngine;
public delegate void CallbackExplorerSence(int nClickId, string atlasName, string spriteName);
public class MapList : MonoBehaviour
{
    public GameObject MapClick;
	public UISprite MapPic;
	public UILabel MapName;
	public UILabel MapLevel;
    public UILabel MapCost;
    public GameObject MapMask;
    string Map_atlas = string.Empty;
    string Map_spriteName = string.Empty;
    private CallbackExplorerSence Explorer;
    private bool IsInCenter = false;
    private bool IsPlayEffect = false;
    private int MinLimitLevel = 0;
    private int MaxLimitLevel = 0;
    /// <summary>
    /// If either argument is empty nothing changes, so the earlier picture and the stored atlas and
    /// sprite names stay.
    /// </summary>
    public void SetMapPic(string icon_atlas, string icon_spriteName)
    { 
        if(icon_atlas != string.Empty && icon_spriteName != string.Empty)
        {
            MapPic.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
            MapPic.spriteName = icon_spriteName;
            Map_atlas = icon_atlas;
            Map_spriteName = icon_spriteName;
        }
    }
    public string GetMapAltas()
    {
        return Map_atlas;
    }
    public string GetMapSpriteName()
    {
        return Map_spriteName;
    }
    public void HideMask()
    {
        MapMask.SetActive(false);
        MapClick.GetComponent<TweenScale>().Play(true);
        IsPlayEffect = true;
        IsInCenter = true;
    }
    public void ShowMask()
    {
        MapMask.SetActive(true);
        MapClick.GetComponent<TweenScale>().Play(false);
        IsPlayEffect = false;
        IsInCenter = false;
    }
    public void SetMapName(string sMapName)
    {
        MapName.text = sMapName;
    }
    /// <summary>
    /// The bounds are inclusive when CallFunc checks them.
    /// </summary>
    public void SetMapLevel(int MinLevel, int MaxLevel)
    {
        MapLevel.text = MinLevel.ToString() + "-" + MaxLevel.ToString();
        MinLimitLevel = MinLevel;
        MaxLimitLevel = MaxLevel;
    }
    public void SetMapCost(int nCost)
    {
        MapCost.text = nCost.ToString();
    }
    public void SetButtonClick(int nClickId)
    {
        btExplorerListEvent btClick = MapClick.AddComponent<btExplorerListEvent>();
        btClick.nClickId = nClickId;
        btClick.MapListLogic = this;
    }
    public void SetExplorerCallback(CallbackExplorerSence ExplorerSence)
    {
        Explorer = ExplorerSence;
    }
    /// <summary>
    /// With a range of 10 to 20, levels 10 and 20 both run the callback with the stored atlas and
    /// sprite names, level 9 shows notice "DT17" and level 21 shows "DT63". Clicks on an entry that
    /// is not centered do nothing.
    /// </summary>
    public void CallFunc(int nClickId)
    {
        Debug.Log("Current nClickId" + nClickId);
        if (IsInCenter )
        {
            if (dotaClient.Ins.theMe.lvl >= MinLimitLevel && dotaClient.Ins.theMe.lvl <= MaxLimitLevel)
            {
                Explorer(nClickId, Map_atlas, Map_spriteName);
            }
            else
            {
                if (dotaClient.Ins.theMe.lvl < MinLimitLevel)
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT17", 0);
                if (dotaClient.Ins.theMe.lvl > MaxLimitLevel)
                    NoticeMsg.Ins.CallNoticeMsg1Prefab("DT63", 0);
            }
        }
    }
	void Start () 
    {
	
	}
	
	void Update () 
    {

    }
}
