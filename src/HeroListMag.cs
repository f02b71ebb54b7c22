/*
 * Builds and lays out the hero hire list. OpenUI shows the common soul total and calls UpdateList,
 * which on first use instantiates one HeroCardInfo prefab per open goddessData entry, fills it and
 * wires HeroCallback as its hire callback; later calls only sort again. SortHeroButtonList orders
 * the cards and spreads them alternately over two grids. LateUpdate toggles the left and right
 * scroll hint sprites from the scroll bar and pins the panel's y. HeroCallback spawns the summon
 * animation, whose close callback destroys it.
 */
using UnityEngine;
using System.Collections.Generic;



public class HeroListMag : MonoBehaviour {
	public GameObject SummonPoint;
	public GameObject SummonPrefab;
	public UILabel NormalSoul;
	
	public UIGrid HeroListRoot1;
	public UIGrid HeroListRoot2;
	public GameObject HeroPrefb;
	public GameObject PanelRoleInfoRoot;
	public GameObject InfoDetail;
	public Camera CameraUI;
	public GameObject Panel_Heroes;
	
	public GameObject RPivot;	//右边的进度扶手
	public GameObject LPivot;	//左边的进度扶手
	
	public UIScrollBar JudgeBar;
	
	private GameObject SummonAnimationPanel;
	
	private List<GameObject> HeroButtonList = new List<GameObject>();
	
	/// <summary>
	/// Ins is null until Start runs and again after OnDestroy.
	/// </summary>
	private static HeroListMag _ins = null;
	public static HeroListMag Ins {get{return _ins;}}
		
	public void OnDestroy()
	{
		if(HeroButtonList!=null)
		{
			HeroButtonList.Clear(); 
		}
		_ins = null;
	}
	
	void OnEnable()
	{
		Judge();
		
	}
	
	/// <summary>
	/// Runs on each enable: when the bar is not full it shows the right hint and hides the left
	/// one, and when it is full it leaves both sprites to LateUpdate.
	/// </summary>
	void Judge()
	{
		if(JudgeBar.barSize != 1)
		{
			RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
			LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
		}
	}
	
	// Use this for initialization
	void Start () {
		_ins = this;
	}
	
	void LateUpdate()
	{
		
		// barSize 1 means all content fits, so both hints are hidden. Otherwise a scrollValue
		// below 0.1 shows only the right hint, above 0.9 only the left one, and in between both;
		// each sprite is written only when its state differs.
		if(JudgeBar.barSize == 1)
		{
			if(RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == true)
			{
				RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
			}
			if(LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == true)
			{
				LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
			}
		}
		else
		{
			if(JudgeBar.scrollValue < 0.1f)
			{
				if(RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == false)
				{
					RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
				}
				if(LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == true)
				{
					LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
				}
			}
			else if(JudgeBar.scrollValue > 0.9f)
			{
				if(RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == true)
				{
					RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
				}
				if(LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == false)
				{
					LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
				}
			}
			else
			{
				if(RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == false)
				{
					RPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
				}
				if(LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled == false)
				{
					LPivot.transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
				}
			}
		}
		
		// Resets the panel's local y to -15 every frame and keeps x and z.
		Panel_Heroes.transform.localPosition = new Vector3(Panel_Heroes.transform.localPosition.x,-15,Panel_Heroes.transform.localPosition.z);
	}
	
	void ClearList()
	{
		// Each button is hidden and detached before its deferred Destroy, and the list is then
		// emptied.
		for(int i=0;i<HeroButtonList.Count;i++)
		{
			HeroButtonList[i].SetActive(false);
			HeroButtonList[i].transform.parent = null;
			GameObject.Destroy(HeroButtonList[i],0);
		}
		HeroButtonList.Clear();
	}
	
	void _jude_hero_open_state()
	{
		int count = HeroButtonList.Count;
		for(int i = 0;i<count;i++)
		{
			GameObject objHeroButtonList = HeroButtonList[i];
			HeroCardInfo HeroLogic = objHeroButtonList.GetComponent<HeroCardInfo>();
		}
	}
	/// <summary>
	/// Recomputes every card's affordability, then sorts again because CanBuy and the soul counts
	/// may have changed.
	/// </summary>
	public void update_spe_soul_info()
	{
		int count = HeroButtonList.Count;
		for(int i = 0;i<count;i++)
		{
			GameObject objHeroButtonList = HeroButtonList[i];
			HeroCardInfo HeroLogic = objHeroButtonList.GetComponent<HeroCardInfo>();
			HeroLogic.update_spe_soul_info();
		} 
		SortHeroButtonList();
	
	}
	/// <summary>
	/// 初始化英雄窗口按钮
	/// </summary>
	void UpdateList()
	{
		// Cards are built only while the list is empty, and entries with is_open false get no
		// card.
		if(HeroButtonList.Count == 0)
		{
			foreach(KeyValuePair<int,goddessData> kvp in BabyCallConfig.Ins.dic_goddess)
			{
				goddessData it = kvp.Value;
				if( it.is_open == false )
				{
					continue;
				}
				
				GameObject ButtonPrefb = Instantiate(HeroPrefb) as GameObject;
				HeroButtonList.Add(ButtonPrefb);
				
				HeroCardInfo CInfo = ButtonPrefb.GetComponent<HeroCardInfo>();
				CInfo.refInfo = it;// begin 将指定节点上的hero信息传入 hero窗口节点列表 
				
				// Quality minus one because SetHeroName indexes its colour table from 0;
				// SetHeroQuality takes the raw quality.
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroName(kvp.Value.baby.nickName,kvp.Value.baby.prop.quality-1);
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroLevel(kvp.Value.baby.lvl);
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroIcon(kvp.Value.baby.prop.icon_atlas,kvp.Value.baby.prop.icon_spriteName);
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroQuality(kvp.Value.baby.prop.quality);
				
				 
				// The specific soul id is looked up here from the hero's role id.
				int nNowIdSoul = BabyCallConfig.Ins.getSoulIDByRoleID((int)kvp.Value.baby.prop.ID);
				int nCurrentSoul = dotaClient.Ins.theMe.getSpecSoul(nNowIdSoul);
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHireHeroPrice(dotaClient.Ins.theMe.getCommSoul(),nCurrentSoul,kvp.Value.soul);
				
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroButtonState(0);
				
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroRoleId(kvp.Value.id);
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroRoleData(kvp.Value.baby);
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroRoleInfoPanel(PanelRoleInfoRoot);
				
				ButtonPrefb.GetComponent<HeroCardInfo>().SetHeroCallback(new CallHero(HeroCallback));
			}
		
		}
		
		SortHeroButtonList();
	}
	/// <summary>
	/// 将列表排序
	/// </summary>
	private void SortHeroButtonList()
	{
		// Bubble sort run Count times: an adjacent pair is swapped when the lower card has more
		// specific souls, or equal souls and a smaller shopId. The result is souls descending and
		// ties by shopId ascending, so souls 5, 9, 9 with shopIds 1, 4, 2 end as (9, 2), (9, 4),
		// (5, 1).
		bool bIsRootPanel = false;
		if(HeroButtonList.Count!=0)
		{
			//冒泡排序法
			for(int j = 0 ; j < HeroButtonList.Count ; j++)
			{
				for(int i = HeroButtonList.Count-1 ; i > 0 ; i--)
				{
					
					//灵魂碎片
					if(HeroButtonList[i].GetComponent<HeroCardInfo>().NowIdSoul > HeroButtonList[i-1].GetComponent<HeroCardInfo>().NowIdSoul)
					{
						GameObject temp = HeroButtonList[i];
						HeroButtonList[i] = HeroButtonList[i-1];
						HeroButtonList[i-1] = temp;
					}
					else if( HeroButtonList[i].GetComponent<HeroCardInfo>().NowIdSoul == HeroButtonList[i-1].GetComponent<HeroCardInfo>().NowIdSoul  )
					{
						if( HeroButtonList[i].GetComponent<HeroCardInfo>().refInfo.shopId < HeroButtonList[i-1].GetComponent<HeroCardInfo>().refInfo.shopId )
						{
							GameObject temp = HeroButtonList[i];
							HeroButtonList[i] = HeroButtonList[i-1];
							HeroButtonList[i-1] = temp;
						}
					}
				}
			}
		}

		
		
		//排序好了，现在拉取可以购买的到最前
		if(HeroButtonList.Count!=0)
		{
			// Moves CanBuy cards to the front and keeps their order. Removing index i and
			// inserting at canbuy, which is at most i, shifts only the cards between, so index i+1
			// still holds the next unvisited card.
			int canbuy = 0;
			for (int i = 0; i < HeroButtonList.Count; i++)
			{
				if (HeroButtonList [i].GetComponent<HeroCardInfo> ().CanBuy)
				{
					GameObject exchange = HeroButtonList [i];
					HeroButtonList.Remove (HeroButtonList [i]);
					HeroButtonList.Insert (canbuy, exchange);
					canbuy++;
				}
			}
		}
		
		if(HeroButtonList.Count!=0)
		{
			// Sorted positions alternate between grids: five cards put 0, 2 and 4 under
			// HeroListRoot1 and 1 and 3 under HeroListRoot2. Position and scale are reset for the
			// grid to place them.
			for(int i = 0 ; i < HeroButtonList.Count ; i++)
			{
				if(bIsRootPanel==false)
				{
					HeroButtonList[i].transform.parent = HeroListRoot1.transform;
					bIsRootPanel = true;
				}
				else
				{
					HeroButtonList[i].transform.parent = HeroListRoot2.transform;
					bIsRootPanel = false;
				}
				HeroButtonList[i].transform.localPosition = Vector3.zero;
				HeroButtonList[i].transform.localScale = Vector3.one;
			}
		}

			// repositionNow makes each UIGrid lay out its children again in the new order.
			HeroListRoot1.repositionNow = true;
			HeroListRoot2.repositionNow = true;
	}
	public void HeroCallback()
	{
		CreateSummonAnimationPrefab();
	}
	public void CreateSummonAnimationPrefab()
	{
		// The animation is parented to SummonPoint, gets DestroySummonAnimationPrefab as its close
		// callback and is set up through the SummonHeroAnimation singleton.
		SummonAnimationPanel = Instantiate(SummonPrefab) as GameObject;
		SummonPoint.SetActive(true);
		SummonAnimationPanel.transform.parent = SummonPoint.transform;
		SummonAnimationPanel.transform.localPosition = Vector3.zero;
		SummonAnimationPanel.transform.localScale = Vector3.one;
		
		if(SummonAnimationPanel!=null)
		{
			SummonHeroAnimation.Ins.SetSummonHeroCloseCallback(new CloseSummonHero(DestroySummonAnimationPrefab));
			SummonHeroAnimation.Ins.SetFromCallHero();//  begin 除了call 召唤师礼包外  所有的召唤师来源通过此设置！！！
			SummonHeroAnimation.Ins.ShowPanelSummonHeroAnimation();
			
			SummonHeroAnimation.Ins.SetSummonDetail(InfoDetail,CameraUI);
			SummonHeroAnimation.Ins.is_ExchangeHero = true;
			SummonAnimationPanel.GetComponent<SummonHeroAnimation>().ButtonOK.transform.localPosition = new Vector3(122,0,0);
		}
	}
	
	public void DestroySummonAnimationPrefab()
	{
		// Does nothing until an animation has been created; otherwise it hides the animation
		// through the singleton, detaches it and destroys it.
		if(SummonAnimationPanel!=null)
		{
			SummonHeroAnimation.Ins.HidePanelSummonHeroAnimation();
			SummonAnimationPanel.transform.parent = null;
			GameObject.Destroy(SummonAnimationPanel,0);
		}
	}
	
	public void UpdateSoul()
	{
		NormalSoul.text = dotaClient.Ins.theMe.getCommSoul().ToString();
	}
	
	
	public void OpenUI()
	{
		NormalSoul.text = dotaClient.Ins.theMe.getCommSoul().ToString();
		UpdateList();
	}
	public void CloseUI()
	{
		gameObject.SetActive(false);
	}
	public void ReturnOnClick(GameObject fromObject)
	{
		// Sends "UIReturnBack" to the object that started the return, then hides this panel.
		fromObject.SendMessage("UIReturnBack");
		CloseUI();
	}
	
	public void QuitUI()
	{
		CloseUI();
	}
}
