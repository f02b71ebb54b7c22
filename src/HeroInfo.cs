/*
 * Drives an NGUI hero detail panel that shows one role's stats, stars, descriptions, bond list and
 * up to four skill slots. Init wires the three tab buttons, the close, summon and delete buttons,
 * and the four skill buttons to methods on this component. SetRoleProp fills everything from a
 * role and then selects slot 1 through CallSkillFunc. SkillData1-4 and thisRole are written by
 * SetRoleProp and read by CallSkillFunc, and CurrentSkillInfo holds the one live skill description
 * instance. Button clicks reach the owner through CallFunc, so SetButtonCallBack must be called
 * before those buttons are used.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Attach to the panel root; the Inspector fields below must be assigned, since most methods use
/// them without null checks.
/// </summary>
public class HeroInfo : MonoBehaviour {
	public GameObject HeroInfoPanel ;
	public GameObject module3D ;
	
	public UISlicedSprite	Type;															//职业定位
	public UILabel 			Name;														//角色名字
	public UILabel CareerName;														//职业类型
	public UILabel Level;															//等级
	public UILabel Magic;															//魔法攻击
	public UILabel HP;																//生命值
	public UILabel ATK;																//物理攻击
	public UILabel DEF;																//物防
	public UILabel ADF;																//魔防
	public UILabel STR;																//力量
	public UILabel INT;																//智力
	public UILabel AGL;																//敏捷
	public UILabel VIT;																//体力
	public UILabel ATKSpeed;														//攻击速度
	public UILabel MoveSpeed;														//移动速度
	public UILabel HPReflesh;														//生命恢复
	public UILabel VoidRate;														//躲闪率
	public UILabel CriticalRate;													//暴击率
	public UILabel Critical;														//暴击值
	public UILabel DEFPenetration;													//破甲
	public UILabel ADFPenetration;													//魔穿
	public UILabel lockerNotice;													//技能等级解锁条件

	public UISprite Skill1;
	public UISprite Skill2;
	public UISprite Skill3;
	public UISprite Skill4;
	public UISprite SkillFG1;
	public UISprite SkillFG2;
	public UISprite SkillFG3;
	public UISprite SkillFG4;
	public UILabel BG_Describe;														//角色背景描述
	public UILabel Job_Describe;													//角色职业描述
	/// <summary>
	/// Vertical gap added between the bottom of the job text and the top of the background text in
	/// SetRoleProp.
	/// </summary>
	public float MidDistance;														//角色对焦描述Y轴距离
	public GameObject SkillButton1;
	public GameObject SkillButton2;
	public GameObject SkillButton3;
	public GameObject SkillButton4;
	public GameObject SkillChooseShow1;
	public GameObject SkillChooseShow2;
	public GameObject SkillChooseShow3;
	public GameObject SkillChooseShow4;
	public GameObject SkillDescPreb;
	public GameObject UISkillGrid;
	public GameObject CloseButton;													//关闭Panel按钮
	public GameObject DelButton;													//删除按钮
	public GameObject CloseDelButton;												//关闭删除按钮
	public GameObject SummonButton;													//召唤英雄按钮
	public HeroInfoModuleEvent dragModuleBox;										//3D模型拖动
	/// <summary>
	/// SetStar indexes this array up to the star count, so it needs at least as many entries as the
	/// highest star count shown.
	/// </summary>
	public GameObject[] Stars;														//星级显示
	/// <summary>
	/// Horizontal spacing between star icons in SetStar; when it is zero no star is shown at all.
	/// </summary>
	public int MidDistence = 0;														//星级显示的间距

	private UIAtlas skillIconAltas1;
	private UIAtlas skillIconAltas2;
	private UIAtlas skillIconAltas3;
	private UIAtlas skillIconAltas4;
	private UISprite skillLocker1;
	private UISprite skillLocker2;
	private UISprite skillLocker3;
	private UISprite skillLocker4;

	
	/// <summary>
	/// The single skill description instance under UISkillGrid; it is destroyed before a new one is
	/// created, so at most one exists.
	/// </summary>
	private GameObject CurrentSkillInfo;											//当前技能信息
	private CallHeroInfoPanel Callback;												//回调函数
	//顺便做个cachine
	private normalRoleBase thisRole;
	/// <summary>
	/// Skill shown in each slot, set by SetSkill1-4; CallSkillFunc treats a null entry as an empty
	/// slot and hides its icon.
	/// </summary>
	private skillData SkillData1 = null;
	private skillData SkillData2 = null;
	private skillData SkillData3 = null;
	private skillData SkillData4 = null;
	/// <summary>
	/// Set by ShowHeroInfoPanel so the first CallSkillFunc after opening skips the click sound;
	/// that call clears the flag again.
	/// </summary>
	private bool bIsInitSound = false;
	
	#region 2级目录
	public GameObject SkillButton;													//技能面板按钮
	public GameObject DescribeButton;												//描述面板按钮
	public GameObject friendButton;													//羁绊按钮
	
	

	public GameObject SkillPanel;													//基本面板
	public GameObject DescribePanel;												//描述面板
	public GameObject friendPanel;													//羁绊面板

	

	public GameObject RelationshipPrefeb;											//羁绊条目预制
	public GameObject HeadPicPrefeb;												//羁绊头像预制
	public UIGrid BabysFather;														//羁绊存放父对象

	/// <summary>
	/// Bond rows built by CreateFriends; ClearRelationList destroys them before each rebuild.
	/// </summary>
	private List<GameObject> RelationshipList = new List<GameObject>();				//羁绊列表


	#endregion

	/// <summary>
	/// Which of the three sub-panels is showing; the tab handlers compare against it so clicking
	/// the current tab does not replay its tween.
	/// </summary>
	ButtonType Btype;


	/// <summary>
	/// Label at index i gets the text for key "HeroInfo" + (i+1), so index 0 reads "HeroInfo1".
	/// </summary>
	public UILabel[]HeroInfos;//英雄信息label集合--多国语言

	/// <summary>
	/// Set once InitLanguage has run, so Start does not fill the labels twice.
	/// </summary>
	private bool Init_L = false;
	private void InitLanguage()
	{
		for(int i = 0; i < HeroInfos.Length; i++)
		{
			HeroInfos[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("HeroInfo"+(i+1).ToString());
		}
		Init_L = true;
	}

	void Awake() {

	}

	// Use this for initialization
	void Start () 
	{
		// Init runs first so the buttons are wired before any label text is set.
		Init ();
		if(!Init_L)
		{
			InitLanguage();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	#region 2布按钮实现
	/// <summary>
	/// Tab handler reached by the UIButtonMessage that Init adds, which calls it by name. The sound
	/// plays on every click, but the switch only happens when another tab is active: this tab's
	/// label gets the highlight prefix, the other two lose it, the other panels are hidden and this
	/// panel's tween is replayed.
	/// </summary>
	void OpenSkillPanel()
	{
		SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
		if(Btype != ButtonType.skill)
		{

			SkillButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = "[ffc84b]" +  UIStringMag.inst.JN;
			DescribeButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.JS;
			friendButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.SM;

			Btype = ButtonType.skill;

			DescribePanel.SetActive (false);
			friendPanel.SetActive (false);
			SkillPanel.SetActive (true);

			// The tween is played forward, any finish handler left from earlier use is cleared,
			// and then it is reset.
			SkillPanel.GetComponent<UITweener>().Play(true);
			SkillPanel.GetComponent<UITweener>().onFinished = null;
			SkillPanel.GetComponent<UITweener>().Reset();

		}
	}

	/// <summary>
	/// Same steps as OpenSkillPanel, for the description tab.
	/// </summary>
	void OpenDescripPanel()
	{
		SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
		if (Btype != ButtonType.describe) {

			DescribeButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = "[ffc84b]" +  UIStringMag.inst.JS;
			SkillButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.JN;
			friendButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.SM;

			Btype = ButtonType.describe;
			
			SkillPanel.SetActive (false);
			friendPanel.SetActive (false);
			DescribePanel.SetActive (true);
			
			DescribePanel.GetComponent<UITweener>().Play(true);
			DescribePanel.GetComponent<UITweener>().onFinished = null;
			DescribePanel.GetComponent<UITweener>().Reset();
		}
	}
	/// <summary>
	/// Same steps as OpenSkillPanel, for the bond tab.
	/// </summary>
	void OpenFriendPanel()
	{
		SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
		if (Btype != ButtonType.friend) {
			
			friendButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = "[ffc84b]" + UIStringMag.inst.SM;
			SkillButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.JN;
			DescribeButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.JS;
			
			Btype = ButtonType.friend;
			
			DescribePanel.SetActive (false);
			SkillPanel.SetActive (false);
			friendPanel.SetActive (true);
			
			friendPanel.GetComponent<UITweener>().Play(true);
			friendPanel.GetComponent<UITweener>().onFinished = null;
			friendPanel.GetComponent<UITweener>().Reset();
		}
	}
	#endregion


	/// <summary>
	/// Each tab button gets a UIButtonMessage that calls a method on this object by its string
	/// name, so renaming OpenFriendPanel, OpenSkillPanel or OpenDescripPanel breaks the tabs
	/// silently.
	/// </summary>
	void Init()
	{
		//2级目录的3个按钮
		if(friendButton!=null)
		{
			friendButton.AddComponent<UIButtonMessage> ().trigger = UIButtonMessage.Trigger.OnClick;
			friendButton.GetComponent<UIButtonMessage> ().functionName = "OpenFriendPanel";
			friendButton.GetComponent<UIButtonMessage> ().target = gameObject;
		}
		if(SkillButton!=null)
		{
			SkillButton.AddComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			SkillButton.GetComponent<UIButtonMessage>().functionName="OpenSkillPanel";
			SkillButton.GetComponent<UIButtonMessage>().target=gameObject;

		}
		if(DescribeButton!=null)
		{
			DescribeButton.AddComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
			DescribeButton.GetComponent<UIButtonMessage>().functionName="OpenDescripPanel";
			DescribeButton.GetComponent<UIButtonMessage>().target=gameObject;
		}


		if (CloseButton != null)
		{
			// The close, summon, delete and close-delete buttons get btHeroInfo with ids 1 to 4;
			// CallFunc turns these ids into the callback argument.
			btHeroInfo CloseButtonEvent = CloseButton.AddComponent<btHeroInfo>();
			CloseButtonEvent.nClickId = 1;	
			CloseButtonEvent.HeroInfoLogic = this;
		}


		if (SummonButton != null)
		{
			btHeroInfo SummonButtonEvent = SummonButton.AddComponent<btHeroInfo>();
			SummonButtonEvent.nClickId = 2;	
			SummonButtonEvent.HeroInfoLogic = this;
		}

		if (DelButton != null)
		{
			btHeroInfo SummonButtonEvent = DelButton.AddComponent<btHeroInfo>();
			SummonButtonEvent.nClickId = 3;	
			SummonButtonEvent.HeroInfoLogic = this;
		}
		
		if (CloseDelButton != null)
		{
			btHeroInfo SummonButtonEvent = CloseDelButton.AddComponent<btHeroInfo>();
			SummonButtonEvent.nClickId = 4;	
			SummonButtonEvent.HeroInfoLogic = this;
		}

		// The GetComponent check stops a repeated Init from adding a second handler. Ids 1 to 4
		// match the slot numbers CallSkillFunc accepts.
		if(SkillButton1.GetComponent<btHeroSkillEvent>() == null)
		{
			btHeroSkillEvent SkillButtonEvent = SkillButton1.AddComponent<btHeroSkillEvent>();
			SkillButtonEvent.nClickId = 1;	
			SkillButtonEvent.HeroInfoLogic  = this;
			// The Locker child is optional; the sprite field stays null when it is missing.
			Transform tfLocker1 = SkillButton1.transform.FindChild("Locker");
			if(tfLocker1)
			{
				skillLocker1 = tfLocker1.GetComponent<UISprite>();
			}
		}

		if(SkillButton2.GetComponent<btHeroSkillEvent>() == null)
		{
			btHeroSkillEvent SkillButtonEvent = SkillButton2.AddComponent<btHeroSkillEvent>();
			SkillButtonEvent.nClickId = 2;	
			SkillButtonEvent.HeroInfoLogic  = this;
			Transform tfLocker2 = SkillButton2.transform.FindChild("Locker");
			if(tfLocker2)
			{
				skillLocker2 = tfLocker2.GetComponent<UISprite>();
			}
		}

		if(SkillButton3.GetComponent<btHeroSkillEvent>() == null)
		{
			btHeroSkillEvent SkillButtonEvent = SkillButton3.AddComponent<btHeroSkillEvent>();
			SkillButtonEvent.nClickId = 3;	
			SkillButtonEvent.HeroInfoLogic  = this;
			Transform tfLocker3 = SkillButton3.transform.FindChild("Locker");
			if(tfLocker3)
			{
				skillLocker3 = tfLocker3.GetComponent<UISprite>();
			}
		}

		if(SkillButton4.GetComponent<btHeroSkillEvent>() == null)
		{
			btHeroSkillEvent SkillButtonEvent = SkillButton4.AddComponent<btHeroSkillEvent>();
			SkillButtonEvent.nClickId = 4;	
			SkillButtonEvent.HeroInfoLogic  = this;
			Transform tfLocker4 = SkillButton4.transform.FindChild("Locker");
			if(tfLocker4)
			{
				skillLocker4 = tfLocker4.GetComponent<UISprite>();
			}
		}

		// Selects slot 1; before any SetRoleProp call SkillData1 is still null, so this only hides
		// the slot 1 icon.
		CallSkillFunc(1);
	}
	
	/// <summary>
	/// Forwards the drag delegate to the 3D model drag box.
	/// </summary>
	public void setDragEvent(HeroInfoModuleEvent.eventDrag dragEvent){
		dragModuleBox.drag = dragEvent;
	}
	
	/// <summary>
	/// Swaps the summon button for the delete and close-delete pair; each button is null-checked,
	/// so any of them may be left unassigned.
	/// </summary>
	public void ShowDelButton()
	{
		if (SummonButton != null)
		{
			SummonButton.SetActive(false);
		}

		if (DelButton != null)
		{
			DelButton.SetActive(true);
		}
		if (CloseDelButton != null)
		{
			CloseDelButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// Reverse of ShowDelButton: the summon button is shown and the delete pair is hidden.
	/// </summary>
	public void HideDelButton()
	{
		if (SummonButton != null)
		{
			SummonButton.SetActive(true);
		}
		
		if (DelButton != null)
		{
			DelButton.SetActive(false);
		}
		if (CloseDelButton != null)
		{
			CloseDelButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Also arms bIsInitSound so the automatic slot selection that follows plays no click sound.
	/// </summary>
	public void ShowHeroInfoPanel()
	{
		HeroInfoPanel.SetActive(true);
		bIsInitSound = true;
	}

	public void SetButtonCallBack(CallHeroInfoPanel CallbackInfo)							//设置回调函数
	{
		Callback = CallbackInfo;
	}
	
	/// <summary>
	/// The click sound plays only while the client state is "mainScene". Ids 1, 2 and 4 call the
	/// callback with true and id 3 calls it with false; any other id does nothing.
	/// </summary>
	public void CallFunc(int nClickId)														//回调函数
	{
		if (dotaClient.Ins.mainState.GetCurState().stateName == "mainScene") {
			SoundMag.Ins.Play ("CUI2", false, PlayType.PT_Effect);
		}
		if (nClickId == 1)
		{
			Callback(true);
		}
		if (nClickId == 2)
		{
			Callback(true);
		}
		if (nClickId == 3)
		{
			Callback(false);
		}
		if (nClickId == 4)
		{
			Callback(true);
		}
	}
	
	/// <summary>
	/// Rebuilds the whole panel for one role. The order is: reset to the description tab, rebuild
	/// bonds, drop the old skill description, fill stats and stars, lay out the texts, fill the
	/// four skill slots, then select slot 1. thisRole must be stored before that last step because
	/// CallSkillFunc reads it.
	/// </summary>
	public void SetRoleProp(normalRoleBase Role)
	{
		// Plays the role's own music track when the panel is filled.
		lgMusicPlayMag.inst.PlayThisBabyMusic(Role.prop.s_hujiao);
		Btype = ButtonType.describe;
		
		SkillPanel.SetActive (false);
		friendPanel.SetActive (false);
		DescribePanel.SetActive (true);
		
		DescribePanel.GetComponent<UITweener>().Play(true);
		DescribePanel.GetComponent<UITweener>().onFinished = null;
		DescribePanel.GetComponent<UITweener>().Reset();
		
		DescribeButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = "[ffc84b]" +  UIStringMag.inst.JS;
		SkillButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.JN;
		friendButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = UIStringMag.inst.SM;
		
		CreateFriends (Role);
		
		// The old description is removed here so that no skill text from the previous role stays
		// visible when the new role has no skills.
		if (CurrentSkillInfo != null)
		{
			CurrentSkillInfo.transform.parent = null;
			CurrentSkillInfo.SetActive(false);
			Destroy(CurrentSkillInfo);
		}

		SetHeroType(Role.prop.hero_career);										//设定职业定位
		SetHeroCareerName (Role.prop.race);										//设定职业名字
		// prop.quality is shifted down by one to index UI_QualityFrontColor, so quality 3 uses
		// entry 2.
		SetHeroName (Role.nickName, Role.prop.quality-1, Role.qualityLvl);		//设定角色名字
		SetHeroLevel (Role.lvl);												//设定角色等级
		SetHeroHP (Role.prop.life);												//设定生命值
		SetHeroATK (Role.prop.normalAttack);									//设定物理攻击
		SetHeroMagic (Role.prop.skillAttack);									//设定魔法攻击
		SetHeroDEF (Role.prop.phyDefense);										//设定物防
		SetHeroADF (Role.prop.magicDefense);									//设定魔防
		SetHeroSTR (Role.prop.fStrength);										//设定力量
		SetHeroINT (Role.prop.fWit);											//设定智力
		SetHeroAGL (Role.prop.fAgile);											//设定敏捷
		SetHeroVIT (Role.prop.fStamina);										//设定体力
		SetHeroATKSpeed (Role.prop.attackSpeed);								//设定攻击速度
		SetHeroMoveSpeed (Role.prop.moveSpeed);									//设定移动速度
		SetHeroHPReflesh (Role.prop.lifeGet);									//设定生命回复
		SetHeroVoidRate (Role.prop.dodgeProb);									//设定躲闪率
		SetHeroCriticalRate (Role.prop.critProb);								//设定暴击率
		SetHeroCritical (Role.prop.critValue);									//设定暴击值
		SetHeroDEFPenetration (Role.prop.phyDefense_strike);					//设定破甲
		SetHeroADFPenetration (Role.prop.magicDefense_strike);					//设定魔穿
		SetStar (Role.star);													//设定星级

		// Must be set before CallSkillFunc below, which passes it to get_unlock_condition.
		thisRole = Role;
		
		Job_Describe.text = Role.prop.describe;
		// Height of the job text after layout, in parent units, measured after the text is
		// assigned. For example relativeSize.y 3 with localScale.y 20 gives 60, so the background
		// text is placed 60 + MidDistance below the job text.
		float jobPanelLen = Job_Describe.relativeSize.y*Job_Describe.transform.localScale.y;
		BG_Describe.text = Role.prop.BGdescribe;
		
		// Only Y changes; X and Z keep their layout values.
		BG_Describe.transform.localPosition = 
			new Vector3(BG_Describe.transform.localPosition.x, Job_Describe.transform.localPosition.y - MidDistance - jobPanelLen, BG_Describe.transform.localPosition.z);
		
		
		// Counts the slots that hold skill data, whether unlocked or locked, since both branches
		// increment it.
		int nOpenCount = 0;
		// Each slot has three cases. An unlocked skill gets its normal icon. A locked skill gets
		// the same setup and stays clickable, but its icon is grayed. A missing or null entry
		// hides the button and disables its collider.
		if(Role.list_skill.Count > 0 && Role.list_skill[0] != null && Role.list_skill[0].isOpen)
		{
			SetSkill1Quality(Role.list_skill[0].quality );							//设定技能1品质
			SetSkill1 (Role.list_skill[0]);											//设定技能1

			SkillButton1.GetComponent<BoxCollider>().enabled = true;
			SkillButton1.gameObject.SetActive(true);

			++nOpenCount;
		}
		else if(Role.list_skill.Count > 0 && Role.list_skill[0] != null && !Role.list_skill[0].isOpen)
		{
			SetSkill1Quality(Role.list_skill[0].quality );							//设定技能1品质
			SetSkill1 (Role.list_skill[0]);											//设定技能1
			
			SkillButton1.GetComponent<BoxCollider>().enabled = true;
			SkillButton1.gameObject.SetActive(true);

			++nOpenCount;
			// Graying must come after SetSkill1, because SetSkill1 assigns the normal atlas again.
			Skill1.atlas = lgAtlasMag.transGrayAtlas(Skill1.atlas);
		}
		else
		{
			// Slots with no skill data are hidden; slot 1's data is cleared too, since
			// CallSkillFunc(1) below would otherwise show the previously shown hero's skill.
			SkillButton1.gameObject.SetActive(false);
			SkillButton1.GetComponent<BoxCollider>().enabled = false;
			SkillData1 = null;
		}
		
		if(Role.list_skill.Count > 1 && Role.list_skill[1] != null && Role.list_skill[1].isOpen)
		{
			SetSkill2Quality(Role.list_skill[1].quality );							//设定技能2品质
			SetSkill2 (Role.list_skill[1]);											//设定技能2
			
			
			SkillButton2.GetComponent<BoxCollider>().enabled = true;
			SkillButton2.gameObject.SetActive(true);

			++nOpenCount;
		}
		else if(Role.list_skill.Count > 1 && Role.list_skill[1] != null && !Role.list_skill[1].isOpen)
		{
			SetSkill2Quality(Role.list_skill[1].quality );							//设定技能2品质
			SetSkill2 (Role.list_skill[1]);											//设定技能2
			
			
			SkillButton2.GetComponent<BoxCollider>().enabled = true;
			SkillButton2.gameObject.SetActive(true);

			++nOpenCount;
			Skill2.atlas = lgAtlasMag.transGrayAtlas(Skill2.atlas);
		}
		else
		{
			SkillButton2.gameObject.SetActive(false);	
			SkillButton2.GetComponent<BoxCollider>().enabled = false;
		}
		
		if(Role.list_skill.Count > 2 && Role.list_skill[2] != null && Role.list_skill[2].isOpen)
		{
			SetSkill3Quality(Role.list_skill[2].quality );							//设定技能3品质
			SetSkill3 (Role.list_skill[2]);											//设定技能3
		
			
			SkillButton3.GetComponent<BoxCollider>().enabled = true;
			SkillButton3.gameObject.SetActive(true);

			++nOpenCount;
		}
		else if(Role.list_skill.Count > 2 && Role.list_skill[2] != null && !Role.list_skill[2].isOpen)
		{
			SetSkill3Quality(Role.list_skill[2].quality );							//设定技能3品质
			SetSkill3 (Role.list_skill[2]);											//设定技能3
			
			
			SkillButton3.GetComponent<BoxCollider>().enabled = true;
			SkillButton3.gameObject.SetActive(true);

			++nOpenCount;
			Skill3.atlas = lgAtlasMag.transGrayAtlas(Skill3.atlas);
		}
		else
		{
			SkillButton3.gameObject.SetActive(false);
			SkillButton3.GetComponent<BoxCollider>().enabled = false;
		}
		
		if(Role.list_skill.Count > 3 && Role.list_skill[3] != null  && Role.list_skill[3].isOpen)
		{
			SetSkill4Quality(Role.list_skill[3].quality );							//设定技能4品质
			SetSkill4 (Role.list_skill[3]);											//设定技能4
			
			SkillButton4.GetComponent<BoxCollider>().enabled = true;
			SkillButton4.gameObject.SetActive(true);

			++nOpenCount;
		}
		else if(Role.list_skill.Count > 3 && Role.list_skill[3] != null  && !Role.list_skill[3].isOpen)
		{
			SetSkill4Quality(Role.list_skill[3].quality );							//设定技能4品质
			SetSkill4 (Role.list_skill[3]);											//设定技能4
			
			SkillButton4.GetComponent<BoxCollider>().enabled = true;
			SkillButton4.gameObject.SetActive(true);

			++nOpenCount;
			Skill4.atlas = lgAtlasMag.transGrayAtlas(Skill4.atlas);
		}
		else
		{
			SkillButton4.gameObject.SetActive(false);
			SkillButton4.GetComponent<BoxCollider>().enabled = false;
		}

		// Hidden by default; CallSkillFunc shows it again when the selected skill has a quality or
		// level condition.
		if(lockerNotice!=null)
		{
			lockerNotice.gameObject.SetActive(false);
		}

		// Slot 1 is chosen even when only later slots hold data; in that case CallSkillFunc finds
		// SkillData1 null and only hides the slot 1 icon.
		if(nOpenCount>0)
		{
			CallSkillFunc(1);													//出发技能回掉函数并默认第一个技能
		}
		else
		{
			// With no skill data in any slot, every selection highlight is hidden.
			SkillChooseShow1.SetActive(false);
			SkillChooseShow2.SetActive(false);
			SkillChooseShow3.SetActive(false);
			SkillChooseShow4.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Selects slot nClickId. If that slot has data, the old description is destroyed, a new one is
	/// created from SkillDescPreb under UISkillGrid and filled with the skill's name and level, and
	/// only this slot's highlight is shown. The unlock notice is then updated. A slot without data
	/// only gets its icon hidden, and ids outside 1 to 4 do nothing beyond the sound logic.
	/// </summary>
	public void CallSkillFunc(int nClickId)													//回调函数
	{
		// Click sound only in "mainScene", and not for the first call after ShowHeroInfoPanel.
		if (!bIsInitSound) {
			if(dotaClient.Ins.mainState.GetCurState().stateName == "mainScene") {
				SoundMag.Ins.Play ("CUI2", false, PlayType.PT_Effect);
			}
		} else {
			bIsInitSound = false;
		}
			
		// Stays null unless the chosen slot had data, which skips the unlock-notice step.
		skillData ceachSkill = null;

		if (nClickId == 1) {
			if (SkillData1 != null) {
				Skill1.gameObject.SetActive (true);
				// The old instance is detached before Destroy because Unity only destroys it at
				// the end of the frame, and until then it would still sit under the grid.
				if (CurrentSkillInfo != null) {
					CurrentSkillInfo.transform.parent = null;
					CurrentSkillInfo.SetActive (false);
					Destroy (CurrentSkillInfo);
				}
				CurrentSkillInfo = Instantiate (SkillDescPreb) as GameObject;
				CurrentSkillInfo.transform.parent = UISkillGrid.transform;
				CurrentSkillInfo.transform.localPosition = new Vector3 (0, 0, 0);
				// Setting parent keeps the world transform, so local position and scale are reset
				// to place the instance at the grid origin at unit scale.
				CurrentSkillInfo.transform.localScale = new Vector3 (1, 1, 1);
				CurrentSkillInfo.GetComponent<UISkillInfoMag> ().SetSkillName (SkillData1);
				CurrentSkillInfo.GetComponent<UISkillInfoMag> ().SetSkillLevel (SkillData1.lvl);
				CurrentSkillInfo.SetActive (true);

				SkillChooseShow1.SetActive (true);
				SkillChooseShow2.SetActive (false);
				SkillChooseShow3.SetActive (false);
				SkillChooseShow4.SetActive (false);

				ceachSkill = SkillData1;
			} else {
				Skill1.gameObject.SetActive (false);
			}
		}
		if (nClickId == 2) {
			if (SkillData2 != null) {
				Skill2.gameObject.SetActive (true);
				if (CurrentSkillInfo != null) {
					CurrentSkillInfo.transform.parent = null;
					CurrentSkillInfo.SetActive (false);
					Destroy (CurrentSkillInfo);
				}
				CurrentSkillInfo = Instantiate (SkillDescPreb) as GameObject;
				CurrentSkillInfo.transform.parent = UISkillGrid.transform;
				CurrentSkillInfo.transform.localPosition = new Vector3 (0, 0, 0);
				CurrentSkillInfo.transform.localScale = new Vector3 (1, 1, 1);
				CurrentSkillInfo.GetComponent<UISkillInfoMag> ().SetSkillName (SkillData2);
				CurrentSkillInfo.GetComponent<UISkillInfoMag> ().SetSkillLevel (SkillData2.lvl);
				CurrentSkillInfo.SetActive (true);

				SkillChooseShow1.SetActive (false);
				SkillChooseShow2.SetActive (true);
				SkillChooseShow3.SetActive (false);
				SkillChooseShow4.SetActive (false);

				ceachSkill = SkillData2;
			} else {
				Skill2.gameObject.SetActive (false);
			}
		}
		if (nClickId == 3) {
			if (SkillData3 != null) {
				Skill3.gameObject.SetActive (true);
				if (CurrentSkillInfo != null) {
					CurrentSkillInfo.transform.parent = null;
					CurrentSkillInfo.SetActive (false);
					Destroy (CurrentSkillInfo);
				}
				CurrentSkillInfo = Instantiate (SkillDescPreb) as GameObject;
				CurrentSkillInfo.transform.parent = UISkillGrid.transform;
				CurrentSkillInfo.transform.localPosition = new Vector3 (0, 0, 0);
				CurrentSkillInfo.transform.localScale = new Vector3 (1, 1, 1);
				CurrentSkillInfo.GetComponent<UISkillInfoMag> ().SetSkillName (SkillData3);
				CurrentSkillInfo.GetComponent<UISkillInfoMag> ().SetSkillLevel (SkillData3.lvl);
				CurrentSkillInfo.SetActive (true);

				SkillChooseShow1.SetActive (false);
				SkillChooseShow2.SetActive (false);
				SkillChooseShow3.SetActive (true);
				SkillChooseShow4.SetActive (false);

				ceachSkill = SkillData3;
			} else {
				Skill3.gameObject.SetActive (false);
			}
		}
		if (nClickId == 4) {
			if (SkillData4 != null) {
				Skill4.gameObject.SetActive (true);
				if (CurrentSkillInfo != null) {
					CurrentSkillInfo.transform.parent = null;
					CurrentSkillInfo.SetActive (false);
					Destroy (CurrentSkillInfo);
				}
				CurrentSkillInfo = Instantiate (SkillDescPreb) as GameObject;
				CurrentSkillInfo.transform.parent = UISkillGrid.transform;
				CurrentSkillInfo.transform.localPosition = new Vector3 (0, 0, 0);
				CurrentSkillInfo.transform.localScale = new Vector3 (1, 1, 1);
				CurrentSkillInfo.GetComponent<UISkillInfoMag> ().SetSkillName (SkillData4);
				CurrentSkillInfo.GetComponent<UISkillInfoMag> ().SetSkillLevel (SkillData4.lvl);
				CurrentSkillInfo.SetActive (true);

				SkillChooseShow1.SetActive (false);
				SkillChooseShow2.SetActive (false);
				SkillChooseShow3.SetActive (false);
				SkillChooseShow4.SetActive (true);

				ceachSkill = SkillData4;
			} else {
				Skill4.gameObject.SetActive (false);
			}
		}

		// The condition comes from the selected skill checked against thisRole. The notice is
		// hidden for lct_none and shown with the condition message for the quality and level
		// types.
		if(null!=ceachSkill)
		{
			//解锁条件
			lockCondition lc  = ceachSkill.get_unlock_condition(thisRole);
			if(lc!=null&&null!=lockerNotice)
			{	
				if(lc.type == lockConditionType.lct_none)
				{
					lockerNotice.text = "";
					lockerNotice.gameObject.SetActive(false);
				}
				else if(lc.type == lockConditionType.lct_quality)
				{
					lockerNotice.gameObject.SetActive(true);
					lockerNotice.text = lc.msg;
				}
				else if(lc.type == lockConditionType.lct_lvl)
				{
					lockerNotice.gameObject.SetActive(true);
					lockerNotice.text = lc.msg;
				}
				
				lockerNotice.text = lc.msg;
			}
		}

	}
	
	/// <summary>
	/// HeroType indexes hero_type_spirite directly, so it must lie within that table.
	/// </summary>
	public void SetHeroType(int HeroType)													//设置职业定位
	{
		string Sprite_str = equipDefine.hero_type_spirite[HeroType];
		Type.spriteName = Sprite_str;														//设定定位显示是什么sprite
	}
	
	public void SetHeroCareerName(int HeroType)												//设定职业名字
	{
		// The race value indexes the description table directly and must be in range.
		CareerName.text = UIStringMag.inst.UI_RoleRace_to_des[HeroType];
	}
	
	public void SetHeroName(string sName, int nQuality, int nQualityLevel)				//设定Name
	{
		if(Name)
		{
			// The quality colour prefix is placed before the plain name.
			Name.text = UIStringMag.inst.UI_QualityFrontColor[nQuality] + sName;
		}
	}
	
	public void SetHeroLevel(int nLevel)													//设定等级
	{
		if(Level)
		{
			Level.text = "Lv." + nLevel.ToString();
		}
	}
	
	public void SetHeroHP(float fHP)														//设定生命值
	{
		if(HP)
		{
			// "f0" rounds to a whole number, so 1234.6 is shown as "1235".
			HP.text = fHP.ToString("f0");													//string 格式化
		}
	}

	public void SetHeroATK(float fATK)														//设定物攻
	{
		if(ATK)
		{
			ATK.text = fATK.ToString("f0");													//string 格式化 
		}
	}
	
	public void SetHeroMagic(float fMagic)													//设定魔攻
	{
		if(Magic)
		{
			Magic.text = fMagic.ToString("f0");												//string 格式化 
		}
	}
	
	public void SetHeroDEF(float fDEF)														//设定物防
	{
		if(DEF)
		{
			DEF.text = fDEF.ToString("f0");													//string 格式化 
		}
	}
	
	public void SetHeroADF(float fADF)														//设定魔防
	{
		if(ADF)
		{
			ADF.text = fADF.ToString("f0");													//string 格式化 
		}
	}
	
	public void SetHeroSTR(float fSTR)														//设定力量
	{
		if(STR)																				
		{
			STR.text = fSTR.ToString("f0");													//string 格式化 
		}
	}

	public void SetHeroINT(float fINT)														//设定智力
	{
		if(INT)
		{
			INT.text = fINT.ToString("f0");													//string 格式化 
		}
	}

	public void SetHeroAGL(float fAGL)														//设定敏捷
	{
		if(AGL)
		{
			AGL.text = fAGL.ToString("f0");													//string 格式化 
		}
	}

	public void SetHeroVIT(float fVIT)														//设定体力
	{
		if(VIT)
		{
			VIT.text = fVIT.ToString("f0");													//string 格式化 
		}
	}

	public void SetHeroATKSpeed(float fATKSPeed)											//设定攻击速度
	{
		if(ATKSpeed)
		{
			ATKSpeed.text = fATKSPeed.ToString("f0");										//string 格式化 
		}
	}

	public void SetHeroMoveSpeed(float fMoveSpeed)											//设定移动速度
	{
		if(MoveSpeed)
		{
			MoveSpeed.text = fMoveSpeed.ToString("f0");										//string 格式化 
		}
	}

	public void SetHeroHPReflesh(float fHPReflesh)											//设定生命恢复
	{
		if(HPReflesh)
		{
			// Shown per second, so 12.4 is shown as "12/s".
			HPReflesh.text = fHPReflesh.ToString("f0") + "/s";											//string 格式化 
		}
	}

	public void SetHeroVoidRate(float fVoidRate)											//设定躲闪率
	{
		if(VoidRate)
		{
			// The rate is stored as a fraction and shown as a percentage number, so 0.25 is shown
			// as "25".
			VoidRate.text = (fVoidRate*100).ToString("F0");										//string 格式化 
		}
	}

	public void SetHeroCriticalRate(float fCriticalRate)									//设定暴击率
	{
		if(CriticalRate)
		{
			// Same fraction-to-percent conversion as the dodge rate.
			CriticalRate.text = (fCriticalRate*100).ToString("F0");										//string 格式化 
		}
	}

	public void SetHeroCritical(float fCritical)											//设定暴击值
	{
		if(Critical)
		{
			Critical.text = fCritical.ToString("f0");										//string 格式化 
		}
	}

	public void SetHeroDEFPenetration(float fDEFPenetration)								//设定破甲
	{			
		if(DEFPenetration)
		{
			DEFPenetration.text = fDEFPenetration.ToString("F0");							//string 格式化 
		}
	}

	public void SetHeroADFPenetration(float fADFPenetration)								//设定魔穿
	{
		if(ADFPenetration)
		{
			ADFPenetration.text = fADFPenetration.ToString("F0");							//string 格式化 
		}
	}
	
	/// <summary>
	/// Entry 0 of SkillQuality_Head_Edge is used as the atlas name and entry nQuality as the frame
	/// sprite inside that atlas. SetSkill2Quality to SetSkill4Quality do the same for their slots.
	/// </summary>
	public void SetSkill1Quality(int nQuality)
	{
		string strSprite = equipDefine.SkillQuality_Head_Edge[0];
		string strQuality = equipDefine.SkillQuality_Head_Edge[nQuality];

		SkillFG1.atlas = lgAtlasMag.inst.GetThisAtlas(strSprite);
		SkillFG1.spriteName = strQuality;
	}
	public void SetSkill2Quality(int nQuality)
	{
		string strSprite = equipDefine.SkillQuality_Head_Edge[0];
		string strQuality = equipDefine.SkillQuality_Head_Edge[nQuality];
		
		SkillFG2.atlas = lgAtlasMag.inst.GetThisAtlas(strSprite);
		SkillFG2.spriteName = strQuality;
	}
	public void SetSkill3Quality(int nQuality)
	{
		string strSprite = equipDefine.SkillQuality_Head_Edge[0];
		string strQuality = equipDefine.SkillQuality_Head_Edge[nQuality];
		
		SkillFG3.atlas = lgAtlasMag.inst.GetThisAtlas(strSprite);
		SkillFG3.spriteName = strQuality;
	}
	public void SetSkill4Quality(int nQuality)
	{
		string strSprite = equipDefine.SkillQuality_Head_Edge[0];
		string strQuality = equipDefine.SkillQuality_Head_Edge[nQuality];
		
		SkillFG4.atlas = lgAtlasMag.inst.GetThisAtlas(strSprite);
		SkillFG4.spriteName = strQuality;
	}

	
	/// <summary>
	/// Sets the slot icon from the skill's atlas and sprite name and stores the skill for
	/// CallSkillFunc. SetSkill2 to SetSkill4 are the same for their slots.
	/// </summary>
	public void SetSkill1(skillData SkData)													//设定技能1
	{
		Skill1.atlas = lgAtlasMag.inst.GetThisAtlas(SkData.icon_atlas);
		Skill1.spriteName = SkData.icon_spriteName;
		SkillData1 = SkData;
	}

	public void SetSkill2(skillData SkData)													//设定技能2
	{
		Skill2.atlas = lgAtlasMag.inst.GetThisAtlas(SkData.icon_atlas);
		Skill2.spriteName = SkData.icon_spriteName;
		SkillData2 = SkData;
	}

	public void SetSkill3(skillData SkData)													//设定技能3
	{
		Skill3.atlas = lgAtlasMag.inst.GetThisAtlas(SkData.icon_atlas);
		Skill3.spriteName = SkData.icon_spriteName;
		SkillData3 = SkData;
	}
	
	public void SetSkill4(skillData SkData)													//设定技能4
	{
		Skill4.atlas = lgAtlasMag.inst.GetThisAtlas(SkData.icon_atlas);
		Skill4.spriteName = SkData.icon_spriteName;
		SkillData4 = SkData;
	}
	
	/// <summary>
	/// Does nothing when no summon button is assigned.
	/// </summary>
	public void SetShowSummonButton(bool bIsShow)
	{
		if (SummonButton == null)
		{
			return;
		}
		
		if (bIsShow)
		{
			SummonButton.SetActive(true);
		}
		else
		{
			SummonButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Points every UIAnchor under the panel at the target camera and parents Root under that
	/// camera; Root is moved only when the panel has at least one anchor.
	/// </summary>
	public void SetUICamera(GameObject Root, Camera TargetCamera)
	{
		UIAnchor[] AnchorArray = HeroInfoPanel.GetComponentsInChildren<UIAnchor>();
		for (int index = 0; index<AnchorArray.Length; index++)
		{
			Root.transform.parent = TargetCamera.transform;
			AnchorArray[index].uiCamera = TargetCamera;
		}
	}

	//设置星级
	public void SetStar(int _StarNum)
	{
		// All stars are hidden first, so a lower star count than before leaves no stale icons.
		for(int index = 0; index < Stars.Length; ++index) {
			Stars[index].SetActive(false);
		}
		for(int index = 0; index < _StarNum; ++index) {
			// Centres the row on zero: with MidDistence 40 and 3 stars, the offset is -(2)*(20) =
			// -40, which gives positions -40, 0 and 40.
			float offset = -(_StarNum-1)*(MidDistence/2);
			if (MidDistence != 0) {
				Stars[index].SetActive(true);
				Stars[index].transform.localPosition = new Vector3(offset+index*MidDistence, Stars[index].transform.localPosition.y, Stars[index].transform.localPosition.z);
			}
		}
	}

	//创建羁绊列表
	public void CreateFriends( normalRoleBase BabyInfo )
	{	
		// A null role leaves the existing bond rows untouched. Active bonds are built in a first
		// pass and inactive ones in a second, so active rows always come first in the grid.
		if ( BabyInfo != null )
		{
			string hero_name = "";
			// The player's own role is named with the zhujiao string instead of its nickname.
			if(BabyInfo == dotaClient.Ins.theMe)
			{
				hero_name = UIStringMag.inst.zhujiao;
			}
			else
			{
				hero_name = BabyInfo.nickName;
			}

			// Old rows are removed before new ones are added, so repeated SetRoleProp calls do not
			// stack bond lists.
			ClearRelationList();														//清除之前的列表

			for ( int i = 0; i < BabyInfo.SMList.Count; i++ )
			{
				SMBase sm = BabyInfo.SMList[i];
				
				if ( sm.is_active )														//判断是否是激活的（True）未激活的（Flase）
				{
					GameObject lab = Instantiate( RelationshipPrefeb ) as GameObject;	//遍历创建条目
					lab.transform.parent = BabysFather.transform;
					lab.transform.localPosition = Vector3.zero;
					lab.transform.localScale = Vector3.one;

					GameObject pic = Instantiate( HeadPicPrefeb ) as GameObject;		//创建英雄头像
					// Each head picture is parented to the row's "Icon" child, which the row
					// prefab must contain.
					pic.transform.parent = lab.transform.FindChild("Icon");
					pic.transform.localPosition = Vector3.zero;
					pic.transform.localScale = Vector3.one;
					
					for( int j = 0; j < sm.refData.list_condition.Count; j++ )
					{
						int condition_id = sm.refData.list_condition[j].real_id;
						int condition_quality =  GetConditionBaby(condition_id).prop.quality;		
						int condition_star;
						// The star for a condition hero comes from the owned hero for a local
						// role. For a world player it comes from PkRealID_Star, defaulting to 1
						// when the id is absent.
						if (!BabyInfo.is_world_palyer) {
							condition_star = GetConditionBaby (condition_id).star;
						} else if (BabyInfo.PkRealID_Star.ContainsKey (condition_id)) {
							condition_star = BabyInfo.PkRealID_Star [condition_id];
						} else {
							condition_star = 1;
						}
						// The bonus percentage is computed from the bond's base value, the
						// condition star and its quantity value.
						int friendplus = RelationshipMag.Ins.FriendPlus((int)sm.refData.baseValue, condition_star, (int)sm.refData.qttValue );

						lab.GetComponent<lgRelationshipItem>().SetName( "[f2f2f2]" + GetConditionBaby( condition_id ).nickName + "[-] " + UIStringMag.inst.friendjihuo + ",", false, false );
						if (!BabyInfo.is_world_palyer) {
							pic.GetComponent<lgHeroCardMag>().InitTouxiang(GetConditionBaby(condition_id), false, false );
						} else {
							int quality;
							// A world player's condition quality comes from PkRealID_Quality,
							// defaulting to 1 when the id is absent.
							if (BabyInfo.PkRealID_Quality.ContainsKey (condition_id)) {
								quality = BabyInfo.PkRealID_Quality [condition_id];
							} else {
								quality = 1;
							}
							pic.GetComponent<lgHeroCardMag>().InitPKplayerTouxiang(GetConditionBaby(condition_id), quality, false, false );
						}
						pic.GetComponent<lgHeroCardMag>().SetStars( condition_star );
						lab.GetComponent<lgRelationshipItem>().Set_Active( true );
						
						lab.GetComponent<lgRelationshipItem>().SetLabel_affect(hero_name + RelationshipMag.Ins.StringEffect(sm.SMprop.prop_id) +" [f2f2f2]"+friendplus.ToString()+"[-] %" );
					}
					RelationshipList.Add( lab );
				}
				sm = null;
			}
			
			// Inactive bonds are shown gray, with zero stars on the head picture, and their bonus
			// is computed as if at star 1.
			for ( int i = 0; i < BabyInfo.SMList.Count; i++ )
			{
				SMBase sm = BabyInfo.SMList[i];
				
				if ( !sm.is_active )													//处理未激活的羁绊
				{
					GameObject lab = Instantiate( RelationshipPrefeb ) as GameObject;	//遍历创建条目
					lab.transform.parent = BabysFather.transform;
					lab.transform.localPosition = Vector3.zero;
					lab.transform.localScale = Vector3.one;
					
					GameObject pic = Instantiate( HeadPicPrefeb ) as GameObject;		//创建英雄头像
					pic.transform.parent = lab.transform.FindChild("Icon");
					pic.transform.localPosition = Vector3.zero;
					pic.transform.localScale = Vector3.one;

					for( int j = 0; j < sm.refData.list_condition.Count; j++ )
					{
						int condition_quality = sm.refData.list_condition[j].quality;
						int condition_id = sm.refData.list_condition[j].real_id;
						int friendplus = RelationshipMag.Ins.FriendPlus((int)sm.refData.baseValue, 1, (int)sm.refData.qttValue );

						lab.GetComponent<lgRelationshipItem>().SetName(  UIStringMag.inst.UI_GrayColor + GetConditionBaby(  condition_id ).nickName + " " + UIStringMag.inst.friendnotjihuo + ",", false, false );

						pic.GetComponent<lgHeroCardMag>().InitGrayTouxiang(GetConditionBaby(condition_id) );
						pic.GetComponent<lgHeroCardMag>().SetStars( 0 );
						lab.GetComponent<lgRelationshipItem>().Set_Active( false );

						lab.GetComponent<lgRelationshipItem>().SetLabel_affect(UIStringMag.inst.UI_GrayColor + hero_name + RelationshipMag.Ins.StringEffect(sm.SMprop.prop_id)+" "+friendplus.ToString()+" %");

					}
					RelationshipList.Add( lab );
				}
				sm = null;
			}
			
			// Tells the UIGrid to lay out the rows that were just added.
			BabysFather.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Each row is detached before Destroy so that the grid's next reposition does not count rows
	/// that are only marked for destruction.
	/// </summary>
	private void ClearRelationList()													//清理函数
	{
		for ( int i = 0; i < RelationshipList.Count; i++ )
		{
			RelationshipList[i].transform.parent = null;
			Destroy( RelationshipList[i] );
			RelationshipList[i] = null;
		}
		
		RelationshipList.Clear();
	}

	/// <summary>
	/// The player's own role is checked first, then list_baby_SB in order, returning the first role
	/// whose real_id matches. It returns null when nothing matches, and CreateFriends dereferences
	/// the result directly, so every condition hero must be found here.
	/// </summary>
	private normalRoleBase GetConditionBaby( int real_ID )
	{
		if ( real_ID == dotaClient.Ins.theMe.prop.real_id )
		{
			return dotaClient.Ins.theMe;
		}
		else
		{
			for( int i = 0; i < babyPackMgr.Ins.list_baby_SB.Count; i++ )
			{
				if ( real_ID == babyPackMgr.Ins.list_baby_SB[i].prop.real_id )
				{
					return babyPackMgr.Ins.list_baby_SB[i];
				}
			}
		}
		
		return null;
	}
}
