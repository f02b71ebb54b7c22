/*
 * Detail panel for one relationship, reachable through the static ins once Start has run.
 * InitRelations removes any earlier head card and rows, then looks up the hero from the SMBase's
 * first condition and shows its name and description. It builds a head card, in full color or
 * gray, and five star rows with a percentage for each star level. Clicking the gray box or the
 * close button plays the tween backward; when the tween ends, ClosePanelCallback deactivates the
 * panel and destroys the head and rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class lgRelationshipMag : MonoBehaviour
{
    public UITweener Tween;
    public GameObject GrayBox;
    public GameObject CloseButton;
    public GameObject HeroHeadFather;
    public UILabel BabyName;
    public UILabel BabyKey;
    public UILabel Descrip;
    public UIGrid RelationDescripFather;
    public GameObject RelationDescripPrefeb;

    public GameObject HeadPicPrefeb;
    private GameObject BabyHead;

    List<GameObject> RelationDescripList = new List<GameObject>();
    /// <summary>
    /// Set by the first instance whose Start runs and cleared in OnDestroy, so it is null before
    /// Start.
    /// </summary>
    public static lgRelationshipMag ins = null;

    // Use this for initialization
    void Start()
    {
        if (ins == null)
        {
            ins = this;
        }
        // The gray box and the close button both call CloseRelationShipMag by name.
        GrayBox.AddComponent<UIButtonMessage>().functionName = "CloseRelationShipMag";
        GrayBox.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        GrayBox.GetComponent<UIButtonMessage>().target = gameObject;
        CloseButton.AddComponent<UIButtonMessage>().functionName = "CloseRelationShipMag";
        CloseButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        CloseButton.GetComponent<UIButtonMessage>().target = gameObject;
    }

    void OnDestroy()
    {
        ins = null;
    }
    public void InitRelations(SMBase _Smbase)
    {
        gameObject.SetActive(true);
        Tween.Play(true);
        Tween.Reset();
        // Clears any close callback, so the end of this opening animation doesn't deactivate the
        // panel.
        Tween.onFinished = null;
        // Removes the head and rows left from a previous call, so repeated calls don't stack
        // entries.
        Destroy(BabyHead);
        BabyHead = null;
        ClearLeftRelationList();

        // Only the first condition is read, so list_condition must not be empty.
        normalRoleBase baby_hero = RelationshipMag.Ins.GetConditionBaby(_Smbase.refData.list_condition[0].real_id);

        BabyName.text = baby_hero.nickName;
        Descrip.text = _Smbase.refData.describe;
        GameObject bbbbb = Instantiate(HeadPicPrefeb) as GameObject;
        bbbbb.transform.parent = HeroHeadFather.transform;
        bbbbb.transform.localPosition = Vector3.zero;
        bbbbb.transform.localScale = Vector3.one;
        
        // A colored head with the hero's stars is shown when the entry is active or the hero
        // is_call. Otherwise the head is gray, with zero stars and the not-activated key text.
        if (_Smbase.is_active)
        {
            bbbbb.GetComponent<lgHeroCardMag>().InitTouxiang(baby_hero, false, false);
            bbbbb.GetComponent<lgHeroCardMag>().SetStars(baby_hero.star);
            BabyKey.text = UIStringMag.inst.friendjihuo;
        }
        else
        {
            if (baby_hero.is_call)
            {
                BabyKey.text = UIStringMag.inst.friendjihuo;
                bbbbb.GetComponent<lgHeroCardMag>().InitTouxiang(baby_hero, false, false);
                bbbbb.GetComponent<lgHeroCardMag>().SetStars(baby_hero.star);
            }
            else
            {
                BabyKey.text = UIStringMag.inst.friendnotjihuo;
                bbbbb.GetComponent<lgHeroCardMag>().InitGrayTouxiang(baby_hero);
                bbbbb.GetComponent<lgHeroCardMag>().SetStars(0);
            }
        }


        
        // i runs from 1 to 5, giving one row per star level. SetStar(i) lights i stars, and
        // FriendPlus gets the base and quantity values cast to int, dropping any fraction.
        for (int i = 1; i < 6; i++)
        {
            GameObject RelationObj = Instantiate(RelationDescripPrefeb) as GameObject;
            RelationObj.transform.parent = RelationDescripFather.transform;
            RelationObj.transform.localPosition = Vector3.zero;
            RelationObj.transform.localScale = Vector3.one;
            RelationObj.GetComponent<lgSetStarPosition>().SetStar(i);
            int plus = RelationshipMag.Ins.FriendPlus((int)_Smbase.refData.baseValue, i, (int)_Smbase.refData.qttValue);
            if (_Smbase.is_active)
            {
                // Only when the entry is active does the row matching the hero's current star get
                // is_Alpha true. Every other row gets "[-]" appended and is drawn with
                // lgSetStarPosition's alpha field.
                if (baby_hero.star == i)
                {
                    RelationObj.GetComponent<lgSetStarPosition>().SetDescripe(RelationshipMag.Ins.StringEffect(_Smbase.SMprop.prop_id) + " " + plus.ToString() + "%", true);
                }
                else
                {
                    RelationObj.GetComponent<lgSetStarPosition>().SetDescripe(RelationshipMag.Ins.StringEffect(_Smbase.SMprop.prop_id) + " " + plus.ToString() + "%[-]", false);
                }
            }
            else
            {
                RelationObj.GetComponent<lgSetStarPosition>().SetDescripe(RelationshipMag.Ins.StringEffect(_Smbase.SMprop.prop_id) + " " + plus.ToString() + "%[-]", false);
            }
            RelationDescripList.Add(RelationObj);
        }
        RelationDescripFather.repositionNow = true;
        // Kept so the next InitRelations call or the close callback can destroy it.
        BabyHead = bbbbb;
        baby_hero = null;
    }

    /// <summary>
    /// Each row is detached before Destroy because Unity destroys at the end of the frame. Without
    /// the detach, a reposition in the same frame would still count the dead rows.
    /// </summary>
    private void ClearLeftRelationList()
    {
        for (int i = 0; i < RelationDescripList.Count; i++)
        {
            RelationDescripList[i].transform.parent = null;
            Destroy(RelationDescripList[i]);
            RelationDescripList[i] = null;
        }
        RelationDescripList.Clear();
    }

    void CloseRelationShipMag()
    {
        // The callback is set before the reverse play, so the panel deactivates when the tween
        // ends.
        Tween.onFinished = new UITweener.OnFinished(ClosePanelCallback);
        Tween.Play(false);
        Tween.Reset();
    }
    void ClosePanelCallback(UITweener tween)
    {
        gameObject.SetActive(false);
        Destroy(BabyHead);
        BabyHead = null;
        ClearLeftRelationList();
    }

    //重连登陆
    public void re_login_game()
    {
        // On reconnect the panel closes through the same animated path.
        CloseRelationShipMag();
    }
}
