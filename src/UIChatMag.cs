/*
 * Drives a collapsible chat panel with a World and a Union channel, an optional trumpet mode and a
 * shared send cooldown. Start wires the buttons to methods by name and caches normal and gray
 * atlas pairs, which later code swaps to make buttons look disabled. InitChatMag opens or closes
 * the panel. ChangeType, ChoseXiaolaba, SendMesg and Update each rebuild the same send-button
 * state from Use_Xiaolaba, World_XiaolabaCanSend, _ChatType and the daily free-speak count. Every
 * frame, Update counts the cooldown down; after about a second of polling it drains speakSys's
 * message queue into ChatControl and redraws the fixed pool of 20 message rows while the panel is
 * open.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChatMag : MonoBehaviour {
    /// <summary>
    /// Singleton handle; Start sets it only if it is still null, and OnDestroy clears it whichever
    /// instance is being destroyed.
    /// </summary>
    public static UIChatMag Ins = null;

    /// <summary>
    /// Active channel; SetMessageItems, SendMesg, ChoseXiaolaba and Update branch on it, so change
    /// it only together with a ChangeType call.
    /// </summary>
    private ChatType _ChatType;

    public GameObject MsgPrefab;
    public GameObject MsgGrid;
	public GameObject DraggablePanel;
	public GameObject MsgHeadPrefab;

    /// <summary>
    /// Polling interval in seconds for the incoming-message queue; Update compares NowTime against
    /// it.
    /// </summary>
    private float MidGetMagTime = 1f;
    /// <summary>
    /// Seconds accumulated since the last drain; Update resets it only after a drain actually
    /// happens.
    /// </summary>
    private float NowTime = 0f;

    public GameObject WorldTip;
    public GameObject UnionTip;	

    public GameObject IMG_Collapse;
    public GameObject IMG_Expand;
    public GameObject Check;
    public GameObject IMG_Check;

    public GameObject BT_Trumpet;
    public UILabel XiaolabaNum;

    public GameObject SendMessageButton;

    public UIInput editInputText;
    public UILabel editInput;

    public GameObject BT_ChatRoom;

    public UITweener Tween;
    /// <summary>
    /// True while trumpet mode is selected; InitChatMag resets it to false on each opening, and
    /// UpdateLabaNum clears it when the trumpet count is zero.
    /// </summary>
    private bool Use_Xiaolaba = false;
    /// <summary>
    /// Open or closed state; InitChatMag sets it at once when opening, but a close sets it only in
    /// ClosePanelCallback, after the tween ends, or in QuitUI.
    /// </summary>
    private bool IsOpen = false;

    /// <summary>
    /// Normal atlas of the send button's BG sprite; GrayAltas below is the gray copy that marks the
    /// button as unavailable.
    /// </summary>
    private UIAtlas CommonAtlas;
    private UIAtlas GrayAltas;

    private UIAtlas CommonLabaAtlas;
    private UIAtlas GrayLabaAtlas;

	public GameObject WorldSendDiamond;	//世界发送钻石
	public GameObject Union_Seconds;	//工会小喇叭秒
	public UILabel CD_Num;	//发送倒计时，灰色

	public UILabel World_XiaolabaSendText;	//世界发发送还是免费发送
	public float SendMidTimeLimit = 10f;//全局CD10秒发言限制
	/// <summary>
	/// Remaining cooldown in seconds; SendMesg loads it from dailyLog.Ins.ChatTime and Update
	/// subtracts Time.deltaTime while World_XiaolabaCanSend is false.
	/// </summary>
	private float SendMidTime = 10f;

    /// <summary>
    /// Cooldown flag shared by World sends and trumpet sends; false blocks both, and Update sets it
    /// back to true once SendMidTime drops below zero.
    /// </summary>
    private bool World_XiaolabaCanSend = true;

	public GameObject NoticeFather;
	/// <summary>
	/// Unread-message badge, instantiated in Start; it is shown only when messages arrive while the
	/// panel is closed, and hidden on every open or close.
	/// </summary>
	private GameObject NoticeChat;

	private UIAtlas UnionCommonAtlas;
	private UIAtlas UnionGrayAtlas;

    /// <summary>
    /// Size of the row pool; only this many of the newest messages can be shown at once.
    /// </summary>
    private int																MessageNumLimit = 20;

    /// <summary>
    /// Pooled row objects, created once by CreateMegItems and refilled by SetMessageItems instead
    /// of being destroyed and recreated.
    /// </summary>
    private List<GameObject>													MessageItems = new List<GameObject>();

	/// <summary>
	/// Runs once: wires click handlers, caches the atlases, puts the panel into its closed look and
	/// creates the badge. It must run before InitChatMag, because the atlases and NoticeChat are
	/// assigned here.
	/// </summary>
	void Start()
	{
        if (Ins == null)
        {
            Ins = this;
        }

        // UIButtonMessage calls its target method by the string in functionName, so renaming
        // ChoseXiaolaba, SendMesg, InitChatMag, WorldType or UnionType silently breaks these
        // buttons.
        BT_Trumpet.AddComponent<UIButtonMessage>().target = gameObject;
        BT_Trumpet.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        BT_Trumpet.GetComponent<UIButtonMessage>().functionName = "ChoseXiaolaba";

        SendMessageButton.AddComponent<UIButtonMessage>().target = gameObject;
        SendMessageButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        SendMessageButton.GetComponent<UIButtonMessage>().functionName = "SendMesg";

        BT_ChatRoom.AddComponent<UIButtonMessage>().target = gameObject;
        BT_ChatRoom.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        BT_ChatRoom.GetComponent<UIButtonMessage>().functionName = "InitChatMag";

		WorldTip.AddComponent<UIButtonMessage>().target = gameObject;
		WorldTip.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		WorldTip.GetComponent<UIButtonMessage>().functionName = "WorldType";

		UnionTip.AddComponent<UIButtonMessage>().target = gameObject;
		UnionTip.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		UnionTip.GetComponent<UIButtonMessage>().functionName = "UnionType";

		// Each pair keeps the BG sprite's original atlas plus a gray copy from
		// lgAtlasMag.transGrayAtlas; code later swaps atlases instead of changing the sprite.
		CommonAtlas = SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas;
		GrayAltas = lgAtlasMag.transGrayAtlas(SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas);

        CommonLabaAtlas = BT_Trumpet.transform.FindChild("BG").GetComponent<UISprite>().atlas;
        GrayLabaAtlas = lgAtlasMag.transGrayAtlas(BT_Trumpet.transform.FindChild("BG").GetComponent<UISprite>().atlas);

		UnionCommonAtlas = UnionTip.transform.FindChild("BG").GetComponent<UISprite>().atlas;
		UnionGrayAtlas = lgAtlasMag.transGrayAtlas(UnionTip.transform.FindChild("BG").GetComponent<UISprite>().atlas);

		// Closed look: the panel's own collider is off and the expand icon is shown; InitChatMag
		// and the close paths flip these same objects.
		IsOpen = false;
        gameObject.transform.GetComponent<BoxCollider>().enabled = false;
        IMG_Collapse.SetActive(false);
        IMG_Expand.SetActive(true);

		// The badge comes from UIIndexPanelLogic's prefab, so UIIndexPanelLogic.Ins must exist
		// before this Start runs.
		NoticeChat = GameObject.Instantiate(UIIndexPanelLogic.Ins.NoticeNumberPreb) as GameObject;
		NoticeChat.GetComponent<NoticeNumber>().SetNoticePos(NoticeFather, 15);
		NoticeChat.SetActive(false);
	}

    /// <summary>
    /// Clears the singleton so later callers of UIChatMag.Ins see null after this object is gone.
    /// </summary>
    void OnDestroy()
    {
        Ins = null;
    }

    /// <summary>
    /// On re-login the panel goes through the animated close path, so IsOpen turns false only when
    /// the tween finishes.
    /// </summary>
    public void re_login_game()
    {
        ClosePanel();
    }

    /// <summary>
    /// Toggle: when closed it opens and rebuilds the whole view; when open it starts the animated
    /// close.
    /// </summary>
    public void InitChatMag()
    {
        if(!IsOpen)
        {
			// Requests speak access from speakSys each time the panel opens.
			speakSys.Ins.ask_speak_gate();
            IsOpen = true;

			if(NoticeChat)
			{
				NoticeChat.gameObject.SetActive(false);
			}

            gameObject.SetActive(true);

			gameObject.transform.GetComponent<BoxCollider>().enabled = true;
			// While the panel is open, the MOMO button's collider is disabled; ClosePanelCallback
			// and QuitUI re-enable it.
			UIMOMOMag.Ins.MomoButton.GetComponent<BoxCollider>().enabled = false;

			// Resets the scroll view: the panel goes back to y = -80 and the clip offset goes back
			// to (0,0), keeping the clip width and height (z, w).
			DraggablePanel.transform.localPosition = new Vector3(DraggablePanel.transform.localPosition.x, -80f, DraggablePanel.transform.localPosition.z);
			DraggablePanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, DraggablePanel.GetComponent<UIPanel>().clipRange.z,DraggablePanel.GetComponent<UIPanel>().clipRange.w );

            IMG_Collapse.SetActive(true);
            IMG_Expand.SetActive(false);

            // Clears the callback a previous ClosePanel may have set, so the end of this opening
            // tween does not run ClosePanelCallback and mark the panel closed again.
            Tween.onFinished = null;

            Tween.Play(true);
            Tween.Reset();

            // Each opening starts in World mode without trumpet, so the checkmark is hidden to
            // match.
            Use_Xiaolaba = false;
            IMG_Check.SetActive(false);

			_ChatType = ChatType.World;

			// The row pool must exist before ChangeType, which calls SetMessageItems; with an
			// empty pool the fill loop would simply do nothing.
			CreateMegItems();
            ChangeType(_ChatType);
			SetMessageItems();

			// Union tab is enabled only when union data exists and is_join is true; otherwise it
			// gets the gray atlas, no collider and a gray label.
			if(unionSys.Ins != null &&
               unionSys.Ins.theUinion != null &&
               unionSys.Ins.theUinion.is_join)
			{
				UnionTip.transform.FindChild("BG").GetComponent<UISprite>().atlas = UnionCommonAtlas;
				UnionTip.transform.GetComponent<BoxCollider>().enabled = true;
				
				UnionTip.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UnionName;
			}
			else if(unionSys.Ins != null &&
                    unionSys.Ins.theUinion != null && 
                    unionSys.Ins.theUinion.is_join == false)
			{
				// Union data is present but the player has not joined, so the tab is disabled.
				UnionTip.transform.FindChild("BG").GetComponent<UISprite>().atlas = UnionGrayAtlas;
				UnionTip.transform.GetComponent<BoxCollider>().enabled = false;
				
				UnionTip.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.UnionName;
			}
			else if(unionSys.Ins == null ||
                    unionSys.Ins.theUinion == null)
			{
				// Union system or union data is missing, so the tab is disabled the same way as
				// when not joined.
				UnionTip.transform.FindChild("BG").GetComponent<UISprite>().atlas = UnionGrayAtlas;
				UnionTip.transform.GetComponent<BoxCollider>().enabled = false;
				
				UnionTip.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UI_GrayColor + UIStringMag.inst.UnionName;
			}

            // Refreshes the trumpet count and icon; a count of zero also forces Use_Xiaolaba back
            // to false.
            UpdateLabaNum();
        }
        else
        {
            ClosePanel();
        }
    }

    /// <summary>
    /// Does nothing once the pool is filled, so repeated openings reuse the same 20 rows.
    /// </summary>
    private void CreateMegItems()			//聊天记录预实例化 20条记录
    {
        if (MessageItems.Count == 0)
        {
            for (int i = 0; i < MessageNumLimit; i++)
            {
                // Each row is parented under MsgGrid with unit scale, so its layout comes from
                // MsgGrid's transform.
                GameObject SetTxt = GameObject.Instantiate(MsgPrefab) as GameObject;
                SetTxt.transform.parent = MsgGrid.transform;
                SetTxt.transform.localPosition = Vector3.zero;
                SetTxt.transform.localScale = Vector3.one;
				
				// A head-picture object is placed under the row's HeroHeadPic child and renamed
				// HeadPic; SetMessageItems finds it by exactly that path.
				GameObject HeroHeadPic = GameObject.Instantiate(MsgHeadPrefab) as GameObject;
				HeroHeadPic.transform.parent = SetTxt.transform.FindChild("HeroHeadPic");
				HeroHeadPic.name = "HeadPic";
				HeroHeadPic.transform.localPosition = Vector3.zero;
				HeroHeadPic.transform.localScale = Vector3.one;
				
				// Initial stacking 100 units apart, e.g. row 3 starts at y = -300; SetMessageItems
				// later moves rows based on line counts.
				SetTxt.transform.localPosition = new Vector3(0f, -100f * i, 0f);

                MessageItems.Add(SetTxt);
            }
        }
    }
	
	/// <summary>
	/// Toggles trumpet mode, but only when the player owns at least one trumpet; the send button is
	/// then re-enabled or grayed to match the cooldown and the current channel.
	/// </summary>
	void ChoseXiaolaba()			//选择喇叭
    {
        // With no trumpets, the else branch shows a prompt whose answer goes to PopShop.
        if (itemPackMgr.Ins.get_xlb_count() != 0)
        {
            if (!Use_Xiaolaba)
            {
                editInputText.label.text = UIStringMag.inst.ChatLimitXiaolaba;
                editInputText.defaultText = UIStringMag.inst.ChatLimitXiaolaba;
                editInputText.selected = false;
                editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);
				
                Use_Xiaolaba = true;
                IMG_Check.SetActive(true);

                // Trumpet sends share the World cooldown, so during a cooldown the button stays
                // gray and shows the countdown label.
                if (World_XiaolabaCanSend)
                {
                    World_XiaolabaSendText.gameObject.SetActive(true);
                    World_XiaolabaSendText.text = UIStringMag.inst.ChatSend;
					CD_Num.gameObject.SetActive(false);
					WorldSendDiamond.SetActive(false);
					Union_Seconds.SetActive(false);
					SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
					SendMessageButton.GetComponent<BoxCollider>().enabled = true;
                }
                else				
                {
                    World_XiaolabaSendText.gameObject.SetActive(false);
					CD_Num.gameObject.SetActive(true);
					WorldSendDiamond.SetActive(false);
					Union_Seconds.SetActive(false);
					SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GrayAltas;
					SendMessageButton.GetComponent<BoxCollider>().enabled = false;
                }

            }
            else
            {
                editInputText.label.text = UIStringMag.inst.ChatLimit;
                editInputText.defaultText = UIStringMag.inst.ChatLimit;
                editInputText.selected = false;
                editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);


                Use_Xiaolaba = false;
                IMG_Check.SetActive(false);

                // Turning trumpet mode off restores the normal state for the current channel.
                if (_ChatType == ChatType.World)
                {
                    if (World_XiaolabaCanSend)
                    {
						CD_Num.gameObject.SetActive(false);
						Union_Seconds.SetActive(false);

						// With no free speaks left, the diamond-cost marker is shown instead of
						// the free count; e.g. 3 free speaks show the ChatFree text followed by
						// (3).
						if (dailyLog.Ins.today_speak_times <= 0)
						{
							WorldSendDiamond.SetActive(true);
							World_XiaolabaSendText.gameObject.SetActive(false);
						}
						else
						{
							WorldSendDiamond.SetActive(false);
							World_XiaolabaSendText.gameObject.SetActive(true);
							World_XiaolabaSendText.text = UIStringMag.inst.ChatFree + "（" + dailyLog.Ins.today_speak_times.ToString() + "）";
						}
						SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
						SendMessageButton.GetComponent<BoxCollider>().enabled = true;
                    }
                    else						
                    {
                        CD_Num.gameObject.SetActive(true);
                        World_XiaolabaSendText.gameObject.SetActive(false);
						WorldSendDiamond.SetActive(false);
						Union_Seconds.SetActive(false);
						
						SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GrayAltas;
						SendMessageButton.GetComponent<BoxCollider>().enabled = false;
                    }
                }
                else
                {
					// Union channel without trumpet: the button is enabled whatever the cooldown,
					// since union sends are not gated by World_XiaolabaCanSend.
					CD_Num.gameObject.SetActive(false);
					World_XiaolabaSendText.gameObject.SetActive(false);
					WorldSendDiamond.SetActive(false);
					Union_Seconds.SetActive(true);
					
					SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
					SendMessageButton.GetComponent<BoxCollider>().enabled = true;
                }

            }

        }
        else				
        {
            // The prompt's confirm result is passed to PopShop.
            NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.str_Laba, PopShop);
			return;
        }
    }

    /// <summary>
    /// Only a confirmed prompt switches the index panel state; a cancel does nothing.
    /// </summary>
    void PopShop(bool IsConfrim)
    {
        if(IsConfrim)
        {
			UIIndexPanelLogic.Ins.SetCurState(16);
        }
    }

    /// <summary>
    /// Redraws tabs, input placeholder, send button and message rows for the given channel, using
    /// the current Use_Xiaolaba and cooldown state; it does not set _ChatType itself.
    /// </summary>
    void ChangeType(ChatType type)			//频道设置
    {
		if (type == ChatType.World)
		{
			editInputText.label.text = UIStringMag.inst.ChatLimit;
			editInputText.defaultText = UIStringMag.inst.ChatLimit;
			editInputText.selected = false;
			editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);
			
			WorldTip.transform.FindChild("Panel").FindChild("BG_Active").gameObject.SetActive(true);
			UnionTip.transform.FindChild("Panel").FindChild("BG_Active").gameObject.SetActive(false);

			// This reads unionSys.Ins.theUinion with the same null checks InitChatMag makes.
			if(unionSys.Ins != null &&
			   unionSys.Ins.theUinion != null &&
			   unionSys.Ins.theUinion.is_join)
			{
				// Active tab label gets the [f2f2f2] colour tag; the union label stays plain if
				// joined and gets the [9c9c9c] tag if not.
				WorldTip.transform.FindChild("Label").GetComponent<UILabel>().text = "[f2f2f2]" + UIStringMag.inst.World;
				UnionTip.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.UnionName;		
			}
			else
			{
				WorldTip.transform.FindChild("Label").GetComponent<UILabel>().text = "[f2f2f2]" + UIStringMag.inst.World;
				UnionTip.transform.FindChild("Label").GetComponent<UILabel>().text = "[9c9c9c]" + UIStringMag.inst.UnionName;	
			}

			// Scroll view is reset on each channel switch, the same way as on opening.
			DraggablePanel.transform.localPosition = new Vector3(DraggablePanel.transform.localPosition.x, -80f, DraggablePanel.transform.localPosition.z);
			DraggablePanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, DraggablePanel.GetComponent<UIPanel>().clipRange.z, DraggablePanel.GetComponent<UIPanel>().clipRange.w);
			
			// During a cooldown the World channel button is grayed and disabled, with or without
			// trumpet mode.
			if(!World_XiaolabaCanSend)
			{
				Union_Seconds.gameObject.SetActive(false);
				CD_Num.gameObject.SetActive(true);
				World_XiaolabaSendText.gameObject.SetActive(false);
				WorldSendDiamond.SetActive(false);

				SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GrayAltas;
				SendMessageButton.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				Union_Seconds.gameObject.SetActive(false);
				CD_Num.gameObject.SetActive(false);

				// The trumpet branch only sets the label text here and leaves which status objects
				// are visible unchanged.
				if(Use_Xiaolaba)
				{
					editInputText.label.text = UIStringMag.inst.ChatLimitXiaolaba;
					editInputText.defaultText = UIStringMag.inst.ChatLimitXiaolaba;
					editInputText.selected = false;
					editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);

					World_XiaolabaSendText.text = UIStringMag.inst.ChatSend;
					SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
					SendMessageButton.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					editInputText.label.text = UIStringMag.inst.ChatLimit;
					editInputText.defaultText = UIStringMag.inst.ChatLimit;
					editInputText.selected = false;
					editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);

					// Free-speak count decides between the diamond marker and the ChatFree (n)
					// text, the same rule as in ChoseXiaolaba and Update.
					if (dailyLog.Ins.today_speak_times <= 0)
					{
						World_XiaolabaSendText.gameObject.SetActive(false);
						WorldSendDiamond.SetActive(true);
					}
					else
					{
						WorldSendDiamond.SetActive(false);
						World_XiaolabaSendText.gameObject.SetActive(true);
						World_XiaolabaSendText.text = UIStringMag.inst.ChatFree + "（" + dailyLog.Ins.today_speak_times.ToString() + "）";
					}
					
					SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
					SendMessageButton.GetComponent<BoxCollider>().enabled = true;
				}
			}

			SetMessageItems();
		}
		else if(type == ChatType.Union)
		{
			editInputText.label.text = UIStringMag.inst.ChatLimit;
			editInputText.defaultText = UIStringMag.inst.ChatLimit;
			editInputText.selected = false;
			editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);

			WorldTip.transform.FindChild("Panel").FindChild("BG_Active").gameObject.SetActive(false);
			UnionTip.transform.FindChild("Panel").FindChild("BG_Active").gameObject.SetActive(true);
			
			// Union is the active tab here, so only the union label gets the [f2f2f2] tag.
			WorldTip.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringMag.inst.World;
			UnionTip.transform.FindChild("Label").GetComponent<UILabel>().text = "[f2f2f2]" + UIStringMag.inst.UnionName;

			DraggablePanel.transform.localPosition = new Vector3(DraggablePanel.transform.localPosition.x, -80f, DraggablePanel.transform.localPosition.z);
			DraggablePanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, DraggablePanel.GetComponent<UIPanel>().clipRange.z, DraggablePanel.GetComponent<UIPanel>().clipRange.w);
			
			// Trumpet mode in the Union channel still obeys the shared cooldown.
			if(Use_Xiaolaba)
			{
				editInputText.label.text = UIStringMag.inst.ChatLimitXiaolaba;
				editInputText.defaultText = UIStringMag.inst.ChatLimitXiaolaba;
				editInputText.selected = false;
				editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);

				if(World_XiaolabaCanSend)
				{
					CD_Num.gameObject.SetActive(false);
					World_XiaolabaSendText.gameObject.SetActive(true);
					World_XiaolabaSendText.text = UIStringMag.inst.ChatSend;

					Union_Seconds.gameObject.SetActive(false);
					WorldSendDiamond.SetActive(false);

					SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
					SendMessageButton.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					CD_Num.gameObject.SetActive(true);
					World_XiaolabaSendText.gameObject.SetActive(false);

					Union_Seconds.gameObject.SetActive(false);
					WorldSendDiamond.SetActive(false);

					SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GrayAltas;
					SendMessageButton.GetComponent<BoxCollider>().enabled = false;
				}
			}
			else
			{
				editInputText.label.text = UIStringMag.inst.ChatLimit;
				editInputText.defaultText = UIStringMag.inst.ChatLimit;
				editInputText.selected = false;
				editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);

				// Plain union chat shows Union_Seconds and keeps the button enabled regardless of
				// the cooldown.
				World_XiaolabaSendText.gameObject.SetActive(false);
				Union_Seconds.gameObject.SetActive(true);
				CD_Num.gameObject.SetActive(false);
				WorldSendDiamond.SetActive(false);

				SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
				SendMessageButton.GetComponent<BoxCollider>().enabled = true;
			}

			SetMessageItems();
		}
    }

    /// <summary>
    /// Click handler bound by name in Start; it stores the channel before redrawing.
    /// </summary>
    void WorldType()		//世界
    {
    	_ChatType = ChatType.World;
    	ChangeType(_ChatType);
    }

    /// <summary>
    /// Click handler bound by name in Start; Start only enables the Union tab's collider when the
    /// player has joined a union.
    /// </summary>
    void UnionType()		//公会
    {
    	_ChatType = ChatType.Union;
    	ChangeType(_ChatType);
    }

    /// <summary>
    /// Three independent blocks run in sequence rather than as one chain: trumpet send, World send
    /// (or the chat-locked notice), then Union send.
    /// </summary>
    void SendMesg()			//发送按钮，对频道和喇叭做处理
    {
        if (Use_Xiaolaba)
        {
            if (World_XiaolabaCanSend)
            {
				// The placeholder text counts as empty, because ChangeType and ChoseXiaolaba write
				// it into the label itself.
				if (editInput.text == string.Empty ||
				    editInput.text == UIStringMag.inst.ChatLimitXiaolaba)
				{
					NoticeMsg.Ins.CallNoticeMsg1Prefab("DT171", 0);
				}
				else
				{
					// The text is passed through randomName.CheckBanName2Hao and the returned
					// string is what gets sent and shown.
					editInput.text = randomName.CheckBanName2Hao(editInput.text);

					// The trumpet count is checked again at send time, since it may have dropped
					// to zero after the mode was selected.
					if(itemPackMgr.Ins.get_xlb_count() > 0)
					{
						// Only a result of 0 starts the cooldown and resets the input; any other
						// result leaves the panel as it was.
						int ResRet = ShopSys.Ins.ask_player_speak(1, editInput.text);
						if(ResRet == 0)
						{
							editInputText.label.text = UIStringMag.inst.ChatLimitXiaolaba;
							editInputText.defaultText = UIStringMag.inst.ChatLimitXiaolaba;
							editInputText.selected = false;
							editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);
							
							SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GrayAltas;
							SendMessageButton.GetComponent<BoxCollider>().enabled = false;
							
							// Cooldown length comes from dailyLog.Ins.ChatTime, not from
							// SendMidTimeLimit.
							SendMidTime = dailyLog.Ins.ChatTime;
							
							CD_Num.gameObject.SetActive(true);
							World_XiaolabaSendText.gameObject.SetActive(false);
							Union_Seconds.gameObject.SetActive(false);
							WorldSendDiamond.SetActive(false);
							World_XiaolabaCanSend = false;
						}
					}
					else
					{
						NoticeMsg.Ins.CallNoticeMsg1Prefab("DT172", 0);
					}
				}
            }

		}
        // World send needs the World channel, no trumpet mode and a theMe.status other than 0;
        // trumpet mode skips this whole block.
        if (_ChatType == ChatType.World && !Use_Xiaolaba && dotaClient.Ins.theMe.status != 0)			//发送
        {
			if (editInput.text == string.Empty ||
			    editInput.text == UIStringMag.inst.ChatLimit)
			{
				NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.SendEmptyContent, 0);
				return;
			}
			else
			{
				// Blocked only when both hold, e.g. 0 free speaks and 4 diamonds; with 5 diamonds
				// or at least one free speak the send goes ahead.
				if(dailyLog.Ins.today_speak_times <= 0 && dotaClient.Ins.theMe.diamond < 5)
				{
					NoticeMsg.Ins.CallNoticeMsg1Prefab ("DT21", 0);
					return;
				}
				else
				{
					editInput.text = randomName.CheckBanName2Hao(editInput.text);						
					// ask_speak_public returns a status; -1 and -2 show the chat-server notice
					// here, and any other value is treated as sent.
					int ResRet = speakSys.Ins.ask_speak_public(pd_type.pd_world, editInput.text);

					if(ResRet == -1 || ResRet == -2)
					{
						NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.LinkChatServer, 0);
						return;
					}
					else
					{
						// A successful World send decrements dotaClient's SendTimeLimit.
						dotaClient.Ins.SendTimeLimit--;

						World_XiaolabaSendText.gameObject.SetActive(false);
						Union_Seconds.gameObject.SetActive(false);
						WorldSendDiamond.SetActive(false);
						CD_Num.gameObject.SetActive(true);

						editInputText.label.text = UIStringMag.inst.ChatLimit;
						editInputText.defaultText = UIStringMag.inst.ChatLimit;
						editInputText.selected = false;
						editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);

						SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = GrayAltas;
						SendMessageButton.GetComponent<BoxCollider>().enabled = false;

						// Starts the shared cooldown, which Update counts down and ends.
						SendMidTime = dailyLog.Ins.ChatTime;
						World_XiaolabaCanSend = false;
					}
					
				}
			}
        }
        else if(dotaClient.Ins.theMe.status == 0)//chatLimit
        {
			// Reached whenever the World send condition fails and status is 0, in either channel
			// and in trumpet mode too.
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.ChatLocked, 0);
        }
        // Union sends run only without trumpet mode and never start the cooldown.
        if (_ChatType == ChatType.Union)			//公会发送
        {
        	if(!Use_Xiaolaba)
        	{
					if (editInput.text == string.Empty ||
					    editInput.text == UIStringMag.inst.ChatLimit)
					{
						NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.SendEmptyContent, 0);
						return;
					}
					else
					{
						editInput.text = randomName.CheckBanName2Hao(editInput.text);					
						// For union sends, -1 shows the chat-server notice and -3 shows the
						// union-chat notice; any other value resets the input.
						int ResRet = speakSys.Ins.ask_speak_public(pd_type.pd_gonghui, editInput.text);						
						if(ResRet == -1)
						{
							NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.LinkChatServer, 0);
							return;
						}
						else if(ResRet == -3)
						{
							NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.LinkUnionChat, 0);
							return;
						}
						else
						{

							editInputText.label.text = UIStringMag.inst.ChatLimit;
							editInputText.defaultText = UIStringMag.inst.ChatLimit;
							editInputText.selected = false;
							editInputText.label.color = new Color(0.99f, 0.90f, 0.70f, 0.45f);

							Union_Seconds.gameObject.SetActive(true);
							World_XiaolabaSendText.gameObject.SetActive(false);
							WorldSendDiamond.SetActive(false);
						}						
					}
			}
		}
    }

    /// <summary>
    /// Public so other code can refresh the trumpet display; the icon uses the gray atlas and gray
    /// count text when the count is 0.
    /// </summary>
    public void UpdateLabaNum()
    {
        if (itemPackMgr.Ins.get_xlb_count() == 0)
        {
            BT_Trumpet.transform.FindChild("BG").GetComponent<UISprite>().atlas = GrayLabaAtlas;
            XiaolabaNum.text = "[9c9c9c]" + itemPackMgr.Ins.get_xlb_count().ToString();
            Check.SetActive(false);
            // Leaving trumpet mode here updates neither IMG_Check nor the send button.
            Use_Xiaolaba = false;
            
        }
        else
        {
            BT_Trumpet.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonLabaAtlas;
            XiaolabaNum.text = itemPackMgr.Ins.get_xlb_count().ToString();
            Check.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the pooled rows from the active channel's ChatControl list, putting the list's last
    /// entry in row 0, then hides the rows that have no message.
    /// </summary>
    private void SetMessageItems()			//设置显示信息
    {
    	if(_ChatType == ChatType.World)
    	{
        	// i walks the list backwards while k walks the pool forwards; the loop stops at
        	// whichever runs out first, so at most 20 messages show.
        	for (int i = ChatControl.Ins.PublicMessageList.Count - 1, k = 0; i >= 0 && k < MessageItems.Count; i--, k++)
        	{
				MessageItems[k].SetActive(true);
				
				MessageItems[k].GetComponent<lgChatListItem>().SetName(ChatControl.Ins.PublicMessageList[i].Msg.speak_host);
				MessageItems[k].GetComponent<lgChatListItem>().SetContent(ChatControl.Ins.PublicMessageList[i].Msg.msg);
				MessageItems[k].GetComponent<lgChatListItem>().SetTime(ChatControl.Ins.PublicMessageList[i].SendTime);
				
				// Job codes 1, 3 and 2 pick the job text used as the head sprite name; any other
				// code leaves it empty.
				string HeroJob = string.Empty;
				if(ChatControl.Ins.PublicMessageList[i].Msg.host_job == 1)
				{
					HeroJob = UIStringMag.inst.Fighter;
				}
				else if(ChatControl.Ins.PublicMessageList[i].Msg.host_job == 3)
				{
					HeroJob = UIStringMag.inst.Shoter;
				}
				else if(ChatControl.Ins.PublicMessageList[i].Msg.host_job == 2)
				{
					HeroJob = UIStringMag.inst.Wizar;
				}
				
				// Every head gets the same normal-quality frame and zero stars; only the job
				// sprite and level text change per message.
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().HeroQualityFG.spriteName = "UI_Icon_ItemsFrame_NQ";
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().HeroQualityBG.spriteName = "UI_Icon_HeropicFrame_BG_NQ";
				
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Headpic");
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().HeroBg.spriteName = HeroJob;
				
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().Hero_Lv.text = "Lv." + ChatControl.Ins.PublicMessageList[i].Msg.host_lvl;
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().SetStars(0);
				
				if (k > 0)
				{
					if (MessageItems[k - 1].GetComponent<lgChatListItem>().LineNum == 1)
					{
						MessageItems[k].transform.localPosition = new Vector3(MessageItems[k].transform.localPosition.x,
                                                                                MessageItems[k - 1].transform.localPosition.y - 100f,
                                                                                MessageItems[k].transform.localPosition.z);
					}
					else if (MessageItems[k - 1].GetComponent<lgChatListItem>().LineNum == 2)
					{
						MessageItems[k].transform.localPosition = new Vector3(MessageItems[k].transform.localPosition.x,
                                                                                MessageItems[k - 1].transform.localPosition.y - 128f,
                                                                                MessageItems[k].transform.localPosition.z);
					}
					else if (MessageItems[k - 1].GetComponent<lgChatListItem>().LineNum == 3)
					{
						MessageItems[k].transform.localPosition = new Vector3(MessageItems[k].transform.localPosition.x,
                                                                                MessageItems[k - 1].transform.localPosition.y - 156f,
                                                                                MessageItems[k].transform.localPosition.z);
					}
				}
			}
			
			// Hides the rows beyond the message count; with 20 or more messages nothing is hidden.
			for (int i = ChatControl.Ins.PublicMessageList.Count; i < MessageItems.Count; i++)
			{
                MessageItems[i].SetActive(false);
			}
		}
		else if(_ChatType == ChatType.Union)
		{
        	// Same fill and layout as the World branch, reading the union list instead.
        	for (int i = ChatControl.Ins.UnionMessageList.Count - 1, k = 0; i >= 0 && k < MessageItems.Count; i--, k++)
        	{
				MessageItems[k].SetActive(true);
				
				MessageItems[k].GetComponent<lgChatListItem>().SetName(ChatControl.Ins.UnionMessageList[i].Msg.speak_host);
				MessageItems[k].GetComponent<lgChatListItem>().SetContent(ChatControl.Ins.UnionMessageList[i].Msg.msg);
				MessageItems[k].GetComponent<lgChatListItem>().SetTime(ChatControl.Ins.UnionMessageList[i].SendTime);
				
				string HeroJob = string.Empty;
				if(ChatControl.Ins.UnionMessageList[i].Msg.host_job == 1)
				{
					HeroJob = UIStringMag.inst.Fighter;
				}
				else if(ChatControl.Ins.UnionMessageList[i].Msg.host_job == 3)
				{
					HeroJob = UIStringMag.inst.Shoter;
				}
				else if(ChatControl.Ins.UnionMessageList[i].Msg.host_job == 2)
				{
					HeroJob = UIStringMag.inst.Wizar;
				}
				
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().HeroQualityFG.spriteName = "UI_Icon_ItemsFrame_NQ";
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().HeroQualityBG.spriteName = "UI_Icon_HeropicFrame_BG_NQ";
				
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Headpic");
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().HeroBg.spriteName = HeroJob;
				
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().Hero_Lv.text = "Lv." + ChatControl.Ins.UnionMessageList[i].Msg.host_lvl;
				MessageItems[k].transform.FindChild("HeroHeadPic").FindChild("HeadPic").GetComponent<lgHeroCardMag>().SetStars(0);
				
				if (k > 0)
				{
					if (MessageItems[k - 1].GetComponent<lgChatListItem>().LineNum == 1)
					{
						MessageItems[k].transform.localPosition = new Vector3(MessageItems[k].transform.localPosition.x,
						                                                      MessageItems[k - 1].transform.localPosition.y - 100f,
						                                                      MessageItems[k].transform.localPosition.z);
					}
					else if (MessageItems[k - 1].GetComponent<lgChatListItem>().LineNum == 2)
					{
						MessageItems[k].transform.localPosition = new Vector3(MessageItems[k].transform.localPosition.x,
						                                                      MessageItems[k - 1].transform.localPosition.y - 128f,
						                                                      MessageItems[k].transform.localPosition.z);
					}
					else if (MessageItems[k - 1].GetComponent<lgChatListItem>().LineNum == 3)
					{
						MessageItems[k].transform.localPosition = new Vector3(MessageItems[k].transform.localPosition.x,
						                                                      MessageItems[k - 1].transform.localPosition.y - 156f,
						                                                      MessageItems[k].transform.localPosition.z);
					}
				}
			}

			// Hides the unused rows for the union list, the same way as for the World list.
			for (int i = ChatControl.Ins.UnionMessageList.Count; i < MessageItems.Count; i++)
			{
				MessageItems[i].SetActive(false);
			}
		}
    }

    /// <summary>
    /// Animated close; the closed state is applied only when the tween fires its finish callback.
    /// </summary>
    void ClosePanel()
    {
        // Setting onFinished here is why InitChatMag clears it before opening.
        Tween.onFinished = new UITweener.OnFinished(ClosePanelCallback);
        Tween.Play(false);
        Tween.Reset();       
    }

    /// <summary>
    /// Runs at the end of the closing tween and restores the same closed look that Start sets.
    /// </summary>
    void ClosePanelCallback(UITweener tween)
    {
		IsOpen = false;

		if(NoticeChat)
		{
			NoticeChat.SetActive(false);
		}

        gameObject.transform.GetComponent<BoxCollider>().enabled = false;
		// Re-enables the MOMO button that InitChatMag disabled on opening.
		UIMOMOMag.Ins.MomoButton.GetComponent<BoxCollider>().enabled = true;
        IMG_Collapse.SetActive(false);
        IMG_Expand.SetActive(true);
    }

    /// <summary>
    /// Immediate close without animation, for leaving the UI; it applies the closed state right
    /// away.
    /// </summary>
    public void QuitUI()
    {
        IsOpen = false;

		if(NoticeChat)
		{
			NoticeChat.SetActive(false);
		}

        // The tweened object is placed at (-451, 0, 0) directly instead of being played back.
        Tween.transform.localPosition = new Vector3(-451f, 0f, 0f);;
        
        gameObject.transform.GetComponent<BoxCollider>().enabled = false;
		UIMOMOMag.Ins.MomoButton.GetComponent<BoxCollider>().enabled = true;
        IMG_Collapse.SetActive(false);
        IMG_Expand.SetActive(true);
    }

    string SpriteName(int _job)
    {
		return string.Empty;
    }

	/// <summary>
	/// Counts down the shared send cooldown each frame and restores the button when it ends, then
	/// polls speakSys for queued messages.
	/// </summary>
	void Update()				//世界发送CD处理
	{
		if(!World_XiaolabaCanSend)
		{
			// The label shows the truncated remaining seconds, e.g. 9.7 shows 9, and it shows 0
			// for the last second before the flag flips.
			CD_Num.text = "[9c9c9c]" + ((int)SendMidTime).ToString();
			SendMidTime -= Time.deltaTime;
			
			// The cooldown ends only once the time is below zero, and the button state is rebuilt
			// from trumpet mode and the channel.
			if (SendMidTime < 0f)
			{
				World_XiaolabaCanSend = true;
				
				if(Use_Xiaolaba)		//喇叭计时到了后
				{
					World_XiaolabaSendText.gameObject.SetActive(true);
					World_XiaolabaSendText.text = UIStringMag.inst.ChatSend;
					CD_Num.gameObject.SetActive(false);
					WorldSendDiamond.SetActive(false);
					Union_Seconds.SetActive(false);
					SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
					SendMessageButton.GetComponent<BoxCollider>().enabled = true;
				}
				else					//世界频道
				{
					// World channel after a cooldown uses the free-speak count to choose between
					// the diamond marker and the ChatFree text.
					if(_ChatType == ChatType.World)
					{
						if (dailyLog.Ins.today_speak_times <= 0)
						{
							WorldSendDiamond.SetActive(true);
							World_XiaolabaSendText.gameObject.SetActive(false);
						}
						else
						{
							WorldSendDiamond.SetActive(false);
							World_XiaolabaSendText.gameObject.SetActive(true);
							World_XiaolabaSendText.text = UIStringMag.inst.ChatFree + "（ " + dailyLog.Ins.today_speak_times.ToString() + " ）";
						}

						CD_Num.gameObject.SetActive(false);
						Union_Seconds.SetActive(false);
						
						SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
						SendMessageButton.GetComponent<BoxCollider>().enabled = true;
					}
					else 					//公会频道
                    {
						// Union channel after a cooldown shows Union_Seconds with the button
						// enabled.
						World_XiaolabaSendText.gameObject.SetActive(false);
						WorldSendDiamond.SetActive(false);
						CD_Num.gameObject.SetActive(false);
						Union_Seconds.SetActive(true);
						
						SendMessageButton.transform.FindChild("BG").GetComponent<UISprite>().atlas = CommonAtlas;
						SendMessageButton.GetComponent<BoxCollider>().enabled = true;
                    }
				}

			}
		}

		// Waits until at least MidGetMagTime has passed; after that it checks every frame until
		// have_speak is true, because NowTime resets only after a drain.
		if(NowTime < MidGetMagTime)
		{
			NowTime += UnityEngine.Time.deltaTime;
		}
		else
		{
			if( speakSys.Ins.have_speak )
			{
				// The queue is drained under speakSys.Ins.privateObjectLock.
				lock( speakSys.Ins.privateObjectLock )
				{
					// Any exception while draining or redrawing is caught and ignored, and
					// have_speak is still cleared below.
					try
					{
						// Each message goes to ChatControl before the rows are redrawn, so the
						// redraw sees the whole batch.
						while( speakSys.Ins.list_msg.Count > 0 )
						{
							ChatControl.Ins.GetMessage( speakSys.Ins.list_msg.Dequeue() );
							// Messages arriving while the panel is closed turn on the unread
							// badge; opening the panel hides it again.
							if(!IsOpen && NoticeChat)
							{
								NoticeChat.SetActive(true);
							}
						}

						// Rows are redrawn once per batch and only when the panel is open;
						// otherwise InitChatMag redraws them on the next opening.
						if(IsOpen)
						{
							SetMessageItems();
						}
					}
					catch
					{
					}
				}
				
				// Clearing the flag and the timer restarts the polling interval, so the next drain
				// happens no earlier than MidGetMagTime later.
				speakSys.Ins.have_speak = false;
				
				NowTime = 0f;
			}
		}
	}
}
