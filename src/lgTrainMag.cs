/*
 * Drives the training panel, where experience cards from the item pack are fed either to the
 * player's own role or to a pet. OpenUI picks the shown role and mode, and OpenTrainUI resets the
 * card grid and calls GetAllAddExpCard. That method builds or reuses one label-and-card pair per
 * id in ExpCard and fills in the counts from the pack. Card presses come back through
 * UseThisItemCallBack, which sends the use request, plays effects and refreshes the grid. For the
 * player, the refresh and the level-up check wait for UpdateInfo, which is called back by name.
 * ReturnOnClick and QuitUI destroy the cards and play the exit tween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using MyTools;

public class lgTrainMag : MonoBehaviour 
{
	/// <summary>
	/// Item ids of the cards on show, one grid slot per entry in order; OpenTrainUI replaces it
	/// from UIStringMag according to the mode.
	/// </summary>
	public int[] ExpCard ;
	
	
	UIButtonMessage TrainBt;//开始按钮(右边中间)
	
	public UIGrid Train_root_UIGrid;//主创建UIGrid(右边上部)
	
	private List<GameObject> LabelList = new List<GameObject>() ;//存储所有的Label
	
	public GameObject Label_Prab ;//Label预置
	public GameObject Train_Item_prab ;//,卡片预置	
	
	
	
	//创建关联类
	public static lgTrainMag Ins  = null ;
	
	private int nLastLevel = 0;		//记录当前之前的一个等级(只为战宠)
	private int theLastLevel = 0;	//记录主角之前的等级,不然有时候主角升到满经验条,还能播放特效
	
	
	/// <summary>
	/// Keyed by slot index in ExpCard, not by item id; each value is a card, and its parent label
	/// sits in LabelList at the same index.
	/// </summary>
	private Dictionary<int,GameObject> ItemList = new Dictionary<int, GameObject>(); //把每个卡片对应的列表ID
	/// <summary>
	/// Gets one entry for each created card that has an AE_EquipEmblem child; UseThisItemCallBack
	/// indexes it by the card's slot position.
	/// </summary>
	private List<GameObject> flashEffectList = new List<GameObject>();//存储要反白的角色
	
	
	
	private normalRoleBase ShowRoledata;//当前要显示要培养的玩家
	
	//播放缓动界面的进入和退出显示
	public UITweener TweenPosition;
	
	/********等级提升动画*********/
	public GameObject LvlUpanimationFather;//父子物体
	public GameObject LvlUpWord;//升级字
	public GameObject LvlUpAnimation;//光效
	
	public UILabel Tip;//升级提示
	
	//背包类
	private List<itemPackObj<itemBase>> PackIvtList = new List<itemPackObj<itemBase>>(); //装备列表
	/// <summary>
	/// Usable stacks by item id. Only the first usable stack of each id is kept, so the count shown
	/// is that stack's count.
	/// </summary>
	private Dictionary<int,itemPackObj<itemBase>> PackIvtDic = new Dictionary<int, itemPackObj<itemBase>>(); //装备词典
	
	//需要记录最大堆叠数，大于这个值的话，默认显示9999
	private int MaxNumInOneHeap = 9999 ;
	
	//记录所有宠物
	private List<normalRoleBase> allbabylist = new List<normalRoleBase>();
	
	//判断使用道具的类型
	private int useitemtype = 1;//0.用于自己训练  1.用于给宠物训练
	
	
	/// <summary>
	/// Only the first instance becomes Ins; later instances leave it unchanged.
	/// </summary>
	void Awake ()
	{
		if( null == Ins  )
		{
			Ins = this ;
		}
	}
	
	
	/// <summary>
	/// Ins is reset to null whenever any instance is destroyed.
	/// </summary>
	void OnDestroy()
	{
		
		Ins = null ;
	}
	
	
	/// <summary>
	/// SetUpGradBaby resolves the role from the hero selected in lgHeroDefine first. The real_id
	/// comparison then picks mode 0 for the player and mode 1 for any other role.
	/// </summary>
	public void OpenUI()
	{
		SetUpGradBaby();//当前宠物训练文件  设置当前的宠物值
		
		if(ShowRoledata.prop.real_id == dotaClient.Ins.theMe.prop.real_id) //如果是玩家自己
		{
			OpenTrainUI(0,ShowRoledata,"SetShowInfo");
		}
		else if(ShowRoledata.prop.real_id != dotaClient.Ins.theMe.prop.real_id) //如果是出战宠物
		{
			OpenTrainUI(1,ShowRoledata,"SetShowInfo");
		}
		
		showRoleMgr.Ins.load3DModel(ShowRoledata,false);  	//对UILoad3DRole 进行赋值 显示模型
		
		TweenPosition.Play(true);
	}
	
	
	
	/// <summary>
	/// Hides the model and effects and destroys every card and label. PackIvtList is dropped here
	/// and is taken again from itemPackMgr the next time cards are built.
	/// </summary>
	public void QuitUI()
	{
		
		TweenPosition.Play(false);
		
		showRoleMgr.Ins.setVisible(false);//隐藏模型
		
		if( LvlUpAnimation )
		{
			LvlUpAnimation.SetActive( false );
		}
		
		LvlUpWord.SetActive( false );
		
		allbabylist.Clear();//所有宠物数据清空
		
		//清除卡片
		foreach(KeyValuePair<int,GameObject> iter in ItemList)//清除卡片
		{
			iter.Value.SetActive(false) ;
			Destroy(iter.Value,0.0f);
		}
		ItemList.Clear() ;
		
		ClearLabelList() ;
		PackIvtDic.Clear() ;
		PackIvtList = null ;
	}

	
	
	/// <summary>
	/// A nonzero result from ask_all_eat_exp refreshes the hero info at once; on zero, UpdateInfo
	/// on this object is registered with EatExpProxy to run later. The caller receives UIReturnBack
	/// before the cards are destroyed.
	/// </summary>
	public void ReturnOnClick(GameObject fromObject)//返回控制
	{
		int l_Info = EatExpProxy.Ins.ask_all_eat_exp() ;
		if( l_Info != 0 )
		{
			lgHeroMag.Ins.UpdateRoleInfo(); //重新刷新模型属性
		}
		else
		{
			EatExpProxy.Ins.CB_Obj = this.gameObject ;
			EatExpProxy.Ins.CB_Fun = "UpdateInfo" ;
		}
		
		
		TweenPosition.Play(false);//播放模型退出动画
		
		if( LvlUpAnimation )
		{
			LvlUpAnimation.SetActive( false );
		}
		LvlUpWord.SetActive( false );
		
		
		fromObject.SendMessage("UIReturnBack");
		
		foreach(KeyValuePair<int,GameObject> iter in ItemList)//清除卡片
		{
			iter.Value.SetActive(false) ;
			Destroy(iter.Value,0.0f);
		}
		ItemList.Clear() ;
		
		ClearLabelList() ;
		PackIvtDic.Clear() ;
		PackIvtList = null ;
	}
	
	//当前宠物值
	public void SetUpGradBaby()
	{
		allbabylist.Clear();
		allbabylist.AddRange(babyPackMgr.Ins.list_baby_SB);
		allbabylist.Add(dotaClient.Ins.theMe) ;
		
		for(int i=0;i<allbabylist.Count;i++)
		{
			if(allbabylist[i].prop.real_id == lgHeroDefine.inst.ShowHeroMsg.real_Id)
			{
				ShowRoledata = allbabylist[i];
				break;
			}
		}
		
		nLastLevel = ShowRoledata.lvl;//记录当前之前的一个等级
	}
	
	/// <summary>
	/// Clears the grid, then sets ExpCard and the tip text by mode: 0 uses the player's card list
	/// and 1 the pet list, while any other value keeps the previous ExpCard. The baseline level
	/// goes into theLastLevel for the player and into nLastLevel otherwise, so later level-up
	/// checks compare against the level at opening.
	/// </summary>
	public void OpenTrainUI(int thisuseitemtype,normalRoleBase thisShowRoledata,string thiscallfun)
	{	
		foreach(KeyValuePair<int,GameObject> iter in ItemList)//清除卡片
		{
			iter.Value.SetActive(false) ;
			Destroy(iter.Value,0.0f);
		}
		ItemList.Clear() ;
		
		ClearLabelList() ;
		PackIvtDic.Clear() ;
		
		flashEffectList.Clear();//清除特效列表
		
		useitemtype = thisuseitemtype;
		
		//设置经验卡
		if( useitemtype == 0 )//用于自己
		{
			ExpCard = UIStringMag.inst.ExpCard ;
			Tip.text = UIStringMag.inst.TrainTheme;
		}
		else if(  useitemtype == 1 )//用于外部宠物
		{
			ExpCard = UIStringMag.inst.HeroExpCard ;
			Tip.text = UIStringMag.inst.TrainBaby;
		}
		
		
		ShowRoledata = thisShowRoledata;
		if(ShowRoledata.prop.role_type != roleType.RT_CAILIAO)//红装觉醒材料不能吃经验卡，不能培养
		{
			EatExpProxy.Ins.set_proxy( ShowRoledata ) ;
			GetAllAddExpCard();//统一获得背包中的卡片
			
			if( dotaClient.Ins.theMe == ShowRoledata)
			{
				theLastLevel = ShowRoledata.lvl;
			}
			else
			{
				nLastLevel = ShowRoledata.lvl;//记录当前之前的一个等级(只为战宠)
			}
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT99",0);
		}
	}
	
	/// <summary>
	/// Rebuilds the usable-stack lookup and updates one slot per ExpCard entry. Slots are created
	/// only when LabelList's count differs from ExpCard's length; otherwise the label at the same
	/// index is reused and only its texts, count and grey state change. For the player everything
	/// is cleared first, so slots are always recreated. For a pet with 4 card ids and 4 labels
	/// already present, those 4 are reused.
	/// </summary>
	private void GetAllAddExpCard()
	{
		GetTrainItem();
		
		//在添加新的经验卡之前需要把旧的清空掉
		if( dotaClient.Ins.theMe == ShowRoledata)//旧的清空掉不然会一直新增加
		{
			foreach(KeyValuePair<int,GameObject> iter in ItemList)//清除卡片
			{
				iter.Value.SetActive(false) ;
				Destroy(iter.Value,0.0f);
			}
			ItemList.Clear() ;
			
			ClearLabelList() ;
			PackIvtDic.Clear() ;
			
			flashEffectList.Clear();//清除特效列表
		}
		
		
		//查找所有可用的经验卡
		int count = PackIvtList.Count;
		for( int kk = 0; kk < count; kk ++ )
		{
			itemPackObj<itemBase> obj = PackIvtList[kk];

			// A nonzero answer from jugde_item_user means the stack can't be used on this role, so
			// it never reaches the lookup.
			if( itemUseHandle.Ins.jugde_item_user( obj.item_data, ShowRoledata.uuid ) != 0 )
				continue; //不可用
			
			//增加至字典
			if ( !PackIvtDic.ContainsKey( obj.item_data.itemRef.id ) && obj.item_data.pack_type == item_type.it_item )
			{
				PackIvtDic.Add( obj.item_data.itemRef.id,obj );
			}
		}
		
		for(int index = 0; index < ExpCard.Length; index ++ )
		{
		
			if(Train_Item_prab && Train_root_UIGrid && (PackIvtList != null))
			{
				InventoryItemEvent invitem = null ;
				
				GameObject trainItem   = null;
				
				itemData thisitem = itemDataDB.Ins.getItem( ExpCard[index] );
				
				if(LabelList.Count != ExpCard.Length ) 
				{
					
					
					trainItem = Instantiate( Label_Prab ) as GameObject;
					
					
					GameObject item = Instantiate( Train_Item_prab ) as GameObject;
					
					
					// A plain click sends UseItem to the card object itself.
					item.AddComponent<UIButtonMessage>().functionName = "UseItem" ;
					item.GetComponent<UIButtonMessage>().target = item ;
					item.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick ;
					
					item.transform.parent = trainItem.transform ;		//卡片作为 label的子物体 
					item.transform.localPosition = Vector3.zero ;
					item.transform.localScale = Vector3.one;
						
						
						
					trainItem.transform.parent = Train_root_UIGrid.transform ;//label 作为 UIGrid 的子物体 
					trainItem.transform.localPosition = Vector3.zero ;
					trainItem.transform.localScale = Vector3.one;
						
					invitem = item.GetComponent<InventoryItemEvent>();
					
					
					if(useitemtype == 1)
					{
						invitem.SetNeedOnPress();//长按连续使用
					}
					
					
					//添加eff对象
					Transform thisefftr = Tools.FindChild("AE_EquipEmblem",item.transform);
					if(thisefftr != null)
					{
						flashEffectList.Add( Tools.AddChild(thisefftr.gameObject,"Par/UIFX/Emblem/EquipEmblem/EquipEmblem") );
					}
					
					
					
					
					
					// Both collections grow together, so the card for a slot is ItemList[index]
					// and its label is LabelList[index].
					ItemList.Add( index ,item );
					LabelList.Add( trainItem ) ;
				}
				else
				{
					// On the reuse path the card is found by the name Unity gives an instantiated
					// copy, which is the prefab name followed by "(Clone)".
					invitem = LabelList[index].transform.FindChild("InventoryItem0(Clone)").GetComponent<InventoryItemEvent>();
					trainItem = LabelList[index].gameObject ;
				}
				
				if( invitem )
				{
					//根据 ItemId 获取卡片图片
					//需要根据所需数量和拥有数量来判断是否为灰色
					invitem.SetEqupItem( thisitem.icon_atlas ,thisitem.icon_spriteName );
					if( PackIvtDic.ContainsKey( ExpCard[index] ) )
					{
						//记录材料品阶
					
						int curentQuality = PackIvtDic[ ExpCard[index] ].item_data.itemRef.quality;
						
						invitem.SetSkinQuality(curentQuality);
						
						
						// Counts above 9999 are capped for display. A zero count is shown grey
						// with a grey exp label, as is an id that has no usable stack at all.
						if( PackIvtDic[ ExpCard[index] ].count > MaxNumInOneHeap)
						{
							invitem.SetEqupItemCount( 9999 );
						}
						else if(PackIvtDic[ ExpCard[index] ].count == 0)
						{
							trainItem.transform.FindChild("Label_Exp").GetComponent<UILabel>().text = "[9c9c9c]Exp +" + (int)thisitem.using_param;
							trainItem.transform.FindChild("Label_Exp").GetComponent<UILabel>().effectColor = new Color(0.00f,0.00f,0.00f,1.0f);
							
							invitem.SetEqupItemCount( PackIvtDic[ ExpCard[index] ].count );
							
							//需要灰色显示
							invitem.GrayOn();
						}
						else
						{
							trainItem.transform.FindChild("Label_Exp").GetComponent<UILabel>().text = "Exp +" + (int)thisitem.using_param;
							
							invitem.SetEqupItemCount( PackIvtDic[ ExpCard[index] ].count );
						}
						
						
						invitem.SetItemId( PackIvtDic[ ExpCard[index] ].item_data.itemRef.id );
						// This slot index comes back as the second element of
						// UseThisItemCallBack's array, next to the item id.
						invitem.SetItemPosId(index);
						
						invitem.SetFun(gameObject,"UseThisItemCallBack");//长按的回馈函数
					}
					else
					{
						trainItem.transform.FindChild("Label_Exp").GetComponent<UILabel>().text = "[9c9c9c]Exp +" + (int)thisitem.using_param;
						trainItem.transform.FindChild("Label_Exp").GetComponent<UILabel>().effectColor = new Color(0.00f,0.00f,0.00f,1.0f);
						
						invitem.GrayOn();//没有经验卡,把当前的经验卡变暗
						invitem.SetEqupItemCount( 0 );
					}	
				}
			}		 
		}
		
		// Lays out the label children again after any were added or destroyed.
		Train_root_UIGrid.Reposition();
	}
	
	/// <summary>
	/// Detaches each label before Destroy, which only takes effect at the end of the frame, so a
	/// later Reposition in the same frame no longer sees it.
	/// </summary>
	private void ClearLabelList()
	{
		for( int i = 0; i < LabelList.Count; i ++ )
		{
			LabelList[i].transform.parent = null;
			Destroy(LabelList[i]);//删除之前的输出项目
		}
		
		LabelList.Clear() ;
	}
	
	/// <summary>
	/// 获取玩家训练卡
	/// </summary>
	private void GetTrainItem(  )
	{
		PackIvtList = itemPackMgr.Ins.list_items;//==点击装备图标请求物品信息==//
	}
	
	
	/// <summary>
	/// Called by name after a card use: it refreshes the hero info and the cards and clears the
	/// pack manager's callback registration. For the player, it also restarts the glow particles.
	/// If the level has risen above theLastLevel, it plays the level-up sound, word and big effect.
	/// </summary>
	private void UpdateInfo()
	{
		
		if(lgHeroMag.Ins)
		{
			lgHeroMag.Ins.UpdateRoleInfo(); //重新刷新模型属性
		}
		
		GetAllAddExpCard();//==收到物品信息刷新界面==//  经验卡在减少
		
		
		itemPackMgr.Ins.UseCard_Obj = null;//清空回馈数据
		itemPackMgr.Ins.UseCard_Str = string.Empty;
		
		
		if( ShowRoledata == dotaClient.Ins.theMe)//用于自己
		{
			if(LvlUpAnimation == null)
			{
				LvlUpAnimation = ( Instantiate( NoticeMsg.Ins.UpLvl_Effect ) as GameObject );
				LvlUpAnimation.transform.parent = LvlUpanimationFather.transform;
				LvlUpAnimation.transform.localScale = Vector3.one;
				LvlUpAnimation.transform.localPosition = Vector3.zero;
				LvlUpAnimation.GetComponent<ParticleSystem>().Stop();
				LvlUpAnimation.GetComponent<ParticleSystem>().Simulate( 0.0f );
				LvlUpAnimation.GetComponent<ParticleSystem>().Play();
			}
			else 
			{
				LvlUpAnimation.SetActive( true );
				LvlUpAnimation.GetComponent<ParticleSystem>().Stop();
				LvlUpAnimation.GetComponent<ParticleSystem>().Simulate( 0.0f );
				LvlUpAnimation.GetComponent<ParticleSystem>().Play();
			}
			
			
			if( ShowRoledata.lvl > theLastLevel )//升级播放特效
			{
				SoundMag.Ins.Play("EUI17",false,PlayType.PT_Effect);
				
				// Turning the word off and then on restarts it even when it was already active.
				LvlUpWord.SetActive( false );
				LvlUpWord.SetActive( true );//播放中音效升级的音效是不一样的
				NoticeMsg.Ins.PlayUpLvl_Big();
			
				LvlUpWord.GetComponent<TweenAlpha>().Play(true);
				LvlUpWord.GetComponent<TweenAlpha>().Reset();
			
				LvlUpWord.GetComponent<TweenPosition>().Play(true);
				LvlUpWord.GetComponent<TweenPosition>().Reset();
			}
			
			theLastLevel = ShowRoledata.lvl;//更新当前等级
		}
	}
			
	
	/// <summary>
	/// Receives [item id, slot index] from a card. The first pack stack with that id and it_item
	/// type is checked for the current mode. Pets use the item at once and compare lvl against
	/// nLastLevel here, while the player only sends the request and leaves the refresh and level-up
	/// to UpdateInfo. A role already at get_max_lvl gets the DT137 notice instead. After any
	/// permitted attempt the grid is refreshed and the slot's emblem effect plays; a stack that
	/// fails the check shows BF8.
	/// </summary>
	public void UseThisItemCallBack( int[] ItemId )
	{
		int itempos = ItemId[1];
		int itemid = ItemId[0];
		
		//用到了上面保存的所有卡片信息
		for( int i = 0; ( PackIvtList != null ) && ( i < PackIvtList.Count ); i ++ )
		{
			itemPackObj<itemBase> temObj = PackIvtList[i];
			if( ItemId[0] == temObj.item_data.itemRef.id && temObj.item_data.pack_type == item_type.it_item )//==获取物品列表
			{
				bool caninsert = false;
			
				// ask_Can_use_for_baby and jugde_item_user both signal that use is allowed by
				// returning zero.
				if( useitemtype == 1 && itemUseHandle.Ins.ask_Can_use_for_baby( ShowRoledata, temObj.item_data, 1 ) == 0 )
				{
					caninsert = true;
				}
				
				if( useitemtype == 0 && itemUseHandle.Ins.jugde_item_user( temObj.item_data, ShowRoledata.uuid ) == 0 )
				{
					caninsert = true;
				}
			
				if( caninsert )
				{
					if( useitemtype == 1 )
					{
						if( ShowRoledata.lvl < ShowRoledata.get_max_lvl() )
						{
							SoundMag.Ins.Play("EUI16",false,PlayType.PT_Effect);
						
							dotaClient.Ins.theMe.useItemForBaby( ShowRoledata.get_real_id(), temObj.uuID, 1 );//==请求使用物品==//
							lgHeroMag.Ins.UpdateRoleInfo(); //重新刷新模型属性
							
							LvlUpWord.SetActive( false );
							
							if( LvlUpAnimation )
							{
								LvlUpAnimation.SetActive( false );
							}
							
							if(LvlUpAnimation == null)
							{
								LvlUpAnimation = ( Instantiate( NoticeMsg.Ins.UpLvl_Effect ) as GameObject );
								LvlUpAnimation.transform.parent = LvlUpanimationFather.transform;
								LvlUpAnimation.transform.localScale = Vector3.one;
								LvlUpAnimation.transform.localPosition = Vector3.zero;
								LvlUpAnimation.GetComponent<ParticleSystem>().Stop();
								LvlUpAnimation.GetComponent<ParticleSystem>().Simulate( 0.0f );
								LvlUpAnimation.GetComponent<ParticleSystem>().Play();
							}
							else 
							{
								LvlUpAnimation.SetActive( true );
								LvlUpAnimation.GetComponent<ParticleSystem>().Stop();
								LvlUpAnimation.GetComponent<ParticleSystem>().Simulate( 0.0f );
								LvlUpAnimation.GetComponent<ParticleSystem>().Play();
							}
							
							if( ShowRoledata.lvl > nLastLevel )//升级播放特效
							{
								SoundMag.Ins.Play("EUI17",false,PlayType.PT_Effect);
								NoticeMsg.Ins.PlayUpLvl_Big();
								
								LvlUpWord.SetActive( true );
					
								LvlUpWord.GetComponent<TweenAlpha>().Play(true);
								LvlUpWord.GetComponent<TweenAlpha>().Reset();
			
								LvlUpWord.GetComponent<TweenPosition>().Play(true);
								LvlUpWord.GetComponent<TweenPosition>().Reset();
							}
							
							nLastLevel = ShowRoledata.lvl;//更新当前等级
						
						}
						else
						{
							NoticeMsg.Ins.CallNoticeMsg1Prefab("DT137",0);//ex:武将x的经验已经为满级啦~
						}
					}
					else if( useitemtype == 0 )
					{
						if( ShowRoledata.lvl < ShowRoledata.get_max_lvl() )
						{
							SoundMag.Ins.Play("EUI16",false,PlayType.PT_Effect);
						
							dotaClient.Ins.theMe.useItemForMe( temObj.uuID, 1 );//==请求使用物品==//
							itemPackMgr.Ins.UseCard_Obj = gameObject;//重新请求一遍
							itemPackMgr.Ins.UseCard_Str = "UpdateInfo";
						}
						else
						{
							NoticeMsg.Ins.CallNoticeMsg1Prefab("DT137",0);//ex:武将x的经验已经为满级啦~
						}
					}
					
					//使用完一个刷新一次
					GetAllAddExpCard();//==使用道具后刷新界面==//
					PlayParticleSystem(flashEffectList[itempos]);
				}
				else
				{
					NoticeMsg.Ins.CallNoticeMsg1Prefab("BF8",0);//ex:该物品无法直接使用
				}
				
				// Only the first matching stack is tried on each call.
				break;
			}
		}
		
	}
	
	
	//获得物品列表后刷新界面
	public void HavestUpdateUI()
	{
		// Skipped until a role has been set, because card building reads ShowRoledata.
		if(ShowRoledata != null)
		{
			GetAllAddExpCard();//刷新界面查找可以吃的经验卡
		}
	}
	
	
	/// <summary>
	/// 开启宠物品阶激活特效
	/// </summary>
	private void PlayParticleSystem( GameObject go )
	{
		// Restarts each particle system under go that is not already playing: Stop, Simulate(0)
		// and Play begin it from time zero. Systems that are still running are left alone, so
		// repeated uses don't cut them short.
		if (!go)
		{
			return;
		}
		
		
		
		ParticleSystem[] ParticleArray = go.GetComponentsInChildren<ParticleSystem>() ;
		for (int i = 0; i < ParticleArray.Length; ++i)
		{
			if (ParticleArray[i].isPlaying)
			{
				continue;
			}
			
			
			ParticleArray[i].Stop();
			ParticleArray[i].Simulate(0.0f);
			
			ParticleArray[i].Play();
		}
	}
	
}
