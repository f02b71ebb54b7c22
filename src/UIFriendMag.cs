/*
 * Drives a two-tab friends screen: one tab lists current friends from friendMgr.Ins.dic_friends,
 * the other lists pending requests from dic_request_friend. Tab clicks and OpenUI only set
 * nCurrentPanel, and the next Update destroys all rows, rebuilds the chosen tab, then sets
 * nCurrentPanel to -1 so the rebuild runs once. Buttons wired in Start route clicks through
 * btFriendEvent to CallFunc, which opens dialogs whose callbacks send invite or extend requests to
 * friendMgr. The panel registers itself with friendMgr through fnUpdateUI in Start and UIMag in
 * OpenUI. Two badge methods keep count badges on the tab buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFriendMag : MonoBehaviour {
  /// <summary>
  /// Set in Start and cleared in OnDestroy, so it is null until the first Start has run.
  /// </summary>
  public static UIFriendMag Ins;
  /// <summary>
  /// Row objects of the friends tab in display order; after a rebuild, index i sits at y = -i *
  /// 125.
  /// </summary>
  private List<GameObject> lsFriendList = new List<GameObject>();
  /// <summary>
  /// Row objects of the requests tab; rows whose click id is 0 or more are removed each frame by
  /// DeleteAddFriendList.
  /// </summary>
  private List<GameObject> lsAddFriendList = new List<GameObject>();
  public GameObject FriendPanel;
  public GameObject FriendListPrefb;
  public UIGrid FriendListGurid;
  public GameObject AddFriendPanel;
  public GameObject AddFriendListPrefb;
  public GameObject HeadInfoPrefb;
  public UIGrid AddFriendListGurid;
  public GameObject ButtonFriendList;
  public GameObject ButtonAddFriendList;
  public GameObject ButtonAddFriendSpace;
  public GameObject ButtonAddFriend;
  public UILabel FriendCount;
  public UILabel MyID;
  public GameObject FriendListActive;
  public GameObject AddFriendListActive;
  /// <summary>
  /// Rebuild request read by Update: 0 rebuilds the friends tab, -1 means nothing is pending, and
  /// any other value rebuilds the requests tab.
  /// </summary>
  private int nCurrentPanel;
  /// <summary>
  /// Original atlas of the extend button's sprite, captured in Start before any graying so
  /// update_info can restore it.
  /// </summary>
  private UIAtlas atlas_old;
  public void OnDestroy()
  {
    // Clears the callback registered in Start and the static instance, so neither keeps pointing
    // at this destroyed object.
    friendMgr.Ins.fnUpdateUI = null;
    UIFriendMag.Ins = null;
  }

  void OnEnable ()
  {
    // Both badges are recounted from friendMgr data every time the object is enabled.
    Check_Friend_Send_Power(false);
    Check_Friend_Request(false);
  }

  /// <summary>
  /// Writing any value other than -1 queues a rebuild for the next Update; there is no getter.
  /// </summary>
  public int CurrentPanel
  {
    set
    {
      nCurrentPanel = value;
    }
  }

  void Start ()
  {
    btFriendEvent theButton;  

    // Click ids 4 to 7 must match the branches in CallFunc: friends tab, requests tab, extend
    // capacity, add by ID.
    theButton = ButtonFriendList.AddComponent<btFriendEvent>();
    theButton.nClickId = 4;
    theButton.FriendMagLogic = this;

    theButton = ButtonAddFriendList.AddComponent<btFriendEvent>();
    theButton.nClickId = 5;
    theButton.FriendMagLogic = this;

    theButton = ButtonAddFriendSpace.AddComponent<btFriendEvent>();
    theButton.nClickId = 6;
    theButton.FriendMagLogic = this;

    theButton = ButtonAddFriend.AddComponent<btFriendEvent>();
    theButton.nClickId = 7;
    theButton.FriendMagLogic = this;

    atlas_old = ButtonAddFriendSpace.GetComponentInChildren<UISlicedSprite>().atlas;

    // friendMgr gets SetFreindCount as its count callback; OnDestroy removes it again.
    friendMgr.Ins.fnUpdateUI = SetFreindCount;
 
    FriendListActive.SetActive(true);
    AddFriendListActive.SetActive(false);
		UIFriendMag.Ins = this;	

  }

  /// <summary>
  /// Writes the friend count as current / max, e.g. 12 and 30 give a label ending in 12 / 30. Once
  /// thisExtendTimes reaches extendTimesMax, it grays the extend button and disables its collider.
  /// It never re-enables the button; only update_info does that.
  /// </summary>
  public void SetFreindCount(int nCurrentFriend, int nMaxFriend)
  {
    FriendCount.text = UIStringMag.inst.Good_Friend + "：" + nCurrentFriend.ToString() + " / " + nMaxFriend.ToString();
    if(friendMgr.Ins.thisExtendTimes >= friendMgr.Ins.extendTimesMax)
    {
      UIAtlas newAtlas;
      // A null result from transGrayAtlas leaves the sprite's atlas unchanged, while the label and
      // collider are still changed.
      newAtlas = lgAtlasMag.transGrayAtlas(ButtonAddFriendSpace.GetComponentInChildren<UISlicedSprite>().atlas);
      UILabel label = ButtonAddFriendSpace.transform.FindChild("Label").GetComponent<UILabel>();
      label.text = "[9c9c9c]" +UIStringMag.inst.KuoChong_Friend;
      if (newAtlas != null)
      {
        ButtonAddFriendSpace.GetComponentInChildren<UISlicedSprite>().atlas = newAtlas;
      }
      // With the collider off, the button takes no clicks, so click id 6 can no longer be sent
      // from it.
      BoxCollider CD = ButtonAddFriendSpace.GetComponent<BoxCollider>();
      if(CD != null)
      {
        CD.enabled = false;
      }
    }
  }

  /// <summary>
  /// Removes rows whose FriendListEvent reports the given world UUID, then restacks the rest 150
  /// units apart, e.g. the row at index 2 moves to y = -300.
  /// </summary>
  public void DeleteFriendListItem(int nWorldUUID)
  {
    for(int i = 0; i < lsFriendList.Count; i++)
    {
      if(lsFriendList[i].GetComponent<FriendListEvent>().GetWorldUUID() == nWorldUUID)
      {
        // Deactivate and unparent before Destroy, because Destroy only takes effect at the end of
        // the frame and the row would otherwise still sit among the grid's children.
        lsFriendList[i].SetActive(false);
				lsFriendList[i].transform.parent = null;
				GameObject.Destroy(lsFriendList[i], 0.0f);		
        lsFriendList.RemoveAt(i);
      }
    }
    for(int i = 0; i < lsFriendList.Count; i++)
    {
      lsFriendList[i].transform.localPosition  = new Vector3(0,  -i * 150 , 0);
    }
  }

  /// <summary>
  /// Rebuilds the friends tab. Friends fall into three groups in this order: those with
  /// thisDayLeftPullStaTimes above 0, then those still under maxFriendSentStaTimes sends today,
  /// then the rest. Each group is sorted by ascending player level.
  /// </summary>
  private void UpdateFriendList()
  {
    List<friend> PowerList = new List<friend>();
    List<friend> PlayList = new List<friend>();
    List<friend> RestList = new List<friend>();

    // Asks friendMgr for the friend list and refreshes the ID, count and extend-button header
    // before the groups are built from dic_friends.
    friendMgr.Ins.ask_friend_list();
    update_info();
    foreach (KeyValuePair<int, friend> kv in friendMgr.Ins.dic_friends)
    {
      if (kv.Value.thisDayLeftPullStaTimes > 0)
      {
        PowerList.Add(kv.Value);
      }
    }

    // Subtracting right from left gives ascending order, e.g. levels 30, 12, 25 become 12, 25, 30.
    PowerList.Sort(delegate(friend left, friend right){

      return left.player.lvl - right.player.lvl;

    });

    foreach (KeyValuePair<int, friend> kv in friendMgr.Ins.dic_friends)
    {
      if (kv.Value.thisDayLeftPullStaTimes <= 0)
      {
        // Remaining sends are maxFriendSentStaTimes minus thisDaySendStaCount; with a max of 5 and
        // 3 sent, 2 remain and the friend lands in PlayList.
        if(friendMgr.Ins.maxFriendSentStaTimes - kv.Value.thisDaySendStaCount > 0)
        {
          PlayList.Add(kv.Value);
        }
      }
    }

    PlayList.Sort(delegate(friend left, friend right){

      return left.player.lvl - right.player.lvl;

    });

    foreach (KeyValuePair<int, friend> kv in friendMgr.Ins.dic_friends)
    {
      if (kv.Value.thisDayLeftPullStaTimes <= 0)
      {
        if(friendMgr.Ins.maxFriendSentStaTimes - kv.Value.thisDaySendStaCount <= 0)
        {
          RestList.Add(kv.Value);
        }
      }
    }

    RestList.Sort(delegate(friend left, friend right){

      return left.player.lvl - right.player.lvl;

    });

    // Concatenating keeps pullable friends first, sendable ones next and the rest last.
    PowerList.AddRange(PlayList);
    PowerList.AddRange(RestList);
    InitFriendList(PowerList);
    PowerList.Clear();
    PowerList = null;
    PlayList.Clear();
    PlayList = null;
    RestList.Clear();
    RestList = null;
  }

  /// <summary>
  /// Instantiates one row per friend under the grid, puts a head icon into the row's Headpic child,
  /// and fills the row through FriendListEvent.
  /// </summary>
  private void InitFriendList(List<friend> _friendlist)
  {
    for (int i = 0; i < _friendlist.Count; i++)
    {
      GameObject friendListgo = Instantiate(FriendListPrefb) as GameObject;
      friendListgo.transform.parent = FriendListGurid.transform;

      GameObject HeadInfo = Instantiate(HeadInfoPrefb) as GameObject;
      HeadInfo.transform.parent = friendListgo.transform.FindChild("Headpic");
      HeadInfo.transform.localPosition = Vector3.zero;
      HeadInfo.transform.localScale = Vector3.one;
      // The head icon's collider is switched off so the icon itself does not receive clicks.
      if(HeadInfo.GetComponent<BoxCollider>() != null)
      {
        HeadInfo.GetComponent<BoxCollider>().enabled = false;
      }
      HeadInfo.GetComponent<lgHeroCardMag>().InitTouxiang(_friendlist[i].player, false, true);

      friendListgo.GetComponent<FriendListEvent>().SetName(_friendlist[i].player.prop.quality, _friendlist[i].player.qualityLvl, _friendlist[i].player.nickName);
      friendListgo.GetComponent<FriendListEvent>().SetLevel(_friendlist[i].player.lvl);
      friendListgo.GetComponent<FriendListEvent>().SetFightPower(_friendlist[i].ThemeFight());
      friendListgo.GetComponent<FriendListEvent>().SetQuality(_friendlist[i].player.prop.quality);
      friendListgo.GetComponent<FriendListEvent>().SetPhoto(_friendlist[i].player.prop.icon_atlas, _friendlist[i].player.prop.icon_spriteName);
      friendListgo.GetComponent<FriendListEvent>().SetWorldUUID(_friendlist[i].world_uuid);
      friendListgo.GetComponent<FriendListEvent>().SetUIFriendMag(this);
      friendListgo.GetComponent<FriendListEvent>().SetFriendInfo(_friendlist[i]);
      friendListgo.GetComponent<FriendListEvent>().SetSendCount(friendMgr.Ins.maxFriendSentStaTimes, _friendlist[i].thisDaySendStaCount);
      // The button mode mirrors the grouping in UpdateFriendList: 0 for friends with
      // thisDayLeftPullStaTimes left, 1 for friends who can still be sent to, -1 for the rest.
      if(_friendlist[i].thisDayLeftPullStaTimes > 0)
      {
        friendListgo.GetComponent<FriendListEvent>().SetButton(0);
      }
      else if(friendMgr.Ins.maxFriendSentStaTimes - _friendlist[i].thisDaySendStaCount > 0)
      {
        friendListgo.GetComponent<FriendListEvent>().SetButton(1);
      }
      else
      {
        friendListgo.GetComponent<FriendListEvent>().SetButton(-1);
      }
      lsFriendList.Add(friendListgo);
    }
    // Rows are stacked 125 units apart, e.g. the third row sits at y = -250, and the grid is then
    // told to reposition.
    for (int i = 0; i < lsFriendList.Count; i++)
    {
      lsFriendList[i].transform.localPosition  = new Vector3(0,  -i * 125 , 0);
      lsFriendList[i].transform.localScale = Vector3.one;
    }	
    FriendListGurid.repositionNow = true;	
  }

  /// <summary>
  /// Builds one request row per entry of dic_request_friend, with the same head icon layout as
  /// friend rows, and wires each row through AddFriendListEvent.
  /// </summary>
  private void UpdateAddFriendList()
  {
    foreach (KeyValuePair<int, worldPlayer> kv in friendMgr.Ins.dic_request_friend)
    {
      GameObject friendListgo = Instantiate(AddFriendListPrefb) as GameObject;
      friendListgo.transform.parent = AddFriendListGurid.transform;

      GameObject HeadInfo = Instantiate(HeadInfoPrefb) as GameObject;
      HeadInfo.transform.parent = friendListgo.transform.FindChild("Headpic");
      HeadInfo.transform.localPosition = Vector3.zero;
      HeadInfo.transform.localScale = Vector3.one;
      if(HeadInfo.GetComponent<BoxCollider>() != null)
      {
        HeadInfo.GetComponent<BoxCollider>().enabled = false;
      }
      HeadInfo.GetComponent<lgHeroCardMag>().InitTouxiang(kv.Value.player, false, true);

      lsAddFriendList.Add(friendListgo);
      friendListgo.GetComponent<AddFriendListEvent>().SetName(kv.Value.player.prop.quality, kv.Value.player.qualityLvl, kv.Value.player.nickName);
      friendListgo.GetComponent<AddFriendListEvent>().SetLevel(kv.Value.player.lvl);
      friendListgo.GetComponent<AddFriendListEvent>().SetFightPower(kv.Value.GetFightValue());
      friendListgo.GetComponent<AddFriendListEvent>().SetQuality(kv.Value.player.prop.quality);
      friendListgo.GetComponent<AddFriendListEvent>().SetPhoto(kv.Value.player.prop.icon_atlas, kv.Value.player.prop.icon_spriteName);
      friendListgo.GetComponent<AddFriendListEvent>().SetWroldUUID(kv.Value.world_uuid);
      friendListgo.GetComponent<AddFriendListEvent>().SetUIFriendMag(this);
      friendListgo.GetComponent<AddFriendListEvent>().SetFriendInfo(kv.Value);
      friendListgo.GetComponent<AddFriendListEvent>().SetButton();
    }
    for (int i = 0; i < lsAddFriendList.Count; i++)
    {
      lsAddFriendList[i].transform.localPosition  = new Vector3(0,  -i * 125 , 0);
      lsAddFriendList[i].transform.localScale = Vector3.one;
    }
    FriendListGurid.repositionNow = true;	
  }


  /// <summary>
  /// Refreshes the player's ID, the friend count and the extend button. Unlike SetFreindCount, it
  /// also restores atlas_old, the plain label and the collider while extends remain.
  /// </summary>
  void update_info()
  { 
    MyID.text = "ID:" + dotaClient.Ins.theMe.world_id.ToString();
    FriendCount.text = "好友：" + friendMgr.Ins.dic_friends.Count.ToString() + " / " + friendMgr.Ins.getFriendCountMax().ToString();
    if(friendMgr.Ins.thisExtendTimes >= friendMgr.Ins.extendTimesMax)
    {
      UIAtlas newAtlas;
      newAtlas = lgAtlasMag.transGrayAtlas(ButtonAddFriendSpace.GetComponentInChildren<UISlicedSprite>().atlas);
      UILabel label = ButtonAddFriendSpace.transform.FindChild("Label").GetComponent<UILabel>();
      label.text = "[9c9c9c]" +UIStringMag.inst.KuoChong_Friend;
      if (newAtlas != null)
      {
        ButtonAddFriendSpace.GetComponentInChildren<UISlicedSprite>().atlas = newAtlas;
      }
      BoxCollider CD = ButtonAddFriendSpace.GetComponent<BoxCollider>();
      if(CD != null)
      {
        CD.enabled = false;
      }
    }
    else
    {
      UILabel label = ButtonAddFriendSpace.transform.FindChild("Label").GetComponent<UILabel>();
      label.text = UIStringMag.inst.KuoChong_Friend;
      ButtonAddFriendSpace.GetComponentInChildren<UISlicedSprite>().atlas = atlas_old;
      BoxCollider CD = ButtonAddFriendSpace.GetComponent<BoxCollider>();
      if(CD != null)
      {
        CD.enabled = true;
      }      
    }
  }

  /// <summary>
  /// Runs every frame from Update and destroys request rows whose GetCurrentClickId is 0 or more.
  /// When any are removed, the remaining rows are restacked 150 units apart.
  /// </summary>
  private void DeleteAddFriendList()
  {
    bool isMapChange = false;
    for(int i = 0; i < lsAddFriendList.Count; i++)
    {
      if(lsAddFriendList[i].GetComponent<AddFriendListEvent>().GetCurrentClickId() >= 0)
      {
        lsAddFriendList[i].SetActive(false);
				lsAddFriendList[i].transform.parent = null;
				GameObject.Destroy(lsAddFriendList[i], 0.0f);		
        lsAddFriendList.RemoveAt(i);
        isMapChange = true;
      }
    }
    if(isMapChange == true)
    {
      for(int i = 0; i < lsAddFriendList.Count; i++)
      {
        lsAddFriendList[i].transform.localPosition  = new Vector3(0,  -i * 150 , 0);
      }
      isMapChange = false;
    }
  }

  /// <summary>
  /// Both clear methods detach rows before the deferred Destroy, so a grid rebuilt in the same
  /// frame does not see them.
  /// </summary>
  private void ClearFriendListItem()
  {
    for(int i = 0; i < lsFriendList.Count; i++)
    {
      lsFriendList[i].SetActive(false);
      lsFriendList[i].transform.parent = null;
      GameObject.Destroy(lsFriendList[i], 0.0f);		
    }
    lsFriendList.Clear();
  }

  private void ClearAddFriendListItem()
  {
    for(int i = 0; i < lsAddFriendList.Count; i++)
    {
      lsAddFriendList[i].SetActive(false);
      lsAddFriendList[i].transform.parent = null;
      GameObject.Destroy(lsAddFriendList[i], 0.0f);		
    }
    lsAddFriendList.Clear();

  }

  /// <summary>
  /// Handles the add-by-ID input dialog. The text must be non-empty, at least 5 characters,
  /// different from the player's own world_id, at most 10 characters and parse as int. For example,
  /// '123' shows DT66, the player's own ID shows DT65, and 'abcde' shows EF8. A valid ID such as
  /// '12345' calls ask_inviteFriend and starts the loading indicator.
  /// </summary>
  public void NoticeInputCallback(bool bIsOK, string UUID)
  {
    if(bIsOK && UUID != string.Empty)
    {
      if(UUID.Length >= 5)
      {
        if( dotaClient.Ins.theMe.world_id.ToString() != UUID )
        {
          int nWorldId;
          // Length is checked before parsing; a 10-character value above int.MaxValue still fails
          // TryParse and shows EF8.
          if(UUID.Length > 10 || !int.TryParse(UUID, out nWorldId))
          {
             NoticeMsg.Ins.CallNoticeMsg1Prefab("EF8", 0);
          }
          else
          {
            friendMgr.Ins.ask_inviteFriend(nWorldId);
            Loading.Ins.StartLoading();		
          }
        }
        else
        {
          NoticeMsg.Ins.CallNoticeMsg1Prefab("DT65", 0);
        }
      }
      else
      {
        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT66", 0);
      }
    }
  }

  /// <summary>
  /// Confirm callback of the extend dialog; a cancel does nothing.
  /// </summary>
  public void NoticeCallback(bool bIsOK)
  {
    if(bIsOK)
    {
      friendMgr.Ins.ask_extendFriendCount();
      Loading.Ins.StartLoading();
    }
  }

  /// <summary>
  /// Dispatches ids from btFriendEvent. Tab switches only set nCurrentPanel, so Update rebuilds
  /// that tab on the next frame.
  /// </summary>
  public void CallFunc(int nClickId)
  {
    Debug.Log("The Button Id:" + nClickId);

    if(nClickId == 4)
    {
      // The tab labels exist only after OpenUI has cached them. The selected tab gets the
      // LabelColor wrapping and the other gets its cached plain text.
      if(friendListlabel != null && friendRequestlabel != null)
      {
        friendListlabel.text = UIIndexPanelLogic.Ins.LabelColor + OldFriendListName + UIStringMag.inst.UI_ColorEnd;
        friendRequestlabel.text = OldFriendRequestName;
      }
      FriendListActive.SetActive(true);
      AddFriendListActive.SetActive(false);
      SoundMag.Ins.Play("DUI9", false, PlayType.PT_Effect);
      nCurrentPanel = 0;  
    }

    if(nClickId == 5)
    {
      if(friendListlabel != null && friendRequestlabel != null)
      {
        friendListlabel.text = OldFriendListName;
        friendRequestlabel.text = UIIndexPanelLogic.Ins.LabelColor + OldFriendRequestName + UIStringMag.inst.UI_ColorEnd;
      }
      FriendListActive.SetActive(false);
      AddFriendListActive.SetActive(true);
      SoundMag.Ins.Play("DUI9", false, PlayType.PT_Effect);  
      nCurrentPanel = 1;  
    }
		
    if(nClickId == 6)
    {
      // Uses the same check as the graying: the confirmation with getExtendFriendCost appears only
      // while extends remain, otherwise message DT46 is shown.
      if(friendMgr.Ins.thisExtendTimes < friendMgr.Ins.extendTimesMax)
      {
        SoundMag.Ins.Play("DUI9", false, PlayType.PT_Effect);  
        NoticeMsg.Ins.CallNoticeMsg("CF2", 1, friendMgr.Ins.getExtendFriendCost(), string.Empty, string.Empty, string.Empty, this.NoticeCallback);
      }
      else
      {
        NoticeMsg.Ins.CallNoticeMsg1Prefab("DT46", 0);
      }
    }

    if(nClickId == 7)
    {
      SoundMag.Ins.Play("DUI9", false, PlayType.PT_Effect);  
      // The typed text comes back through NoticeInputCallback.
      NoticeMsg.Ins.CallNoticeMsg("CF3", true, this.NoticeInputCallback);
    }
  }

  /// <summary>
  /// On the first call, caches the tab labels and their original text. Every call registers with
  /// friendMgr.Ins.UIMag, queues a friends-tab rebuild and highlights that tab.
  /// </summary>
  public void OpenUI()
  {
    if(!Init && FriendListButton.transform.FindChild("Label") != null && FriendRequestButton.transform.FindChild("Label") != null)
    {
      friendListlabel = FriendListButton.transform.FindChild("Label").GetComponent<UILabel>();
      friendRequestlabel = FriendRequestButton.transform.FindChild("Label").GetComponent<UILabel>();
      OldFriendListName = friendListlabel.text;
      OldFriendRequestName = friendRequestlabel.text;
      Init = true;
    }
    nCurrentPanel = 0;
    friendMgr.Ins.UIMag = this;
    if(friendListlabel != null && friendRequestlabel != null)
    {
      friendListlabel.text = UIIndexPanelLogic.Ins.LabelColor + OldFriendListName + UIStringMag.inst.UI_ColorEnd;
      friendRequestlabel.text = OldFriendRequestName;
    }
    // Turning the object off and on makes Unity run OnDisable and OnEnable on its components even
    // if it was already active.
    FriendListActive.SetActive(false);
    FriendListActive.SetActive(true);
    AddFriendListActive.SetActive(false);
  }

  /// <summary>
  /// Hides both panels, destroys all rows and unregisters from friendMgr; OpenUI must run again to
  /// register.
  /// </summary>
  public void CloseUI()
  {
    FriendPanel.SetActive(false);
    AddFriendPanel.SetActive(false);

    ClearAddFriendListItem();
    ClearFriendListItem();
    friendMgr.Ins.UIMag = null;
  }

  public void ReturnOnClick(GameObject fromObject)
  {
    // fromObject receives UIReturnBack before this panel's rows are torn down.
    fromObject.SendMessage("UIReturnBack");
    CloseUI();
  }

  public void QuitUI()
  {
    CloseUI();
  }

  /// <summary>
  /// Each branch clears both tabs before rebuilding one, then sets -1 so the rebuild happens once
  /// per request. DeleteAddFriendList runs every frame either way.
  /// </summary>
  void Update()
  {
    {
      if(nCurrentPanel == 0)
      {
        ClearAddFriendListItem();
        ClearFriendListItem();
        AddFriendPanel.SetActive(false);
        FriendPanel.SetActive(true);
        UpdateFriendList();
        nCurrentPanel = -1;
      }
      else if(nCurrentPanel != -1)
      {
        ClearFriendListItem();
        ClearAddFriendListItem();
        FriendPanel.SetActive(false);
        AddFriendPanel.SetActive(true);
        UpdateAddFriendList();
        nCurrentPanel = -1;
      }
      DeleteAddFriendList();
    }
  }

  /// <summary>
  /// Badge counts and the badge objects for the two tab buttons; the badges are created on first
  /// use.
  /// </summary>
  private int FriendPowerCount;
  private int FriendRequestCount;
  private GameObject FriendPower;
  private GameObject FriendRequest;
  public GameObject NoticePreb;
  public GameObject FriendListButton;
  public GameObject FriendRequestButton;
  private string OldFriendListName;
  private string OldFriendRequestName;
  private UILabel friendListlabel;
  private UILabel friendRequestlabel;
  /// <summary>
  /// Set once OpenUI has cached the tab labels and their text.
  /// </summary>
  private bool Init;

  /// <summary>
  /// With false, counts friends whose thisDayLeftPullStaTimes is above 0; with true, subtracts one
  /// from the stored count. The badge is instantiated from NoticePreb on first use and placed on
  /// FriendListButton. It is hidden while the count is 0 or less.
  /// </summary>
  public void Check_Friend_Send_Power(bool _acept)
  {
    if(_acept == false)
    {
      FriendPowerCount = 0;
      foreach (KeyValuePair<int, friend> kv in friendMgr.Ins.dic_friends)
      if(kv.Value != null && kv.Value.thisDayLeftPullStaTimes > 0)
      {
        FriendPowerCount ++;
      }
    }
    else
    {
      FriendPowerCount--;
    }
    if(FriendPower == null)
    {
      FriendPower = Instantiate(NoticePreb) as GameObject;
      FriendPower.GetComponent<NoticeNumber>().SetNoticePos(FriendListButton, 7);
      FriendPower.GetComponent<NoticeNumber>().SetNoticeCount(FriendPowerCount);
    }
    else
    {
      FriendPower.GetComponent<NoticeNumber>().SetNoticeCount(FriendPowerCount);
    }
    FriendPower.SetActive(FriendPowerCount > 0 ? true : false) ;
  }

  /// <summary>
  /// Same badge logic for requests: false takes dic_request_friend.Count and true subtracts one,
  /// e.g. 3 pending requests and one accept show 2.
  /// </summary>
  public void Check_Friend_Request(bool _acept)
  {
    if(_acept == false)
    {
      FriendRequestCount = 0;
      if(friendMgr.Ins.dic_request_friend.Count > 0)
      {
        FriendRequestCount = friendMgr.Ins.dic_request_friend.Count;
      }
    }
    else
    {
      FriendRequestCount--;
    }

    if(FriendRequest == null)
    {
      FriendRequest = Instantiate(NoticePreb) as GameObject;
      FriendRequest.GetComponent<NoticeNumber>().SetNoticePos(FriendRequestButton, 7);
      FriendRequest.GetComponent<NoticeNumber>().SetNoticeCount(FriendRequestCount);
    }
    else
    {
      FriendRequest.GetComponent<NoticeNumber>().SetNoticeCount(FriendRequestCount);
    }
    FriendRequest.SetActive(FriendRequestCount > 0 ? true : false) ;
  }

  /// <summary>
  /// Detaches and re-attaches each row with this world UUID, which makes it the last child of the
  /// grid, then has the grid reposition.
  /// </summary>
  public void UpdateItems(int _WorldId)
  {
    for(int i = 0; i < lsFriendList.Count  ; i++)
    {
      if(lsFriendList[i].GetComponent<FriendListEvent>().GetWorldUUID() == _WorldId)
      {
        lsFriendList[i].transform.parent = null;
        lsFriendList[i].transform.parent = FriendListGurid.transform;	
      }
    }
    FriendListGurid.repositionNow = true;	
  }

}
