/*
 * Runs the battle HUD. Awake walks the "roleInfoGui" hierarchy once, keeps a reference to each
 * widget it recognises by GameObject name, and hides most of them. Battle logic then calls the
 * public methods to fill in health, timers, skill buttons, hero portraits, the cutscene dialogue
 * and the result dialogs. Update drives four per-frame processes in a fixed order: the HUD and
 * dialogue-panel alpha fades, the cutscene dialogue state machine (which starts fades and waits
 * for them), the wave countdown label, and a queue of wave rewards shown one entry at a time as a
 * sliding popup. The lazily created singleton reached through inst gives other code access, and
 * destroySelf clears it; most methods use fields that only Awake assigns, so they must run after
 * Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class xdBattleUIMgr : MonoBehaviour {
	/// <summary>
	/// Input kinds forwarded through callbackUiOp. uiopHitNPC and uiopHitMap are aliases that share
	/// the values of clickRole and walkBoard, so a switch or comparison cannot tell an alias from
	/// its original.
	/// </summary>
	public enum enuUiOpIn
	{
		noOp,
		walkBoard,
		clickRole,
		skill,
		uiopHitNPC = clickRole,
		uiopHitMap = walkBoard,
	}
	public delegate void notifyUiOpIn(enuUiOpIn op, Vector3 downPos);
	/// <summary>
	/// Single listener for UI operations. Assigning a new delegate replaces the previous one, and
	/// callbackUiOp does nothing while this is null.
	/// </summary>
	public notifyUiOpIn funcUiOp = null;
	
	private GameObject trainingDialog	= null;		//训练兵的对话框
	private GameObject battleMain		= null;		//主面板资源
	private GameObject blockDialog		= null;		//操作遮罩UI界面
	private GameObject pauseDialog		= null;		//暂停菜单界面资源
	private GameObject resultWinDialog 	= null;		//胜利界面资源
	private GameObject resultFailedDialog		= null;		//失败界面资源
	private GameObject resultRebornDialog		= null;		//复活界面资源
	public GameObject ShiftTargetBtn;	//自动选择最近敌人
	public GameObject atmtParent;       //自动战斗
	private xd_ui_reborn resultRebornDialogLg	= null;
	
	//教学系统什么的
	private BoxCollider trainColliderBigObject;
	/// <summary>
	/// Ten tutorial hit boxes, filled by the "Training" case in Awake and indexed by a
	/// BTTrainBoxId_ value cast to int.
	/// </summary>
	private BoxCollider[] trainColliderObject = new BoxCollider[10];
	/// <summary>
	/// Panels whose alpha the HUD fades drive. Index 0 is the root panel of "roleInfoGui", which
	/// Awake adds first; openPauseDialog reads its alpha to tell whether the HUD is visible.
	/// </summary>
	private List<UIPanel> battleMainPanelList = new List<UIPanel>( 0 );
	/// <summary>
	/// Effects shown over the GUI. Awake clears this list, and so does a completed fade-up;
	/// setJuqingBegin calls closeFx on every entry before a cutscene.
	/// </summary>
	public List<xdMapZoneSpc.xdFx> fxOnGuiList = new List<xdMapZoneSpc.xdFx>( 0 );
	
	#region UI变量
	private UIPanel battleMainPanelSub;
	private UIPanel battleMainPanelSub2;
	private UIPanel battleMainPanelSub3;
	private UIPanel battleLoading;
	private UIPanel waveCountPanel;
	private UIPanel waveRewardPanel;
	private UIPanel waveRewardResSubPanel;
	private UIPanel waveRewardItemSubPanel;
	private ParticleSystem waveRewardFx;
	private UISprite waveRewardBgShine;
	private UISprite meTouXiangBack;
	private UISprite meTouXiang;
	private UISprite meLiveBG;
	private UISprite meDeadBG;
	private UISlider meXuetiao;
	private UILabel labAttack;
	private UILabel labDef;
	private UILabel labMDef;
	private UILabel labLv;
	private UILabel labMaxXue;
	private UILabel labCurXue;
	private UILabel labTimeMits;
	private UILabel labTimeSec;
	private UILabel labStageName;
	private GameObject juqingPanelSub;
	private UIPanel juqingPanel;
	private UILabel juqingDuihuaRoleName;
	private UILabel juqingDuihuaContant;
	private TweenAlpha viewModeTip;
	public xd_ui_JiQunXingweiCDBtn jiqunSkillBtnLg;
	private UI_Com_emptyEvt mainUserAction = null;
	public GameObject JihuoBtn = null;
	private GameObject readyGoPanel;
	private GameObject qianglitiaozhan;
	private GameObject panelDisable;
	private GameObject btnReborn;
	private GameObject npcHero;
	private GameObject mySelfHero;
	/// <summary>
	/// Portrait slots for up to five companion heroes (PHero0..PHero4), assigned in order by
	/// addSetHeroHeadPic.
	/// </summary>
	private GameObject[] chongWuHeroList = new GameObject[5];
	/// <summary>
	/// Selection highlights: slot 0 is the player's own portrait, slots 1..5 are PHero0..PHero4 and
	/// slot 6 is ExamNpc.
	/// </summary>
	private TweenAlpha[] eyeIcon = new TweenAlpha[7];
	/// <summary>
	/// Tutorial anchor objects, indexed the same way as trainColliderObject.
	/// </summary>
	private GameObject[] train9Rect = new GameObject[10];
	/// <summary>
	/// Four skill button slots. addSetSkillHeadPic fills them from slot 3 downward.
	/// </summary>
	public GameObject[] jiNengList = new GameObject[4];
	#endregion
	
	public static xdBattleUIMgr Inst = null;
	public static xdBattleUIMgr inst
	{
		get
		{
			// Lazily finds or creates the "MainGameLogic" object and attaches this component.
			// Unity calls Awake from inside AddComponent on an active object, so the first access
			// also runs the widget scan and needs "roleInfoGui" to be in the scene.
			if (Inst == null)
			{
				GameObject go = GameObject.Find("MainGameLogic");
				if (!go)
				{
					go = new GameObject("MainGameLogic");
				}
				// Reads xdBattleEventMessageMgr.inst before this component is added, so whatever
				// that property does on first access happens first.
				xdBattleEventMessageMgr msg = xdBattleEventMessageMgr.inst;
				if (go)
				{
					Inst = go.GetComponent<xdBattleUIMgr>();
				}
				if (Inst == null)
				{
					Inst = go.gameObject.AddComponent<xdBattleUIMgr>();
				}
			}
			return Inst;
		}
	}
	
	/// <summary>
	/// A single pass binds the cached widgets. GetComponentsInChildren without includeInactive
	/// returns only active objects, so a widget that is inactive at this point is not found and its
	/// field stays null.
	/// </summary>
	void Awake()
	{
		//创建 battleMainPanel
		battleMain						= GameObject.Find( "roleInfoGui" );
		battleMainPanelList.Add( battleMain.GetComponent<UIPanel>() );
		fxOnGuiList.Clear();
		
		// The array is collected before the loop, so deactivating objects inside the loop does not
		// change which objects are visited.
		Transform[] widgetList = battleMain.GetComponentsInChildren<Transform>();
		foreach( Transform q in widgetList )
		{
			GameObject qq = q.gameObject;
			
			UIPanel qqPanel = qq.GetComponent<UIPanel>();
			// A panel joins the fade list only if it is fully opaque, has no AnimatedAlpha of its
			// own, and is neither the pause menu nor the block overlay.
			if( qqPanel != null && qq.GetComponent<AnimatedAlpha>() == null && qqPanel.alpha >= 1.0f && qq.name != "Panel_System" && qq.name != "Panel_Block" )
			{
				// Because && binds tighter than ||, this reads as "no parent, or (parent is not
				// Panel_System and grandparent is neither Panel_System nor Panel_Dialog)", which
				// keeps children of the pause and dialogue panels out of the HUD fade.
				if( qq.transform.parent == null || qq.transform.parent.name != "Panel_System" && qq.transform.parent.parent.name != "Panel_System" && qq.transform.parent.parent.name != "Panel_Dialog" )
				{
					battleMainPanelList.Add( qqPanel );
				}
			}
			
			switch( qq.name )
			{
			case "Panel_Dialog":				//剧情专用
				juqingPanel		= qqPanel;
				juqingPanelSub				= qq.transform.FindChild( "Anchor_ButtomLeft" ).gameObject;
				juqingDuihuaRoleName	= qq.transform.FindChild( "Anchor_ButtomLeft/Panel/Content/Label_Name" ).gameObject.GetComponent<UILabel>();
				juqingDuihuaContant	= qq.transform.FindChild( "Anchor_ButtomLeft/Panel/Content/Label_TXT" ).gameObject.GetComponent<UILabel>();
				// Dialogue line width depends on screen shape. An aspect above 1.77 (16:9 or
				// wider) gets 1205, an aspect between 1.30 and 1.49 (for example 4:3 = 1.333) gets
				// 865, and anything else (for example 16:10 = 1.6) gets 985.
				if( Camera.main.aspect > 1.77f )
				{
					juqingDuihuaContant.lineWidth = 1205;
				}
				else if( Camera.main.aspect > 1.30f && Camera.main.aspect < 1.49f )
				{
					juqingDuihuaContant.lineWidth = 865;
				}
				else
				{
					juqingDuihuaContant.lineWidth = 985;
				}
				juqingPanel.gameObject.SetActive( false );
				break;
			case "IMG_Disable":		//大黑屏，不能操作画面时用
				panelDisable	= qq;
				panelDisable.SetActive( false );
				break;
			case "Panel_Block":		//操作遮罩UI界面
				blockDialog							= qq;
				// Clicks on the block overlay are sent by name to onJuqingNextPage, which is how a
				// player advances cutscene lines.
				UIButtonMessage bms			= blockDialog.AddComponent<UIButtonMessage>();
				bms.functionName					= "onJuqingNextPage";
				bms.target							= this.gameObject;
				break;
			case "UI_Com_empty":		//可点击的
				mainUserAction						= qq.transform.FindChild( "Sprite (UI_Com_empty)" ).gameObject.GetComponent<UI_Com_emptyEvt>();
				break;
			case "BT_Reborn":
				btnReborn					= qq;
				btnReborn.SetActive( false );
				break;
			case "1BT_Heal":
				jiqunSkillBtnLg= qq.transform.FindChild( "Box_Skill0" ).GetComponent<xd_ui_JiQunXingweiCDBtn>();
				break;
			case "3BT_Focus":
				JihuoBtn						= qq;
				break;
			case "Panel_Count":
				readyGoPanel						= qq;
				break;
			case "Panel_GemFight":
				qianglitiaozhan						= qq;
				break;
			case "Panel_GameOver":
				break;
			case "Panel_GameResult":
				resultWinDialog						= qq;
				resultWinDialog.SetActive( false );
				break;
			case "Panel_Reborn_New":
				resultRebornDialog					= qq;
				resultRebornDialogLg				= qq.GetComponent<xd_ui_reborn>();
				resultRebornDialog.SetActive( false );
				break;
			case "Panel_System":
				pauseDialog							= qq;
				pauseDialog.SetActive( false );
				break;
			case "IMG_AvatarPic":
				meTouXiang					= qq.GetComponent<UISprite>();
				mySelfHero					= qq.transform.parent.gameObject;
				break;
			case "BG_Avatar":
				meTouXiangBack				= qq.GetComponent<UISprite>();
				break;
			case "1Panel_Status":
				eyeIcon[ 0 ]					= qq.transform.FindChild( "IMG_Active" ).gameObject.GetComponent<TweenAlpha>();
				meLiveBG								= qq.transform.FindChild( "BG_PHero" ).GetComponent<UISprite>();
				meDeadBG								= qq.transform.FindChild( "BG_PHeroDead" ).GetComponent<UISprite>();
				break;
			case "HPLine_wanglaoshi":
				meXuetiao					= qq.GetComponent<UISlider>();
				meXuetiao.sliderValue		= 0.0f;
				break;
			case "Label_ATK":
				labAttack					= qq.GetComponent<UILabel>();
				break;
			case "Label_DEF":
				labDef						= qq.GetComponent<UILabel>();
				break;
			case "Label_ADF":
				labMDef						= qq.GetComponent<UILabel>();
				break;
			case "Panel_CountTime":
				Transform ts = qq.transform.FindChild( "Panel_Time" );
				labTimeMits					= ts.FindChild( "Label_Minutes" ).GetComponent<UILabel>();
				labTimeSec					= ts.FindChild( "Label_Seconds" ).GetComponent<UILabel>();
				break;
			case "Panel_LeftWave":
				waveCountPanel				= qq.GetComponent<UIPanel>();
				break;
			case "WaveRewards":
				waveRewardPanel = qq.GetComponent<UIPanel>();
				waveRewardResSubPanel = qq.transform.FindChild("Rewards_Currency").GetComponent<UIPanel>();
				waveRewardItemSubPanel = qq.transform.FindChild("Rewards_Item").GetComponent<UIPanel>();
				waveRewardFx = qq.transform.FindChild("Animation/Reward_Flicker").GetComponent<ParticleSystem>();
				waveRewardBgShine = qq.transform.FindChild("BG_white_panel/BG_white").GetComponent<UISprite>();
				break;
			case "Label_Lv":
				labLv						= qq.GetComponent<UILabel>();
				break;
			case "Label_AmountHP":
				labCurXue					= qq.GetComponent<UILabel>();
				break;
			case "Panel_SkillATMT":             //自动战斗&&目标选择
				atmtParent								= qq;
				break;
			case "ShiftTarget":
				ShiftTargetBtn							= qq;
				break;
			case "ManualDisableTips":
				viewModeTip					= qq.GetComponent<TweenAlpha>();
				break;
			case "Label_CurrentHP":
				labMaxXue					= qq.GetComponent<UILabel>();
				break;
			case "Label_Dungeon":
				labStageName = qq.GetComponent<UILabel>();
				break;
			case "PHero0":
				// Only the PHero0 case binds the shared cut texture to "_MainTex2" on both
				// head-portrait atlases, so the work happens once per scan rather than once per
				// portrait.
				UIAtlas atlas0= lgAtlasMag.inst.GetThisAtlas( "UI_Icon_Headpic" );
				if( atlas0 )
				{
					atlas0.spriteMaterial.SetTexture( "_MainTex2",  xdBattleSceneLeader.uiSkillIconCutTex );
				}
				atlas0= lgAtlasMag.inst.GetThisAtlas( "UI_Icon_Headpic_Boss" );
				if( atlas0 )
				{
					atlas0.spriteMaterial.SetTexture( "_MainTex2",  xdBattleSceneLeader.uiSkillIconCutTex );
				}
				chongWuHeroList[ 0 ]					= qq;
				chongWuHeroList[ 0 ].SetActive( false );
				eyeIcon[ 1 ]					= qq.transform.FindChild( "IMG_Active" ).gameObject.GetComponent<TweenAlpha>();
				break;
			case "PHero1":
				chongWuHeroList[ 1 ]					= qq;
				chongWuHeroList[ 1 ].SetActive( false );
				eyeIcon[ 2 ]					= qq.transform.FindChild( "IMG_Active" ).gameObject.GetComponent<TweenAlpha>();
				break;
			case "PHero2":
				chongWuHeroList[ 2 ]					= qq;
				chongWuHeroList[ 2 ].SetActive( false );
				eyeIcon[ 3 ]					= qq.transform.FindChild( "IMG_Active" ).gameObject.GetComponent<TweenAlpha>();
				break;
			case "PHero3":
				chongWuHeroList[ 3 ]					= qq;
				chongWuHeroList[ 3 ].SetActive( false );
				eyeIcon[ 4 ]					= qq.transform.FindChild( "IMG_Active" ).gameObject.GetComponent<TweenAlpha>();
				break;
			case "PHero4":
				chongWuHeroList[ 4 ]					= qq;
				chongWuHeroList[ 4 ].SetActive( false );
				eyeIcon[ 5 ]					= qq.transform.FindChild( "IMG_Active" ).gameObject.GetComponent<TweenAlpha>();
				break;
			case "ExamNpc":
				npcHero						= qq;
				npcHero.SetActive( false );
				eyeIcon[ 6 ]					= qq.transform.FindChild( "IMG_Active" ).gameObject.GetComponent<TweenAlpha>();
				break;
			case "BT_Skill0":
				// The same texture binding for the two skill-icon atlases, done once from the
				// BT_Skill0 case.
				UIAtlas atlas1= lgAtlasMag.inst.GetThisAtlas( "UI_Icon_Skill" );
				if( atlas1 )
				{
					atlas1.spriteMaterial.SetTexture( "_MainTex2",  xdBattleSceneLeader.uiSkillIconCutTex );
				}
				atlas1= lgAtlasMag.inst.GetThisAtlas( "UI_Icon_Skill2" );
				if( atlas1 )
				{
					atlas1.spriteMaterial.SetTexture( "_MainTex2",  xdBattleSceneLeader.uiSkillIconCutTex );
				}
				jiNengList[ 0 ]						= qq;
				jiNengList[ 0 ].SetActive( false );
				break;
			case "BT_Skill1":
				jiNengList[ 1 ]						= qq;
				jiNengList[ 1 ].SetActive( false );
				break;
			case "BT_Skill2":
				jiNengList[ 2 ]						= qq;
				jiNengList[ 2 ].SetActive( false );
				break;
			case "BT_Skill3":
				jiNengList[ 3 ]						= qq;
				jiNengList[ 3 ].SetActive( false );
				break;
			case "Loading":
				battleLoading				= qq.GetComponent<UIPanel>();
				battleLoading.gameObject.SetActive( false );
				break;
				
				//教学系统什么的
			case "Training":
				// The full-screen blocker is a sibling named "FullScreenBox", not a child of
				// "Training".
				trainColliderBigObject					= qq.transform.parent.FindChild( "FullScreenBox" ).GetComponent<BoxCollider>();
				trainColliderObject[ 0 ]				= qq.transform.FindChild( "Anchor_Top_Left/MyAvatar" ).GetComponent<BoxCollider>();
				trainColliderObject[ 1 ]				= qq.transform.FindChild( "Anchor_Left/Hero0" ).GetComponent<BoxCollider>();
				trainColliderObject[ 2 ]				= qq.transform.FindChild( "Anchor_Left/Hero1" ).GetComponent<BoxCollider>();
				trainColliderObject[ 3 ]				= qq.transform.FindChild( "Anchor_Left/Hero2" ).GetComponent<BoxCollider>();
				trainColliderObject[ 4 ]				= qq.transform.FindChild( "Anchor_Center/Move" ).GetComponent<BoxCollider>();
				trainColliderObject[ 5 ]				= qq.transform.FindChild( "Anchor_Right/Skill2" ).GetComponent<BoxCollider>();
				trainColliderObject[ 6 ]				= qq.transform.FindChild( "Anchor_Bottom_Right/ShiftRarget" ).GetComponent<BoxCollider>();
				trainColliderObject[ 7 ]				= qq.transform.FindChild( "Anchor_Bottom_Left/AutoBattle" ).GetComponent<BoxCollider>();
				trainColliderObject[ 8 ]				= qq.transform.FindChild( "Anchor_Bottom_Right/Focus" ).GetComponent<BoxCollider>();
				trainColliderObject[ 9 ]				= qq.transform.FindChild( "Anchor_Bottom_Right/Emblem" ).GetComponent<BoxCollider>();
				trainColliderBigObject.gameObject.SetActive( false );
				// Each box collider is told its own slot index, so its event can report which
				// tutorial box was hit, and then every box starts hidden.
				for( int i=0; i< 10; ++i )
				{
					trainColliderObject[ i ].GetComponent<xd_ui_training_boxColliderEvt>().collIdx	= i;
					trainColliderObject[ i ].gameObject.SetActive( false );
				}
				
				train9Rect[ 0 ]							= qq.transform.FindChild( "Anchor_Top_Left/PosMyAvatar" ).gameObject;
				train9Rect[ 1 ]							= qq.transform.FindChild( "Anchor_Left/PosHead_0" ).gameObject;
				train9Rect[ 2 ]							= qq.transform.FindChild( "Anchor_Left/PosHead_1" ).gameObject;
				train9Rect[ 3 ]							= qq.transform.FindChild( "Anchor_Left/PosHead_2" ).gameObject;
				train9Rect[ 4 ]							= qq.transform.FindChild( "Anchor_Center/PosMovepos" ).gameObject;
				train9Rect[ 5 ]							= qq.transform.FindChild( "Anchor_Right/PosUseSkill1" ).gameObject;
				train9Rect[ 6 ]							= qq.transform.FindChild( "Anchor_Bottom_Right/PosChangeTarget" ).gameObject;
				train9Rect[ 7 ]							= qq.transform.FindChild( "Anchor_Bottom_Left/PosAutoFight" ).gameObject;
				train9Rect[ 8 ]							= qq.transform.FindChild( "Anchor_Bottom_Right/PosKillThisOne" ).gameObject;
				train9Rect[ 9 ]							= qq.transform.FindChild( "Anchor_Bottom_Right/PosUseWenzhangSkill" ).gameObject;
				break;
			}
		}
		// The HUD starts fully transparent with input blocked; a later setDialogAlphaOut is what
		// brings it into view.
		setDialogAlphaIn();

		//波次时间信息的UIpanel
		showWaveCount( false, 0, 0 );
		
		//奖励信息的UIpanel
		waveRewardStartPos	= waveRewardEndPos		= waveRewardOutPos		= waveRewardPanel.transform.localPosition;
		waveRewardStartPos.x+= 1400;
		waveRewardOutPos.x	-= 1400;
		waveRewardShineEnd	= waveRewardShineStart	= waveRewardBgShine.transform.localPosition;
		// The shine sprite sweeps 700 units to the left of its authored position.
		waveRewardShineEnd.x-= 700;
		
		//获得一个由原灰色图集UIAtlas制作而成的材质球
		UIAtlas			clone		= lgAtlasMag.transGrayAtlas( waveRewardBgShine.atlas );
		Shader			shdr		= Shader.Find( "Unlit/TransparentGrayAdd (AlphaClip)" );
		Material		clonemtl	= clone.spriteMaterial;
		clonemtl.shader					= shdr;
		waveRewardBgShine.atlas			= clone;
		waveRewardPanel.gameObject.SetActive( false );
		waveRewardResSubPanel.gameObject.SetActive( false );
		waveRewardItemSubPanel.gameObject.SetActive( false );
		waveRewardBgShine.gameObject.SetActive( false );
		// The reward particle effect is optional; every use of it is guarded against null.
		if( waveRewardFx != null )
			waveRewardFx.gameObject.SetActive( false );
	}
	
	void Start ()
	{
		// At start the highlight goes to the player's own portrait.
		setRoleEyeIcon( 0 );
	}
	
	
	/// <summary>
	/// Forwards a UI operation to the registered listener, if any.
	/// </summary>
	public void callbackUiOp( enuUiOpIn op, Vector3 downPos )
	{
		if( funcUiOp != null )
		{
			funcUiOp( op, downPos );
		}
	}
	
	
	
	#region 教学系统相关
	/// <summary>
	/// Tutorial callback type. Assigning through setTrainColliderEventFunc replaces any earlier
	/// listener.
	/// </summary>
	public delegate void notifyTrainColliderFunc( BTTrainBoxId_ boxId );
	public notifyTrainColliderFunc trainColliderEvent = null;
	public void setTrainColliderEventFunc( notifyTrainColliderFunc tcEvent )
	{
		trainColliderEvent	= tcEvent;
	}
	
	/// <summary>
	/// Only turns boxes on. Boxes enabled by an earlier call stay active until
	/// closeTrainColliderObject runs, and every id in the list must be within 0..9.
	/// </summary>
	public void openTrainColliderObject( bool isOpenBgBox, List<BTTrainBoxId_> openBoxList )
	{
		if( isOpenBgBox )
			trainColliderBigObject.gameObject.SetActive( true );
		
		for( int i=0; i<openBoxList.Count; ++i )
			trainColliderObject[ (int)openBoxList[ i ] ].gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Hides the full-screen blocker and all ten boxes.
	/// </summary>
	public void closeTrainColliderObject()
	{
		trainColliderBigObject.gameObject.SetActive( false );
		
		for( int i=0; i<10; ++i )
			trainColliderObject[ i ].gameObject.SetActive( false );
	}
	#endregion
	public void showBattleLoading( bool open )
	{
		battleLoading.gameObject.SetActive( open );
	}
	
	#region 训练兵
	/// <summary>
	/// Returns the anchor object for a tutorial box id, using the same index space as the
	/// colliders.
	/// </summary>
	public GameObject getTraining9RectGameObject( BTTrainBoxId_ side )
	{
		return train9Rect[ (int)side ];
	}
	/// <summary>
	/// The tutorial dialog prefab is loaded and instantiated on first use and then reused. Opening
	/// it pauses game logic and closing it resumes.
	/// </summary>
	public void openTrainingDialog( bool open )
	{
		if( trainingDialog == null )
		{
			Transform trainPar	= battleMain.transform.Find( "Camera/Anchor/Panel_Training" );
			GameObject trainPrefab	= Resources.Load( "UI/Training/Button/Battle/Battle1" ) as GameObject;
			trainingDialog		= Instantiate( trainPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
			trainingDialog.name	= "Battle1";
			// Assigning transform.parent keeps the world transform, which would change the local
			// scale, so the prefab's own scale is saved here and written back after reparenting.
			Vector3 posHint		= trainingDialog.transform.localScale;
			trainingDialog.transform.parent				= trainPar.transform;
			trainingDialog.transform.localPosition		= Vector3.zero;
			trainingDialog.transform.localRotation		= Quaternion.identity;
			trainingDialog.transform.localScale			= posHint;
		}
		trainingDialog.SetActive( open );
		pauseGameMgr.pauseGameLogic( open );
	}
	#endregion
	
	/// <summary>
	/// Returns false without changing anything while the HUD root panel is nearly transparent
	/// (alpha below 0.19), for example during a cutscene or while the HUD is still fading in.
	/// </summary>
	public bool openPauseDialog( bool open )
	{
		if( battleMainPanelList[ 0 ].alpha < 0.19f )
		{
			return false;
		}
		
		//菜单本身
		pauseDialog.SetActive( open );
		// Touch input for the battle field is turned off while the pause menu is open.
		mainUserAction.gameObject.SetActive( !open );
		return true;
	}

	/// <summary>
	/// The block overlay and the clickable input layer are always set opposite to each other: true
	/// opens input, false raises the blocker.
	/// </summary>
	public void enableDialog( bool open )
	{
		blockDialog.SetActive( !open );
		mainUserAction.gameObject.SetActive( open );
	}
	
	public void playQuanlitiaozhanUI()
	{
		qianglitiaozhan.animation.Play( "GemFight" );
	}
	
	public void playReadyUI()
	{
		readyGoPanel.animation.Play( "Count" );
	}
	
	/// <summary>
	/// Next skill slot to fill. It counts down from 3 as skills are added, so after two skills it
	/// is 1, and switchRoleSkillOnUI resets it to 3.
	/// </summary>
	private int jiNengCount = 3;
	/// <summary>
	/// For each slot, the skill index passed to addSetSkillHeadPic; playSkill uses it to turn a
	/// slot into a skill index.
	/// </summary>
	private int[] jiNengIdx = new int[4];
	private xdSkillBase[] saveSkill = new xdSkillBase[ 4 ];
	
	/// <summary>
	/// Position in the role's skill list of the skill last added to a button, or -1 when that skill
	/// was not found in the list.
	/// </summary>
	public int normalSkillCount = 3;
	
	private List<waveReward> waveRewardBuffList = new List<waveReward>( 0 );

	///<summary>
	///挂机战模式
	///</summary>
	public void setBattleUIMode( int mode )
	{
		if( mode == 1 )
		{
			lgByUseBattleScene.inst.SetPlayerAutoAttack();
			for( int m=0; m<4; ++m  )
			{
				xd_ui_skillBtn 	btnLg		= xd_ui_skillBtn.getLogic( jiNengList[ m ] );
				RectMaskEffect 	ef			= btnLg.getMyCDRectMaskEffect();
				if( ef != null )
				{
					// The CD mask effect on a button is made fully transparent before the button
					// is hidden.
					btnLg.setFxAlphaBeSure( 0.0f );
				}
				jiNengList[ m ].SetActive( false );
			}
			jiqunSkillBtnLg.transform.parent.gameObject.SetActive( false );
			ShiftTargetBtn.SetActive( false );
			JihuoBtn.SetActive( false );
			viewModeTip.gameObject.SetActive(true);
			viewModeTip.Reset();
			viewModeTip.Play(true);
			xdBaseRoleLogic.viewMode = true;
		}
		else
		{
			viewModeTip.gameObject.SetActive(false);
			// Only slots above jiNengCount hold skills. For example, with two skills added
			// jiNengCount is 1, so slots 3 and 2 are reactivated.
			for( int i=3; i>jiNengCount; --i  )
			{
				jiNengList[ i ].SetActive( true );
			}
			for( int m=0; m<4; ++m  )
			{
				xd_ui_skillBtn 	btnLg		= xd_ui_skillBtn.getLogic( jiNengList[ m ] );
				RectMaskEffect 	ef			= btnLg.getMyCDRectMaskEffect();
				if( ef != null )
				{
					btnLg.setFxAlphaBeSure( 1.0f );
				}
			}
			xdBaseRoleLogic.viewMode = false;
		}
		
		// Every mode except 3 hides the NPC portrait.
		if( mode == 3 )
		{
		}
		else
		{
			npcHero.SetActive( false );
		}
	}
	
	/// <summary>
	/// An empty class name hides the group-skill button and returns null. Otherwise the button
	/// rebuilds its skill and is hidden when that produces no skill; the resulting skill, possibly
	/// null, is returned.
	/// </summary>
	public xdSkillBase setWenzhangSkillUI( string skillClassName, int skillId, int qulity, int level )
	{
		if( skillClassName == string.Empty )
		{
			jiqunSkillBtnLg.transform.parent.gameObject.SetActive( false );
			return null;
		}
		
		if( jiqunSkillBtnLg != null )
		{
			jiqunSkillBtnLg.rebuildSkill( skillClassName, skillId, qulity, level );
			if( jiqunSkillBtnLg.skill == null )
			{
				jiqunSkillBtnLg.transform.parent.gameObject.SetActive( false );
			}
			return jiqunSkillBtnLg.skill;
		}
		return null;
	}
	
	/// <summary>
	/// Starts the group-skill cooldown display, if that button exists.
	/// </summary>
	public void startWenzhangSkillUI()
	{
		if( jiqunSkillBtnLg != null )
		{
			jiqunSkillBtnLg.onCDStartSy();
		}
	}
	
	/// <summary>
	/// Reward popup animation: a 0.4 s slide in, a 5 s hold and a 0.4 s slide out. The background
	/// shine takes 0.5 s per sweep, separated by random pauses.
	/// </summary>
	private Vector3 waveRewardEndPos = Vector3.zero;
	private Vector3 waveRewardStartPos = Vector3.zero;
	private Vector3 waveRewardOutPos = Vector3.zero;
	private float waveRewardFlyTime = 0.4f;
	private float waveRewardWaitTime = 5.0f;
	private Vector3 waveRewardShineStart = Vector3.zero;
	private Vector3 waveRewardShineEnd = Vector3.zero;
	private float waveRewardShineTime = 0.5f;
	private float waveRewardShineWaitTime = 1.0f;
	/// <summary>
	/// Popup state: 0 idle, 1 sliding in, 2 holding, 3 sliding out.
	/// </summary>
	private int waveRewardState = 0;
	
	private float waveRewardFlyAge = 0.0f;
	private float waveRewardWaitAge = 0.0f;
	
	private float waveRewardShineAge = 0.0f;
	private float waveRewardShineWaitAge = 0.0f;
	
	/// <summary>
	/// One queued popup entry. ziyuanSort 0 selects the currency layout, which ignores quality; 1
	/// selects the item layout, which uses quality for its frame and name colour.
	/// </summary>
	public class waveReward
	{
		public int ziyuanSort;
		public int quality;
		public string name;
		public string number;
		public string altasName;
		public string spriteName;
	}
	
	/// <summary>
	/// Queues one entry per positive currency amount and one per item, pet, equipment or baby in
	/// the reward; it shows nothing itself. Update pops entries first in, first out. For example,
	/// 100 coins plus two items give three popups, each about 5.8 s long, shown one after another.
	/// </summary>
	public void showAddWaveReward( rewardContent reward )
	{
		if( reward == null )
			return ;
		
		//显示货币
		if( reward.coin > 0 )
		{
			waveReward outreward = new waveReward();
			outreward.ziyuanSort		= 0;
			outreward.name				= "金币";
			outreward.number			= "" + reward.coin;
			// All currency icons share the atlas named in slot 0, and slots 1..5 give the sprite
			// for each currency.
			outreward.altasName			= equipDefine.CurrencyItem_Icon[ 0 ];
			outreward.spriteName		= equipDefine.CurrencyItem_Icon[ 1 ];
			waveRewardBuffList.Add( outreward );
		}
		if( reward.diamand > 0 )
		{
			waveReward outreward = new waveReward();
			outreward.ziyuanSort		= 0;
			outreward.name				= "钻石";
			outreward.number			= "" + reward.diamand;
			outreward.altasName			= equipDefine.CurrencyItem_Icon[ 0 ];
			outreward.spriteName		= equipDefine.CurrencyItem_Icon[ 2 ];
			waveRewardBuffList.Add( outreward );
		}
		if( reward.repute > 0 )
		{
			waveReward outreward = new waveReward();
			outreward.ziyuanSort		= 0;
			outreward.name				= "荣誉";
			outreward.number			= "" + reward.repute;
			outreward.altasName			= equipDefine.CurrencyItem_Icon[ 0 ];
			outreward.spriteName		= equipDefine.CurrencyItem_Icon[ 3 ];
			waveRewardBuffList.Add( outreward );
		}
		if( reward.merit > 0 )
		{
			waveReward outreward = new waveReward();
			outreward.ziyuanSort		= 0;
			outreward.name				= "功勋";
			outreward.number			= "" + reward.merit;
			outreward.altasName			= equipDefine.CurrencyItem_Icon[ 0 ];
			outreward.spriteName		= equipDefine.CurrencyItem_Icon[ 4 ];
			waveRewardBuffList.Add( outreward );
		}
		if( reward.soul > 0 )
		{
			waveReward outreward = new waveReward();
			outreward.ziyuanSort		= 0;
			outreward.name				= "万能战魂";
			outreward.number			= "" + reward.soul;
			outreward.altasName			= equipDefine.CurrencyItem_Icon[ 0 ];
			outreward.spriteName		= equipDefine.CurrencyItem_Icon[ 5 ];
			waveRewardBuffList.Add( outreward );
		}
		
		//其它外加物件
		for( int i=0; i<reward.itemResourceList.Count; ++i )
		{
			itemPackObj<itemResourcesData> itd				= reward.itemResourceList[ i ];
			itemResourcesData itdd							= itd.item_data;
			waveReward outreward							= new waveReward();
			outreward.ziyuanSort							= 1;
			outreward.name									= itdd.name;
			outreward.number								= "" + itd.count;
			outreward.quality								= itdd.quality;
			outreward.altasName							= itdd.icon_atlas;
			outreward.spriteName							= itdd.icon_spriteName;
			waveRewardBuffList.Add( outreward );
		}
		for( int i=0; i<reward.itemList.Count; ++i )
		{
			itemPackObj<itemBase> itd						= reward.itemList[ i ];
			itemBase itdd									= itd.item_data;
			waveReward outreward							= new waveReward();
			outreward.ziyuanSort							= 1;
			outreward.name									= itdd.itemRef.name;
			outreward.number								= "" + itd.count;
			outreward.quality								= itdd.itemRef.quality;
			outreward.altasName							= itdd.itemRef.icon_atlas;
			outreward.spriteName							= itdd.itemRef.icon_spriteName;
			waveRewardBuffList.Add( outreward );
		}
		for( int i=0; i<reward.list_soul.Count; ++i )
		{
			itemPackObj<itemResourcesData> itd				= reward.list_soul[ i ];
			itemResourcesData itdd							= itd.item_data;
			waveReward outreward							= new waveReward();
			outreward.ziyuanSort							= 1;
			outreward.name									= itdd.name;
			outreward.number								= "" + itd.count;
			outreward.quality								= itdd.quality;
			outreward.altasName							= itdd.icon_atlas;
			outreward.spriteName							= itdd.icon_spriteName;
			waveRewardBuffList.Add( outreward );
		}
		// Single-object rewards are shown with a count of 1.
		if( reward.thisGodEquip != null )
		{
			godEquipData itd								= reward.thisGodEquip;
			waveReward outreward							= new waveReward();
			outreward.ziyuanSort							= 1;
			outreward.name									= itd.name;
			outreward.number								= "" + 1;
			outreward.quality								= itd.quality;
			outreward.altasName							= itd.icon_atlas;
			outreward.spriteName							= itd.icon_spriteName;
			waveRewardBuffList.Add( outreward );
		}
		if( reward.thisBaby != null )
		{
			normalRoleBase itd								= reward.thisBaby;
			waveReward outreward							= new waveReward();
			outreward.ziyuanSort							= 1;
			outreward.name									= itd.nickName;
			outreward.number								= "" + 1;
			outreward.quality								= itd.prop.quality;
			outreward.altasName							= itd.prop.icon_atlas;
			outreward.spriteName							= itd.prop.icon_spriteName;
			waveRewardBuffList.Add( outreward );
		}
	}

	/// <summary>
	/// Switches the wave panel to its "wave/total" form, for example "3/10".
	/// </summary>
	public void showWaveCount( bool show, int wave, int tolWave )
	{	
		waveCountPanel.gameObject.SetActive( show );
		TweenScale ts2						= waveCountPanel.transform.FindChild( "BG_Animation" ).GetComponent<TweenScale>();
		TweenAlpha ta2						= ts2.gameObject.GetComponent<TweenAlpha>();
		if( show )
		{
			TweenScale ts	            		= waveCountPanel.transform.FindChild( "Panel_Num" ).GetComponent<TweenScale>();
			UILabel numLab		        	= waveCountPanel.transform.FindChild( "Panel_Num/Label" ).GetComponent<UILabel>();
			UILabel unitLab		        	= waveCountPanel.transform.FindChild( "Panel_Num/Label_Unit" ).GetComponent<UILabel>();
			UILabel leftLab			        = waveCountPanel.transform.FindChild( "Panel_Num/Label_LeftTime" ).GetComponent<UILabel>();
			UILabel leftTitleLab	        	= waveCountPanel.transform.FindChild( "Panel_Num/Label_LeftTimeTitle" ).GetComponent<UILabel>();
			numLab.gameObject.SetActive( true );
			unitLab.gameObject.SetActive( true );
			leftLab.gameObject.SetActive( false );
			leftTitleLab.gameObject.SetActive( false );
			numLab.text							= wave + "/" + tolWave;
			ts.Reset();
			ts.Play( true );
		}
		// The background burst plays only when the panel is already fully opaque (alpha 0.99 or
		// more), so it does not flash while the HUD is still faded out; otherwise it is hidden.
		if( show && waveCountPanel.alpha >= 0.99f )
		{
			ts2.gameObject.SetActive( true );
			ts2.Reset();
			ts2.Play( true );
			ta2.Reset();
			ta2.Play( true );
		}
		else
		{
			ts2.gameObject.SetActive( false );
		}
	}
	
	
	/// <summary>
	/// Label and remaining seconds for the wave countdown. Update redraws the label and decrements
	/// the time while the label is active.
	/// </summary>
	private UILabel	waveLeftTimeLab		= null;
	private float		waveLeftTimeAge		= 0.0f;
	/// <summary>
	/// Switches the wave panel to its countdown form. The title text comes from the message
	/// configuration for id and is left unchanged when no entry exists. The countdown starts from
	/// time.
	/// </summary>
	public void showWaveTime( bool show, float time, int id )
	{
		waveCountPanel.gameObject.SetActive( show );
		TweenScale ts2						= waveCountPanel.transform.FindChild( "BG_Animation" ).GetComponent<TweenScale>();
		TweenAlpha ta2						= ts2.gameObject.GetComponent<TweenAlpha>();
		if( show )
		{
			UILabel numLab		            = waveCountPanel.transform.FindChild( "Panel_Num/Label" ).GetComponent<UILabel>();
			UILabel unitLab		            = waveCountPanel.transform.FindChild( "Panel_Num/Label_Unit" ).GetComponent<UILabel>();
			UILabel leftLab	                 	= waveCountPanel.transform.FindChild( "Panel_Num/Label_LeftTime" ).GetComponent<UILabel>();
			UILabel leftTitleLab		        = waveCountPanel.transform.FindChild( "Panel_Num/Label_LeftTimeTitle" ).GetComponent<UILabel>();
			numLab.gameObject.SetActive( false );
			unitLab.gameObject.SetActive( false );
			leftLab.gameObject.SetActive( true );
			leftTitleLab.gameObject.SetActive( true );
			waveLeftTimeLab						= leftLab;
			xdBattleEventMsgDb cfg				= fightMessage.Ins.getCfg( id );
			if( cfg != null )
			{
				leftTitleLab.text					= cfg.msg;
			}
			setTimeValueShow( (int)time, leftLab );
			waveLeftTimeAge					= time;
			
			TweenScale ts						= waveCountPanel.transform.FindChild( "Panel_Num" ).GetComponent<TweenScale>();
			ts.Reset();
			ts.Play( true );
		}
		if( show && waveCountPanel.alpha >= 0.99f )
		{
			ts2.gameObject.SetActive( true );
			ts2.Reset();
			ts2.Play( true );
			ta2.Reset();
			ta2.Play( true );
		}
		else
		{
			ts2.gameObject.SetActive( false );
		}
	}
	
	#region alpha的渐变效果
	/// <summary>
	/// fAlphaOutTime raises HUD alpha from 0 to 1 and fAlphaInTime lowers it from 1 to 0. Both
	/// share alphaOutTime and alphaOutAge, so each setter clears the other flag. The two Juqing
	/// flags work the same way for the dialogue panel.
	/// </summary>
	private bool									fAlphaOutTime = false;
	private bool									fAlphaInTime = false;
	private bool									fAlphaJuqingOutTime = false;
	private bool									fAlphaJuqingInTime = false;
	/// <summary>
	/// Whether the dialogue panel itself should be activated and driven during a fade.
	/// </summary>
	private bool									fShowjuqingPanel = false;
	private float									alphaOutTime	= 0.0f;
	private float									alphaOutAge		= 0.0f;
	private float									alphaJuqingOutTime	= 0.0f;
	private float									alphaJuqingOutAge		= 0.0f;
	
	/// <summary>
	/// Starts a fade that makes the HUD visible over time seconds, and unpauses the game and opens
	/// input first.
	/// </summary>
	public void setDialogAlphaOut( float time )
	{
		pauseGameMgr.pauseGame( false );
		enableDialog( true );
		fAlphaOutTime		= true;
		fAlphaInTime		= false;
		alphaOutTime		= time;
		alphaOutAge			= 0.0f;
	}
	
	/// <summary>
	/// Starts a fade that hides the HUD over time seconds and blocks input.
	/// </summary>
	public void setDialogAlphaSlowIn( float time )
	{
		pauseGameMgr.pauseGame( false );
		enableDialog( false );
		fAlphaInTime			= true;
		fAlphaOutTime		= false;
		alphaOutTime		= time;
		alphaOutAge			= 0.0f;
	}
	
	public void setJuqingDialogAlphaOut( float time )
	{
		setJuqingDialogAlphaOut( time, true );
	}
	
	/// <summary>
	/// Starts a fade that makes the dialogue panel visible. With showjuqingPanel the alpha restarts
	/// from 0 and the panel is activated on the first processing tick.
	/// </summary>
	public void setJuqingDialogAlphaOut( float time, bool showjuqingPanel )
	{
		pauseGameMgr.pauseGame( false );
		enableDialog( false );
		fAlphaJuqingOutTime	= true;
		fAlphaJuqingInTime	= false;
		alphaJuqingOutTime	= time;
		alphaJuqingOutAge		= 0.0f;
		if( showjuqingPanel )
			juqingPanel.alpha = 0.0f;
		fShowjuqingPanel		= showjuqingPanel;
	}
	
	public void setJuqingDialogAlphaIn( float time )
	{
		setJuqingDialogAlphaIn( time, true );
	}
	
	/// <summary>
	/// Starts a fade that hides the dialogue panel; the panel is deactivated when the fade
	/// completes.
	/// </summary>
	public void setJuqingDialogAlphaIn( float time, bool showjuqingPanel )
	{
		pauseGameMgr.pauseGame( false );
		enableDialog( true );
		fAlphaJuqingOutTime	= false;
		fAlphaJuqingInTime	= true;
		alphaJuqingOutTime	= time;
		alphaJuqingOutAge		= 0.0f;
		if( showjuqingPanel )
			juqingPanel.alpha = 1.0f;
		fShowjuqingPanel		= showjuqingPanel;
	}
	
	/// <summary>
	/// Hides the HUD at once, keeping the tutorial panel as it is, blocks input, and cancels any
	/// fade-up in progress.
	/// </summary>
	public void setDialogAlphaIn()
	{
		enableDialog( false );
		for( int i=0; i<battleMainPanelList.Count; ++i )
		{
			if( battleMainPanelList[ i ].gameObject.name != "Panel_Training" )
			{
				battleMainPanelList[ i ].alpha = 0.0f;
			}
		}
		xdMiniMapObject.setMiniMapAlpha( 0.0f );
		fAlphaOutTime					= false;
	}
	
	/// <summary>
	/// True while a fade-up of the HUD is in progress.
	/// </summary>
	public bool isInAlphaOut()
	{
		return fAlphaOutTime;
	}
	#endregion
	
	#region alpha的渐变效果的update
	/// <summary>
	/// Each fade turns elapsed time into a 0..1 fraction and clamps it. A duration below 0.0001 s
	/// jumps straight to the end, so there is no division by zero. For example, with a 0.5 s fade
	/// after 0.2 s the fraction is 0.4; a fade-down uses 1 minus that, which is 0.6.
	/// </summary>
	private void setDialogAlphaOutProcess()
	{
		if( fAlphaOutTime )
		{
			alphaOutAge					+= Time.deltaTime;
			if( alphaOutAge >= alphaOutTime )
			{
				alphaOutAge				= alphaOutTime;
				fAlphaOutTime			= false;
				fxOnGuiList.Clear();
			}
			float alp					= alphaOutTime < 0.0001f ? 1.0f : alphaOutAge / alphaOutTime;
			alp							= alp > 1.0f ? 1.0f : alp;
			
			for( int i=0; i<battleMainPanelList.Count; ++i )
			{
				if( battleMainPanelList[ i ].gameObject.name != "Panel_Training" )
				{
					battleMainPanelList[ i ].alpha = alp;
				}
			}
			// Besides the panels, the skill-button effects, the gray portrait materials, the
			// event-message layer and the minimap all follow the same alpha so the whole HUD moves
			// together.
			for( int i=0; i<4; ++i )
			{
				xd_ui_skillBtn skBtn	= xd_ui_skillBtn.getLogic( jiNengList[ i ] );
				skBtn.setFxAlpha( alp );
			}
			Color startCol				= Color.white;
			startCol.a					= alp;
			for( int i=0; i<5; ++i )
			{
				xd_ui_HeroBtn hrBtn		= xd_ui_HeroBtn.getLogic( chongWuHeroList[ i ] );
				if( hrBtn.grayMtl != null )
					hrBtn.grayMtl.SetColor( "_Color", startCol );
			}
			xd_ui_HeroBtn hrBtn2		= mySelfHero.GetComponent<xd_ui_HeroBtn>();
			if( hrBtn2.grayMtl != null )
				hrBtn2.grayMtl.SetColor( "_Color", startCol );
			xdBattleEventMessageMgr.inst.setExAlpha( alp );
			xdMiniMapObject.setMiniMapAlpha( alp );
		}

		if( fAlphaInTime )
		{
			alphaOutAge					+= Time.deltaTime;
			if( alphaOutAge >= alphaOutTime )
			{
				alphaOutAge				= alphaOutTime;
				fAlphaInTime				= false;
			}
			float alp					= alphaOutTime < 0.0001f ? 1.0f : alphaOutAge / alphaOutTime;
			alp							= alp > 1.0f ? 1.0f : alp;
			alp							= 1.0f - alp;
			for( int i=0; i<battleMainPanelList.Count; ++i )
			{
				if( battleMainPanelList[ i ].gameObject.name != "Panel_Training" )
				{
					battleMainPanelList[ i ].alpha = alp;
				}
			}
			for( int i=0; i<4; ++i )
			{
				xd_ui_skillBtn skBtn	= xd_ui_skillBtn.getLogic( jiNengList[ i ] );
				skBtn.setFxAlpha( alp );
			}
			Color startCol				= Color.white;
			startCol.a					= alp;
			for( int i=0; i<5; ++i )
			{
				xd_ui_HeroBtn hrBtn		= xd_ui_HeroBtn.getLogic( chongWuHeroList[ i ] );
				if( hrBtn.grayMtl != null )
					hrBtn.grayMtl.SetColor( "_Color", startCol );
			}
			xd_ui_HeroBtn hrBtn2		= mySelfHero.GetComponent<xd_ui_HeroBtn>();
			if( hrBtn2.grayMtl != null )
				hrBtn2.grayMtl.SetColor( "_Color", startCol );
			xdBattleEventMessageMgr.inst.setExAlpha( alp );
			xdMiniMapObject.setMiniMapAlpha( alp );
		}
		
		
		// The dialogue panel is activated lazily on the first tick of its fade-up rather than when
		// the fade is requested.
		if( fAlphaJuqingOutTime )
		{
			if( juqingPanel.gameObject.activeInHierarchy != true && fShowjuqingPanel )
				juqingPanel.gameObject.SetActive( true );
			alphaJuqingOutAge					+= Time.deltaTime;
			if( alphaJuqingOutAge >= alphaJuqingOutTime )
			{
				alphaJuqingOutAge				= alphaJuqingOutTime;
				fAlphaJuqingOutTime				= false;
			}
			float alp							= alphaJuqingOutTime < 0.0001f ? 1.0f : alphaJuqingOutAge / alphaJuqingOutTime;
			alp									= alp > 1.0f ? 1.0f : alp;
			juqingPanel.alpha						= alp;
		}
		
		if( fAlphaJuqingInTime )
		{
			alphaJuqingOutAge					+= Time.deltaTime;
			if( alphaJuqingOutAge >= alphaJuqingOutTime )
			{
				alphaJuqingOutAge				= alphaJuqingOutTime;
				fAlphaJuqingInTime				= false;
				juqingPanel.gameObject.SetActive( false );
			}
			float alp							= alphaJuqingOutTime < 0.0001f ? 1.0f : alphaJuqingOutAge / alphaJuqingOutTime;
			alp									= alp > 1.0f ? 1.0f : alp;
			alp									= 1.0f - alp;
			juqingPanel.alpha						= alp;
		}
	}
	#endregion
	#region 主角剧情的对话
	
	/// <summary>
	/// Called by the block overlay's button message. A tap counts only while lines are being shown
	/// (state 2).
	/// </summary>
	private void onJuqingNextPage()
	{
		if( juqingState == 2 )
			juqingUserPutin = true;
	}
	/// <summary>
	/// Whether the block overlay was up when the cutscene began; state 4 restores it.
	/// </summary>
	public bool									juqingSaveDialogBlock;
	public bool									juqingUserPutin;
	/// <summary>
	/// Cutscene state: 0 idle, 1 waiting for HUD fades to finish, 2 showing lines, 3 restoring the
	/// camera, 4 finishing.
	/// </summary>
	private int									juqingState			= 0;
	private int									dangqianjuqingIdx	= 0;
	private float									juqingAge			= 0.0f;
	private float									juqingDuibaiAge		= 0.0f;
	public delegate void notifyJuqingOverFunc();
	private notifyJuqingOverFunc					juqingOverFunc;
	private List<juqingData_>						juqingDataList;
	private GameObject							lastJujiaoRole		= null;
	/// <summary>
	/// A null or empty line list is ignored. Otherwise the run starts in state 1, remembers the
	/// camera's current follow target so it can be restored, and closes all GUI effects.
	/// </summary>
	public void setJuqingBegin( notifyJuqingOverFunc overEvent, List<juqingData_> _juqingDataList )
	{
		if( _juqingDataList == null || _juqingDataList.Count < 1 )
			return ;
		
		juqingSaveDialogBlock	= blockDialog.activeInHierarchy;
		juqingState				= 1;
		juqingAge				= 0.0f;
		juqingDuibaiAge			= 0.0f;
		dangqianjuqingIdx		= 0;
		juqingDuihuaMainRole	= null;
		juqingOverFunc			= overEvent;
		
		juqingDataList			= _juqingDataList;
		
		lastJujiaoRole			= cameraControl.inst.footman;
		
		//删除全部特效
		for( int i=0; i<fxOnGuiList.Count; ++i )
		{
			fxOnGuiList[ i ].closeFx();
		}
	}
	/// <summary>
	/// Advances the cutscene by one step each frame from Update.
	/// </summary>
	private void processJuqing()
	{
		switch( juqingState )
		{
		case 0:
			break;
		case 1:
			// Waits until no HUD fade is running, so the slow fade-out does not fight a fade still
			// in progress.
			if( fAlphaOutTime || fAlphaInTime )
				break;
			
			setDialogAlphaSlowIn( 0.5f );
			juqingUserPutin			= false;
			juqingState				= 2;
			break;
		case 2:
			// About 1 s after the HUD starts fading out, the dialogue panel fades in with the
			// first line. juqingAge is then set to -100, which stops this timer and lets the tap
			// handling below run from then on.
			if( juqingAge >= 0.0f )
			{
				juqingAge			+= Time.deltaTime;
			}
			if( juqingAge > 1.0f )
			{
				setJuqingDialogAlphaOut( 0.5f );
				setJuqingDuibai( dangqianjuqingIdx );
				dangqianjuqingIdx	+= 1;
				juqingAge			= -100.0f;
			}
			if( juqingAge >= 0.0f )
				break;
			
			juqingDuibaiAge			+= Time.deltaTime;
			if( juqingUserPutin && juqingDuibaiAge > 0.3f )
			{
				juqingDuibaiAge		= 0.0f;
				juqingUserPutin		= false;
				if( dangqianjuqingIdx < juqingDataList.Count )
				{
					setJuqingDuibai( dangqianjuqingIdx );
					dangqianjuqingIdx	+= 1;
				}
				else
				{
					juqingState			= 3;
				}
			}
			break;
		case 3:
			cameraControl.inst.setTexieCameraOnFootMan( null, false, false );
			cameraControl.inst.setAnimFootman( lastJujiaoRole, 0.3f );
			juqingState				= 4;
			break;
		case 4:
			// Fades the HUD back in and the dialogue panel out, each over 1 s. The input state
			// saved at the start then overrides the one setDialogAlphaOut just set, and the
			// completion callback runs last.
			setDialogAlphaOut( 1.0f );
			setJuqingDialogAlphaIn( 1.0f );
			juqingState				= 0;
			
			enableDialog( !juqingSaveDialogBlock );
			
			if( juqingOverFunc != null )
			{
				juqingOverFunc();
			}
			
			break;
		}
	}
	
	private xdBaseRoleLogic juqingDuihuaMainRole = null;
	/// <summary>
	/// Shows one line: the text comes from the SayId configuration, and the camera gives a close-up
	/// of the speaker.
	/// </summary>
	private void setJuqingDuibai( int idx )
	{
		juqingData_ jqd		= juqingDataList[ idx ];
		
		//语句解析
		xdBattleEventMsgDb cfg	= fightMessage.Ins.getCfg( jqd.SayId );
		if( cfg != null || jqd.showRole != null )
		{
			if( cfg != null )
				juqingDuihuaContant.text = cfg.msg;
			//角色设置
			if( xdBaseRoleLogic.mainPlayer.checkTargetRelative( jqd.showRole ) == xdRolePropSpc.enuXdCampState.alliance )
			{
				if( juqingDuihuaMainRole == null || ( juqingDuihuaMainRole != null && juqingDuihuaMainRole != jqd.showRole ) )
				{
					//先找到一个活的战友
					if( jqd.showRole.isRoleDead() || jqd.showRole.mRecycleFlag )
					{
						List<xdMapZoneSpc.zoneObjectTyp> rbList	= sceneZoneManager.inst.zoneRBObjList;
						xdBaseRoleLogic				nextLg	= null;
						for( int i=0; i<rbList.Count; ++i )
						{
							nextLg						= rbList[ i ].ftLg as xdBaseRoleLogic;
							if( nextLg != jqd.showRole
							   && jqd.showRole.checkTargetRelative( nextLg ) == xdRolePropSpc.enuXdCampState.alliance
							   && !nextLg.isRoleDead() && !nextLg.mRecycleFlag )
							{
								juqingDuihuaMainRole	= nextLg;
								break;
							}
						}
					}
					else
					{
						juqingDuihuaMainRole			= jqd.showRole;
					}
				}
				juqingDuihuaRoleName.text						= "[f2f2f2]" + juqingDuihuaMainRole.propIO.propName + ":";
				cameraControl.inst.setTexieCameraOnFootMan( juqingDuihuaMainRole.footMan, true, true );
			}
			else
			{
				// An enemy speaker is stopped in place and its name is tagged in red.
				jqd.showRole.setActionStop();
				juqingDuihuaRoleName.text						= "[e61717]" + jqd.showRole.propIO.propName + ":";
				cameraControl.inst.setTexieCameraOnFootMan( jqd.showRole.footMan, true, true );
			}
		}
	}
	#endregion
	
	
	
	#region 公用的UI事件
	//在外部调用的时候，Idx是从0开始的
	public void setRoleEyeIcon( int idx )
	{
		for( int i=0; i<7; ++i )
		{
			if( eyeIcon[ i ].gameObject.activeInHierarchy && idx == i )
				continue;
			
			eyeIcon[ i ].gameObject.SetActive( false );
		}
		if( idx > -1 && idx < 7 )
		{
			eyeIcon[ idx ].gameObject.SetActive( true );
			eyeIcon[ idx ].Reset();
			eyeIcon[ idx ].Play( true );
		}
	}
	
	/// <summary>
	/// Simulates a press and release on a portrait button: idx 0 or below means the player's own
	/// portrait, and 1..5 map to companion slots 0..4.
	/// </summary>
	public void setRoleEye( int idx )
	{
		if( idx < 1 )
		{
			mySelfHero.GetComponent<xd_ui_HeroBtn>().OnPress( true );
			mySelfHero.GetComponent<xd_ui_HeroBtn>().OnPress( false );
		}
		else
		{
			chongWuHeroList[ idx-1 ].transform.FindChild( "Box_hero" ).GetComponent<xd_ui_HeroBtn>().OnPress( true );
			chongWuHeroList[ idx-1 ].transform.FindChild( "Box_hero" ).GetComponent<xd_ui_HeroBtn>().OnPress( false );
		}
	}
	
	/// <summary>
	/// Returns the first active highlight slot, or -1 if none is active.
	/// </summary>
	public int getRoleEyeIconIdx()
	{
		for( int i=0; i<7; ++i )
		{
			if( eyeIcon[ i ] != null && eyeIcon[ i ].gameObject.activeInHierarchy )
				return i;
		}
		return -1;
	}
	private double curXue = 0.0;
	private double maxXue = 0.0;
	/// <summary>
	/// Last displayed health values. A value is replaced only when the new one differs by at least
	/// 1000 (for values above 9999) or at least 1 (otherwise). For example, 12000 against a stored
	/// 11500 is a change of 500, so the stored value stays the same.
	/// </summary>
	private double oldcurXue = 0.0;
	private double oldmaxXue = 0.0;
	/// <summary>
	/// The maximum is raised to at least 1 so the slider division is always defined, and a current
	/// value below 1 counts as 0. For example, 250 of 1000 sets the slider to 0.25. The stat labels
	/// are optional and are skipped when not bound.
	/// </summary>
	public void setMeHealthValue( xdRolePropIOPut propIO )
	{
		curXue				= propIO.getAgeHealthProp();
		maxXue				= propIO.getFinalHealthProp();
		if( maxXue < 1 )
			maxXue			= 1;
		if( curXue < 1 )
			curXue			= 0;
		
		if( curXue > 9999.0f )
		{
			if( curXue - oldcurXue >= 1000.0f || oldcurXue - curXue >= 1000.0f )
				oldcurXue			= curXue;
		}
		else
		{
			if( curXue - oldcurXue >= 1.0f || oldcurXue - curXue >= 1.0f )
				oldcurXue			= curXue;
		}
		if( maxXue > 9999.0f )
		{
			if( maxXue - oldmaxXue >= 1000.0f || oldmaxXue - maxXue >= 1000.0f )
				oldmaxXue			= maxXue;
		}
		else
		{
			if( maxXue - oldmaxXue >= 1.0f || oldmaxXue - maxXue >= 1.0f )
				oldmaxXue			= maxXue;
		}
		
		
		if( labAttack != null )
		{
			labAttack.text			= ( (int)propIO.getFinalProp( xdRolePropSpc.enuXdRoleProp.rpAttack ) ).ToString();
		}
		if( labDef != null )
		{
			labDef.text				= ( (int)propIO.getFinalProp( xdRolePropSpc.enuXdRoleProp.rpDefense ) ).ToString();
		}
		if( labMDef != null )
		{
			labMDef.text				= ( (int)propIO.getFinalProp( xdRolePropSpc.enuXdRoleProp.rpMagicDefense ) ).ToString();
		}
		if( labLv )
		{
			labLv.text				= ( (int)propIO.getFinalProp( xdRolePropSpc.enuXdRoleProp.rpLevel ) ).ToString();
		}


		meXuetiao.sliderValue		= (float)( curXue / maxXue );
	}
	
	/// <summary>
	/// Registered by setMeHeadPic. When the main player dies, the portrait switches to the gray
	/// atlas copy and the dead background; on revival it switches back. Nothing happens if the
	/// needed atlas does not exist.
	/// </summary>
	void onTrackRoleDead( xdBaseRoleLogic whoDead, bool liveOrDead )
	{
		if( liveOrDead == false )
		{
			if( xdBaseRoleLogic.mainPlayer == whoDead && meGrayAtlas )
			{
				meTouXiang.atlas		= meGrayAtlas;
				meLiveBG.gameObject.SetActive( false );
				meDeadBG.gameObject.SetActive( true );
			}
		}
		else
		{
			if( xdBaseRoleLogic.mainPlayer == whoDead && meDefaultAtlas )
			{
				meTouXiang.atlas		= meDefaultAtlas;
				meLiveBG.gameObject.SetActive( true );
				meDeadBG.gameObject.SetActive( false );
			}
		}
	}
	
	//角色bug状态的时候
	public void onByForbidSkill( xdBaseRoleLogic lg, bool open )
	{
		if( meLg == lg )
		{
			for( int i=0; i<4; ++i )
			{
				if( jiNengList[ i ] )
				{
					xd_ui_skillBtn		skBtn		= xd_ui_skillBtn.getLogic( jiNengList[ i ] );
					xdSkillBase skill =	 skBtn.getInBtnSkill();
					if(skill!=null)
					{
						skBtn.setSkillGrayUI( !open || ( skill.forbidStartSkill || skill.forbidStartSkill2 ) );
					}

					if( meLg.isRoleDead() || meLg.mRecycleFlag )
					{
						skBtn.setSkillGrayUI2( true );
					}
					else
					{
						skBtn.setSkillTubiaoGray( false );
					}
				}
			}
		}
	}
	
	private Shader meDefaultShdr;
	private Shader meGrayShdr;
	private Material meGrayMtl;
	private UIAtlas meGrayAtlas;
	private UIAtlas meDefaultAtlas;
	private xdBaseRoleLogic meLg;
	/// <summary>
	/// Sets the player portrait, falling back to the default icon atlas and sprite when the role's
	/// atlas cannot be found. A gray copy of the atlas and its material is built for the death
	/// state. The role gets death and skill-forbid callbacks.
	/// </summary>
	public void setMeHeadPic( xdBaseRoleLogic roleLg, roleBaseData rBD )
	{
		meDefaultAtlas				= lgAtlasMag.inst.GetThisAtlas( rBD.icon_atlas );
		meTouXiang.atlas				= meDefaultAtlas;
		meTouXiang.spriteName		= rBD.icon_spriteName;

		meLiveBG.gameObject.SetActive( true );
		meDeadBG.gameObject.SetActive( false );

		if( meTouXiang.atlas == null )
		{
			meDefaultAtlas			= lgAtlasMag.inst.GetThisAtlas( lgAtlasMag.anlyDefaultIconAtlasName() );
			meTouXiang.atlas			= meDefaultAtlas;
			meTouXiang.spriteName	= lgAtlasMag.anlyDefaultIconName();
		}
		
		
		if( meTouXiang.atlas.spriteMaterial )
		{
			if( meDefaultShdr == null )
			{
				// The two shaders are looked up once and cached.
				meDefaultShdr				= Shader.Find( "Unlit/Transparent Colored" );
				meGrayShdr				= Shader.Find( "Custom/TransparentGray" );
			}
			if( meGrayAtlas != null )
			{
				// The previous gray copies are destroyed before new ones are made, so repeated
				// calls do not accumulate atlases and materials.
				Destroy( meGrayAtlas );
				Destroy( meGrayMtl );
			}
			meGrayAtlas				= Instantiate( meTouXiang.atlas ) as UIAtlas;
			meGrayMtl					= Instantiate( meTouXiang.atlas.spriteMaterial ) as Material;
			meGrayMtl.shader			= meGrayShdr;
			meGrayAtlas.spriteMaterial	= meGrayMtl;
		}
		else
		{
			meGrayAtlas				= null;
			meGrayMtl					= null;
		}
		
		meLg								= roleLg;
		
		meLg.nXzFuncByDeadList.Add( onTrackRoleDead );
		meLg.nXzFuncByForbidSkillList.Add( onByForbidSkill );
	}
	
	int mut = 0; //分钟
	int yuSec = 0; //余秒
	static Dictionary<string, int> dm = new Dictionary<string, int>();  
	/// <summary>
	/// Splits seconds into two-digit minutes and seconds, for example 125 becomes "02" and "05".
	/// Negative input shows as zero.
	/// </summary>
	public void setBattleTimeValue( int sec )
	{
		if( sec < 0 )
			sec				= 0;
		
		mut				= sec / 60;
		yuSec			= sec % 60;
		labTimeMits.text		= mut.ToString( "00" );
		labTimeSec.text		= yuSec.ToString( "00" );
	}
	
	/// <summary>
	/// Writes seconds as "mm:ss" into the given label, for example 125 becomes "02:05" and negative
	/// input becomes "00:00".
	/// </summary>
	public void setTimeValueShow( int sec, UILabel mis_Sec )
	{
		if( sec < 0 )
			sec				= 0;
		
		int id_mut				= sec / 60;
		int id_sec			= sec % 60;
		mis_Sec.text		= id_mut.ToString( "00" ) + ":" + id_sec.ToString( "00" );
	}
	
	/// <summary>
	/// A negative subLevel shows the bare name; otherwise it is appended in brackets, for example
	/// "name(2)".
	/// </summary>
	public void setBattleStageName( string name, int subLevel )
	{
		if( subLevel < 0 )
		{
			labStageName.text		= name;
		}
		else
		{
			labStageName.text		= name + "(" + subLevel + ")";
		}
	}
	
	/// <summary>
	/// Next free companion portrait slot, from 0 to 4. Once five heroes are placed, further calls
	/// return without doing anything.
	/// </summary>
	private int chongWuHeroCount = 0;
	public void addSetHeroHeadPic( xdBaseRoleLogic roleLg, normalRoleBase nrb )
	{
		if( chongWuHeroCount > 4 )
			return ;
		
		roleBaseData rBD		= nrb.prop;
		chongWuHeroList[ chongWuHeroCount ].SetActive( true );
		xd_ui_HeroBtn hrBtn	= xd_ui_HeroBtn.getLogic( chongWuHeroList[ chongWuHeroCount ] );
		hrBtn.settingMy( roleLg, rBD );
		hrBtn.setTubiaoStyleName( rBD.icon_atlas, rBD.icon_spriteName );
		
		chongWuHeroCount		+= 1;
	}
	/// <summary>
	/// The supporter hero takes slot 4 without advancing the counter, so it shares that slot with a
	/// fifth regular hero.
	/// </summary>
	public void addSetZhiyuanHeroHeadPic( xdBaseRoleLogic roleLg, normalRoleBase nrb )
	{
		if( chongWuHeroCount > 4 )
			return ;
		
		roleBaseData rBD		= nrb.prop;
		chongWuHeroList[ 4 ].SetActive( true );
		xd_ui_HeroBtn hrBtn	= xd_ui_HeroBtn.getLogic( chongWuHeroList[ 4 ] );
		hrBtn.settingMy( roleLg, rBD );
		hrBtn.setTubiaoStyleName( rBD.icon_atlas, rBD.icon_spriteName );
	}
	
	public void addSetNpcHeroHeadPic( xdBaseRoleLogic roleLg, normalRoleBase nrb )
	{
		roleBaseData rBD		= nrb.prop;
		npcHero.SetActive( true );
		xd_ui_HeroBtn hrBtn	= xd_ui_HeroBtn.getLogic( npcHero );
		hrBtn.settingMy( roleLg, rBD );
		hrBtn.setTubiaoStyleName( rBD.icon_atlas, rBD.icon_spriteName );
	}
	
	/// <summary>
	/// Applies the fake-hidden state to all four skill buttons.
	/// </summary>
	public void setSkillHiddenFake( bool hide )
	{
		for( int i=0; i<4; ++i )
		{
			xd_ui_skillBtn		skBtn		= xd_ui_skillBtn.getLogic( jiNengList[ i ] );
			skBtn.setHiddenFake( hide );
		}
	}
	
	/// <summary>
	/// Static-click skills and null skills get no button, and nothing is added once jiNengCount is
	/// above 3. The skill's position in the user skill list decides whether the button refers to it
	/// by index (non-aura skills with saOrg auto mode) or holds the skill object directly with
	/// index -1; a saOrg skill missing from that list is skipped. The slot is filled and the
	/// counter moves down one.
	/// </summary>
	public void addSetSkillHeadPic( xdSkillBase skill, int idx, List<xdSkillBase> userSkillList )
	{
		if( skill && skill.clickMode == xdSkillNpc.skillClickMode.scStatic )
		{
			return ;
		}
		
		if( jiNengCount > 3 || skill == null )
			return ;
		else
		{
			normalSkillCount		= -1;
			
			for( int i=0; i<userSkillList.Count; ++i )
			{
				xdSkillBase skk		= userSkillList[ i ];
				if( skill == skk )
				{
					normalSkillCount	= i;
					break;
				}
			}
		}
		
		if( normalSkillCount == -1 )
			if( skill.autoClickMode == xdSkillNpc.skillAutoMode.saOrg )
				return ;
		
		
		// In watch mode the button is configured but stays hidden; setBattleUIMode shows it when
		// the mode changes back.
		if( xdBaseRoleLogic.viewMode == false )
			jiNengList[ jiNengCount ].SetActive( true );
		else
			jiNengList[ jiNengCount ].SetActive( false );
		
		xd_ui_skillBtn		skBtn		= xd_ui_skillBtn.getLogic( jiNengList[ jiNengCount ] );
		if( skill.clickMode != xdSkillNpc.skillClickMode.scAura && skill.autoClickMode == xdSkillNpc.skillAutoMode.saOrg )
		{
			skBtn.skillIdx		= normalSkillCount;
		}
		else
		{
			skBtn.skillIdx		= -1;
			skBtn.curSkill		= skill;
		}
		
		skBtn.initSkillBtn();
		skBtn.setSkillTubiaoStyleName( skill.skTpl.icon_atlas, skill.skTpl.icon_spriteName );
		meLg.nXzFuncByUseSkillList.Add( skBtn.onPressSkill );
		
		jiNengIdx[ jiNengCount ]	= idx;
		saveSkill[ jiNengCount ]	= skill;
		jiNengCount				-= 1;
	}
	
	/// <summary>
	/// Rebinds the skill bar to another role. It clears all four buttons and the old role's
	/// callbacks, detaches shoot and cancel callbacks from the new role's skills, moves the
	/// skill-forbid callback to the new role, adds its skills, then re-syncs cooldowns and gray
	/// states.
	/// </summary>
	public void switchRoleSkillOnUI( xdBaseRoleLogic thisRoleLogic )
	{
		if( thisRoleLogic == null )
			return ;
		
		jiNengCount		= 3;
		normalSkillCount	= 3;
		
		for( int i=0; i<4; ++i )
		{
			saveSkill[ i ]		= null;
			xd_ui_skillBtn		skBtn		= xd_ui_skillBtn.getLogic( jiNengList[ i ] );
			if( meLg != null )
			{
				meLg.nXzFuncByUseSkillList.Remove( skBtn.onPressSkill );
			}
			skBtn.resetSkillBtn();
		}
		for( int i=0; i<thisRoleLogic.mSkillTolList.Count; ++i )
		{
			if( thisRoleLogic.mSkillTolList[ i ] != null )
			{
				thisRoleLogic.mSkillTolList[ i ].mCallBackSkillShoot	= null;
				thisRoleLogic.mSkillTolList[ i ].mCallBackSkillCancel	= null;
			}
		}
		
		if( meLg != null )
		{
			meLg.nXzFuncByForbidSkillList.Remove( onByForbidSkill );
			meLg = null;
		}
		meLg					= thisRoleLogic;
		meLg.nXzFuncByForbidSkillList.Add( onByForbidSkill );
		
		//从后面加入自己的技能
		for( int i=3; i>-1 && i<thisRoleLogic.mSkillTolList.Count; --i )
		{
			
			inst.addSetSkillHeadPic( thisRoleLogic.mSkillTolList[ i ], i, thisRoleLogic.mSkillList );
		}
		
		for( int i=0; i<4; ++i )
		{
			if( jiNengList[ i ].gameObject.activeInHierarchy )
			{
				xd_ui_skillBtn		skBtn		= xd_ui_skillBtn.getLogic( jiNengList[ i ] );
				skBtn.relocationSkillTime( thisRoleLogic );
			}
		}
		
		// Applies the new role's current forbid and death states to the freshly filled buttons.
		onByForbidSkill( meLg, true );
	}
	public void setBigGrayBoardShow( bool open )
	{
		panelDisable.SetActive( open );
	}
	
	//设置胜利界面
	public void setVictroyDialog( js_map_gain result )
	{
		resultWinDialog.SetActive( true );
		xd_ui_newGameWin.getLogic( resultWinDialog ).refreshInfo( result );
	}
	//DKP设置失败界面2
	public void setFaildDialogDKP( js_map_gain result )
	{
		resultWinDialog.SetActive(true);
		xd_ui_newGameWin.getLogic(resultWinDialog).refreshInfoDKP( result );
	}
	//设置失败界面
	public void setFaildDialog( int failedSort )
	{
		resultWinDialog.SetActive(true);
		xd_ui_newGameWin.getLogic(resultWinDialog).refreshInfoFail(failedSort);
	}

	//设置复活界面
	public void setRebornDialog( xd_ui_reborn.notifyUiRebornResult funcNy )
	{
		resultRebornDialog.SetActive( true );
		xd_ui_reborn.getLogic( resultRebornDialog ).showResult( funcNy, labTimeMits.text, labTimeSec.text );
	}

	//设置PvP胜利界面
	public void setPvPVictroyDialog( PKReward_ rw, bool _shengliTiaochu )
	{
		resultWinDialog.SetActive(true);
		xd_ui_newGameWin.getLogic(resultWinDialog).refreshInfoPk(rw, _shengliTiaochu);
	}

	//设置玩家进入PvP后选择跳过的失败界面
	public void setPvPFaildDialog( PKReward_ rw, int failedSort )
	{
		// The failure view is filled from failedSort alone; rw is not passed to it.
		resultWinDialog.SetActive( true );
		xd_ui_newGameWin.getLogic( resultWinDialog ).refreshInfoFail( failedSort );
	}

	//自由运用技能
	public void playSkill( int idx )
	{
		if( xdBaseRoleLogic.mainPlayer )
		{
			xdBaseRoleLogic.mainPlayer.setActionSkill( jiNengIdx[ idx ] );
		}
	}
	
	//选择最近敌人
	public void doShiftTarget()
	{
		ShiftTargetBtn.GetComponent<UI_AutoChooseEnemy>().OnClick();
	}
	
	//技能武障防器，心技体装
	public void doJihuo()
	{
		xd_ui_JihuoCDBtn jhBtn = JihuoBtn.transform.FindChild( "Box_Skill0" ).GetComponent<xd_ui_JihuoCDBtn>();
		jhBtn.OnPress( true );
		jhBtn.OnPress( false );
	}
	#endregion
	
	/// <summary>
	/// Removes this component and clears the singleton, so the next access to inst finds or creates
	/// a fresh one and runs Awake again.
	/// </summary>
	public void destroySelf()
	{
		Component self = GetComponent<xdBattleUIMgr>();
		if( self )
		{
			Destroy( self );
		}
		Inst = null;
	}
	/// <summary>
	/// Order matters: fades advance before the cutscene step, so a fade that ends this frame is
	/// seen as finished by state 1.
	/// </summary>
	void Update()
	{
		#region alpha的渐变效果的update
		setDialogAlphaOutProcess();
		#endregion
		#region 主角剧情浏览
		processJuqing();
		#endregion
		
		// Draws the current value first, then counts down. Below zero the label stays at "00:00";
		// for example, 65.7 s shows "01:05".
		if( waveLeftTimeLab != null && waveLeftTimeLab.gameObject.activeInHierarchy )
		{
			setTimeValueShow( (int)waveLeftTimeAge, waveLeftTimeLab );
			waveLeftTimeAge -= Time.deltaTime;
		}
		
		if( waveRewardBuffList.Count > 0 )
		{
			// An inactive panel means no popup is showing, so the head entry is laid out, the
			// slide starts from the right, and the frame returns; movement begins on the next
			// frame.
			if( waveRewardPanel.gameObject.activeInHierarchy == false )
			{
				waveRewardPanel.gameObject.SetActive( true );
				waveRewardPanel.transform.localPosition = waveRewardStartPos;
				waveRewardFlyAge = 0.0f;
				waveRewardWaitAge = 0.0f;
				waveRewardState = 1;
				
				
				waveReward buff = waveRewardBuffList[ 0 ];
				if( buff.ziyuanSort == 0 )
				{
					waveRewardResSubPanel.gameObject.SetActive( true );
					waveRewardItemSubPanel.gameObject.SetActive( false );
					UISprite iconPng = waveRewardResSubPanel.transform.FindChild( "Icon/IMG" ).GetComponent<UISprite>();
					UILabel nameLab = waveRewardResSubPanel.transform.FindChild( "Label_Name" ).GetComponent<UILabel>();
					UILabel numLab = waveRewardResSubPanel.transform.FindChild( "Label_Num" ).GetComponent<UILabel>();
					iconPng.atlas = lgAtlasMag.inst.GetThisAtlas( buff.altasName );
					iconPng.spriteName = buff.spriteName;
					iconPng.transform.localScale = new Vector3( 50, 50, 1 );
					nameLab.text = buff.name;
					numLab.text = buff.number;
				}
				else
				{
					waveRewardResSubPanel.gameObject.SetActive( false );
					waveRewardItemSubPanel.gameObject.SetActive( true );
					UISprite iconPng = waveRewardItemSubPanel.transform.FindChild( "Icon/IMG_Item0" ).GetComponent<UISprite>();
					UISprite iconBgPng = waveRewardItemSubPanel.transform.FindChild( "Icon/BG_Item0" ).GetComponent<UISprite>();
					UISprite iconFgPng = waveRewardItemSubPanel.transform.FindChild( "Icon/FG_Item0" ).GetComponent<UISprite>();
					UILabel nameLab = waveRewardItemSubPanel.transform.FindChild( "Label_ItemName" ).GetComponent<UILabel>();
					UILabel numLab = waveRewardItemSubPanel.transform.FindChild( "Label_Num" ).GetComponent<UILabel>();
					iconPng.atlas = lgAtlasMag.inst.GetThisAtlas( buff.altasName );
					iconPng.spriteName = buff.spriteName;
					// Frame and background sprites are indexed by quality, but the colour prefix
					// uses quality - 1, so item entries need a quality of at least 1.
					iconFgPng.spriteName = equipDefine.InventoryQuality_Head_Edge[ buff.quality ];
					iconBgPng.spriteName = equipDefine.InventoryQuality_Head_Bottom[ buff.quality ];
					nameLab.text = UIStringMag.inst.UI_QualityFrontColor[ buff.quality-1 ] + buff.name;
					numLab.text = buff.number;
				}
				return ;
			}
			
			switch( waveRewardState )
			{
			case 1:
				waveRewardFlyAge += Time.deltaTime;
				// Slides from the start position to the rest position over 0.4 s. On arrival it
				// shows the shine with a random first pause of 0.5 to 2 s and restarts the
				// particles from their beginning.
				float per = waveRewardFlyAge / waveRewardFlyTime;
				per = per > 1.0f ? 1.0f : per;
				if( waveRewardFlyAge >= waveRewardFlyTime )
				{
					waveRewardBgShine.gameObject.SetActive( true );
					waveRewardBgShine.transform.localPosition = waveRewardShineStart;
					waveRewardShineWaitTime = UnityEngine.Random.Range( 0.5f, 2.0f );
					if( waveRewardFx != null )
					{
						waveRewardFx.gameObject.SetActive( true );
						waveRewardFx.Stop();
						waveRewardFx.Simulate( 0.0f );
						waveRewardFx.Play();
					}
					waveRewardShineWaitAge = 0.0f;
					waveRewardWaitAge = 0.0f;
					waveRewardShineAge = 0.0f;
					waveRewardState = 2;
				}
				waveRewardPanel.transform.localPosition = Vector3.Lerp( waveRewardStartPos, waveRewardEndPos, per );
				break;
			case 2:
				// While holding, the shine sweeps once per random pause. After 5 s the popup snaps
				// to its rest position and the slide-out begins.
				waveRewardShineWaitAge += Time.deltaTime;
				if( waveRewardShineWaitAge >= waveRewardShineWaitTime )
				{
					waveRewardShineAge += Time.deltaTime;
					per = waveRewardShineAge / waveRewardShineTime;
					per = per > 1.0f ? 1.0f : per;
					if( waveRewardShineAge >= waveRewardShineTime )
					{
						waveRewardShineWaitTime = UnityEngine.Random.Range( 0.5f, 2.0f );
						waveRewardShineWaitAge = 0.0f;
						waveRewardShineAge = 0.0f;
					}
					waveRewardBgShine.transform.localPosition = Vector3.Lerp( waveRewardShineStart, waveRewardShineEnd, per );
				}
				
				waveRewardWaitAge += Time.deltaTime;
				if( waveRewardWaitAge >= waveRewardWaitTime )
				{
					waveRewardPanel.transform.localPosition = waveRewardEndPos;
					waveRewardFlyAge = 0.0f;
					waveRewardState = 3;
				}
				break;
			case 3:
				// The shine keeps sweeping during the slide to the left. When the 0.4 s slide
				// ends, the entry is removed and everything is hidden, so the next queued entry
				// starts on the following frame.
				waveRewardShineWaitAge += Time.deltaTime;
				if( waveRewardShineWaitAge >= waveRewardShineWaitTime )
				{
					waveRewardShineAge += Time.deltaTime;
					per = waveRewardShineAge / waveRewardShineTime;
					per = per > 1.0f ? 1.0f : per;
					if( waveRewardShineAge >= waveRewardShineTime )
					{
						waveRewardShineWaitTime = UnityEngine.Random.Range( 0.5f, 2.0f );
						waveRewardShineWaitAge = 0.0f;
						waveRewardShineAge = 0.0f;
					}
					waveRewardBgShine.transform.localPosition = Vector3.Lerp( waveRewardShineStart, waveRewardShineEnd, per );
				}
				
				waveRewardFlyAge += Time.deltaTime;
				per = waveRewardFlyAge / waveRewardFlyTime;
				per = per > 1.0f ? 1.0f : per;
				if( waveRewardFlyAge >= waveRewardFlyTime )
				{
					waveRewardBuffList.RemoveAt( 0 );
					waveRewardPanel.gameObject.SetActive( false );
					waveRewardResSubPanel.gameObject.SetActive( false );
					waveRewardItemSubPanel.gameObject.SetActive( false );
					waveRewardBgShine.gameObject.SetActive( false );
					if( waveRewardFx != null )
					{
						waveRewardFx.gameObject.SetActive( false );
					}
					waveRewardWaitAge = 0.0f;
					waveRewardState = 0;
				}
				
				waveRewardPanel.transform.localPosition = Vector3.Lerp( waveRewardEndPos, waveRewardOutPos, per );
				break;
			}
		}
	}
}
