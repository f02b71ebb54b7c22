/*
 * Drives a multi-screen panel for browsing, equipping and upgrading heraldry items, stepping
 * between a swipeable chooser strip, a single-item screen and an upgrade screen. OpenUI loads the
 * heraldry dictionary from godEquipSys, maps each dictionary key to one strip slot, and opens the
 * chooser. The chooser builds its slot items once, then refreshes their labels, lock states and
 * particle effects on each update. Drag callbacks rescale the slots and work out which slot is
 * centred, and that slot drives the title text and the enable/unequip buttons. Closing or
 * returning may wait on EatExpProxy, which is handed this object and a callback method name before
 * the teardown finishes.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Slot index is the shared key across ChooseHdCS, HdShowId, HdStateByPosid and HdParticles, so all
/// four must stay the same length and order.
/// </summary>
public class lgHeraldryMag : MonoBehaviour {
	//头盔界面
	public HeraldryUi_ NowShowUIid;
	/// <summary>
	/// Heraldry key to data, taken from godEquipSys on each OpenUI and set to null on every close
	/// path.
	/// </summary>
	private Dictionary<int,heraldryBase> heraldrys;
	private int HeraldryNum=6;
	/// <summary>
	/// Maps slot index to dictionary key; OpenUI rebuilds it in the dictionary's key order.
	/// </summary>
	public int[] HdShowId=new int[]{0,1,2,3,4,5};//当前头盔在界面的顺序
	/// <summary>
	/// Filled from GetPlayerUseHdId on each refresh; a slot counts as worn when its key equals this
	/// id.
	/// </summary>
	private int PlayerUseHdId=-1;//玩家当前使用头盔
	/// <summary>
	/// Index of the slot currently centred in the strip; the enable and unequip handlers act on
	/// this slot.
	/// </summary>
	public int NowShowPosId=-1;//当前展示位置ID

	private bool b_startAsk=false;
	
	/// <summary>
	/// Held only while a return waits on the proxy.
	/// </summary>
	GameObject FromObject;//返回给哪个对象

	//选择头盔界面
	private lgInfoItem[] ChooseHdCS;//头盔物品
	public UIDraggablePanel DraggablePanel;
	public UICenterOnChild UICenterOnChildCS;
	public UIGrid PanelUIGridCS;
	public GameObject LPivot;
	public GameObject RPivot;
	
	/// <summary>
	/// Set on the first CreateHd so slot objects and button wiring are built only once.
	/// </summary>
	private bool b_HasCreateHd=false;
	List<GameObject> HdS;
	public GameObject HdRoot;
	public GameObject HdPrab;
	public GameObject ChooseHdUIPlan;//选择头盔界面
	
	//选定头盔
	public UILabel biaotiming;
	public UILabel biaotishu;
	public UILabel miaoshu;
	public GameObject qiyongFxPrab;
	/// <summary>
	/// Colour atlas saved in CreateHd so ChangeShowHd can switch between it and a gray copy of it.
	/// </summary>
	private UIAtlas qiyongBtAtlas;

	//技能描述弹窗
	public GameObject PopInfoPanel;
	public UISprite SkillImg;
	public UISprite SkillBG;
	public UILabel SkillDescript;
	public UILabel SkillName;
	public GameObject QiyongBt;
	public GameObject XiexiaBt;
	public UISprite qiyongBtImg;
	public UISprite xiexiaBtImg;
	/// <summary>
	/// Saved in Awake; UpdataQiyongBt puts whichever button should show at this spot and parks the
	/// other far off-screen.
	/// </summary>
	private Vector3 qiyongxiexiaBtPos=Vector3.zero;
	public UITweener Tweenscale; 
	
	//关闭按钮
	public UIButtonMessage QuitButton;
	
	//问号
	private bool IsShowWenhao=false;
	public GameObject WenhaoBt;

	//resource
	private int[] HdStateByPosid=new int[6]; // -1圣器未开放,0未启用,1已启用
	/// <summary>
	/// Used only as the denominator of the "(have/need)" part counts.
	/// </summary>
	public int OneHdNeedPartNum=4;
	/// <summary>
	/// Prefix joined to each heraldry's texiao name before Resources.Load.
	/// </summary>
	public string TexiaoPath=string.Empty;
	
	//粒子
	private List<ParticleSystem> HdParticles=new List<ParticleSystem>();//界面头盔粒子(未激活)
	
	//选择一个圣器
	public lgOneHeraldryMag MyHdMainUI;
	public GameObject MyHdMainUIObj;
	
	//圣器升级
	public lgUpHdMag UpHdMagCS;
	
	/// <summary>
	/// Stops repeat refreshes from loading and adding the slot effects a second time.
	/// </summary>
	private bool b_CreateTexiao=false;
	
	/// <summary>
	/// Enable effects created by playQiyongFx; Update hides each one after it stops playing.
	/// </summary>
	private List<ParticleSystem> parQiyong = new List<ParticleSystem>();
	

	#region 开关界面

	/// <summary>
	/// b_startAsk makes the start request go out once per opening; QuitHdSend clears it for the
	/// next open.
	/// </summary>
	private void StartHdSend()
	{
		if (!b_startAsk) {
			b_startAsk=true;
			EatExpProxy.Ins.ask_start_heraldry_proxy();
		}
	}

	private void QuitHdSend()
	{
		b_startAsk=false;
	}

	/// <summary>
	/// Hides the emblem, upgrade and selection children at startup; the Open methods show them
	/// again later.
	/// </summary>
	void Start()
	{
		transform.FindChild("Panel_Emblem").gameObject.SetActive(false);
		transform.FindChild("Panel_Upgrade").gameObject.SetActive(false);
		transform.FindChild("SelEmblem").gameObject.SetActive(false);
	}
	//打开UI
	public void OpenUI()
	{
		StartHdSend();

		if (NowShowUIid!=HeraldryUi_.ChooseHd||NowShowUIid!=HeraldryUi_.Ui_null) {
			EndShowUI(NowShowUIid);
		}
		
		// HeraldryNum and HdShowId come from the same dictionary, so slot i shows the entry whose
		// key is HdShowId[i].
		heraldrys=godEquipSys.Ins.dic_heraldrys;
		HeraldryNum=heraldrys.Count;
		HdShowId=new List<int>(heraldrys.Keys).ToArray();

		NowShowUIid=HeraldryUi_.ChooseHd;
		ShowUI(NowShowUIid);
	}
	
	//关闭UI界面
	public void QuitUI()
	{
		// A result of -1 closes at once. Any other result shows loading and stores this object and
		// the name QuitOk on the proxy. QuitOk clears them and then runs the same teardown.
		if (EatExpProxy.Ins.ask_end_heraldry_proxy()==-1) {
			CloseUpHdUI();
			CloseOneHdUI();
			CloseChooseHdUI();
			this.gameObject.SetActive(false);
			heraldrys=null;
		}else{
			Loading.Ins.StartLoading();

			// Cleared again by QuitOk, ReturnOk and re_login_game, so a stale target is not kept.
			EatExpProxy.Ins.CB_Obj=this.gameObject;
			EatExpProxy.Ins.CB_Fun="QuitOk";
		}
		
		QuitHdSend();
	}
	public void QuitOk()
	{
		Loading.Ins.StopLoading();

		EatExpProxy.Ins.CB_Obj=null;
		EatExpProxy.Ins.CB_Fun=string.Empty;

		CloseUpHdUI();
		CloseOneHdUI();
		CloseChooseHdUI();
		this.gameObject.SetActive(false);
		heraldrys=null;
	}
	/// <summary>
	/// Runs the same teardown as QuitOk, including clearing the proxy callback and loading state.
	/// </summary>
	public void re_login_game()
	{
		Loading.Ins.StopLoading();
		
		EatExpProxy.Ins.CB_Obj=null;
		EatExpProxy.Ins.CB_Fun=string.Empty;
		
		CloseUpHdUI();
		CloseOneHdUI();
		CloseChooseHdUI();
		this.gameObject.SetActive(false);
		heraldrys=null;
	}
	/// <summary>
	/// Same split as QuitUI. In the waiting case the caller gets UIReturnBack at once, while
	/// closing this screen waits for ReturnOk.
	/// </summary>
	public void ReturnOnClick(GameObject fromObject)//返回给哪个对象
	{
		if (EatExpProxy.Ins.ask_end_heraldry_proxy()==-1) {
			EndShowUI(NowShowUIid);
			fromObject.SendMessage("UIReturnBack");
			this.gameObject.SetActive(false);
			heraldrys=null;
		}else{
			Loading.Ins.StartLoading();
			
			FromObject=fromObject;
			
			EatExpProxy.Ins.CB_Obj=this.gameObject;
			EatExpProxy.Ins.CB_Fun="ReturnOk";			
			FromObject.SendMessage("UIReturnBack");

			
		}
		
		QuitHdSend();
	}
	public void ReturnOk()
	{
		Loading.Ins.StopLoading();
		EatExpProxy.Ins.CB_Obj=null;
		EatExpProxy.Ins.CB_Fun=string.Empty;
		
		EndShowUI(NowShowUIid);
		this.gameObject.SetActive(false);
		heraldrys=null;
	}
	//打开某个界面
	private void ShowUI(HeraldryUi_ thisUI)
	{
		switch (thisUI) {
		case HeraldryUi_.Ui_null:break;
		case HeraldryUi_.ChooseHd://选择英雄
			OpenChooseHdUI();
			break;
		case HeraldryUi_.OneHdUI://一个英雄主界面
			OpenOneHdUI();
			break;
		case HeraldryUi_.UpHdUI://升级
			OpenUpHdUI();
			break;
		}
	}
	//结束一个界面,比如进入另一个界面
	private void EndShowUI(HeraldryUi_ thisUI)
	{
		switch (thisUI) {
		case HeraldryUi_.Ui_null:break;
		case HeraldryUi_.ChooseHd://选择英雄
			CloseChooseHdUI();
			//设置回默认UI
			NowShowUIid=HeraldryUi_.Ui_null;
			break;
		case HeraldryUi_.OneHdUI://一个英雄主界面
			CloseOneHdUI();
			//设置回默认UI
			NowShowUIid=HeraldryUi_.ChooseHd;
			break;
		case HeraldryUi_.UpHdUI://升级
			CloseUpHdUI();			
			NowShowUIid=HeraldryUi_.OneHdUI;
			break;
		}
	}
	#endregion
	/// <summary>
	/// UIButtonMessage calls the named method by message, so the private CloseInfoPanel can be the
	/// target of both the close button and a click on the popup itself.
	/// </summary>
	void Awake()
	{
		// Must be read before UpdataQiyongBt first moves the buttons, or the saved spot would be
		// wrong.
		qiyongxiexiaBtPos=QiyongBt.transform.localPosition;

		//关闭按钮
		QuitButton.target=this.gameObject;			//返回给哪个对象
		QuitButton.functionName="CloseInfoPanel";	//用哪个方法
		QuitButton.trigger=UIButtonMessage.Trigger.OnClick;//用哪种触发方式
		
		//信息按钮
		PopInfoPanel.AddComponent<UIButtonMessage>().target=this.gameObject;
		PopInfoPanel.GetComponent<UIButtonMessage>().functionName="CloseInfoPanel";
		PopInfoPanel.GetComponent<UIButtonMessage>().trigger=UIButtonMessage.Trigger.OnClick;
	}
	//关闭弹出描述
	private void CloseInfoPanel()
	{
		// The reverse tween runs first; its onFinished callback hides the popup once the shrink
		// ends.
		Tweenscale.Play(false);
		Tweenscale.Reset();
		Tweenscale.onFinished=CloseInfoPanelCall;
	}
	private void CloseInfoPanelCall(UITweener tween)
	{
		PopInfoPanel.SetActive(false);
	}
	//弹出描述
	private void PopInfo(int[] posid)
	{
		PopInfoPanel.SetActive(true);
		
		Tweenscale.Play(true);
		Tweenscale.Reset();
		// Clears the hide callback left by CloseInfoPanel so the opening tween does not hide the
		// panel again.
		Tweenscale.onFinished=null;
		
		heraldryBase thisheraldry=new heraldryBase();
		heraldrys.TryGetValue(posid[0],out thisheraldry);

		//----技能
		
		if (SkillDescript) {
			SkillDescript.text=thisheraldry.skill.describe;
		}
		SkillName.text=thisheraldry.skill.name;
		if (SkillImg) {
			SkillImg.atlas=lgAtlasMag.inst.GetThisAtlas(thisheraldry.skill.icon_atlas);
			SkillImg.spriteName=thisheraldry.skill.icon_spriteName;
		}
		
		int q_passive=thisheraldry.skill.quality;
		string bgAtlasName=equipDefine.SkillQuality_Head_Edge[0];
		string bgSprName=equipDefine.SkillQuality_Head_Edge[q_passive];
		if (SkillBG) {
			SkillBG.atlas=lgAtlasMag.inst.GetThisAtlas(bgAtlasName);
			SkillBG.spriteName=bgSprName;
		}
		ChooseHdCS[posid[1]].setItemCanUse(true);
	}
	
	//销毁UI
	void OnDestroy()
	{
		qiyongBtAtlas=null;
		qiyongFxPrab=null;
		HdPrab=null;
	}

	#region 选择头盔界面
	//打开
	public void OpenChooseHdUI()
	{
		if (ChooseHdUIPlan!=null) {
			ChooseHdUIPlan.SetActive(true);
			NowShowPosId=0;
			UpdataChooseHdUI(true);
			UpdataHdScaleAndCollider();
			
			if (HeraldryNum>1) {
				DraggablePanel.disableDragIfFits=false;
			}else{
				DraggablePanel.disableDragIfFits=true;
			}
		}		
	}
	//关闭
	public void CloseChooseHdUI()
	{
		// Moves the strip back to slot 0 so the next opening starts from the left.
		ResetPanel();
		
		if (ChooseHdUIPlan!=null) {
			ChooseHdUIPlan.SetActive(false);
		}
	}
	//创建头盔头像
	private void CreateHd()
	{
		if (!b_HasCreateHd) {
			b_HasCreateHd=true;
			
			HdS=new List<GameObject>();
			ChooseHdCS=new lgInfoItem[HeraldryNum];
			for (int i=0;i<HeraldryNum;i++) {
				GameObject tempHd=Instantiate(HdPrab) as GameObject;
				Vector3 pos=tempHd.transform.localPosition;
				Vector3 siz=tempHd.transform.localScale;
				tempHd.transform.parent=HdRoot.transform;
				tempHd.transform.localPosition=Vector3.zero;
				tempHd.transform.localScale=Vector3.one;
				tempHd.transform.rotation=Quaternion.identity;
				HdS.Add(tempHd);
				
				ChooseHdCS[i]=tempHd.GetComponent<lgInfoItem>();
				if (ChooseHdCS[i]==null) {
					Debug.Log("No lgInfoItem CS");
					return;
				}
				ChooseHdCS[i].SetItemPosId(i);
				
				ChooseHdCS[i].SetUseItemButtonCallBack(this.gameObject,"CB_ChooseHd");
			}
			// Lays out the new children in grid cells, which the cellWidth maths in the drag
			// handlers depends on.
			PanelUIGridCS.Reposition();
			
			if (UICenterOnChildCS!=null) {
				UICenterOnChildCS.onFinished=IOnDragFinished;
				UICenterOnChildCS.onDragging=IOnDragging;
			}
			
			//启用头盔
			if (QiyongBt!=null) {
				UIButtonMessage thisbuttonmsg=QiyongBt.GetComponent<UIButtonMessage>();
				if (thisbuttonmsg==null) {
					thisbuttonmsg=QiyongBt.AddComponent<UIButtonMessage>();
				}
				thisbuttonmsg.target=this.gameObject;
				thisbuttonmsg.functionName="CB_QiyongBt";

				qiyongBtAtlas=qiyongBtImg.atlas;
			}
			//卸下头盔
			if (XiexiaBt!=null) {
				UIButtonMessage thisbuttonmsg=XiexiaBt.GetComponent<UIButtonMessage>();
				if (thisbuttonmsg==null) {
					thisbuttonmsg=XiexiaBt.AddComponent<UIButtonMessage>();
				}
				thisbuttonmsg.target=this.gameObject;
				thisbuttonmsg.functionName="CB_XiexiaBt";
			}
			

			//问号
			if (WenhaoBt!=null) {
				lgItemMouseEvent WenhaoBt_CS_temp=WenhaoBt.GetComponent<lgItemMouseEvent>();
				if (WenhaoBt_CS_temp==null) {
					WenhaoBt_CS_temp=WenhaoBt.AddComponent<lgItemMouseEvent>();
				}
				WenhaoBt_CS_temp.Id=0;//itemid
				WenhaoBt_CS_temp.CB_Obj=this.gameObject;
				WenhaoBt_CS_temp.CB_PressDownFun="CB_WenhaoBtPressDown";
				WenhaoBt_CS_temp.CB_PressUpFun="CB_WenhaoBtPressUp";
			}
		}
	}
	
	/// <summary>
	/// Only the item at activeIdx keeps its collider enabled, so only the centred item takes
	/// clicks.
	/// </summary>
	public void setItemActive(int activeIdx)
	{
		for (int i=0;i<ChooseHdCS.Length;i++) {
			BoxCollider box=ChooseHdCS[i].ItemButton.GetComponent<BoxCollider>();
			if (box) {
				box.enabled=i==activeIdx;
			}
		}
	}
	
	/// <summary>
	/// Picks the first slot with state 1 (the worn one), or slot 0 if none is worn. It then springs
	/// the panel to x = -cellWidth × slot, e.g. slot 2 with cellWidth 200 goes to -400.
	/// </summary>
	public void IOnEnable()
	{
		//选中已启用的头盔
		int choosePosid=0;
		for (int i=0;i<ChooseHdCS.Length;i++) {
			if (HdStateByPosid[i]>0) {
				choosePosid=i;
				break;
			}
		}
		
		Vector3 targetPos=DraggablePanel.gameObject.transform.localPosition;
		targetPos.x=-PanelUIGridCS.cellWidth*(choosePosid);	
		SpringPanel thisSP=SpringPanel.Begin(DraggablePanel.gameObject,
		                                     targetPos,
		                                     8f);
		thisSP.onFinished=IOnDragFinished;
		
		//执行IOnDragging
		IOnDragging(targetPos,0);
		
		//设置其它的选择不了
		setItemActive(choosePosid);
		
		// Both buttons stay disabled until IOnDragFinished turns them back on after the spring
		// settles.
		QiyongBt.GetComponent<BoxCollider>().enabled=false;
		XiexiaBt.GetComponent<BoxCollider>().enabled=false;
	}
	
	/// <summary>
	/// Scales each slot by its distance from the panel offset, measured in cells; Mathf.Lerp
	/// clamps, so scale runs from 1 down to 0.7. With cellWidth 200 and center.x -100: slot 0 is
	/// 100 away (0.5 cell) and gets 0.85; slot 1 is also 100 away and gets 0.85; slot 2 is 300 away
	/// and gets 0.7.
	/// </summary>
	public void IOnDragging(Vector3 center,float tolMount)
	{
		//调整缩放
		float beginLen=0f;
		for (int i=0;i<ChooseHdCS.Length;i++) {
			float abscenter=Mathf.Abs(center.x);
			float abslen=Mathf.Abs(abscenter-beginLen);
			float maxlen=abslen/PanelUIGridCS.cellWidth;
			float chengbi=Mathf.Lerp(1f,0.7f,maxlen);
			GameObject obj1=ChooseHdCS[i].gameObject;
			obj1.transform.localScale=new Vector3(chengbi,chengbi,chengbi);
			
			if (center.x<0) beginLen+=PanelUIGridCS.cellWidth;
			else beginLen+=PanelUIGridCS.cellWidth*2;
		}
		
		//左右限制图标
		if (center.x>=-PanelUIGridCS.cellWidth*0.5f) {
			if (LPivot.activeInHierarchy) LPivot.SetActive(false);				
		}else{
			if (!LPivot.activeInHierarchy) LPivot.SetActive(true);	
		}
		// For 6 slots and cellWidth 200: xMax = -(1000 - 100) = -900, so RPivot hides within half
		// a cell of the last slot.
		float xMax=-(PanelUIGridCS.cellWidth*(ChooseHdCS.Length-1)-PanelUIGridCS.cellWidth*0.5f);
		if (center.x<=xMax) {
			if (RPivot.activeInHierarchy) RPivot.SetActive(false);				
		}else{
			if (!RPivot.activeInHierarchy) RPivot.SetActive(true);
		}
		
		
		QiyongBt.GetComponent<BoxCollider>().enabled=false;
		XiexiaBt.GetComponent<BoxCollider>().enabled=false;
	}

	#region 问号
	
	/// <summary>
	/// IsShowWenhao keeps the help from being rebuilt while the press is held; release hides it and
	/// clears the flag.
	/// </summary>
	public void CB_WenhaoBtPressDown()
	{
		if (!IsShowWenhao) {
			IsShowWenhao=true;
			ShowWenhaoUI();
		}
	}
	public void CB_WenhaoBtPressUp()
	{
		IsShowWenhao=false;
		EndShowWenhaoUI();
	}
	private void ShowWenhaoUI()
	{
		SoundMag.Ins.Play("EUI42",false,PlayType.PT_Effect);
		
		lgInfoItem thisCS=NoticeMsg.Ins.GetSomeHelp();
		string showstr=UIStringMag.inst.HdHelpSting;
		thisCS.SetShow(showstr);
		thisCS.SetShowIconActive(false);
		thisCS.SetShowIcon2Active(false);
		NoticeMsg.Ins.ShowSomeHelp(true);
	}
	private void EndShowWenhaoUI()
	{
		NoticeMsg.Ins.ShowSomeHelp(false);
	}
	
	#endregion
	
	#region 数值显示
	//更新头盔数值显示
	private void UpdataChooseHdUI(bool enableIOnEnable)
	{
		int i=0;
		if (!b_HasCreateHd) {
			CreateHd();
		}
		
		// Array is reallocated at HeraldryNum, which also replaces the default 6-entry array.
		HdStateByPosid=new int[HeraldryNum];
		for (i=0;i<HeraldryNum;i++) {
			HdStateByPosid[i]=0;
		}
		PlayerUseHdId=GetPlayerUseHdId();
		for (i=0;i<HeraldryNum;i++) {
			heraldryBase thisHd=new heraldryBase();
			heraldrys.TryGetValue(HdShowId[i],out thisHd);
			int thisNum=thisHd.list_equip.Count;
			int thisPackNum=GetPlayerHdNumInPage(thisHd);
			
			string thisStr=thisHd.refData.name
					+"\n("+thisNum.ToString()+"/"+OneHdNeedPartNum.ToString()+")";
			ChooseHdCS[i].SetItemId(HdShowId[i]);
			ChooseHdCS[i].SetShow(thisStr);
			ChooseHdCS[i].SetShowIcon(thisHd.refData.icon_atlas,thisHd.refData.icon_spriteName);
			
			string tstr=thisHd.refData.texiao;
			if (!b_CreateTexiao) {
				// Pads the effect list with null so indices still match slots.
				if (tstr==string.Empty) HdParticles.Add(null);
				if (tstr!=string.Empty) {
					GameObject tempTexiao=Resources.Load(TexiaoPath+tstr,typeof(GameObject)) as GameObject;
					GameObject tempTexiaoT=Instantiate(tempTexiao) as GameObject;
					Vector3 pos=tempTexiaoT.transform.localPosition;
					Vector3 siz=tempTexiaoT.transform.localScale;
					tempTexiaoT.transform.parent=ChooseHdCS[i].MaskPanel.transform;
					tempTexiaoT.transform.localPosition=Vector3.zero;
					tempTexiaoT.transform.localScale=Vector3.one;
					tempTexiaoT.transform.rotation=Quaternion.identity;
					ParticleSystem thisPs=tempTexiaoT.GetComponent<ParticleSystem>();
					HdParticles.Add(thisPs);
				}
			}
			
			if (HdShowId[i]==PlayerUseHdId) {
				HdStateByPosid[i]=1;
			}else{
				HdStateByPosid[i]=0;
			}
			//判断是否有等级限制
			if (dotaClient.Ins.theMe.lvl<thisHd.refData.lvl_need||thisHd.refData.lvl_need==-1) {
				ChooseHdCS[i].SetIconGray();
				HdStateByPosid[i]=-1;
			}
			
		}
		if (!b_CreateTexiao) {
			b_CreateTexiao=true;
		}
		
		//选择本来要展示的头盔
		if (enableIOnEnable) {
			for (i=0;i<ChooseHdCS.Length;i++) {
				if (HdStateByPosid[i]>0) {
					NowShowPosId=i;
					break;
				}
			}
		}
		// Runs before UpdataTexiao and IOnEnable so buttons and titles match the chosen slot.
		ChangeShowHd(NowShowPosId);
		
		UpdataTexiao();
		
		if (enableIOnEnable) {
			IOnEnable();
		}
	}
	
	/// <summary>
	/// Same refresh without ChangeShowHd or IOnEnable. ChangeShowHd calls this, and calling
	/// UpdataChooseHdUI there would run ChangeShowHd again.
	/// </summary>
	private void UpdataChooseHdUI2()
	{
		int i=0;
		if (!b_HasCreateHd) {
			CreateHd();
		}
		
		HdStateByPosid=new int[HeraldryNum];
		for (i=0;i<HeraldryNum;i++) {
			HdStateByPosid[i]=0;
		}
		PlayerUseHdId=GetPlayerUseHdId();
		for (i=0;i<HeraldryNum;i++) {
			heraldryBase thisHd=new heraldryBase();
			heraldrys.TryGetValue(HdShowId[i],out thisHd);
			int thisNum=thisHd.list_equip.Count;
			int thisPackNum=GetPlayerHdNumInPage(thisHd);
			
			string thisStr=thisHd.refData.name
					+"\n("+thisNum.ToString()+"/"+OneHdNeedPartNum.ToString()+")";
			ChooseHdCS[i].SetItemId(HdShowId[i]);
			ChooseHdCS[i].SetShow(thisStr);
			ChooseHdCS[i].SetShowIcon(thisHd.refData.icon_atlas,thisHd.refData.icon_spriteName);
			
			string tstr=thisHd.refData.texiao;
			if (!b_CreateTexiao) {
				if (tstr==string.Empty) HdParticles.Add(null);
				if (tstr!=string.Empty) {
					GameObject tempTexiao=Resources.Load(TexiaoPath+tstr,typeof(GameObject)) as GameObject;
					GameObject tempTexiaoT=Instantiate(tempTexiao) as GameObject;
					Vector3 pos=tempTexiaoT.transform.localPosition;
					Vector3 siz=tempTexiaoT.transform.localScale;
					tempTexiaoT.transform.parent=ChooseHdCS[i].MaskPanel.transform;
					tempTexiaoT.transform.localPosition=Vector3.zero;
					tempTexiaoT.transform.localScale=Vector3.one;
					tempTexiaoT.transform.rotation=Quaternion.identity;
					ParticleSystem thisPs=tempTexiaoT.GetComponent<ParticleSystem>();
					HdParticles.Add(thisPs);
				}
			}
			
			if (HdShowId[i]==PlayerUseHdId) {
				HdStateByPosid[i]=1;
			}else{
				HdStateByPosid[i]=0;
			}
			//判断是否有等级限制
			if (dotaClient.Ins.theMe.lvl<thisHd.refData.lvl_need||thisHd.refData.lvl_need==-1) {
				ChooseHdCS[i].SetIconGray();
				HdStateByPosid[i]=-1;
			}
		}
		
		if (!b_CreateTexiao) {
			b_CreateTexiao=true;
		}
		
		UpdataTexiao();
	}
	
	/// <summary>
	/// The worn slot shows its mask panel, a fully opaque background and its playing effect; every
	/// other slot's effect is stopped and its mask hidden.
	/// </summary>
	private void UpdataTexiao()
	{
		for (int i=0;i<HdStateByPosid.Length;i++) {
			if (HdStateByPosid[i]==1) {
				ChooseHdCS[i].SetMaskPanelShow(true);

				UISprite thissp=ChooseHdCS[i].transform.FindChild("BT_Emblem_Item0/BG_Map1").
														GetComponent<UISprite>();
				thissp.color=new Color(1f,1f,1f,1f);
				
				
				// HdParticles is indexed by slot. Slots with an empty texiao hold a null entry,
				// so the list stays aligned with the slots.
				if (HdParticles[i]!=null) HdParticles[i].Play();
				//只显示在DraggablePanel里
				Material mater=HdParticles[i]!=null?HdParticles[i].gameObject.renderer.material:null;
				if (mater!=null) {
					// Maps the panel clip rectangle onto the effect material so it is clipped to
					// the strip. For clipRange (0,0,400,300) the offset is (0,0), the scale is
					// (0.0025, 0.0033) and the sharpness stays (1000,1000), because x and y are
					// not positive.
					Vector4 clipV4=DraggablePanel.panel.clipRange;
					mater.mainTextureOffset=new Vector2(-clipV4.x/clipV4.z,-clipV4.y/clipV4.w);
					mater.mainTextureScale=new Vector2(1/clipV4.z,1/clipV4.w);

					Vector2 sharpV2=new Vector2(1000f,1000f);
					if (clipV4.x>0) {
						sharpV2.x=clipV4.z/clipV4.x;
					}
					if (clipV4.y>0) {
						sharpV2.y=clipV4.w/clipV4.y;
					}
					mater.SetVector("_ClipSharpness",sharpV2);
				}
			}else{
				if (HdParticles[i]!=null) HdParticles[i].Stop();
				UISprite thissp=ChooseHdCS[i].transform.FindChild("BT_Emblem_Item0/BG_Map1").
														GetComponent<UISprite>();
				ChooseHdCS[i].SetMaskPanelShow(false);
			}
		}
	}
	//复位DraggablePanel
	private void ResetPanel()
	{
		if (DraggablePanel==null) {
			return;
		}
		
		// Both the panel's local x and its clip-range x are zeroed so the strip position and its
		// clip window return to slot 0 together.
		Vector3 tpos=DraggablePanel.gameObject.transform.localPosition;
		tpos.x=0;
		DraggablePanel.gameObject.transform.localPosition=tpos;
		
		UIPanel tpanel=DraggablePanel.gameObject.GetComponent<UIPanel>();
		if (tpanel!=null) {
			Vector4 clipv4=tpanel.clipRange;
			clipv4.x=0;
			tpanel.clipRange=clipv4;
		}
	}

	//一个头盔需要的摆放数量
	private int GetPlayerHdNumOnBody(int HdId)
	{
		int num=0;
		heraldryBase thisheraldry=new heraldryBase();

		if (heraldrys.TryGetValue(HdId,out thisheraldry)) {
			num=thisheraldry.list_equip.Count;
		}

		return num;
	}
	//当前界面对象放置的数量
	private int GetPlayerHdNumInPage(heraldryBase thisHd)
	{
		int num=0;
			
		num=itemPackMgr.Ins.getHeraldryListByID(thisHd).Count;
		
		return num;
	}
	//玩家身上使用的头盔
	private int GetPlayerUseHdId()
	{
		int useId=-1;
		
		if (godEquipSys.Ins.curHeraldryBase!=null) {
			useId=godEquipSys.Ins.curHeraldryBase.refData.id;
		}
		
		return useId;
	}
	#endregion
	//选择某个头盔
	public void CB_ChooseHd(int[] posid)
	{
		SoundMag.Ins.Play("EUI38",false,PlayType.PT_Effect);
		int iddd=posid[1];
		if (HdStateByPosid[iddd]==0||HdStateByPosid[iddd]==1) {
			//显示一个头盔的资料
			Loading.Ins.StartLoading();

			ZhunbeiHdMainUI(posid);
		}else if (HdStateByPosid[iddd]==-1) {
			NoticeMsg.Ins.CallNoticeMsg("DT85",0);
		}
		
		ChooseHdCS[posid[1]].setItemCanUse(true);
	}
	
	//展示某个英雄的部件
	public void ZhunbeiHdMainUI(int[] HdId)
	{
		if (MyHdMainUI!=null) {
			MyHdMainUI.MyMag=this;
			MyHdMainUI.ZhunbeiHdMainUI(HdId,this.gameObject,"CB_ZhunbeiHdMainUI");
		}
	}
	public void CB_ZhunbeiHdMainUI(bool isOk)
	{
		Loading.Ins.StopLoading();
		
		NowShowUIid=HeraldryUi_.OneHdUI;
		ShowUI(NowShowUIid);
	}
	#region 圣器启用功能
	//启用圣器按钮
	public void CB_QiyongBt()
	{
		SoundMag.Ins.Play("EUI41",false,PlayType.PT_Effect);
		Loading.Ins.StartLoading();
		heraldryBase thisHd=new heraldryBase();
		heraldrys.TryGetValue(HdShowId[NowShowPosId],out thisHd);
		godEquipSys.Ins.ask_use_cur_heraldry(thisHd);
		
		UpdataChooseHdUI(false);
		
		Loading.Ins.StopLoading();
		
		playQiyongFx(NowShowPosId);
	}
	
	public void CB_XiexiaBt()
	{
		SoundMag.Ins.Play("EUI40",false,PlayType.PT_Effect);
		Loading.Ins.StartLoading();		
		
		heraldryBase thisHd=new heraldryBase();
		heraldrys.TryGetValue(HdShowId[NowShowPosId],out thisHd);
		godEquipSys.Ins.ask_cancel_cur_heraldry(thisHd);
		
		UpdataChooseHdUI(false);
		
		Loading.Ins.StopLoading();
	}
	
	/// <summary>
	/// The child name jihuoFx lets later calls reuse the effect already made for that item. Stop,
	/// Simulate(0) and Play restart it from the start each time.
	/// </summary>
	private void playQiyongFx(int itemIdx)
	{
		GameObject eqItem = ChooseHdCS[itemIdx].gameObject;

		//只导入一次
		Transform temp = eqItem.transform.FindChild("jihuoFx");
		ParticleSystem par = null;
		if (temp == null) {
			par = ((GameObject)Instantiate(qiyongFxPrab)).GetComponent<ParticleSystem>();
			par.transform.parent = eqItem.transform;
			par.transform.localPosition = new Vector3(0f,0f,0f);
			par.transform.rotation = Quaternion.identity;
			par.transform.localScale = new Vector3(1f,1f,1f);

			// Layer 0 is set on the effect and all its children so the whole effect shares one
			// layer.
			par.gameObject.layer=0;

			par.name = "jihuoFx";
			Transform[] pars=par.transform.GetComponentsInChildren<Transform>();
			for (int i=0;i<pars.Length;i++) {
				pars[i].gameObject.layer=0;
			}

			parQiyong.Add(par);
		} else {
			par = temp.GetComponent<ParticleSystem>();
		}

		if (par != null) {
			par.gameObject.SetActive(true);
			par.Stop();
			par.Simulate(0);
			par.Play();
		}
	}

	/// <summary>
	/// Polls each enable effect and deactivates it once it has finished playing, so a later
	/// playQiyongFx can reactivate it.
	/// </summary>
	void Update()
	{
		ParticleSystem par;
		for(int id = 0; id < parQiyong.Count; id++) {
			par = parQiyong[id];
			if (par.gameObject.activeInHierarchy)
			{
				if (!par.isPlaying)
				{
					par.gameObject.SetActive(false);
				}
			}
		}
	}
	
	#endregion


	#region IOnDragFinished
	/// <summary>
	/// Rounds the panel offset to the nearest slot: x = -350 with cellWidth 200 gives 1.75, which
	/// rounds to slot 2. Positive offsets are clamped to slot 0.
	/// </summary>
	public void IOnDragFinished()
	{
		float maxmount=-DraggablePanel.transform.localPosition.x;
		if (maxmount<0) maxmount=0;
		float NowShowHdxs=maxmount/PanelUIGridCS.cellWidth;
		int NowShowHdxi=(int)NowShowHdxs;
		if (NowShowHdxs-NowShowHdxi>=0.5f)
			NowShowHdxi++;

		QiyongBt.GetComponent<BoxCollider>().enabled=true;
		XiexiaBt.GetComponent<BoxCollider>().enabled=true;
		//设置当前显示的Hd
		ChangeShowHd(NowShowHdxi);
	}
	//切换头盔
	public void ChangeShowHd(int posid)
	{
		NowShowPosId=posid;

		UpdataQiyongBt(HdStateByPosid[NowShowPosId]);//启用按钮
		UpdataHdScaleAndCollider();
		
		heraldryBase thisHd=new heraldryBase();
		heraldrys.TryGetValue(HdShowId[posid],out thisHd);
		int thisNum=thisHd.list_equip.Count;
		int thisPackNum=GetPlayerHdNumInPage(thisHd);
		biaotiming.text=thisHd.refData.name;
		if (dotaClient.Ins.theMe.lvl>=thisHd.refData.lvl_need) {
			biaotishu.text="("+thisNum.ToString()+"/"+OneHdNeedPartNum.ToString()+")";
		}else{
			biaotishu.text="主角"+thisHd.refData.lvl_need.ToString()+"级解锁";
		}
		if (thisHd.refData.lvl_need==-1) {
			biaotishu.text="此圣器尚未开放";
		}
		
		miaoshu.text=thisHd.refData.describe;
		setItemActive(NowShowPosId);

		//有数量大于0时开放启用按钮
		if (thisNum>0 
		    && dotaClient.Ins.theMe.lvl>=thisHd.refData.lvl_need
		    && thisHd.refData.lvl_need!=-1) {
			qiyongBtImg.atlas=qiyongBtAtlas;
			QiyongBt.GetComponent<BoxCollider>().enabled=true;
			QiyongBt.transform.FindChild("Label").GetComponent<UILabel>().text=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Emblem9");
		}else{
			qiyongBtImg.atlas=lgAtlasMag.transGrayAtlas(qiyongBtAtlas);
			QiyongBt.GetComponent<BoxCollider>().enabled=false;
			QiyongBt.transform.FindChild("Label").GetComponent<UILabel>().text="[c9c9c9]"+Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Emblem9");
			
			//没有部件就设置为未启用
			UpdataQiyongBt(-1);
			// A worn heraldry that fails these checks is unequipped here and the slot states
			// refreshed.
			if (HdStateByPosid[NowShowPosId]==1) {
				godEquipSys.Ins.ask_cancel_cur_heraldry(thisHd);
				UpdataChooseHdUI2();
			}
		}
	}
	//更新启用按钮
	private void UpdataQiyongBt(int id)
	{
		switch (id) {
		case -1://客户端锁定
			QiyongBt.transform.localPosition=qiyongxiexiaBtPos;
			XiexiaBt.transform.localPosition=new Vector3(-10000f,-10000f,-10000f);
			break;
		case 0://客户端锁定
			QiyongBt.transform.localPosition=qiyongxiexiaBtPos;
			XiexiaBt.transform.localPosition=new Vector3(-10000f,-10000f,-10000f);
			break;
		case 1://客户端卸下
			QiyongBt.transform.localPosition=new Vector3(-10000f,-10000f,-10000f);
			XiexiaBt.transform.localPosition=qiyongxiexiaBtPos;
			break;
		}
	}
	//更新头像大小
	private void UpdataHdScaleAndCollider()
	{
	}
	#endregion
	#endregion
	
	#region 展示一个头盔
	//打开
	private void OpenOneHdUI()
	{
		if (MyHdMainUIObj!=null) {
			MyHdMainUIObj.SetActive(true);
			MyHdMainUI.UpdataPanelCSOnce();
		}
	}
	//关闭
	private void CloseOneHdUI()
	{
		if (MyHdMainUIObj!=null) {
			MyHdMainUIObj.SetActive(false);
		}
	}
	#endregion

	#region 升级圣器
	//打开
	private void OpenUpHdUI()
	{
		if (UpHdMagCS) {
			UpHdMagCS.Show(true);
		}
	}
	//关闭
	private void CloseUpHdUI()
	{
		UITweener tempTweenscale=UpHdMagCS.transform.FindChild("Panel_Scale").GetComponent<TweenScale>();
		tempTweenscale.onFinished=ClosePanelCallBack;
		
		tempTweenscale.Reset();
		tempTweenscale.Play(false);
		tempTweenscale.Reset();
	}
	private void ClosePanelCallBack(UITweener tween)
	{
		if (UpHdMagCS) {
			UpHdMagCS.Show(false);
		}

		UITweener tempTweenscale=UpHdMagCS.transform.FindChild("Panel_Scale").GetComponent<TweenScale>();
		// Cleared so a later forward play of this tween does not hide the panel.
		tempTweenscale.onFinished=null;
		
	}
	
	/// <summary>
	/// Sets NowShowUIid before ShowUI so EndShowUI later closes the upgrade screen; the upgrade
	/// manager is given its data first.
	/// </summary>
	public void CB_UpHd(heraldryBase NowShowHd,godEquipBase NowShowHdPartInfo)
	{
		Loading.Ins.StartLoading();

		NowShowUIid=HeraldryUi_.UpHdUI;
		if (UpHdMagCS) {
			UpHdMagCS.IniShow(NowShowHd,NowShowHdPartInfo);
			UpHdMagCS.MyMag=this;
			UpHdMagCS.ZhunbeiUpHdUi();
		}
		ShowUI(NowShowUIid);
		Loading.Ins.StopLoading();
	}

	/// <summary>
	/// EndShowUI already steps the id back to OneHdUI; the screen is then reopened so it shows
	/// again.
	/// </summary>
	public void CB_QuitUpHd()
	{
		EndShowUI(NowShowUIid);
		NowShowUIid=HeraldryUi_.OneHdUI;
		ShowUI(NowShowUIid);
	}
	#endregion

	/// <summary>
	/// Forwards the callback target and method name to the single-heraldry screen.
	/// </summary>
	public void SetCB_PutOnHd(CB_useData_ somedata)
	{
		if (MyHdMainUI!=null) {
			MyHdMainUI.SetCB_PutOnHd(somedata.CB_obj,somedata.CB_fun);
		}
	}
}
