/*
 * Drives the panel that raises the quality of one heraldry equipment part. It shows the current
 * and next part, compares their properties, lists the materials and resources needed, lets the
 * player swap a chosen material, and sends the upgrade request. IniShow must supply the part
 * before OpenUI or ZhunbeiUpHdUi reach UpdataUI, which rebuilds everything according to isMaxLav.
 * Material picks are kept per row in PlayerChooseCailiao, as indexes into the matching inventory
 * list, and in useCailiaoUUid, as uuids. CB_Up registers CB_Upquality with godEquipSys, and
 * CB_Upquality clears that registration and refreshes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgUpHdMag : MonoBehaviour {
	public lgHeraldryMag MyMag;
	
	//required the origin heraldry base
	private heraldryBase NowShowHd;
	//required the origin heraldry equip need to up
	private godEquipBase NowShowHdPartInfo;
	
	//required maxlvl shan9chuan heraldry_equip
	private godEquipBase NextShowHdPartInfo;
	
	/// <summary>
	/// Makes IniSome wire the buttons only once per component.
	/// </summary>
	private bool hasIni = false;
	
	//heads
	public lgInfoItem nowhead;
	public lgInfoItem midhead;
	public lgInfoItem Nexthead;
	public GameObject jiantou;
	public UILabel qualityUpLvLabel;
	
	//propertys
	public GameObject LeftItemPrefab;
	
	public UIGrid LeftItemRoot;
	
	/// <summary>
	/// Pool of property rows, grown or trimmed by UpdataShuxin to match the current part's property
	/// count.
	/// </summary>
	private List<EvolutionLeftMag> leftItems = new List<EvolutionLeftMag>();
	
	//rights
	//cailiao
	public GameObject RightItemPrefab;
	public UIGrid RightItemRoot;
	/// <summary>
	/// Holds every item in the cost column, material rows first and then resource rows, so material
	/// row i is CailiaoCS[i].
	/// </summary>
	List<lgHdCailiao> CailiaoCS = new List<lgHdCailiao>();
	
	/// <summary>
	/// Holds one entry per material row: the chosen index into that row's get_all_conform_godEquip
	/// list, or -1 when nothing fits.
	/// </summary>
	private int[] PlayerChooseCailiao;
	
	//used cailiao uuid
	List<string> useCailiaoUUid = new List<string>();
	
	/// <summary>
	/// Set when any material or resource is short, and checked by CB_Up to refuse the upgrade.
	/// </summary>
	private bool b_queshaocailiao = false;
	
	//required and hascoin
	public UILabel NeedMoney;
	
	
	public UILabel Describe;
	
	//chang cailiao ui
	private int isMaxLav = -1;
	
	/// <summary>
	/// Element [0] is the current pick's index in the inventory list, and element [1] is the
	/// material row being swapped.
	/// </summary>
	private int[] NowChangeId = new int[]{-1,-1};
	private bool b_ShowGenhuanUi = false;
	
	//bottom btns
	public GameObject upBt;
	public GameObject QuitBt;
	
	//function
	public void OpenUI()
	{
		UpdataUI();
	}
	
	public void QuitUI()
	{
		gameObject.SetActive(false);
		ClearRightNeed();
	}
	
	////退出界面
	public void ReturnOnClick(GameObject fromObject)
	{
		// Tells the object that raised the click to go back, then hides this panel and destroys
		// the cost items.
		fromObject.SendMessage("UIReturnBack");
		gameObject.SetActive(false);
		ClearRightNeed();
	}
	
	///function
	public void IniShow(heraldryBase ShowHd, godEquipBase ShowHdPartInfo)
	{
		NowShowHd = ShowHd;
		NowShowHdPartInfo = ShowHdPartInfo;
	}
	
	public void Show(bool isshow)
	{
		gameObject.SetActive(isshow);
	}
	
	public void ZhunbeiUpHdUi()
	{
		UpdataUI();
	}
	
	/// <summary>
	/// ui
	/// </summary>
	private void UpdataUI()
	{
		if(!hasIni)
		{
			IniSome();
		}
		
		
		UpShowData();
		
		UpdataUpHeads();
		
		UpdataShuxin();
		
		if(isMaxLav != 0)
		{
			UpdataRightNeed();
		}
		else
		{
			ClearRightNeed();
		}
	}
	
	private void IniSome()
	{
		if(!hasIni)
		{
			hasIni = true;
			
			// Reuses an existing UIButtonMessage or adds one, then routes clicks to CB_Up here and
			// to CB_Quit below.
			if(upBt)
			{
				UIButtonMessage uibtn = upBt.GetComponent<UIButtonMessage>();
				if(uibtn == null) uibtn = upBt.AddComponent<UIButtonMessage>();
				uibtn.target = gameObject;
				uibtn.functionName = "CB_Up";
			}
			
			if(QuitBt)
			{
				UIButtonMessage uibtn = QuitBt.GetComponent<UIButtonMessage>();
				if(uibtn == null) uibtn = QuitBt.AddComponent<UIButtonMessage>();
				uibtn.target = gameObject;
				uibtn.functionName = "CB_Quit";
			}
			
		}
		
	}
	
	private void UpShowData()
	{
		isMaxLav = NowShowHdPartInfo.is_quality_top();
		if (isMaxLav != 0)
		{
			NextShowHdPartInfo = NowShowHdPartInfo.getNextQualityEquip();
		}
		else
		{
			// At top quality the next part is the current one, so later code reading
			// NextShowHdPartInfo still has a valid object.
			NextShowHdPartInfo = NowShowHdPartInfo;
		}
	}
	
	private void UpdataUpHeads()
	{
		int qulity = 0;
		
		string frontName = equipDefine.InventoryQuality_Head_Edge[0];
		string middleName = string.Empty;
		
		// At top quality a single centred head replaces the current head, arrow and next head.
		if(isMaxLav == 0)
		{
			nowhead.gameObject.SetActive(false);
			Nexthead.gameObject.SetActive(false);
			
			jiantou.SetActive(false);
			
			midhead.gameObject.SetActive(true);
			midhead.SetShowIcon(NowShowHdPartInfo.dataRef.icon_atlas, NowShowHdPartInfo.dataRef.icon_spriteName);
			
			qulity = NowShowHdPartInfo.dataRef.quality;
			frontName = equipDefine.InventoryQuality_Head_Edge[0];
			middleName = equipDefine.InventoryQuality_Head_Edge[qulity];
			midhead.SetShowIcon2(frontName, middleName);
			
			frontName = equipDefine.InventoryQuality_Head_Bottom[0];
			middleName = equipDefine.InventoryQuality_Head_Bottom[qulity];
			midhead.SetShowIcon3(frontName, middleName);
			
			int qualityLvl = NowShowHdPartInfo.qualityLvl;
			// Colour prefixes are indexed by quality minus one, while frame sprites are indexed by
			// quality itself. Quality 3 at level 2 shows colour[2] + name + "+2", and level 0 adds
			// no suffix.
			string str = UIStringMag.inst.UI_QualityFrontColor[NowShowHdPartInfo.dataRef.quality-1] + NowShowHdPartInfo.dataRef.name;
			if(qualityLvl>0)
				str += "+" + qualityLvl;
			
			midhead.SetShow(str);
		}
		else
		{
			nowhead.gameObject.SetActive(true);
			Nexthead.gameObject.SetActive(true);
			
			jiantou.SetActive(true);
			midhead.gameObject.SetActive(false);
			
			qulity = NowShowHdPartInfo.dataRef.quality;
			frontName = equipDefine.InventoryQuality_Head_Edge[0];
			middleName = equipDefine.InventoryQuality_Head_Edge[qulity];
			nowhead.SetShowIcon(NowShowHdPartInfo.dataRef.icon_atlas, NowShowHdPartInfo.dataRef.icon_spriteName);
			nowhead.SetShowIcon2(frontName, middleName);
			
			frontName = equipDefine.InventoryQuality_Head_Bottom[0];
			middleName = equipDefine.InventoryQuality_Head_Bottom[qulity];
			nowhead.SetShowIcon3(frontName, middleName);
			
			qulity = NextShowHdPartInfo.dataRef.quality;
			frontName = equipDefine.InventoryQuality_Head_Edge[0];
			middleName = equipDefine.InventoryQuality_Head_Edge[qulity];
			Nexthead.SetShowIcon(NextShowHdPartInfo.dataRef.icon_atlas, NextShowHdPartInfo.dataRef.icon_spriteName);
			Nexthead.SetShowIcon2(frontName, middleName);
			
			frontName = equipDefine.InventoryQuality_Head_Bottom[0];
			middleName = equipDefine.InventoryQuality_Head_Bottom[qulity];
			Nexthead.SetShowIcon3(frontName, middleName);
			
			int qualityLvl = NowShowHdPartInfo.qualityLvl;
			string str = UIStringMag.inst.UI_QualityFrontColor[NowShowHdPartInfo.dataRef.quality-1] + NowShowHdPartInfo.dataRef.name;
			if(qualityLvl>0)
				str += "+" + qualityLvl;
			
			nowhead.SetShow(str);
			
			qualityLvl = NextShowHdPartInfo.qualityLvl;
			str = UIStringMag.inst.UI_QualityFrontColor[NextShowHdPartInfo.dataRef.quality-1] + NextShowHdPartInfo.dataRef.name;
			if(qualityLvl>0)
				str += "+" + qualityLvl;
			
			Nexthead.SetShow(str);
			
		}
		
	}
	
	/// <summary>
	/// Fills the chance label only while the next part's quality is below 5, and otherwise shows
	/// the top-quality text.
	/// </summary>
	private void UpdateQualityLvl()
	{
		if (NextShowHdPartInfo.dataRef.quality < 5)
		{
			int lvl = 0;
			lvl = NowShowHdPartInfo.qualityLvl;
			// Level 10 reads index 9, so the lookup stays within the range used for levels 0 to 9.
			if(lvl==10)
				lvl = 9;
			
			// The table value is scaled by 0.01, so a stored 2500 is shown as "25%".
			string lvlstr = "[f2f2f2]" + equipDB.Ins.QualityUpLv[lvl]*0.01f + "%[-]";
			qualityUpLvLabel.text = string.Format(UIStringMag.inst.qualityUpLvTxt,lvlstr,UIStringMag.inst.UI_Quality_to_des[NextShowHdPartInfo.dataRef.quality+1]);
			qualityUpLvLabel.gameObject.SetActive(true);
		}
		else
		{
			qualityUpLvLabel.text = UIStringMag.inst.TopGodEquit;
		}
	}
	
	//propertys
	private void UpdataShuxin()
	{
		List<roleProp> nowProps = NowShowHdPartInfo.list_prop;
		List<roleProp> nextProps = null;
		
		
		if(isMaxLav != 0)
		{
			nextProps = NextShowHdPartInfo.list_prop;
		}
		
		int i=0;
		
		float lbHei = LeftItemRoot.cellHeight;
		Vector3 lbScale = LeftItemPrefab.transform.localScale;
		
		Vector3 lbLocalPos = LeftItemPrefab.transform.localPosition;
		
		// Surplus rows are destroyed from index nowProps.Count onward. RemoveAt shifts the list,
		// so i stays fixed while the loop runs.
		if(leftItems.Count > nowProps.Count)
		{
			i=nowProps.Count;
			while(leftItems.Count > nowProps.Count)
			{
				leftItems[i].gameObject.SetActive(false);
				// Destroy takes effect later in the frame, so the row is deactivated and detached
				// first to leave the grid at once.
				leftItems[i].gameObject.transform.parent = null;
				Destroy(leftItems[i].gameObject);
				leftItems.RemoveAt(i);
			}
		}
		else if(leftItems.Count < nowProps.Count)
		{
			int needCreat = nowProps.Count - leftItems.Count;
			
			for(i=0;i<needCreat;i++)
			{
				GameObject obj = Instantiate(LeftItemPrefab) as GameObject;
				obj.transform.parent = LeftItemRoot.gameObject.transform;
				obj.transform.localScale = lbScale;
				
				EvolutionLeftMag lgleft = obj.GetComponent<EvolutionLeftMag>();
				leftItems.Add(lgleft);
			}
		}
		
		for(i=0;i<nowProps.Count;i++)
		{
			Vector3 tempLocalPos = lbLocalPos;
			// Rows are stacked downward from the prefab position: with cellHeight 40, row 2 sits
			// at y = -80.
			tempLocalPos.y = -i*lbHei;
			leftItems[i].gameObject.transform.localPosition = tempLocalPos;
			
			int propId = (int)nowProps[i].prop_id;
			string propName = equipDefine.prop_descrip_cn[propId];
			leftItems[i].SetTitle(propName);
			
			// At top quality the current value goes in the next-value slot, with no arrows and an
			// empty first value.
			if(isMaxLav == 0)
			{
				leftItems[i].SetShowJiantou(false,false);
				leftItems[i].SetValue(string.Empty);
				leftItems[i].SetNextValue(true,(int)nowProps[i].prop_value,"[f2f2f2]");
			}
			else
			{
				int val = (int)nowProps[i].prop_value;
				// Now and next properties are paired by index, so both lists are expected in the
				// same order.
				int nextval = (int)nextProps[i].prop_value;
				leftItems[i].SetValue(val);
				// Green with an up arrow means the value rises, red with a down arrow means it
				// falls, and an unchanged value is neutral with an up arrow.
				if(nextval>val)
				{
					leftItems[i].SetNextValue(true,nextval,"[6dcc3d]");
					leftItems[i].SetShowJiantou(true,false);
				}
				else if(nextval<val)
				{
					leftItems[i].SetNextValue(true,nextval,"[e61717]");
					leftItems[i].SetShowJiantou(false,true);
				}
				else
				{
					leftItems[i].SetNextValue(true,nextval,"[f2f2f2]");
					leftItems[i].SetShowJiantou(true,false);
				}
			}
		}
		
		UpdateQualityLvl();
	}
	
	////隐藏右方的消耗
	private void  ClearRightNeed()
	{
		int i=0;
		
		for(i=0;i<CailiaoCS.Count;i++)
		{
			CailiaoCS[i].gameObject.SetActive(false);
			CailiaoCS[i].gameObject.transform.parent = null;
			Destroy(CailiaoCS[i].gameObject);
		}
		
		CailiaoCS.Clear();
		// Clearing the uuid list matters because GetOnecailiao treats every uuid still listed here
		// as already taken.
		useCailiaoUUid.Clear();
		
		if(NeedMoney != null)
			NeedMoney.text = string.Empty;
	}
	
	///显示右方的消耗
	private void UpdataRightNeed()
	{
		int i=0;
		// The column is rebuilt from empty each time, so earlier picks and swaps are discarded.
		ClearRightNeed();
		
		b_queshaocailiao = false;
		Vector3 lbScale = RightItemPrefab.transform.localScale;
		Vector3 lbLocalPos = RightItemPrefab.transform.localPosition;
		float lbHei = RightItemRoot.cellHeight;

		//cailiao
		PlayerChooseCailiao = new int[0];
		List<godEquipCailiao> CailiaoNeed = NowShowHdPartInfo.get_quality_up_need();
		if(CailiaoNeed.Count>0)
		{
			PlayerChooseCailiao = new int[CailiaoNeed.Count];
			for(i=0;i<CailiaoNeed.Count;i++)
			{
				GameObject obj = Instantiate(RightItemPrefab) as GameObject;
				obj.transform.parent = RightItemRoot.gameObject.transform;
				obj.transform.localScale = lbScale;
				
				Vector3 tempLocalPos = lbLocalPos;
				tempLocalPos.y = -i*lbHei;
				obj.transform.localPosition = tempLocalPos;
				
				lgHdCailiao lgCailiao = obj.GetComponent<lgHdCailiao>();
				CailiaoCS.Add(lgCailiao);
				
				//find cailia
				List<godEquipBase> hasCailiao = itemPackMgr.Ins.get_all_conform_godEquip(CailiaoNeed[i]);
				int canusenum = 0;
				string useItemUUId = "-1";
				// Rows are filled in order, and each pick's uuid joins useCailiaoUUid below, so
				// later rows cannot reuse an item chosen by an earlier row.
				int canUseCailiaoId = GetOnecailiao(hasCailiao,ref canusenum, ref useItemUUId);
				
		        if(-1 == canUseCailiaoId)
		        {
		            b_queshaocailiao = true;
		            lgCailiao.SetQueshao();
					PlayerChooseCailiao[i] = -1;
					lgCailiao.SetId(-1);
		        }
		        else
		        {
					// A swap button appears only when more free candidates exist than material
					// rows. With 2 rows, 3 candidates offer a swap, while 2 candidates or 1 do
					// not.
					if(canusenum == 1 || CailiaoNeed.Count >= canusenum)
		            	lgCailiao.SetGanghao();
					else
						lgCailiao.SetGenhuan(gameObject,"CB_ChangeCailiao");
		        	
					PlayerChooseCailiao[i] = canUseCailiaoId;
					lgCailiao.SetId(canUseCailiaoId);
		        }
				
				// The uuid list is appended once per row, with "-1" when nothing fits, so
				// useCailiaoUUid[i] stays aligned with row i.
				useCailiaoUUid.Add(useItemUUId);
				
				lgCailiao.SetPosId(i);
				lgCailiao.SetIcon(CailiaoNeed[i].cailiao.icon_atlas,CailiaoNeed[i].cailiao.icon_spriteName);
				int quitly = CailiaoNeed[i].cailiao.quality;
				string frontName = equipDefine.InventoryQuality_Head_Edge[0];
				string midellName = equipDefine.InventoryQuality_Head_Edge[quitly];
				lgCailiao.SetIcon2(frontName,midellName);
				frontName = equipDefine.InventoryQuality_Head_Bottom[0];
				midellName = equipDefine.InventoryQuality_Head_Bottom[quitly];
				lgCailiao.SetIcon3(frontName,midellName);
				
				
				string namefont = string.Empty;
				if(quitly-1 < UIStringMag.inst.UI_QualityFrontColor.Length)
					namefont = UIStringMag.inst.UI_QualityFrontColor[quitly-1];
				string itemname = namefont + CailiaoNeed[i].cailiao.name + "[-]";
				if(PlayerChooseCailiao[i] != -1)
				{
					godEquipBase cailiaoitem = hasCailiao[PlayerChooseCailiao[i]];
					if(cailiaoitem.qualityLvl>0)
						lgCailiao.SetName (itemname + namefont + "+" + cailiaoitem.qualityLvl.ToString(), string.Empty);
					else
						lgCailiao.SetName(itemname);
				}
				else
					lgCailiao.SetName(itemname);
			}
		}
		
		
		
		//resourecs
		

		List<item_up_need> RescourceNeed = NowShowHdPartInfo.get_quality_up_res_need();
		int jishu = 0;
		for(i=0;i<RescourceNeed.Count;i++)
		{
			int ourHas = dotaClient.Ins.theMe.ask_item_count_by_id(RescourceNeed[i].itemID);
			int needCount = RescourceNeed[i].itemCount;
			string haveNumSColor = string.Empty;
			
			string str = string.Empty;
			// Item id 1 is written to the NeedMoney label instead of getting its own row.
			if(RescourceNeed[i].itemID == 1)
			{
				if(ourHas < needCount)
				{
					b_queshaocailiao = true;
					
					haveNumSColor = UIStringMag.inst.UI_RedColor;
				}
				else if(ourHas >= needCount)
				{
					haveNumSColor = UIStringMag.inst.UI_GreenColor;
				}
				
				str = UIStringMag.inst.HdNeedMoney + haveNumSColor + needCount.ToString() + "[-]";
				
				if(NeedMoney != null)
					NeedMoney.text = str;
			}
			else
			{
				GameObject obj = Instantiate(RightItemPrefab) as GameObject;
				obj.transform.parent = RightItemRoot.gameObject.transform;
				obj.transform.localScale = lbScale;
				
				Vector3 tempLocalPos = lbLocalPos;
				// Resource rows continue below the material rows: with 2 materials, the first
				// resource sits at -2 * cellHeight.
				tempLocalPos.y = -(CailiaoNeed.Count + jishu)*lbHei;
				obj.transform.localPosition = tempLocalPos;
				
				lgHdCailiao lgCailiao = obj.GetComponent<lgHdCailiao>();
				CailiaoCS.Add(lgCailiao);
				
				itemResourcesData iresdata = itemDataDB.Ins.getItemResource(RescourceNeed[i].itemID);
				lgCailiao.SetIcon(iresdata.icon_atlas,iresdata.icon_spriteName);
				
				int quitly = iresdata.quality;
				string frontName = equipDefine.InventoryQuality_Head_Edge[0];
				string midellName = equipDefine.InventoryQuality_Head_Edge[quitly];
				lgCailiao.SetIcon2(frontName,midellName);
				frontName = equipDefine.InventoryQuality_Head_Bottom[0];
				midellName = equipDefine.InventoryQuality_Head_Bottom[quitly];
				lgCailiao.SetIcon3(frontName,midellName);
				
				
				if(ourHas < needCount)
				{
					b_queshaocailiao = true;
					
					string nummingcheng = ourHas.ToString() + "/" + needCount.ToString();
					lgCailiao.SetEquipQueshao(nummingcheng);
				}
				else if(ourHas >= needCount)
				{
					// When enough is held, the row shows "need/need" (5/5) instead of the held
					// amount. A shortage shows "has/need", such as 3/5.
					string nummingcheng = needCount.ToString() + "/" + needCount.ToString();
					lgCailiao.SetEquipNeed(nummingcheng);
				}
				
				str = UIStringMag.inst.UI_QualityFrontColor[iresdata.quality-1] + iresdata.name.ToString() + "[-]";
				lgCailiao.SetName(str);
				
				jishu++;
			}
		}
	}
	
	//获取查换的材料 如果存在冰返回cailiao id 不存在返回-1
	/// <summary>
	/// 获取查换的材料 如果存在冰返回cailiao id 不存在返回-1
	/// </summary>
	/// <returns>
	/// The one cailiao.
	/// </returns>
	/// <param name='hasCailiao'>
	/// Has cailiao.
	/// </param>
	private int GetOnecailiao(List<godEquipBase> hasCailiao, ref int canusenum, ref string useItemUUId)
	{
		int retid = -1;
		int i = 0;
		int j = 0;
		
		bool sbqiang = true;
		
		int trueCanUse = 0;
		
		for(i=0;i<hasCailiao.Count;i++)
		{
			sbqiang = true;
			if(hasCailiao[i].uuid != NowShowHdPartInfo.uuid)
			{
				for(j=0;j<useCailiaoUUid.Count;j++)
				{
					if(useCailiaoUUid[j] == hasCailiao[i].uuid)
					{
						sbqiang = false;
						break;
					}
				}
			}
			else
			{
				sbqiang = false;
			}
			
			if(sbqiang)
			{
				if(retid == -1)
				{
					retid = i;
					
					useItemUUId = hasCailiao[i].uuid;
				}
				
				trueCanUse++;
			}
		}
		canusenum = trueCanUse;
		return retid;
	}
	
	//chang cailiao ui
	public void CB_ChangeCailiao(int[] ids)
	{
		Loading.Ins.StartLoading ();
		NowChangeId = ids;
		// The swap list is built synchronously between StartLoading and StopLoading.
		CreateGenhunUI();
		Loading.Ins.StopLoading ();
	}

	private void CreateGenhunUI()
	{
		b_ShowGenhuanUi = true;
		lgGenhuanMag lgMag = NoticeMsg.Ins.GetGenhuanUI();
		lgMag.IniSome();
		lgMag.ClearRoot();
		lgMag.Show(true);
		
		List<godEquipCailiao> CailiaoNeed = NowShowHdPartInfo.get_quality_up_need();
		godEquipCailiao cailiao = CailiaoNeed[NowChangeId[1]];
		List<godEquipBase> hasCailiao = itemPackMgr.Ins.get_all_conform_godEquip(cailiao);
		for(int i = 0; i < hasCailiao.Count; i++)
		{
			// The current pick, picks for other slots and the equipment being upgraded are left
			// out of the swap list.
			if(i == NowChangeId[0] || hasCailiao[i].uuid == NowShowHdPartInfo.uuid || useCailiaoUUid.Contains(hasCailiao[i].uuid))
			{
				continue;
			}

			godEquipBase oneGodEquip = hasCailiao[i];
			lgInfoItem item = lgMag.CreateOneitem();
			item.SetItemId(oneGodEquip.dataRef.id);
			// The position id is the index in hasCailiao, which GenhuanByid uses to index a
			// freshly fetched list. It names the same item only if both lists come back in the
			// same order.
			item.SetItemPosId(i);
			item.SetShowIcon(oneGodEquip.dataRef.icon_atlas, oneGodEquip.dataRef.icon_spriteName);
			
			int quitly = oneGodEquip.dataRef.quality;
			string frontName = equipDefine.InventoryQuality_Head_Edge[0];
			string midellName = equipDefine.InventoryQuality_Head_Edge[quitly];
			item.SetShowIcon2(frontName, midellName);
			
			string namefont = string.Empty;
			if(quitly - 1 < UIStringMag.inst.UI_QualityFrontColor.Length)
				namefont = UIStringMag.inst.UI_QualityFrontColor[quitly - 1];
			string itemname = namefont + oneGodEquip.dataRef.name + "[-]";
			
			if(oneGodEquip.qualityLvl > 0)
				item.SetShow (itemname + namefont + "+" + oneGodEquip.qualityLvl, string.Empty);
			else
				item.SetShow(itemname);
			
			item.SetUseItemButtonCallBack(gameObject, "GenhuanByid");
		}
		
		lgMag.ItemReposition();
		lgMag.SetQuitCB(gameObject, "GenhuanQuit");
	}

	public void GenhuanByid(int[] id)
	{
		b_ShowGenhuanUi = false;
		lgGenhuanMag lgMag = NoticeMsg.Ins.GetGenhuanUI();
		lgMag.Show(false);
		
		List<godEquipCailiao> CailiaoNeed = NowShowHdPartInfo.get_quality_up_need();
		godEquipCailiao cailiao = CailiaoNeed[NowChangeId[1]];
		List<godEquipBase> hasCailiao = itemPackMgr.Ins.get_all_conform_godEquip(cailiao);
		// The chosen index and the slot's uuid in useCailiaoUUid both change here.
		PlayerChooseCailiao[NowChangeId[1]] = id[1];
		lgHdCailiao lgch = CailiaoCS[NowChangeId[1]];
		
		// id[1] indexes the list fetched just above, which is why it must match the order used
		// when the swap entries were created.
		godEquipBase oneGodEquip = hasCailiao[id[1]];
		useCailiaoUUid[NowChangeId[1]] = oneGodEquip.uuid;
		lgch.SetId (id[1]);
		lgch.SetIcon(oneGodEquip.dataRef.icon_atlas,oneGodEquip.dataRef.icon_spriteName);
		int quitly = oneGodEquip.dataRef.quality;
		string frontName = equipDefine.InventoryQuality_Head_Edge[0];
		string midellName = equipDefine.InventoryQuality_Head_Edge[quitly];
		lgch.SetIcon2(frontName,midellName);

		
		string namefont = string.Empty;
		if(quitly-1 < UIStringMag.inst.UI_QualityFrontColor.Length)
			namefont = UIStringMag.inst.UI_QualityFrontColor[quitly-1];
		string itemname = namefont + oneGodEquip.dataRef.name + "[-]";
		
		if(oneGodEquip.qualityLvl>0)
			lgch.SetName (itemname + namefont + "+" + oneGodEquip.qualityLvl, string.Empty);
		else
			lgch.SetName(itemname);
	}
	
	public void GenhuanQuit()
	{
		b_ShowGenhuanUi = false;
	}
	
	#region btns
	/// <summary>
	/// Refuses at top quality or when anything is short, so every PlayerChooseCailiao entry is a
	/// valid index by the time the materials are gathered.
	/// </summary>
	public void CB_Up()
	{
		SoundMag.Ins.Play("EUI36",false,PlayType.PT_Effect);
		
		if(isMaxLav == 0)
		{
			NoticeMsg.Ins.CallNoticeMsg("DT88",0);
			return;
		}
		if(b_queshaocailiao)
		{
			NoticeMsg.Ins.CallNoticeMsg("DT89",0);
			return;
		}
		
		//condition ok
		Loading.Ins.StartLoading();
		
		List<godEquipBase> UseCailiaos = new List<godEquipBase>();
		
		List<godEquipCailiao> CailiaoNeed = NowShowHdPartInfo.get_quality_up_need();
		if(PlayerChooseCailiao != null)
			for(int i=0;i<PlayerChooseCailiao.Length;i++)
			{
				// Materials are rebuilt from stored indexes in row order, using the same
				// get_all_conform_godEquip lists the picks were made from.
				List<godEquipBase> hasCailiao = itemPackMgr.Ins.get_all_conform_godEquip(CailiaoNeed[i]);
				godEquipBase cailiao = hasCailiao[PlayerChooseCailiao[i]];
				UseCailiaos.Add(cailiao);
			}

		SoundMag.Ins.Play("EUI37", false, PlayType.PT_Effect);

		godEquipSys.Ins.CB_Obj = this.gameObject;
		godEquipSys.Ins.CB_fun = "CB_Upquality";
		godEquipSys.Ins.ask_heraldry_parts_quality_up(NowShowHdPartInfo,UseCailiaos);
	}
	
	/// <summary>
	/// An uplv of 1 moves to getNextBigQualityEquip, and any other value moves to the next part
	/// shown. The callback registration is cleared before UpdataUI recomputes isMaxLav and rebuilds
	/// the cost column.
	/// </summary>
	public void CB_Upquality(int uplv)
	{
		if(uplv == 1)
		{
			NowShowHdPartInfo = NowShowHdPartInfo.getNextBigQualityEquip();
		}
		else
		{
			NowShowHdPartInfo = NextShowHdPartInfo;
		}
		godEquipSys.Ins.CB_Obj = null;
		godEquipSys.Ins.CB_fun = string.Empty;
		
		UpdataUI();
		Loading.Ins.StopLoading();
		
		NoticeMsg.Ins.CallNoticeMsg("DT87",0);
	}
	
	public void CB_BigQuality()
	{
	}
	
	/// <summary>
	/// Hands closing over to MyMag when it is set, and otherwise only plays the sound and toggles
	/// loading.
	/// </summary>
	public void CB_Quit()
	{
		SoundMag.Ins.Play("EUI35",false,PlayType.PT_Effect);
		
		Loading.Ins.StartLoading();
		if(MyMag)
		{
			MyMag.CB_QuitUpHd();
		}
		Loading.Ins.StopLoading();
	}

	#endregion
}
