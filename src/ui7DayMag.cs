/*
 * A Unity NGUI panel that lists the unclaimed entries of one of three reward lists (sort 0 uses
 * list_logins, 1 uses list_pays, anything else uses list_first_pays), shows up to four reward
 * icons for the selected entry, and animates them. open7Day resets state, builds one list button
 * per unclaimed reward through addEls, selects the first through onElsClick, loads a role model
 * and starts a camera move. onElsClick fills the four icon slots through paiItem and addItem, and
 * Update then raises those icons from below. A successful claim event reaches lingquResult, which
 * rebuilds the list and, while icons are showing, starts flyGetItemsAnim. Update runs that as a
 * two-phase animation: the icons rise, then fly one by one to an end point, and the first entry is
 * selected again. elsList and nowRewardList stay index-aligned, and the button index, prevData and
 * the per-slot arrays all depend on that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single live instance kept in inst; the object hides itself in Awake and is shown again by
/// open7Day.
/// </summary>
public class ui7DayMag : MonoBehaviour {
	public GameObject		elmPreb;
	/// <summary>
	/// Per-slot particle prefabs: itemFx1 plays when icons appear, itemFx2 when the claim animation
	/// starts, and itemFx3 is parented under lingquBtn and plays when an icon reaches the end
	/// point.
	/// </summary>
	public GameObject		itemFx1Preb, itemFx2Preb, itemFx3Preb;
	public GameObject		camera1, camera2;
	/// <summary>
	/// Start and end points for the two cameras; Update lerps each camera between them over
	/// moveCameraTime.
	/// </summary>
	public GameObject		cameraPoint1, cameraPoint2;
	public GameObject		cameraPointE1, cameraPointE2;
	public GameObject		lingquBtn, lijichongzhiBtn, lingquBlock;
	public GameObject		BackButtonImg;
	public GameObject		shangjiantou,xiajiantou;
	public GameObject		zuantubiao;
	/// <summary>
	/// The four icon slots. Every per-slot array is sized 4, and addItem stops at four, so rewards
	/// beyond the fourth get no slot.
	/// </summary>
	public GameObject[]		iiei = new GameObject[4];
	public GameObject		FirstChargeDiscription;	
	public GameObject		jiangpingIconMiddlePos;
	public GameObject		jiangpingIconMiddleEndPos;
	
	/// <summary>
	/// Horizontal distance between icon centres; onElsClick centres the row on
	/// jiangpingIconMiddlePos using this spacing.
	/// </summary>
	public float			jiangpingIconWidth = 70.0f;
	/// <summary>
	/// Icons start this far below y = 0 and rise by tdown = v*t + a*t*t/2. With the defaults (80.3
	/// and -10.3), 80 = 80.3t - 5.15t² gives t ≈ 1.07 s to reach y = 0.
	/// </summary>
	public float			flyOutDownDist = 80.0f;
	public float			flyOutSudu = 80.3f;
	public float			flyOutAddSudu = -10.3f;
	/// <summary>
	/// Phase 0 of the claim animation raises icons to this y at flyGetSudu per second; with the
	/// defaults, 200 / 80.3 ≈ 2.49 s.
	/// </summary>
	public float			flyGetUpDist = 200.0f;
	/// <summary>
	/// Phase 0 grows icons from orgItemScale to flyGetUpItemScale, and phase 1 shrinks them from
	/// flyGetUpItemScale to flyGetUpItemScale2 as they arrive.
	/// </summary>
	public float			flyGetUpItemScale = 1.15f;
	public float			flyGetUpItemScale2 = 0.35f;
	public float			orgItemScale = 1f;
	/// <summary>
	/// Flight progress is moveArriveAge / flyGetArriveTime, clamped to 1; the icon arrives when
	/// this reaches 1.
	/// </summary>
	private float			flyGetArriveTime = 0.4f;
	/// <summary>
	/// Gap between launching successive icons in phase 1.
	/// </summary>
	private float			flyGetJiangeTime = 0.15f;
	/// <summary>
	/// Flight progress grows by deltaTime times this speed, and the speed drops by deltaTime *
	/// flyGetUpItemAddSpeed2Sub each frame. With 1.2 and 0.1, age ≈ 1.2t - 0.05t² reaches 0.4 at
	/// about t ≈ 0.34 s.
	/// </summary>
	public float			flyGetUpItemAddSpeed2 = 1.2f;
	public float			flyGetUpItemAddSpeed2Sub = 0.1f;
	/// <summary>
	/// recEvent3 forwards this method name on returnReciv after closing; open7Day clears
	/// returnReciv, so a caller must set it after opening.
	/// </summary>
	public string			returnRecivFuncName = string.Empty;
	public float			flyGetSudu = 80.3f;
	private float			moveCameraTime = 1f;
	
	static public ui7DayMag	inst = null;

	public GameObject	roleModuleDir;
	public UILabel		biaoti;
	public UILabel		biaoti2;
	public UILabel		descripTol;
	public UIGrid		xiangDir;
	public TweenPosition	LeftBigPanel;
	public UIScrollBar	scrollBar;
	/// <summary>
	/// Per-digit offset used to shift the gem icons, so they sit left of numbers of varying length.
	/// </summary>
	public float 		charGemWidth = 10.0f;
	public GameObject 	returnReciv;
	public GameObject	RedSprite;
	/// <summary>
	/// Animation switches that Update polls; flyGetJiang2 is the phase (0 rising, 1 flying) while
	/// flyGetJiang1 is true.
	/// </summary>
	private bool		playMoveCamera = false;
	private bool		flyOutJiang = false;
	private bool		flyGetJiang1 = false;
	private int			flyGetJiang2 = 0;
	/// <summary>
	/// True for a slot while its icon is in flight during phase 1.
	/// </summary>
	private bool[]		moveArriveFlag = new bool[4] { false, false, false, false };
	/// <summary>
	/// Number of filled icon slots, 0 to 4. addItem uses it as the next slot index, and
	/// lingquResult uses it to decide whether there are icons to animate.
	/// </summary>
	private int			curItemNumber = 0;
	private int			curPackSortNumber = 0;
	private int			curBabyPackSortNumber = 0;
	private int			curSort;
	/// <summary>
	/// Next slot to launch in phase 1.
	/// </summary>
	private int			moveIdx = 0;
	/// <summary>
	/// Original x of the gem icon next to the title, captured in Awake so each open shifts from the
	/// same base.
	/// </summary>
	private float		zuantubiao_chushi;
	private float		moveCameraAge = 0.0f;
	private float		moveAge = 0f;
	private float[]		moveArriveAge = new float[4];
	private float[]		moveArriveAddSpeed = new float[4];
	private string		moduleName = string.Empty;
	private string[]	moduleAction;
	/// <summary>
	/// The list button currently highlighted; onElsClick compares against it to skip repeat
	/// selections.
	/// </summary>
	private GameObject  prevEls = null;
	/// <summary>
	/// List buttons in the order they were added; entry n belongs to nowRewardList[n].
	/// </summary>
	private List<GameObject>
						elsList = new List<GameObject>();
	private GameObject	curObj = null;
	/// <summary>
	/// Index of the selected entry, or -1 when none; lingqu refuses to act while it is negative.
	/// </summary>
	private int			prevData = -1;
	private ParticleSystem[]
						itemFx1 = new ParticleSystem[4]{null,null,null,null},
						itemFx2 = new ParticleSystem[4]{null,null,null,null},
						itemFx3 = new ParticleSystem[4]{null,null,null,null};
	/// <summary>
	/// Data behind each slot, shown in a popup on press. paiItem sets one kind per slot, and the
	/// press handlers check them in the order god equip, item resource, item, role.
	/// </summary>
	private godEquipData[] iieiGEData = new godEquipData[4]{null,null,null,null};
	private itemResourcesData[] iieiIRData = new itemResourcesData[4]{null,null,null,null};
	private itemData[] iieiIData = new itemData[4]{null,null,null,null};
	private normalRoleBase[] iieiNRBData = new normalRoleBase[4]{null,null,null,null};
	private xdRolePropSpc.exmodeSetActQunTyp satQun = null;
	/// <summary>
	/// Scroll panel position and clip range from Awake; they are restored whenever the list is
	/// rebuilt so it starts at the top.
	/// </summary>
	private Vector3		PanelPos;
	private UIDraggablePanel movePanel;
	private Vector4		movePanelClipRange = Vector4.zero;
	/// <summary>
	/// Only the unclaimed rewards, in list order; this is what the buttons index into.
	/// </summary>
	private List<speRewardBase> nowRewardList = new List<speRewardBase>(0);
	private List<speRewardBase> rewardList;
	private Vector3[]		moveArrivePos = new Vector3[4]{Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero};
	/// <summary>
	/// The button atlases and their gray copies, built once in open7Day and swapped onto the claim
	/// button to show enabled or disabled.
	/// </summary>
	private UIAtlas lingquAtlasOrg;
	private UIAtlas lingquAtlasGray;
	private UIAtlas lijichongzhiAtlasOrg;
	private UIAtlas lijichongzhiAtlasGray;

	void Awake() {
		inst = this;
		// The scroll panel is found by a fixed child path, which must exist under this object.
		movePanel = transform.FindChild("50Camera_UI(2D)/Anchor_Left/Panel_Left/Panel_LoginList").GetComponent<UIDraggablePanel>();
		PanelPos = movePanel.transform.localPosition;
		movePanelClipRange = movePanel.GetComponent<UIPanel>().clipRange;

		// Hidden until open7Day. The gameEventCenter listeners below are registered anyway, so
		// claim results still reach lingquResult.
		base.gameObject.SetActive(false);
		// Both claim events go to lingquResult, which treats 0 as success.
		gameEventCenter<int>.AddListener(gameEventCenter.REWARD_LOGIN_SUCC, lingquResult);
		gameEventCenter<int>.AddListener(gameEventCenter.REWARD_PAY_SUCC, lingquResult);
		// Read before any open shifts the icon, so later shifts always start from the original x.
		zuantubiao_chushi = zuantubiao.transform.localPosition.x;
	}

	void OnDestroy() {
		elmPreb = null;
		itemFx1Preb = null;
		itemFx2Preb = null;
		itemFx3Preb = null;
		// Unregisters the same handlers Awake added, so a destroyed panel no longer receives claim
		// events.
		gameEventCenter<int>.RemoveListener(gameEventCenter.REWARD_LOGIN_SUCC, lingquResult);
		gameEventCenter<int>.RemoveListener(gameEventCenter.REWARD_PAY_SUCC, lingquResult);
	}

	/// <summary>
	/// Opens the panel for sort 0 (login), 1 (pay) or another value (first pay), rebuilding the
	/// list, the icon slots, the buttons and the role model.
	/// </summary>
	public void open7Day(string _moduleName, string[] _moduleAction, int sort) 
	{
		// For login rewards, the caller's model name and actions are replaced by the ones
		// rewardMgr holds.
		if(sort ==0 ){
			_moduleName = rewardMgr.Ins.moduleName;
			_moduleAction = rewardMgr.Ins.moduleAction;
		}
		playMoveCamera = false;
		flyOutJiang = false;
		flyGetJiang1 = false;
		returnReciv = null;
		prevEls = null;
		curItemNumber = 0;
		prevData = -1;
		curSort = sort;
		nowRewardList.Clear();
		BackButtonImg.transform.localScale = new Vector3(90, 63, 1);
		base.gameObject.SetActive(true);
		// Only the references are dropped, so addItem instantiates fresh itemFx1 and itemFx2
		// objects; itemFx3 references are kept.
		for(int i = 0; i < 4; i++)
		{
			itemFx1[i]	= null;
			itemFx2[i]	= null;
		}
		
		if(curSort == 0){
			rewardList = rewardMgr.Ins.list_logins;
		}else if(curSort == 1){
			rewardList = rewardMgr.Ins.list_pays;
		}else{
			rewardList = rewardMgr.Ins.list_first_pays;
		}

		// addEls skips claimed entries and numbers buttons by elsList.Count, so button indexes
		// follow nowRewardList rather than rewardList.
		for(int i =0;i < rewardList.Count; ++i)
		{
			addEls(xiangDir.gameObject, i, rewardList[i]);
		}
		if(nowRewardList.Count < 1)
		{

		}
		else
		{
			// Lays out the grid, then puts the scroll panel back at its Awake position and clip so
			// the list shows from the start.
			xiangDir.Reposition();
			if(movePanel.panel)
			{
				movePanel.gameObject.transform.localPosition = PanelPos;
				movePanel.panel.clipRange = movePanelClipRange;
			}
		}
		shangjiantou.SetActive (false);
		xiajiantou.SetActive (false);
		lingquBlock.SetActive (false);
		FirstChargeDiscription.SetActive (false);
		// The gray atlases are made only on the first open and reused afterwards.
		if(lingquAtlasOrg == null)
		{
			UISprite sprite = lingquBtn.transform.FindChild("Panel_IMG/IMG_Hero0").GetComponent<UISprite>();
			lingquAtlasOrg = sprite.atlas;
			lingquAtlasGray = lgAtlasMag.transGrayAtlas(lingquAtlasOrg);
		}
		if(lijichongzhiAtlasOrg == null)
		{
			UISprite sprite = lijichongzhiBtn.transform.FindChild("Panel_IMG/IMG_Hero0").GetComponent<UISprite>();
			lijichongzhiAtlasOrg = sprite.atlas;
			lijichongzhiAtlasGray = lgAtlasMag.transGrayAtlas(lijichongzhiAtlasOrg);
		}
		// The login title shows days as login_days/login_days_total; other sorts show buy_rmb and
		// move the gem left by one charGemWidth per digit. For example, buy_rmb 1500 has 4 digits,
		// so x = zuantubiao_chushi - 40 with the default width.
		if(sort ==0) {
			biaoti.transform.parent.gameObject.SetActive(true);
			biaoti.text = UIStringMag.inst.Denglutianshu;
			biaoti2.text = rewardMgr.Ins.login_days + "/" + rewardMgr.Ins.login_days_total;
			zuantubiao.SetActive(false);
		}else{
			biaoti.transform.parent.gameObject.SetActive(false);
			biaoti.text = UIStringMag.inst.chongzhishu;
			biaoti2.text = string.Empty+ rewardMgr.Ins.buy_rmb;
			zuantubiao.SetActive(true);
			Vector3 pos = zuantubiao.transform.localPosition;
			pos.x = zuantubiao_chushi - charGemWidth * (float)rewardMgr.Ins.buy_rmb.ToString().Length;
			zuantubiao.transform.localPosition = pos;
		}
		// Sort 2 shows the left panel at its reset state without playing the tween and shows the
		// first-charge description; the other sorts play the tween forward.
		if(sort ==2) {
			LeftBigPanel.gameObject.SetActive(true);
			LeftBigPanel.Reset();
			FirstChargeDiscription.SetActive (true);			
		}else{
			LeftBigPanel.gameObject.SetActive(true);
			LeftBigPanel.Reset();
			LeftBigPanel.Play(true);
			FirstChargeDiscription.SetActive (false);			
		}
		// Starts the camera move that Update runs over moveCameraTime, from the start points set
		// just below.
		playMoveCamera = true;
		moveCameraAge = 0f;

		camera1.transform.localPosition = cameraPoint1.transform.localPosition;
		camera2.transform.localPosition = cameraPoint2.transform.localPosition;
		// With at least one unclaimed entry, the first is selected, and onElsClick sets the claim
		// button's collider and atlas from its progress.
		if(elsList.Count > 0)
		{
			onElsClick("0");
			if(curSort ==2) {
				// The recharge button's collider is re-enabled here, since flyGetItemsAnim and an
				// empty onElsClick disable it.
				lijichongzhiBtn.GetComponent<BoxCollider>().enabled = true;
				lijichongzhiBtn.SetActive(true);
				lingquBtn.SetActive(false);
			}else{
				lijichongzhiBtn.SetActive(false);
				lingquBtn.SetActive(true);
			}
			RedSprite.SetActive(true);
			descripTol.gameObject.SetActive(true);
		}
		else
		{
			// No unclaimed entries: every slot and its effects are hidden and the action buttons
			// are removed.
			for(int i = 0; i < 4; i++)
			{
				iiei[i].SetActive(false);
				iieiGEData[i]	=  null;
				iieiIRData[i]	=  null;
				iieiIData[i]	=  null;
				iieiNRBData[i]	=  null;
				if(itemFx1[i] != null)
				{
					itemFx1[i].gameObject.SetActive(false);
					itemFx1[i].Stop();
				}
				if(itemFx2[i] != null)
				{
					itemFx2[i].gameObject.SetActive(false);
					itemFx2[i].Stop();
				}
			}
			lingquBtn.SetActive(false);
			lijichongzhiBtn.SetActive(false);
			RedSprite.SetActive(false);
			descripTol.gameObject.SetActive(false);
		}

		this.moduleName = _moduleName;
		this.moduleAction = _moduleAction;
		// The role model is built from the asset bundle; g_Explorer stays true only while it is
		// being set up.
		GameObject theObj = resourceBundleMgr.myInst.createObjectFromAssetBundle("/ResourcesBundles/Role/", moduleName,false);
		if(theObj != null)
		{
			xdRolePropSpc.xdRoleExplorer.g_Explorer = true;
			curObj = GameObject.Instantiate(theObj) as GameObject;
			resourceBundleMgr.myInst.addAssetBundle(moduleName);
			xdRolePropSpc.exmodeInputTyp prop;
			prop.weaponName = string.Empty;
			prop.objParent = roleModuleDir;
			prop.yangShi = 5;
			prop.zeroPos = true;

			// The action set is built from the passed actions with both its times fixed at 4.
			satQun = xdRolePropSpc.exmodeSetActQunTyp.setSatQun(_moduleAction);
			if(satQun != null) {
				satQun.useRoot3 = false;
				satQun.minTime = satQun.maxTime = 4f;
			}

			// The model needs a child named lbi. If lbi has no xdBaseRoleLogic component, the
			// instance is handed back to removeBundle and no model is kept.
			GameObject lbi = curObj.transform.Find("lbi").gameObject;
			if(lbi.GetComponent("xdBaseRoleLogic")) {
				lbi.SendMessage("explorerModeSetAct", satQun);
				lbi.SendMessage("initForExplorer", prop);
			}
			else {
				resourceBundleMgr.myInst.removeBundle(moduleName, curObj);
				curObj = null;
			}
			xdRolePropSpc.xdRoleExplorer.g_Explorer = false;
		}
		// For sort 2 this runs after onElsClick, so it overrides the description and red marker
		// that onElsClick set.
		if(sort == 2) {
			RedSprite.SetActive(false);
			descripTol.text = string.Empty;
		}
		// Hands recEvent2 on this object to uiScreenGuoChang.diaoyong; recEvent2 calls
		// closeDiaoyong.
		uiScreenGuoChang.inst.diaoyong("recEvent2", base.gameObject, 1f, true);
	}
	/// <summary>
	/// Adds one list button for an unclaimed reward and appends it with its reward to the two
	/// aligned lists; claimed rewards add nothing.
	/// </summary>
	private void addEls(GameObject parent, int idx, speRewardBase srb)
	{
		if(srb.is_get)
			return;
		GameObject newOne = GameObject.Instantiate(elmPreb) as GameObject;
		newOne.transform.parent			= parent.transform;
		newOne.transform.localPosition	= Vector3.zero;
		newOne.transform.localScale		= Vector3.one;
		UIDuButton theBtn = newOne.GetComponent<UIDuButton>();
		// The button sends this index string to onElsClick on this object when pressed.
		theBtn.SomeData = string.Empty + elsList.Count;
		theBtn.CallBackFun	= "onElsClick";
		theBtn.RecObj			= base.gameObject;
		newOne.transform.FindChild("IMG_Best").gameObject.SetActive(srb.is_zhongdian);
		newOne.transform.FindChild("BG_Active").gameObject.SetActive(false);
		GameObject gem = newOne.transform.FindChild("IMG_Gem").gameObject;
		gem.SetActive(curSort != 0);
		UILabel daysname = newOne.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
		if(curSort == 0) {
			newOne.transform.FindChild("Label_GetReward").gameObject.SetActive(false);
			newOne.transform.FindChild("Recharge").gameObject.SetActive(false);
			daysname.text = UIStringMag.inst.Denglu + srb.refData.required + UIStringMag.inst.s_tian;
		}else{ 
			daysname.text = string.Empty;
			gem.gameObject.SetActive(false);
			// Pay sorts show the amount still missing. For example, required 100 with buy_rmb 30
			// shows 70; with buy_rmb 120 the difference is not positive, so the reached label is
			// shown instead.
			if(srb.refData.required  - rewardMgr.Ins.buy_rmb > 0){
				newOne.transform.FindChild("Label_GetReward").gameObject.SetActive(false);
				newOne.transform.FindChild("Recharge").FindChild("Label").GetComponent<UILabel>().text = (srb.refData.required - rewardMgr.Ins.buy_rmb).ToString();
			}else{
				newOne.transform.FindChild("Label_GetReward").gameObject.SetActive(true);
				newOne.transform.FindChild("Label_GetReward").GetComponent<UILabel>().text = UIStringMag.inst.dacheng;
				newOne.transform.FindChild("Recharge").gameObject.SetActive(false);
			}
		}
		// Shifts the gem left by charGemWidth for each digit beyond the first: required 100 has 3
		// digits, so it moves 20 with the default width. Each button is a new instance, so shifts
		// do not accumulate.
		if(curSort != 0){
			Vector3 dpos = gem.transform.localPosition;
			dpos.x -= charGemWidth * ((float)srb.refData.required.ToString().Length-1);
			gem.transform.localPosition = dpos;
		}
		elsList.Add(newOne);
		nowRewardList.Add(srb);
	}
	/// <summary>
	/// Selects the entry whose index arrives as a string, sets the claim button from its progress,
	/// and refills and animates the icon slots for it.
	/// </summary>
	private void onElsClick(string sdata)
	{
		//-----隐藏掉上一页的奖品
		curItemNumber = 0;
		curPackSortNumber = 0;
		curBabyPackSortNumber = 0;
		// With no entries there is nothing to select: slots are cleared, the selection is reset,
		// and both action buttons are disabled.
		if(nowRewardList.Count < 1) 
		{
			for(int i=0; i<4; i++)
			{
				iiei[i].SetActive(false);
				iieiGEData[i]	=  null;
				iieiIRData[i]	=  null;
				iieiIData[i]	=  null;
				iieiNRBData[i]	=  null;
				if(itemFx1[i] != null)
				{
					itemFx1[i].gameObject.SetActive(false);
					itemFx1[i].Stop();
				}
				if(itemFx2[i] != null)
				{
					itemFx2[i].gameObject.SetActive(false);
					itemFx2[i].Stop();
				}
			}
			prevEls = null;
			prevData = -1;
			lingquBtn.GetComponent<BoxCollider>().enabled = false;
			lijichongzhiBtn.GetComponent<BoxCollider>().enabled = false;
			UISprite sprite = lingquBtn.transform.FindChild("Panel_IMG/IMG_Hero0").GetComponent<UISprite>();
			sprite.atlas = lingquAtlasGray;
			return ;
		}
		// The string must parse as an index below nowRewardList.Count, otherwise Parse or the list
		// access throws.
		int	sdata1 = int.Parse(sdata);
		speRewardBase	srb = nowRewardList[sdata1];
		// Claiming is enabled only once curProgress reaches refData.required; otherwise the button
		// loses its collider and shows the gray atlas.
		if(srb.curProgress < srb.refData.required)
		{
			lingquBtn.GetComponent<BoxCollider>().enabled = false;
			UISprite sprite = lingquBtn.transform.FindChild("Panel_IMG/IMG_Hero0").GetComponent<UISprite>();
			sprite.atlas = lingquAtlasGray;
		}
		else
		{
			lingquBtn.GetComponent<BoxCollider>().enabled = true;
			UISprite sprite = lingquBtn.transform.FindChild("Panel_IMG/IMG_Hero0").GetComponent<UISprite>();
			sprite.atlas = lingquAtlasOrg;
		}
		int	sdata2 = int.Parse(sdata);
		speRewardBase	srb2 = nowRewardList[sdata2];
		GameObject	newOne = elsList[sdata2];
		prevData = sdata2;
		// Reselecting the current entry stops here, after the claim button state has been
		// refreshed.
		if(prevEls == newOne)		return;
		if(prevEls)
		{
			prevEls.transform.GetComponent<UIDuButton>().SetChoose(false);
			prevEls.transform.FindChild("BG_Active").gameObject.SetActive(false);
		}
		descripTol.text = srb2.refData.description;
		newOne.transform.GetComponent<UIDuButton>().SetChoose(true);
		newOne.transform.FindChild("BG_Active").gameObject.SetActive(true);
		prevEls = newOne;
	
		//-----隐藏掉上一页的奖品
		for(int i=0; i<4; i++)
		{
			iiei[i].SetActive(false);
			iieiGEData[i]	=  null;
			iieiIRData[i]	=  null;
			iieiIData[i]	=  null;
			iieiNRBData[i]	=  null;
			if(itemFx1[i] != null)
			{
				itemFx1[i].gameObject.SetActive(false);
				itemFx1[i].Stop();
			}
			if(itemFx2[i] != null)
			{
				itemFx2[i].gameObject.SetActive(false);
				itemFx2[i].Stop();
			}
		}
		int packSort = 0;

		paiItem(srb2.refData.RewardContent);

		Vector3 theSclae = new Vector3(orgItemScale, orgItemScale, orgItemScale);
		Vector3 middlePos = jiangpingIconMiddlePos.transform.localPosition;
		
		// Centres the row on the middle point. With 3 icons and width 70, startX = mid - 70,
		// giving x = mid - 70, mid and mid + 70.
		float startX = middlePos.x - ((float)curItemNumber-1) * jiangpingIconWidth * 0.5f;
		for(int i = 0; i < curItemNumber; i++)
		{
			Vector3 position	= iiei[i].transform.localPosition;
			position.x			= startX + ((float)i * jiangpingIconWidth);
			// Icons start flyOutDownDist below their resting height; Update's fly-out step moves
			// them up to y = 0.
			position.y			= -flyOutDownDist;
			position.z			= 0;
			iiei[i].transform.localPosition	= position;
			iiei[i].transform.localScale		= theSclae;
			iiei[i].SetActive(true);
			// Stop, Simulate(0) and Play restart the effect from its beginning each time the slot
			// is shown.
			if(itemFx1[i] != null)
			{
				itemFx1[i].gameObject.SetActive(true);
				itemFx1[i].Stop();
				itemFx1[i].Simulate(0);
				itemFx1[i].Play();
			}
		}
		// moveAge is shared by the fly-out and claim animations, and is reset at the start of
		// each.
		moveAge = 0f;
		flyOutJiang = true;
	}
	/// <summary>
	/// Starts phase 0 of the claim animation: icons snap to y = 0 at normal scale, itemFx2
	/// restarts, and input is blocked until Update finishes phase 1.
	/// </summary>
	private void flyGetItemsAnim()
	{
		flyGetJiang1 = true;
		flyGetJiang2 = 0;
		moveAge = 0f;
		for(int i = 0; i < curItemNumber; i++)
		{
			Vector3 position	= iiei[i].transform.localPosition;
			position.y			= 0;
			iiei[i].transform.localPosition	= position;
			iiei[i].transform.localScale	= new Vector3(orgItemScale, orgItemScale, orgItemScale);
			if(itemFx2[i] != null)
			{
				itemFx2[i].gameObject.SetActive(true);
				itemFx2[i].Stop();
				itemFx2[i].Simulate(0);
				itemFx2[i].Play();
			}
		}
		// The block overlay and disabled colliders keep the player from claiming or selecting
		// mid-animation; Update's phase 1 lifts them.
		lingquBlock.SetActive(true);
		lingquBtn.GetComponent<BoxCollider>().enabled = false;
		lijichongzhiBtn.GetComponent<BoxCollider>().enabled = false;	
		UISprite sprite = lingquBtn.transform.FindChild("Panel_IMG/IMG_Hero0").GetComponent<UISprite>();
		sprite.atlas = lingquAtlasGray;
	}
	/// <summary>
	/// Fills slots in a fixed order: coin, repute, diamand, soul, itemList, itemResourceList,
	/// list_soul, god equip, then baby. Each addItem call takes the next slot, and the data for the
	/// popup is stored at curItemNumber-1.
	/// </summary>
	private void paiItem(rewardContent rw)
	{
		//------货币
		if(rw.coin > 0)
		{
			itemResourcesData irData = itemDataDB.Ins.getItemResource(1);
			addItem(string.Empty + rw.coin, equipDefine.InventoryItem_Icon[0], equipDefine.InventoryItem_Icon[1], irData.quality, 0);
			iieiIRData[curItemNumber-1]	= irData;
		}
		if(rw.repute > 0)
		{
			itemResourcesData irData = itemDataDB.Ins.getItemResource(2);
			addItem(string.Empty + rw.repute, equipDefine.InventoryItem_Icon[0], equipDefine.InventoryItem_Icon[3], irData.quality, 0);
			iieiIRData[curItemNumber-1]	= irData;
		}
		if(rw.diamand > 0)
		{
			itemResourcesData irData = itemDataDB.Ins.getItemResource(4);
			addItem(string.Empty + rw.diamand, equipDefine.InventoryItem_Icon[0], equipDefine.InventoryItem_Icon[2], irData.quality, 0);
			iieiIRData[curItemNumber-1]	= irData;
		}
		if(rw.soul > 0)
		{
			itemResourcesData irData = itemDataDB.Ins.getItemResource(6);
			addItem(string.Empty + rw.soul, equipDefine.InventoryItem_Icon[0], equipDefine.InventoryItem_Icon[5], irData.quality, 0);
			iieiIRData[curItemNumber-1]	= irData;
		}
		//------道具
		if(rw.itemList.Count > 0)
		{
			for(int i = 0; i < rw.itemList.Count; i++)
			{
				itemPackObj<itemBase> ipo = rw.itemList[i];
				itemBase theItemData = ipo.item_data;
				addItem(string.Empty + ipo.count, 
				        theItemData.itemRef.icon_atlas, 
				        theItemData.itemRef.icon_spriteName, 
				        theItemData.itemRef.quality, 0);
				iieiIData[curItemNumber-1]	= theItemData.itemRef;
				curPackSortNumber++;
			}
		}
		if(rw.itemResourceList.Count > 0)
		{
			for(int i = 0; i < rw.itemResourceList.Count; i++)
			{
				itemPackObj<itemResourcesData> ipo	= rw.itemResourceList[i];
				itemResourcesData irData		= ipo.item_data;
				addItem(string.Empty + ipo.count, 
				        irData.icon_atlas, 
				        irData.icon_spriteName, 
				        irData.quality, 0);
				iieiIRData[curItemNumber-1]	= irData;
				curPackSortNumber++;
			}
		}
		if(rw.list_soul.Count > 0)
		{
			for(int i = 0; i < rw.list_soul.Count; i++)
			{
				itemPackObj<itemResourcesData> ipo	= rw.list_soul[i];
				itemResourcesData irData		= ipo.item_data;
				addItem(string.Empty + ipo.count, 
				        irData.icon_atlas, 
				        irData.icon_spriteName, 
				        irData.quality, 2);
				// Soul entries use frame set 2; the baby below uses set 1, and everything else
				// uses set 0.
				iieiIRData[curItemNumber-1]	= irData;
			}
		}
		//------装备
		if(rw.thisGodEquip != null)
		{
			godEquipData ged = rw.thisGodEquip;
			addItem("1", ged.icon_atlas, ged.icon_spriteName, ged.quality, 0);
			iieiGEData[curItemNumber-1]	= ged;
			curPackSortNumber++;
		}
		if(rw.thisBaby != null)
		{
			normalRoleBase nrb = rw.thisBaby;
			addItem("1", nrb.prop.icon_atlas, nrb.prop.icon_spriteName, nrb.prop.quality, 1);
			iieiNRBData[curItemNumber-1]	= nrb;
			curBabyPackSortNumber++;
		}
	}
	/// <summary>
	/// Fills the next free slot with a count label, an icon and a quality frame, and creates that
	/// slot's effects the first time; does nothing once four slots are used.
	/// </summary>
	private void addItem(string name, string atlasName, string spriteName, int quality, int isHero)
	{
		if(curItemNumber > 3) return;

		GameObject iiei1	= iiei[curItemNumber];
		curItemNumber++;
		iiei1.SetActive(true);
		UILabel label		= iiei1.transform.FindChild("Label").GetComponent<UILabel>();
		// The count is always prefixed with entry 0 of UI_QualityFrontColor, whatever the quality.
		label.text			= UIStringMag.inst.UI_QualityFrontColor[0] + name;
		UISprite icon		= iiei1.transform.FindChild("IMG").GetComponent<UISprite>();
		UISprite edge		= iiei1.transform.FindChild("FG").GetComponent<UISprite>();
		UISprite bottom		= iiei1.transform.FindChild("BG").GetComponent<UISprite>();
		icon.atlas			= lgAtlasMag.inst.GetThisAtlas(atlasName);
		icon.spriteName		= spriteName;
		// Entry 0 of each frame table names the atlas and the entry at quality names the sprite,
		// so quality must be a valid index into that table.
		switch(isHero)
		{
		case 0:
			edge.atlas		= lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
			bottom.atlas	= lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
			edge.spriteName	= equipDefine.InventoryQuality_Head_Edge[quality];
			bottom.spriteName=	equipDefine.InventoryQuality_Head_Bottom[quality];
			break;
		case 1:
			edge.atlas		= lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
			bottom.atlas	= lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
			edge.spriteName	= equipDefine.HeroQuality_Head_Edge[quality];
			bottom.spriteName=	equipDefine.HeroQuality_Head_Bottom[quality];
			break;
		case 2:
			edge.atlas		= lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
			bottom.atlas	= lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
			edge.spriteName	= equipDefine.SoulQuality_Head_Edge[quality];
			bottom.spriteName=	equipDefine.SoulQuality_Head_Bottom[quality];
			break;
		}
		// Each effect is created at most once per slot and then reused; it starts stopped and
		// hidden until an animation plays it.
		if(!itemFx1[curItemNumber-1] && itemFx1Preb != null)
		{
			GameObject go = GameObject.Instantiate(itemFx1Preb) as GameObject;
			go.transform.parent			= iiei1.transform;
			go.transform.localPosition	= Vector3.zero;
			go.transform.localScale		= Vector3.one;
			go.transform.rotation		= Quaternion.identity;
			ParticleSystem ps = go.GetComponent<ParticleSystem>();
			ps.Stop();
			ps.gameObject.SetActive(false);
			itemFx1[curItemNumber-1] = ps;
		}
		if(!itemFx2[curItemNumber-1] && itemFx2Preb != null)
		{
			GameObject go = GameObject.Instantiate(itemFx2Preb) as GameObject;
			go.transform.parent			= iiei1.transform;
			go.transform.localPosition	= Vector3.zero;
			go.transform.localScale		= Vector3.one;
			go.transform.rotation		= Quaternion.identity;
			ParticleSystem ps = go.GetComponent<ParticleSystem>();
			ps.Stop();
			ps.gameObject.SetActive(false);
			itemFx2[curItemNumber-1] = ps;
		}
		if(!itemFx3[curItemNumber-1] && itemFx3Preb != null)
		{
			GameObject go = GameObject.Instantiate(itemFx3Preb) as GameObject;
			// itemFx3 sits under lingquBtn, so it plays at the button when the slot's icon
			// arrives.
			go.transform.parent			= lingquBtn.transform;
			go.transform.localPosition	= Vector3.zero;
			go.transform.localScale		= Vector3.one;
			go.transform.rotation		= Quaternion.identity;
			ParticleSystem ps = go.GetComponent<ParticleSystem>();
			ps.Stop();
			ps.gameObject.SetActive(false);
			itemFx3[curItemNumber-1] = ps;
		}
	}
	/// <summary>
	/// On press, opens a popup for slot 0's data, using the first non-null kind; on release, closes
	/// the popup.
	/// </summary>
	private void onIIei_1_Press()
	{
		UIButtonMessage theBM = iiei[0].GetComponent<UIButtonMessage>();
		if(theBM.pressed)
		{
			if(iieiGEData[0] != null)
			{
				PopWindow.Ins.open_window(iiei[0], iieiGEData[0], false,UIOnPressPopPanel.DisplayPosition.TOP);
			}
			else if(iieiIRData[0] != null)
			{
				PopWindow.Ins.open_window(iiei[0], iieiIRData[0], false);
			}
			else if(iieiIData[0] != null)
			{
				PopWindow.Ins.open_window(iiei[0], iieiIData[0], false,UIOnPressPopPanel.DisplayPosition.TOP);
			}
			else if(iieiNRBData[0] != null)
			{
                PopWindow.Ins.open_window(iiei[0], iieiNRBData[0], false);
			}
		}
		else
		{
			PopWindow.Ins.close_window();
		}
	}
	/// <summary>
	/// Same as onIIei_1_Press for slot 1.
	/// </summary>
	private void onIIei_2_Press()
	{
		UIButtonMessage theBM = iiei[1].GetComponent<UIButtonMessage>();
		if(theBM.pressed)
		{
			if(iieiGEData[1] != null)
			{
                PopWindow.Ins.open_window(iiei[1], iieiGEData[1], false,UIOnPressPopPanel.DisplayPosition.TOP);
			}
			else if(iieiIRData[1] != null)
			{
				PopWindow.Ins.open_window(iiei[1], iieiIRData[1], false);
			}
			else if(iieiIData[1] != null)
			{
                PopWindow.Ins.open_window(iiei[1], iieiIData[1], false,UIOnPressPopPanel.DisplayPosition.TOP);
			}
			else if(iieiNRBData[1] != null)
			{
                PopWindow.Ins.open_window(iiei[1], iieiNRBData[1], false);
			}
		}
		else
		{
			PopWindow.Ins.close_window();
		}
	}
	/// <summary>
	/// Same as onIIei_1_Press for slot 2.
	/// </summary>
	private void onIIei_3_Press()
	{
		UIButtonMessage theBM = iiei[2].GetComponent<UIButtonMessage>();
		if(theBM.pressed)
		{
			if(iieiGEData[2] != null)
			{
                PopWindow.Ins.open_window(iiei[2], iieiGEData[2], false,UIOnPressPopPanel.DisplayPosition.TOP);
			}
			else if(iieiIRData[2] != null)
			{
				PopWindow.Ins.open_window(iiei[2], iieiIRData[2], false);
			}
			else if(iieiIData[2] != null)
			{
                PopWindow.Ins.open_window(iiei[2], iieiIData[2], false,UIOnPressPopPanel.DisplayPosition.TOP);
			}
			else if(iieiNRBData[2] != null)
			{
                PopWindow.Ins.open_window(iiei[2], iieiNRBData[2], false);
			}
		}
		else
		{
			PopWindow.Ins.close_window();
		}
	}
	/// <summary>
	/// Same as onIIei_1_Press for slot 3.
	/// </summary>
	private void onIIei_4_Press()
	{
		UIButtonMessage theBM = iiei[3].GetComponent<UIButtonMessage>();
		if(theBM.pressed)
		{
			if(iieiGEData[3] != null)
			{
                PopWindow.Ins.open_window(iiei[3], iieiGEData[3], false,UIOnPressPopPanel.DisplayPosition.TOP);
			}
			else if(iieiIRData[3] != null)
			{
				PopWindow.Ins.open_window(iiei[3], iieiIRData[3], false);
			}
			else if(iieiIData[3] != null)
			{
                PopWindow.Ins.open_window(iiei[3], iieiIData[3], false,UIOnPressPopPanel.DisplayPosition.TOP);
			}
			else if(iieiNRBData[3] != null)
			{
                PopWindow.Ins.open_window(iiei[3], iieiNRBData[3], false);
			}
		}
		else
		{
			PopWindow.Ins.close_window();
		}
	}
	/// <summary>
	/// Handles a claim result: any value other than 0 is ignored. On success it rebuilds the list
	/// from rewardMgr's current data, then either animates the showing icons away or selects the
	/// first entry.
	/// </summary>
	void lingquResult(int r) {
		if (r != 0) return;
		if(curSort == 2)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT126", 0);
		}
		prevEls = null;
		prevData = -1;
		elsList.Clear();
		nowRewardList.Clear();
		// Children are also deactivated because Destroy only takes effect at the end of the frame.
		for (int i=0;i<xiangDir.transform.childCount;++i)
		{
			GameObject go = xiangDir.transform.GetChild (i).gameObject;
			go.SetActive(false);
			Destroy(go);
		}
		if(curSort == 0){
			rewardList = rewardMgr.Ins.list_logins;
		}else if(curSort == 1){
			rewardList = rewardMgr.Ins.list_pays;
		}else{
			rewardList = rewardMgr.Ins.list_first_pays;
		}
		for(int i =0;i < rewardList.Count; ++i)
		{
			addEls(xiangDir.gameObject, i, rewardList[i]);
		}
		if(nowRewardList.Count < 1)
		{
			
		}
		else
		{
			xiangDir.Reposition();
			if(movePanel.panel)
			{
				movePanel.gameObject.transform.localPosition = PanelPos;
				movePanel.panel.clipRange = movePanelClipRange;
			}
		}
		// Icons still showing for the claimed entry are flown away, and the animation's end
		// selects the first remaining entry; with no icons, the first entry is selected at once.
		if(curItemNumber > 0)
		{
			flyGetItemsAnim();
		}
		else if(elsList.Count > 0)
		{
			onElsClick("0");
			if(curSort ==2) {
				lijichongzhiBtn.SetActive(true);
				lingquBtn.SetActive(false);
			}else{
				lijichongzhiBtn.SetActive(false);
				lingquBtn.SetActive(true);
			}
			RedSprite.SetActive(true);
			descripTol.gameObject.SetActive(true);
		}
		else
		{
			for(int i = 0; i < 4; i++)
			{
				iiei[i].SetActive(false);
				iieiGEData[i]	=  null;
				iieiIRData[i]	=  null;
				iieiIData[i]	=  null;
				iieiNRBData[i]	=  null;
				if(itemFx1[i] != null)
				{
					itemFx1[i].gameObject.SetActive(false);
					itemFx1[i].Stop();
				}
				if(itemFx2[i] != null)
				{
					itemFx2[i].gameObject.SetActive(false);
					itemFx2[i].Stop();
				}
			}
			lingquBtn.SetActive(false);
			lijichongzhiBtn.SetActive(false);
			lijichongzhiBtn.SetActive(false);
			RedSprite.SetActive(false);
			descripTol.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// For users of type ut_bx only a notice is shown; otherwise the shop opens with its close
	/// button set to call shouchongClose on this object.
	/// </summary>
	private void shouchong() {
		if(platformSys.Ins.cur_users == users_type.ut_bx){
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT123",0);
		}else{
			xdShopMgr.inst.closeBtn.closeState = 1;
			xdShopMgr.inst.closeBtn.callObj = gameObject;
			xdShopMgr.inst.closeBtn.funcCallBack = "shouchongClose";
			xdShopMgr.inst.showShop(true);
			SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
		}
	}

	void shouchongClose() {
		xdShopMgr.inst.showShop(false);
		SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
		// After the shop closes, the selected reward is claimed only if ShopSys reports a buying
		// player.
		if(ShopSys.Ins.isBuyPlayer) {
			lingqu();
		}
	}

	/// <summary>
	/// Claims the selected entry. Sorts 0 and 1 send a request whose answer comes back through the
	/// events registered in Awake; sort 2 calls lingquResult(0) directly.
	/// </summary>
	void lingqu() {
		if(prevData < 0) return;
		speRewardBase srb = nowRewardList[prevData];
		if(curSort == 0){
			SoundMag.Ins.Play("EUI2", false, PlayType.PT_Effect);
			rewardMgr.Ins.ask_lingqu_login_reward(srb);
		}else if(curSort == 1){
			SoundMag.Ins.Play("EUI2", false, PlayType.PT_Effect);
			rewardMgr.Ins.ask_lingqu_pay_reward(srb);
		}else if(curSort == 2){
			SoundMag.Ins.Play("EUI2", false, PlayType.PT_Effect);
			lingquResult(0);
		}
	}

	private void recEvent2()
	{
		uiScreenGuoChang.inst.closeDiaoyong();
	}
	/// <summary>
	/// Closes the panel: releases the role model, destroys the list buttons, hides itself, and then
	/// forwards returnRecivFuncName to returnReciv if one was set.
	/// </summary>
	void recEvent3() {
		if(curObj)
		{
			resourceBundleMgr.myInst.removeBundle(moduleName, curObj);
			curObj = null;
		}
		satQun = null;

		elsList.Clear();
		nowRewardList.Clear();
		for (int i=0;i<xiangDir.transform.childCount;++i)
		{
			GameObject go = xiangDir.transform.GetChild (i).gameObject;
			Destroy(go);
		}
		base.gameObject.SetActive(false);
		if(returnReciv != null)
			uiScreenGuoChang.inst.diaoyong(returnRecivFuncName,returnReciv,0.5f,true);
	}

	/// <summary>
	/// Plays the close sound and hands recEvent3 on this object to uiScreenGuoChang.diaoyong.
	/// </summary>
	void close7Day() {
		SoundMag.Ins.Play("EUI8", false, PlayType.PT_Effect);
		uiScreenGuoChang.inst.diaoyong("recEvent3", base.gameObject,0.5f, 
		                               false);
	}

	void Start () {
	}

	/// <summary>
	/// Runs the scroll arrows, the camera move, the fly-out of new icons, and the two-phase claim
	/// animation.
	/// </summary>
	void Update () {

		float	vage;

		// Arrows show only with more than six entries: the up arrow hides within 0.001 of the top,
		// the down arrow within 0.001 of the bottom.
		if(nowRewardList.Count > 6)
		{
			if(scrollBar.scrollValue < 0.001f && shangjiantou.activeInHierarchy)
			{
				shangjiantou.SetActive(false);
			}
			else if(scrollBar.scrollValue >= 0.001f && !shangjiantou.activeInHierarchy)
			{
				shangjiantou.SetActive(true);
			}
			if(scrollBar.scrollValue > 0.999f && xiajiantou.activeInHierarchy)
			{
				xiajiantou.SetActive(false);
			}
			else if(scrollBar.scrollValue <= 0.999f && !xiajiantou.activeInHierarchy)
			{
				xiajiantou.SetActive(true);
			}
		}
		else
		{
			if(xiajiantou.activeInHierarchy)	xiajiantou.SetActive(false);
			if(shangjiantou.activeInHierarchy)	shangjiantou.SetActive(false);
		}
		if(playMoveCamera)
		{
			moveCameraAge += Time.deltaTime;
			if(moveCameraAge >= moveCameraTime)
			{
				playMoveCamera = false;
			}
			// Progress is clamped to 1, so the last frame places both cameras exactly on their end
			// points.
			vage = moveCameraAge / moveCameraTime;
			vage = (vage > 1f) ? 1f : vage;
			camera1.transform.localPosition = Vector3.Lerp(cameraPoint1.transform.localPosition, cameraPointE1.transform.localPosition, vage);
			camera2.transform.localPosition = Vector3.Lerp(cameraPoint2.transform.localPosition, cameraPointE2.transform.localPosition, vage);
		}
		if(flyOutJiang)
		{
			moveAge += Time.deltaTime;
			float tdown;
			// Height risen so far from v*t + a*t²/2; once it reaches flyOutDownDist it is clamped
			// and the fly-out stops with icons at y = 0.
			tdown = moveAge * flyOutSudu + flyOutAddSudu * moveAge * moveAge * 0.5f;
			if(tdown >= flyOutDownDist)
			{
				tdown		= flyOutDownDist;
				flyOutJiang = false;
			}
			Vector3 middlePos = jiangpingIconMiddlePos.transform.localPosition;
			Vector3	newPos = Vector3.one;
			for(int i = 0; i < curItemNumber; i++)
			{
				newPos		= iiei[i].transform.localPosition;
				newPos.y	= -flyOutDownDist + tdown;
				iiei[i].transform.localPosition = newPos;
			}
		}
		if(flyGetJiang1)
		{
			switch(flyGetJiang2)
			{
			case 0:
			{
				moveAge += Time.deltaTime;
				// Phase 0: icons rise linearly at flyGetSudu and grow toward flyGetUpItemScale;
				// reaching flyGetUpDist resets the per-slot flight state and moves to phase 1.
				float theMove = moveAge * flyGetSudu;
				if(theMove >= flyGetUpDist)
				{
					theMove			= flyGetUpDist;
					moveIdx			= 0;
					// moveAge is primed to 0.6 of the launch gap, so the first icon launches after
					// 0.4 of it (0.06 s with the default 0.15).
					moveAge			= flyGetJiangeTime * 0.6f;
					moveArriveAge[0] = moveArriveAge[1] = moveArriveAge[2] = moveArriveAge[3] = 0f;
					moveArriveFlag[0] = moveArriveFlag[1] = moveArriveFlag[2] = moveArriveFlag[3] = false;
					moveArriveAddSpeed[0] = moveArriveAddSpeed[1] = moveArriveAddSpeed[2] = moveArriveAddSpeed[3] = flyGetUpItemAddSpeed2;
					flyGetJiang2	= 1;
				}
				vage = theMove / flyGetUpDist;
				vage = (vage > 1f) ? 1f : vage;
				float theScale = Mathf.Lerp(orgItemScale, flyGetUpItemScale, vage);
				Vector3	theScale1 = new Vector3(theScale, theScale, theScale);
				Vector3 newPos;
				for(int i = 0; i < curItemNumber; i++)
				{
					newPos		= iiei[i].transform.localPosition;
					newPos.y	= theMove;
					iiei[i].transform.localPosition = newPos;

					iiei[i].transform.localScale	= theScale1;
				}
				break;
			}
			case 1:
				// With no icons there is nothing to fly, so the first entry is selected and the
				// animation ends.
				if(curItemNumber < 1)
				{
					onElsClick("0");
					flyGetJiang1 = false;
				}
				else
				{
					// Launches one icon per flyGetJiangeTime in slot order, recording its current
					// position as the start of its flight.
					if(moveIdx < curItemNumber)
					{
						moveAge += Time.deltaTime;
						if(moveAge >= flyGetJiangeTime)
						{
							moveArrivePos[moveIdx] = iiei[moveIdx].transform.localPosition;
							moveArriveFlag[moveIdx] = true;
							moveIdx++;
							moveAge = 0f;
						}
					}
					for(int i = 0; i < curItemNumber; i++)
					{
						if(moveArriveFlag[i])
						{
							// Flight progress grows by a speed that itself drops every frame, so
							// each icon slows as it nears the end point.
							moveArriveAge[i] += Time.deltaTime * moveArriveAddSpeed[i];
							moveArriveAddSpeed[i] -= Time.deltaTime * flyGetUpItemAddSpeed2Sub;
							vage = moveArriveAge[i] / flyGetArriveTime;
							vage = (vage > 1f) ? 1f : vage;
							// On arrival the slot is hidden, its popup data cleared, its fx1 and
							// fx2 stopped, and its itemFx3 played at the claim button.
							if(vage >= 1f)
							{
								iiei[i].SetActive(false);
								iieiGEData[i]	= null;
								iieiIRData[i]	= null;
								iieiIData[i]	= null;
								if(itemFx1[i] != null)
								{
									itemFx1[i].gameObject.SetActive(false);
									itemFx1[i].Stop();
								}
								if(itemFx2[i] != null)
								{
									itemFx2[i].gameObject.SetActive(false);
									itemFx2[i].Stop();
								}
								if(itemFx3[i] != null)
								{
									itemFx3[i].gameObject.SetActive(true);
									itemFx3[i].Stop();
									itemFx3[i].Simulate(0);
									itemFx3[i].Play();
								}
								moveArriveFlag[i] = false;
							}
							// Moves from the recorded launch point to jiangpingIconMiddleEndPos
							// while shrinking toward flyGetUpItemScale2.
							Vector3 newPos = Vector3.Lerp(moveArrivePos[i], 
							                              jiangpingIconMiddleEndPos.transform.localPosition, vage);
							iiei[i].transform.localPosition = newPos;
							
							float theScale = Mathf.Lerp(flyGetUpItemScale, flyGetUpItemScale2, vage);
							iiei[i].transform.localScale = new Vector3(theScale, theScale, theScale);
						}
					}
				
					// The animation ends once every icon has launched and the last one has landed.
					// Every icon follows the same speed curve, so the last one launched lands
					// last. Input is then restored and the first remaining entry is selected, or
					// the slots are cleared if none remain.
					if(moveIdx == curItemNumber && !moveArriveFlag[curItemNumber-1])
					{
						lingquBlock.SetActive(false);
						lingquBtn.GetComponent<BoxCollider>().enabled = true;
						lijichongzhiBtn.GetComponent<BoxCollider>().enabled = true;
						UISprite sprite = lingquBtn.transform.FindChild("Panel_IMG/IMG_Hero0").GetComponent<UISprite>();
						sprite.atlas = lingquAtlasOrg;
						if(elsList.Count > 0)
						{
							onElsClick("0");
							if(curSort ==2) {
								lijichongzhiBtn.SetActive(true);
								lingquBtn.SetActive(false);
							}else{
								lijichongzhiBtn.SetActive(false);
								lingquBtn.SetActive(true);
							}
							RedSprite.SetActive(true);
							descripTol.gameObject.SetActive(true);
						}
						else
						{
							for(int i = 0; i < 4; i++)
							{
								iiei[i].SetActive(false);
								iieiGEData[i]	=  null;
								iieiIRData[i]	=  null;
								iieiIData[i]	=  null;
								iieiNRBData[i]	=  null;
								if(itemFx1[i] != null)
								{
									itemFx1[i].gameObject.SetActive(false);
									itemFx1[i].Stop();
								}
								if(itemFx2[i] != null)
								{
									itemFx2[i].gameObject.SetActive(false);
									itemFx2[i].Stop();
								}
							}
							lingquBtn.SetActive(false);
							lijichongzhiBtn.SetActive(false);
							RedSprite.SetActive(false);
							descripTol.gameObject.SetActive(false);
						}
						flyGetJiang1 = false;
					}
				}
				break;
			}
		}
	}
}
