/*
 * Drives the challenge selection screen in three layers: a horizontally scrolled list of challenge
 * categories, an info popup for one category with its reward pool, and a difficulty panel whose
 * rows start a battle. OpenUI wires the buttons once through IniCS, closes both sub-panels and
 * rebuilds the category list from shilianSys.Ins.list_ZY, sorted open-first. Choosing an open
 * category runs ShowThisBattle, which stores the chosen config in _shilianCfg, fills the
 * difficulty rows and the team lineup, and lets Update count the cooldown down every frame.
 * CB_tiaozhan checks cooldown, remaining tries, stamina and level in that order before handing
 * over to the team window; CB_JinRuTiaozhan then sends the battle setup to the "MainGameLogic"
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 模块名称：模拟挑战管理类
/// 功能说明：挑战界面管理类（显示开始挑战的UI界面）
/// P.S.
/// 代码结构:所有的private和public变量定义放在最上方；若有使用iOS工具自动生成的UI消息绑定函数，放到最下方。
/// 所有写的子函数也要按照调用顺序放在相应位置。
/// 不要直接修改ngui库里的代码。
/// </summary>
public class lgUIExamMag : MonoBehaviour {

	#region 一次性初始化UI。
	//*****************************构造函数***************************
	//构造函数(可以理解为变量一次性初始化函数)，我们会将所有private和public变量都定义在最上方，所以一般不需要再定义构造函数。
	//只有当构造函数有参数时，我们才会定义构造函数。
	GameObject zoneMgr = null;
	
	private bool hasIni = false;//标记表明是否已经初始化过了。
	public GameObject UI1RootObj;//第一个界面根
	public string UI1ItemPrefabName;//界面1物品预设名
	private List<lgInfoItem> BattleItems = new List<lgInfoItem>();//创建出来的物品
	private Vector3 BattleItemInipos = Vector3.zero;//物品预设的局部坐标
	private List<shilianModCfg> list_Battle = new List<shilianModCfg>();//模拟挑战列表
	public UIGrid UI1ItemRoot;//界面一物品根
	public UIScrollBar BattleposScrollbar;//第一个scrollbar
	public GameObject jiantouYoubian;//右边的箭头
	public GameObject jiantouZuobian;//左边的箭头
	public GameObject UI2BattleInfoRootObj;//第二个界面根简介界面。
	public UITweener UI2BattleInfoUITweener;//动画管理
	public UILabel UI2BattleInfoName;//名字
	public UILabel UI2BattleInfoDs1;//简介
	public UILabel UI2BattleInfoDs2;
	public UILabel UI2BattleInfoDs3;
	public UILabel UI2BattleInfoDs4;
	public UILabel UI2BattleInfoDs5;
	public UIButtonMessage CloseHelpBT;//帮助界面关闭按钮，帮助界面有点击黑色背景也可关闭。
	/// <summary>
	/// Holds -1 before the first refresh, then 0, 1 or 0.5 for the three arrow states, so the
	/// arrows are only toggled when the scrollbar moves into a different state.
	/// </summary>
	private float ScrollbarTempVal = -1;//记录上次改变的值，以免重复刷新。
 	public GameObject RwardPrefab;//奖池的预设
 	public GameObject RwardGrid;//奖池的根
 	/// <summary>
 	/// Reward icons created for the info popup; ClearRewarditem destroys all of them before each
 	/// refill and on close.
 	/// </summary>
 	private List<GameObject> Rewards = new List<GameObject>();//创建出来的物品

 	public List<shilianCfg> list_shiliancfg = new List<shilianCfg>();//模拟挑战列表
	private List<lgUIExamItem> tiaozhanItems = new List<lgUIExamItem>();//挑战物品列表
	private Vector3 ItemInipos = Vector3.zero;//物品预设的局部坐标
	/// <summary>
	/// Set by ShowThisBattle; once non-null, Update keeps refreshing the cooldown labels and the
	/// difficulty and lineup methods read nZYType from it.
	/// </summary>
	private shilianModCfg _shilianCfg = null;//记录此难度的数据
	
	/// <summary>
	/// Copied from the chosen config's curTimes; a value of zero or less hides the cooldown and
	/// blocks CB_tiaozhan.
	/// </summary>
	private int tiaozhancishu = -1;//各星级挑战次数可用次数

	/// <summary>
	/// -1 means no map chosen; ShowThisBattle resets it, and CB_JinRuTiaozhan only launches a
	/// battle when it differs from -1.
	/// </summary>
	public int mapId = -1;
	public int shiliantype = -1;
	
	public GameObject UI2RootObj;//第二个界面根
	public UITweener UI2RootUITweener;//动画管理
	public GameObject TimeGob;
	public UILabel[] LeftTimes = null;
	/// <summary>
	/// Snapshot of dotaClient.Ins.SLTime for the chosen type, taken in ShowThisBattle; Update
	/// subtracts SLReflashTime from it to get the seconds left.
	/// </summary>
	private int ShilianCD;
	
	public string ItemPrefabpath;
	public string ItemPrefabName;//物品预设名
	public UIGrid ItemRoot;//物品根.
	public UIButtonMessage CloseNanduBT;//难度界面关闭按钮。
	public UILabel showcishu;
	private zy_type zyType;
	private List<lgHeroCardMag> zhengrongList = new List<lgHeroCardMag>();//创建出来的物品
	public UIGrid zhengrongRoot;
	public GameObject HeroCardItem;
	private teamr Nowteamr = null;
	public UIButtonMessage BT_Refresh;
	

	
	//IniCS()这个方法会被
	//OpenUI()这个方法调用，为了保证只初始化一次用了hasIni标记
	//用於处理需要开始就初始化的逻辑。
	private void IniCS(){
		// The button wiring below must run only once, because the info root gets a new
		// UIButtonMessage through AddComponent and a second run would stack another one.
		if (hasIni == false) {
			hasIni = true;

			//添加需要处理的代码：		
			//界面帮助按钮ONClick消息
			if (CloseHelpBT != null) {
				CloseHelpBT.target = gameObject;
				CloseHelpBT.functionName = "CloseUI2BattleInfo";
				CloseHelpBT.trigger = UIButtonMessage.Trigger.OnClick;
			}

			//难度界面关闭按钮
			if (CloseNanduBT != null) {
				CloseNanduBT.target = gameObject;
				CloseNanduBT.functionName = "CB_CloseNandu";
				CloseNanduBT.trigger = UIButtonMessage.Trigger.OnClick;
			}

			//添加简介界面切换消息
			UI2BattleInfoRootObj.AddComponent<UIButtonMessage>().target = gameObject;
			UI2BattleInfoRootObj.GetComponent<UIButtonMessage>().functionName = "CloseUI2BattleInfo";
			UI2BattleInfoRootObj.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		
			
			
			//添加刷新阵容的按钮
			if(BT_Refresh!=null){
				BT_Refresh.target = gameObject;
				BT_Refresh.functionName = "CB_RefreshZhengrong";
				BT_Refresh.trigger = UIButtonMessage.Trigger.OnClick;
			}

		}
		//初始化数据
		
		if(zoneMgr == null){
			zoneMgr = GameObject.Find("MainGameLogic");
		}
		

		if(BattleposScrollbar != null){
			// Every scrollbar change is routed to UpdataShowJiantou, so the arrows follow dragging
			// without polling.
			BattleposScrollbar.onChange = new UIScrollBar.OnScrollBarChange(ScrollbaronDragFinished);
		}

		
		// Sets the arrows once for the scrollbar's starting value, before any drag happens.
		UpdataShowJiantou();
	}
	#endregion

	#region 打开UI时的初始化函数。
	//*****************************开启UI函数示范***************************	
	//OpenUI()方法是打开本界面的函数
	public void OpenUI(){

		//调用IniCS
		if (!hasIni) {
			IniCS();
		}
		if (UI1RootObj != null) {
			// UI1 is hidden here and shown again by CB_UpdataBattleInfo only after the list has
			// been sorted and rebuilt.
			UI1RootObj.SetActive(false);
		}
		// Both sub-panels are closed so that reopening the screen always starts on the category
		// list; each close also plays its sound.
		CB_CloseNandu();
		CloseUI2BattleInfo();

		//根据逻辑初始化本UI数据
		UpdataBattleInfo();
	}
	//退出函数
	public void QuitUI(){
		if (UI1RootObj != null) {
			UI1RootObj.SetActive(false);
		}
		CB_CloseNandu();
		CloseUI2BattleInfo();

		// Deactivating this object also stops Update, so the cooldown labels stop refreshing while
		// the screen is closed.
		gameObject.SetActive(false);
	}
	
	public void ReturnOnClick(GameObject fromObject){
		// The caller gets "UIReturnBack" before this screen closes itself.
		fromObject.SendMessage("UIReturnBack");
		QuitUI();
	}
	#endregion

	#region Scrollbar逻辑。
	public void ScrollbaronDragFinished(UIScrollBar sb){
		UpdataShowJiantou();
	}
	
	//刷新箭头
	private void UpdataShowJiantou(){
		// The cached value makes this a no-op when the scrollbar has not moved. Example: at 0 only
		// the right arrow shows; at 1 only the left one; at 0.4 both show and the cache becomes
		// 0.5, so later values such as 0.6 change nothing until an end is reached.
		if(BattleposScrollbar != null && jiantouYoubian != null && jiantouZuobian != null && ScrollbarTempVal != BattleposScrollbar.scrollValue){
			//scrollbar在右边。
			if(BattleposScrollbar.scrollValue == 0){
				jiantouYoubian.SetActive(true);
				jiantouZuobian.SetActive(false);
				ScrollbarTempVal = 0;
			}else if(BattleposScrollbar.scrollValue == 1){
				jiantouYoubian.SetActive(false);
				jiantouZuobian.SetActive(true);
				ScrollbarTempVal = 1;
			}else if(BattleposScrollbar.scrollValue>0 && BattleposScrollbar.scrollValue<1 && ScrollbarTempVal != 0.5f){
				jiantouYoubian.SetActive(true);
				jiantouZuobian.SetActive(true);
				ScrollbarTempVal = 0.5f;
			}
		}
	}
	#endregion

	#region 初始化第一个界面
	
	//刷新模拟挑战面板
	void UpdataBattleInfo(){
		CB_UpdataBattleInfo();
	}
	//回调
	public void CB_UpdataBattleInfo(){
		// The list is taken straight from shilianSys and sorted in place below, so the system's
		// own list ends up in the same order.
		list_Battle = shilianSys.Ins.list_ZY;
		
		SortOpenFrist();

		if (UI1RootObj != null) {
			UI1RootObj.SetActive(true);
		}
		//刷新界面内容
		UpdataBattleUI();
	}

	//sort排列，开放的在前，再按类型排列
	private void SortOpenFrist(){
		// Open entries come first, and ties are broken by ascending zyType. Example: closed type
		// 1, open type 3 and open type 2 sort to open 2, open 3, closed 1. Equal entries return 0,
		// so their relative order is not fixed.
		list_Battle.Sort(delegate( shilianModCfg r1, shilianModCfg r2) { 
			int n = 0;
			if (r1.is_open != r2.is_open) {
				n = r1.is_open ? -1 : 1;
			} else if ((int)r1.zyType > (int)r2.zyType) {
				n = 1;
			} else if ((int)r1.zyType < (int)r2.zyType) {
				n = -1;
			}
			return n;
		}); 
	}

	//刷新UI1的物品
	private void UpdataBattleUI(){
		int i = 0;
		float CellWitding = UI1ItemRoot.cellWidth;
		//删除预设
		if(BattleItems.Count>list_Battle.Count){
			i = list_Battle.Count;
			while(BattleItems.Count>list_Battle.Count){
				BattleItems[i].gameObject.SetActive(false);
				BattleItems[i].gameObject.transform.parent = null;
				Object.Destroy(BattleItems[i].gameObject);
				BattleItems.RemoveAt(i);
			}
		}
		//创建预设
		else if( BattleItems.Count<list_Battle.Count){
			// Each new item is placed at x = position * cellWidth. With cellWidth 200, the third
			// item (id 2) lands at x = 400.
			int zong = list_Battle.Count - BattleItems.Count;
			for(i=0;i<zong;i++){
				Vector3 tempInipos = BattleItemInipos;
				int id = BattleItems.Count;
				tempInipos.x = id*CellWitding;

				// The prefab is loaded from Resources using ItemPrefabpath + UI1ItemPrefabName;
				// the same path prefix is used for the difficulty rows in UpdataUI.
				Object PrefabItem = Resources.Load(ItemPrefabpath+UI1ItemPrefabName,typeof(GameObject));
				//记录一下可能会改变的坐标。
				ItemInipos = (PrefabItem as GameObject).gameObject.transform.localPosition;

				GameObject BattleItem =  Instantiate(PrefabItem) as GameObject;
				
				BattleItem.transform.parent = UI1ItemRoot.gameObject.transform;
				BattleItem.transform.localScale = (PrefabItem as GameObject).transform.localScale;
				BattleItem.transform.localPosition = tempInipos;

				BattleItem.name = UI1ItemPrefabName+id.ToString();

				lgInfoItem temItem = BattleItem.GetComponent<lgInfoItem>();
				
				temItem.SetItemPosId(id);
				
				BattleItems.Add(temItem);
			}
		}

		for(i=0;i<list_Battle.Count;i++){
			shilianModCfg modcfg = list_Battle[i];
			
			// Every item is refreshed from its config, not just the new ones, because sorting may
			// have moved a different category into each slot.
			BattleItems[i].SetItemId((int)list_Battle[i].zyType);

			string OpenTip = getTip(list_Battle[i].list_open);

			BattleItems[i].SetShow(list_Battle[i].zyName,OpenTip);
			BattleItems[i].SetShowIcon(list_Battle[i].icon_atlas,list_Battle[i].icon_spriteName);
			BattleItems[i].SetShowIcon2(list_Battle[i].slname_atlas,list_Battle[i].slname_spriteName);
			//设置使用按钮回调，用于进入远征。
			BattleItems[i].SetUseItemButtonCallBack(gameObject,"CB_ShowThisBattle",-1);

			//设置简介界面切换按钮消息
			BattleItems[i].SetUseItemButtonCallBack(gameObject,"CB_ShowThisBattleInfoUI",-2);
			//没开放
			if(!list_Battle[i].is_open){
				// Closed categories stay clickable but are shown black and gray; CB_ShowThisBattle
				// then answers with the opening-time tip instead of opening the panel.
				BattleItems[i].SetIconBlack();
				BattleItems[i].SetIcon2Black();
				BattleItems[i].SetOnGrayState(true);

			}
			else{
				BattleItems[i].SetOffGrayState();
			}
		}
	}

	//界面1中的按钮调用这个函数来显示集介界面
	//继续会调用UpdataBattleInfoUI这个函数来切换简介界面的文字数据。
	public void CB_ShowThisBattleInfoUI(int[] ids){
		// Re-enables the item's info button (slot 2) at once, so the list stays usable while the
		// popup is open.
		BattleItems[ids[1]].setItemCanUse(true,2);
		if(UI2BattleInfoRootObj != null){
			UI2BattleInfoRootObj.SetActive(true);
		}
		if(UI2BattleInfoUITweener != null){
			UI2BattleInfoUITweener.Play(true);
			UI2BattleInfoUITweener.Reset();
			// Clears the onFinished hook that CloseUI2BattleInfo installs; otherwise the opening
			// animation's finish would call CloseHelpCallback and hide the popup again.
			UI2BattleInfoUITweener.onFinished=null;
		}
		UpdataBattleInfoUI(list_Battle[ids[1]]);
	}

	//更新简介界面的文字，放在单独函数里以供界面一初始化时，简介界面直接刷新显示。
	public void UpdataBattleInfoUI(shilianModCfg thisshilianModCfg){
		if(thisshilianModCfg != null){
			//基本信息。
			if(UI2BattleInfoName != null){
				UI2BattleInfoName.text = thisshilianModCfg.zyName;
			}
			
			if(UI2BattleInfoDs1 != null){
				UI2BattleInfoDs1.text = thisshilianModCfg.describe1;
			}
			
			if(UI2BattleInfoDs2 != null){
				UI2BattleInfoDs2.text = thisshilianModCfg.describe2;
			}
			
			if(UI2BattleInfoDs3 != null){
				UI2BattleInfoDs3.text = thisshilianModCfg.describe3;
			}
			
			if(UI2BattleInfoDs4 != null){
				UI2BattleInfoDs4.text = thisshilianModCfg.describe4;
			}
		
			// Old reward icons are destroyed before new ones are built, so switching between
			// categories never mixes their pools.
			ClearRewarditem();
			//奖池。
			if( thisshilianModCfg.rwd != null){
				rewardContent content = thisshilianModCfg.rwd;


				UIGrid reward = RwardGrid.GetComponent<UIGrid>();
				// Turning the grid off keeps it from rearranging the icons, which are positioned
				// by hand at r * cellWidth.
				reward.enabled = false;
				float CellWitding = reward.cellWidth;

				// r counts across all five reward kinds, so the icons form one continuous row.
				// Example: two souls and one hero land at x = 0, cellWidth and 2 * cellWidth.
				int r=0;
				InventoryItemEvent Item ;
				if(content.list_soul.Count!=0){
					for(int i=0 ;i<content.list_soul.Count;i++){
						
						GameObject rewardItem =  Instantiate(RwardPrefab) as GameObject;
						
						Item = rewardItem.GetComponent<InventoryItemEvent>();
						// Entry 0 of each quality table is used only to look up the atlas; the
						// entry at the item's quality index names the frame sprite.
						Item.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
						Item.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[content.list_soul[i].item_data.quality];
						Item.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
						Item.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[content.list_soul[i].item_data.quality];
						Item.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.list_soul[i].item_data.icon_atlas); 
						Item.EqupItem.GetComponent<UISprite>().spriteName = content.list_soul[i].item_data.icon_spriteName;
						rewardItem.AddComponent<UIOnPressEvent>().SetItem(rewardItem,content.list_soul[i].item_data);
						
						rewardItem.transform.parent = RwardGrid.transform;
						rewardItem.transform.localPosition = new Vector3(r*CellWitding,0,0);
						rewardItem.transform.localScale = Vector3.one;
						Rewards.Add(rewardItem);
						r++;
					}
				}
				if(content.list_thisBaby.Count!=0){
					for(int i=0 ;i<content.list_thisBaby.Count;i++){
						
						GameObject rewardItem =  Instantiate(RwardPrefab) as GameObject;
						
						Item = rewardItem.GetComponent<InventoryItemEvent>();
						
						Item.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
						Item.Skin_Quality.spriteName = equipDefine.HeroQuality_Head_Edge[content.list_thisBaby[i].prop.quality];
						Item.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
						Item.Skin_QualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[content.list_thisBaby[i].prop.quality];
						Item.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.list_thisBaby[i].prop.icon_atlas); 
						Item.EqupItem.GetComponent<UISprite>().spriteName = content.list_thisBaby[i].prop.icon_spriteName;
						rewardItem.AddComponent<UIOnPressEvent>().SetItem(rewardItem,content.list_thisBaby[i]);
						
						rewardItem.transform.parent = RwardGrid.transform;
						rewardItem.transform.localPosition = new Vector3(r*CellWitding,0,0);
						rewardItem.transform.localScale = Vector3.one;
						Rewards.Add(rewardItem);
						r++;
					}
				}

				if(content.list_thisGodEquip.Count!=0){
					for(int i=0 ;i<content.list_thisGodEquip.Count;i++){
						
						GameObject rewardItem =  Instantiate(RwardPrefab) as GameObject;
						
						Item = rewardItem.GetComponent<InventoryItemEvent>();
						Item.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
						Item.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[content.list_thisGodEquip[i].quality];
						Item.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
						Item.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[content.list_thisGodEquip[i].quality];
						Item.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.list_thisGodEquip[i].icon_atlas); 
						Item.EqupItem.GetComponent<UISprite>().spriteName = content.list_thisGodEquip[i].icon_spriteName;
						// God equipment is passed as itemData with a TOP popup position, unlike
						// the soul and hero entries above.
						rewardItem.AddComponent<UIOnPressEvent>().SetItem(rewardItem,(itemData)content.list_thisGodEquip[i],UIOnPressPopPanel.DisplayPosition.TOP);
						
						rewardItem.transform.parent = RwardGrid.transform;
						rewardItem.transform.localPosition = new Vector3(r*CellWitding,0,0);
						rewardItem.transform.localScale = Vector3.one;
						Rewards.Add(rewardItem);
						r++;
					}
				}
				//资源物品。
				if(content.itemResourceList.Count!=0){
					for(int i=0 ;i<content.itemResourceList.Count;i++){
						
						GameObject rewardItem =  Instantiate(RwardPrefab) as GameObject;
						
						Item = rewardItem.GetComponent<InventoryItemEvent>();

						Item.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
						Item.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[content.itemResourceList[i].item_data.quality];
						Item.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
						Item.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[content.itemResourceList[i].item_data.quality];
						Item.EqupItem.GetComponent<UISprite>().atlas =	lgAtlasMag.inst.GetThisAtlas(content.itemResourceList[i].item_data.icon_atlas); 
						Item.EqupItem.GetComponent<UISprite>().spriteName = content.itemResourceList[i].item_data.icon_spriteName;
						
						rewardItem.AddComponent<UIOnPressEvent>().SetItem(rewardItem,content.itemResourceList[i].item_data);
						
						rewardItem.transform.parent = RwardGrid.transform;
						rewardItem.transform.localPosition = new Vector3(r*CellWitding,0,0);
						rewardItem.transform.localScale = Vector3.one;
						Rewards.Add(rewardItem);
						r++;
					}
				}
				//物品。
				if(content.itemList.Count!=0){
					for(int i=0 ;i<content.itemList.Count;i++){
						
						GameObject rewardItem =  Instantiate(RwardPrefab) as GameObject;
						
						Item = rewardItem.GetComponent<InventoryItemEvent>();

						Item.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
						Item.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[content.itemList[i].item_data.itemRef.quality];
						Item.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
						Item.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[content.itemList[i].item_data.itemRef.quality];
						Item.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(content.itemList[i].item_data.itemRef.icon_atlas);
						Item.EqupItem.GetComponent<UISprite>().spriteName = content.itemList[i].item_data.itemRef.icon_spriteName;
						
						// For plain items the press popup gets the referenced itemRef, not
						// item_data itself.
						rewardItem.AddComponent<UIOnPressEvent>().SetItem(rewardItem,content.itemList[i].item_data.itemRef,UIOnPressPopPanel.DisplayPosition.TOP);
						
						
						rewardItem.transform.parent = RwardGrid.transform;
						rewardItem.transform.localPosition = new Vector3(r*CellWitding,0,0);
						rewardItem.transform.localScale = Vector3.one;
						Rewards.Add(rewardItem);
						r++;
					}
				}
			}


		}
	}
	//清空奖池
	private void ClearRewarditem(){
		if(Rewards.Count!=0){
			for(int i=0;i<Rewards.Count;i++){
				// A delay of 0 schedules each destruction for the end of this frame; the list is
				// cleared right away, so the icons are forgotten immediately.
				Destroy(Rewards[i],0);
			}
		}
		Rewards.Clear();
	}
	//简介界面中的“点击以关闭”按钮连接的函数，用来关闭简介界面
	public void CloseUI2BattleInfo(){
		SoundMag.Ins.Play("EUI33",false,PlayType.PT_Effect);
		// Plays the tween backward and hooks CloseHelpCallback, so the root is deactivated only
		// after the closing animation ends.
		UI2BattleInfoUITweener.Play(false);
		UI2BattleInfoUITweener.Reset();
		//动画结束后訪调CloseHelpCallback函数。
		UI2BattleInfoUITweener.onFinished = CloseHelpCallback;
		ClearRewarditem();
	}
	public void CloseHelpCallback(UITweener tween){
		if(UI2BattleInfoRootObj != null){
			UI2BattleInfoRootObj.SetActive(false);
		}
	}
	#endregion

	#region 初始化第二个界面
	//界面一中“开始”按钮调用的函数来切换去第二个界面。
	public void CB_ShowThisBattle(int[] ids){
		// ids[1] is the item's position, the same index used for list_Battle and BattleItems.
		shilianModCfg temshilianModCfg = list_Battle[ids[1]];
		//未开放
		if(!temshilianModCfg.is_open){
			string temstring = getTip(temshilianModCfg.list_open);
			NoticeMsg.Ins.CallNoticeMsg(temstring);	
			// Both paths re-enable the start button (slot 1), so a rejected or handled click never
			// leaves the item locked.
			BattleItems[ids[1]].setItemCanUse(true,1);
			return;
		}

		ShowThisBattle(temshilianModCfg);
		BattleItems[ids[1]].setItemCanUse(true,1);
	}

	/// <summary>
	/// 获取开放提示
	/// </summary>
	/// <returns>The tip.</returns>
	/// <param name="openList">Open list.</param>
	public string getTip(List<int> openList){
		string temstring = string.Empty;
		// An empty list gives an empty string, and exactly seven entries give the every-day text.
		// A first entry of -1 gives the gray "not yet open" text. Otherwise the day names are
		// joined with the separator.
		if(openList.Count>0){
			//7天全开
			if(openList.Count == 7){
				temstring = UIStringMag.inst.meitiankaifang;
				return temstring;
			}
			else {
				//是否为未开放暂时
				if(openList[0] != -1) {
				int temint = 0;
				bool haslingri = false;
				temstring += UIStringMag.inst.meizhou;
				// Zero entries are skipped in the loop and appended once at the end. Example:
				// [0,1,3] gives the prefix, xingqi[1], separator, xingqi[3], then separator,
				// xingqi[0], then the open suffix.
				for(temint = 0; temint<openList.Count;){
					//不等于零为工作日
					if(openList[temint]!=0){
						temstring += UIStringMag.inst.xingqi[openList[temint]];
						temint++;
						if(temint<openList.Count){
							temstring += UIStringMag.inst.dunhao;
						}
					}
					//否则为休息日
					else{
						temint++;
						haslingri = true;
					}
				
				}
				//开1开7情况
				if(haslingri){
					temstring += UIStringMag.inst.dunhao;
					temstring +=UIStringMag.inst.xingqi[0];
				}
				temstring += UIStringMag.inst.kaifang;
				}
				else if(openList[0]==-1){
					temstring += UIStringMag.inst.UI_GrayColor+UIStringMag.inst.zanweikaifang+UIStringMag.inst.UI_ColorEnd;
				}
			}
		}
		return temstring;
	}
	//初始化当前难度的数据
	private void ShowThisBattle(shilianModCfg chooseshilianModCfg){
		if(UI2RootObj != null){
			UI2RootObj.SetActive(true);
		}
		if(UI2RootUITweener != null){
			// The tween is reset before it plays, so the panel always animates in from its start
			// state.
			UI2RootUITweener.Reset();
			UI2RootUITweener.Play(true);
		}
		// Clears any earlier map choice, so a battle cannot start with a map left over from
		// another category.
		mapId = - 1;
		list_shiliancfg = chooseshilianModCfg.list_shilian;
		tiaozhancishu = chooseshilianModCfg.curTimes;

		zyType = chooseshilianModCfg.zyType;
		_shilianCfg = chooseshilianModCfg;
		int cishu = dotaClient.Ins.SLTime[chooseshilianModCfg.nZYType];
		ShilianCD = dotaClient.Ins.SLTime[chooseshilianModCfg.nZYType];
		
		if(cishu<=0)
		{
			TimeGob.SetActive(false);
		}
		// The timer shows only while time is left (SLTime minus SLReflashTime is at least 0) and
		// tries remain. Example: SLTime 300 with SLReflashTime 120 leaves 180, so the timer shows
		// unless curTimes is 0.
		if((cishu-dotaClient.Ins.SLReflashTime)<0)
		{
			TimeGob.SetActive(false);
			
		}
		else
		{
			TimeGob.SetActive(true);
		}
		
		if(tiaozhancishu <= 0)
		{
			TimeGob.SetActive(false);
		}

		UpdataUI();
	}
	void Update()
	{
		// Runs every frame once a category has been opened; before that there is no type to read
		// the cooldown for.
		if(_shilianCfg != null)
		{
			UpdateCD(ShilianCD - dotaClient.Ins.SLReflashTime);
		}
	}
	
	void UpdateCD(int time)
	{
		// Once time runs out, the timer is hidden and the stored SLTime for this type is zeroed,
		// which lets later CB_tiaozhan cooldown checks pass.
		if(time < 0)
		{
			TimeGob.SetActive(false);
			dotaClient.Ins.SLTime[_shilianCfg.nZYType] = 0;
		}
		
		// Splits seconds into two digits each for hours, minutes and seconds across six labels
		// (LeftTimes needs at least six). Example: 3725 gives 1 hour, 125 left, 2 minutes, 5
		// seconds, shown as 0 1 : 0 2 : 0 5.
		int cdHour = time / 3600;
		time %= 3600;
	
		int cdMinute = time / 60;
		time %= 60;
	
		int cdSecond = time;
		if(cdHour<10)
		{
			LeftTimes[0].text = "0";
			LeftTimes[1].text = cdHour.ToString();
		}
		else
		{
			LeftTimes[0].text = (cdHour/10).ToString();
			LeftTimes[1].text = (cdHour%10).ToString();
		}
		if(cdMinute<10)
		{
			LeftTimes[2].text = "0";
			LeftTimes[3].text = cdMinute.ToString();
		}
		else
		{
			LeftTimes[2].text = (cdMinute/10).ToString();
			LeftTimes[3].text = (cdMinute%10).ToString();
		}
		if(cdSecond<10)
		{
			LeftTimes[4].text = "0";
			LeftTimes[5].text = cdSecond.ToString();
		}
		else
		{
			LeftTimes[4].text = (cdSecond/10).ToString();
			LeftTimes[5].text = (cdSecond%10).ToString();
		
		}
		
	}
	
	
	//更新难度界面的内容
	private void UpdataUI(){
		int i=0;
		float CellWitding = ItemRoot.cellWidth;
		//删除预设
		if(tiaozhanItems.Count>list_shiliancfg.Count){
			i = list_shiliancfg.Count;
			while(tiaozhanItems.Count>list_shiliancfg.Count){
				tiaozhanItems[i].gameObject.SetActive(false);
				tiaozhanItems[i].gameObject.transform.parent = null;
				Object.Destroy(tiaozhanItems[i].gameObject);
				tiaozhanItems.RemoveAt(i);
			}
		}
		//创建预设
		else if( tiaozhanItems.Count<list_shiliancfg.Count){
			int zong = list_shiliancfg.Count - tiaozhanItems.Count;
			for(i=0;i<zong;i++){
				Vector3 tempInipos = ItemInipos;
				int id = tiaozhanItems.Count;
				tempInipos.x = id*CellWitding;

				Object PrefabItem = Resources.Load(ItemPrefabpath+ItemPrefabName,typeof(GameObject));
				//记录一下可能会改变的坐标。
				ItemInipos = (PrefabItem as GameObject).gameObject.transform.localPosition;

				GameObject ExamItem =  Instantiate(PrefabItem) as GameObject;
				
				ExamItem.transform.parent = ItemRoot.gameObject.transform;
				ExamItem.transform.localScale = (PrefabItem as GameObject).transform.localScale;
				ExamItem.transform.localPosition = tempInipos;

				ExamItem.name = ItemPrefabName+id.ToString();

				lgUIExamItem temItem = ExamItem.GetComponent<lgUIExamItem>();

				temItem.SetItemPosId(id);

				tiaozhanItems.Add(temItem);
			}
		}

		for(i=0;i<list_shiliancfg.Count;i++){
			int temcishu = list_shiliancfg[i].curTimes;
			int temtili = list_shiliancfg[i].staNeed;

			tiaozhanItems[i].SetItemId(list_shiliancfg[i].type);
			tiaozhanItems[i].SetShow(list_shiliancfg[i].name);
			// A stamina cost of zero or less shows the no-cost state instead of a number.
			if(temtili>0){
				tiaozhanItems[i].SetNeedTili(temtili.ToString());
			}
			else{
				tiaozhanItems[i].SetNoNeedTili();
			}
			tiaozhanItems[i].SetShowIcon(list_shiliancfg[i].icon_atlas,list_shiliancfg[i].icon_spriteName);

			// These two checks only change how the row looks; CB_tiaozhan repeats them before a
			// battle is actually allowed.
			if (dotaClient.Ins.theMe.lvl < list_shiliancfg[i].openLvl) {
				tiaozhanItems[i].SetOpenLvl(list_shiliancfg[i].openLvl.ToString());
				tiaozhanItems[i].SetIconGray();
			}

			if (list_shiliancfg[i].openLvl == -1) {
				tiaozhanItems[i].SetNoOpen(UIStringMag.inst.zanweikaifang);
				tiaozhanItems[i].SetIconGray();
			}

			//设置使用按钮回调，用于进入远征。
			tiaozhanItems[i].SetUseItemButtonCallBack(gameObject,"CB_tiaozhan");
		}
		
		if(showcishu != null){
			if(tiaozhancishu>0){
				showcishu.text = UIStringMag.inst.shenyucishu+tiaozhancishu.ToString();
				
			}
			else{
				showcishu.text = UIStringMag.inst.Nocishu;
			}
		}
		if(UI2BattleInfoDs5 != null){
			// describe5 belongs to the category as a whole, so it is written once per panel rather
			// than per row.
			UI2BattleInfoDs5.text = _shilianCfg.describe5;
		}
		// The lineup is rebuilt every time the panel opens, because _shilianCfg may now be a
		// different category.
		ShowZhengrong();
	}
	#endregion
	#region 界面二确认按钮消息
	//“开始挑战”按钮连接到此函数，用于进行具体数据的挑战流程。
	public void CB_tiaozhan(int[] id){
		// Checks run in a fixed order: cooldown, remaining tries, stamina, player level, then
		// closed rows. Each rejection re-enables the row button and shows a notice, so only one
		// message appears per click.
		int temid = id[1];
		if(_shilianCfg!=null){
			int cishu = dotaClient.Ins.SLTime[_shilianCfg.nZYType];
			// A non-negative remainder means the category is still cooling down; UpdateCD sets
			// SLTime to 0 when time runs out, which makes this check pass.
			if((cishu-dotaClient.Ins.SLReflashTime)>=0)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.zhanyiCold);
				tiaozhanItems[temid].setItemCanUse(true);
				return;
			}	
		}
		else{
			tiaozhanItems[temid].setItemCanUse(true);
			return;
		}

		if(tiaozhancishu<=0){
			tiaozhanItems[temid].setItemCanUse(true);
			NoticeMsg.Ins.CallNoticeMsg("DT43");
			return;
		}

		// The count of item id 5 is compared with the row's staNeed; when it is short, a buy
		// dialog opens whose answer goes to BuyStaConfirm.
		int temsta = dotaClient.Ins.theMe.ask_item_count_by_id(5);
		int reqSta = list_shiliancfg[temid].staNeed;
		if(temsta<reqSta){
			tiaozhanItems[temid].setItemCanUse(true);
			NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.BuySta,ShopSys.Ins.get_buy_once_sta_count(),ShopSys.Ins.get_buy_sta_price(),string.Empty,string.Empty,UIStringMag.inst.PowerTip,BuyStaConfirm);
			return;
		}
		//再判断等级
		if (dotaClient.Ins.theMe.lvl < list_shiliancfg[temid].openLvl) {
			tiaozhanItems[temid].setItemCanUse(true);
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT42");
			return;
		}
		if (list_shiliancfg[temid].openLvl == -1) {
			tiaozhanItems[temid].setItemCanUse(true);
			NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.zanweikaifang);
			return;
		}

		// The formation data must be filled in before ShowInitCamp, because team selection reads
		// these shared fields; the team window, once shown (CampGrid.Ins), calls back into this screen.
		CampInfoList.Ins.formation = CampInfoList.Formation.kZY;
		CampInfoList.Ins.ZY_id = _shilianCfg.nZYType;
		CampInfoList.Ins.GetCampList(_shilianCfg.nZYType);
		PopInformationWindow.ins.ShowInitCamp();
		// These fields give the team window the row index, this screen and the category config it
		// needs to call back.
		CampGrid.Ins.ExamMagid = temid;
		CampGrid.Ins.Exammag = this;
		CampGrid.Ins.modcfg = _shilianCfg;

		// The row button is re-enabled even on success, so returning from the team window leaves
		// the row usable.
		tiaozhanItems[temid].setItemCanUse(true);
	}
	//挑战
	public void CB_JinRuTiaozhan(int id){
		
		// Clears the callback target and function stored on shilianSys.
		shilianSys.Ins.CB_Obj = null;
		shilianSys.Ins.CB_Fun = string.Empty;
		
		// Nothing is launched while mapId is -1; the lineup is still cleared below either way.
		if(mapId != -1){
			dotaClient.Ins.ComeFrom = 2;
			dotaClient.Ins.From2Menu = (int)DungeonType.Exam;
			dotaClient.Ins.mainState.changeState("fightState");
			mapBaseInfo thismapBaseInfo = mapBaseDB.Ins.getMapBaseInfo(mapId);
			
			if(zoneMgr){
				
				// These messages to the logic object are sent in order before "loadBattleScene";
				// DontRequireReceiver means a missing handler is skipped without an error.
				zoneMgr.SendMessage("SetTihuanId",id,SendMessageOptions.DontRequireReceiver);
				zoneMgr.SendMessage("Setshiliantype",shiliantype,SendMessageOptions.DontRequireReceiver);


				zoneMgr.SendMessage("SetZYType",(int)zyType,SendMessageOptions.DontRequireReceiver);


				// 6 is sent as the dungeon type on every launch from this screen.
				zoneMgr.SendMessage("SetDuType",6,SendMessageOptions.DontRequireReceiver);
				
				
				zoneMgr.SendMessage("loadBattleScene",thismapBaseInfo,SendMessageOptions.DontRequireReceiver);
			}


		}		
		// The lineup cards are destroyed here, and ShowZhengrong rebuilds them the next time the
		// panel opens.
		ClearzhengrongList();
	}
	//关闭难度界面
	public void CB_CloseNandu(){
		SoundMag.Ins.Play("BUI3",false,PlayType.PT_Effect);
		if(UI2RootObj != null){
			UI2RootObj.SetActive(false);
		}
	}
	
	public void BuyStaConfirm(bool IsConfirm) {
		if(IsConfirm){
			// Buys only after the player confirms, only while purchases made are below the VIP
			// limit, and only if the diamonds cover the price for the current purchase count;
			// otherwise one of two notices is shown.
			if (ShopSys.Ins.buyStaTimes < Vip_Msg.ins.GetMax_StaTime()) {
				if (dotaClient.Ins.theMe.diamond >= Vip_Msg.ins.Get_StaDiamond(ShopSys.Ins.buyStaTimes)) {
					ShopSys.Ins.ask_buy_sta();
				} else {
					NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21");
				}
			} else {
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT149");
			}
		}
	}
	private void ShowZhengrong() {
		GetNowExamZhengrong();
		UpdatazhengrongUI();
	}

	private void ClearzhengrongList() {
		for (int i=0; i<zhengrongList.Count; i++) {
			if (zhengrongList[i] != null) {
				zhengrongList[i].gameObject.transform.parent = null;
				zhengrongList[i].gameObject.SetActive(false);
				Object.Destroy(zhengrongList[i].gameObject);
			}
		}
		zhengrongList.Clear();
	}
	
	private void GetNowExamZhengrong() {
		Nowteamr = teamMgr.Ins.get_team_by_ZY_ID(_shilianCfg.nZYType);
		// If no team is cached for this type, an update is requested, and the lookup is retried
		// only when that request does not return -1.
		if(Nowteamr == null && teamMgr.Ins.ask_update_ZY_team(_shilianCfg.nZYType)!=-1){
			Nowteamr = teamMgr.Ins.get_team_by_ZY_ID(_shilianCfg.nZYType);
		}
		
	}
	
	private void UpdatazhengrongUI() {
		if (Nowteamr == null) {
			return;
		}
		int i = 0;
		int j;
		
		// The pool needs one more card than the team has roles, because slot 0 is always the
		// player.
		if (zhengrongList.Count < (Nowteamr.roles.Count + 1)) {
			i = zhengrongList.Count;
			for (; i<(Nowteamr.roles.Count + 1); i++) {
				GameObject ExamItem =  Instantiate(HeroCardItem) as GameObject;
				ExamItem.name = HeroCardItem.name+i.ToString();
				
				ExamItem.transform.parent = zhengrongRoot.gameObject.transform;
				
				Vector3 tempInipos = Vector3.zero;
				tempInipos.x = zhengrongRoot.cellWidth*i;
				
				ExamItem.transform.localPosition = tempInipos;
				ExamItem.transform.localScale = Vector3.one;
				lgHeroCardMag temItem = ExamItem.GetComponent<lgHeroCardMag>();

				zhengrongList.Add(temItem);
			}
		}
		
		for (i=0; i<zhengrongList.Count; i++) {
			zhengrongList[i].SetIsLeader(false);
			zhengrongList[i].gameObject.SetActive(false);
		}
		// Slot 0 shows the player; role cards fill from slot 1, skipping null roles without
		// leaving gaps.
		zhengrongList[0].gameObject.SetActive(true);
		zhengrongList[0].InitTouxiang(dotaClient.Ins.theMe,false,true);
		
		bool isLeader = false;
		
		i = 0;
		j = 1;
		for (; i<Nowteamr.roles.Count; i++) {
			if (Nowteamr.roles[i] != null) {
				zhengrongList[j].gameObject.SetActive(true);
				zhengrongList[j].InitTouxiang(Nowteamr.roles[i],false,true);
				
				// A role whose real id equals captain_id is marked leader. If none matches, the
				// player's card gets the mark. Example: roles [A, null, B] with captain B put A in
				// slot 1 and B, as leader, in slot 2, with slot 3 hidden.
				if (Nowteamr.roles[i].get_real_id() == Nowteamr.captain_id) {
					isLeader = true;
					zhengrongList[j].SetIsLeader(true);
				}
				
				j++;
			}
		}
		if (!isLeader) {
			zhengrongList[0].SetIsLeader(true);
		}
		
		// The team reference is dropped after drawing, so each redraw has to look it up again
		// through GetNowExamZhengrong or CB_RefreshZhengrong.
		Nowteamr = null;
	}
	
	public void CB_RefreshZhengrong() {
		// Redraws only when the update request does not return -1; otherwise the current cards
		// stay as they are.
		if(teamMgr.Ins.ask_update_ZY_team(_shilianCfg.nZYType) != -1){
			Nowteamr = teamMgr.Ins.get_team_by_ZY_ID(_shilianCfg.nZYType);
			UpdatazhengrongUI();
		}
	}
	#endregion
}
