/*
 * Fills one row of a PVP ranking list: rank number, player name, level, a crown for the top three,
 * and a hero head picture. The head picture is an lgHeroCardMag created from a prefab in Awake, so
 * SetPlayerLevel, SetHeadPic and SetHeadStar only work once Awake has made it. SetRankCount stores
 * the rank that SetCrown reads.
 */
using UnityEngine;

public class PVPRankListItem : MonoBehaviour
{
    public UILabel RankCount;
    public UILabel Name;
    public UILabel Level;

    /// <summary>
    /// Shown only for ranks 1 to 3; CrownSprite needs at least three names, one per rank.
    /// </summary>
    public UISprite Crown;
    public string CrownAtlas;
    public string[] CrownSprite;

    /// <summary>
    /// Rank from the last SetRankCount call; SetCrown reads it to choose the crown.
    /// </summary>
    private int RankPos;
    public GameObject bt_PlayerInfo;
    public GameObject headpicParent;
    public GameObject headpicPrefab;
    /// <summary>
    /// Card made in Awake from headpicPrefab; it stays null when no prefab is assigned.
    /// </summary>
    lgHeroCardMag headpic;

    public void SetRankCount(int nCount)
    {
        // The rank has to be stored before SetCrown runs, because SetCrown reads RankPos rather
        // than taking an argument.
        RankPos = nCount;
        RankCount.text = nCount.ToString();        
        SetCrown();
    }

    public void SetPlayerName(string sName, int quality)
    {
        Name.text = sName;
    }

    public void SetPlayerLevel(int nLevel)
    {
        // The level goes on the head picture card's label, not on the Level label of this row.
        headpic.Hero_Lv.text = "Lv." + nLevel.ToString();
    }
    public void SetCrown()
    {
        Crown.gameObject.SetActive(true);
        // Ranks 1, 2 and 3 use CrownSprite[0], [1] and [2] and clear the number, so only the crown
        // shows. Any other rank, including 0 or a negative one, hides the crown and keeps the
        // number.
        switch (RankPos)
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
                break;
        }
    }

    public void SetHeadPic(int job_type, int quality)
    {
        UISprite tp1 = headpic.GetComponent<lgHeroCardMag>().HeroQualityBG;
        UISprite tp2 = headpic.GetComponent<lgHeroCardMag>().HeroQualityFG;

        if (tp1)
        {
            // Entry 0 of each equipDefine array names the atlas, and the entry at index quality
            // names the sprite, so quality must be a valid index into both arrays.
            tp1.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
            tp1.spriteName = equipDefine.HeroQuality_Head_Bottom[quality];
        }
        if (tp2)
        {
            tp2.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
            tp2.spriteName = equipDefine.HeroQuality_Head_Edge[quality];
        }
        headpic.HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Headpic");
        int jj = 0;
        // Job types 0 and 1 both map to 0, and higher types map to job_type - 1. For example,
        // job_type 3 gives 2, so the sprite is "UI_Icon_Headpic_Hero2_F".
        if (job_type > 0) jj = job_type - 1;
        // Index 0 or 1 picks the "_M" sprite, and index 2 or higher picks "_F".
        if (jj > 1)
        {
            headpic.HeroBg.spriteName = "UI_Icon_Headpic_Hero" + jj + "_F";
        }
        else
        {
            headpic.HeroBg.spriteName = "UI_Icon_Headpic_Hero" + jj + "_M";
        }
    }
    public void SetHeadStar(int starCount)
    {
        headpic.SetStars(starCount);
    }

    void Awake()
    {
        if (headpicPrefab)
        {
            GameObject go = GameObject.Instantiate(headpicPrefab) as GameObject;
            headpic = go.GetComponent<lgHeroCardMag>();
            // Parenting the card first and then resetting its local position and scale puts it at
            // the parent's origin at unit scale.
            headpic.transform.parent = headpicParent.transform;
            headpic.transform.localPosition = Vector3.zero;
            headpic.transform.localScale = Vector3.one;
        }
    }
}
