/*
 * Runs an equipment screen with six worn-equipment slots on one panel and a rebuilt list of
 * carried equipment on the other. Presses, drops and list-row callbacks arrive in CallFunc,
 * CallDrop and ItemExchange. These ask godEquipSys to wear, remove or swap an item, then rebuild
 * the screen with ClearEquip followed by UpdateItem. Each slot's quality, atlas and sprite are
 * cached in three six-entry lists, and nSelectIndex (-1 for none) is the selection that take-off,
 * upgrade and the detail panel share. EquipCursor carries the dragged item's data and index
 * between handlers, and EquipUpgrade is filled from the selection when upgrade is pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipMag : MonoBehaviour {
	
	public GameObject LeftPanel;
	public GameObject RightPanel;
	/// <summary>
	/// Highlight objects indexed by slot number 0 to 5; ClearSelectState turns all of them off, and
	/// CallFunc and CallDrop switch on the one matching the slot id.
	/// </summary>
	public GameObject[] SelectActive;
	
	public UISprite PanelBG;
	/// <summary>
	/// Start attaches a btEquipEvent to entries 0 to 5 with click ids equal to their index, so this
	/// array needs at least six entries.
	/// </summary>
	public GameObject[] Item;
	/// <summary>
	/// ItemBG, ItemFG, ItemIMG and ItemLevel are indexed by the same slot number as the cache lists
	/// below.
	/// </summary>
	public UISprite[] ItemBG;
	public UISprite[] ItemFG;
	public UISprite[] ItemIMG;
	public UILabel[] ItemLevel;
	
	public GameObject TakeOffButon;
	public GameObject UpgradeButton;
	
	/// <summary>
	/// Receives one ItemPrefab copy per carried item in UpdateItem, and its repositionNow flag is
	/// raised afterwards.
	/// </summary>
	public UIGrid RightRoot;
	public GameObject ItemPrefab;
	
	public UILabel TypeName;
	public UILabel Level;
	/// <summary>
	/// Receives one DetailPrefab copy per property of the equipment shown by UpdateDetail.
	/// </summary>
	public UIGrid DetailRoot;
	public GameObject DetailPrefab;
	
	/// <summary>
	/// Start gives this object click id 1000, which CallFunc stores in nCurrentClick so that a
	/// later empty-slot drop does not start a slot exchange.
	/// </summary>
	public GameObject ListBackground;
	
	/// <summary>
	/// Carried equipment returned by itemPackMgr and replaced on each UpdateItem; row i gets
	/// SetEquipIndex(i), so EquipCursor.GetIndex() indexes this list when no slot is selected.
	/// </summary>
	List<godEquipBase> ListEquip;
	
	/// <summary>
	/// Quality per slot, -1 when the slot is empty or has no positive quality; CallDrop reads -1 to
	/// treat the target slot as empty.
	/// </summary>
	private List<int> lsItemQuality = new List<int>();
	/// <summary>
	/// Atlas and sprite per slot, empty strings when nothing is shown; CallFunc reads an empty
	/// sprite as an empty slot.
	/// </summary>
	private List<string> lsItemAtlas = new List<string>();
	private List<string> lsItemSprite = new List<string>();

	/// <summary>
	/// List rows created by UpdateItem; ClearEquip destroys and empties them, and the drag and
	/// select-clear helpers iterate them.
	/// </summary>
	private List<GameObject> lsItemPrefab = new List<GameObject>();
	/// <summary>
	/// Selected slot index, or -1; take-off, upgrade and UpdateUpgradeDetail read it, so it must be
	/// reset whenever the slot is emptied.
	/// </summary>
	private int nSelectIndex = -1;
	/// <summary>
	/// Last id pressed in CallFunc: a slot index or 1000; CallDrop uses it as the source slot of an
	/// exchange, sent as nCurrentClick + 1.
	/// </summary>
	private int nCurrentClick;
	
	/// <summary>
	/// Property rows built by UpdateDetail and destroyed by ClearDetail.
	/// </summary>
	private List<GameObject> lsItemProp = new List<GameObject>();
	
	godEquipBase UpgradeEquip;
	
	// ---- Updater ----
	public lgUpdatePanel thisUpdatePanel;
	
	// ---- Static Variable ----
	private static EquipMag _ins = null;
	/// <summary>
	/// Set in Awake and Start and reset to null in OnDestroy, so callers get null once this
	/// component is gone.
	/// </summary>
	public static EquipMag Ins
	{
		get
		{
			return _ins;	
		}
	}
	
	/// <summary>
	/// Only empties the lists; the objects they referenced are not destroyed here.
	/// </summary>
	public void OnDestroy()
	{
		if (lsItemPrefab != null) 
		{
			lsItemPrefab.Clear();
		}
		if (ListEquip != null)
		{
			ListEquip.Clear();
		}
		if (lsItemProp != null)
		{
			lsItemProp.Clear();
		}
		_ins = null;
	}
	
	/// <summary>
	/// The three caches get their six entries here, before any slot setter indexes them, so indices
	/// 0 to 5 are valid from the first UpdateItem.
	/// </summary>
	void Awake () 
	{
		for (int i = 0;i < 6;i++)
		{
			lsItemQuality.Add(-1);
			lsItemAtlas.Add(string.Empty);
			lsItemSprite.Add(string.Empty);
		}
		_ins = this;
	}

	void Start () 
	{
		_ins = this;
		btEquipEvent iEvent;
		
		// The click id doubles as the slot index in CallFunc, so slot 0 must report 0, slot 1
		// report 1, and so on.
		iEvent = Item[0].AddComponent<btEquipEvent>();
		iEvent.nClickId = 0;
		iEvent.EquipMagLogic = this;
		iEvent.EquipItemLogic = null;
		
		iEvent = Item[1].AddComponent<btEquipEvent>();
		iEvent.nClickId = 1;
		iEvent.EquipMagLogic = this;
		iEvent.EquipItemLogic = null;
		
		iEvent = Item[2].AddComponent<btEquipEvent>();
		iEvent.nClickId = 2;
		iEvent.EquipMagLogic = this;
		iEvent.EquipItemLogic = null;
		
		iEvent = Item[3].AddComponent<btEquipEvent>();
		iEvent.nClickId = 3;
		iEvent.EquipMagLogic = this;
		iEvent.EquipItemLogic = null;
		
		iEvent = Item[4].AddComponent<btEquipEvent>();
		iEvent.nClickId = 4;
		iEvent.EquipMagLogic = this;
		iEvent.EquipItemLogic = null;
		
		iEvent = Item[5].AddComponent<btEquipEvent>();
		iEvent.nClickId = 5;
		iEvent.EquipMagLogic = this;
		iEvent.EquipItemLogic = null;
		
		equip_upgrade_bt btEvent;
		
		// Ids 6 and 7 lie outside the slot range; CallDrop excludes them so dropping on these
		// buttons never indexes SelectActive.
		btEvent = TakeOffButon.AddComponent<equip_upgrade_bt>();
		btEvent.nClickId = 6;
		btEvent.EquipMagLogic = this;
		
		btEvent = UpgradeButton.AddComponent<equip_upgrade_bt>();
		btEvent.nClickId = 7;
		btEvent.EquipMagLogic = this;
		
		iEvent = ListBackground.AddComponent<btEquipEvent>();
		iEvent.nClickId = 1000;
		iEvent.EquipMagLogic = this;
		iEvent.EquipItemLogic = null;
		
		// Clears the detail labels so nothing shows before a slot or item is picked.
		TypeName.text = string.Empty;
		Level.text = string.Empty;
	}

	void Update () 
	{
	}
	
	/// <summary>
	/// Also passed to every list row as a callback in UpdateItem, so a press on either side clears
	/// highlights on both.
	/// </summary>
	public void ClearSelectState()
	{
		for (int i = 0; i < SelectActive.Length; i++) 
		{
			SelectActive[i].SetActive(false);	
		}
		
		for (int i = 0;i < lsItemPrefab.Count;i++) 
		{
			lsItemPrefab[i].GetComponent<EquipItem>().ClearEquipSelectState();	
		}
		
		nSelectIndex = -1;
	}
	
	/// <summary>
	/// Dispatches presses by id: 0 to 5 are slots, 6 is take-off, 7 is upgrade, 1000 is the list
	/// background. isDown is true on press and false on release; cases 0 to 5 are identical apart
	/// from the id.
	/// </summary>
	public void CallFunc(int nClickId, bool isDown)
	{
		switch (nClickId)
		{
		// On press the cursor is loaded with the slot's cached image, quality and data and marked
		// as not from the list, so a following drop in CallDrop is handled as a slot-to-slot
		// exchange. On release the cursor is only hidden.
		case 0:
			if (isDown == true) 
			{
				ClearSelectState();
				SelectActive[nClickId].SetActive(true);
				EquipCursor.Ins.SetEquipIMG(lsItemAtlas[nClickId],lsItemSprite[nClickId]);
				EquipCursor.Ins.SetEquipQuality(lsItemQuality[nClickId]);
				EquipCursor.Ins.ShowCursor();
				EquipCursor.Ins.SetIndex(nClickId);
				EquipCursor.Ins.SetData(godEquipSys.Ins.list_equips[nClickId]);
				EquipCursor.Ins.SetIsFromList(false);
				
				// A non-empty sprite records the selection and the level. An empty slot resets
				// both the selection and the cursor index to -1, so take-off and upgrade ignore
				// it.
				if (lsItemSprite[nClickId] != string.Empty)
				{
					nSelectIndex = nClickId;
					EquipCursor.Ins.SetIndex(nClickId);
					EquipCursor.Ins.SetEquipLevel(godEquipSys.Ins.list_equips[nClickId].lvl);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				else
				{
					nSelectIndex = -1;
					EquipCursor.Ins.SetIndex(-1);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				
				// Stored so CallDrop knows the source slot, and UpdateDetail clears the panel when
				// the slot entry is null.
				nCurrentClick = nClickId;
				UpdateDetail(godEquipSys.Ins.list_equips[nClickId]);
			}
			else
			{
				EquipCursor.Ins.HideCursor();
			}
			break;
		case 1:
			if (isDown == true) 
			{
				ClearSelectState();
				SelectActive[nClickId].SetActive(true);
				EquipCursor.Ins.SetEquipIMG(lsItemAtlas[nClickId],lsItemSprite[nClickId]);
				EquipCursor.Ins.SetEquipQuality(lsItemQuality[nClickId]);
				EquipCursor.Ins.ShowCursor();
				EquipCursor.Ins.SetIndex(nClickId);
				EquipCursor.Ins.SetData(godEquipSys.Ins.list_equips[nClickId]);
				EquipCursor.Ins.SetIsFromList(false);
				
				if (lsItemSprite[nClickId] != string.Empty)
				{
					nSelectIndex = nClickId;
					EquipCursor.Ins.SetIndex(nClickId);
					EquipCursor.Ins.SetEquipLevel(godEquipSys.Ins.list_equips[nClickId].lvl);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				else
				{
					nSelectIndex = -1;
					EquipCursor.Ins.SetIndex(-1);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				
				nCurrentClick = nClickId;
				UpdateDetail(godEquipSys.Ins.list_equips[nClickId]);
			}
			else
			{
				EquipCursor.Ins.HideCursor();
			}
			break;
		case 2:
			if (isDown == true) 
			{
				ClearSelectState();
				SelectActive[nClickId].SetActive(true);
				EquipCursor.Ins.SetEquipIMG(lsItemAtlas[nClickId],lsItemSprite[nClickId]);
				EquipCursor.Ins.SetEquipQuality(lsItemQuality[nClickId]);
				EquipCursor.Ins.ShowCursor();
				EquipCursor.Ins.SetIndex(nClickId);
				EquipCursor.Ins.SetData(godEquipSys.Ins.list_equips[nClickId]);
				EquipCursor.Ins.SetIsFromList(false);
				
				if (lsItemSprite[nClickId] != string.Empty)
				{
					nSelectIndex = nClickId;
					EquipCursor.Ins.SetIndex(nClickId);
					EquipCursor.Ins.SetEquipLevel(godEquipSys.Ins.list_equips[nClickId].lvl);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				else
				{
					nSelectIndex = -1;
					EquipCursor.Ins.SetIndex(-1);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				
				nCurrentClick = nClickId;
				UpdateDetail(godEquipSys.Ins.list_equips[nClickId]);
			}
			else
			{
				EquipCursor.Ins.HideCursor();
			}
			break;
		case 3:
			if (isDown == true) 
			{
				ClearSelectState();
				SelectActive[nClickId].SetActive(true);
				EquipCursor.Ins.SetEquipIMG(lsItemAtlas[nClickId],lsItemSprite[nClickId]);
				EquipCursor.Ins.SetEquipQuality(lsItemQuality[nClickId]);
				EquipCursor.Ins.ShowCursor();
				EquipCursor.Ins.SetIndex(nClickId);
				EquipCursor.Ins.SetData(godEquipSys.Ins.list_equips[nClickId]);
				EquipCursor.Ins.SetIsFromList(false);
				
				if (lsItemSprite[nClickId] != string.Empty)
				{
					nSelectIndex = nClickId;
					EquipCursor.Ins.SetIndex(nClickId);
					EquipCursor.Ins.SetEquipLevel(godEquipSys.Ins.list_equips[nClickId].lvl);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				else
				{
					nSelectIndex = -1;
					EquipCursor.Ins.SetIndex(-1);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				
				nCurrentClick = nClickId;
				UpdateDetail(godEquipSys.Ins.list_equips[nClickId]);
			}
			else
			{
				EquipCursor.Ins.HideCursor();
			}
			break;
		case 4:
			if (isDown == true) 
			{
				ClearSelectState();
				SelectActive[nClickId].SetActive(true);
				EquipCursor.Ins.SetEquipIMG(lsItemAtlas[nClickId],lsItemSprite[nClickId]);
				EquipCursor.Ins.SetEquipQuality(lsItemQuality[nClickId]);
				EquipCursor.Ins.ShowCursor();
				EquipCursor.Ins.SetIndex(nClickId);
				EquipCursor.Ins.SetData(godEquipSys.Ins.list_equips[nClickId]);
				EquipCursor.Ins.SetIsFromList(false);
				
				if (lsItemSprite[nClickId] != string.Empty)
				{
					nSelectIndex = nClickId;
					EquipCursor.Ins.SetIndex(nClickId);
					EquipCursor.Ins.SetEquipLevel(godEquipSys.Ins.list_equips[nClickId].lvl);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				else
				{
					nSelectIndex = -1;
					EquipCursor.Ins.SetIndex(-1);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				
				nCurrentClick = nClickId;
				UpdateDetail(godEquipSys.Ins.list_equips[nClickId]);
			}
			else
			{
				EquipCursor.Ins.HideCursor();
			}
			break;
		case 5:
			if (isDown == true) 
			{
				ClearSelectState();
				SelectActive[nClickId].SetActive(true);
				EquipCursor.Ins.SetEquipIMG(lsItemAtlas[nClickId],lsItemSprite[nClickId]);
				EquipCursor.Ins.SetEquipQuality(lsItemQuality[nClickId]);
				EquipCursor.Ins.ShowCursor();
				EquipCursor.Ins.SetIndex(nClickId);
				EquipCursor.Ins.SetData(godEquipSys.Ins.list_equips[nClickId]);
				EquipCursor.Ins.SetIsFromList(false);
				if (lsItemSprite[nClickId] != string.Empty)
				{
					nSelectIndex = nClickId;
					EquipCursor.Ins.SetIndex(nClickId);
					EquipCursor.Ins.SetEquipLevel(godEquipSys.Ins.list_equips[nClickId].lvl);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				else
				{
					nSelectIndex = -1;
					EquipCursor.Ins.SetIndex(-1);
					SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
				}
				
				nCurrentClick = nClickId;
				UpdateDetail(godEquipSys.Ins.list_equips[nClickId]);
			}
			else
			{
				EquipCursor.Ins.HideCursor();
			}
			break;
		// Runs only with a selected slot. The slot number sent is index + 1, so index 2 is sent as
		// 3. The screen is then rebuilt, the detail cleared, the level label hidden and the
		// selection dropped.
		case 6://takeoff
			if (nSelectIndex >= 0) 
			{
				SelectActive[nSelectIndex].SetActive(false);
				godEquipSys.Ins.ask_equip_off(nSelectIndex + 1,godEquipSys.Ins.list_equips[nSelectIndex]);
				ClearEquip();
				UpdateItem();
				ClearDetail();
				SetItemLevel(nSelectIndex,0);
				EquipCursor.Ins.SetIndex(-1);
				nSelectIndex = -1;
				SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
			}
			break;
		case 7://upgrade
			// The sound plays on both press and release, while the upgrade panel opens only on
			// press.
			SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
			if (isDown == true) 
			{
				// With a selected slot, lvl below dataRef.lvl_limit shows the current and next
				// views with levels lvl and lvl + 1 (4 and 5 for an item at level 4). At or above
				// the limit only the final view is shown.
				if (nSelectIndex != -1) 
				{
					if (godEquipSys.Ins.list_equips[nSelectIndex].lvl < godEquipSys.Ins.list_equips[nSelectIndex].dataRef.lvl_limit)
					{
						EquipUpgrade.Ins.SetEquipItemQuailty(lsItemQuality[nSelectIndex]);
						EquipUpgrade.Ins.SetEquipNextItemQuailty(lsItemQuality[nSelectIndex]);
						EquipUpgrade.Ins.SetEquipItemIMG(lsItemAtlas[nSelectIndex],lsItemSprite[nSelectIndex]);
						EquipUpgrade.Ins.SetEquipNextItemIMG(lsItemAtlas[nSelectIndex],lsItemSprite[nSelectIndex]);
						EquipUpgrade.Ins.SetEquipData(godEquipSys.Ins.list_equips[nSelectIndex]);
						EquipUpgrade.Ins.ShowCurrentEquip();
						EquipUpgrade.Ins.ShowNextEquip();
						EquipUpgrade.Ins.HideFinalEquip();
						
						EquipUpgrade.Ins.SetCurrnetEquipLevel(godEquipSys.Ins.list_equips[nSelectIndex].lvl);
						EquipUpgrade.Ins.SetNextEquipLevel(godEquipSys.Ins.list_equips[nSelectIndex].lvl + 1);
						
						EquipUpgrade.Ins.ShowUpgradePanel();
						
					}
					else
					{
						EquipUpgrade.Ins.SetEquipFinalItemQuailty(lsItemQuality[nSelectIndex]);
						EquipUpgrade.Ins.SetEquipFinalItemIMG(lsItemAtlas[nSelectIndex],lsItemSprite[nSelectIndex]);
						EquipUpgrade.Ins.SetEquipData(godEquipSys.Ins.list_equips[nSelectIndex]);
						EquipUpgrade.Ins.HideCurrentEquip();
						EquipUpgrade.Ins.HideNextEquip();
						EquipUpgrade.Ins.ShowFinalEquip();
						
						EquipUpgrade.Ins.SetFinalEquipLevel(godEquipSys.Ins.list_equips[nSelectIndex].lvl);
						
						EquipUpgrade.Ins.ShowUpgradePanel();
					}
				}
				else
				{
					// With no slot selected, the cursor's index into ListEquip picks the list item
					// last put on the cursor. Both checks are needed before indexing, and images
					// and quality come from itemRef instead of the slot caches.
					if (ListEquip.Count > 0 && EquipCursor.Ins.GetIndex() >= 0) 
					{
						if (ListEquip[EquipCursor.Ins.GetIndex()].lvl < ListEquip[EquipCursor.Ins.GetIndex()].dataRef.lvl_limit)
						{
							EquipUpgrade.Ins.SetEquipItemQuailty(ListEquip[EquipCursor.Ins.GetIndex()].itemRef.quality);
							EquipUpgrade.Ins.SetEquipNextItemQuailty(ListEquip[EquipCursor.Ins.GetIndex()].itemRef.quality);
							EquipUpgrade.Ins.SetEquipItemIMG(ListEquip[EquipCursor.Ins.GetIndex()].itemRef.icon_atlas,ListEquip[EquipCursor.Ins.GetIndex()].itemRef.icon_spriteName);
							EquipUpgrade.Ins.SetEquipNextItemIMG(ListEquip[EquipCursor.Ins.GetIndex()].itemRef.icon_atlas,ListEquip[EquipCursor.Ins.GetIndex()].itemRef.icon_spriteName);
							EquipUpgrade.Ins.SetEquipData(ListEquip[EquipCursor.Ins.GetIndex()]);
							EquipUpgrade.Ins.ShowCurrentEquip();
							EquipUpgrade.Ins.ShowNextEquip();
							EquipUpgrade.Ins.HideFinalEquip();
							
							EquipUpgrade.Ins.SetCurrnetEquipLevel(ListEquip[EquipCursor.Ins.GetIndex()].lvl);
							EquipUpgrade.Ins.SetNextEquipLevel(ListEquip[EquipCursor.Ins.GetIndex()].lvl + 1);
							
							EquipUpgrade.Ins.ShowUpgradePanel();
						}
						else
						{
							EquipUpgrade.Ins.SetFinalEquipLevel(ListEquip[EquipCursor.Ins.GetIndex()].lvl);
							
							EquipUpgrade.Ins.SetEquipFinalItemQuailty(ListEquip[EquipCursor.Ins.GetIndex()].itemRef.quality);
							EquipUpgrade.Ins.SetEquipFinalItemIMG(ListEquip[EquipCursor.Ins.GetIndex()].itemRef.icon_atlas,ListEquip[EquipCursor.Ins.GetIndex()].itemRef.icon_spriteName);
							EquipUpgrade.Ins.SetEquipData(ListEquip[EquipCursor.Ins.GetIndex()]);
							EquipUpgrade.Ins.HideCurrentEquip();
							EquipUpgrade.Ins.HideNextEquip();
							EquipUpgrade.Ins.ShowFinalEquip();
							
							EquipUpgrade.Ins.ShowUpgradePanel();
						}
					}
				}
			}
			break;
		// Only records the background press; a later drop on an empty slot then skips the exchange
		// branch.
		case 1000:
			nCurrentClick = 1000;
			break;
		}
	}
	
	/// <summary>
	/// nClickId is the id of the object under the drop: 0 to 5 is a slot, 6 and 7 are the buttons
	/// and are ignored, and 1000 or more means the drop landed off the slots.
	/// </summary>
	public void CallDrop(int nClickId)
	{
		SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
		if (nClickId < 1000 && nClickId != 6 && nClickId != 7)
		{
			ClearSelectState();
			SelectActive[nClickId].SetActive(true);
			// Occupied and empty target slots run the same requests; they differ only in how the
			// selection is set afterwards. A cursor loaded from the list asks to wear the item in
			// slot nClickId + 1 when is_can_wear_godEquip returns 0, otherwise notice DT36 is
			// shown. A cursor loaded from a slot asks for an exchange.
			if (lsItemQuality[nClickId] != -1) 
			{
				if (EquipCursor.Ins.GetIsFromList() == true) 
				{
					if (godEquipSys.Ins.is_can_wear_godEquip(nClickId + 1,EquipCursor.Ins.GetData()) == 0) 
					{
						godEquipSys.Ins.ask_equip_on(nClickId + 1,EquipCursor.Ins.GetData());
					}
					else
					{
						NoticeMsg.Ins.CallNoticeMsg1Prefab("DT36",0);
					}
					
					// The rebuild runs whether or not the wear request was allowed, so the screen
					// is redrawn from godEquipSys either way.
					ClearEquip();
					UpdateItem();
					nSelectIndex = nClickId;
				}
				else
				{
					godEquipSys.Ins.ask_exchange_godEquip(nCurrentClick + 1, nClickId + 1);
					ClearEquip();
					UpdateItem();
					nSelectIndex = nClickId;
				}
			}
			else
			{
				if (EquipCursor.Ins.GetIsFromList() == true) 
				{
					if (godEquipSys.Ins.is_can_wear_godEquip(nClickId + 1,EquipCursor.Ins.GetData()) == 0) 
					{
						godEquipSys.Ins.ask_equip_on(nClickId + 1,EquipCursor.Ins.GetData());
					}
					else
					{
						NoticeMsg.Ins.CallNoticeMsg1Prefab("DT36",0);
					}
					
					ClearEquip();
					UpdateItem();
					// After a list drop on an empty slot, that slot is selected only if the
					// rebuilt godEquipSys entry is non-null, for example when the wear was
					// refused.
					nSelectIndex = (godEquipSys.Ins.list_equips[nClickId] != null) ? nClickId : -1;
				}
				else if (nCurrentClick != 1000)
				{
					godEquipSys.Ins.ask_exchange_godEquip(nCurrentClick + 1, nClickId + 1);
					ClearEquip();
					UpdateItem();
					nSelectIndex = nClickId;
				}
			}
		}
		else
		{
			// A drop off the slots while a slot is selected removes that slot's item, with the
			// same sequence as take-off in CallFunc.
			if (nClickId != 6 && nClickId != 7 && nSelectIndex != -1)
			{
				SelectActive[nSelectIndex].SetActive(false);
				godEquipSys.Ins.ask_equip_off(nSelectIndex + 1,godEquipSys.Ins.list_equips[nSelectIndex]);
				ClearEquip();
				UpdateItem();
				ClearDetail();
				SetItemLevel(nSelectIndex,0);
				EquipCursor.Ins.SetIndex(-1);
				nSelectIndex = -1;
			}
		}
	}
	
	/// <summary>
	/// List rows call this after a drop. nIndex 0 to 5 asks to wear Data in slot nIndex + 1, and
	/// 100 removes the selected slot's item. Any other value only plays the sound; nQuality,
	/// icon_atlas and icon_spriteName are not read here.
	/// </summary>
	public void ItemExchange(int nIndex,int nQuality,string icon_atlas,string icon_spriteName, godEquipBase Data)
	{
		SoundMag.Ins.Play("DUI2",false, PlayType.PT_Effect);
		if (nIndex >= 0 && nIndex < 6) 
		{
			if (godEquipSys.Ins.is_can_wear_godEquip(nIndex + 1,Data) == 0) 
			{
				godEquipSys.Ins.ask_equip_on(nIndex + 1, Data);
			}
			else
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab("DT36",0);
			}
			ClearEquip();
			UpdateItem();
		}
		else if (nIndex == 100)
		{
			if (nSelectIndex != -1)
			{
				SelectActive[nSelectIndex].SetActive(false);
				godEquipSys.Ins.ask_equip_off(nSelectIndex + 1,godEquipSys.Ins.list_equips[nSelectIndex]);
				ClearEquip();
				UpdateItem();
				ClearDetail();
				SetItemLevel(nSelectIndex,0);
				EquipCursor.Ins.SetIndex(-1);
				nSelectIndex = -1;
			}
		}
	}
	
	/// <summary>
	/// Turns off UIDragPanelContents on every list row so rows stop dragging the list panel;
	/// OpenDraggable turns it back on. Both are handed to rows as callbacks in UpdateItem.
	/// </summary>
	public void CloseDraggable()
	{
		for (int i = 0; i < lsItemPrefab.Count; i++) 
		{
			lsItemPrefab[i].GetComponent<UIDragPanelContents>().enabled = false;	
		}
	}
	
	public void OpenDraggable()
	{
		for (int i = 0; i < lsItemPrefab.Count; i++) 
		{
			lsItemPrefab[i].GetComponent<UIDragPanelContents>().enabled = true;	
		}
	}
	
	/// <summary>
	/// For a positive quality, the atlas names come from entry 0 of the two equipDefine tables and
	/// the sprite names from entry nQuality; quality 3 uses InventoryQuality_Head_Bottom[3] as the
	/// background sprite. Zero or less hides both frames and caches -1.
	/// </summary>
	public void SetEquipQuailty(int nIndex, int nQuality)
	{
		if (nQuality > 0)
		{
			ItemBG[nIndex].gameObject.SetActive(true);
			ItemFG[nIndex].gameObject.SetActive(true);
			string item_head_top = equipDefine.InventoryQuality_Head_Bottom[0];
			string item_head_bottom = equipDefine.InventoryQuality_Head_Bottom[nQuality];
			string hero_foot_edge_top = equipDefine.InventoryQuality_Head_Edge[0];
			string hero_foot_edge_bottom = equipDefine.InventoryQuality_Head_Edge[nQuality];
			ItemBG[nIndex].atlas = lgAtlasMag.inst.GetThisAtlas(item_head_top);
			ItemBG[nIndex].spriteName = item_head_bottom;
			ItemFG[nIndex].atlas = lgAtlasMag.inst.GetThisAtlas(hero_foot_edge_top);
			ItemFG[nIndex].spriteName = hero_foot_edge_bottom;
			lsItemQuality[nIndex] = nQuality;
		}
		else
		{
			ItemBG[nIndex].gameObject.SetActive(false);
			ItemFG[nIndex].gameObject.SetActive(false);	
			lsItemQuality[nIndex] = -1;
		}
	}
	
	/// <summary>
	/// Both strings must be non-empty to show the icon; otherwise the icon is hidden and empty
	/// strings are cached, which CallFunc treats as an empty slot.
	/// </summary>
	public void SetEqupIMG(int nIndex, string icon_atlas, string icon_spriteName)
	{
		if (icon_atlas != string.Empty && icon_spriteName != string.Empty) 
		{
			ItemIMG[nIndex].gameObject.SetActive(true);
			ItemIMG[nIndex].atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
			ItemIMG[nIndex].spriteName = icon_spriteName;
			lsItemAtlas[nIndex] = icon_atlas;
			lsItemSprite[nIndex] = icon_spriteName;
		}
		else
		{
			ItemIMG[nIndex].gameObject.SetActive(false);
			lsItemAtlas[nIndex] = string.Empty;
			lsItemSprite[nIndex] = string.Empty;
		}
	}
	
	/// <summary>
	/// Level 0 hides the label; any other value shows it with a plus sign, so 3 becomes "+3".
	/// </summary>
	public void SetItemLevel(int nIndex,int nLevel)
	{
		if (nLevel == 0) 
		{
			ItemLevel[nIndex].gameObject.SetActive(false);
		}
		else
		{
			ItemLevel[nIndex].gameObject.SetActive(true);
			ItemLevel[nIndex].text = "+"+nLevel.ToString();
		}
	}
	
	/// <summary>
	/// Every level label is hidden first, so slots beyond list_equips.Count do not keep an old
	/// value. Rows are appended to lsItemPrefab, not replaced, so ClearEquip must run first or the
	/// list shows duplicates.
	/// </summary>
	public void UpdateItem()
	{
		for (int i = 0; i < 6; i++) 
		{
			SetItemLevel(i,0);
		}
		
		// The list_equips index is used as the slot index, so the count must not exceed the six
		// cached entries and the slot arrays.
		for (int i = 0;i < godEquipSys.Ins.list_equips.Count; i++)
		{
			if (godEquipSys.Ins.list_equips[i] != null) 
			{
				SetEquipQuailty(i,godEquipSys.Ins.list_equips[i].dataRef.quality);
				SetEqupIMG(i,godEquipSys.Ins.list_equips[i].dataRef.icon_atlas,godEquipSys.Ins.list_equips[i].dataRef.icon_spriteName);
				SetItemLevel(i,godEquipSys.Ins.list_equips[i].lvl);
			}
			else
			{
				SetEquipQuailty(i,-1);
				SetEqupIMG(i,string.Empty,string.Empty);
			}
		}
		
		// ListEquip is replaced here, keeping it in step with the indices given to the rows below.
		ListEquip  = itemPackMgr.Ins.getGodEquipList();
		
		for (int i = 0; i < ListEquip.Count; i++) 
		{
			GameObject objContent = UnityEngine.Object.Instantiate(ItemPrefab) as GameObject;  
			objContent.transform.parent = RightRoot.transform;
			objContent.transform.localPosition = Vector3.zero;
			objContent.transform.localScale = Vector3.one;
			lsItemPrefab.Add(objContent);
			objContent.GetComponent<EquipItem>().SetEquipData(ListEquip[i]);
			objContent.GetComponent<EquipItem>().SetEquipItemIMG(ListEquip[i].itemRef.icon_atlas, ListEquip[i].itemRef.icon_spriteName);
			objContent.GetComponent<EquipItem>().SetEquipItemQuailty(ListEquip[i].itemRef.quality);
			objContent.GetComponent<EquipItem>().SetEquipItemName(ListEquip[i].itemRef.name);
			// Each row is wired back to this component for drops, drag toggling, the detail panel
			// and clearing selection.
			objContent.GetComponent<EquipItem>().SetExchangeCallback(new ExchangeCallback(ItemExchange));
			objContent.GetComponent<EquipItem>().SetEquipIndex(i);
			objContent.GetComponent<EquipItem>().SetCallDraggable(new CloseUIDraggable(CloseDraggable),new OpenUIDraggable(OpenDraggable));
			objContent.GetComponent<EquipItem>().SetCallDetail(new CallUIDetail(UpdateDetail));
			objContent.GetComponent<EquipItem>().SetCallSelectClear(new ClearSelectState(ClearSelectState));
			objContent.GetComponent<EquipItem>().SetEquipPlus(ListEquip[i].lvl);
			EquipItem objEquipItem = objContent.GetComponent<EquipItem>();
			if (objEquipItem != null)
			{
				objEquipItem.thisUpdatePanelCS = thisUpdatePanel;
			}
		}
		
		// Asks the grid to lay out the new rows.
		RightRoot.repositionNow = true;
	} 
	
	/// <summary>
	/// Each row is deactivated and unparented before Destroy, because Destroy is deferred until
	/// after the current update. Unparenting removes the row from RightRoot at once, so a
	/// reposition in the same frame skips it.
	/// </summary>
	public void ClearEquip()
	{
		for (int i = 0; i < lsItemPrefab.Count; i++) 
		{
			lsItemPrefab[i].SetActive(false);
			lsItemPrefab[i].transform.parent = null;
			UnityEngine.Object.Destroy(lsItemPrefab[i],0);
		}
		
		lsItemPrefab.Clear();	
	}
	
	/// <summary>
	/// Refreshes the detail panels after an upgrade, from the selected slot or, with none selected,
	/// from the cursor's ListEquip index, which then must be valid.
	/// </summary>
	public void UpdateUpgradeDetail()
	{
		ClearDetail();
		
		if (nSelectIndex != -1) 
		{
			UpdateDetail(godEquipSys.Ins.list_equips[nSelectIndex]);
			EquipUpgrade.Ins.ClearMaterial();
			EquipUpgrade.Ins.ShowMaterial();
			EquipUpgrade.Ins.SetEquipData(godEquipSys.Ins.list_equips[nSelectIndex]);
			EquipUpgrade.Ins.UpdateDetail(godEquipSys.Ins.list_equips[nSelectIndex]);
		}
		else
		{
			UpdateDetail(ListEquip[EquipCursor.Ins.GetIndex()]);
			EquipUpgrade.Ins.ClearMaterial();
			EquipUpgrade.Ins.ShowMaterial();
			EquipUpgrade.Ins.SetEquipData(ListEquip[EquipCursor.Ins.GetIndex()]);
			EquipUpgrade.Ins.UpdateDetail(ListEquip[EquipCursor.Ins.GetIndex()]);
		}
	}
	
	/// <summary>
	/// A null argument only clears the panel. Otherwise the rows are rebuilt and one row is added
	/// per entry in list_prop; the level text is set but its label stays hidden.
	/// </summary>
	public void UpdateDetail(godEquipBase Equip)
	{
		if (Equip != null) 
		{
			ClearDetail();
			List<roleProp> lsDetailText = Equip.list_prop;
			Level.gameObject.SetActive(false);
			Level.text = "Lv."+Equip.lvl.ToString();
			for (int i = 0; i < lsDetailText.Count; i++)
			{
				roleProp objProp = lsDetailText[i];
				GameObject objDetail = UnityEngine.Object.Instantiate(DetailPrefab) as GameObject;  
				objDetail.transform.parent = DetailRoot.transform;
				objDetail.transform.localPosition = Vector3.zero;
				objDetail.transform.localScale = Vector3.one;
				lsItemProp.Add(objDetail);
				Debug.Log((int)lsDetailText[i].prop_id);
				// The colour table is indexed by quality - 1, so quality 1 uses entry 0. Because
				// this runs inside the loop, an item with no properties leaves the name empty.
				TypeName.text = UIStringMag.inst.UI_QualityFrontColor[Equip.dataRef.quality-1]+Equip.NickName;
				// prop_id, cast to int, indexes the description table and is also passed to
				// SetValue.
				objDetail.GetComponent<EvolutionLeftMag>().SetTitle(equipDefine.prop_descrip_cn[(int)lsDetailText[i].prop_id]);
				objDetail.GetComponent<EvolutionLeftMag>().SetValue((int)lsDetailText[i].prop_id,lsDetailText[i].prop_value,string.Empty);
			}
			
			DetailRoot.repositionNow = true;
		}
		else
		{
			ClearDetail();	
		}
	}
	
	/// <summary>
	/// Uses the same deactivate, unparent and Destroy order as ClearEquip, then blanks both labels.
	/// </summary>
	public void ClearDetail()
	{
		for (int i = 0; i < lsItemProp.Count; i++) 
		{
			lsItemProp[i].SetActive(false);
			lsItemProp[i].transform.parent = null;
			UnityEngine.Object.Destroy(lsItemProp[i],0);	
		}
		
		lsItemProp.Clear();
		TypeName.text = string.Empty;
		Level.text = string.Empty;
	}
	
	/// <summary>
	/// Plays both panel tweens forward, shows the background and builds the slots and the list.
	/// </summary>
	public void OpenUI()
	{
		LeftPanel.GetComponent<TweenPosition>().Play(true);
		RightPanel.GetComponent<TweenPosition>().Play(true);
		PanelBG.gameObject.SetActive(true);
		UpdateItem();
	}
	
	/// <summary>
	/// Reverses the tweens, hides the background and destroys the list rows, then uses Unity
	/// SendMessage to call UIReturnBack on fromObject.
	/// </summary>
	public void ReturnOnClick(GameObject fromObject)
	{
		LeftPanel.GetComponent<TweenPosition>().Play(false);
		RightPanel.GetComponent<TweenPosition>().Play(false);
		PanelBG.gameObject.SetActive(false);	
		ClearEquip();
		fromObject.SendMessage("UIReturnBack");
	}
	
	/// <summary>
	/// Does the same as ReturnOnClick but sends no message.
	/// </summary>
	public void QuitUI()
	{
		LeftPanel.GetComponent<TweenPosition>().Play(false);
		RightPanel.GetComponent<TweenPosition>().Play(false);
		PanelBG.gameObject.SetActive(false);	
		ClearEquip();
	}
}
