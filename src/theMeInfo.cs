/*
 * Shows one role's stats in a character info panel: the local player or any other role passed in.
 * Start wires four buttons by adding click message components that call back into this object,
 * draws once if no data was set yet, and registers the panel with roleInfoMgr. Each SetShow method
 * stores the role and redraws through updateInfo, which reads the live local-player object
 * whenever the shown role has the local player's id. A detail sub-panel opens with a forward tween
 * and is hidden only when the reverse tween finishes.
 */
using UnityEngine;


public enum ShowInfoRoleType_
{
	// roleInfoMgr keeps one panel per type in slot type - 1, so the player is 1 and the hero 2.
	RolePlayer = 1,
	/// <summary>
	/// Takes the implicit value 2, the same as RoleHero, so subRole and RoleHero compare equal.
	/// </summary>
	subRole,
	/// <summary>
	/// Implicit value 3, following subRole.
	/// </summary>
	shareEquipTarRole,
	RoleHero = 2,

};

public class theMeInfo : MonoBehaviour
{
	public UILabel theMe_name;

	public UILabel simple_lvl;
    public UISlider simple_exp_slider;

	// simple
    public UILabel simple_attack;
    public UILabel simple_life;
	public UILabel simple_magic_defanse;
	public UILabel simple_phy_defanse;
	public UILabel simple_magic_value;
	public UILabel simple_magic_attack;
	public UISlicedSprite sim_role_type_bk;

    // detail
    public UILabel det_attack_speed;
    public UILabel det_life_regain;
    public UILabel det_move_speed;

    public UILabel det_phy_defanse_strike;
    public UILabel det_magic_defanse_strike;
    public UILabel det_critical_per;
    public UILabel det_void_per;
    public UILabel det_critical_hurt;
    public UILabel det_life_get;
	// 韧性等级
	public UILabel det_Toughness_level;
	public UILabel det_strength;
	public UILabel det_agile;
	public UILabel det_wit;
	public UILabel det_Stamina;

	public UILabel det_CDReduce;
	public UILabel det_realDefanse;
    public UILabel exp_cur; 

    //后来加
    public UISprite sprite_role_type;
    public UILabel role_race;
    public UILabel role_Job;
    public UILabel role_job_Descripe;
    public UILabel role_Bg_Descripe;
    public UILabel role_Star_modify;
	public UIScrollBar JudegeBar;
	public GameObject DetialFather;
	public GameObject DetialPanel;
	public GameObject DetialButton;
	public GameObject DetialQuit;
	public UITweener DetialTween;
	/// <summary>
	/// Extra vertical gap subtracted when updateInfo places DetialFather and the background text
	/// below the job description.
	/// </summary>
	public float MidDistence;
	//按钮
	private UIButtonMessage PopDetialMessage;
	private UIButtonMessage QuitMessage;
	private UIButtonMessage QuitPanel;
	/// <summary>
	/// SetStar colours the first star-count entries yellow, so the star count must not exceed this
	/// array's length.
	/// </summary>
	public GameObject[] Stars;
	public UILabel SoulNum;
	public UILabel Race;
	public UILabel CombatValue;
	public UISprite Character;
	public GameObject SoulLevel;
	public UISlider SoulBar;
	public GameObject Up_StartButton;
	public GameObject Go_Dungeon;
	private UIButtonMessage Go_DungeonMessage;
	/// <summary>
	/// Indexed by hero_career in _doRoleType; entry 0 is empty.
	/// </summary>
	public static string[] hero_type_spirite = {
		string.Empty,
		"UI_Icon_Character_Str",
		"UI_Icon_Character_Int",
		"UI_Icon_Character_Arc",
		"UI_Icon_Character_Ass",
		"UI_Icon_Character_Def",
		"UI_Icon_Character_Sup",
	};
	public ShowInfoRoleType_ ShowType = ShowInfoRoleType_.RolePlayer;
	/// <summary>
	/// Role to display; while it is null, updateInfo returns without drawing.
	/// </summary>
	public normalRoleBase ShowInfoBase = null;

	/// <summary>
	/// //是否已经设置好了数据
	/// </summary>
	private bool HasSetData = false;

	/// <summary>
	/// Button message components are added here when their fields are empty, and the detail panel
	/// itself also closes on click. updateInfo runs here only if no SetShow call came first, and
	/// then draws nothing unless ShowInfoBase is already assigned.
	/// </summary>
	void Start()
	{
		//点击按钮打开属性面板
		if (PopDetialMessage == null)
		{
			PopDetialMessage = DetialButton.AddComponent<UIButtonMessage>();

		}
		//PopDetailMessage
		PopDetialMessage.trigger = UIButtonMessage.Trigger.OnClick;
		PopDetialMessage.functionName = "PopDetialPanel";
		PopDetialMessage.target = this.gameObject;
		if (QuitMessage == null)
		{
			QuitMessage = DetialQuit.AddComponent<UIButtonMessage>();
		}
		QuitMessage.trigger = UIButtonMessage.Trigger.OnClick;
		QuitMessage.functionName = "CloseDetialPanel";
		QuitMessage.target = this.gameObject;
		if (QuitPanel == null)
		{
			QuitPanel = DetialPanel.AddComponent<UIButtonMessage>();
		}
		QuitPanel.trigger = UIButtonMessage.Trigger.OnClick;
		QuitPanel.functionName = "CloseDetialPanel";
		QuitPanel.target = this.gameObject;

		if (Go_DungeonMessage == null)
		{
			Go_DungeonMessage = Go_Dungeon.AddComponent<UIButtonMessage>();
				
		}
		Go_DungeonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		Go_DungeonMessage.functionName = "Go_DunGeon";
		Go_DungeonMessage.target = this.gameObject;
		if (!HasSetData)
		{
			updateInfo();
		}

		roleInfoMgr.Ins.addRoleInfo(this);
	}

	/// <summary>
	/// Sets ShowType and points ShowInfoBase at the local player. If there is no local player yet,
	/// updateInfo returns without drawing anything.
	/// </summary>
	public void SetShowPlayerInfo()
	{
		ShowType = ShowInfoRoleType_.RolePlayer;
		this.ShowInfoBase = dotaClient.Ins.theMe;
		this.HasSetData = true;
		updateInfo();
	}

	/// <summary>
	/// Works like SetShowPlayerInfo but for any role and type. HasSetData stops Start from drawing
	/// a second time.
	/// </summary>
	public void SetShowThisRoleInfo(ShowInfoRoleType_ thistype, normalRoleBase thisInfo)
	{
		ShowType = thistype;
		this.ShowInfoBase = thisInfo;
		this.HasSetData = true;
		updateInfo();
	}

    /// <summary>
    /// Sets the UI_Icon_Character atlas before the sprite name so the name is looked up in that
    /// atlas; hero_career must be a valid index.
    /// </summary>
    private void _doRoleType(normalRoleBase role)
    {
		int type = role.prop.hero_career;
        string spriteName = hero_type_spirite[type];
        UIAtlas atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Character");
        sprite_role_type.atlas = atlas;
        sprite_role_type.spriteName = spriteName;
    }

	private void updatePropToUI(normalRoleBase role)
	{

	}

	/// <summary>
	/// Draws from theMe instead of ShowInfoBase whenever the two share a real_id, so the local
	/// player always comes from the live object. Nothing is drawn unless both theMe and
	/// ShowInfoBase exist.
	/// </summary>
	public void updateInfo()
	{
		if (dotaClient.Ins.theMe == null)
		{
			return;
		}
		normalRoleBase _role_info;
		if (ShowInfoBase != null)
		{
			if (ShowInfoBase.prop.real_id == dotaClient.Ins.theMe.prop.real_id)
			{
				_role_info = dotaClient.Ins.theMe;
			}
			else
			{ 
				if (ShowInfoBase == null)
				{
					Debug.Log("updateInfo() ERROR ShowInfoBase==null");
					return;
				}
				_role_info = ShowInfoBase;
			}
		}
		else
		{
			return;
		}
		
		if (theMe_name)
		{
			// Quality picks a colour prefix at index quality - 1, so quality 1 uses entry 0. A
			// positive qualityLvl is appended; for example, qualityLvl 2 adds +2 after the
			// nickname.
			if (_role_info.qualityLvl > 0)
				theMe_name.text = UIStringMag.inst.UI_QualityFrontColor[_role_info.prop.quality-1]  + _role_info.nickName +"+"+_role_info.qualityLvl.ToString();
			else
				theMe_name.text = UIStringMag.inst.UI_QualityFrontColor[_role_info.prop.quality-1] + _role_info.nickName ;
		}
		updatePropToUI(_role_info);

		SetStar(_role_info.star);
		// At max star the needed soul is passed as 0. SetSoulBar_StarUpButton does not divide in
		// that case; it fills the bar to 1, and the count text shows StarMax.
		if (_role_info.Is_Max_stat() == true)
		{
			SetSoulBar_StarUpButton(_role_info.soul, 0, _role_info.Is_Max_stat());
			SoulNum.text = UIStringMag.inst.StarMax;
		}
		else
		{
			SetSoulBar_StarUpButton(_role_info.soul, _role_info.get_star_up_need(), _role_info.Is_Max_stat());
			// Example: soul 30 with 50 needed shows 30/50 and a bar of 0.6.
			SoulNum.text = _role_info.soul.ToString() + "/" + _role_info.get_star_up_need().ToString();
		}
		Race.text = "(" + UIStringMag.inst.UI_RoleRace_to_des[_role_info.prop.race] + ")";
		Character.spriteName = equipDefine.hero_type_spirite[_role_info.prop.hero_career];

		// Reference comparison, true only when _role_info is the theMe object itself, as chosen by
		// the real_id check above.
		if ((object)_role_info == (object)dotaClient.Ins.theMe)
		{
			CombatValue.text = dotaClient.Ins.theMe.getFight().ToString();
		}
		else
		{
			CombatValue.text = _role_info.getFight().ToString();
		}

		int next_lvl_need_exp = roleDataDB.Ins.getLvl_needExp(_role_info.lvl);
		int cur_exp = _role_info.exp;

		// Fraction of this level's required experience; for example, 250 of 1000 gives 0.25. A
		// requirement of 0 yields an infinite or NaN value from float division.
		float sliderValue = ((float)cur_exp / (float)next_lvl_need_exp);

		simple_lvl.text = "Lv." + _role_info.lvl.ToString();
		simple_attack.text = ((int)_role_info.prop.normalAttack).ToString();
		simple_life.text = ((int)_role_info.prop.life).ToString();
		simple_magic_defanse.text = ((int)_role_info.prop.magicDefense).ToString();
		simple_phy_defanse.text = ((int)_role_info.prop.phyDefense).ToString();
		simple_magic_value.text = ((int)_role_info.prop.magic).ToString();
		simple_magic_attack.text = ((int)_role_info.prop.skillAttack).ToString();
		simple_exp_slider.sliderValue = sliderValue;

		det_attack_speed.text = ((int)_role_info.prop.attackSpeed).ToString();
		det_life_regain.text = _role_info.prop.lifeRec.ToString("f0");
		det_move_speed.text = _role_info.prop.moveSpeed.ToString();
 
		det_phy_defanse_strike.text = _role_info.prop.phyDefense_strike.ToString("f0");
		det_magic_defanse_strike.text = _role_info.prop.magicDefense_strike.ToString("f0");

		// Negative crit chance is set to 0 on the role's own prop, and CDReduce below is treated
		// the same way. Dodge is clamped only in a local copy.
		if (_role_info.prop.critProb < 0)
		{
			_role_info.prop.critProb = 0;
		}
		det_critical_per.text = _role_info.prop.critProb.ToString("F0");
        float vp = _role_info.prop.dodgeProb;
        if (vp < 0)
        {
            vp = 0;
        }
        det_void_per.text = vp.ToString("f0");


		det_critical_hurt.text = _role_info.prop.critValue.ToString();

		det_strength.text = _role_info.prop.fStrength.ToString("f0");
        det_agile.text = _role_info.prop.fAgile.ToString("f0");
        det_wit.text = _role_info.prop.fWit.ToString("f0");
        det_Stamina.text = _role_info.prop.fStamina.ToString("f0");

		det_life_get.text = _role_info.prop.lifeGet.ToString("f0") + "/" + UIStringMag.inst.UI_Skill_miao;
		det_Toughness_level.text = _role_info.prop.teancity.ToString("f0");
		int exp_lvl = roleDataDB.Ins.getLvl_needExp(_role_info.lvl);
		exp_cur.text = _role_info.exp.ToString() + "/" + exp_lvl.ToString();

        if (_role_info.prop.CDReduce < 0)
        {
            _role_info.prop.CDReduce = 0;
        }
		det_CDReduce.text = _role_info.prop.CDReduce.ToString("f0");
        det_realDefanse.text = _role_info.prop.attackRange.ToString();
        _doRoleType(_role_info);

        //种族
        int race_id = _role_info.prop.race;
        this.role_race.text = UIStringMag.inst.UI_RoleRace_to_des[race_id];

        //职业
        int career_id = _role_info.prop.hero_career;
        this.role_Job.text = UIStringMag.inst.UI_RoleJob_to_des[career_id];

        //描述职业 
		role_job_Descripe.text = _role_info.prop.describe;
		// Rendered height of the job description. Example: description at y -50 with
		// relativeSize.y 3 and scale 20 gives 60; with MidDistence 10, DetialFather moves to y -50
		// - 60 - 10 - 100 = -220.
		float jp_h = (role_job_Descripe.relativeSize.y * role_job_Descripe.transform.localScale.y);
       
        DetialFather.transform.localPosition = new Vector3(DetialFather.transform.localPosition.x, role_job_Descripe.transform.localPosition.y - jp_h -MidDistence-100, DetialFather.transform.localPosition.z);
        //描述背景
        role_Bg_Descripe.text = _role_info.prop.BGdescribe;
		// Placed from DetialFather's new y, so it must follow the line above; in the example it
		// lands at -220 - 210 - 10 = -440.
		role_Bg_Descripe.transform.localPosition = new Vector3(role_Bg_Descripe.transform.localPosition.x, DetialFather.transform.localPosition.y - 210-MidDistence, role_Bg_Descripe.transform.localPosition.z);
        //描述星
        starPropCfg star_cfg = babyConfig.Ins.get_star_prop_cfg(_role_info.star);
		role_Star_modify.text = star_cfg.modfiy.ToString("f0") + "%";

     
        // The scroll bar is set back to 0 on every redraw.
        JudegeBar.scrollValue = 0;
  
	}

	/// <summary>
	/// 升星
	/// </summary>
	/// <param name="starNumber"></param>
	private void SetStar(int starNumber)
	{
		// All stars are greyed first, so a lower count than the previous draw also clears the
		// extra yellow ones.
		for (int i = 0; i < Stars.Length; i++)
		{
			Stars[i].GetComponent<UISprite>().spriteName = UIStringMag.inst.StarGray;
		}
		for (int i = 0; i < starNumber; i++)
		{
			Stars[i].GetComponent<UISprite>().spriteName = UIStringMag.inst.StarYellow;
		}
	}
	/// <summary>
	/// //设置对应灵魂条的值，按钮要不要显示
	/// </summary>
	private void SetSoulBar_StarUpButton(int _nowSoul, int _maxSoul, bool is_Max_Star)
	{

		// Below max star, SoulLevel is shown and the bar is soul over need; for example, 30 of 50
		// gives 0.6. At max star the bar is set to 1 and SoulLevel keeps its current state.
		if (is_Max_Star == false)
		{
			SoulLevel.SetActive(true);
			SoulBar.sliderValue = (float)_nowSoul / (float)_maxSoul;
		}
		else
		{
			SoulBar.sliderValue = 1;
		}
	}

	/// <summary>
	/// onFinished is cleared so a close callback left by CloseDetialPanel cannot hide the panel
	/// after this forward play.
	/// </summary>
	void PopDetialPanel()
	{
		SoundMag.Ins.Play("AUI4", false, PlayType.PT_Effect);
		DetialPanel.SetActive(true);
		if (DetialTween)
		{
			DetialTween.Play(true);
			DetialTween.Reset();
			DetialTween.onFinished = null;
		}
	}
	/// <summary>
	/// The panel is hidden only when the reverse tween finishes, through ClosePanelCallback;
	/// without a DetialTween it stays open.
	/// </summary>
	void CloseDetialPanel()
	{
		if (DetialTween)
		{
			DetialTween.Play(false);
			DetialTween.Reset();
			DetialTween.onFinished = ClosePanelCallback;
		}

	}
	void ClosePanelCallback(UITweener tween)
	{
		DetialPanel.SetActive(false);
	}
}
