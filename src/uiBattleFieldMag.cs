/*
 * Drives the battle field lobby panel through game events. tryOpenUI marks the panel as wanted and
 * requests data; the BATTLE_INIT reply fills the labels, builds one button per level band and
 * selects the band containing the player's level. Selecting a band requests its ranking, and
 * BATTLE_RANK_REFLAH turns that into ten rows. While the remaining-time label shows, Update counts
 * down and asks for a refresh at zero, which refreshFeildDb applies. The enter button asks for a
 * fight, and the BATTLE_SO_NEXT reply hides this panel and opens the matchmaking panel. fieldDb is
 * the shared state, and null means closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiBattleFieldMag : MonoBehaviour {
	
	public GameObject dengjiPreb = null;
	public GameObject paihangPreb = null;
	public GameObject pipeiPreb = null;
	public GameObject logPanel = null;				// log面板
	public UITweener logTween = null;				// log 面板缓动组件
	public UILabel loglabel = null;					// log 面板文字
	public UIButtonMessage logCloseButton = null;   // log 面板关闭按钮
	public UILabel lianshengDayLbl = null;			// 今日最多连胜
	public UILabel lianshengHistLbl = null;		    // 历史最多连胜
	public GameObject lianshengshuNowLbl = null;	// 我的排名(GAMEobject用来添加精灵的)
    public GameObject PicPrefeb = null;				// 数字
    public GameObject lianshengNoPaiMing = null;	//没有排名
	public UILabel shengyucishuLbl = null;			// 剩余挑战次数
	public UILabel shengyuTimeLbl = null;			// 剩余时间
	public UILabel wanjiaMingziLbl = null;			// 懒虫名字
	public UILabel lingpaishu = null;				// 领牌数
    public UILabel quyuxianshi = null;				// 区域显示
    public UILabel huafeishu = null;				// 消耗铜钱数
    public UILabel battleDescrip = null;			// 功能描述
    public GameObject mianfeiHuafei = null;			// 手动挑战,花费钻石或者免费挑战	
	public GameObject huafei = null;
	public GameObject shengyuTimeLblBaba = null;	// 剩余时间父物体
	public GameObject jinruzhanchangBtn = null;		// 手动挑战
	public GameObject jixuzhanchangBtn = null;		// 继续挑战
	public UISprite jinruzhanchangBtnImg = null;	// 进入战场图片
    public UIPanel dengjiLiebiaoJiantouT = null;	// 头滚动列表箭头 
    public UIPanel dengjiLiebiaoJiantouB = null;	// 尾滚动列表箭头
	public GameObject dengjiBaba = null;			// 装等级按钮的GameObject
	public GameObject paihangBaba = null;			// 装排行列表的GameObject
    public string dengjiBtnJihuoSpriteName = null;	// 等级按钮激活的精灵图片
    public string dengjiBtnyibanSpriteName = null;	// 等级按钮一般的精灵图片
	[HideInInspector]public bool autoxunzhao1 = false; //快速挑战
    /// <summary>
    /// Points at SoBattleSys.Ins.battleInfo while the panel is open; null stops Update's countdown
    /// and is set by tryOpenUI and both entry paths.
    /// </summary>
    private battleFieldDb fieldDb = null;							// 竞技场信息
    private UIAtlas jinruzhanchangBtnGrayAtlas = null;				// 手动挑战置灰
    private UIAtlas jinruzhanchangBtnOrgAtlas = null;				// 手动挑战不置灰
    private GameObject pipeiObj = null;								// 匹配UI
    private List<GameObject> dengjiList = new List<GameObject>( 0 );	// 等级列表
    private List<GameObject> paihangList = new List<GameObject>( 0 );	// 排名列表
    /// <summary>
    /// Index of the selected level button; dataDoneOpenUI sets it to -1 only briefly, to force a
    /// fresh rank request.
    /// </summary>
    private int curDengji = 0;											// 当前区域
    /// <summary>
    /// 1 after tryOpenUI and 0 after entering a fight; BATTLE_INIT replies are ignored while it is
    /// 0, so a late reply does not reopen the panel.
    /// </summary>
    private int tryOpen = 0;											// 是否尝试打开UI
	float morenshuaxinTime = 60.0f;     								// 六十秒 
	float morenshuaxinAge = 0.0f;										// 年龄
	/// <summary>
	/// Together these two timestamps give the delta that Update subtracts from the countdown.
	/// </summary>
	private float uiUserInputMsgSysPrevTime = 0.0f;						// uiUserInputMsgSys更新上次执行的时间戳
	private float uiUserInputMsgSysTime = 0.0f;							// uiUserInputMsgSys更新执行的时间戳

	//Pic
	private List<GameObject> PicList = new List<GameObject>();    // 数字集合


	// 取得当前等级
	public int getCurDengji()
	{
		return curDengji;
	}

	// 显示log
    void ShowLog()
    {
        // Clearing onFinished first keeps a callback left by CloseLogPanel from hiding the panel
        // when the forward tween ends.
        logPanel.SetActive(true);

        logTween.onFinished = null;
        logTween.Play(true);
        logTween.Reset();
    }

	// 关闭log
    void CloseLogPanel()
    {
        // The callback deactivates the panel only after the reverse tween finishes, so the panel
        // stays visible while the tween plays.
        logTween.onFinished = CloseLogPanelCallback;
        logTween.Play(false);
        logTween.Reset();
    }
    void CloseLogPanelCallback(UITweener tween)
    {
        logPanel.SetActive(false);
    }

	// 进入商店
    void PopShop()
    {
        if (UIIndexPanelLogic.Ins != null)
            UIIndexPanelLogic.Ins.OpenSomeShop(MallType_.ReputeMall);
    }

	// 开宝箱
    void openReward()
    {
        SoundMag.Ins.Play("EUI31", false, PlayType.PT_Effect);
        // Both reward descriptions are looked up by the id of the selected band, so fieldDb must
        // be loaded and curDengji must be valid.
        uiBattleFieldRewardMag.inst.openBattleFieldReward(arenaRewoardDescribDB.Ins.get_SoBattle_LS_rewoard_des(fieldDb.dengjiList[curDengji].id), arenaRewoardDescribDB.Ins.get_SoBattle_rank_rewoard_des(fieldDb.dengjiList[curDengji].id), 0);
    }

	// 打开ui包括网络请求
	public void tryOpenUI( bool needTongxun )
	{
		// Dropping fieldDb halts the countdown until the reply arrives; with needTongxun false no
		// request is sent, so dataDoneOpenUI runs only on a later BATTLE_INIT event.
		fieldDb = null;
		tryOpen = 1;
		if(needTongxun)
			SoBattleSys.Ins.ask_battle_init();
	}
	// 网络请求回调
	public void dataDoneOpenUI( int r )
	{
		// A non-zero r counts as a failed reply and leaves the panel untouched.
		if( r != 0 )
			return;
		if( tryOpen == 0 )
			return;
		fieldDb = SoBattleSys.Ins.battleInfo;
		// Remaining time is reopen time minus current time; for example, 1800 and 1500 give 300.
		// Unlike refreshFeildDb, no minimum is applied here.
		fieldDb.shengyuTimeSec = SoBattleSys.Ins.timeInfo.reOpenTime - SoBattleSys.Ins.timeInfo.curTime;
		// The original atlas and its gray copy are built on the first opening and reused on later
		// ones.
		if( jinruzhanchangBtnOrgAtlas == null )
		{
			jinruzhanchangBtnOrgAtlas = jinruzhanchangBtnImg.atlas;
			jinruzhanchangBtnGrayAtlas = lgAtlasMag.transGrayAtlas( jinruzhanchangBtnOrgAtlas );
		}

		// Old buttons and rows are destroyed before rebuilding, so repeated openings do not stack
		// duplicates.
		clearDengjiBaba();
		clearPaihangBaba();
		gameObject.SetActive( true );
        // Resetting before Play restarts the position tween from its beginning on every opening.
        gameObject.GetComponent<TweenPosition>().Reset();
        gameObject.GetComponent<TweenPosition>().Play(true);
		lianshengDayLbl.text = string.Empty+fieldDb.lianshengshuDay;
		lianshengHistLbl.text = string.Empty+fieldDb.lianshengshuHist;
        // Ranks outside 1..500 show the no-rank text; for example, 0 or 501 show the text, while 1
        // through 500 are drawn as digits by Num_Pic.
        if (fieldDb.dangqianpaiming > 500 || fieldDb.dangqianpaiming < 1)
        {
            lianshengNoPaiMing.GetComponent<UILabel>().text = UIStringMag.inst.paimingnoRank;
            lianshengNoPaiMing.SetActive(true);
          lianshengshuNowLbl.SetActive(false);
        }
        else
        {
            lianshengNoPaiMing.SetActive(false);
            lianshengshuNowLbl.SetActive(true);
            UIStringMag.inst.Num_Pic(fieldDb.dangqianpaiming, PicList, lianshengshuNowLbl, PicPrefeb, 56, true);
        }
		
		lingpaishu.text = string.Empty+itemPackMgr.Ins.get_fight_cor_count();

		// With no remaining challenges, the per-try cost and the reopen countdown show. Otherwise
		// mianfeiHuafei shows, with the count as remaining/maximum, for example 3/5.
		if( fieldDb.shengyucishu < 1 )
		{
			mianfeiHuafei.SetActive( false );
			huafei.SetActive(true);
			huafeishu.text = "X"+SoBattleSys.Ins.one_times_need_cor;
			shengyuTimeLbl.gameObject.SetActive( true );
			shengyuTimeLblBaba.gameObject.SetActive( true );
			shengyucishuLbl.gameObject.SetActive( false );
			lgDefine.defineFormatTime(Mathf.CeilToInt(fieldDb.shengyuTimeSec), shengyuTimeLbl);
		}
		else
		{
			mianfeiHuafei.SetActive( true );
			huafei.SetActive( false );
			shengyuTimeLbl.gameObject.SetActive( false );
			shengyuTimeLblBaba.gameObject.SetActive( false );
			shengyucishuLbl.gameObject.SetActive( true );
			shengyucishuLbl.text = fieldDb.shengyucishu+"/"+fieldDb.zuidacishu;
		}
		
		autoxunzhao1 = false;
		// jixuzhanchang swaps the enter button for the continue button and is the only case that
		// sets autoxunzhao1.
		if( fieldDb.jixuzhanchang )
		{
			jinruzhanchangBtn.gameObject.SetActive( false );
			jixuzhanchangBtn.gameObject.SetActive( true );
			autoxunzhao1 = true;
		}
		else
		{
			jinruzhanchangBtn.gameObject.SetActive( true );
			jixuzhanchangBtn.gameObject.SetActive( false );
			autoxunzhao1 = false;
		}
		//-------------------init some component
		uiBattleFieldzhanchangEvt jinruzhanchangEven = jinruzhanchangBtn.GetComponent<uiBattleFieldzhanchangEvt>();
		if( jinruzhanchangEven == null )
		{
			jinruzhanchangEven = jinruzhanchangBtn.AddComponent<uiBattleFieldzhanchangEvt>();
		}
		uiBattleFieldzhanchangEvt jixuzhanchangEvt = jixuzhanchangBtn.GetComponent<uiBattleFieldzhanchangEvt>();
		if( jixuzhanchangEvt == null )
		{
			jixuzhanchangEvt = jixuzhanchangBtn.AddComponent<uiBattleFieldzhanchangEvt>();
		}
		jinruzhanchangEven.sort = 0;
		jinruzhanchangEven.mainMag = this;
		jixuzhanchangEvt.sort = 1;
		jixuzhanchangEvt.mainMag = this;
		// wanjiaPingzhi is used 1-based here: quality 1 takes the first colour prefix.
		wanjiaMingziLbl.text = UIStringMag.inst.UI_QualityFrontColor[fieldDb.wanjiaPingzhi-1] + fieldDb.wanjiaMingzi;

		//-------------------add something in baba
		List<battleFieldInfoLv> list_infoLv = fieldDb.dengjiList;
		battleFieldInfoLv infoDb = null;
		float myLv = dotaClient.Ins.theMe.lvl;
		int recomendDengjiIdx = 0;
		// The recommended band is the last one whose range contains the player's level. For
		// example, bands 1-30 and 31-60 with level 45 give index 1; with no match the index stays
		// 0.
		for( int i = 0; i < list_infoLv.Count; i++ )
		{
			infoDb = list_infoLv[i];
			if( infoDb != null )
			{
				addInDengjiBaba( infoDb );
			}
			if( myLv >= infoDb.startLv && myLv <= infoDb.endLv )
			{
				recomendDengjiIdx = i;
			}
		}
		UIGrid g = dengjiBaba.GetComponent<UIGrid>();
		g.Reposition();
		// Scroll arrows appear only with more than 9 bands: 10 bands show them and 9 hide them.
		bool showTJ = list_infoLv.Count > 9;
		dengjiLiebiaoJiantouT.gameObject.SetActive( showTJ );
		dengjiLiebiaoJiantouB.gameObject.SetActive( showTJ );

		// Setting -1 makes setDengjiBtnActive see a change even when the same index was chosen
		// last time, so the band's ranking is always requested.
		curDengji = -1;
		setDengjiBtnActive( recomendDengjiIdx );			// 排行区域
		// curDengji now holds the recommended index, whose level range is shown.
		infoDb = list_infoLv[curDengji];
		quyuxianshi.text = "（"+UIStringMag.inst.Level+infoDb.startLv.ToString()+"~"+UIStringMag.inst.Level+infoDb.endLv.ToString()+"）";

		// Both timestamps start at now, so Update's first delta excludes the time before the panel
		// opened.
		uiUserInputMsgSysPrevTime = uiUserInputMsgSysTime = Time.realtimeSinceStartup;
		
	}
	// 申请排行
	void applicationRankData( battleFieldInfoLv infoDb )
	{
		// The reply arrives as BATTLE_RANK_REFLAH and is handled by dataDoneShowRank.
		SoBattleSys.Ins.set_cur_area_rank( infoDb.id );
	}
	// 申请排行回调
	void dataDoneShowRank( int r )
	{
		if( r != 0 )
			return;
		clearPaihangBaba();
		// Exactly ten rows are built every time: real entries first, then null placeholders. A
		// null list gives ten placeholders.
		List<battleFieldPlayDb> list_infoPlay = fieldDb.dengjiPaiHangList;
		if( list_infoPlay != null )
		{
			battleFieldPlayDb infoPalyDb = null;
			for( int p_i = 0; p_i < 10; p_i++ )
			{
				if( p_i < list_infoPlay.Count )
				{
					infoPalyDb = list_infoPlay[p_i];
				}
				else
				{
					infoPalyDb = null;
				}
				addInPaihangBaba( infoPalyDb );
			}
		}
		else
		{
			battleFieldPlayDb infoPalyDb = null;
			for( int p_i = 0; p_i < 10; p_i++ )
			{
				addInPaihangBaba( infoPalyDb );
			}
		}
		UIGrid g = paihangBaba.GetComponent<UIGrid>();
		g.Reposition();
	}
	// 向GameObject在里面添加等级列表按钮
	void addInDengjiBaba( battleFieldInfoLv infoDb )
	{
		// Position, scale and rotation are reset after parenting so that UIGrid.Reposition lays
		// out the clone from the grid origin.
		GameObject preb = (GameObject)Object.Instantiate( dengjiPreb );
		preb.transform.parent = dengjiBaba.transform;
		preb.transform.localPosition = Vector3.zero;
		preb.transform.localScale = Vector3.one;
		preb.transform.localRotation = Quaternion.identity;
		preb.transform.FindChild("Label").GetComponent<UILabel>().text = infoDb.startLv+"~"+infoDb.endLv+UIStringMag.inst.Level;

		uiBattleFieldDengjiEvt evt = preb.GetComponent<uiBattleFieldDengjiEvt>();
		if( evt == null )
		{
			evt = preb.AddComponent<uiBattleFieldDengjiEvt>();
		}
		// activeIdx is the button's position in dengjiList, which setDengjiBtnActive receives on
		// click and also uses to index fieldDb.dengjiList.
		evt.activeIdx = dengjiList.Count;
		evt.mainMag = this;

		dengjiList.Add( preb );
	}
	// 清空等级列表
	void clearDengjiBaba()
	{
		for( int i = 0; i < dengjiList.Count; i++ )
		{
			// DestroyImmediate removes objects at once rather than at frame end, so the following
			// UIGrid.Reposition no longer counts them.
			Object.DestroyImmediate( dengjiList[i] );
		}
		dengjiList.Clear();
	}
	// 向子物体上添加排行按钮
	void addInPaihangBaba( battleFieldPlayDb rankInfo )
    {
		GameObject preb = (GameObject)Object.Instantiate( paihangPreb );
		preb.transform.parent = paihangBaba.transform;
		preb.transform.localPosition = Vector3.zero;
		preb.transform.localScale = Vector3.one;
		preb.transform.localRotation = Quaternion.identity;
		if( rankInfo != null )
		{
			// Only real entries get the player-info handler keyed by world_uuid; placeholder rows
			// get none.
			lgShowPlayerInfoEve ssPlayerEvt = preb.AddComponent<lgShowPlayerInfoEve>();
			ssPlayerEvt.SetWorldId( rankInfo.world_uuid );
			ssPlayerEvt.isShowTeam = true;
			ssPlayerEvt.isShowAddDelBt = false;
		}


		UILabel nameLbl = preb.transform.FindChild("Label_Name").GetComponent<UILabel>();
		UILabel levelLbl = preb.transform.FindChild("Label_Lv").GetComponent<UILabel>();
		UILabel comboLbl = preb.transform.FindChild("Label_Combo").GetComponent<UILabel>();
		UILabel rankLbl = preb.transform.FindChild("Panel/Label_Rank").GetComponent<UILabel>();
		UISprite bgSpr = preb.transform.FindChild("Panel/Sprite").GetComponent<UISprite>();

		// Placeholders take their rank from the row count; for example, after three real rows the
		// fourth shows 4. Ranks above 3 show a number, and ranks 1 to 3 show a sprite.
		int mrank = rankInfo != null ? rankInfo.mingci : paihangList.Count+1;
		if( mrank > 3 )
		{
			rankLbl.gameObject.SetActive( true );
			bgSpr.gameObject.SetActive( false );
			rankLbl.text = string.Empty + mrank;
		}
		else
		{
			rankLbl.gameObject.SetActive( false );
			bgSpr.gameObject.SetActive( true );
			switch( mrank )
			{
			case 1:
				bgSpr.spriteName = "UI_JM_Index_IMG_PVP_Rank1";
				break;
			case 2:
				bgSpr.spriteName = "UI_JM_Index_IMG_PVP_Rank2";
				break;
			case 3:
				bgSpr.spriteName = "UI_JM_Index_IMG_PVP_Rank3";
				break;
			}
		}
		
		if( rankInfo != null )
		{
			// pingzhi is 1-based, as with the player's own name colour.
			nameLbl.text = UIStringMag.inst.UI_QualityFrontColor[rankInfo.pingzhi-1] + rankInfo.wanjiaMing;
			levelLbl.text = "Lv."+rankInfo.dengji;
			comboLbl.text = string.Empty+rankInfo.lianshengcishu + " " + UIStringMag.inst.sheng;
		}
		else
		{
			nameLbl.text = "[ffffff]--";
			levelLbl.text = "[ffffff]--";
			comboLbl.text = "[ffffff]--";
		}
		paihangList.Add( preb );
	}
	// 情况排行区域
	void clearPaihangBaba()
	{
		for( int i = 0; i < paihangList.Count; i++ )
		{
			Object.DestroyImmediate( paihangList[i] );
		}
		paihangList.Clear();
	}
	// 激活等级按钮
	public void setDengjiBtnActive( int idx )
	{
		// A new in-range index restyles every button and requests that band's ranking. Reselecting
		// the current index only re-highlights it. curDengji is assigned on every call, including
		// for an index at or past the button count.
		if( idx < dengjiList.Count && curDengji != idx )
		{
			for( int i = 0; i < dengjiList.Count; i++ )
			{
				UISprite sBack = dengjiList[i].transform.FindChild("SlicedSprite").GetComponent<UISprite>();
				if( i == idx )
				{
					sBack.spriteName = dengjiBtnJihuoSpriteName;
				}
				else
				{
					sBack.spriteName = dengjiBtnyibanSpriteName;
				}
			}
			applicationRankData( fieldDb.dengjiList[idx] );
		}
		else if( idx < dengjiList.Count )
		{
			UISprite sBack = dengjiList[idx].transform.FindChild("SlicedSprite").GetComponent<UISprite>();
			sBack.spriteName = dengjiBtnJihuoSpriteName;
		}
		curDengji = idx;
	}

	public void jinruzhanchang( int sort )
	{
		// The server reply comes back as BATTLE_SO_NEXT and is handled by jinruzhanchangDataGetIt.
		SoBattleSys.Ins.ask_battle_So();
	}

	void jinruzhanchangDataGetIt( int r )
	{
		if( r != 0 )
			return;
		// 判读当前ui是否为打开状态.
		if( gameObject.activeInHierarchy == false )
			return;
		// Hiding the panel, clearing fieldDb and resetting tryOpen stop the countdown. Later
		// BATTLE_INIT replies are then ignored until tryOpenUI runs again.
		gameObject.SetActive( false );
		fieldDb = null;
		tryOpen = 0;
		// 尝试获得目标
		bool needInitEventCenter = false;
		// The matchmaking panel is looked up once and cached. An existing scene object is reused;
		// otherwise the prefab is cloned under another name, and only a fresh clone gets
		// setEventCenter.
		if( pipeiObj == null )
		{
			pipeiObj = GameObject.Find( "UI_BattleField (2D)" );
			if( pipeiObj == null )
			{
				pipeiObj = (GameObject)Object.Instantiate( pipeiPreb );
				pipeiObj.name = "UI_BattleField (2D)_1";
				needInitEventCenter = true;
			}
		}
		uiBattleFieldPipeiMag pipeiMag = pipeiObj.GetComponent<uiBattleFieldPipeiMag>();
		if( needInitEventCenter )
			pipeiMag.setEventCenter();
		pipeiMag.openPipeiUI( this, false );
		// This path passes false and then loads data with openPipeiUIData(0); the direct path
		// passes true and loads nothing.
		pipeiMag.openPipeiUIData( 0 );
	}

	/// <summary>
	/// Same hand-off as jinruzhanchangDataGetIt, but called directly rather than from a reply, so
	/// there is no r check.
	/// </summary>
	public void jinruzhanchangDataGetItDirect()
	{
		// 判读当前ui是否为打开状态.
		if( gameObject.activeInHierarchy == false )
			return;
		gameObject.SetActive( false );
		fieldDb = null;
		tryOpen = 0;
		// 尝试获得目标
		bool needInitEventCenter = false;
		if( pipeiObj == null )
		{
			pipeiObj = GameObject.Find( "UI_BattleField (2D)" );
			if( pipeiObj == null )
			{
				pipeiObj = (GameObject)Object.Instantiate( pipeiPreb );
				pipeiObj.name = "UI_BattleField (2D)_1";
				needInitEventCenter = true;
			}
		}
		uiBattleFieldPipeiMag pipeiMag = pipeiObj.GetComponent<uiBattleFieldPipeiMag>();
		if( needInitEventCenter )
			pipeiMag.setEventCenter();
		pipeiMag.openPipeiUI( this, true );
	}

	// 刷新竞技场界面信息
	void refreshFeildDb( int r )
	{
		if( r != 0 )
			return;
		fieldDb = SoBattleSys.Ins.battleInfo;
		fieldDb.shengyuTimeSec = SoBattleSys.Ins.timeInfo.reOpenTime - SoBattleSys.Ins.timeInfo.curTime;
		// Values under one second are raised to 3 (for example, 0.4 becomes 3), so the countdown
		// runs again and asks for another refresh when it ends.
		if( fieldDb.shengyuTimeSec < 1f )
		{
			fieldDb.shengyuTimeSec = 3f;
		}
		
		// Only labels, button state and the countdown are refreshed; level buttons, ranking rows,
		// cost widgets and autoxunzhao1 keep what dataDoneOpenUI set.
		lianshengDayLbl.text = string.Empty+fieldDb.lianshengshuDay;
		lianshengHistLbl.text = string.Empty+fieldDb.lianshengshuHist;
        if (fieldDb.dangqianpaiming > 500 || fieldDb.dangqianpaiming < 1)
        {
            lianshengNoPaiMing.GetComponent<UILabel>().text = UIStringMag.inst.paimingnoRank;
            lianshengNoPaiMing.SetActive(true);
            lianshengshuNowLbl.SetActive(false);
        }
        else
        {
            lianshengNoPaiMing.SetActive(false);
            lianshengshuNowLbl.SetActive(true);      
            UIStringMag.inst.Num_Pic(fieldDb.dangqianpaiming, PicList, lianshengshuNowLbl, PicPrefeb, 102, true);
        }
		
		if( fieldDb.shengyucishu < 1 )
		{

			shengyuTimeLbl.gameObject.SetActive( true );
			shengyuTimeLblBaba.gameObject.SetActive( true );
			shengyucishuLbl.gameObject.SetActive( false );
			lgDefine.defineFormatTime(Mathf.CeilToInt(fieldDb.shengyuTimeSec), shengyuTimeLbl);
		}
		else
		{
			shengyuTimeLbl.gameObject.SetActive( false );
			shengyuTimeLblBaba.gameObject.SetActive( false );
			shengyucishuLbl.gameObject.SetActive( true );
			shengyucishuLbl.text = fieldDb.shengyucishu+"/"+fieldDb.zuidacishu;
		}
		
		
		if( fieldDb.jixuzhanchang )
		{
			jinruzhanchangBtn.gameObject.SetActive( false );
			jixuzhanchangBtn.gameObject.SetActive( true );
		}
		else
		{
			jinruzhanchangBtn.gameObject.SetActive( true );
			jixuzhanchangBtn.gameObject.SetActive( false );
		}
	}
	/// <summary>
	/// LifeCycle
	/// </summary>
	void Awake()
	{
		// Listeners stay registered until OnDestroy, so replies still reach the handlers after the
		// panel is hidden; each handler filters on r and its own state.
		gameEventCenter<int>.AddListener( gameEventCenter.BATTLE_INIT, dataDoneOpenUI );
		gameEventCenter<int>.AddListener( gameEventCenter.BATTLE_REFLASH, refreshFeildDb );
		gameEventCenter<int>.AddListener( gameEventCenter.BATTLE_SO_NEXT, jinruzhanchangDataGetIt );
		gameEventCenter<int>.AddListener( gameEventCenter.BATTLE_RANK_REFLAH, dataDoneShowRank );

		dengjiLiebiaoJiantouT = transform.FindChild( "Panel_Arena/Panel_Main/Panel_Left/Panel_TPivot" ).GetComponent<UIPanel>();
		dengjiLiebiaoJiantouB = transform.FindChild( "Panel_Arena/Panel_Main/Panel_Left/Panel_BPivot" ).GetComponent<UIPanel>();
		
		loglabel.text = UIStringMag.inst.BattleString;
        // The close button and a click anywhere on the log panel both send CloseLogPanel to this
        // object.
        logCloseButton.target = base.gameObject;
        logCloseButton.functionName = "CloseLogPanel";
        logCloseButton.trigger = UIButtonMessage.Trigger.OnClick;

        logPanel.AddComponent<UIButtonMessage>().target = base.gameObject;
        logPanel.GetComponent<UIButtonMessage>().functionName = "CloseLogPanel";
        logPanel.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
	}

	void OnDestroy()
	{
		dengjiPreb = null;
		paihangPreb = null;
		pipeiPreb = null;
		jinruzhanchangBtnGrayAtlas = null;
		jinruzhanchangBtnOrgAtlas = null;
		// remove listener
		gameEventCenter<int>.RemoveListener( gameEventCenter.BATTLE_INIT, dataDoneOpenUI );
		gameEventCenter<int>.RemoveListener( gameEventCenter.BATTLE_REFLASH, refreshFeildDb );
		gameEventCenter<int>.RemoveListener( gameEventCenter.BATTLE_SO_NEXT, jinruzhanchangDataGetIt );
		gameEventCenter<int>.RemoveListener( gameEventCenter.BATTLE_RANK_REFLAH, dataDoneShowRank );
	}

	void Start ()
	{
	}
	
	void Update ()
	{
		if( fieldDb == null )
			return;
		// An exact 0 keeps the label at 0 without counting; any other value, negative included,
		// falls through.
		if( fieldDb.shengyuTimeSec == 0.0f )
		{
			lgDefine.defineFormatTime( Mathf.CeilToInt(fieldDb.shengyuTimeSec), shengyuTimeLbl );
			return;
		}
		// The delta comes from realtimeSinceStartup, so the countdown ignores Time.timeScale.
		uiUserInputMsgSysPrevTime = uiUserInputMsgSysTime;
		uiUserInputMsgSysTime = Time.realtimeSinceStartup;
		float uiUserInputMsgSysDeltaTime = uiUserInputMsgSysTime-uiUserInputMsgSysPrevTime;
		if( shengyuTimeLbl.gameObject.activeInHierarchy )
		{
			// Counting runs only while the remaining-time label is visible and jixuzhanchang is
			// false.
			if(fieldDb.jixuzhanchang == false)
			{
				fieldDb.shengyuTimeSec -= uiUserInputMsgSysDeltaTime;
				if(fieldDb.shengyuTimeSec <= 0.0f )
				{
					// This request is sent on every frame where the time is at or below zero,
					// until refreshFeildDb replaces the value.
					SoBattleSys.Ins.ask_reflash_battle();
					lgDefine.defineFormatTime( Mathf.CeilToInt(fieldDb.shengyuTimeSec), shengyuTimeLbl );
					morenshuaxinAge = 0.0f;
				}
				else
					lgDefine.defineFormatTime( Mathf.CeilToInt(fieldDb.shengyuTimeSec), shengyuTimeLbl );
			}
		}
	}
}
