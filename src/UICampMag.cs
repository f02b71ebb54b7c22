/*
 * Runs a menu whose buttons open sub-panels. Start attaches a btIndex_CampEvent to each button,
 * giving it its panel index, or 100 when the button has no panel. CallFunc plays the click sound
 * and either opens that panel or, for 100, moves the index UI to state 6. CurPanel records what is
 * open: -2 closed, -1 menu only, 0 to 6 a panel, 100 the panel-less button. CloseUI and
 * ReturnOnClick read CurPanel to decide what to close. OpenUI hides the first seven panels and
 * refreshes the badge counters; Ins is set in Awake and cleared on destroy.
 */
using UnityEngine;

public class UICampMag : MonoBehaviour
{
	public GameObject CampPanel;
	public GameObject[] Button_List;
	public GameObject[] Panel_List;
	public GameObject NoticePreb;

	private GameObject NoticeAward;
	private GameObject NoticeTask;
	private GameObject NoticeFriend;

	static UICampMag _ins = null;
	public static UICampMag Ins { get { return _ins; } }

	int CurPanel = -2;

	public float AfterTimeEndShow = 0.1f;               //每次返回之后还会显示多久才消失，用来覆盖显示区
	/// <summary>
	/// Set to AfterTimeEndShow by the closing paths and reset to -1 in OpenUI.
	/// </summary>
	float UseAfterTimeEndShow = -1;

	public void OnDestroy()
	{
		_ins = null;
	}

	// Use this for initialization
	void Awake()
	{
		_ins = this;
	}

	void Start()
	{
		// 保存单例使用的this
		_ins = this;

		// Panel_List is indexed with the button index, so it must be at least as long as
		// Button_List.
		for( int i = 0; i < Button_List.Length; i++ )
		{
			// 如果按钮存在并且页面存在
			if( Button_List[i] != null && Panel_List[i] != null ) {
				btIndex_CampEvent bt = Button_List[i].AddComponent<btIndex_CampEvent>();
				bt.nClickId = i;
				bt.CampLogic = this;
			} else if( Button_List[i] != null && Panel_List[i] == null ) {
				btIndex_CampEvent bt = Button_List[i].AddComponent<btIndex_CampEvent>();
				bt.nClickId = 100;
				bt.CampLogic = this;
			}
		}
	}

	public void CallFunc( int nClickId )
	{
		// Ids below 100 index Panel_List directly; ids above 6 still open their panel but play no
		// sound, since the switch only covers 0 to 6.
		if( nClickId < 100 ) {
			switch( nClickId ) {
				case 0: SoundMag.Ins.Play( "DUI9", false, PlayType.PT_Effect ); break;
				case 1: SoundMag.Ins.Play( "DUI9", false, PlayType.PT_Effect ); break;
				case 2: SoundMag.Ins.Play( "DUI9", false, PlayType.PT_Effect ); break;
				case 3: SoundMag.Ins.Play( "DUI9", false, PlayType.PT_Effect ); break;
				case 4: SoundMag.Ins.Play( "DUI9", false, PlayType.PT_Effect ); break;
				case 5: SoundMag.Ins.Play( "DUI9", false, PlayType.PT_Effect ); break;
				case 6: SoundMag.Ins.Play( "DUI9", false, PlayType.PT_Effect ); break;
			}
			// The panel is activated first and then told to open; CurPanel is stored so CloseUI
			// can later close this same panel.
			Panel_List[nClickId].SetActive( true );
			CurPanel = nClickId;
			Panel_List[nClickId].SendMessage( "OpenUI" );
		}
		else {
			SoundMag.Ins.Play( "DUI9", false, PlayType.PT_Effect );
			UIIndexPanelLogic.Ins.SetCurState( 6 );
			CurPanel = nClickId;
		}
	}

	/// <summary>
	/// 更新是否要提示
	/// </summary>
	public void UpdateNoticeIcons()
	{
		// Each counter feeds one badge: ready mainline tasks, unclaimed completed daily rewards,
		// and friends with pulls left plus pending requests. For example, two friends with pulls
		// left and one request give a friend badge of 3.
		int task = 0;
		int award = 0;
		int friend = 0;

		// 任务
		if( rewardMgr.Ins.list_mainline.Count > 0 ) {
			for( int i = 0; i < rewardMgr.Ins.list_mainline.Count; i++ ) {
				if( rewardMgr.Ins.list_mainline[i].curProgress == rewardMgr.Ins.list_mainline[i].refData.required )
					task++;
			}
			// Badges are instantiated from NoticePreb on first use and then reused. When a reward
			// list is empty its badge is left in its current state.
			if( NoticeTask == null ) {
				NoticeTask = GameObject.Instantiate( NoticePreb ) as GameObject;

				NoticeTask.GetComponent<NoticeNumber>().SetNoticePos( Button_List[0], 0 );
				NoticeTask.GetComponent<NoticeNumber>().SetNoticeCount( task );
			}
			else {
				NoticeTask.GetComponent<NoticeNumber>().SetNoticeCount( task );
			}
			// A badge is shown only when its count is above zero.
			NoticeTask.SetActive( task > 0 );
		}
		// 奖励
		if( rewardMgr.Ins.list_daily.Count > 0 ) {
			for( int i = 0; i < rewardMgr.Ins.list_daily.Count; i++ ) {
				if( rewardMgr.Ins.list_daily[i].curProgress == rewardMgr.Ins.list_daily[i].refData.required &&
					rewardMgr.Ins.list_daily[i].is_get == false )  // 已领奖的不再计入
					award++;
			}
			if( NoticeAward == null ) {
				NoticeAward = GameObject.Instantiate( NoticePreb ) as GameObject;
				NoticeAward.GetComponent<NoticeNumber>().SetNoticePos( Button_List[1], 1 );
				NoticeAward.GetComponent<NoticeNumber>().SetNoticeCount( award );
			}
			else {
				NoticeAward.GetComponent<NoticeNumber>().SetNoticeCount( award );
			}
			NoticeAward.SetActive( award > 0 );
		}

		// 好友
		if( friendMgr.Ins.dic_friends.Count >= 0 ) {
			foreach( var kvp in friendMgr.Ins.dic_friends ) {
				if( kvp.Value.thisDayLeftPullStaTimes > 0 ) {
					friend++;
				}
			}
		}
		if( friendMgr.Ins.dic_request_friend.Count >= 0 ) {
			friend += friendMgr.Ins.dic_request_friend.Count;

			if( NoticeFriend == null ) {
				NoticeFriend = GameObject.Instantiate( NoticePreb ) as GameObject;
				// The friend badge sits on button 5.
				NoticeFriend.GetComponent<NoticeNumber>().SetNoticePos( Button_List[5], 0 );
				NoticeFriend.GetComponent<NoticeNumber>().SetNoticeCount( friend );
			}
			else {
				NoticeFriend.GetComponent<NoticeNumber>().SetNoticeCount( friend );
			}
			NoticeFriend.SetActive( friend > 0 );
		}
	}

	private void ClearNoticeIcons()
	{
		// Only the task and award badges are hidden here; the friend badge keeps its state.
		if( NoticeTask != null ) {
			NoticeTask.SetActive( false );
		}
		if( NoticeAward != null ) {
			NoticeAward.SetActive( false );
		}
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OpenUI()
	{
		bool bHave = false;
		// These loops assume Panel_List holds at least seven non-null entries.
		for( int i = 0; i < 7; i++ ) {
			bHave |= Panel_List[i].activeInHierarchy;
		}
		for( int i = 0; i < 7; i++ ) {
			Panel_List[i].SetActive( false );
		}

		showRoleMgr.Ins.setVisible( false );            //人物模型

		UseAfterTimeEndShow = -1;

		// The badges are refreshed only while this menu object is active in the hierarchy.
		if( gameObject.activeInHierarchy ) {
			UpdateNoticeIcons();
		}

		CurPanel = -1;
	}
	
	public void CloseUI( bool IsQuitUI )
	{
		if( CurPanel >= 0 && CurPanel < 100 ) {
			ClearNoticeIcons();

			// Id 4 is remapped to 3, so panel 3 is the one sent "CloseUI" and hidden.
			if( CurPanel == 4 ) {
				CurPanel = 3;         // 矫正信仰框
			}
			Panel_List[CurPanel].SendMessage( "CloseUI" );
			Panel_List[CurPanel].SetActive( false );
			CurPanel = -2;

			if( IsQuitUI ) {
				UseAfterTimeEndShow = AfterTimeEndShow;
			}

		}
		else if( CurPanel == 100 ) {    // 捕获
			ClearNoticeIcons();
			CurPanel = -2;
			UseAfterTimeEndShow = AfterTimeEndShow;
		}
		else {
			UseAfterTimeEndShow = AfterTimeEndShow;
		}
		// Every branch ends by hiding the whole menu.
		gameObject.SetActive( false );
	}

	public void ReturnOnClick( GameObject fromObject )
	{
		bool bHave = false;
		for( int i = 0; i < 7; i++ ) {
			bHave |= Panel_List[i].activeInHierarchy;
		}
		// If a sub-panel is open, return is treated as going back to the menu view. Otherwise the
		// menu closes and the sender gets "UIReturnBack".
		if( bHave ) {
			for( int i = 0; i < 7; i++ ) {
				Panel_List[i].SetActive( false );
			}
			OpenUI();
		}
		else {
			ClearNoticeIcons();
			CurPanel = -2;
			CloseUI( false );
			fromObject.SendMessage( "UIReturnBack" );
		}

	}

	// 解决捕获页面残余，直接跳动
	public void QuitUI()
	{
		// The menu is closed only when the index panel's newly opened function is something other
		// than Camp.
		if( UIIndexPanelLogic.Ins.newOpenFunc != ButtonFuncList_.Camp ) {
			CloseUI( true );
		}
	}

}
