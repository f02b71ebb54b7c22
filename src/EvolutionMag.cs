/*
 * Drives the quality-up panel for one role: SetRoleInfo must supply the role first, then Start and
 * each later UpdateRoleInfo destroy and rebuild the requirement rows on the right and six stat
 * rows on the left. Both builds ask helpFunction.get_next_quality for the next-quality role plus a
 * status code, where 0 means a further quality exists and -2 means the role is already at its last
 * quality. CreateRightList records in IS_queshao whether any item or coin is short, and CallFunc
 * checks that flag, top quality and level before asking babyPackMgr for the upgrade. Outside
 * listeners re-enter through the parameterless UpdateRoleInfo, which also fires the callback set
 * by SetEvolutionUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

// 进阶系统UI的管理者
public class EvolutionMag : MonoBehaviour
{
	public GameObject EvolutionPanel;
	public GameObject RightRoot;				// 右侧，升级所需要的未知英雄
	public GameObject RightPrefab;				// 右侧Prefab Obj
	public GameObject LeftRoot;					// 左侧，英雄信息
	public GameObject LeftPrefab;				// 左侧Prefab Obj
	public UISprite HeroCurrentBG;				// 如果没有继续升级，currentHero
	public UISprite HeroCurrentFG;				// 如果没有继续升级，currentHero
	public UISprite HeroCurrentIMG;				// 如果没有继续升级，currentHero
	public UISprite HeroNextBG;					// 如果没有继续升级，NextHero
	public UISprite HeroNextFG;					// 如果没有继续升级，NextHero
	public UISprite HeroNextIMG;				// 如果没有继续升级，NextHero
	public UISprite HeroFinalBG;				// 如果继续升级，FinalHero
	public UISprite HeroFinalFG;				// 如果继续升级，FinalHero
	public UISprite HeroFinalIMG;				// 如果继续升级，FinalHero
	public UISprite HeroArrow;					// 如果继续升级，FinalHero，箭头
	public UILabel HeroCurrentName;				// 如何没有继续升级，currentHero
	public UILabel HeroNextName;				// 如何没有继续升级，NextHero
	public UILabel HeroFinalName;				// 如是继续升级，FinalHero
	public GameObject EvolutionButton;			// 升级按钮
	public GameObject CloseButton;				// 关闭按钮
	public GameObject RightCoinPrefab;			// 右侧，升级所需要的未知英雄，Coin
	public GameObject lvlNeedPrefab;			// 右侧，升级所需要的未知英雄，等级
	public UILabel coin_need;					// 金币需要

	/// <summary>
	/// The role being upgraded; set only by SetRoleInfo and read by nearly every method, so it must
	/// be assigned before Start runs.
	/// </summary>
	private normalRoleBase RoleInfo;
	/// <summary>
	/// Invoked by CallFunc when the close button (click id 1) is pressed; supplied through
	/// SetCloseCallback.
	/// </summary>
	private CloseCallback CloseEvolution;
	/// <summary>
	/// Fired at the start of UpdateRoleInfo(true) so the other panel refreshes alongside this one;
	/// supplied through SetEvolutionUpdate.
	/// </summary>
	private UpdateCallback CallbackUpdate;			// 主要针对我的信息Panel
	List<GameObject> HeroRightList = new List<GameObject>();    //hero列表
	List<GameObject> HeroLeftList = new List<GameObject>();     //hero列表

	/// <summary>
	/// Groups candidate babies by their prop.ID (a float key), excluding the role being upgraded;
	/// filled by CheckBaby and read by ExchangeSelectedHero.
	/// </summary>
	private Dictionary<float, List<normalRoleBase>> CheckBabyDic = new Dictionary<float, List<normalRoleBase>>();
	private List<int> list_cfg = new List<int>();
	/// <summary>
	/// For each prop.ID, four slots holding an index into that ID's CheckBabyDic list, with -1
	/// marking an empty slot; for example [0, -1, -1, -1] means only the first candidate is picked.
	/// </summary>
	private Dictionary<float, List<int>> SelectedHero = new Dictionary<float, List<int>>();
	/// <summary>
	/// Counts how many times each config id appears in the list handed to CheckBaby, which caps how
	/// many slots of SelectedHero get filled.
	/// </summary>
	private Dictionary<int, int> CfgDic = new Dictionary<int, int>();
	/// <summary>
	/// Requirement rows created by CreateRightList; kept apart from HeroRightList and destroyed by
	/// ClearNeedsList.
	/// </summary>
	private List<GameObject> Needs_List = new List<GameObject>();
	private string RoleUUID;
	private int Real_Id;

	// 改变的颜色
	private string color1 = "[6dcc3d]";
	private string color2 = "[e61717]";
	private string color3 = "[f2f2f2]";
	private string color4 = "[f2f2f2]";

	/// <summary>
	/// True when CreateRightList finds any requirement, coins included, with fewer owned than
	/// needed; CallFunc refuses the upgrade while it is set.
	/// </summary>
	private bool IS_queshao;

	/// <summary>
	/// Builds the lists without firing CallbackUpdate on the first pass, then wires both buttons
	/// and registers the refresh with the role and baby listeners.
	/// </summary>
	void Start()
	{
		// Reads RoleInfo right away, so SetRoleInfo has to be called between AddComponent or
		// instantiation and the first frame.
		UpdateRoleInfo(false);

		// EvolutionButton、CloseButton
		btEvolutionMagEvent btEvolutionMag = EvolutionButton.AddComponent<btEvolutionMagEvent>();
		// Click id 0 is the upgrade button and 1 the close button; CallFunc compares these against
		// EVO_MAG_BT_GO_PARAM.
		btEvolutionMag.nClickId = 0;
		btEvolutionMag.EvolutionMagLogic = this;

		btEvolutionMagEvent btEvolutionMag1 = CloseButton.AddComponent<btEvolutionMagEvent>();
		btEvolutionMag1.nClickId = 1;
		btEvolutionMag1.EvolutionMagLogic = this;

		// babyEventListener、theMeEventListener
		theMeEventListener.Ins.SetUpdateRoleInfo(UpdateRoleInfo);
		babyEventListener.Ins.SetUpdateBabyInfo(UpdateRoleInfo);
	}
	
	void Update()
	{

	}

	public string GetRoleUUID() { return RoleUUID; }
	public int GetReal_Id() { return Real_Id; }

	/// <summary>
	/// Entry point for outside refreshes; equivalent to UpdateRoleInfo(true).
	/// </summary>
	public void UpdateRoleInfo()
	{
		UpdateRoleInfo(true);
	}

	/// <summary>
	/// Tears down all cached selections and spawned rows, then rebuilds from the current RoleInfo;
	/// canCallback decides whether the external update callback is fired first.
	/// </summary>
	public void UpdateRoleInfo(bool canCallback)
	{
		if (canCallback)
		{
			CallbackUpdate();
		}

		// The dictionaries are cleared before the rows are destroyed so no stale baby index
		// survives into the new build.
		CheckBabyDic.Clear();
		SelectedHero.Clear();
		CfgDic.Clear();

		ClearRightList();
		ClearLeftList();
		ClearNeedsList();

		// 1、最后一级，不会创建右侧列表，创建左侧列表
		// 2、小于最后等级，会创建右侧列表，创建左侧列表
		int v_next_quality_lvl = 0;
		// Only the status code is used here; 0 means a next quality exists, so requirement rows
		// are built, while any other code leaves the right side empty.
		normalRoleBase v_temp_nrb_target1 = helpFunction.get_next_quality(RoleInfo, ref v_next_quality_lvl);

		if (v_next_quality_lvl == 0)
		{
			CreateRightList();
		}

		// Always builds the six left rows; what they show depends on the same status code, checked
		// again inside _show_hero_detail.
		CreateLeftList();
	}

	/// <summary>
	/// Handles both buttons; every click logs and plays the button sound before its id is examined.
	/// </summary>
	public void CallFunc(int nClickId)
	{
		int nMaxUpLen = 4;  //最多4个

		Debug.Log("Current Click id" + nClickId);
		SoundMag.Ins.Play("BUI4", false, PlayType.PT_Effect);

		// Guards run in a fixed order so the player sees the first blocking reason: already at top
		// quality, then level too low, then missing materials.
		if (nClickId == (int)EVO_MAG_BT_GO_PARAM.btGo_Evolution)
		{
			if (RoleInfo.is_top_quality())
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT39", 0);
				return;
			}

			// Example: at level 35 with a requirement of 40 the DT92 notice is shown and no
			// request is sent.
			if (RoleInfo.lvl < RoleInfo.get_quality_up_lvl_need())
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT92", 0);
				return;
			}

			if (IS_queshao)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT89", 0);
				return;
			}

			// Sends the upgrade request; the panel itself is redrawn later, when a listener calls
			// UpdateRoleInfo.
			babyPackMgr.Ins.ask_baby_quality_up_SB(RoleInfo);
		}
		if (nClickId == (int)EVO_MAG_BT_GO_PARAM.btGo_Close)
		{
			CloseEvolution();
		}
	}

	public void SetCloseCallback(CloseCallback Close)
	{
		CloseEvolution = Close;
	}

	public void SetEvolutionUpdate(UpdateCallback UpdateInfo)
	{
		CallbackUpdate = UpdateInfo;
	}

	// 检查是否有宝宝在进阶候选名单里，然后分配右端宝宝默认对象
	public void CheckBaby(List<int> list_cfg)
	{
		List<normalRoleBase> listBabys = babyPackMgr.Ins.findBabysInIDs(list_cfg);

		// 遍历宝宝，进行分类 int类型的cfgid - 对应的非库存宝宝集合
		for (int i = 0; i < list_cfg.Count; ++i)
		{
			if (CfgDic.ContainsKey(list_cfg[i]) == false)
			{                   
				CfgDic.Add(list_cfg[i], 1);
			}
			else
			{
				CfgDic[list_cfg[i]] += 1;
			}
		}

		for (int i = 0; i < listBabys.Count; ++i)
		{
			Debug.Log(listBabys[i].nickName);
			// The role being upgraded is skipped so it can never be offered as its own material.
			if (RoleInfo.uuid != listBabys[i].uuid)
			{
				if (CheckBabyDic.ContainsKey(listBabys[i].prop.ID) == false)
				{
					List<normalRoleBase> list = new List<normalRoleBase>();
					list.Add(listBabys[i]);
					CheckBabyDic.Add(listBabys[i].prop.ID, list);

					// The first baby seen for an ID is picked by default in slot 0, and slots 1 to
					// 3 start empty at -1.
					List<int> listSelected = new List<int>();
					listSelected.Add(0);
					for (int j = 1; j < 4; ++j)
					{
						listSelected.Add(-1);   // 表示空行
					}

					SelectedHero.Add(listBabys[i].prop.ID, listSelected);
				}
				else
				{
					CheckBabyDic[listBabys[i].prop.ID].Add(listBabys[i]);
					// A later baby of the same ID fills empty slots below the tally with their own
					// slot number; with a tally of 2, [0, -1, -1, -1] becomes [0, 1, -1, -1].
					if (CfgDic[(int)listBabys[i].prop.ID] > 1)
					{
						for (int j = 0; j < 4; ++j)
						{
							if (j < CfgDic[(int)listBabys[i].prop.ID])
							{
								if (SelectedHero[listBabys[i].prop.ID][j] == -1)
								{
									SelectedHero[listBabys[i].prop.ID][j] = j;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Deactivates and detaches each row before Destroy, since Unity only destroys at the end of
	/// the frame and the grid would otherwise still lay out the dying rows.
	/// </summary>
	public void ClearRightList()
	{
		if (HeroRightList.Count > 0)
		{
			for (int i = 0; i < HeroRightList.Count; ++i)
			{
				HeroRightList[i].SetActive(false);
				HeroRightList[i].transform.parent = null;
				Destroy(HeroRightList[i]);
			}

			HeroRightList.Clear();
		}
	}

	private void _new_create_lvl_need()
	{
		int v_need_lvl = RoleInfo.get_quality_up_lvl_need();

	}

	// 创建右侧列表
	public void CreateRightList()
	{
		IS_queshao = false;
		List<item_up_need> v_needs = RoleInfo.get_quality_up_need_SB();
		for (int i = 0; i < v_needs.Count; ++i)
		{
			int v_havelen = dotaClient.Ins.theMe.ask_item_count_by_id(v_needs[i].itemID);
			int v_needlen = v_needs[i].itemCount;

			string v_textcolor = string.Empty;
			string v_text = string.Empty;
			// Item id 1 is shown as a coin cost in the coin_need label instead of a row; short
			// amounts turn red and enough turns green.
			if (v_needs[i].itemID == 1)
			{
				if (v_havelen < v_needlen)
				{
					IS_queshao = true;
					v_textcolor = UIStringMag.inst.UI_RedColor;
				}
				else if (v_havelen >= v_needlen)
				{
					v_textcolor = UIStringMag.inst.UI_GreenColor;
				}

				// The label shows only the needed amount, for example the prefix text followed by
				// a red 5000 when 3000 are owned.
				v_text = UIStringMag.inst.HdNeedMoney + v_textcolor + v_needlen.ToString() + "[-]";

				if (coin_need != null)
				{
					coin_need.text = v_text;
				}
			}
			else
			{
				// Every other requirement gets a row under RightRoot, reset to unit scale and zero
				// local position so the UIGrid can place it.
				GameObject obj = Instantiate(RightPrefab) as GameObject;
				obj.transform.parent = RightRoot.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;

				// The click on the row's Hero0 child is routed by NGUI as a SendMessage named
				// OpneGo_Fuben to the row object itself.
				UIButtonMessage uiclick = obj.transform.FindChild("Hero0").gameObject.AddComponent<UIButtonMessage>();
				uiclick.functionName = "OpneGo_Fuben";
				uiclick.target = obj;
				uiclick.trigger = UIButtonMessage.Trigger.OnClick;

				EvolutionRightMag RightLogic = obj.GetComponent<EvolutionRightMag>();
				itemResourcesData v_need = itemDataDB.Ins.getItemResource(v_needs[i].itemID);
				RightLogic.SetHeroQuality(v_need.quality);
				RightLogic.SetHeroIMG(v_need.icon_atlas, v_need.icon_spriteName);
				RightLogic.SetHeroName(v_need.name, v_need.quality, 0);
				RightLogic.SetItem(v_need);
				RightLogic.HideExchangeButton();

				// Short items show owned over needed in red, for example 3/5; once enough are
				// owned the text shows needed over needed in green, so owning 8 of 5 reads 5/5.
				if (v_havelen < v_needlen)
				{
					IS_queshao = true;
					string v_text_a = UIStringMag.inst.UI_RedColor
						+ v_havelen
						+ "/" + v_needlen
						+ UIStringMag.inst.UI_ColorEnd;
					RightLogic.SetNumber(v_text_a);
				}
				else if (v_havelen >= v_needlen)
				{
					string v_text_b = UIStringMag.inst.UI_GreenColor
						+ v_needlen
						+ "/" + v_needlen
						+ UIStringMag.inst.UI_ColorEnd;
					RightLogic.SetNumber(v_text_b);
				}

				Needs_List.Add(obj);
			}
		}

		// Requests a layout pass so the grid reorders the rows just added.
		RightRoot.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Same teardown as ClearRightList, detaching before the deferred Destroy, applied to the
	/// requirement rows.
	/// </summary>
	private void ClearNeedsList()
	{
		for (int i = 0; i < Needs_List.Count; ++i)
		{
			Needs_List[i].SetActive(false);
			Needs_List[i].transform.parent = null;
			Destroy(Needs_List[i]);
		}
		Needs_List.Clear();
	}

	/// <summary>
	/// Opens the dungeon panel for the given required item.
	/// </summary>
	public void OpenGo_Fuben_Panel(itemResourcesData _need)
	{
		Pop_Dungeon_Panel.ins.InitItem(_need, null);
	}

	/// <summary>
	/// Swaps which candidate baby fills a slot: row nItemIndex shows baby nIndex of HeroID's group,
	/// then SelectedHero records the pick.
	/// </summary>
	public void ExchangeSelectedHero(float HeroID, int nItemIndex, int nIndex)
	{
		HeroRightList[nItemIndex].GetComponent<EvolutionRightMag>().SetHeroLevel(CheckBabyDic[HeroID][nIndex].lvl);
		HeroRightList[nItemIndex].GetComponent<EvolutionRightMag>().SetHeroExpProcessBar(CheckBabyDic[HeroID][nIndex].exp,
			roleDataDB.Ins.getLvl_needExp(CheckBabyDic[HeroID][nIndex].lvl));
		HeroRightList[nItemIndex].GetComponent<EvolutionRightMag>().SetHeroName(CheckBabyDic[HeroID][nIndex].nickName,
			CheckBabyDic[HeroID][nIndex].prop.quality, 
			CheckBabyDic[HeroID][nIndex].qualityLvl);

		// 检查-1是否存在，存在迁移
		if (SelectedHero[HeroID][0] >= 0)
		{
			SelectedHero[HeroID][0] = -1;
		}
		SelectedHero[HeroID][nItemIndex] = nIndex;
	}

	// 清除左侧列表
	public void ClearLeftList()
	{
		if (HeroLeftList.Count > 0)
		{
			for (int i = 0; i < HeroLeftList.Count; ++i)
			{
				HeroLeftList[i].SetActive(false);
				HeroLeftList[i].transform.parent = null;
				Destroy(HeroLeftList[i]);
			}

			HeroLeftList.Clear();
		}
	}

	/// <summary>
	/// Shows left_v as the current value and right_v as the next-quality value; the arrow and
	/// colour follow their comparison. Example: life 100 rising to 120 shows the first arrow and
	/// 120 in color1.
	/// </summary>
	private void _set_right_value(EvolutionLeftMag script, float left_v, float right_v)
	{
		if (left_v < right_v)
		{
			script.SetShowJiantou(true, false);
			script.SetNextValue(true, right_v, color1);
		}
		else if (left_v > right_v)
		{
			script.SetShowJiantou(false, true);
			script.SetNextValue(true, right_v, color2);
		}
		else
		{
			// An unchanged value uses the same arrow flags as a rise but is coloured with color3.
			script.SetShowJiantou(true, false);
			script.SetNextValue(true, right_v, color3);
		}

		script.SetValue(left_v, color4);
	}

	/// <summary>
	/// Used for a role at its final quality: title and current value only, with the next value and
	/// both arrows hidden.
	/// </summary>
	private void _set_max_value(EvolutionLeftMag script, string p_name, float v)
	{
		script.SetTitle(p_name);
		script.SetValue(v, color4);
		script.SetNextValue(false, 0f, color4);
		script.SetShowJiantou(false, false);
	}

	/// <summary>
	/// Fills the rows built by CreateLeftList and indexes up to row 5, so it needs all six to
	/// exist; status codes other than 0 and -2 leave the rows untouched.
	/// </summary>
	public void _show_hero_detail()
	{
		int v_next_quality_lvl = 0;
		normalRoleBase v_temp_nrb_target1 = helpFunction.get_next_quality(RoleInfo, ref v_next_quality_lvl);
		
		// 当前已经最后等级
		if (v_next_quality_lvl == -2)
		{
			int max_left_count = 0;

			EvolutionLeftMag v_hp_script = HeroLeftList[max_left_count].GetComponent<EvolutionLeftMag>();
			v_hp_script.gameObject.SetActive(false);
			max_left_count++;

			v_hp_script = HeroLeftList[max_left_count].GetComponent<EvolutionLeftMag>();
			_set_max_value(v_hp_script, UIStringMag.inst.UI_HeroInfo[0], RoleInfo.prop.life);
			max_left_count++;

			v_hp_script = HeroLeftList[max_left_count].GetComponent<EvolutionLeftMag>();
			_set_max_value(v_hp_script, UIStringMag.inst.UI_HeroInfo[1], RoleInfo.prop.normalAttack);
			max_left_count++;

			v_hp_script = HeroLeftList[max_left_count].GetComponent<EvolutionLeftMag>();
			_set_max_value(v_hp_script, UIStringMag.inst.UI_HeroInfo[17], RoleInfo.prop.skillAttack);
			max_left_count++;

			v_hp_script = HeroLeftList[max_left_count].GetComponent<EvolutionLeftMag>();
			_set_max_value(v_hp_script, UIStringMag.inst.UI_HeroInfo[2], RoleInfo.prop.phyDefense);
			max_left_count++;

			v_hp_script = HeroLeftList[max_left_count].GetComponent<EvolutionLeftMag>();
			_set_max_value(v_hp_script, UIStringMag.inst.UI_HeroInfo[3], RoleInfo.prop.magicDefense);

			// No further upgrade means no coin cost, so the label left from an earlier build is
			// blanked.
			coin_need.text = string.Empty;
		}
		// 正常的品阶
		else if (v_next_quality_lvl == 0)
		{
			// The rule config for the role's current quality supplies the level needed to upgrade.
			qualityUpRule v_cfg = qualityUpRuleCfg.Ins.getRoleCfg(RoleInfo);

			int i = 0;
			// 等级
			EvolutionLeftMag v_hp_script = HeroLeftList[i].GetComponent<EvolutionLeftMag>();
			int v_cfg_lvl = RoleInfo.lvl;
			int v_next_cfg_lvl = v_cfg.lvl_need;

			// Example: level 35 against a need of 40 reads 35/40 in color2; at 40 or above it
			// switches to color1.
			string v_txt_left = v_cfg_lvl.ToString() + "/" + v_next_cfg_lvl.ToString();
			if (v_cfg_lvl >= v_next_cfg_lvl)
			{
				v_hp_script.set_left_value_string(v_txt_left, color1);
			}
			else
			{
				v_hp_script.set_left_value_string(v_txt_left, color2);
			}

			v_hp_script.SetTitle(UIStringMag.inst.UI_HeroInfo[16]);
			v_hp_script.hide_life_info();
			i++;

			// hp
			v_hp_script = HeroLeftList[i].GetComponent<EvolutionLeftMag>();
			v_hp_script.SetTitle(UIStringMag.inst.UI_HeroInfo[0]);
			// Rows 1 to 5 compare each stat of the current role with the next-quality role
			// returned by get_next_quality.
			_set_right_value(v_hp_script, RoleInfo.prop.life, v_temp_nrb_target1.prop.life);
			i++;

			EvolutionLeftMag v_prop_script = HeroLeftList[i].GetComponent<EvolutionLeftMag>();
			v_prop_script.SetTitle(UIStringMag.inst.UI_HeroInfo[1]);
			_set_right_value(v_prop_script, RoleInfo.prop.normalAttack, v_temp_nrb_target1.prop.normalAttack);
			i++;

			v_prop_script = HeroLeftList[i].GetComponent<EvolutionLeftMag>();
			v_prop_script.SetTitle(UIStringMag.inst.UI_HeroInfo[17]);
			_set_right_value(v_prop_script, RoleInfo.prop.skillAttack, v_temp_nrb_target1.prop.skillAttack);
			i++;

			v_prop_script = HeroLeftList[i].GetComponent<EvolutionLeftMag>();
			v_prop_script.SetTitle(UIStringMag.inst.UI_HeroInfo[2]);
			_set_right_value(v_prop_script, RoleInfo.prop.phyDefense, v_temp_nrb_target1.prop.phyDefense);
			i++;

			v_prop_script = HeroLeftList[i].GetComponent<EvolutionLeftMag>();
			v_prop_script.SetTitle(UIStringMag.inst.UI_HeroInfo[3]);
			_set_right_value(v_prop_script, RoleInfo.prop.magicDefense, v_temp_nrb_target1.prop.magicDefense);
		}
	}

	/// <summary>
	/// Alternative stat display with hard-coded titles: roles whose quality is below Range get
	/// current-versus-next comparisons in rows 0 to 5, others get flat values in rows 0 to 4.
	/// </summary>
	public void ShowHeroDetail(int Range)
	{
		if (RoleInfo.prop.quality < Range)
		{
			int v_next_quality_lvl = 0;
			normalRoleBase v_temp_nrb_target1 = helpFunction.get_next_quality(RoleInfo, ref v_next_quality_lvl);

			// 血量
			HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetTitle("生命");
			if (v_temp_nrb_target1.prop.life > RoleInfo.prop.life)								// hp
			{
				HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.life, color1);
			}
			else if (v_temp_nrb_target1.prop.life < RoleInfo.prop.life)							// hp
			{
				HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, true);
				HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.life, color2);
			}
			else
			{
				HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.life, color3);		// hp
			}
			HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.life, color4);		// hp

			// 攻击
			HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetTitle("攻击");
			if (v_temp_nrb_target1.prop.normalAttack > RoleInfo.prop.normalAttack)					// attack 
			{
				HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.normalAttack, color1);
			}
			else if (v_temp_nrb_target1.prop.normalAttack < RoleInfo.prop.normalAttack)				// attack 
			{
				HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, true);
				HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.normalAttack, color2);
			}
			else
			{
				HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.normalAttack, color3);		// attack 
			}
			HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.normalAttack, color4);		// attack 

			// 法术
			HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetTitle("法术");
			if (v_temp_nrb_target1.prop.skillAttack > RoleInfo.prop.skillAttack)
			{
				HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.skillAttack, color1);
			}
			else if (v_temp_nrb_target1.prop.skillAttack < RoleInfo.prop.skillAttack)
			{
				HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, true);
				HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.skillAttack, color2);
			}
			else
			{
				HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.skillAttack, color3);
			}
			HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.skillAttack, color4);

			// 物防
			HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetTitle("物防");
			if (v_temp_nrb_target1.prop.phyDefense > RoleInfo.prop.phyDefense)		// phyDefense 
			{
				HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.phyDefense, color1);
			}
			else if (v_temp_nrb_target1.prop.phyDefense < RoleInfo.prop.phyDefense)		// phyDefense 
			{
				HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, true);
				HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.phyDefense, color2);
			}
			else
			{
				HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.phyDefense, color3);// phyDefense 
			}
			HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.phyDefense, color4);	// phyDefense 

			// 魔防
			HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetTitle("魔防");
			if (v_temp_nrb_target1.prop.magicDefense > RoleInfo.prop.magicDefense)		// magicDefense 
			{
				HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.magicDefense, color1);
			}
			else if (v_temp_nrb_target1.prop.magicDefense < RoleInfo.prop.magicDefense)		// magicDefense 
			{
				HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, true);
				HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.magicDefense, color2);
			}
			else
			{
				HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.magicDefense, color3);	// magicDefense 
			}
			HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.magicDefense, color4);// magicDefense 

			// 等级
			HeroLeftList[5].GetComponent<EvolutionLeftMag>().SetTitle("等级");
			if (v_temp_nrb_target1.prop.magicDefense > RoleInfo.prop.magicDefense)		// magicDefense 
			{
				HeroLeftList[5].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[5].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.magicDefense, color1);
			}
			else if (v_temp_nrb_target1.prop.magicDefense < RoleInfo.prop.magicDefense)		// magicDefense 
			{
				HeroLeftList[5].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, true);
				HeroLeftList[5].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.magicDefense, color2);
			}
			else
			{
				HeroLeftList[5].GetComponent<EvolutionLeftMag>().SetShowJiantou(true, false);
				HeroLeftList[5].GetComponent<EvolutionLeftMag>().SetNextValue(true, v_temp_nrb_target1.prop.magicDefense, color3);	// magicDefense 
			}
			HeroLeftList[5].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.magicDefense, color4);// magicDefense 
		}
		else
		{
			// 血量
			HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetTitle("生命");
			// At or above Range each stat shows only its current value, with the next value and
			// both arrows hidden.
			HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.life, "[f2f2f2]");
			HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetNextValue(false, 0f, "[f2f2f2]");
			HeroLeftList[0].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, false);

			// 攻击
			HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetTitle("攻击");
			HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.normalAttack, "[f2f2f2]");
			HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetNextValue(false, 0f, "[f2f2f2]");
			HeroLeftList[1].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, false);

			// 法术
			HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetTitle("法术");
			HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.skillAttack, "[f2f2f2]");
			HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetNextValue(false, 0f, "[f2f2f2]");
			HeroLeftList[2].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, false);

			// 物防
			HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetTitle("物防");
			HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.phyDefense, "[f2f2f2]");
			HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetNextValue(false, 0f, "[f2f2f2]");
			HeroLeftList[3].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, false);

			// 魔防
			HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetTitle("魔防");
			HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetValue(RoleInfo.prop.magicDefense, "[f2f2f2]");
			HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetNextValue(false, 0f, "[f2f2f2]");
			HeroLeftList[4].GetComponent<EvolutionLeftMag>().SetShowJiantou(false, false);
		}
	}

	/// <summary>
	/// Always spawns exactly six rows, which is the count _show_hero_detail and ShowHeroDetail
	/// index into.
	/// </summary>
	public void CreateLeftList()
	{
		for (int i = 0; i < 6; ++i)
		{
			GameObject obj = Instantiate(LeftPrefab) as GameObject;
			obj.transform.parent = LeftRoot.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;

			// 添加到显示层等待显示
			HeroLeftList.Add(obj);
		}

		// 显示内容
		_show_hero_detail();

		// Turning sorting off keeps the rows in creation order, matching the fixed indexes used to
		// fill them.
		LeftRoot.GetComponent<UIGrid>().sorted = false;
		LeftRoot.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Quality is used as a 1-based index into the colour prefixes, so it must be at least 1; a
	/// positive quality level appends "+n", so name A at quality 3, level 2 shows the third prefix
	/// followed by A+2.
	/// </summary>
	public void SetCurrentHeroName(string sName, int nQuality, int nQualityLevel)
	{
		if (nQualityLevel > 0)
		{
			HeroCurrentName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName + "+" + nQualityLevel.ToString();
		}
		else
		{
			HeroCurrentName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName;
		}
	}

	public void ShowCurrentHeroName() { HeroCurrentName.gameObject.SetActive(true); }
	public void HideCurrentHeroName() { HeroCurrentName.gameObject.SetActive(false); }
	// --------------------------------------------------------------------------
	public void ShowCurrentHero() 	
	{ 
		HeroCurrentBG.gameObject.SetActive(true);
		HeroCurrentFG.gameObject.SetActive(true);
		HeroCurrentIMG.gameObject.SetActive(true);
	}

	public void HideCurrentHero()
	{
		HeroCurrentBG.gameObject.SetActive(false);
		HeroCurrentFG.gameObject.SetActive(false);
		HeroCurrentIMG.gameObject.SetActive(false);
	}

	/// <summary>
	/// Background and frame each take their atlas from the table entry at index 0, while the sprite
	/// name comes from the entry for nQuality.
	/// </summary>
	public void SetCurrnetHeroQuality(int nQuality)
	{
		string bottom_name_b = equipDefine.HeroQuality_Head_Bottom[0];
		string bottom_name_hdbj = equipDefine.HeroQuality_Head_Bottom[nQuality];
		string edge_name_d_d = equipDefine.HeroQuality_Head_BG_Edge[0];
		string edge_name_d_k1 = equipDefine.HeroQuality_Head_BG_Edge[nQuality];

		HeroCurrentBG.atlas = lgAtlasMag.inst.GetThisAtlas(bottom_name_b);
		HeroCurrentBG.spriteName = bottom_name_hdbj;
		HeroCurrentFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge_name_d_d);
		HeroCurrentFG.spriteName = edge_name_d_k1;
	}

	/// <summary>
	/// An empty atlas or sprite name skips the update and leaves the previous image in place.
	/// </summary>
	public void SetCurrentHeroIMG(string icon_atlas, string icon_spriteName)
	{
		if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
		{
			HeroCurrentIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
			HeroCurrentIMG.spriteName = icon_spriteName;
		}
	}
	// --------------------------------------------------------------------------
	public void SetNextHeroName(string sName, int nQuality, int nQualityLevel)
	{
		if (nQualityLevel > 0)
		{
			HeroNextName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName + "+" + nQualityLevel.ToString();
		}
		else
		{
			HeroNextName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName;
		}
	}

	public void ShowNextHeroName() { HeroNextName.gameObject.SetActive(true); }
	public void HideNextHeroName() { HeroNextName.gameObject.SetActive(false); }
	// --------------------------------------------------------------------------
	public void ShowNextHero() 
	{ 
		HeroNextBG.gameObject.SetActive(true);
		HeroNextFG.gameObject.SetActive(true);
		HeroNextIMG.gameObject.SetActive(true);
	}

	public void HideNextHero()
	{
		HeroNextBG.gameObject.SetActive(false);
		HeroNextFG.gameObject.SetActive(false);
		HeroNextIMG.gameObject.SetActive(false);
	}

	public void SetNextHeroQuality(int nQuality)
	{
		string bottom_name_b = equipDefine.HeroQuality_Head_Bottom[0];
		string bottom_name_hdbj = equipDefine.HeroQuality_Head_Bottom[nQuality];
		string edge_name_d_d = equipDefine.HeroQuality_Head_BG_Edge[0];
		string edge_name_d_k1 = equipDefine.HeroQuality_Head_BG_Edge[nQuality];

		HeroNextBG.atlas = lgAtlasMag.inst.GetThisAtlas(bottom_name_b);
		HeroNextBG.spriteName = bottom_name_hdbj;
		HeroNextFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge_name_d_d);
		HeroNextFG.spriteName = edge_name_d_k1;
	}

	public void SetNextHeroIMG(string icon_atlas, string icon_spriteName)
	{
		if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
		{
			HeroNextIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
			HeroNextIMG.spriteName = icon_spriteName;
		}
	}
	// --------------------------------------------------------------------------
	public void SetFinalHeroName(string sName, int nQuality, int nQualityLevel)
	{
		if (nQualityLevel > 0)
		{
			HeroFinalName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName + "+" + nQualityLevel.ToString();
		}
		else
		{
			HeroFinalName.text = UIStringMag.inst.UI_QualityFrontColor[nQuality - 1] + sName;
		}
	}

	public void ShowFinalHeroName() { HeroFinalName.gameObject.SetActive(true); }
	public void HideFinalHeroName() { HeroFinalName.gameObject.SetActive(false); }
	// --------------------------------------------------------------------------
	public void ShowFinalHero() 
	{ 
		HeroFinalBG.gameObject.SetActive(true);
		HeroFinalFG.gameObject.SetActive(true);
		HeroFinalIMG.gameObject.SetActive(true);
		HeroArrow.gameObject.SetActive(false);
	}

	public void HideFinalHero()
	{
		HeroFinalBG.gameObject.SetActive(false);
		HeroFinalFG.gameObject.SetActive(false);
		HeroFinalIMG.gameObject.SetActive(false);
		HeroArrow.gameObject.SetActive(true);
	}

	public void SetFinalHeroQuality(int nQuality)
	{
		string bottom_name_b = equipDefine.HeroQuality_Head_Bottom[0];
		string bottom_name_hdbj = equipDefine.HeroQuality_Head_Bottom[nQuality];
		string edge_name_d_d = equipDefine.HeroQuality_Head_BG_Edge[0];
		string edge_name_d_k1 = equipDefine.HeroQuality_Head_BG_Edge[nQuality];

		HeroFinalBG.atlas = lgAtlasMag.inst.GetThisAtlas(bottom_name_b);
		HeroFinalBG.spriteName = bottom_name_hdbj;
		HeroFinalFG.atlas = lgAtlasMag.inst.GetThisAtlas(edge_name_d_d);
		HeroFinalFG.spriteName = edge_name_d_k1;
	}

	public void SetFinalHeroIMG(string icon_atlas, string icon_spriteName)
	{
		if (icon_atlas != string.Empty && icon_spriteName != string.Empty)
		{
			HeroFinalIMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
			HeroFinalIMG.spriteName = icon_spriteName;
		}
	}
	// --------------------------------------------------------------------------
	public void SetRoleInfo(normalRoleBase Role)
	{
		RoleInfo = Role;
		Real_Id = Role.prop.real_id;

		// Player roles, babies and elites take this branch; normal monsters take the next one with
		// the same steps, and any other role type leaves the portraits unchanged.
		if (RoleInfo.prop.role_type == roleType.RT_ROLE 
			|| RoleInfo.prop.role_type == roleType.RT_BABY
			|| RoleInfo.prop.role_type == roleType.RT_ELITE)
		{
			// 能否品阶继续提升
			if (RoleInfo.is_top_quality())
			{
				SetFinalHeroIMG(RoleInfo.prop.icon_atlas, RoleInfo.prop.icon_spriteName);
				SetFinalHeroQuality(RoleInfo.prop.quality);
				SetFinalHeroName(RoleInfo.nickName, RoleInfo.prop.quality, RoleInfo.qualityLvl);

				ShowFinalHeroName();
				ShowFinalHero();

				HideCurrentHero();
				HideNextHero();
				HideNextHeroName();
				HideCurrentHeroName();
			}
			else
			{
				SetCurrentHeroIMG(RoleInfo.prop.icon_atlas, RoleInfo.prop.icon_spriteName);
				SetCurrnetHeroQuality(RoleInfo.prop.quality);
				SetCurrentHeroName(RoleInfo.nickName, RoleInfo.prop.quality, RoleInfo.qualityLvl);

				normalRoleBase v_temp_nrb_target1;
				int v_temp_target_num = 0;
				// The status code is ignored here; only the next-quality role is used for the
				// second portrait.
				v_temp_nrb_target1 = helpFunction.get_next_quality(RoleInfo, ref v_temp_target_num);

				SetNextHeroIMG(v_temp_nrb_target1.prop.icon_atlas, v_temp_nrb_target1.prop.icon_spriteName);
				SetNextHeroQuality(v_temp_nrb_target1.prop.quality);
				SetNextHeroName(v_temp_nrb_target1.nickName, v_temp_nrb_target1.prop.quality, v_temp_nrb_target1.qualityLvl);

				HideFinalHero();
				HideFinalHeroName();
				ShowCurrentHero();
				ShowNextHero();
			}
		}
		else if (RoleInfo.prop.role_type == roleType.RT_NORMAL_MONSTER)
		{
			if (RoleInfo.is_top_quality())
			{
				SetFinalHeroIMG(RoleInfo.prop.icon_atlas, RoleInfo.prop.icon_spriteName);
				SetFinalHeroQuality(RoleInfo.prop.quality);
				SetFinalHeroName(RoleInfo.nickName, RoleInfo.prop.quality, RoleInfo.qualityLvl);

				ShowFinalHeroName();
				ShowFinalHero();

				HideCurrentHero();
				HideNextHero();
				HideNextHeroName();
				HideCurrentHeroName();
			}
			else
			{
				SetCurrentHeroIMG(RoleInfo.prop.icon_atlas, RoleInfo.prop.icon_spriteName);
				SetCurrnetHeroQuality(RoleInfo.prop.quality);
				SetCurrentHeroName(RoleInfo.nickName, RoleInfo.prop.quality, RoleInfo.qualityLvl);

				normalRoleBase v_temp_nrb_target1;
				int v_temp_target_num = 0;
				v_temp_nrb_target1 = helpFunction.get_next_quality(RoleInfo, ref v_temp_target_num);

				SetNextHeroIMG(v_temp_nrb_target1.prop.icon_atlas, v_temp_nrb_target1.prop.icon_spriteName);
				SetNextHeroQuality(v_temp_nrb_target1.prop.quality);
				SetNextHeroName(v_temp_nrb_target1.nickName, v_temp_nrb_target1.prop.quality, v_temp_nrb_target1.qualityLvl);

				HideFinalHero();
				HideFinalHeroName();
				ShowCurrentHero();
				ShowNextHero();
			}
		}
	}
}
