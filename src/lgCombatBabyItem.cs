/*
 * Drives one slot in the battle-companion picker, shown in one of three looks: locked, empty or
 * occupied. SetEmpty, SetLock and SetBaby each record the matching CombatType in _Combattype.
 * SetPosid and SetCallback need to run before SetLock and before any click, because SetLock reads
 * Pos_Id to look up the unlock level and BackPosid forwards Pos_Id to the stored target. A click
 * on an empty or occupied slot is passed on with SendMessage; a click on a locked slot shows a
 * notice with the level that opens it.
 */
using UnityEngine; 
using SimpleJson;

public class lgCombatBabyItem : MonoBehaviour {

    public GameObject LockGob;
    public GameObject EmptyGob;

    public GameObject LabelEmpty;

    public GameObject BabyHeadPrefeb;
    public GameObject BabyHeadFather;

    public UILabel FriendNum;
    public UIButtonMessage BT_Exchange1;

    public UILabel DengjiLimit;

    /// <summary>
    /// Set by SetLock and read again in BackPosid; it picks where the unlock level comes from:
    /// SMSys by position when true, or the player's own record at Pos_Id - 1 when false.
    /// </summary>
    private bool          IS_XHB   = false;

    public UILabel FreeLabel;


    /// <summary>
    /// Stays isNull until one of the state setters runs; BackPosid forwards clicks only in the
    /// isEmpty and isBaby states.
    /// </summary>
    public 	CombatType 	 		_Combattype   = CombatType.isNull;


    private  int     Pos_Id        = 0;
    private  GameObject Fun_Job    = null;
	private  string  Fun_String    = string.Empty;


    void Start () {
		// Wires the slot's button so that a click calls BackPosid on this same object.
		BT_Exchange1.functionName     = "BackPosid";
		BT_Exchange1.target           = gameObject;
		BT_Exchange1.trigger          = UIButtonMessage.Trigger.OnClick;
		
        FreeLabel.text = UIStringMag.inst.kongxian;
    }
	
	public void SetPosid (int _Posid) {
		Pos_Id = _Posid;
	}

    public void SetEmpty(bool showzhenrong) {
        _Combattype = CombatType.isEmpty;
        LockGob.SetActive(false);
        LabelEmpty.SetActive(true);
        if (showzhenrong)
        {
            LabelEmpty.GetComponent<TweenAlpha>().enabled = false;
        }
        else {
            LabelEmpty.GetComponent<TweenAlpha>().enabled = true;
        }
        EmptyGob.SetActive(true);
        BabyHeadFather.SetActive(false);
        FriendNum.gameObject.SetActive(false);

        DengjiLimit.gameObject.SetActive(false);
    }

    public void SetLock(bool Is_Xhb) {
        IS_XHB            = Is_Xhb;
        _Combattype       = CombatType.isLock;
        LockGob.SetActive(true);
        LabelEmpty.SetActive(false);
        EmptyGob.SetActive(true);
        BabyHeadFather.SetActive(false);
        FriendNum.gameObject.SetActive(false);

        DengjiLimit.gameObject.SetActive(true);

        LockGob.SetActive(false);

        // The same branch is repeated in BackPosid, so the level shown here matches the level in
        // the click notice.
        if (Is_Xhb)
        {
            int OpenLvl = SMSys.Ins.get_openLvl_by_pos(Pos_Id);
            DengjiLimit.text = OpenLvl.ToString() + UIStringMag.inst.OpenLvl;
        }
        else {
            int OpenLvl = dotaClient.Ins.theMe.get_babyOpen_Me_lvl(Pos_Id - 1);
            DengjiLimit.text = OpenLvl.ToString() + UIStringMag.inst.OpenLvl;
        }
    }
    public void SetBaby(normalRoleBase tempbaby, bool _ShowFriend) {
        _Combattype       = CombatType.isBaby;
        LockGob.SetActive(false);
        EmptyGob.SetActive(false);
        LabelEmpty.SetActive(false);
        BabyHeadFather.SetActive(true);
        // The friend count is shown only for hero-row slots; friend-row slots pass false and keep
        // the label hidden.
        if (_ShowFriend)
        {
            FriendNum.gameObject.SetActive(true);

            int FrindNum = FriendSnum(tempbaby);

                if (FrindNum != 0)
                {
                    // NGUI colour tags wrap the number, and "[-]" ends the colour. For example, 3
                    // active entries give the green prefix and "3", while 0 gives the light grey
                    // tag.
                    FriendNum.text = UIStringMag.inst.UI_GreenColor + FrindNum.ToString() + "[-] " + UIStringMag.inst.SM;
                }
                else
                {
                    FriendNum.text = "[f2f2f2]" + FrindNum.ToString() + "[-] " + UIStringMag.inst.SM;
                }
        }


        // A new head is parented under BabyHeadFather with zero local position and unit scale, so
        // it sits at the holder's origin at the holder's size.
        GameObject createbabyhead = Instantiate(BabyHeadPrefeb) as GameObject;
        createbabyhead.transform.parent        = BabyHeadFather.transform;
        createbabyhead.transform.localPosition = Vector3.zero;
        createbabyhead.transform.localScale    = Vector3.one;
        createbabyhead.transform.GetComponent<lgHeroCardMag>().InitTouxiang(tempbaby, false, false);
    }

    public void SetCallback(GameObject _Funjbo,  string _Funstring) {
        Fun_Job    = _Funjbo;
        Fun_String = _Funstring;
    }

    public void BackPosid()
	{
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        // Forwarding needs a target, a non-empty message name and a slot that is empty or
        // occupied. Every other click falls through to the unlock-level notice.
        if (Fun_Job != null && Fun_String != string.Empty && _Combattype != CombatType.isNull && _Combattype != CombatType.isLock) {
            Fun_Job.SendMessage(Fun_String, Pos_Id);
        }
        else if (IS_XHB)
        {
            int OpenLvl = SMSys.Ins.get_openLvl_by_pos(Pos_Id);
            string Stringf = string.Format(UIStringMag.inst.baby_open_me_lvl, OpenLvl);
            NoticeMsg.Ins.CallNoticeMsg1Prefab(Stringf,0);
        }
        else {
            //英雄战斗宝宝位置解锁
            int OpenLvl = dotaClient.Ins.theMe.get_babyOpen_Me_lvl(Pos_Id-1);
            string Stringf = string.Format(UIStringMag.inst.baby_open_me_lvl, OpenLvl);
            NoticeMsg.Ins.CallNoticeMsg1Prefab(Stringf,0);
        }
    }


    /// <summary>
    /// Counts the entries in SMList whose is_active is true; an empty list gives 0.
    /// </summary>
    int FriendSnum(normalRoleBase _TempBaby) {
        int num = 0;
        for (int index = 0; index < _TempBaby.SMList.Count; index++ )
        {
            if (_TempBaby.SMList[index].is_active)
            {
                num++;
            }
           
        }
        return num;
    }
}
