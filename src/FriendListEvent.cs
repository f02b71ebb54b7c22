/*
 * Drives one row of a friend list and the actions started from it. The owning list fills the row
 * through setters: world id, friend record, manager, name, level, quality, photo and stamina send
 * counts. Stamina buttons get a btFriendListEvent from SetButton carrying click id 2 or 3, and
 * CallFunc turns those ids into friendMgr requests. CallFriendInfo builds a detail panel under the
 * manager from the stored friend record and registers FriendInfoCallback, which can lead to
 * ButtonCallback deleting the friend. SetFriendInfo and SetUIFriendMag must be called before
 * CallFriendInfo, because it dereferences both.
 */
using UnityEngine;

public class FriendListEvent : MonoBehaviour 
{
	public GameObject FriendListBar;
	public GameObject FriendInfoPanel;
	
	public UILabel Name;
	public UILabel FightPower;
	public UILabel Level;
	public UISprite Icon;
	public UISprite IconBG;
	public UISprite IconFG;
	
	public GameObject GetStrength;
	public GameObject SendStrength;
	
	private int WorldUUID;
	private UIFriendMag FriendMag			= null;
	private friend FriendInfo = null;
	
	private int nMaxSendCount;
	private int nCurrentSendCount;
	
	private GameObject FriendPanel;
	
	private string PostName;
	
	/// <summary>
	/// Each label i gets the text for key "FriendListEvents" + (i + 1), so element 0 reads
	/// "FriendListEvents1" and element 2 reads "FriendListEvents3".
	/// </summary>
	public UILabel[] FriendListEvents;
	/// <summary>
	/// Set by InitLanguage so Start fills the labels only once.
	/// </summary>
	bool Init_L = false;
    void InitLanguage()
    {
        for (int i =0 ;i < FriendListEvents.Length ;i++)
        {
            FriendListEvents[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("FriendListEvents" + (i + 1).ToString());
        }
        Init_L = true;
    }   
	// Use this for initialization
	void Start () 
	{
        if (Init_L == false)
            InitLanguage();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	//呼出细节面板
	public void CallFriendInfo()
	{			
		// Each call creates a new panel and overwrites FriendPanel, so FriendInfoCallback can only
		// destroy the most recent one.
		FriendPanel = Instantiate(FriendInfoPanel) as GameObject;
		FriendPanel.transform.parent = FriendMag.transform;
		FriendPanel.transform.localPosition = new Vector3(0.0f,0.0f,-5742.876f);
		FriendPanel.transform.localScale = Vector3.one;
		FriendPanel.GetComponent<HeroInfo>().SetHeroType(FriendInfo.player.prop.hero_career);
		// The stored quality is passed one lower, e.g. quality 3 arrives as 2, next to the
		// separate quality level.
		FriendPanel.GetComponent<HeroInfo>().SetHeroName(FriendInfo.player.nickName,FriendInfo.player.prop.quality-1,FriendInfo.player.qualityLvl);
		FriendPanel.GetComponent<HeroInfo>().SetHeroLevel(FriendInfo.player.lvl);
		FriendPanel.GetComponent<HeroInfo>().SetHeroHP(FriendInfo.player.prop.life);
		FriendPanel.GetComponent<HeroInfo>().SetHeroATK(FriendInfo.player.prop.normalAttack);
		FriendPanel.GetComponent<HeroInfo>().SetHeroMagic(FriendInfo.player.prop.skillAttack);
		FriendPanel.GetComponent<HeroInfo>().SetHeroDEF(FriendInfo.player.prop.phyDefense);
		FriendPanel.GetComponent<HeroInfo>().SetHeroADF(FriendInfo.player.prop.magicDefense);
		FriendPanel.GetComponent<HeroInfo>().SetHeroSTR(FriendInfo.player.prop.fStrength);
		FriendPanel.GetComponent<HeroInfo>().SetHeroINT(FriendInfo.player.prop.fWit);
		FriendPanel.GetComponent<HeroInfo>().SetHeroAGL(FriendInfo.player.prop.fAgile);
		FriendPanel.GetComponent<HeroInfo>().SetHeroVIT(FriendInfo.player.prop.fStamina);
		FriendPanel.GetComponent<HeroInfo>().SetHeroATKSpeed(FriendInfo.player.prop.attackSpeed);
		FriendPanel.GetComponent<HeroInfo>().SetHeroMoveSpeed(FriendInfo.player.prop.moveSpeed);
		FriendPanel.GetComponent<HeroInfo>().SetHeroHPReflesh(FriendInfo.player.prop.lifeGet);
		FriendPanel.GetComponent<HeroInfo>().SetHeroVoidRate(FriendInfo.player.prop.dodgeProb);
		FriendPanel.GetComponent<HeroInfo>().SetHeroCriticalRate(FriendInfo.player.prop.critProb);
		FriendPanel.GetComponent<HeroInfo>().SetHeroCritical(FriendInfo.player.prop.critValue);
		FriendPanel.GetComponent<HeroInfo>().SetHeroDEFPenetration(FriendInfo.player.prop.phyDefense_strike);
		FriendPanel.GetComponent<HeroInfo>().SetHeroADFPenetration(FriendInfo.player.prop.magicDefense_strike);
		
		FriendPanel.GetComponent<HeroInfo>().SetButtonCallBack(FriendInfoCallback);
		FriendPanel.GetComponent<HeroInfo>().ShowDelButton();
		
		// Each slot checks both the list length and a null entry, so a two-skill list fills slots
		// 1 and 2 and leaves slots 3 and 4 as the prefab set them.
		if(FriendInfo.player.list_skill.Count > 0 && FriendInfo.player.list_skill[0] != null)
		{
			FriendPanel.GetComponent<HeroInfo>().SetSkill1(FriendInfo.player.list_skill[0]);
			FriendPanel.GetComponent<HeroInfo>().SetSkill1Quality(FriendInfo.player.list_skill[0].quality);
		}
		
		if(FriendInfo.player.list_skill.Count > 1 && FriendInfo.player.list_skill[1] != null)
		{
			FriendPanel.GetComponent<HeroInfo>().SetSkill2(FriendInfo.player.list_skill[1]);
			FriendPanel.GetComponent<HeroInfo>().SetSkill2Quality(FriendInfo.player.list_skill[1].quality);
		}
		
		if(FriendInfo.player.list_skill.Count > 2 && FriendInfo.player.list_skill[2] != null)
		{
			FriendPanel.GetComponent<HeroInfo>().SetSkill3(FriendInfo.player.list_skill[2]);
			FriendPanel.GetComponent<HeroInfo>().SetSkill3Quality(FriendInfo.player.list_skill[2].quality);
		}
		
		if(FriendInfo.player.list_skill.Count > 3 && FriendInfo.player.list_skill[3] != null)
		{
			FriendPanel.GetComponent<HeroInfo>().SetSkill4(FriendInfo.player.list_skill[3]);
			FriendPanel.GetComponent<HeroInfo>().SetSkill4Quality(FriendInfo.player.list_skill[3].quality);
		}
		
		// The panel is activated only after every field, the callback and the skills are set.
		FriendPanel.SetActive(true);		
	}
	
    /************************查看朋友装备信息**************************/
    public void CB_ShowFriendTeamInfo()
    {
        SoundMag.Ins.Play("EUI26", false, PlayType.PT_Effect);

        // A null result means the player data is not at hand yet. This object and the method name
        // CB_updataFriendinfo are then registered on friendMgr, and the view opens from that
        // method instead of here.
        friend friendInfo = friendMgr.Ins.ask_world_player_info(FriendInfo);
        if (friendInfo == null)
        {
            friendMgr.Ins.cb_updataplayerinfo = this.gameObject;
            friendMgr.Ins.CB_fun = "CB_updataFriendinfo";

        }
        else
        {
            // The stored FriendInfo is passed here, not the looked-up friendInfo.
            uiRoleWatchMag.inst.openRoleWatch(FriendInfo, true, true, true);

        }
    }


    // 查询朋友后刷新
    public void CB_updataFriendinfo()
    {
        // Clears the registration made in CB_ShowFriendTeamInfo before opening the same view the
        // direct path opens.
        friendMgr.Ins.cb_updataplayerinfo = null;
        friendMgr.Ins.CB_fun = string.Empty;

        uiRoleWatchMag.inst.openRoleWatch(FriendInfo, true, true, true);
    }
	/// <summary>
	/// Both branches play the sound and destroy the panel. Only the false branch then asks for
	/// confirmation, and the answer goes to ButtonCallback.
	/// </summary>
	public void FriendInfoCallback(bool IsClose)
	{
		if(IsClose)
		{
			SoundMag.Ins.Play("DUI9", false, PlayType.PT_Effect);
			Destroy(FriendPanel);
			
		}
		else
		{
			SoundMag.Ins.Play("DUI9", false, PlayType.PT_Effect);
			Destroy(FriendPanel);
			NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.server_err_4, ButtonCallback);
		}
	}
	
	public void ButtonCallback(bool bIsConfrim)
	{
		if(bIsConfrim)
		{
			// The server request and the local row removal both use the WorldUUID set by
			// SetWorldUUID. Nothing happens when the user declines.
			friendMgr.Ins.ask_deleteFirend(WorldUUID);
			FriendMag.DeleteFriendListItem(WorldUUID);
		}
	}
	
	/// <summary>
	/// Stores the daily limits that CallFunc compares after stamina is received.
	/// </summary>
	public void SetSendCount(int nMaxValue,int nCurrentValue)
	{
		nMaxSendCount = nMaxValue;
		nCurrentSendCount = nCurrentValue;
	}
	
	/// <summary>
	/// Ids match those given in SetButton: 2 receives stamina and 3 sends it. Any other id only
	/// logs and plays the sound.
	/// </summary>
	public void CallFunc(int nClickId)
	{
		Debug.Log("The Button Id:" + nClickId);		
		SoundMag.Ins.Play("DUI9", false, PlayType.PT_Effect);

		if(nClickId == 2)
		{
			this.GetStrength.SetActive(false);
			friendMgr.Ins.ask_receiveSta(WorldUUID);
			UIFriendMag.Ins.Check_Friend_Send_Power(true);
			// The send button is offered only while sends remain. For example, max 5 and current 3
			// leave 2, so SetButton(1) runs; max 5 and current 5 leave 0, so both buttons hide.
			if(nMaxSendCount - nCurrentSendCount > 0)
			{
				this.SetButton(1);
			}
			else
			{
				this.SetButton(-1);	
			}			
		}
		else if(nClickId == 3)
		{
			this.SendStrength.SetActive(false);
			// Goes through the UIFriendMag singleton rather than the FriendMag field given by
			// SetUIFriendMag.
			UIFriendMag.Ins.UpdateItems(WorldUUID);
			friendMgr.Ins.ask_sendSta(WorldUUID);
		}		
	}
	
	public void SetWorldUUID(int WorldId)
	{
		this.WorldUUID = WorldId;
	}
	
	/// <summary>
	/// nSend 0 shows the receive button and 1 shows the send button; any other value hides both.
	/// Each call with 0 or 1 adds a btFriendListEvent with the matching id and this row as its
	/// target.
	/// </summary>
	public void SetButton(int nSend)
	{
		if(nSend == 0)//可拿体力
		{
			this.GetStrength.SetActive(true);
			this.SendStrength.SetActive(false);
			btFriendListEvent Event = this.GetStrength.AddComponent<btFriendListEvent>();
			Event.nClickId = 2;
			Event.FriendListLogic = this;
		}
		else if(nSend == 1)//可送体力
		{
			this.SendStrength.SetActive(true);
			this.GetStrength.SetActive(false);
			btFriendListEvent Event = this.SendStrength.AddComponent<btFriendListEvent>();
			Event.nClickId = 3;
			Event.FriendListLogic = this;
		}
		else
		{
			this.GetStrength.SetActive(false);
			this.SendStrength.SetActive(false);
		}
	}
	
	/// <summary>
	/// nQuality is 1-based here: quality 1 uses element 0 of UI_QualityFrontColor. With quality 2,
	/// level 3 and name "X", the label becomes color[1] + "X+3"; with level 0 the "+n" suffix is
	/// left off.
	/// </summary>
	public void SetName(int nQuality,int nQualityLevel,string sName)
	{
		if(nQualityLevel > 0)
		{
			Name.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName + @"+" + nQualityLevel;
		}
		else
		{
			Name.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName;
		}
		
		// The plain name, without color or level, is kept for SendLeaveMsg.
		PostName = sName;
	}
	
	public void SetFightPower(int nPower)
	{
		FightPower.text = nPower.ToString();
	}
	
	public void SetLevel(int nLevel)
	{
		Level.text = @"Lv." + nLevel;
	}
	
	/// <summary>
	/// Element 0 of each table supplies the atlas name, and nQuality picks the sprite within it.
	/// Quality 2, for example, reads the sprite names at index 2.
	/// </summary>
	public void SetQuality(int nQuality)
	{
		string bg_atlasName = equipDefine.HeroQuality_Head_Bottom[0];
		string bg_spriteName = equipDefine.HeroQuality_Head_Bottom[nQuality];
		
		string edge_atlasName = equipDefine.HeroQuality_Head_BG_Edge[0];
		string edge_spriteName = equipDefine.HeroQuality_Head_BG_Edge[nQuality];
		
		IconBG.atlas = lgAtlasMag.inst.GetThisAtlas(bg_atlasName);
		IconBG.spriteName = bg_spriteName;
		
		IconFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge_atlasName);
		IconFG.spriteName = edge_spriteName;
	}
	
	public void SetPhoto(string icon_atlas,string icon_spriteName)
	{
		Icon.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		Icon.spriteName = icon_spriteName;
	}
	
	public void SetUIFriendMag(UIFriendMag Manager)
	{
		this.FriendMag = Manager;
	}
	
	public void SetFriendInfo(friend FrInfo)
	{
		FriendInfo = FrInfo;
	}
	
	public int GetWorldUUID()
	{
		return this.WorldUUID;
	}
	
	public void SendLeaveMsg()
	{
		SoundMag.Ins.Play("EUI25",false,PlayType.PT_Effect);
		// Uses the WorldUUID and PostName set earlier by SetWorldUUID and SetName.
		UIIndexPanelLogic.Ins.MyMailMag.OpenLeaveMsgUI(WorldUUID,PostName);
	}
}
