/*
 * Drives one row of the pending friend request list. A manager fills the labels and sprites
 * through the Set methods, stores the requester's world id and player data, and calls SetButton to
 * attach click relays to the accept and refuse buttons. A click comes back through CallFunc, which
 * hides both buttons, sends the answer with the stored world id, refreshes the request check and
 * starts the loading indicator. CallFriendInfo builds the role watch request from the stored
 * player data, so SetFriendInfo must run before it.
 */
using UnityEngine;

public class AddFriendListEvent : MonoBehaviour {
	/// <summary>
	/// 玩家资料窗口
	/// </summary>
	public GameObject FriendInfoPanel;
	/// <summary>
	/// 玩家名字
	/// </summary>
	public UILabel Name;
	/// <summary>
	/// 竞技点数
	/// </summary>
	public UILabel FightPower;
	/// <summary>
	/// 玩家等级
	/// </summary>
	public UILabel Level;
	/// <summary>
	/// 玩家头像
	/// </summary>
	public UISprite Icon;
	/// <summary>
	/// 玩家头像底图
	/// </summary>
	public UISprite IconBG;
	/// <summary>
	/// 玩家头像前端
	/// </summary>
	public UISprite IconFG;
	/// <summary>
	/// 接受按钮
	/// </summary>
	public GameObject Accept;
	/// <summary>
	/// 拒绝按钮
	/// </summary>
	public GameObject Refuse;
	/// <summary>
	/// 与服务器的玩家通行ID
	/// </summary>
	private int WorldUUID;
	/// <summary>
	/// 当前控制入口
	/// </summary>
	private UIFriendMag FriendMag;
	private GameObject FriendPanel;
	private worldPlayer FriendInfo;
	/// <summary>
	/// Last button id passed to CallFunc; stays -1 until a click arrives and is read back through
	/// GetCurrentClickId.
	/// </summary>
	private int nCurrentClickId = -1;
	/// <summary>
	/// Filled by InitLanguage in array order: element 0 gets the text for key
	/// "AddFriendListEvents1", element 1 the text for "AddFriendListEvents2", and so on.
	/// </summary>
	public UILabel[] AddFriendListEvents;
	private bool Init_L = false; //只读入一次多语言配置
	/// <summary>
	/// 更新UI多语言
	/// </summary>
	void InitLanguage()
	{
		for(int i=0;i<AddFriendListEvents.Length;i++)
		{
			AddFriendListEvents[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("AddFriendListEvents" + (i+1).ToString());
		}
	}
	// Use this for initialization
	void Start () {
		// Init_L makes the language lookup run once per component.
		if(!Init_L)
		{
			InitLanguage();
			Init_L = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// 按玩家头像按钮，打开玩家资料窗口
	/// </summary>
	public void CallFriendInfo()
	{	
		
		pkPlayer roleWatch = new pkPlayer();
		roleWatch.player = FriendInfo.player;
		roleWatch.world_uuid = FriendInfo.world_uuid;
		uiRoleWatchMag.inst.openRoleWatch(roleWatch,true,true,false);
	}
	
	/// <summary>
	/// nClickId 0 sends answer 1 to the friend manager; any other value takes the second branch and
	/// sends 2. Both buttons are hidden before the request goes out, so this row shows no second
	/// answer.
	/// </summary>
	public void CallFunc(int nClickId)
	{
		Debug.Log("The Button Id:"+nClickId);
		SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
		nCurrentClickId = nClickId;
		if(nClickId == 0)    //accept
		{
			SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
			Accept.SetActive(false);
			Refuse.SetActive(false);
			// WorldUUID comes from SetWroldUUID; if that was never called, the int default 0 is
			// sent.
			friendMgr.Ins.ask_receiveInvitation(WorldUUID,1);
			UIFriendMag.Ins.Check_Friend_Request(true);
			Loading.Ins.StartLoading();
		}
		else //refuse
		{
			SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
			Accept.SetActive(false);
			Refuse.SetActive(false);
			friendMgr.Ins.ask_receiveInvitation(WorldUUID,2);
			UIFriendMag.Ins.Check_Friend_Request(true);
			Loading.Ins.StartLoading();
		}
		
	}
	public void SetWroldUUID(int WorldId)
	{
		WorldUUID = WorldId;
	}
	public void SetButton()
	{
		// These ids must match CallFunc: 0 takes the accept branch, 1 the refuse branch.
		btAddFriendListEvent eventChallengebutton = Accept.AddComponent<btAddFriendListEvent>();
        eventChallengebutton.nClickId = 0;
        eventChallengebutton.AddFriendListLogic = this;

        btAddFriendListEvent eventRankCloseButton = Refuse.AddComponent<btAddFriendListEvent>();
        eventRankCloseButton.nClickId = 1;
        eventRankCloseButton.AddFriendListLogic = this;
		
	}
	public void SetName(int nQuality, int nQualityLevel, string sName)
	{
		// The colour prefix table is indexed from quality 1, so quality 1 uses entry 0. A positive
		// level appends a suffix: quality 2, level 3 and name "A" give entry 1 followed by "A+3".
		if (nQualityLevel>0)
			Name.text = UIStringMag.inst.UI_QualityFrontColor[nQuality-1]+ sName + "+" + nQualityLevel.ToString();
		else
			Name.text = UIStringMag.inst.UI_QualityFrontColor[nQuality-1]+ sName;
	}
	public void SetFightPower(int nPower)
	{
		FightPower.text = nPower.ToString();
	}
	public void SetLevel(int nLevel)
	{
		Level.text = "Lv." + nLevel.ToString();
	}
	public void SetQuality(int nQuality)
	{
		// Entry 0 of each quality table names the atlas, and entry nQuality names the sprite
		// inside it, so quality 3 draws sprite entry 3 from the atlas named by entry 0.
		string hero_bg = equipDefine.HeroQuality_Head_Bottom[0];
		string hero_bgsprite = equipDefine.HeroQuality_Head_Bottom[nQuality];
		
		string hero_fg = equipDefine.HeroQuality_Head_BG_Edge[0];
		string hero_fgsprite = equipDefine.HeroQuality_Head_BG_Edge[nQuality];

		IconBG.atlas = lgAtlasMag.inst.GetThisAtlas(hero_bg);
		IconBG.spriteName = hero_bgsprite;
		
		IconFG.atlas = lgAtlasMag.inst.GetThisAtlas(hero_fg);
		IconFG.spriteName = hero_fgsprite;
	}
	public void SetPhoto(string icon_atlas,string icon_spriteName)
	{
		Icon.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
		Icon.spriteName = icon_spriteName;
	}
	public int GetCurrentClickId()
	{
		return nCurrentClickId;
	}
	public void SetUIFriendMag(UIFriendMag Manager)
	{
		FriendMag = Manager;
	}
	public void SetFriendInfo(worldPlayer FrInfo)
	{
		FriendInfo = FrInfo;
	}
	public void FriendInfoCallback(bool IsClose)
	{
		// FriendPanel is destroyed only when the callback reports IsClose as true.
		if(IsClose)
		{
			GameObject.Destroy(FriendPanel);
		}
	}
	
}
