/*
 * Opens and fills the battle-companion panel. InitCombatBaby stores the click target and message
 * names, plays the opening tween, then rebuilds the player's portrait, the hero companion row and
 * the friend row. Each row is rebuilt from scratch: old slot objects are destroyed, one
 * lgCombatBabyItem per possible slot is created locked, the first unlocked slots are switched to
 * empty, and filled positions are switched to show their companion. Slot clicks go straight to the
 * stored target, using Fun_String for the hero row and Fun_FriendCombat for the friend row.
 */
using UnityEngine; 
using System.Collections.Generic;
using SimpleJson;


public class lgCombatBabyMag : MonoBehaviour {

    public UISprite TheMehead;

    public UITweener tween;

    public GameObject CombatbabyPrefeb;
    public GameObject CombatbabysGrid;

    public GameObject FriendBabyPrefeb;
    public GameObject FriendBabysGrid;


    public GameObject CloseButton;

    public UILabel TheMeFriendNum;
    public UILabel TitleLabel;
    public UILabel RealtionShipLabel;
    
    /// <summary>
    /// These lists keep the created slot objects so that the next rebuild can destroy them.
    /// </summary>
    private   List<GameObject>   CombatBabylist = new List<GameObject>();
    private   List<GameObject>   FirendBabylist = new List<GameObject>();


   
    void Start()
   {
        CloseButton.GetComponent<UIButtonMessage>().functionName = "ClosePanel";
        CloseButton.GetComponent<UIButtonMessage>().trigger      = UIButtonMessage.Trigger.OnClick;
        CloseButton.GetComponent<UIButtonMessage>().target       = this.gameObject;

   }

    private int    Real_Id         = 0;
    private int    Pos_Id          = 0;
    private GameObject Fun_Job     = null;
    private string Fun_String      = string.Empty;
    private string Fun_FriendCombat = string.Empty;
    /// <summary>
    /// Passed to every slot's SetEmpty, and also used to choose the title text.
    /// </summary>
    bool          ShowZhenRong      = false;


	public void InitCombatBaby(GameObject _FunJob, string _FunString, string _FunFriendString, bool _ShowZhenRong) {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        this.gameObject.SetActive(true);

        // Clears any ClosePanelCallback left over from a previous close, so the opening tween does
        // not deactivate the panel when it finishes.
        tween.onFinished = null;

        tween.Play (true);
        tween.Reset ();

		Fun_Job           = _FunJob;
		Fun_String        = _FunString;

        Fun_FriendCombat  = _FunFriendString;
        ShowZhenRong      = _ShowZhenRong;

        if (_ShowZhenRong)
        {
            TitleLabel.text = UIStringMag.inst.Fightzhengrong;
        }
        else {
            TitleLabel.text = UIStringMag.inst.goFight;
        }

        // These calls run after the fields above are stored, because the slots receive Fun_Job,
        // the message names and ShowZhenRong while they are built.
        SetTheMehead      ();
        SetCombatBaby     ();
		SetFriendBaby     ();


        RealtionShipLabel.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("HeroInfo11");

	}



	void ClosePanel() {


        if (lgHeroListPlanMag.Ins.TeamBigBox)
        {
            lgHeroListPlanMag.Ins.TeamBigBox.SetActive(false);
        }

        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);

        // Plays the tween backwards; the panel is deactivated only when it finishes, through
        // ClosePanelCallback.
        tween.onFinished = ClosePanelCallback;
        tween.Play(false);
        tween.Reset();
	}

    void ClosePanelCallback(UITweener tween)
    {
        this.gameObject.SetActive(false);
    }


	void SetTheMehead() {

        // Any job other than these three leaves the sprite unchanged.
        if (dotaClient.Ins.theMe.thisJob == job_ID.JI_fighter)
        {
            TheMehead.spriteName = UIStringMag.inst.FighterBig;
        }
        else if (dotaClient.Ins.theMe.thisJob == job_ID.JI_shooter)
        {
            TheMehead.spriteName = UIStringMag.inst.ShoterBig;
        }
        else if (dotaClient.Ins.theMe.thisJob == job_ID.JI_wizard)
        {
            TheMehead.spriteName = UIStringMag.inst.WizarBig;
        }



        int FrindNum = FriendSnum(dotaClient.Ins.theMe);
        //我的好友战斗数量

            if (FrindNum != 0)
            {
                TheMeFriendNum.text = UIStringMag.inst.UI_GreenColor + FrindNum.ToString() + " [-] 伙伴";
            }
            else
            {
                TheMeFriendNum.text = "[f2f2f2]" + FrindNum.ToString() + " [-] 伙伴";
            }
    }

    void SetCombatBaby()
    {
        ClearCombatBaby();

        List<normalRoleBase> tempBabylist = new List<normalRoleBase>();
        tempBabylist.AddRange(teamMgr.Ins.get_fight_babys());

       
        // The index runs from 1 to last_max_baby and Pos_Id is index + 1, so the first slot gets 2
        // and SetLock looks up get_babyOpen_Me_lvl(1).
        for (int index = 1; index <= babyPackMgr.last_max_baby; index++)
        {
            GameObject createbaby = Instantiate(CombatbabyPrefeb) as GameObject;
            createbaby.transform.parent        = CombatbabysGrid.transform;
            createbaby.transform.localPosition = Vector3.zero;
            createbaby.transform.localScale    = Vector3.one;
            createbaby.GetComponent<lgCombatBabyItem>().SetPosid(index+1);
            createbaby.GetComponent<lgCombatBabyItem>().SetLock(false);
            createbaby.GetComponent<lgCombatBabyItem>().SetCallback(Fun_Job, Fun_String);
            CombatBabylist.Add(createbaby);
        }
        CombatbabysGrid.GetComponent<UIGrid>().repositionNow = true;

        // The first TheBabyCanCombat() slots become empty; for example, a value of 2 unlocks slots
        // 0 and 1.
        for (int index = 0; index < TheBabyCanCombat(); index++)
        {
            CombatBabylist[index].GetComponent<lgCombatBabyItem>().SetEmpty(ShowZhenRong);
        }

        // The loop starts at 1, so entry 0 is never placed, and entry i fills slot i - 1. A null
        // entry leaves its slot as set above.
        for (int index = 1; index < tempBabylist.Count; index++) {
            if (tempBabylist[index] != null)
            {
                CombatBabylist[index - 1].GetComponent<lgCombatBabyItem>().SetBaby(tempBabylist[index],true);
            }
        }
        tempBabylist.Clear();
    }


	void SetFriendBaby() {

        ClearFriendBabyList();

            List<normalRoleBase> tempBabylist2 = new List<normalRoleBase>();
            tempBabylist2.AddRange(SMSys.Ins.list_XHB);


			
            // One friend slot is created for each possible friend position, with Pos_Id running 1,
            // 2, …, and each starts locked with SMSys as its level source.
            for (int index = 0; index < SMSys.Ins.get_max_xhb_count(); index++)
            {
                GameObject createbaby = Instantiate(FriendBabyPrefeb) as GameObject;
                createbaby.transform.parent = FriendBabysGrid.transform;
				createbaby.transform.localPosition = Vector3.zero;
				createbaby.transform.localScale = Vector3.one;
                createbaby.GetComponent<lgCombatBabyItem>().SetPosid(index+1);
                createbaby.GetComponent<lgCombatBabyItem>().SetLock(true);
                createbaby.GetComponent<lgCombatBabyItem>().SetCallback(Fun_Job, Fun_FriendCombat);

                FirendBabylist.Add(createbaby);
            }

            FriendBabysGrid.GetComponent<UIGrid>().repositionNow = true;

            // The first get_cur_xhb_count() slots are unlocked as empty.
            for (int index = 0; index < SMSys.Ins.get_cur_xhb_count(); index++)
            {
                FirendBabylist[index].GetComponent<lgCombatBabyItem>().SetEmpty(ShowZhenRong);
            }

            // Entry i fills slot i directly, without the friend count.
            for (int index = 0; index < tempBabylist2.Count; index++) { 
                if (tempBabylist2[index] != null)
                {
                    FirendBabylist[index].GetComponent<lgCombatBabyItem>().SetBaby(tempBabylist2[index], false);
                }
            }
            tempBabylist2.Clear();
    }


    void ClearCombatBaby() {
        for (int index = 0; index < CombatBabylist.Count; index++)
        {
            // The object is detached before Destroy, whose removal is deferred, so the grid stops
            // treating the old slot as a child right away.
            CombatBabylist[index].transform.parent = null;
            Destroy(CombatBabylist[index]);
        }
        CombatBabylist.Clear();
    }

    void ClearFriendBabyList() {
        for (int index = 0; index < FirendBabylist.Count; index++)
        {
            FirendBabylist[index].transform.parent = null;
            Destroy(FirendBabylist[index]);
        }
        FirendBabylist.Clear();
    }

    /// <summary>
    /// Returns how many hero slots the player's level opens, read from the cfg_xhb_open_lvl config;
    /// it returns 0 when that config is missing or is not a zhujueBabyOpenCfg.
    /// </summary>
    int TheBabyCanCombat() {
        zhujueBabyOpenCfg _zhongzu_cfg = configDB.Ins.getConfig(enum_config.cfg_xhb_open_lvl) as zhujueBabyOpenCfg;

        if (_zhongzu_cfg != null)
        {
            int open_sm_sloat_num = _zhongzu_cfg.get_lvl_baby_count(dotaClient.Ins.theMe.lvl);
            return open_sm_sloat_num;
        }
        return 0;
    }

    /// <summary>
    /// Counts the active entries in SMList of the given role.
    /// </summary>
    int FriendSnum(normalRoleBase _TempBaby)
    {
        int num = 0;
        for (int index = 0; index < _TempBaby.SMList.Count; index++)
        {
            if (_TempBaby.SMList[index].is_active)
            {
                num++;
            }

        }
        return num;
    }
}
