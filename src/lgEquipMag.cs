/*
 * Drives an equipment screen: a left column of equipment tiles, a right panel with the selected
 * piece's stats and reinforce cost, and a sub-panel for raising its quality. Start binds each tile
 * to its position and points the button messages at this object's methods by name. OpenUI then
 * fills every tile and shows the current choice. A tile click goes through ClickOneEq into
 * ShowEqInfo, which records NowShowpos and NowEqId and recomputes CanReinforceThisEq, while
 * SetUpgradeUI recomputes CanUpgradeThisEq. ReinforceEq and UpgradeEq read those fields, send the
 * request through the local player object, and then rebuild the panels.
 */
using UnityEngine;
using System.Collections.Generic; 
using System;

public class lgEquipMag : MonoBehaviour
{
	//按钮tween
	private UIButtonTween EquipLeft;
	/// <summary>
	/// Tween handles are looked up in Start. Only EquipLeft and the two group-1 tweens are ever
	/// played: forward on open, and in reverse on return or quit.
	/// </summary>
	private UIButtonTween EquipRight1_group1;
	private UIButtonTween EquipRight1_group2;
	private UIButtonTween EquipRight2_group1;
	private UIButtonTween EquipRight2_group2;
	//按钮obj
	public GameObject obj_EquipLeft;
	public GameObject obj_EquipRight;
	public GameObject obj_EquipRightAdd;
		
	
    //背包每个装备ui info
    public GameObject[] PlayerEqList;
	/// <summary>
	/// Tile scripts indexed by position value minus one. Start fills the slots, and every later
	/// tile access uses the same offset.
	/// </summary>
	equip_ui_info[] EqInfoList;
	//选中的装备信息
	equipDefine.equip_pos NowChooseEq;
	/// <summary>
	/// Left-side selection: the position and item id of the highlighted tile, which OpenUI uses to
	/// restore the highlight and the right panel.
	/// </summary>
	int NowChooseEqId;
	
	public UIButtonMessage ShowUpgradeUIMsg;
	public UIButtonMessage ShowReinforceUIMsg;
	public UIButtonMessage EndShowUpgradeUIMsg;
	public UIButtonMessage EndShowReinforceUIMsg;
	public UIButtonMessage UpgradeMsg;
	public UIButtonMessage ReinforceMsg;
	
	//右方升级信息
	public GameObject    EqInfo_prab;
	public GameObject    EqInfo_root;
	public UIGrid EqInfo_rootUIGrid;
	/// <summary>
	/// Rows currently instantiated under EqInfo_root. ShowEqInfo destroys them all before building
	/// the next set, and rows it skips stay null.
	/// </summary>
	GameObject[] Info_list;
	public UISprite EqInfo_BG;
	public UISprite EqInfo_QualityBG;
	public UISprite EqInfo_QualityFG;
	public UILabel EqInfo_Name;
	public UILabel EqInfo_Level;
	
	//强化或升级按钮显示设置
	public bool CanReinforceThisEq =false;
	/// <summary>
	/// Set by ShowEqInfo and SetUpgradeUI, and read by ReinforceEq and UpgradeEq. Each handler
	/// clears its flag before acting and relies on the following refresh to set it again.
	/// </summary>
	public bool CanUpgradeThisEq =false;

	/// <summary>
	/// Prefix placed before each stat's gain in the right-panel rows, giving text such as "+15".
	/// </summary>
	string ShowAddStr = "+";
	/// <summary>
	/// Item the right panel currently shows. ShowEqInfo writes these, and the reinforce, upgrade
	/// and show-upgrade handlers act on them rather than on the left selection.
	/// </summary>
	equipDefine.equip_pos NowShowpos;
	int NowEqId;
	
	//强化信息
	public UILabel      ReinforceMoney;
	/// <summary>
	/// One-shot request for a grid reposition in Update; the flag is cleared after a single
	/// Reposition.
	/// </summary>
	bool EqInfo_NeedReposition;


	//升级界面
	public GameObject obj_Upgrade;
	public GameObject obj_UpgradeInfoPrab;
	public GameObject EqUpgrade_root;
	public UIGrid EqUpgrade_rootUIGrid;
	GameObject[] UpgradeInfo_list;
	public UISprite EqUpgradeInfo_BG;
	public UISprite EqUpgradeInfo_QualityBG;
	public UISprite EqUpgradeInfo_QualityFG;
	
	public UISprite EqMaxInfo_BG;
	public UISprite EqMaxInfo_QualityBG;
	public UISprite EqMaxInfo_QualityFG;
	
	public UISprite EqUpgradeInfo_NextBG;
	public UISprite EqUpgradeInfo_NextQualityBG;
	public UISprite EqUpgradeInfo_NextQualityFG;
	
	//升级需要发上限
	public GameObject EqUpgrade_prefab;
	public GameObject EqUpgrade_Needroot;
	public UIGrid EqUpgrade_NeedrootUIGrid;
	GameObject[] UpgradeNeedInfo_list;
	public lgInfoItem[] EqUpgrade_Condetion;
	public GameObject[] LowUpgrade_obj;
	public GameObject[] MaxUpgrade_obj;
	int EqUpgrade_CondetionUINum = 3;
	/// <summary>
	/// Set by GetEqUpgradeInfoFromDb when quality is 5 or above. SetUpgradeUI reads it to choose
	/// the maxed-out layout.
	/// </summary>
	bool IsMaxUpgrade;
	
	/// <summary>
	/// Sprite names cached by GetEqUpgradeInfoFromDb for SetUpgradeUI. The quality atlases are
	/// always entry 0 of the equipDefine tables, and the sprite is the entry at the quality index.
	/// </summary>
	string  ph_Atlas = string.Empty;
	string  ph_Sprite = string.Empty;
	
	string quality_atlasBG = string.Empty;
	string quality_spriteBG = string.Empty;
	string quality_atlasFG = string.Empty;
	string quality_spriteFG = string.Empty;
	
	/// <summary>
	/// Next-quality sprites. GetEqUpgradeInfoFromDb empties them for maxed items, and SetUpgradeUI
	/// then sets the preview atlases to null instead of looking up an empty name.
	/// </summary>
	string Nextph_Atlas = string.Empty;
	string Nextph_Sprite = string.Empty;
		
	string Nextquality_atlasBG = string.Empty;
	string Nextquality_spriteBG = string.Empty;
	string Nextquality_atlasFG = string.Empty;
	string Nextquality_spriteFG = string.Empty;
    void Start()
    {
		
		// Six tile slots, one per position the loops below visit.
		int qq =6;
		EqInfoList = new equip_ui_info[qq];
		// Positions are walked upward from ep_weapons while the value is at most 6. Position p
		// goes to slot p-1 if PlayerEqList has a non-null object there; otherwise the slot stays
		// null.
		for(equipDefine.equip_pos i = equipDefine.equip_pos.ep_weapons;(int)i<=6;i++){
			int id = (int)i;
			if(id-1<PlayerEqList.Length && PlayerEqList[id-1])
			{
				equip_ui_info tt = PlayerEqList[id-1].GetComponent<equip_ui_info>();
				// A tile without the script gets one added, so any GameObject placed in
				// PlayerEqList can serve as a tile.
				if(tt==null){
					tt = PlayerEqList[id-1].AddComponent<equip_ui_info>();
				}
				tt.equipType = i;
				// The tile stores its own position and this manager.
				tt.thisMag = this;
				EqInfoList[id-1] = tt;
			}
		}
		
		// Default selection until a tile is clicked; NowChooseEqId is filled later by
		// IniPlayerEquip.
		NowChooseEq = equipDefine.equip_pos.ep_weapons;
		
		// Each button sends the named message to this GameObject on click, so renaming a handler
		// method below breaks its button.
		if(UpgradeMsg){
			UpgradeMsg.target = this.gameObject;
			UpgradeMsg.functionName = "UpgradeEq";
			UpgradeMsg.trigger = UIButtonMessage.Trigger.OnClick;	
		}
		if(ReinforceMsg){
			ReinforceMsg.target = this.gameObject;
			ReinforceMsg.functionName = "ReinforceEq";
			ReinforceMsg.trigger = UIButtonMessage.Trigger.OnClick;	
		}
		if(ShowUpgradeUIMsg){
			ShowUpgradeUIMsg.target = this.gameObject;
			ShowUpgradeUIMsg.functionName = "ShowUpgradeUI";
			ShowUpgradeUIMsg.trigger = UIButtonMessage.Trigger.OnClick;	
		}
		if(ShowReinforceUIMsg){
			ShowReinforceUIMsg.target = this.gameObject;
			ShowReinforceUIMsg.functionName = "ShowReinforceUI";
			ShowReinforceUIMsg.trigger = UIButtonMessage.Trigger.OnClick;	
		}
		
		if(EndShowUpgradeUIMsg){
			EndShowUpgradeUIMsg.target = this.gameObject;
			EndShowUpgradeUIMsg.functionName = "EndShowUpgradeUI";
			EndShowUpgradeUIMsg.trigger = UIButtonMessage.Trigger.OnClick;	
		}
		if(EndShowReinforceUIMsg){
			EndShowReinforceUIMsg.target = this.gameObject;
			EndShowReinforceUIMsg.functionName = "EndReinforceUI";
			EndShowReinforceUIMsg.trigger = UIButtonMessage.Trigger.OnClick;	
		}
		if(obj_EquipLeft){
			EquipLeft = obj_EquipLeft.GetComponent<UIButtonTween>();
		}
		// The right-side objects carry several tweens, and tweenGroup 1 or 2 sorts them into
		// separate fields. Tweens with any other group are ignored, and if two share a group the
		// last one found wins.
		if(obj_EquipRight){
			UIButtonTween[] alltween = obj_EquipRight.GetComponents<UIButtonTween>();
			for(int i =0;i<alltween.Length;i++){
				if(alltween[i].tweenGroup==1){
					EquipRight1_group1 = alltween[i];	
				}else if(alltween[i].tweenGroup==2){
					EquipRight1_group2 = alltween[i];	
				}
			}	
		}
		if(obj_EquipRightAdd){
			UIButtonTween[] alltween2 = obj_EquipRightAdd.GetComponents<UIButtonTween>();
			for(int i =0;i<alltween2.Length;i++){
				if(alltween2[i].tweenGroup==1){
					EquipRight2_group1 = alltween2[i];	
				}else if(alltween2[i].tweenGroup==2){
					EquipRight2_group2 = alltween2[i];	
				}
			}	
		}
    }
	
	public void OpenUI()
	{
		// This must run before the highlight below: it clears every tile's highlight and refreshes
		// NowChooseEqId for the current position.
		IniPlayerEquip();
		int typ = (int)NowChooseEq;
		EqInfoList[typ-1].SetChoose(true);
		ShowEqInfo(NowChooseEq,NowChooseEqId);
		// Play(true) runs the opening tweens forward; ReturnOnClick and QuitUI run the same tweens
		// with Play(false).
		if(EquipLeft){
			EquipLeft.Play(true);	
		}
		if(EquipRight1_group1){
			EquipRight1_group1.Play(true);	
		}
		if(EquipRight2_group1){
			EquipRight2_group1.Play(true);	
		}
	}
	
	public void ReturnOnClick(GameObject fromObject)
	{
		if(EquipLeft){
			EquipLeft.Play(false);	
		}
		if(EquipRight1_group1){
			EquipRight1_group1.Play(false);	
		}
		if(EquipRight2_group1){
			EquipRight2_group1.Play(false);	
		}
		// After starting the closing tweens, control goes back by sending UIReturnBack to the
		// object that was clicked.
		fromObject.SendMessage("UIReturnBack");
	}
	
	/// <summary>
	/// Runs the same closing tweens as ReturnOnClick but notifies no object.
	/// </summary>
	public void QuitUI()
	{
		if(EquipLeft){
			EquipLeft.Play(false);	
		}
		if(EquipRight1_group1){
			EquipRight1_group1.Play(false);	
		}
		if(EquipRight2_group1){
			EquipRight2_group1.Play(false);	
		}
	}
	
	//初始化装备栏
	public void IniPlayerEquip()
	{
		int typ = 0;
		for(equipDefine.equip_pos i = equipDefine.equip_pos.ep_weapons;(int)i<=6;i++){
			equipBase EQ = dotaClient.Ins.theMe.getEquip(i);
			typ = (int)i;
			// Quality 0 or less is clamped to 1 before indexing the frame tables, so a quality-0
			// piece shows the quality-1 frame. The atlas always comes from entry 0.
			int EqQ = (int)EQ.data.quality;
			if(EqQ<=0){
				EqQ = 1;	
			}
			string EquipBgAtlasBase = equipDefine.InventoryQuality_Head_Bottom[0];
			string EquipBgAtlas = equipDefine.InventoryQuality_Head_Bottom[EqQ];
			string EquipEdgeAtlasBase = equipDefine.InventoryQuality_Head_Edge[0];
			string EquipEdgeAtlas = equipDefine.InventoryQuality_Head_Edge[EqQ];
			
			// Item id, level, clamped quality, icon and frame sprites go into the tile for this
			// position.
			EqInfoList[typ-1].setEquip(EQ.data.id,
			                           EQ.lvl,
			                           EqQ,
			                           EQ.data.icon_atlas,
			                           EQ.data.icon_spriteName,
			                           EquipBgAtlasBase,
			                           EquipBgAtlas,
			                           EquipEdgeAtlasBase,
			                           EquipEdgeAtlas);
			
			// Every tile is unhighlighted here, so callers must set the chosen one afterwards, as
			// OpenUI does.
			EqInfoList[typ-1].SetChoose(false);
			
			// Keeps NowChooseEqId in step with the item now equipped at the selected position.
			if(NowChooseEq == i){
				NowChooseEqId = EQ.data.id;
			}
		}
	}
	//更新一个装备
	void UpdataPosEquip(equipDefine.equip_pos thisid)
	{
		// Refreshes one tile the same way as IniPlayerEquip but leaves its highlight and
		// NowChooseEqId untouched. UpgradeEq uses it after a quality change.
		equipBase EQ = dotaClient.Ins.theMe.getEquip(thisid);
		int typ = (int)thisid;
		int EqQ = (int)EQ.data.quality;
		if(EqQ<=0){
			EqQ = 1;	
		}
		string EquipBgAtlasBase = equipDefine.InventoryQuality_Head_Bottom[0];
		string EquipBgAtlas = equipDefine.InventoryQuality_Head_Bottom[EqQ];
		string EquipEdgeAtlasBase = equipDefine.InventoryQuality_Head_Edge[0];
		string EquipEdgeAtlas = equipDefine.InventoryQuality_Head_Edge[EqQ];
		
		EqInfoList[typ-1].setEquip(EQ.data.id,
		                           EQ.lvl,
		                           EqQ,
		                           EQ.data.icon_atlas,
		                           EQ.data.icon_spriteName,
		                           EquipBgAtlasBase,
		                           EquipBgAtlas,
		                           EquipEdgeAtlasBase,
		                           EquipEdgeAtlas);
	}
	//点击左方装备
	public void ClickOneEq(equipDefine.equip_pos choosepos,int EqId)
	{
		// Clicking the tile already chosen does nothing, so the right panel is rebuilt only when
		// the position changes.
		if(NowChooseEq!=choosepos){
			int typ = (int)choosepos;
			// The new tile is highlighted before the old one is cleared; both index EqInfoList by
			// position minus one.
			EqInfoList[typ-1].SetChoose(true);
			typ = (int)NowChooseEq;
			EqInfoList[typ-1].SetChoose(false);
			// ShowEqInfo runs before the selection fields change, but it records its own
			// NowShowpos and NowEqId.
			ShowEqInfo(choosepos,EqId);
			NowChooseEq = choosepos;
			NowChooseEqId = EqId;
		}
	}
	
	//显示右方信息
	public void ShowEqInfo(equipDefine.equip_pos choosepos,int EqId)
	{
		List<string>   allDesInfo_name = new List<string>();
		List<string>   allDesInfo_data = new List<string>();
		List<string>   allDesInfo_Updata = new List<string>();
		
		List<string>   allNeedInfo_name = new List<string>();
		List<string>   allNeedInfo_data = new List<string>();
		List<string>   allNeedInfo_UpHasData = new List<string>();
		
		string EqName = string.Empty;
		string EqLevel = string.Empty;
		
		// These locals hide the fields of the same names, so this method leaves the cached upgrade
		// sprites untouched. Only GetEqUpgradeInfoFromDb writes those fields.
		string  ph_Atlas = string.Empty;
		string  ph_Sprite = string.Empty;
		
		string quality_atlasBG = string.Empty;
		string quality_spriteBG = string.Empty;
		string quality_atlasFG = string.Empty;
		string quality_spriteFG = string.Empty;
		NowShowpos = choosepos;
		NowEqId = EqId;
		// The returned quality is not clamped here, unlike the tile code. Quality 0 would index
		// Head_Bottom[0] and gets no name colour below.
		int Eqq = GetEqInfoFromDb(choosepos,EqId,ref allDesInfo_name,ref allDesInfo_data,ref allDesInfo_Updata,ref EqName,ref EqLevel,ref ph_Atlas,ref ph_Sprite,ref quality_atlasBG,ref quality_spriteBG,ref quality_atlasFG,ref quality_spriteFG);
		// The same call that fills the cost lists also decides whether reinforcing is allowed now.
		CanReinforceThisEq = GetEqUpNeedInfoFromDb(choosepos,EqId,ref allNeedInfo_name,ref allNeedInfo_data,ref allNeedInfo_UpHasData);
		
		if(EqInfo_BG){
			EqInfo_BG.atlas = lgAtlasMag.inst.GetThisAtlas(ph_Atlas);
			EqInfo_BG.spriteName = ph_Sprite;
		}
		if(EqInfo_QualityBG){
			EqInfo_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(quality_atlasBG);
			EqInfo_QualityBG.spriteName = quality_spriteBG;
		}
		if(EqInfo_QualityFG){
			EqInfo_QualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(quality_atlasFG);
			EqInfo_QualityFG.spriteName = quality_spriteFG;
		}
		if(EqInfo_Name){
			string NameColor =string.Empty;
			// The name colour is picked by Eqq-1. The bound check requires Eqq above 0 and below
			// Length, so Eqq equal to Length gets no colour tag.
			if(Eqq>0 && Eqq<UIStringMag.inst.UI_QualityFrontColor.Length){
				NameColor =UIStringMag.inst.UI_QualityFrontColor[Eqq-1];
			}
			EqInfo_Name.text =NameColor +  EqName;
			
		}
		
		if(EqInfo_Level){
			EqInfo_Level.text = "Lv." + EqLevel;
		}
		
		int ShowNum = 0;
				
		// Old rows are detached before Destroy because Destroy takes effect only at the end of the
		// frame. If they stayed parented, the Reposition call at the end of this method would
		// still lay them out.
		for(ShowNum = 0;Info_list!=null && ShowNum<Info_list.Length;ShowNum++){
			if(Info_list[ShowNum]!=null){
				Info_list[ShowNum].transform.parent  = null;
				Info_list[ShowNum].SetActive(false);
				UnityEngine.Object.Destroy(Info_list[ShowNum],0);
			}
		}
		// One slot per stat name. A name without matching data leaves its slot null, which the
		// destroy loop above skips on the next call.
		Info_list = new GameObject[allDesInfo_name.Count];
		
		for(ShowNum = 0;ShowNum<allDesInfo_name.Count;ShowNum++){
			if(ShowNum<allDesInfo_data.Count && EqInfo_prab){
				GameObject tempobj = UnityEngine.Object.Instantiate(EqInfo_prab) as GameObject;
				lgInfoItem tempScr = tempobj.GetComponent<lgInfoItem>();
				tempobj.transform.parent  = EqInfo_root.transform;
				tempobj.transform.localPosition = Vector3.zero;
				tempobj.transform.localScale = Vector3.one;
				if(tempScr){
					// Each row shows the stat name, the current value and the gain. With cur_value
					// 120 and add_value 135, the third field reads "+15".
					tempScr.SetShow(allDesInfo_name[ShowNum],allDesInfo_data[ShowNum],ShowAddStr + allDesInfo_Updata[ShowNum]);	
				}else{
					Debug.Log("lgInfoItem =null ");
				}
				Info_list[ShowNum] = tempobj;
			}
		}
		
		// Only the first cost entry is shown, as its required count rather than the amount held.
		// With no cost entries, the label is emptied.
		if(ReinforceMoney){
			if(allNeedInfo_data.Count>0){
				ReinforceMoney.text = allNeedInfo_data[0].ToString();	
			}else{
				ReinforceMoney.text = string.Empty;	
			}
		}
		
		// The grid is repositioned only after the new rows exist, so the layout follows the new
		// list.
		if(EqInfo_rootUIGrid){
			EqInfo_rootUIGrid.Reposition();		
		}else{
			Debug.Log("lgInfoItem =null ");
		}
		
	}
	
	void Update()
	{
		if(EqInfo_NeedReposition){
			if(EqInfo_rootUIGrid){
				EqInfo_rootUIGrid.Reposition();		
			}else{
				Debug.Log("lgInfoItem =null ");
			}
			EqInfo_NeedReposition = false;
		}
	}
	

	
	//获取装备信息
	public int GetEqInfoFromDb(equipDefine.equip_pos choosepos,int EqId,ref List<string>   Name,ref List<string>  data,ref List<string>  Updata,ref string EqName,ref string EqLevel,ref string ph_Atlas,ref string ph_Sprite,ref string  quality_atlasBG,ref string quality_spriteBG,ref string  quality_atlasFG,ref string quality_spriteFG)
	{
		// Looks up the equipped piece by position only; EqId plays no part in the lookup.
		equipBase EQ = dotaClient.Ins.theMe.getEquip(choosepos);
		List<equip_up_add_detail> tempinfo = EQ.get_lvl_up_detail();
		EqName = EQ.data.name;
		EqLevel = EQ.lvl.ToString();
		ph_Atlas = EQ.data.icon_atlas;
		ph_Sprite = EQ.data.icon_spriteName;
		int typ = (int)EQ.data.quality;
		quality_atlasBG = equipDefine.InventoryQuality_Head_Bottom[0];
		quality_spriteBG = equipDefine.InventoryQuality_Head_Bottom[typ];
		quality_atlasFG = equipDefine.InventoryQuality_Head_Edge[0];
		quality_spriteFG = equipDefine.InventoryQuality_Head_Edge[typ];
		float temptoshow =0f;
		// Each stat row gets its name from prop_descrip_cn by prop type, the current value, and
		// add_value minus cur_value as the gain. Results are appended, so callers must pass fresh
		// lists.
		for(int i = 0; i<tempinfo.Count;i++){
			int tempint = (int)tempinfo[i].prop_type;
			Name.Add(equipDefine.prop_descrip_cn[tempint]);
			temptoshow = tempinfo[i].cur_value;
			data.Add(temptoshow.ToString());
			temptoshow = tempinfo[i].add_value-tempinfo[i].cur_value;
			Updata.Add(temptoshow.ToString());
		}
		return typ;
	}
	
	//获取装备更换上限信息
	public bool GetEqUpNeedInfoFromDb(equipDefine.equip_pos choosepos,int EqId,ref List<string>   Name,ref List<string>   data,ref List<string>   UpHasData)
	{
		// Reinforcing is allowed only if every listed item is held in at least the required count
		// and the piece's level is below the player's level. For example, needing 3 of an item and
		// holding 2 gives false. An empty cost list leaves only the level check.
		bool Canup = true;
		equipBase EQ = dotaClient.Ins.theMe.getEquip(choosepos);
		List<item_up_need> tempinfo = EQ.get_lvl_up_need();
		for(int i = 0; i<tempinfo.Count;i++){
			int tempint = tempinfo[i].itemID;
			itemResourcesData tempRes = itemDataDB.Ins.getItemResource(tempint);
			int idhave =dotaClient.Ins.theMe.ask_item_count_by_id(tempint);
			Name.Add(tempRes.name);
			// data receives the required counts and UpHasData the held counts, both as strings in
			// the same order as Name.
			data.Add(tempinfo[i].itemCount.ToString());
			UpHasData.Add(idhave.ToString());
			if(tempinfo[i].itemCount>idhave){
				Canup = false;
			}
		}
		if(EQ.lvl>=dotaClient.Ins.theMe.lvl){
			Canup = false;
		}
		return Canup;
	}
	
	
	public void ReinforceEq()
	{
		//Send Reinforce Data
		if(CanReinforceThisEq){
			equipBase EQ = dotaClient.Ins.theMe.getEquip(NowShowpos);
			// The level cap is checked again from current data at click time, regardless of when
			// the flag was computed.
			if(EQ.lvl>=dotaClient.Ins.theMe.lvl){
				CanReinforceThisEq=false;
				return;
			}
			
			// The flag is cleared before the request so that the next refresh, not this handler,
			// decides whether another reinforce is allowed. ShowEqInfo recomputes it straight
			// after, from whatever the player object then reports.
			CanReinforceThisEq = false;
			// Reinforcing passes 1 as the second argument; UpgradeEq passes 2.
			dotaClient.Ins.theMe.ask_equip_lvl_up((int)NowShowpos,1);	
			
			//updata info
			ShowEqInfo(NowShowpos,NowEqId);
			NoticeMsg.Ins.CallNoticeMsg1Prefab("BT2",0);
		}else{
			// With the flag off, the notice key depends on the cause: BF3 when the piece has
			// reached the player's level, BF2 otherwise.
			equipBase EQ = dotaClient.Ins.theMe.getEquip(NowShowpos);
			if(EQ.lvl>=dotaClient.Ins.theMe.lvl){
				NoticeMsg.Ins.CallNoticeMsg1Prefab("BF3",0);
			}else{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("BF2",0);
			}
		}
	}
	
	
	//显示升级界面
	public void ShowUpgradeUI()
	{
		// The panel is activated before SetUpgradeUI fills it, and it shows NowShowpos, the item
		// last shown on the right.
		obj_Upgrade.SetActive(true);
		SetUpgradeUI(NowShowpos,NowEqId);
	}
	//关闭升级界面
	public void EndShowUpgradeUI()
	{
		obj_Upgrade.SetActive(false);
	}
	
	//升级按钮回调
	public void UpgradeEq()
	{
		// The flag is cleared on every accepted click. If quality_up_to_id is 0 or less, no
		// request is sent and the flag stays off until SetUpgradeUI runs again.
		if(CanUpgradeThisEq){
			CanUpgradeThisEq = false;
			
			equipBase EQ = dotaClient.Ins.theMe.getEquip(NowShowpos);
			if(EQ.data.quality_up_to_id>0){
				dotaClient.Ins.theMe.ask_equip_lvl_up((int)NowShowpos,2);	
				//updata info
				ShowEqInfo(NowShowpos,NowEqId);
				SetUpgradeUI(NowShowpos,NowEqId);
				UpdataPosEquip(NowShowpos);
				NoticeMsg.Ins.CallNoticeMsg1Prefab("BT3",0);
			}
		}else{
			equipBase EQ = dotaClient.Ins.theMe.getEquip(NowShowpos);
			// Orange quality gets DT1; any other blocked upgrade gets BF4.
			if(EQ.data.quality == equipDefine.equip_quality_type.eqt_orange){
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT1",0);
			}else{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("BF4",0);
			}
		}
	}
	
	//设置升级信息以及是否可以升级
	public void SetUpgradeUI(equipDefine.equip_pos Showpos,int EqId)
	{
		List<string>   UpDesInfo_name = new List<string>();
		List<string>   UpDesInfo_data = new List<string>();

		List<int>   UpNeedName = new List<int>();
		List<int>   UpNeedData = new List<int>();
		List<string>   UpNeedph_Atlas = new List<string>();
		List<string>   UpNeedph_Sprite = new List<string>();
		
		// This must run first: it sets IsMaxUpgrade and the current and next sprite fields read
		// below, and fills the stat lists.
		GetEqUpgradeInfoFromDb(Showpos,EqId,ref UpDesInfo_name,ref UpDesInfo_data);
		//检查是否满级 更换同成色装备信息
		int ShowNum =0;
		// A maxed item cannot be upgraded, so the low group is hidden, the max group is shown, and
		// only the current sprites are drawn.
		if(IsMaxUpgrade){
			CanUpgradeThisEq = false;
			for(ShowNum = 0;ShowNum<LowUpgrade_obj.Length;ShowNum++){
				LowUpgrade_obj[ShowNum].SetActive(false);
			}
			for(ShowNum = 0;ShowNum<MaxUpgrade_obj.Length;ShowNum++){
				MaxUpgrade_obj[ShowNum].SetActive(true);
			}
			if(EqMaxInfo_BG){
				EqMaxInfo_BG.atlas = lgAtlasMag.inst.GetThisAtlas(ph_Atlas);
				EqMaxInfo_BG.spriteName = ph_Sprite;
			}
			if(EqMaxInfo_QualityBG){
				EqMaxInfo_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(quality_atlasBG);
				EqMaxInfo_QualityBG.spriteName = quality_spriteBG;
			}
			if(EqMaxInfo_QualityFG){
				EqMaxInfo_QualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(quality_atlasFG);
				EqMaxInfo_QualityFG.spriteName = quality_spriteFG;
			}
		}else{
			// Only non-maxed items check item requirements; the four lists come back aligned by
			// index.
			CanUpgradeThisEq = GetEqUpgradeNeedInfoFromDb(Showpos,EqId,ref UpNeedName,ref UpNeedData,ref UpNeedph_Atlas,ref UpNeedph_Sprite);
			ShowNum =0;
			for(ShowNum = 0;ShowNum<LowUpgrade_obj.Length;ShowNum++){
				LowUpgrade_obj[ShowNum].SetActive(true);
			}
			for(ShowNum = 0;ShowNum<MaxUpgrade_obj.Length;ShowNum++){
				MaxUpgrade_obj[ShowNum].SetActive(false);
			}
			
			if(EqUpgradeInfo_BG){
				EqUpgradeInfo_BG.atlas = lgAtlasMag.inst.GetThisAtlas(ph_Atlas);
				EqUpgradeInfo_BG.spriteName = ph_Sprite;
			}
			if(EqUpgradeInfo_QualityBG){
				EqUpgradeInfo_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(quality_atlasBG);
				EqUpgradeInfo_QualityBG.spriteName = quality_spriteBG;
			}
			if(EqUpgradeInfo_QualityFG){
				EqUpgradeInfo_QualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(quality_atlasFG);
				EqUpgradeInfo_QualityFG.spriteName = quality_spriteFG;
			}
			
			if(EqUpgradeInfo_NextBG){
				// An empty atlas name sets the atlas to null rather than looking up an empty name.
				if(Nextph_Atlas!=string.Empty){
					EqUpgradeInfo_NextBG.atlas = lgAtlasMag.inst.GetThisAtlas(Nextph_Atlas);		
				}else{
					EqUpgradeInfo_NextBG.atlas = null;	
				}
				
				EqUpgradeInfo_NextBG.spriteName = Nextph_Sprite;
			}
			if(EqUpgradeInfo_NextQualityBG){
				if(Nextquality_atlasBG!=string.Empty){
					EqUpgradeInfo_NextQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(Nextquality_atlasBG);	
				}else{
					EqUpgradeInfo_NextQualityBG.atlas = null;	
				}
				
				EqUpgradeInfo_NextQualityBG.spriteName = Nextquality_spriteBG;
			}
			if(EqUpgradeInfo_NextQualityFG){
				if(Nextquality_atlasFG!=string.Empty){
					EqUpgradeInfo_NextQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(Nextquality_atlasFG);	
				}else{
					EqUpgradeInfo_NextQualityFG.atlas = null;	
				}
				
				EqUpgradeInfo_NextQualityFG.spriteName = Nextquality_spriteFG;
			}
		}
		

		
		//Destry obj
		for(ShowNum = 0;UpgradeInfo_list!=null && ShowNum<UpgradeInfo_list.Length;ShowNum++){
			if(UpgradeInfo_list[ShowNum]!=null){
				// Uses the same detach-then-destroy order as ShowEqInfo, so the grids below do not
				// lay out the old entries.
				UpgradeInfo_list[ShowNum].transform.parent  = null;
				UpgradeInfo_list[ShowNum].SetActive(false);
				UnityEngine.Object.Destroy(UpgradeInfo_list[ShowNum],0);
			}
		}
		for(ShowNum = 0;UpgradeNeedInfo_list!=null && ShowNum<UpgradeNeedInfo_list.Length;ShowNum++){
			if(UpgradeNeedInfo_list[ShowNum]!=null){
				UpgradeNeedInfo_list[ShowNum].transform.parent  = null;
				UpgradeNeedInfo_list[ShowNum].SetActive(false);
				UnityEngine.Object.Destroy(UpgradeNeedInfo_list[ShowNum],0);
			}
		}
		
		UpgradeInfo_list = new GameObject[UpDesInfo_name.Count];
		UpgradeNeedInfo_list = new GameObject[UpNeedName.Count];
		
		//new
		for(ShowNum = 0;ShowNum<UpDesInfo_name.Count;ShowNum++){
			if(ShowNum<UpDesInfo_data.Count && obj_UpgradeInfoPrab){
				GameObject tempobj = UnityEngine.Object.Instantiate(obj_UpgradeInfoPrab) as GameObject;
				lgInfoItem tempScr = tempobj.GetComponent<lgInfoItem>();
				tempobj.transform.parent  = EqUpgrade_root.transform;
				tempobj.transform.localPosition = Vector3.zero;
				tempobj.transform.localScale = Vector3.one;
				if(tempScr){
					// Stat rows here show only a name and a value, with no gain field.
					tempScr.SetShow(UpDesInfo_name[ShowNum],UpDesInfo_data[ShowNum]);	
				}else{
					Debug.Log("lgInfoItem =null ");
				}
				UpgradeInfo_list[ShowNum] = tempobj;
			}
		}
		for(ShowNum = 0;ShowNum<UpNeedName.Count;ShowNum++){
			if(ShowNum<UpNeedData.Count && EqUpgrade_prefab){
				GameObject tempobj = UnityEngine.Object.Instantiate(EqUpgrade_prefab) as GameObject;
				lgInfoItem tempScr = tempobj.GetComponent<lgInfoItem>();
				tempobj.transform.parent  = EqUpgrade_Needroot.transform;
				tempobj.transform.localPosition = Vector3.zero;
				tempobj.transform.localScale = Vector3.one;
				if(tempScr){
					tempScr.SetShowIcon(UpNeedph_Atlas[ShowNum],UpNeedph_Sprite[ShowNum]);	
					// UpNeedName holds the held count and UpNeedData the required count, so the
					// text reads held/needed. Holding 4 of 3 gives a green "4/3"; holding 1 of 3
					// gives a red "1/3".
					string tttttt =  UpNeedName[ShowNum] + "/" + UpNeedData[ShowNum];
					if(UpNeedName[ShowNum]>=UpNeedData[ShowNum]){
						tttttt = UIStringMag.inst.UI_GreenColor + tttttt;
					}else{
						tttttt = UIStringMag.inst.UI_RedColor + tttttt;
					}
					tempScr.SetShow(tttttt); 
				}else{
					Debug.Log("lgInfoItem =null ");
				}
				UpgradeNeedInfo_list[ShowNum] = tempobj;
			}
		}
		//reposition
		if(EqUpgrade_rootUIGrid){
			// Both grids are repositioned only after all their rows exist.
			EqUpgrade_rootUIGrid.Reposition();		
		}else{
			Debug.Log("EqUpgrade_rootUIGrid =null ");
		}
		if(EqUpgrade_NeedrootUIGrid){
			EqUpgrade_NeedrootUIGrid.Reposition();
		}else{
			Debug.Log("EqUpgrade_NeedrootUIGrid =null ");
		}
	}
	
	//获取升级前后基础信息
	void GetEqUpgradeInfoFromDb(equipDefine.equip_pos Showpos,int EqId,ref List<string>   Name,ref List<string>  data)
	{
		equipBase EQ = dotaClient.Ins.theMe.getEquip(Showpos);
		List<equip_up_add_detail> tempinfo = new List<equip_up_add_detail>(0);

		ph_Atlas = EQ.data.icon_atlas;
		ph_Sprite = EQ.data.icon_spriteName;
		
		int typ = (int)EQ.data.quality;
		// Quality 5 or above counts as maxed, and the stats shown are the current ones. Below 5,
		// the stats are those after a quality upgrade, and the next sprites come from index
		// quality+1: quality 3 shows frame 3 now and frame 4 next.
		if(typ>=5){
			IsMaxUpgrade = true;
			tempinfo = EQ.get_cur_detail();
		}else{
			IsMaxUpgrade = false;
			tempinfo = EQ.get_quality_up_detail();
		}
		quality_atlasBG = equipDefine.InventoryQuality_Head_Bottom[0];
		quality_spriteBG = equipDefine.InventoryQuality_Head_Bottom[typ];
		quality_atlasFG = equipDefine.InventoryQuality_Head_Edge[0];
		quality_spriteFG = equipDefine.InventoryQuality_Head_Edge[typ];
		float temptoshow = 0.0f;
		if(IsMaxUpgrade){
			Nextph_Atlas = string.Empty;
			Nextph_Sprite = string.Empty;
			
			Nextquality_atlasBG = string.Empty;
			Nextquality_spriteBG = string.Empty;
			Nextquality_atlasFG = string.Empty;
			Nextquality_spriteFG = string.Empty;
			for(int i = 0; i<tempinfo.Count;i++){
				int tempint = (int)tempinfo[i].prop_type;
				Name.Add(equipDefine.prop_descrip_cn[tempint]);
				// Maxed rows show cur_value from the current detail.
				temptoshow=tempinfo[i].cur_value;
				data.Add(temptoshow.ToString());
			}
		}else{
			// The next-quality preview reuses the same icon and atlases; only the frame sprite
			// names advance one quality step.
			Nextph_Atlas = ph_Atlas;
			Nextph_Sprite = ph_Sprite;
			
			Nextquality_atlasBG = quality_atlasBG;
			Nextquality_spriteBG = equipDefine.InventoryQuality_Head_Bottom[typ+1];
			Nextquality_atlasFG = quality_atlasFG;
			Nextquality_spriteFG = equipDefine.InventoryQuality_Head_Edge[typ+1];
			
			for(int i = 0; i<tempinfo.Count;i++){
				int tempint = (int)tempinfo[i].prop_type;
				Name.Add(equipDefine.prop_descrip_cn[tempint]);
				// Non-maxed rows show add_value from the quality-up detail as the value.
				temptoshow = tempinfo[i].add_value;
				data.Add(temptoshow.ToString());
			}
		}
		
	}
	
	//获取升级条件
	bool GetEqUpgradeNeedInfoFromDb(equipDefine.equip_pos Showpos,int EqId,ref List<int>   UpNeedName,ref List<int>   UpNeedData,ref List<string>   UpNeedph_Atlas,ref List<string>   UpNeedph_Sprite)
	{
		// Upgrading is allowed only when every required item is held in at least its count. Unlike
		// the reinforce check there is no level test, and an empty list allows it.
		bool Canup = true;
		equipBase EQ = dotaClient.Ins.theMe.getEquip(Showpos);
		List<item_up_need> tempinfo = EQ.get_quality_up_need();
		for(int i = 0; i<tempinfo.Count;i++){
			int tempint = tempinfo[i].itemID;
			itemResourcesData tempRes = itemDataDB.Ins.getItemResource(tempint);
			int idhave =dotaClient.Ins.theMe.ask_item_count_by_id(tempint);
			// The held count goes into UpNeedName and the required count into UpNeedData; icons
			// come from each item's resource entry.
			UpNeedName.Add(idhave);
			UpNeedData.Add(tempinfo[i].itemCount);
			UpNeedph_Atlas.Add(tempRes.icon_atlas);
			UpNeedph_Sprite.Add(tempRes.icon_spriteName);
			if(tempinfo[i].itemCount>idhave){
				Canup = false;
			}
		}
		
		return Canup;
	}
}
