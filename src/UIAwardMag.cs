/*
 * Shows a scrollable list of mainline reward entries, one prefab instance for each entry in
 * rewardMgr.Ins.list_mainline, with entries whose progress has reached the requirement created
 * before the rest. Other code reaches the single instance through Ins, which Awake sets and
 * OnDestroy clears. A click on an entry's button comes in through CallFunc, which records the
 * clicked id, starts the loading indicator and asks rewardMgr to claim the prize. GetAwardCallBack
 * then removes that entry and rebuilds the list on success, or shows a notice on failure. OpenUI
 * rebuilds the list and resets the scroll bar, and CloseUI destroys the entries and deactivates
 * the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAwardMag : MonoBehaviour {

    /// <summary>
    /// Parent for the spawned entries; it must carry a UIGrid, which UpdateItems reads, and when it
    /// is unset UpdateItems builds nothing.
    /// </summary>
    public GameObject AwardList;
    public GameObject AwardButtonPreb;
    public UIScrollBar Bar;

    /// <summary>
    /// Entries created by UpdateItems, each with an AwardEvent component; CallFunc and DeleteItem
    /// search it by click id.
    /// </summary>
    private List<GameObject> AwardButtonList = new List<GameObject>();

    bool bIsOpen = false;

    /// <summary>
    /// Click id of the entry whose claim request is pending, or -1 when none is; CallFunc sets it
    /// and GetAwardCallBack uses it and resets it.
    /// </summary>
    int nOnClickButtonID = -1;

    private static UIAwardMag _ins = null;
    public static UIAwardMag Ins
    {
        get { return _ins; }
    }

    /// <summary>
    /// Only the list of references is emptied here; the entry objects are not destroyed by this
    /// call.
    /// </summary>
    public void OnDestroy()
    {
        if (AwardButtonList != null)
        {
            AwardButtonList.Clear();
        }
        _ins = null;
    }

    void Awake()
    {
        _ins = this;
    }

    /// <summary>
    /// On code 0 it plays a sound, deletes the claimed entry and rebuilds. DeleteItem runs first so
    /// the entry can show its reward text in a notice; UpdateItems then clears and rebuilds every
    /// entry from rewardMgr's list. Codes 1 and 2 show their own notices, and every nonzero code is
    /// logged. In all cases the pending id is reset and the loading indicator started in CallFunc
    /// is stopped.
    /// </summary>
    public void GetAwardCallBack(int nCode, IDictionary netMsg, packItem pack)
    {
        if (nCode == 0)
        {
            SoundMag.Ins.Play("DUI10", false, PlayType.PT_Effect);
            DeleteItem(nOnClickButtonID);
            UpdateItems();
        }
        else
        {
            if (nCode == 1)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC1", 0);
            }
            else if (nCode == 2)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("RC2", 0);
            }
            Debug.Log("Net Error Msg:" + nCode);
        }
        nOnClickButtonID = -1;
        Loading.Ins.StopLoading();
    }

	// Use this for initialization
	void Start () 
    {
	
	}
    
    /// <summary>
    /// Only an entry whose AwardEvent reports complete starts a claim; clicks on incomplete entries
    /// are logged and otherwise ignored. Click ids are list_mainline indexes given out by
    /// UpdateItems, so within one build they are unique.
    /// </summary>
    public void CallFunc(int nClickId)
    {
        Debug.Log("Item click" + nClickId.ToString());

        for (int i = 0; i < AwardButtonList.Count; i++)
        {
            if(AwardButtonList[i].GetComponent<AwardEvent>().GetButtonClickId() == nClickId)
            {
                if (AwardButtonList[i].GetComponent<AwardEvent>().GetCompleteState())
                {
                    nOnClickButtonID = nClickId;
                    Loading.Ins.StartLoading();
                    // The entry's net id and uuid identify the prize, and the result comes back
                    // through GetAwardCallBack.
                    rewardMgr.Ins.get_mainline_prize(AwardButtonList[i].GetComponent<AwardEvent>().GetButtonNetID(), AwardButtonList[i].GetComponent<AwardEvent>().GetButtonUUID(), GetAwardCallBack);
                }
            }
        }
            
    }

    /// <summary>
    /// Shows the matching entry's award notice, destroys it, then restacks the remaining entries
    /// 150 units apart going down, so three remaining entries sit at y 0, -150 and -300.
    /// </summary>
    private void DeleteItem(int nClickId)
    {
        for (int i = 0; i < AwardButtonList.Count; i++)
        {
            if (AwardButtonList[i].GetComponent<AwardEvent>().GetButtonClickId() == nClickId)
            {
                AwardButtonList[i].GetComponent<AwardEvent>().CallGetAwardNotice();
                AwardButtonList[i].SetActive(false);
                // Detaching first takes the entry out of the grid at once, since Destroy only
                // takes effect at the end of the frame.
                AwardButtonList[i].transform.parent = null;
                Destroy(AwardButtonList[i], 0);
                AwardButtonList.RemoveAt(i);
            }
        }
        for(int i = 0; i < AwardButtonList.Count; i++)
        {
            AwardButtonList[i].transform.localPosition = new Vector3(0, -i * 150, 0);
        }
    }

    /// <summary>
    /// Called by OpenUI, CloseUI and UpdateItems so that each build starts from an empty list.
    /// </summary>
    public void ClearItem()
    {
        for (int i = 0; i < AwardButtonList.Count; i++)
        {
                AwardButtonList[i].SetActive(false);
                AwardButtonList[i].transform.parent = null;
                Destroy(AwardButtonList[i], 0);
        }
        AwardButtonList.Clear();
    }

    /// <summary>
    /// Makes two passes over list_mainline: the first creates entries with curProgress at or above
    /// required, and the second creates the rest. Each entry gets its list index as click id, so
    /// ids follow list_mainline order rather than display order. With three entries where only
    /// index 2 is complete, entries are created in the order 2, 0, 1, with click ids 2, 0 and 1.
    /// </summary>
    public void UpdateItems()
    {
        if (AwardList)
        {
            Debug.Log("The record Count: " + rewardMgr.Ins.list_mainline.Count);
            ClearItem();

            GameObject temp;
            for (int i = 0; i < rewardMgr.Ins.list_mainline.Count; i++ )
            {
                // Progress equal to required counts as complete, the same boundary that
                // AwardEvent.SetProcessBar uses.
                if (rewardMgr.Ins.list_mainline[i].curProgress >= rewardMgr.Ins.list_mainline[i].refData.required)
                {
                    temp = Instantiate(AwardButtonPreb) as GameObject;
                    temp.transform.parent = AwardList.transform;
                    // Reparenting keeps the world transform, so local position and scale are reset
                    // to place the entry at the grid origin at scale 1.
                    temp.transform.localPosition = Vector3.zero;
                    temp.transform.localScale = Vector3.one;
                    AwardButtonList.Add(temp);

                    temp.GetComponent<AwardEvent>().SetAward(rewardMgr.Ins.list_mainline[i].refData.RewardContent);
                    temp.GetComponent<AwardEvent>().SetTitle(rewardMgr.Ins.list_mainline[i].refData.description);
                    temp.GetComponent<AwardEvent>().SetProcessBar(rewardMgr.Ins.list_mainline[i].curProgress, rewardMgr.Ins.list_mainline[i].refData.required);
                    temp.GetComponent<AwardEvent>().SetMapIcon(rewardMgr.Ins.list_mainline[i].refData.icon_atlas, rewardMgr.Ins.list_mainline[i].refData.icon_spriteName);
                    temp.GetComponent<AwardEvent>().SetMapQuality(rewardMgr.Ins.list_mainline[i].refData.RewardContent);
                    temp.GetComponent<AwardEvent>().SetButtonNetID(rewardMgr.Ins.list_mainline[i].refData.id);
                    temp.GetComponent<AwardEvent>().SetButtonUUID(rewardMgr.Ins.list_mainline[i].uuid);
                    // SetButton comes last; it attaches the click handler that routes back to this
                    // manager.
                    temp.GetComponent<AwardEvent>().SetButton(this, i);
                }
            }

            // The second pass sets up unfinished entries in the same way.
            for (int i = 0; i < rewardMgr.Ins.list_mainline.Count; i++)
            {
                if (rewardMgr.Ins.list_mainline[i].curProgress < rewardMgr.Ins.list_mainline[i].refData.required)
                {
                    temp = Instantiate(AwardButtonPreb) as GameObject;
                    temp.transform.parent = AwardList.transform;
                    temp.transform.localPosition = Vector3.zero;
                    temp.transform.localScale = Vector3.one;
                    AwardButtonList.Add(temp);

                    temp.GetComponent<AwardEvent>().SetAward(rewardMgr.Ins.list_mainline[i].refData.RewardContent);
                    temp.GetComponent<AwardEvent>().SetTitle(rewardMgr.Ins.list_mainline[i].refData.description);
                    temp.GetComponent<AwardEvent>().SetProcessBar(rewardMgr.Ins.list_mainline[i].curProgress, rewardMgr.Ins.list_mainline[i].refData.required);
                    temp.GetComponent<AwardEvent>().SetMapIcon(rewardMgr.Ins.list_mainline[i].refData.icon_atlas, rewardMgr.Ins.list_mainline[i].refData.icon_spriteName);
                    temp.GetComponent<AwardEvent>().SetMapQuality(rewardMgr.Ins.list_mainline[i].refData.RewardContent);
                    temp.GetComponent<AwardEvent>().SetButtonNetID(rewardMgr.Ins.list_mainline[i].refData.id);
                    temp.GetComponent<AwardEvent>().SetButtonUUID(rewardMgr.Ins.list_mainline[i].uuid);
                    temp.GetComponent<AwardEvent>().SetButton(this, i);
                }
            }
            // Asks the UIGrid to lay out the newly added children.
            AwardList.GetComponent<UIGrid>().repositionNow = true;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// True between OpenUI and CloseUI.
    /// </summary>
    public bool GetPanelState()
    {
        return bIsOpen;
    }

    /// <summary>
    /// Does not activate the panel object; it only rebuilds the entries, scrolls back to the start
    /// and sets the open flag.
    /// </summary>
    public void OpenUI()
    {
        ClearItem();
        UpdateItems();
        Bar.scrollValue = 0;
        bIsOpen = true;
    }

    public void CloseUI()
    {
        ClearItem();
        bIsOpen = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity's SendMessage by default requires a receiver for UIReturnBack on fromObject and logs
    /// an error when none exists.
    /// </summary>
    public void ReturnOnClick(GameObject fromObject)
    {
        fromObject.SendMessage("UIReturnBack");
        CloseUI();
    }

    /// <summary>
    /// Closes the panel like CloseUI, without sending UIReturnBack to any object.
    /// </summary>
    public void QuitUI()
    {
        CloseUI();
    }
}
