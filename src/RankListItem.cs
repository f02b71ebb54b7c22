/*
 * One leaderboard row. RankList sets category and world_id on it, then fills it through the
 * setters; the worship button sends both values with ask_worship. SetPower shows the coin or the
 * combat display depending on category, and SetCrown shows a crown sprite for positions 1 to 3 and
 * the plain number otherwise.
 */
using UnityEngine;

public class RankListItem : MonoBehaviour
{
    #region Exposed Attributes
    public GameObject Btn_worship;

    public lgHeroCardMag headpic;
    public UILabel Name;
    public UILabel Power;
    public GameObject CombatValue;
    public GameObject GoldCoin;
    public UILabel LabCoin;

    public UISprite Crown;
    public string CrownAtlas;
    public string[] CrownSprite;
    public UILabel RankCount;

    #endregion


    #region Data

    /// <summary>
    /// Set by RankList before any setter runs; 4 switches SetPower to the coin display, and both
    /// fields are sent with a worship request.
    /// </summary>
    public int category = 1;
    public int world_id = 1;
    #endregion


    #region System Overrides

    private void Start()
    {
        Btn_worship.GetComponent<UIEventListener>().onClick = OnBtnWorShipClicked;
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion


    #region Event Handlers
    private void OnBtnWorShipClicked(GameObject go)
    {
        // The loading indicator stays up until something stops it, such as RankList.OnWorship.
        Loading.Ins.StartLoading();
        gameModule.ask_worship(category, world_id); 
    }
    #endregion

    #region Public Methods

    public void SetPower(int power)
    {
        // Both are hidden first so exactly one shows: category 4 puts the value in LabCoin, any
        // other category in Power.
        GoldCoin.SetActive(false);
        CombatValue.SetActive(false);

        if (category == 4)
        {
            GoldCoin.SetActive(true);
            LabCoin.text = power.ToString();
        }
        else
        {
            CombatValue.SetActive(true);
            Power.text = power.ToString();
        }
    }

    /// <summary>
    /// quality is accepted but not used.
    /// </summary>
    public void SetPlayerName(string sName, int quality)
    {
        Name.text = sName;
    }

    public void SetPlayerLevel(int nLevel)
    {
        headpic.Hero_Lv.text = "Lv." + nLevel.ToString();
    }

    public void SetHeadPic(int job_type, int quality)
    {
        UISprite spr1 = headpic.GetComponent<lgHeroCardMag>().HeroQualityBG;
        UISprite spr2 = headpic.GetComponent<lgHeroCardMag>().HeroQualityFG;
        // quality indexes both sprite tables, whose entry 0 also names the atlas to load.
        if (spr1)
        {
            spr1.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
            spr1.spriteName = equipDefine.HeroQuality_Head_Bottom[quality];
        }
        if (spr2)
        {
            spr2.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
            spr2.spriteName = equipDefine.HeroQuality_Head_Edge[quality];
        }

        headpic.HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Headpic");
        int jobT = 0;
        // Job ids count from 1, so job_type 3 gives jobT 2 and the sprite UI_Icon_Headpic_Hero2_F;
        // job_type 1, 0 or below gives Hero0_M.
        if (job_type > 0)
            jobT = job_type - 1;

        if (jobT > 1)
        {
            headpic.HeroBg.spriteName = "UI_Icon_Headpic_Hero" + jobT + "_F";
        }
        else
        {
            headpic.HeroBg.spriteName = "UI_Icon_Headpic_Hero" + jobT + "_M";
        }

    }

    public void SetHeadStar(int starCount)
    {
        headpic.SetStars(starCount);
    }

    public void UnionSet(string name, int icon)
    {
        Name.text = name;
        // The clan icon id picks both atlas and sprite; the level label is blanked because clans
        // show none.
        headpic.HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas(unionCfgDB.Ins.get_icon(icon).icon_atlas);
        headpic.HeroBg.spriteName = unionCfgDB.Ins.get_icon(icon).icon_sprite;
        headpic.Hero_Lv.text = string.Empty;
    }

    public void SetCrown(int rankPos)
    {
        Crown.gameObject.SetActive(true);
        // CrownSprite needs at least three entries for positions 1 to 3; other positions hide the
        // crown and show the number.
        switch (rankPos)
        {
            case 1:
                Crown.atlas = lgAtlasMag.inst.GetThisAtlas(CrownAtlas);
                Crown.spriteName = CrownSprite[0];
                RankCount.text = string.Empty;
                break;
            case 2:
                Crown.atlas = lgAtlasMag.inst.GetThisAtlas(CrownAtlas);
                Crown.spriteName = CrownSprite[1];
                RankCount.text = string.Empty;
                break;
            case 3:
                Crown.atlas = lgAtlasMag.inst.GetThisAtlas(CrownAtlas);
                Crown.spriteName = CrownSprite[2];
                RankCount.text = string.Empty;
                break;
            default:
                Crown.gameObject.SetActive(false);
                RankCount.text = rankPos.ToString();
                break;
        }
    }
    #endregion
}
