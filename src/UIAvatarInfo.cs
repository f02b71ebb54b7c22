/*
 * Drives a player profile popup and a nested rename popup built on NGUI. InitAvatarPanel opens the
 * profile with a tween, fills the head picture, name, exp, level, id and VIP sprites from
 * dotaClient.Ins.theMe, and wires button clicks to methods of this object by name through
 * UIButtonMessage. Union data is requested from unionSys, which is given this GameObject and the
 * method name "SetUnion" to call back. Renaming checks the text in judgeName and the gem cost from
 * ShopSys.Ins.gmz_times, then sends the request with "UpdateChangeName" registered as the
 * callback. Each panel closes by playing its tween backward and deactivating itself in the tween's
 * finished handler.
 */
using UnityEngine;

public class UIAvatarInfo : MonoBehaviour
{
	public GameObject AvatarInfoPanel;
	public UITweener AvatarTween;
	public GameObject QuitAvatarButton;
	
	public GameObject OpenChangNButton;
	
	public UISprite HeadPic;
	public UILabel AvatarID;
	public UILabel AvatarName;
	public UILabel AvatarExp;
	public UILabel AvatarLvl;
	
	public GameObject GrayBox;
	
	#region change name
	public GameObject ChangeNamePanel;
	public UITweener ChangeNameTween;
	
	public GameObject ChangeNButton;
	public GameObject QuitChangeNButton;
	public GameObject RandomNameButton;
	public GameObject Free;
	public GameObject GemSprite;
	public UILabel CostGem;
	public UILabel ChangeNameText;
	
	public GameObject ChangeNameGrayBox;
	
	#endregion
	
	public UISprite LeftSprite;
	public UISprite RightSprite;
	
	
	public GameObject QuitUnionButton;
	public UILabel UnionName;
	public UILabel UnionID;
	
	/// <summary>
	/// Must run before any button here responds, because it attaches the click handlers. A button
	/// gets a UIButtonMessage only if it has none, so repeated calls do not stack handlers, but an
	/// existing component is kept as it is. Clicking the info panel background also closes it.
	/// </summary>
	public void InitAvatarPanel()
	{
		SoundMag.Ins.Play( "BUI3",false, PlayType.PT_Effect );
		GrayBox.SetActive( true );
		// The gray box is shown with its collider off; only QuitAvatarPanel switches that collider
		// on.
		GrayBox.GetComponent< BoxCollider >().enabled = false;
		
		AvatarInfoPanel.SetActive( true );
		// Clearing onFinished stops a close callback left by QuitAvatarPanel from deactivating the
		// panel when this opening tween ends.
		AvatarTween.onFinished = null;
		AvatarTween.Play( true );
		AvatarTween.Reset();
		
		// The callback target and method name are registered before the request is made. When
		// ask_union_init returns 1, the registration is cleared and SetUnion runs at once.
		unionSys.Ins.Fun_JobInit = 	this.gameObject;
		unionSys.Ins.Fun_strInit = "SetUnion";	
		
		if( unionSys.Ins.ask_union_init() == 1 )
		{
			unionSys.Ins.Fun_JobInit = null;
			unionSys.Ins.Fun_strInit = string.Empty;
			SetUnion();
		}	
	
		
		
		SetHeadPic();
		
		SetName();
		
		SetExp_Lvl_Id();
		
		xdShopMgr.inst.SetVipSprite( Vip_Msg.ins.VipLevel, LeftSprite, RightSprite );
		
		if( QuitUnionButton.GetComponent< UIButtonMessage >() == null )
		{
			QuitUnionButton.AddComponent< UIButtonMessage >();
			QuitUnionButton.GetComponent< UIButtonMessage >().target = this.gameObject;
			QuitUnionButton.GetComponent< UIButtonMessage >().functionName = "QuitUnion";
			QuitUnionButton.GetComponent< UIButtonMessage >().trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		
		if( QuitAvatarButton.GetComponent< UIButtonMessage >()  == null ) 
		{	
			QuitAvatarButton.AddComponent< UIButtonMessage >();
			QuitAvatarButton.GetComponent< UIButtonMessage >().target = this.gameObject;
			QuitAvatarButton.GetComponent< UIButtonMessage >().functionName = "QuitAvatarPanel";
			QuitAvatarButton.GetComponent< UIButtonMessage >().trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		if( AvatarInfoPanel.GetComponent< UIButtonMessage >()  == null ) 
		{	
			AvatarInfoPanel.AddComponent< UIButtonMessage >();
			AvatarInfoPanel.GetComponent< UIButtonMessage >().target = this.gameObject;
			AvatarInfoPanel.GetComponent< UIButtonMessage >().functionName = "QuitAvatarPanel";
			AvatarInfoPanel.GetComponent< UIButtonMessage >().trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		if( OpenChangNButton.GetComponent< UIButtonMessage >() == null )
		{
			OpenChangNButton.AddComponent< UIButtonMessage >();
			OpenChangNButton.GetComponent< UIButtonMessage >().target = this.gameObject;
			OpenChangNButton.GetComponent< UIButtonMessage >().functionName = "OpenChangeNPanel";
			OpenChangNButton.GetComponent< UIButtonMessage >().trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		if( ChangeNamePanel.GetComponent< UIButtonMessage >() == null )
		{
			ChangeNamePanel.AddComponent< UIButtonMessage >();
			ChangeNamePanel.GetComponent< UIButtonMessage >().target = this.gameObject;
			ChangeNamePanel.GetComponent< UIButtonMessage >().functionName = "QuitChangeNPanel";
			ChangeNamePanel.GetComponent< UIButtonMessage >().trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		if( QuitChangeNButton.GetComponent< UIButtonMessage >() == null )
		{
			QuitChangeNButton.AddComponent< UIButtonMessage >();
			QuitChangeNButton.GetComponent< UIButtonMessage >().target = this.gameObject;
			QuitChangeNButton.GetComponent< UIButtonMessage >().functionName = "QuitChangeNPanel";
			QuitChangeNButton.GetComponent< UIButtonMessage >().trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		if( ChangeNButton.GetComponent< UIButtonMessage >() == null )
		{
			ChangeNButton.AddComponent< UIButtonMessage >();
			ChangeNButton.GetComponent< UIButtonMessage >().target = this.gameObject;
			ChangeNButton.GetComponent< UIButtonMessage >().functionName = "ChongeNameEvent";
			ChangeNButton.GetComponent< UIButtonMessage >().trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		if( RandomNameButton.GetComponent< UIButtonMessage >() == null )
		{
			RandomNameButton.AddComponent< UIButtonMessage >();
			RandomNameButton.GetComponent< UIButtonMessage >().target = this.gameObject;
			RandomNameButton.GetComponent< UIButtonMessage >().functionName = "RandomName";
			RandomNameButton.GetComponent< UIButtonMessage >().trigger = UIButtonMessage.Trigger.OnClick;
		}
	}
	
	/// <summary>
	/// Any job other than fighter or shooter gets the wizard picture.
	/// </summary>
	void SetHeadPic()
	{
		if( dotaClient.Ins.theMe.job == job_ID.JI_fighter )
		{	
			HeadPic.spriteName = UIStringMag.inst.FighterBig;	
		}
		else if( dotaClient.Ins.theMe.job == job_ID.JI_shooter )
		{
			HeadPic.spriteName = UIStringMag.inst.ShoterBig;
		}
		else
		{
			HeadPic.spriteName = UIStringMag.inst.WizarBig;
		}
	}
	
	void SetName()
	{
		AvatarName.text = dotaClient.Ins.theMe.nickName;
	}
	
	void SetExp_Lvl_Id()
	{
		// Shows the exp as current/needed for the current level, e.g. exp 120 with getLvl_needExp
		// returning 500 shows "120/500".
		AvatarExp.text = dotaClient.Ins.theMe.exp.ToString() + "/" + roleDataDB.Ins.getLvl_needExp( dotaClient.Ins.theMe.lvl ).ToString();
		AvatarLvl.text = dotaClient.Ins.theMe.lvl.ToString();
		AvatarID.text = dotaClient.Ins.theMe.world_id.ToString();
	}
	
	/// <summary>
	/// Clears the registration made in InitAvatarPanel, whether it is reached through the callback
	/// or called directly. The quit button is shown only when is_join is set, and both union labels
	/// show UnionEmpty otherwise.
	/// </summary>
	public void SetUnion()
	{
		unionSys.Ins.Fun_JobInit = null;
		unionSys.Ins.Fun_strInit = string.Empty;
		if( unionSys.Ins.theUinion.is_join )
		{
			QuitUnionButton.SetActive( true );
			UnionName.text = unionSys.Ins.theUinion.union.name;
			UnionID.text = unionSys.Ins.theUinion.union.ID.ToString();
		}
		else
		{
			QuitUnionButton.SetActive( false );
			UnionName.text = UIStringMag.inst.UnionEmpty;
			UnionID.text = UIStringMag.inst.UnionEmpty;
		}
	}
	
	void QuitUnion()
	{
		unionCfg cfg = configDB.Ins.getConfig( (int)fileTypeList.unionCfgFile ) as unionCfg;
		// The two config times fill placeholders {0} and {1} of the UnionQuit text in this order.
		string[] str = { cfg.leave_can_join_last_union_time.ToString(), cfg.leave_can_join_time.ToString() };
		string strFinal = string.Format( UIStringMag.inst.UnionQuit ,str );  
		// FuncQuitUnion is passed to the notice as the action to run on confirmation.
		NewNoticeMsg.Ins.PopNotice8Panel( strFinal ,FuncQuitUnion );
	}
	
	void FuncQuitUnion()
	{
		// The notice is shown before the quit request is sent.
		NoticeMsg.Ins.CallNoticeMsg1Prefab( UIStringMag.inst.server_err_9 );	
		unionSys.Ins.ask_quite_union();
	}
	
	void QuitAvatarPanel()
	{
		SoundMag.Ins.Play( "BUI3",false, PlayType.PT_Effect );
		GrayBox.GetComponent< BoxCollider >().enabled = true;
		// Plays the opening tween backward; CloseAvatarCallback deactivates the panel when it
		// finishes.
		AvatarTween.onFinished = CloseAvatarCallback;
		AvatarTween.Play( false );
		AvatarTween.Reset();
	}
	
	void CloseAvatarCallback( UITweener tween )
	{
		AvatarInfoPanel.SetActive( false );
	}
	
	void OpenChangeNPanel()
	{
		SoundMag.Ins.Play( "BUI3",false, PlayType.PT_Effect );
		
		ChangeNameGrayBox.SetActive( true );
		ChangeNameGrayBox.GetComponent< BoxCollider >().enabled = false;
		
		// A gmz_times of 0 means a free rename. Otherwise the cost is baseValue + delta *
		// gmz_times, e.g. base 50, delta 10 and 2 earlier renames give 70. ChongeNameEvent uses
		// the same formula for its gem check, so keep the two in step.
		if( ShopSys.Ins.gmz_times == 0 )
		{
			Free.SetActive( true );
			GemSprite.SetActive( false );
			CostGem.gameObject.SetActive( false );
		}
		else
		{
			Free.SetActive( false );
			GemSprite.SetActive( true );
			CostGem.gameObject.SetActive( true );
			buyCfg buyconfig = configDB.Ins.getConfig( (int)fileTypeList.buyCfgFile ) as buyCfg;
			CostGem.text = ( buyconfig.battlefieldSuperAtk.baseValue + buyconfig.battlefieldSuperAtk.delta * ShopSys.Ins.gmz_times ).ToString();
		}
		
		// A new random name fills the text each time the panel opens. RandomName plays the button
		// sound again.
		RandomName();
		
		ChangeNamePanel.SetActive( true );
		ChangeNameTween.onFinished = null;
		ChangeNameTween.Play( true );
		ChangeNameTween.Reset();
	}
	
	void QuitChangeNPanel()
	{
		SoundMag.Ins.Play( "BUI3",false, PlayType.PT_Effect );
		
		ChangeNameGrayBox.GetComponent< BoxCollider >().enabled = true;	
		ChangeNameTween.onFinished = CloseChangeNCallback;
		ChangeNameTween.Play( false );
		ChangeNameTween.Reset();
	}
	
	void CloseChangeNCallback( UITweener tween )
	{
		ChangeNamePanel.SetActive( false );
	}
	
	/// <summary>
	/// Maps judgeName results to notices: 0 goes on to the request, -3 shows DT100, -2 shows EF5,
	/// and any other value (-1) shows DT82 and logs an error.
	/// </summary>
	void ChongeNameEvent()
	{
		SoundMag.Ins.Play( "EUI50",false,PlayType.PT_Effect );
		int iTemp = judgeName();
		if( iTemp == 0 )
		{
			if( ShopSys.Ins.gmz_times == 0 )
			{
				// A free rename is sent with no gem check.
				ShopSys.Ins.CN_Fun_Obj = this.gameObject;
				ShopSys.Ins.CN_Fun_String = "UpdateChangeName";
				ShopSys.Ins.ask_changeName( ChangeNameText.text );
			}
			else
			{
				// A paid rename is sent only when the player holds at least the rename cost.
				// Otherwise a notice is shown and nothing is sent.
				buyCfg buyconfig = configDB.Ins.getConfig( (int)fileTypeList.buyCfgFile ) as buyCfg;
				if( dotaClient.Ins.theMe.diamond >= buyconfig.battlefieldSuperAtk.baseValue + buyconfig.battlefieldSuperAtk.delta * ShopSys.Ins.gmz_times )
				{
					ShopSys.Ins.CN_Fun_Obj = this.gameObject;
					ShopSys.Ins.CN_Fun_String = "UpdateChangeName";
					ShopSys.Ins.ask_changeName( ChangeNameText.text );
				}
				else
				{
					NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT30" );
				}
			}
		}
		else if( iTemp == -3 )
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT100" );
		}
		else if( iTemp == -2 )
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab( "EF5" );
		}
		else
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT82" );
			Debug.Log( iTemp );
			Debug.LogError( "you name is wrongful...." );
		}
	}
	
	/// <summary>
	/// The return codes are -2 for more than 6 characters, -1 for an empty or banned name, -3 when
	/// a character is not in the font, and 0 when the name passes. Length is checked first, so
	/// "abcdefg" (7 characters) returns -2 before any other test.
	/// </summary>
	public int judgeName()
	{
		string str = ChangeNameText.text;
		Debug.Log("create name: " + str );
		int iCreateNameLength = str.Length;
		if( iCreateNameLength > 6 )
		{
			return -2;
		}
		
		if( str == string.Empty )
		{
			return -1;
		}
		
		if( randomName.CheckBanName( str ) )
		{
			Debug.Log( "create name have ban words" );
			return -1;
		}
		
		// charInput receives the out value, but nothing here reads it.
		char charInput = '\0';
		bool IsLegalWorld = UIStringMag.inst.CheckStringHasInFont( str , out charInput );
		if( IsLegalWorld )
		{
			 return 0;
		}
		else
		{
			return -3;
		}
		
	}
	
	public void RandomName()
	{
		SoundMag.Ins.Play( "BUI3",false, PlayType.PT_Effect );
		ChangeNameText.text = createRoleMgr.Ins.getRandomName();
	}
	
	/// <summary>
	/// Hides this object and the rename panel, and turns off both gray boxes and their colliders,
	/// so InitAvatarPanel and OpenChangeNPanel start again from a closed state.
	/// </summary>
	public void re_login_game()
	{
		this.gameObject.SetActive( false );
		ChangeNamePanel.SetActive( false );
		GrayBox.SetActive( false );
		GrayBox.GetComponent< BoxCollider >().enabled = false;
		ChangeNameGrayBox.SetActive( false );
		ChangeNameGrayBox.GetComponent< BoxCollider >().enabled = false;
	}
	
	/// <summary>
	/// Reached by name through ShopSys after the rename request. It clears that registration first,
	/// then closes the rename panel and rewrites the name label from theMe.nickName.
	/// </summary>
	void UpdateChangeName()
	{
		ShopSys.Ins.CN_Fun_Obj = null;
		ShopSys.Ins.CN_Fun_String = string.Empty;
		
		QuitChangeNPanel();
		SetName();
		
		NoticeMsg.Ins.CallNoticeMsg1Prefab( "DT145" );
		
		// The left hero panel is refreshed only when it is showing the player's own data.
		if( lgHeroMag.Ins.obj_HeroPlanLeft.GetComponent< theMeInfo >().ShowInfoBase == dotaClient.Ins.theMe )
		{
			lgHeroMag.Ins.obj_HeroPlanLeft.GetComponent< theMeInfo >().updateInfo();
		}
		
		// The last entry in OpenFunList is taken as the open screen. For MainTeam, the object at
		// index 1 of ActiveButtonControlObjList must carry lgMainTeamMag.
		if( UIIndexPanelLogic.Ins.OpenFunList[ UIIndexPanelLogic.Ins.OpenFunList.Count - 1 ] == ButtonFuncList_.MainTeam )
		{
			UIIndexPanelLogic.Ins.ActiveButtonControlObjList[ 1 ].GetComponent< lgMainTeamMag >().UpdateTheMeName();
		}
		
		if( UIIndexPanelLogic.Ins.OpenFunList[ UIIndexPanelLogic.Ins.OpenFunList.Count - 1 ] == ButtonFuncList_.HeroHome )
		{
			lgHeroListPlanMag.Ins.UpdateTheMeName();
		}
	}
}
