/*
 * Plays back a summon result as a timed sequence driven by Update: an atmosphere effect, then each
 * result in turn, and finally OK and repeat buttons. Each result is either flown in as an item
 * card or shown as a hero model. ShowSummonResult resets the state, reads the call results from
 * babyCallSys and has fenxijiangli turn them into a shuffled array of category-plus-index codes.
 * OpenUI_Showzhaohuan instead starts a sequence for one given hero. Update walks NowshowState
 * through the step constants: waitTime is a countdown whose expiry adds one to the state, while
 * hero results park the machine until SummonHeroAnimation calls CB_ShowHeroModelEnd. CerateTupian
 * builds each card and leaves its flash and quality effects in fields that the step_intoTupian
 * branch activates later, so a card must be created before that step runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class lgSummonShowResultMag : MonoBehaviour
{
	public SummonHeroAnimation thisSummonHero;
    public UILabel[] lgSummonShowResultMags;
    /// <summary>
    /// Set by InitLanguage so Start does not fill the labels a second time.
    /// </summary>
    private bool Init_L =false;
    
    /// <summary>
    /// Set by IniSome. ShowSummonResult and OpenUI_Showzhaohuan run IniSome on first use, because
    /// it wires the buttons and computes the card slots the playback needs.
    /// </summary>
    private bool hasIni = false;
    
    //召唤的类型
    private CallType NowshowCallType;
    /// <summary>
    /// Cost and call type of the summon just shown. SetcallNeedCfg stores it, and onAgain reads it
    /// to check the item count and to repeat the same call type.
    /// </summary>
    private callNeedCfg thiscallNeedCfg; //用于再次召唤确认
    
    //本次召唤结果
    private int[] showjiangliIdlist;
    //没种物品所获取的id
    private itemPackObj<itemBase> Nowshowitem;
    /// <summary>
    /// These result fields hold the result currently being turned into a card. Each ShowWuping
    /// overload sets one of them right before CerateTupian reads it by type number.
    /// </summary>
    private itemPackObj<itemResourcesData> NowshowResourcesitem;
    private godEquipData NowshowEquipitem;
    private NormalEquipDate NowshowNormalEquipitem;
    //获得的英雄
    private normalRoleBase nowShowHero;
    //绘制的英雄碎片
    public  int NowshowHeroSoul =0;
    public  int NowshowHeroStar =0;
    
    //气氛特效
    public GameObject QishiAe;
    /// <summary>
    /// Created from QishiAe on the first PlayQishiAe call and reused afterwards.
    /// </summary>
    private ParticleSystem UseQishiAe;
    public GameObject QishiAeRoot;

    //图片闪光特效
    public GameObject TupianFlashAe;

    //状态
    private const int step_qishifashe = 1;
    private const int step_startget = 2;
    private const int step_waiting = 5;
    private const int step_intoTupian = 6;
    private const int step_end = 9;
    /// <summary>
    /// Playback state. step_qishifashe (1) plays the atmosphere, step_startget (2) starts the next
    /// result, step_waiting (5) idles while a card flies or a hero model plays, step_intoTupian (6)
    /// settles the card, step_end (9) shows the buttons, and -1 means idle. The values matter
    /// because waitTime expiry adds 1 to the state.
    /// </summary>
    private int NowshowState =-1;
    /// <summary>
    /// Countdown in seconds. While it is positive Update only counts down and moves a flying card;
    /// on the frame it reaches zero or below, NowshowState goes up by one, so 1 becomes 2 and 5
    /// becomes 6.
    /// </summary>
    private  float waitTime = 0;

    //气氛特效播放时间
    public float QishiAeTime =2f;
    //图片闪光特效时间
    public float TupianFlashAeTime =1f;

    //按钮
    public GameObject danzhaoBt1;
    public GameObject OKBt;
    public GameObject RepeatBT;
	public UILabel RepeatBTLb;
	public UISprite RepeatBTUs;
    
    //底纹
    public GameObject BG_Multi;
    public GameObject Icon_UIGrid;
    public GameObject Panel_Darklayer;
    public GameObject HeroName;
    public GameObject HeroTip;
    
    //滚动的物品
    public GameObject TupianAnimRoot;
    public GameObject TupianHeroItem;
    public GameObject TupianWupingItem;
    public GameObject TupianRoot;
    private List<GameObject> TupianList = new List<GameObject>();

    //品质特效
    public GameObject[] qualityAeList;
    //Hero Head Level Ae
    public GameObject HeroHeadAe;
    
    //图片飞行设置
    private bool ShowFlyTupian = false;
    public AnimationCurve MoveTupianX;
    public  Vector3  MoveIniPos;
    public  Vector3  MoveMidPos;
    /// <summary>
    /// Ten destination slots in a 2 by 5 grid, filled by IniSome from the UIGrid cell size.
    /// </summary>
    private Vector3[] MoveendPos = new Vector3[10];
    public GameObject NowMoveObj;
    /// <summary>
    /// Content object of the last card built by CerateTupian. step_intoTupian uses it to switch on
    /// the name label and then clears it.
    /// </summary>
    private GameObject NowMoveObjMagCS;
    public ParticleSystem NowMoveObjAe=null;	
    public ParticleSystem NowMoveObjQualityAe=null;
    private Vector3  MoveToPos;
    /// <summary>
    /// Lowest quality that gets an extra quality effect. qualityAeList is indexed by how far a
    /// quality lies above this level, so it needs an entry for every quality from this level up.
    /// </summary>
    public equipDefine.equip_quality_type qualityAeLvl = equipDefine.equip_quality_type.eqt_blue;
    /// <summary>
    /// Seconds elapsed in the current card flight; ShowWuping resets it to 0.
    /// </summary>
    private float useMoveTime = -1f;
	public float WupingFlyAeTime = 2f;

    /// <summary>
    /// Number of codes in showjiangliIdlist, or -1 when nothing is loaded. The counts 1, 6 and 10
    /// select the card layout: middle, first-plus-five, or full grid.
    /// </summary>
    private int showCallResultNum = -1;
    /// <summary>
    /// Index of the result being shown; step_intoTupian advances it after each card.
    /// </summary>
    private int NowShowResultNum = -1;
    
    //本次的召唤结果
    private rewardContent thisCalldata = new rewardContent();
    //如果可以特殊品质召唤则为这次品质召唤的结果
    private rewardContent specialCalldata = new rewardContent();
    
    //10连的话是否再次召唤
    private bool againTen =false;
    
    /// <summary>
    /// Soul id passed to OpenUI_Showzhaohuan; step_startget looks up the goddess by it.
    /// </summary>
    private int showbabyid = -1;
    /// <summary>
    /// True during the single-hero sequence started by OpenUI_Showzhaohuan. That sequence shows one
    /// hero and then closes through End_Showzhaohuan instead of building cards.
    /// </summary>
    private bool showzhaohuandonghua = false;
    
    public GameObject SummonheroObj;
    /// <summary>
    /// Fills each label from the language table with the key lgSummonShowResultMag plus the label's
    /// 1-based index, so label 0 reads key lgSummonShowResultMag1.
    /// </summary>
    void InitLanguage()
    {
        for (int i = 0; i < lgSummonShowResultMags.Length; ++i)
        {
            lgSummonShowResultMags[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("lgSummonShowResultMag" + (i + 1));
        }
        Init_L = true;
    }

    void Start()
    {
        if (!Init_L)
        {
            InitLanguage();
        }
    }
    
    /// <summary>
    /// Caches the hero animation component and registers CB_ShowHeroModelEnd as its close callback.
    /// It then computes the card grid slots and routes the OK and repeat buttons to onOk and
    /// onAgain by message name.
    /// </summary>
    public void IniSome()
    {
        hasIni = true;
        thisSummonHero = gameObject.GetComponent<SummonHeroAnimation>();
        thisSummonHero.SetSummonHeroCloseCallback(CB_ShowHeroModelEnd);
        //计算每张卡滚动的目的坐标
        UIGrid thisUIGrid = TupianRoot.GetComponent<UIGrid>();
        // Slot i goes to row i / 5 and column i % 5. For example, i = 7 gives row 1, column 2, so
        // the slot is at (2 * cellWidth, -cellHeight, 0.7).
        for (int i = 0; i < 10; ++i)
        {
            int row = i / 5;
            int column = i % 5;
            Vector3 pos = new Vector3(column * thisUIGrid.cellWidth, -row * thisUIGrid.cellHeight,0.7f);
            MoveendPos[i] = pos;
        }
        // UIButtonMessage calls the named method on its target by message, so these strings must
        // match onOk and onAgain exactly.
        UIButtonMessage okbuttonmsg = OKBt.GetComponent<UIButtonMessage>();
        UIButtonMessage repeatbuttonmsg = RepeatBT.GetComponent<UIButtonMessage>();
        okbuttonmsg.functionName = "onOk";
        okbuttonmsg.target = gameObject;
        repeatbuttonmsg.functionName = "onAgain";
        repeatbuttonmsg.target = gameObject;
        OKBt.SetActive(false);
        RepeatBT.SetActive(false);
        BG_Multi.SetActive(false);
    }
    /// <summary>
    /// Stores the call config and shows the repeat cost and the currency icon on the repeat button.
    /// </summary>
    public void SetcallNeedCfg(callNeedCfg onecfg)
    {
        thiscallNeedCfg = onecfg;
        // Call type 4 has a growing cost: base plus delta times SuperCallNum. For example, base
        // 10, delta 5 and SuperCallNum 2 give 20. Other types show needcount as it is.
        if (onecfg.calltype == 4)
        {
            RepeatBTLb.text = (BabyCallConfig.Ins.babySuperCallBaseNum + BabyCallConfig.Ins.babySuperCallDelta * dailyLog.Ins.SuperCallNum).ToString();
        }
        else
        {
            RepeatBTLb.text = thiscallNeedCfg.needcount.ToString();
        }
		int thisItemid = thiscallNeedCfg.needtype;
		itemResourcesData thisitemResourcesData = itemDataDB.Ins.getItemResource(thisItemid);
		// The icon comes from the item resource for needtype. The sprite is only set when the
		// repeat button has a sprite assigned.
		if(RepeatBTUs != null)
		{
			RepeatBTUs.atlas = lgAtlasMag.inst.GetThisAtlas(thisitemResourcesData.icon_atlas);
			RepeatBTUs.spriteName = thisitemResourcesData.icon_spriteName;
		}
    }

    
    /// <summary>
    /// Entry point for a summon result. It resets any earlier playback, opens the hero animation
    /// panel and starts the state machine at the atmosphere step, so Update takes over from the
    /// next frame.
    /// </summary>
    public void ShowSummonResult(CallType thiscalltype)
    {
        // Both announcement displays are paused here and resumed only in closeSummonHero.
        xiaoLaBaShowMgr.inst.PauseXiaolaba(true);
        xiaoLaBaSysShow.inst.PauseXiaolaba(true);
        if (!hasIni)
        {
            IniSome();
        }

        // Resetting first removes cards and pending effects left from an earlier playback.
        CleanSummonHero();
        thisSummonHero.ShowPanelSummonHeroAnimation();
        NowshowCallType = thiscalltype;

        // Both results must already be present in babyCallSys when this runs, because fenxijiangli
        // reads them right after.
        thisCalldata = babyCallSys.Ins.CallResult;
        specialCalldata = babyCallSys.Ins.SpecialCallResult;
        //统计并打乱
        showCallResultNum = fenxijiangli();

        // Starting at 0 lets step_startget pick the first code; CleanSummonHero had set it to -1.
        NowShowResultNum = 0;
        NowshowState = step_qishifashe;
    }
    
    /// <summary>
    /// Builds showjiangliIdlist with one code per result and returns its length. A code is a
    /// category base plus the index in that category's list: 1000 items, 2000 item resources, 3000
    /// heroes, 4000 god equipment, 5000 normal equipment. For example, 3 items, 2 resources and 1
    /// hero give 1000, 1001, 1002, 2000, 2001, 3000.
    /// </summary>
    public int fenxijiangli()
    {
        int aeStep = 0;
        //召唤的数据 ~1000为物品 ~2000为碎片  ~3000英雄 ~4000绿装神装  ~5000橙装神装(含蓝装)
        int speitemnum = specialCalldata.itemList.Count;
        int speitemResnum = specialCalldata.itemResourceList.Count;
        int spebabynum = specialCalldata.list_thisBaby.Count;
        int speGodEquip = specialCalldata.list_thisGodEquip.Count;
        int speOrangeEquip = specialCalldata.list_thisNormalEquip.Count;
        //物品奖励总数
        int sum = 0;
        
        int itemnum = thisCalldata.itemList.Count;
        sum += itemnum;
        int itemResnum = thisCalldata.itemResourceList.Count;
        sum += itemResnum;
        int babynum = thisCalldata.list_thisBaby.Count;
        sum += babynum;
        int GodEquip = thisCalldata.list_thisGodEquip.Count;
        sum += GodEquip;
        int OrangeEquip = thisCalldata.list_thisNormalEquip.Count;
        sum += OrangeEquip;
        // A super call adds one slot at index 0 for the special result, and aeStep shifts every
        // regular code one place to the right.
        if (NowshowCallType == CallType.supercall)
        {
            ++sum;
            aeStep = 1;
        }

        // The five special loops that follow write only into slot 0, the slot a super call
        // reserves, so the last non-empty special category sets its code.
        showjiangliIdlist = new int[sum];
        int i = 0;
        for (i = 0; i < speitemnum; ++i)
        {
            showjiangliIdlist[0] = 1000 + i;
        }
        for (i = 0; i < speitemResnum; ++i)
        {
            showjiangliIdlist[0] = 2000 + i;
        }
        for (i = 0; i < spebabynum; ++i)
        {
            showjiangliIdlist[0] = 3000 + i;
        }
        for (i = 0; i < speGodEquip; ++i)
        {
            showjiangliIdlist[0] = 4000 + i;
        }
        for (i = 0; i < speOrangeEquip; ++i)
        {
            showjiangliIdlist[0] = 5000 + i;
        }
        // Regular codes are laid out category by category after the optional special slot, each
        // category starting at the sum of the earlier counts. For a super call with 3 items, 2
        // resources and 1 hero, sum is 7: slots 1 to 3 hold 1000 to 1002, slots 4 and 5 hold 2000
        // and 2001, and slot 6 holds 3000.
        for (i = 0; i < itemnum; ++i)
        {
            showjiangliIdlist[i+ aeStep] = 1000 + i;
        }
        for( i= 0; i <itemResnum;++i)
        {
            showjiangliIdlist[itemnum+i+ aeStep] = 2000+i;
        }
        for( i =0; i<babynum ;++i)
        {
            showjiangliIdlist[itemnum+itemResnum+i+ aeStep] = 3000+i;
        }
        for (i = 0; i < GodEquip;++i)
        {
            showjiangliIdlist[itemnum+itemResnum+babynum+i+ aeStep] = 4000 + i;
        }
        for (i = 0; i < OrangeEquip; ++i)
        {
            showjiangliIdlist[itemnum + itemResnum + babynum + GodEquip + i+ aeStep] = 5000 + i;
        }
        // Results are shuffled so the categories appear mixed. Each slot is swapped with a random
        // slot; Random.Range with int arguments excludes the upper bound.
        if (NowshowCallType != CallType.supercall)
        {
            if (sum > 1)
            {
                for (i = 0; i < sum; ++i)
                {
                    int rand = UnityEngine.Random.Range(0, sum);
                    int temp = showjiangliIdlist[i];
                    showjiangliIdlist[i] = showjiangliIdlist[rand];
                    showjiangliIdlist[rand] = temp;
                }
            }
        }
        else
        {
            if(sum>1)
            {
                // For a super call the range starts at 1, so the special result stays first and
                // only the regular results are mixed.
                for (i = 1; i < sum; ++i)
                {
                    int rand = UnityEngine.Random.Range(1, sum);
                    int temp = showjiangliIdlist[i];
                    showjiangliIdlist[i] = showjiangliIdlist[rand];
                    showjiangliIdlist[rand] = temp;
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// Each overload stores its result for CerateTupian and builds the card with the matching type
    /// number: 2 item, 3 item resource, 4 god equipment, 5 normal equipment. It then starts the
    /// shared flight.
    /// </summary>
    public void ShowWuping(itemPackObj<itemBase> item,int weizhiposid)
    {
        Nowshowitem = item;
        NowMoveObj = CerateTupian(2);
        ShowWuping(weizhiposid);
    }
    public void ShowWuping(itemPackObj<itemResourcesData> item, int weizhiposid)
    {
        NowshowResourcesitem = item;
        NowMoveObj = CerateTupian(3);
        ShowWuping(weizhiposid);
    }
    public void ShowWuping(godEquipData item, int weizhiposid)
    {
        NowshowEquipitem = item;
        NowMoveObj = CerateTupian(4);
        ShowWuping(weizhiposid);
    }
    public void ShowWuping(NormalEquipDate item, int weizhiposid)
    {
        NowshowNormalEquipitem = item;
        NowMoveObj = CerateTupian(5);
        ShowWuping(weizhiposid);
    }
    /// <summary>
    /// Starts a card flight from MoveIniPos. Update moves the card during step_waiting until
    /// WupingFlyAeTime has passed.
    /// </summary>
    public void ShowWuping( int weizhiposid)
    {
        ChageBgUi(2);
        NowMoveObj.transform.localPosition = MoveIniPos;
		// -1 flies to the middle for a single result, and 0 to 9 fly to a grid slot. Any other
		// value keeps the previous MoveToPos.
		if(weizhiposid == -1)
		{
			MoveToPos = MoveMidPos;
		}
		else if(weizhiposid >=0 && weizhiposid <=9)
		{
			MoveToPos = MoveendPos[weizhiposid];
		}
		useMoveTime = 0f;
		ShowFlyTupian = true;
        // The card prefab must carry a legacy Animation with a clip named IconAnimation.
        NowMoveObj.animation.Play("IconAnimation");
    }
	public void CB_ShowWupingEnd()
	{
	}
    /// <summary>
    /// Switches to the hero view, plays the hero's call sound and hands the hero, with the current
    /// soul and star values, to SummonHeroAnimation. Playback resumes when that component calls
    /// CB_ShowHeroModelEnd.
    /// </summary>
    public void ShowHero(normalRoleBase thisHero)
    {
        ChageBgUi(1);
        nowShowHero = thisHero;
        lgMusicPlayMag.inst.PlayThisBabyMusic(thisHero.prop.s_hujiao);
        thisSummonHero.LoadingFX(thisHero  ,NowshowHeroSoul,
            NowshowHeroStar, NowshowCallType);
    }
    
    /// <summary>
    /// Close callback of the hero animation, registered in IniSome.
    /// </summary>
    public void CB_ShowHeroModelEnd()
    {
        // In the single-hero sequence no card follows; the view closes and End_Showzhaohuan hands
        // control back.
        if (showzhaohuandonghua)
        {
            End_Showzhaohuan();
            return;
        }
        // After a multi-result call the hero also gets a card in the grid, in the same layout as
        // items. It goes to the middle for one result, to NowShowResultNum for ten, and to slot 2
        // for the first of six. Later results of six go to NowShowResultNum + 4, so results 1 to 5
        // land in slots 5 to 9.
        if (NowshowCallType == CallType.call10Times || NowshowCallType == CallType.supercall ||
            NowshowCallType == CallType.normaltencall)
        {
            NowshowState = step_intoTupian;
            if (showCallResultNum == 1)
            {
                MoveToPos = MoveMidPos;
            }
            else if (showCallResultNum == 10)
            {
                MoveToPos = MoveendPos[NowShowResultNum];
            }
            else if (showCallResultNum == 6 && NowShowResultNum == 0)
            {
                MoveToPos = MoveendPos[NowShowResultNum+2];
            }
            else if (showCallResultNum == 6 && NowShowResultNum != 0)
            {
                MoveToPos = MoveendPos[NowShowResultNum+4];
            }
            // The hero card is placed at its slot at once instead of flying. nowShowHero is
            // cleared only after CerateTupian has read it.
            NowMoveObj = CerateTupian(1);
            NowMoveObj.transform.localPosition = MoveToPos;//直接 1张
            nowShowHero = null;
        }
        else if (NowshowCallType == CallType.normalcall || NowshowCallType == CallType.sscall)
        {
            // Single calls end once the hero has been shown; step_end then shows the buttons.
            NowshowState = step_end;
        }
    }
    
    //召唤气氛特效开启 false 为关闭
    public void PlayQishiAe(bool play)
    {
        // Builds the effect once under QishiAeRoot and puts it and all its children on layer 0.
        if (UseQishiAe == null && QishiAe != null)
        {
            ParticleSystem AE = ((GameObject)Instantiate(QishiAe)).GetComponent<ParticleSystem>();
            AE.transform.parent = QishiAeRoot.transform;
            AE.transform.localPosition = Vector3.zero;
            AE.transform.rotation = Quaternion.identity;
            AE.transform.localScale = Vector3.one;
            AE.gameObject.layer = 0;
            AE.name = "QishiAe";
            Transform[] thistranList = AE.GetComponentsInChildren<Transform>();
            for (int i = 0; i < thistranList.Length; ++i)
            {
                thistranList[i].gameObject.layer = 0;
            }
            UseQishiAe = AE;
        }
        if (UseQishiAe != null)
        {
            UseQishiAe.gameObject.SetActive(play);
            // Stop followed by Simulate(0) rewinds the effect, so each play starts from the
            // beginning. With play false it just stays hidden.
            UseQishiAe.Stop();
            UseQishiAe.Simulate(0);
            if (play)
            {
                UseQishiAe.Play();
            }
        }
    }
    /// <summary>
    /// Drives the playback one step per frame. While waitTime is positive it only counts down;
    /// otherwise it runs the branch for the current state.
    /// </summary>
    void Update()
    {
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            if (waitTime <= 0)
            {
                // Expiry moves to the next state: 1 to 2 after the atmosphere or flash, and 5 to 6
                // after a card flight.
                NowshowState += 1;//自然十连
            }
			// The card only moves while waitTime is counting, so the flight has to finish within
			// WupingFlyAeTime. That is also the wait set for item cards.
			if(NowshowState == step_waiting && ShowFlyTupian)
			{
				useMoveTime = useMoveTime + Time.deltaTime;
				if(useMoveTime < WupingFlyAeTime)
				{
					float Percent = useMoveTime/WupingFlyAeTime;
					Vector3 lerppos = Vector3.Lerp(MoveIniPos,MoveToPos,Percent);
					// y and z follow a straight lerp, while x follows the MoveTupianX curve. For
					// example, halfway through with the curve giving 0.8 at 0.5, x is 80 percent
					// of the way and y is 50 percent.
					float evalue =MoveTupianX.Evaluate(Percent);
					Vector3 lerppos2 = Vector3.Lerp(MoveIniPos,MoveToPos,evalue);
					lerppos.x = lerppos2.x;
					NowMoveObj.transform.localPosition = lerppos;
				}
				else
				{
					ShowFlyTupian = false;
				}
			}
        }
        else if (NowshowState == step_qishifashe)
        {
            // The state also returns to 1 between cards, but there waitTime is positive, so the
            // countdown jumps straight to step_startget without replaying this.
            PlayQishiAe(true);
            ChageBgUi(0);
            // After QishiAeTime the countdown moves the state to step_startget.
            waitTime = QishiAeTime;
        }
        else if (NowshowState == step_startget)
        {
            // Single-hero sequence: looks up the goddess for showbabyid and shows her model with
            // no fragments. If none is found, the machine still parks in step_waiting.
            if (showzhaohuandonghua)
            {
                int babyidAll =0;
                goddessData onegoddessData = BabyCallConfig.Ins.getGoddessBySoulID(showbabyid);
                if (onegoddessData != null)
                {
                    normalRoleBase tempbabydata = babyPackMgr.Ins.get_baby_by_realid_SB(onegoddessData.id, ref babyidAll);
                    NowshowHeroSoul = 0;
                    NowshowHeroStar = 0;
                    ShowHero(tempbabydata); //我们要自己摸索模型显示以及其他
                }
                NowshowState = step_waiting;
            }
            else if (showCallResultNum > 0 && NowShowResultNum < showCallResultNum && NowShowResultNum >= 0)
            {
                // Takes the current code. The range it falls in picks the category, and the
                // remainder is the index in that category's list.
                int getvalue = showjiangliIdlist[NowShowResultNum] ;
                int changeid = 0;
                if (getvalue >= 1000 && getvalue < 2000)//物品
                {

                    changeid = getvalue - 1000;
                    // Layout by count: 1 result flies to the middle (-1), and 10 results fly to
                    // slot NowShowResultNum. With 6 results the first goes to slot 2 and the
                    // others to NowShowResultNum + 4.
                    if (showCallResultNum == 1)
                    {
                        ShowWuping(thisCalldata.itemList[changeid],-1);                        
                    }
                    else if (showCallResultNum == 10)
                    {
                        ShowWuping(thisCalldata.itemList[changeid] ,NowShowResultNum); 
                    }
                    else if (showCallResultNum == 6 && NowShowResultNum == 0)
                    {
                        // For the first of six results, the special result's entry at the same
                        // index is used when it is not null.
                        if (specialCalldata.itemList[changeid] != null)
                        {
                            ShowWuping(specialCalldata.itemList[changeid], NowShowResultNum+2); 
                        }
                        else
                        {
                            ShowWuping(thisCalldata.itemList[changeid], NowShowResultNum+2); 
                        }
                    }
                    else if (showCallResultNum == 6 && NowShowResultNum != 0)
                    {
                        ShowWuping(thisCalldata.itemList[changeid], NowShowResultNum+4); 
                    }
                    // Item cards set a wait equal to the flight time; its expiry turns
                    // step_waiting into step_intoTupian.
                    waitTime = WupingFlyAeTime; //自然十连
                }
                else if (getvalue >= 2000 && getvalue < 3000)//物品碎片
                {
                	
                    changeid = getvalue - 2000;
                    if (showCallResultNum == 1)
                    {
                        ShowWuping(thisCalldata.itemResourceList[changeid],-1);                     
                    }
                    else if (showCallResultNum == 10)
                    {
                        ShowWuping(thisCalldata.itemResourceList[changeid] ,NowShowResultNum); 
                    }
                    else if (showCallResultNum == 6 && NowShowResultNum == 0)
                    {
                        if (specialCalldata.itemResourceList[changeid] != null)
                        {
                            ShowWuping(specialCalldata.itemResourceList[changeid], NowShowResultNum+2); 
                        }
                        else
                        {
                            ShowWuping(thisCalldata.itemResourceList[changeid], NowShowResultNum+2); 
                        }
                    }
                    else if (showCallResultNum == 6 && NowShowResultNum != 0)
                    {
                        ShowWuping(thisCalldata.itemResourceList[changeid], NowShowResultNum+4); 
                    }
                    waitTime = WupingFlyAeTime; //自然十连
                }
                else if (getvalue >= 3000 && getvalue < 4000)//英雄
                {

                    changeid = getvalue - 3000;
                    normalRoleBase thisbaby = null;
                    // Heroes are taken from the special list while it has entries, removing each
                    // one so the next hero code indexes what remains. Otherwise they come from the
                    // regular list.
                    if (specialCalldata.list_thisBaby.Count != 0)
                    {
                        thisbaby = specialCalldata.list_thisBaby[changeid];
                        specialCalldata.list_thisBaby.RemoveAt(changeid);
                    }
                    else
                    {
                        thisbaby = thisCalldata.list_thisBaby[changeid];
                    }
                    // extra has the form soul_star; for example "0_5" gives soul 0 and star 5, and
                    // soul 0 later yields a full hero card.
                    string extra = thisbaby.extra;
                    string[] babyparam = extra.Split('_');
                    NowshowHeroSoul = Convert.ToInt32(babyparam[0]);
                    NowshowHeroStar = Convert.ToInt32(babyparam[1]);
                    // No waitTime is set for heroes, so step_waiting idles until
                    // CB_ShowHeroModelEnd moves the state on.
                    ShowHero(thisbaby);
                }
                else if (getvalue >= 4000 && getvalue < 5000)//神装
                {

                    changeid = getvalue - 4000;
                    if (showCallResultNum == 1)
                    {
                        ShowWuping(thisCalldata.list_thisGodEquip[changeid],-1);                       
                    }
                    else if (showCallResultNum == 10)
                    {
                        ShowWuping(thisCalldata.list_thisGodEquip[changeid] ,NowShowResultNum); 
                    }
                    else if (showCallResultNum == 6 && NowShowResultNum == 0)
                    {
                        if (specialCalldata.list_thisGodEquip[changeid] != null)
                        {
                            ShowWuping(specialCalldata.list_thisGodEquip[changeid], NowShowResultNum+2); 
                        }
                        else
                        {
                            ShowWuping(thisCalldata.list_thisGodEquip[changeid], NowShowResultNum+2); 
                        }
                    }
                    else if (showCallResultNum == 6 && NowShowResultNum != 0)
                    {
                        ShowWuping(thisCalldata.list_thisGodEquip[changeid], NowShowResultNum+4); //目前人家不需要+1传值
                    }
                    waitTime = WupingFlyAeTime; //自然十连
                }
                else if (getvalue >= 5000 && getvalue < 6000)//蓝装
                {

                    changeid = getvalue - 5000;
                    if (showCallResultNum == 1)
                    {
                        ShowWuping(thisCalldata.list_thisNormalEquip[changeid],-1);                     
                    }
                    else if (showCallResultNum == 10)
                    {
                        ShowWuping(thisCalldata.list_thisNormalEquip[changeid],NowShowResultNum); 
                    }
                    else if (showCallResultNum == 6 && NowShowResultNum == 0)
                    {
                        if (specialCalldata.list_thisNormalEquip[changeid] != null)
                        {
                            ShowWuping(specialCalldata.list_thisNormalEquip[changeid], NowShowResultNum+2); 
                        }
                        else
                        {
                            ShowWuping(thisCalldata.list_thisNormalEquip[changeid], NowShowResultNum+2); 
                        }
                    }
                    else if (showCallResultNum == 6 && NowShowResultNum != 0)
                    {
                        ShowWuping(thisCalldata.list_thisNormalEquip[changeid], NowShowResultNum+4); //目前人家不需要+1传值
                    }
                    waitTime = WupingFlyAeTime; //自然十连
                }
                // Every category ends in step_waiting. An item card leaves it by waitTime expiry,
                // a hero by the model callback.
                NowshowState = step_waiting;
            }
            else
            {
                // Reached once every code has been shown, or when there were none.
                NowshowState = step_end; //完结
            }
        }
        else if (NowshowState == step_intoTupian)
        {
            // Settles the card. It stops any flight, snaps the card to its slot, shows its name
            // and plays the flash and quality effects that CerateTupian left inactive.
            ShowFlyTupian = false;
            ChageBgUi(2);
            NowMoveObj.transform.localPosition = MoveToPos;
            // Hero cards carry lgHeroCardMag and item cards carry InventoryItemEvent, so the name
            // is switched on through whichever one is present.
            if (NowMoveObjMagCS != null)
            {
                lgHeroCardMag skinImtes = NowMoveObjMagCS.GetComponent<lgHeroCardMag>();
                if (skinImtes != null)
                {
                    skinImtes.SetShowHeroName(true);
                }
                else
                {
                    InventoryItemEvent skienVimtes = NowMoveObjMagCS.GetComponent<InventoryItemEvent>();
                    if (skienVimtes != null)
                    {
                        skienVimtes.SetShowname(true);
                    }
                }
            }
            NowMoveObjMagCS = null;
            // NowMoveObjAe is set by every CerateTupian call, which must therefore have run for
            // this card. It is cleared so the next card gets its own effect.
            NowMoveObjAe.gameObject.SetActive(true);
            NowMoveObjAe.Stop();
            NowMoveObjAe.Simulate(0);
            NowMoveObjAe.Play();
            NowMoveObjAe = null;
            if (NowMoveObjQualityAe != null)
            {
                NowMoveObjQualityAe.gameObject.SetActive(true);
                NowMoveObjQualityAe.Stop();
                NowMoveObjQualityAe.Simulate(0);
                NowMoveObjQualityAe.Play();
                NowMoveObjQualityAe = null;
            }
            // Moves to the next result and waits TupianFlashAeTime; the state becomes
            // step_startget when that wait expires.
            NowShowResultNum += 1;
            waitTime = TupianFlashAeTime;
            NowshowState = step_qishifashe;
        }
        else if (NowshowState == step_end)
        {
            // Shows OK and repeat and sets againTen. -1 stops the machine until a new playback
            // starts.
            ChageBgUi(3);
            NowshowState = -1;
            // 来这里的意思是 新手召唤已经结束，要弹出 更显示模拟界面 因为那个界面如果先弹出，当前的召唤界面动画没有完成
            // 主要是 弹出忘记转动的动画，我现在在这里开始调用这段逻辑
            if (dotaClient.Ins.mainState.GetCurState ().stateName == "mainScene")
            {
                // In the main scene only, the callback object and method name left on
                // UIIndexPanelLogic are invoked by SendMessage now that the summon animation has
                // finished. DontRequireReceiver stops a missing method from raising an error.
                GameObject tempobj = UIIndexPanelLogic.Ins.CB_Trainobj;
                string tempfuc = UIIndexPanelLogic.Ins.CB_Trainfun;
                if (tempobj!=null && tempfuc!=string.Empty)
                {
                    tempobj.SendMessage(tempfuc,SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
    //显示另一种界面
    public void ChageBgUi(int showType)
    {
        // Mode 0 is the darkened atmosphere view and mode 1 the hero model view without the icon
        // grid. Mode 2 is the card grid view, and mode 3 adds the OK and repeat buttons and allows
        // a repeat.
        if (showType == 0)
        {
            danzhaoBt1.SetActive(false);
            OKBt.SetActive(false);
            RepeatBT.SetActive(false);
            Panel_Darklayer.SetActive(true);
            HeroName.SetActive(false);
            HeroTip.SetActive(false);
            BG_Multi.SetActive(false);
        }
        else if (showType == 1)
        {
            danzhaoBt1.SetActive(false);
            OKBt.SetActive(false);
            RepeatBT.SetActive(false);
            Panel_Darklayer.SetActive(true);
            BG_Multi.SetActive(false);
            Icon_UIGrid.SetActive(false);
        }
        else if (showType == 2)
        {
            danzhaoBt1.SetActive(false);
            OKBt.SetActive(false);
            RepeatBT.SetActive(false);
            Panel_Darklayer.SetActive(false);
            BG_Multi.SetActive(true);
            Icon_UIGrid.SetActive(true);
        }
        else if (showType == 3)
        {
            RepeatBT.SetActive(true);
            OKBt.SetActive(true);
            // onAgain only sends a new request while this is true, and clears it after sending.
            againTen = true;
        }
    }
    //创建一张图片
    public GameObject CerateTupian(int type)
    {
        // Builds one card under TupianRoot for the current result of the given type: 1 hero or
        // hero fragments, 2 item, 3 item resource, 4 god equipment, 5 normal equipment. It reads
        // the matching Nowshow field, so that field must be set first. It leaves the inactive
        // effects in NowMoveObjAe and NowMoveObjQualityAe for step_intoTupian.
        GameObject oneTupian;
        oneTupian = Instantiate(TupianAnimRoot) as GameObject;
        oneTupian.transform.parent = TupianRoot.transform;
        oneTupian.transform.localScale = TupianAnimRoot.transform.localScale;
        oneTupian.transform.localPosition = TupianAnimRoot.transform.localPosition;
        // The flash effect is created for every type and parented to the content's AeObjs[1]
        // below.
        ParticleSystem qualityAe = ((GameObject)Instantiate(TupianFlashAe)).GetComponent<ParticleSystem>();
        GameObject siImtes = null;
        int thisquality = 0;
        GameObject qualityAeRoot = null;
        if (type == 1)
        {
            // Soul 0 means a full hero. The hero card gets the HeroHeadAe effect under AeObjs[0]
            // as its quality effect instead of an entry from the quality list.
            if (NowshowHeroSoul == 0)
            {
                siImtes = Instantiate(TupianHeroItem) as GameObject;
                siImtes.transform.parent = oneTupian.transform;
                siImtes.transform.localScale =TupianHeroItem.transform.localScale;
                siImtes.transform.localPosition = TupianHeroItem.transform.localPosition;
                lgHeroCardMag heromem = siImtes.GetComponent<lgHeroCardMag>();
                heromem.InitTouxiang(nowShowHero);
                qualityAe.transform.parent = heromem.AeObjs[1].transform;
                thisquality = nowShowHero.prop.quality;
                qualityAeRoot = heromem.AeObjs[0];

                ParticleSystem qualityAeHead = ((GameObject)Instantiate(HeroHeadAe)).GetComponent<ParticleSystem>();
                qualityAeHead.transform.parent = qualityAeRoot.transform;
                qualityAeHead.transform.localPosition = Vector3.zero;
                qualityAeHead.transform.rotation = Quaternion.identity;
                qualityAeHead.transform.localScale = Vector3.one;
                qualityAeHead.name = "HeroAe";
                qualityAeHead.gameObject.SetActive(false);
                qualityAeHead.Stop();
                NowMoveObjQualityAe = qualityAeHead;
                
            }
            else if (NowshowHeroSoul > 0)
            {
                // Soul above 0 shows the hero's soul resource as an item card; the count label
                // appears only for more than one fragment.
                itemResourcesData oneres = nowShowHero.get_soul_res();
                siImtes = Instantiate(TupianWupingItem) as GameObject;
                siImtes.transform.parent = oneTupian.transform;
                siImtes.transform.localScale = TupianWupingItem.transform.localScale; //需要保证各图片质量图片的大小一致
                siImtes.transform.localPosition = TupianWupingItem.transform.localPosition;
                InventoryItemEvent skinImtes = siImtes.GetComponent<InventoryItemEvent>();
                skinImtes.SetEqupItem(oneres.icon_atlas, oneres.icon_spriteName);
				if(NowshowHeroSoul>1)
				{
					skinImtes.SetEqupItemCount(NowshowHeroSoul);
				}
				thisquality = oneres.quality;
                // UI_QualityFrontColor is indexed by quality - 1, so quality 1 uses entry 0. The
                // name is wrapped in that color tag and closed with [-].
                skinImtes.Setname(UIStringMag.inst.UI_QualityFrontColor[thisquality - 1] + oneres.name + "[-]", false);
                qualityAe.transform.parent = skinImtes.AeObjs[1].transform;
                qualityAeRoot = skinImtes.AeObjs[0];
                // In the SoulQuality tables, entry 0 gives the atlas and the entry at the quality
                // gives the sprite name.
                skinImtes.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                skinImtes.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[thisquality];
                skinImtes.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                skinImtes.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[thisquality];
            }
        }
        else if (type == 2)
        {
            siImtes = Instantiate(TupianWupingItem) as GameObject;
            siImtes.transform.parent = oneTupian.transform;
            siImtes.transform.localScale = TupianWupingItem.transform.localScale; //需要保证各图片质量图片的大小一致
            siImtes.transform.localPosition = TupianWupingItem.transform.localPosition;
            InventoryItemEvent skinImtes = siImtes.GetComponent<InventoryItemEvent>();
            skinImtes.SetEqupItem(Nowshowitem.item_data.itemRef.icon_atlas,
                Nowshowitem.item_data.itemRef.icon_spriteName); //type图集名称，name精灵名称
            thisquality = Nowshowitem.item_data.itemRef.quality;
			if(Nowshowitem.count >1)
			{
				skinImtes.SetEqupItemCount(Nowshowitem.count);
			}
			skinImtes.SetSkinQuality(thisquality);
            skinImtes.Setname(UIStringMag.inst.UI_QualityFrontColor[thisquality - 1] + Nowshowitem.item_data.itemRef.name +
                "[-]", false);
            qualityAe.transform.parent = skinImtes.AeObjs[1].transform;
            qualityAeRoot = skinImtes.AeObjs[0];
        }
        else if (type == 3)
        {
            siImtes = Instantiate(TupianWupingItem) as GameObject;
            siImtes.transform.parent = oneTupian.transform;
            siImtes.transform.localScale = TupianWupingItem.transform.localScale; //需要保证各图片质量图片的大小一致
            siImtes.transform.localPosition = TupianWupingItem.transform.localPosition;
            InventoryItemEvent skinImtes = siImtes.GetComponent<InventoryItemEvent>();
            skinImtes.SetEqupItem(NowshowResourcesitem.item_data.icon_atlas,
                NowshowResourcesitem.item_data.icon_spriteName); //type图集名称，name精灵名称
            thisquality = NowshowResourcesitem.item_data.quality;
			if(NowshowResourcesitem.count >1)
			{
				skinImtes.SetEqupItemCount(NowshowResourcesitem.count);
			}
			// Resources of type 5 get the soul frame like hero fragments; the others use the
			// normal quality frame.
			if(NowshowResourcesitem.item_data.type == 5)
			{
				skinImtes.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                skinImtes.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[thisquality];
                skinImtes.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                skinImtes.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[thisquality];
			}
			else
			{
            	skinImtes.SetSkinQuality(thisquality);
			}
            skinImtes.Setname(UIStringMag.inst.UI_QualityFrontColor[thisquality - 1] + NowshowResourcesitem.item_data.name +
                "[-]", false);
            qualityAe.transform.parent = skinImtes.AeObjs[1].transform;
            qualityAeRoot = skinImtes.AeObjs[0];
        }
        else if (type == 4)
        {
            siImtes = Instantiate(TupianWupingItem) as GameObject;
            siImtes.transform.parent = oneTupian.transform;
            siImtes.transform.localScale = TupianWupingItem.transform.localScale; //需要保证各图片质量图片的大小一致
            siImtes.transform.localPosition = TupianWupingItem.transform.localPosition;
            InventoryItemEvent skinImtes = siImtes.GetComponent<InventoryItemEvent>();
            skinImtes.SetEqupItem(NowshowEquipitem.icon_atlas, NowshowEquipitem.icon_spriteName);
            thisquality = NowshowEquipitem.quality;
            skinImtes.SetSkinQuality(thisquality);
            skinImtes.Setname(UIStringMag.inst.UI_QualityFrontColor[thisquality - 1] + NowshowEquipitem.name + "[-]", false);
            qualityAe.transform.parent = skinImtes.AeObjs[1].transform;
            qualityAeRoot = skinImtes.AeObjs[0];
        }
        else if (type == 5)
        {
            siImtes = Instantiate(TupianWupingItem) as GameObject;
            siImtes.transform.parent = oneTupian.transform;
            siImtes.transform.localScale = TupianWupingItem.transform.localScale; //需要保证各图片质量图片的大小一致
            siImtes.transform.localPosition = TupianWupingItem.transform.localPosition;
            InventoryItemEvent skinImtes = siImtes.GetComponent<InventoryItemEvent>();
            skinImtes.SetEqupItem(NowshowNormalEquipitem.icon_atlas, NowshowNormalEquipitem.icon_spriteName);
            thisquality = NowshowNormalEquipitem.quality;
            skinImtes.SetSkinQuality(thisquality);
            skinImtes.Setname(UIStringMag.inst.UI_QualityFrontColor[thisquality - 1] + NowshowNormalEquipitem.name + "[-]",
                false); //name颜色用utf-8
			// Only normal equipment shows its base star count.
			skinImtes.SetStars(NowshowNormalEquipitem.base_star);
            qualityAe.transform.parent = skinImtes.AeObjs[1].transform;
            qualityAeRoot = skinImtes.AeObjs[0];
        }
        //图片闪现特效挂点
        qualityAe.transform.localPosition = Vector3.zero;
        // Common setup for the flash effect: it is reset under its parent and moved to layer 0
        // with all its children. It stays inactive and stopped until step_intoTupian plays it.
        qualityAe.transform.rotation = Quaternion.identity;
        qualityAe.transform.localScale = Vector3.one;
        qualityAe.gameObject.layer = 0;
        qualityAe.name = "TupianFlashAe";
        Transform[] thistranList = qualityAe.GetComponentsInChildren<Transform>();
        for (int i = 0; i < thistranList.Length; ++i)
        {
            thistranList[i].gameObject.layer = 0;
        }
        qualityAe.gameObject.SetActive(false);
        qualityAe.Stop();
        NowMoveObjAe = qualityAe;
        NowMoveObjMagCS = siImtes;
        //特殊品质特效
        if (type == 1 && NowshowHeroSoul == 0)
        {
        }
        else if (thisquality >= (int)qualityAeLvl)
        {
            // The quality effect index is the distance above qualityAeLvl, so a quality equal to
            // it uses entry 0 and one above uses entry 1. A full hero card skips this and keeps
            // the head effect set earlier.
            GameObject thisAe = qualityAeList[thisquality - (int)qualityAeLvl];
            ParticleSystem qualityAe2 = ((GameObject)Instantiate(thisAe)).GetComponent<ParticleSystem>();
            qualityAe2.transform.parent = qualityAeRoot.transform;
            qualityAe2.transform.localPosition = Vector3.zero;
            qualityAe2.transform.rotation = Quaternion.identity;
            qualityAe2.transform.localScale = Vector3.one;
            qualityAe2.name = "TupianQualityAe";
            qualityAe2.gameObject.SetActive(false);
            qualityAe2.Stop();
            NowMoveObjQualityAe = qualityAe2;
        }
        else
        {
            NowMoveObjQualityAe = null;
        }
        // Each card is tracked so ClearTupianList can destroy it at reset.
        TupianList.Add(oneTupian);
        return oneTupian;
    }
    //销毁生成的图片
    public void ClearTupianList()
    {
        // Cards are hidden and detached before Destroy because Destroy only takes effect after the
        // current frame's update. Detaching removes them from TupianRoot at once.
        for (int i = 0; i < TupianList.Count; ++i)
        {
            TupianList[i].SetActive(false);
            TupianList[i].transform.parent = null;
            Destroy(TupianList[i]);
        }
        TupianList.Clear();
    }
    
    //显示3十连界面最后一段级界面关闭
    public void onOk()
    {
        // OK closes the hero animation, clears its model and closes the whole view.
        SoundMag.Ins.Play("BUI3", false, PlayType.PT_Effect);
        thisSummonHero.CloseUI();
        thisSummonHero.ClearRole();
        closeSummonHero();
    }
    //10连抽界面点击再召唤
    public void onAgain()
    {
        // The hero view is closed first in both cases.
        thisSummonHero.CloseUI();
        thisSummonHero.ClearRole();
        // After a finished playback, a repeat first compares the held count of the needed item
        // with needcount. If it is short, it shows notice DT19 and keeps againTen set. Otherwise
        // it records SummonheroObj as the summon creator and requests the same call type.
        if (againTen)
        {
            //重新召唤发送消息
            int thisItemid = thiscallNeedCfg.needtype;
            itemResourcesData thisitemResourcesData = itemDataDB.Ins.getItemResource(thisItemid);
            int count = dotaClient.Ins.theMe.ask_item_count_by_id(thisitemResourcesData.id);
            //道具改变
            if (count < thiscallNeedCfg.needcount)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT19", 0);
                return;
            }
            theMeEventListener.Ins.SummonCreater = SummonheroObj;
            babyCallSys.Ins.ask_baby_call_SB((int)thiscallNeedCfg.calltype);
            againTen = false;
        }
        else if (thiscallNeedCfg.calltype == 4)
        {
            //重新召唤发送消息
            int thisItemid = thiscallNeedCfg.needtype;
            // Without againTen, call type 4 only compares the count with the growing super-call
            // cost and shows DT19 when it is short.
            itemResourcesData thisitemResourcesData = itemDataDB.Ins.getItemResource(thisItemid);
            int count = dotaClient.Ins.theMe.ask_item_count_by_id(thisitemResourcesData.id);
            //道具改变
            if (count <
                BabyCallConfig.Ins.babySuperCallBaseNum + BabyCallConfig.Ins.babySuperCallDelta*dailyLog.Ins.SuperCallNum)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT19", 0);
                return;
            }

        }
    }

    /// <summary>
    /// Resets all playback state: cards are destroyed, pending effects dropped, the state set to
    /// idle, the counts set to -1 and the single-hero flag cleared. thisCalldata is set to null, so
    /// ShowSummonResult must assign it again before fenxijiangli runs.
    /// </summary>
    public void CleanSummonHero()
    {
        NowMoveObjAe = null;
        NowMoveObjQualityAe = null;
        ClearTupianList();
        waitTime =0;
        NowshowState =-1;
        NowshowCallType = CallType.call_null;
        showCallResultNum =-1;
        NowShowResultNum =-1;
        thisCalldata = null;
        showzhaohuandonghua = false;
    }
    
    /// <summary>
    /// Resets the playback and hides the view, then drops the summon camera reference on
    /// UIIndexPanelLogic. It also resumes the announcement displays paused by ShowSummonResult.
    /// </summary>
    public void closeSummonHero()
    {
        CleanSummonHero();
        gameObject.SetActive(false);
        UIIndexPanelLogic.Ins.Camera_Summon = null;
        xiaoLaBaShowMgr.inst.PauseXiaolaba(false);
        xiaoLaBaSysShow.inst.PauseXiaolaba(false);
    }
    
    /// <summary>
    /// Starts the single-hero sequence for a given soul id. It goes through the same atmosphere
    /// step, then step_startget shows that hero instead of reading call results.
    /// </summary>
    public void OpenUI_Showzhaohuan(int babyid)
    {
        if (!hasIni)
        {
            IniSome();
        }
        CleanSummonHero();
        thisSummonHero.ShowPanelSummonHeroAnimation();
        NowshowState = step_qishifashe;
        showzhaohuandonghua = true;
        showbabyid = babyid;
    }
    
    /// <summary>
    /// 召唤动画结束后，自动进入副本功能
    /// </summary>
    public void End_Showzhaohuan()
    {
        // Called from CB_ShowHeroModelEnd at the end of the single-hero sequence. It closes the
        // view first, then lets UIIndexPanelLogic continue.
        closeSummonHero();
        UIIndexPanelLogic.Ins.End_Showzhaohuan();
    }
}
