/*
 * Drives the arena matchmaking screen as a per-frame state machine. Update advances `state`
 * through three sequences: showing the last result (100 to 105), closing the doors and revealing
 * an opponent (1 to 5), and entering battle (10 to 13). A separate `lianshengstate` slides the
 * skip-reward panel in and out. openPipeiUI records the owning uiBattleFieldMag and can request
 * data; openPipeiUIData, which setEventCenter registers for BATTLE_SO_NEXT_2, fills labels, reward
 * icons and buttons from SoBattleSys and picks the starting state. Tween finish callbacks
 * (OnDoorFinished, OnBiaotiFinished) move the machine past states that only wait, and the screen's
 * buttons get uiBattleFieldPipeiEvt components carrying a sort number and a reference back here.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiBattleFieldPipeiMag : MonoBehaviour {

    /// <summary>
    /// Replayed each time the battle-count label is refreshed, in openPipeiUIData and in the bye
    /// branch of SplitRewards.
    /// </summary>
    public UITweener zhancianimation;
    /// <summary>
    /// Shows fieldDb.zhanci plus one, so a stored count of 4 displays as 5.
    /// </summary>
    public UILabel zhanciLab;       // 今天战斗次数
    /// <summary>
    /// Shows UIStringMag.getallreward when fieldDb.shenyuzhanJiangli is 0; otherwise the count is
    /// wrapped between the morewin and huodejiangli strings.
    /// </summary>
    public UILabel nextJiangliZhanciLab;    // 下次奖励
    /// <summary>
    /// Holds the count returned by itemPackMgr.get_fight_cor_count, written as text.
    /// </summary>
    public UILabel lingpaishu;
    /// <summary>
    /// Written as "shengyucishu/zuidacishu" from battleInfo, for example "3/5".
    /// </summary>
    public UILabel shengyucishu;
    /// <summary>
    /// Only meaningful while huafei is shown; it holds "X" followed by
    /// SoBattleSys.one_times_need_cor.
    /// </summary>
    public UILabel huafeishu;
    /// <summary>
    /// addItem fills these slots in order, and its bound check uses the array length, so the slot
    /// count caps how many reward entries a tier can display.
    /// </summary>
    public GameObject[] jiangpingIcon = new GameObject[3];      // 获得道具列表
    /// <summary>
    /// Only the x of this object's local position is read, as the centre around which the active
    /// reward icons are spread.
    /// </summary>
    public GameObject jiangpingIconMiddlePos;
    /// <summary>
    /// mianfeiHuafei and huafei are always toggled opposite each other: huafei shows when
    /// battleInfo.shengyucishu is below 1.
    /// </summary>
    public GameObject mianfeiHuafei;
    public GameObject huafei;

    /// <summary>
    /// Rebuilt in state 3 as exactly five slots, null where no role lands, indexed the same as
    /// playerModuleFat and playerModule. The release loops read it again to find each model's
    /// bundle name, so it must keep its roles until the models are released.
    /// </summary>
    private List<normalRoleBase> playerData = new List<normalRoleBase>(0);          // 5个可用角色信息
    /// <summary>
    /// Each entry is activated in state 3 only when its slot has a role, and it is the parent the
    /// loaded model is initialised under.
    /// </summary>
    public GameObject[] playerModuleFat = new GameObject[5];       // 5个可用角色模型父亲
    /// <summary>
    /// Non-null only while a model instance is alive; every release loop hands a non-null entry to
    /// removeBundle and then sets it to null.
    /// </summary>
    public GameObject[] playerModule = new GameObject[5];          // 5个可用角色模型本身
    /// <summary>
    /// Stars1 to Stars5 belong to display slots 0 to 4, and state 3 picks the array by slot index.
    /// Each array needs at least as many entries as a role's star count, since SetStar activates
    /// that many.
    /// </summary>
    public GameObject[] Stars1 = new GameObject[5];
    public GameObject[] Stars2 = new GameObject[5];
    public GameObject[] Stars3 = new GameObject[5];
    public GameObject[] Stars4 = new GameObject[5];
    public GameObject[] Stars5 = new GameObject[5];
    /// <summary>
    /// SetStar moves each entry's x to sit after the visible stars.
    /// </summary>
    public GameObject[] playerlvlGob = new GameObject[5];
    public UILabel[] playerNameLab = new UILabel[5];
    public UILabel[] playerLvLab = new UILabel[5];
    /// <summary>
    /// State 3 rewrites this text on a timer with a localized base string plus zero to three dots.
    /// </summary>
    public UILabel doorTishi;                   // “等待对手~。”
    public TweenPosition doorUI;            // 门左右分开
    public TweenPosition doorUI2;           // 门合上
    public TweenPosition doorUI3;           // 门左右分开（关门后，或者匹配对手后）
    public TweenPosition doorUI4;           // 门合上
    public UISprite doorTishiDi;            // “等待对手~。”地图
    public UISprite doorAfterShine;         // 门后扫光特效
    public UIPanel doorAfterShinePanel;     // 门后扫光特效
    public UIPanel doorAfterDarkShinePanel; // 最后黑淡伸缩动画特效
    /// <summary>
    /// Its BoxCollider is cached in doorCollider by openPipeiUIData and is enabled while the doors
    /// animate.
    /// </summary>
    public GameObject doorTolUI;            // 上一层锁门动画，过场后，可以点击下一个动作
    /// <summary>
    /// Its atlas is captured once as quanlitiaozhanBtnOrgAtlas, and a gray copy is made from it at
    /// the same time.
    /// </summary>
    public UISprite quanlitiaozhanBtnImg;   // 比较该按钮有没有按过
    /// <summary>
    /// State 102 restarts this tween and state 103 watches its tweenFactor; its onFinished is
    /// OnBiaotiFinished, which starts state 104.
    /// </summary>
    public TweenPosition biaotikuang;       // 标题框
    public UIPanel jianglikuang;            // 奖励框
    public UIPanel jianglikuangBG;
    /// <summary>
    /// Kept hidden while rewards slide in and shown when the slide ends. Its uiBattleFieldPipeiEvt
    /// gets sort 4 on the result path and sort 5 on the skip-reward path.
    /// </summary>
    public GameObject jianglikuangquerenBtn;// 确认（收下）按钮
    /// <summary>
    /// The three ziyuanxianshi objects slide in from x plus 1400 to their scene positions during
    /// state 104, using ziyuanMoveStart and ziyuanMoveEnd.
    /// </summary>
    public GameObject ziyuanxianshi;
    public GameObject ziyuanxianshi2;
    public GameObject ziyuanxianshi3;

    public GameObject biaotizhongxindian;   // 标题动态中心点，第一位数“2”的位置
    /// <summary>
    /// Filled in Start from language keys "BattleFieldLabels1" upward, one key per element.
    /// </summary>
    public UILabel[] BattleFieldLabels;
    [HideInInspector]
    public UISprite[] biaotishuzi = new UISprite[3];
    [HideInInspector]
    public UISprite biaotiliansheng = new UISprite();
    /// <summary>
    /// State 1 walks exactly six indices, so the array needs at least six elements; null entries
    /// are skipped.
    /// </summary>
    public ParticleSystem[] lockOnDoor = new ParticleSystem[6];    // 未匹配对手前，锁门的动画特效
    /// <summary>
    /// Two indices are walked in state 1, state 3 and OnDoorFinished, and null entries are skipped.
    /// </summary>
    public ParticleSystem[] closeOnDoor = new ParticleSystem[2];   // 关门时，门上爪子的动画特效（只需在生成匹配对手前，播放一次的特效）
    /// <summary>
    /// Played by OnDoorFinished when a close tween ends, and stopped again in states 1 and 3.
    /// </summary>
    public ParticleSystem closedOnDoor;    // 关门时，门合上的动画特效
    public ParticleSystem biaotiFx;        // 标题中结果的烟花动画特效
    public ParticleSystem biaoti2Fx;

    /// <summary>
    /// The result path shows fightbackpanel and hides SplitFightPanel; SplitRewards does the
    /// reverse.
    /// </summary>
    public GameObject fightbackpanel;
    public GameObject SplitFightPanel;
    /// <summary>
    /// Slid by `lianshengstate`: in from x 1400 to 0 after SplitRewards, out from 0 to -1400 after
    /// lingquliansheng; y and z are kept.
    /// </summary>
    public GameObject SplitFightRewards_Father;
    /// <summary>
    /// Split1 shows the reward coin, Split2 the repute, and Split3 the single item chosen by
    /// SplitRewards.
    /// </summary>
    public GameObject Split1;
    public GameObject Split2;
    public GameObject Split3;
    /// <summary>
    /// Shown only when SplitRewards handles a bye reward; the combo branch hides it.
    /// </summary>
    public GameObject CommonReward;
    public GameObject lianshengword;
    /// <summary>
    /// LeftlianshengSprite and RightlianshengSprit show the tens and units of a streak number
    /// through Sprite.
    /// </summary>
    public UISprite LeftlianshengSprite;
    public UISprite RightlianshengSprit;
    public GameObject likaiBtn;             // 离开按钮
    public GameObject xunzhaoduishouBtn;    // 寻找对手按钮
    public GameObject tiaozhanBtn;          // 挑战按钮
    public GameObject quanlitiaozhanBtn;    // 全力挑战按钮
    public GameObject splitFightBtn;        // 分组战斗按钮

    /// <summary>
    /// Shaken when a door tween of group 1 finishes.
    /// </summary>
    public shakeCameraUIban scma;

    // 时间控制
    public float pipeimorendengdaiTime = 3f;    // 匹配默认等待时间
    /// <summary>
    /// State 4 fades doorAfterShinePanel from alpha 1 to 0 over this many seconds.
    /// </summary>
    public float shanguangTime = 1.2f;          // 闪光时间 只使用前 10/18
    /// <summary>
    /// Seconds between updates of the waiting text's dot count in state 3.
    /// </summary>
    public float pipeidiandiandianTime = 0.3f;  // 等待对手中，点点点时间
    /// <summary>
    /// State 101 raises jianglikuangBG alpha from 0 to 1 over this many seconds.
    /// </summary>
    public float tishiBGChuxianTime = 1f;       // 战斗结果背景,标题框淡出时间（这个时间 / 1.2 即是times）
    /// <summary>
    /// Seconds that state 104 takes to slide the three resource entries in.
    /// </summary>
    public float ziyuanjinglaiTime = 0.5f;      // 奖励物品进来时间
    /// <summary>
    /// Seconds that state 11 takes to sweep doorAfterDarkShinePanel from its start to its end
    /// position.
    /// </summary>
    public float darkShineJinglaiTime = 0.5f;   // 黑色扫光进来的时间

    /// <summary>
    /// Spacing between icon centres. With three icons, a centre x of 0 and a width of 70, the first
    /// x is 0 - (3 - 1) * 70 * 0.5 = -70, giving -70, 0 and 70.
    /// </summary>
    public float jiangpingIconWidth = 70f;      // 两个奖励道具间距
    /// <summary>
    /// Added between the last rank digit and biaotiliansheng in the title layout of
    /// openPipeiUIData.
    /// </summary>
    public float biaotilianshengJiange;         // “连胜”文字与右边数字间距，原图素材有偏差

    /// <summary>
    /// Durations in seconds of the skip-reward panel's slide in (lianshengcome) and slide out
    /// (lianshengout).
    /// </summary>
    public float lianshengcome = 1f;
    public float lianshengout = 1f;

    // 内部使用
    private battleResult fieldResultDb;     // 竞技场战斗结果，可以为null，如果为null，不弹出结果图
    /// <summary>
    /// Supplies zhanci, shenyuzhanJiangli and thisFightPlayer. It is cleared by openPipeiUI and
    /// goinBattleFieldMagGetData, so reads before openPipeiUIData runs find nothing.
    /// </summary>
    private battleFieldPipeiDb fieldDb;     // 竞技场匹配对手信息
    /// <summary>
    /// Built once by openPipeiUIData through transGrayAtlas, with its material's shader set to
    /// Particles/Additive, and then assigned to doorAfterShine.
    /// </summary>
    private UIAtlas doorAfterShineAddAtlas; // doorAfterShine图集的加色版，在结果图时不用
    private UIAtlas quanlitiaozhanBtnOrgAtlas;  // 全力挑战按钮
    private UIAtlas quanlitiaozhanBtnGrayAtlas;
    /// <summary>
    /// Enabled while the doors close and when battle entry starts; disabled when an open tween
    /// (group 0) finishes.
    /// </summary>
    private BoxCollider doorCollider;       // 门左右分开时，进入游戏时使用
    /// <summary>
    /// Number of jiangpingIcon slots filled since the last reset to 0; addItem stops at
    /// jiangpingIcon.Length.
    /// </summary>
    private int curJiangpingIconIdx;        // 当前显示道具个数
    /// <summary>
    /// Values with no case in Update (0, 2, 5, 13, 105, 1031) do nothing per frame; the machine
    /// waits there for a callback or a public call to move it on.
    /// </summary>
    private int state;                      // 状态改变:100->101->102->103->1031->104
    /// <summary>
    /// 0 is idle, 1 slides the skip-reward panel in, and 2 slides it out, hides it and asks for the
    /// streak combo.
    /// </summary>
    private int lianshengstate;
    /// <summary>
    /// startPipeiduishou sets this to 0, which makes OnDoorFinished take the opponent-search path;
    /// a value of 1 or more sends it straight to state 10.
    /// </summary>
    private int startGameCloseDoor;         // 开始游戏时播放的动画
    /// <summary>
    /// Dot count for the waiting text in state 3, cycling 0, 1, 2, 3, 0.
    /// </summary>
    private int commonInt;                  // 收集用的数值
    /// <summary>
    /// Shared by many states; each one zeroes it on entry or on its own transition, so a state must
    /// not rely on a value left by another.
    /// </summary>
    private float commonAge;                // 收集用的时间值1
    /// <summary>
    /// Timer for the dot animation in state 3, kept apart from commonAge so the dots and the wait
    /// run at the same time.
    /// </summary>
    private float commonAge2;               // 收集用的时间值2
    private float lianshengcomeage;
    private float lianshengoutage;

    /// <summary>
    /// Set by openPipeiUI; openPipeiUIData returns early while it is null, and later code reads it
    /// for getCurDengji, tryOpenUI and autoxunzhao1.
    /// </summary>
    private uiBattleFieldMag battleFieldMag;    // 主竞技场mag，控制该类的加载，销毁
    // 外部方法参数
    private int tryOpen;    // 是否开启准备匹配ui
    /// <summary>
    /// Lerp endpoints for SplitFightRewards_Father, rewritten before each slide in (x 1400 to 0)
    /// and each slide out (x 0 to -1400).
    /// </summary>
    private Vector3 lianshengMoveStart;
    private Vector3 lianshengmoveEnd;
    /// <summary>
    /// Set in openPipeiUIData: the end is the panel's scene position, and the start is the same
    /// point moved 2000 to the left.
    /// </summary>
    private Vector3 doorAfterDarkShineStart;    // 进入游戏时，黑色图的扫光过程
    private Vector3 doorAfterDarkShineEnd;

    // 整个ui动画进度（由上往下）
    // 离开战斗场后，回来播放的，显示上次战斗的排名（100->101->102->103->1031->104）
    // 匹配对手后的出现对手头像的过程(1 <-> 2 -> 3 -> 4 -> 5)
    // 进入游戏过程（10 -> 11 -> 12 -> 13）

    #region unity的方法
    void Awake() {
    }

    void Start()
    {
        // Labels are filled once, when Unity calls Start on first activation.
        InitLanguage();

    }

    private void InitLanguage()
    {
        for (int i = 0; i < BattleFieldLabels.Length; i++)
        {
            // Key number is i + 1, so element 0 gets "BattleFieldLabels1"; state 3 reads
            // "BattleFieldLabels7" from the same table.
            BattleFieldLabels[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("BattleFieldLabels" + (i + 1));
        }
    }

    /// <summary>
    /// Drops the cached atlases and unregisters the same three handlers that setEventCenter adds,
    /// so events stop reaching a destroyed component.
    /// </summary>
    void OnDestroy() {
        doorAfterShineAddAtlas = null;
        quanlitiaozhanBtnOrgAtlas = null;
        quanlitiaozhanBtnGrayAtlas = null;
        gameEventCenter<int>.RemoveListener(gameEventCenter.BATTLE_SO_NEXT_2, openPipeiUIData);
        gameEventCenter<int>.RemoveListener(gameEventCenter.BATTLE_INIT, goinBattleFieldMagGetData);
        gameEventCenter<int>.RemoveListener(gameEventCenter.BATTLE_START, goinBattleGetData);
    }
    // Update is called once per frame
    void Update() {
        // Scratch progress value shared by both switches below; each case recomputes it before
        // use.
        float tmpTime = 0;

        // Runs before the main switch and independently of it, so the reward slide can animate
        // whatever `state` holds.
        switch (lianshengstate)
        {
            case 1:
                // Progress is age divided by duration, clamped to 1. For example, a 1-second slide
                // at age 1.02 gives 1, so the last frame lands exactly on the end point.
                lianshengcomeage += Time.deltaTime;
                tmpTime = lianshengcomeage / lianshengcome;
                tmpTime = tmpTime > 1 ? 1 : tmpTime;
                // On completion the confirm button appears and the slide returns to idle, but the
                // Lerp below still runs with progress 1 on this frame.
                if (lianshengcomeage >= lianshengcome)
                {
                    jianglikuangquerenBtn.SetActive(true);
                    lianshengcomeage = 0f;
                    lianshengstate = 0;
                }
                SplitFightRewards_Father.transform.localPosition = Vector3.Lerp(lianshengMoveStart, lianshengmoveEnd, tmpTime);
                break;
            case 2:
                lianshengoutage += Time.deltaTime;
                tmpTime = lianshengoutage / lianshengout;
                tmpTime = tmpTime > 1 ? 1 : tmpTime;
                if (lianshengoutage >= lianshengout)
                {
                    lianshengstate = 0;
                    lianshengoutage = 0;
                    SplitFightRewards_Father.SetActive(false);
                    // The panel is hidden before ask_liansheng_combo is sent, so the next reward
                    // display starts from a hidden panel.
                    SoBattleSys.Ins.ask_liansheng_combo();
                }
                SplitFightRewards_Father.transform.localPosition = Vector3.Lerp(lianshengMoveStart, lianshengmoveEnd, tmpTime);
                break;
        }

        switch (state)
        {
            // Entered from openPipeiUIData when the last fight has a reward to show.
            case 100:   // 打开战斗失败背景面板
                jianglikuangBG.gameObject.SetActive(true);
                // Alpha starts at 0 so that state 101 can raise it from nothing.
                jianglikuangBG.alpha = 0;
                commonAge = 0;
                state = 101;
                break;
            case 101:   // 淡出战斗失败背景
                commonAge += Time.deltaTime;
				// With tishiBGChuxianTime 1 and commonAge 0.5, alpha is 0.5; the transition to 102
				// happens on the frame the age reaches the duration.
				tmpTime = commonAge / tishiBGChuxianTime;
                tmpTime = tmpTime > 1 ? 1 : tmpTime;
                if (commonAge >= tishiBGChuxianTime)
                {
                    state = 102;
                }
                jianglikuangBG.alpha = tmpTime;
                break;
            case 102:   // 打开战斗标题
                biaotikuang.gameObject.SetActive(true);
                // Reset before Play forward restarts the tween from its first frame each time the
                // result sequence plays.
                biaotikuang.Reset();
                biaotikuang.Play(true);
                biaotikuang.onFinished = OnBiaotiFinished;
                state = 103;
                break;
            case 103:   // 等待标题结束一点，使下面计数出现
                // Waits until the title tween is 73 percent done before starting the second title
                // effect.
                if(biaotikuang.tweenFactor >= 0.73f)
                {
                    if (biaoti2Fx != null)
                    {
                        biaoti2Fx.gameObject.SetActive(true);
                        // Stop, Simulate(0) and Play restart the particle system from its first
                        // frame; the same three calls restart every effect in this file.
                        biaoti2Fx.Stop();
                        biaoti2Fx.Simulate(0);
                        biaoti2Fx.Play();
                    }
                    // No case handles 1031; the state waits there until OnBiaotiFinished sets 104.
                    state = 1031;
                }
                break;
            // Entered from OnBiaotiFinished, which has placed the three entries at their start
            // positions and zeroed commonAge.
            case 104:   // 逐个出奖励物品
                commonAge += Time.deltaTime;
                tmpTime = commonAge / ziyuanjinglaiTime;
                tmpTime = tmpTime > 1 ? 1 : tmpTime;
                if(commonAge >= ziyuanjinglaiTime)
                {
                    jianglikuangquerenBtn.SetActive(true);
                    // No case handles 105; the state waits there until lingqujiangli sets it to 0.
                    state = 105;
                }
                // Each entry moves only in x, from 1400 right of its scene position back to that
                // position.
                ziyuanxianshi.transform.localPosition = Vector3.Lerp(ziyuanMoveStart[0], ziyuanMoveEnd[0], tmpTime);
                ziyuanxianshi2.transform.localPosition = Vector3.Lerp(ziyuanMoveStart[1], ziyuanMoveEnd[1], tmpTime);
                ziyuanxianshi3.transform.localPosition = Vector3.Lerp(ziyuanMoveStart[2], ziyuanMoveEnd[2], tmpTime);
                break;
            // Entered from startPipeiduishou; it does its setup in one frame and moves to 2.
            case 1:     // 向上门播放关门
                // 锁门播放
                for (int i = 0; i < 6; i++)
                {
                    if (lockOnDoor[i] != null)
                    {
                        lockOnDoor[i].gameObject.SetActive(true);
                        lockOnDoor[i].Stop();
                        lockOnDoor[i].Simulate(0);
                        lockOnDoor[i].Play();
                    }
                }
                // 上方门关闭了，关闭关门时上方爪子播放动画的显示部件
                for (int i = 0; i < 2; i++)
                {
                    // Claw and closed-door effects are turned off as the doors start closing;
                    // OnDoorFinished turns them on again when a close tween ends.
                    if (closeOnDoor[i] != null)
                    {
                        closeOnDoor[i].Stop();
                        closeOnDoor[i].gameObject.SetActive(false);
                    }
                }
                if (closedOnDoor != null)
                {
                    closedOnDoor.Stop();
                    closedOnDoor.gameObject.SetActive(false);
                }
                // 向上方的门播放
                doorUI2.gameObject.SetActive(true);
                doorUI2.Reset();
                doorUI2.Play(true);
                // 下方向上方的门播放
                doorUI.gameObject.SetActive(true);
                doorUI.Reset();
                doorUI.Play(true);
                doorUI.onFinished = OnDoorFinished;
                // The collider stays enabled while the doors move and is disabled by
                // OnDoorFinished when an open tween of group 0 ends.
                doorCollider.enabled = true;
                commonAge = 0;
                commonAge2 = 0;
                commonInt = 0;   // 关门
                // Unity's float Random.Range includes both ends, so the fake search lasts between
                // 2 and 4.17 seconds.
                pipeimorendengdaiTime = Random.Range(2f, 4.17f);
                // State 2 does nothing; OnDoorFinished moves it to 3, or straight to 10.
                state = 2;
                break;
            case 2:
                break;
            case 3:
				// Every pipeidiandiandianTime seconds the text is rebuilt from the base string
				// plus commonInt dots. Starting from 0, the dot counts shown are 0, 1, 2, 3, then
				// 0 again.
				commonAge2 += Time.deltaTime;
				if (commonAge2 >= pipeidiandiandianTime)
				{
					doorTishi.text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("BattleFieldLabels7");
					for (int i = 0; i < commonInt; i++)
						doorTishi.text += ".";
					commonInt++;
					if (commonInt > 3)
						commonInt = 0;
					commonAge2 = 0;
				}
                commonAge += Time.deltaTime;
                // Once the random wait has elapsed, the opponent's team is loaded and the doors
                // reopen in this one frame.
                if(commonAge >= pipeimorendengdaiTime)
                {
                    xunzhaoduishouBtn.gameObject.SetActive(false);
                    // 上方爪子特效关闭
                    for (int i = 0; i < 2; i++)
                    {
                        if (closeOnDoor[i] != null)
                        {
                            closeOnDoor[i].Stop();
                            closeOnDoor[i].gameObject.SetActive(false);
                        }
                    }
                    if (closedOnDoor != null)
                    {
                        closedOnDoor.Stop();
                    }
					// Five null entries are added first, because the placement below assigns by
					// index rather than appending.
					playerData.Clear();
					for (int i = 0; i < 5; i++) {
						playerData.Add(null);
					}
					// Non-captain roles fill the slots in this order: the first goes to slot 1,
					// then slots 3, 0, 4 and 2.
					int[] arr = new int[5] { 1, 3, 0, 4, 2 };		// 匹配模型显示的位置顺序
                    List<normalRoleBase> posRoleB = fieldDb.thisFightPlayer.list_baby;
                    int b = 0;
                    int a = 0;
					for (; b < posRoleB.Count;b++) {
						if(!posRoleB[b].isCaptain) {
							int tempIdx = arr[a];
							playerData[tempIdx] = posRoleB[b];
							a += 1;
						}
					}
					// The captain is written after the others and always goes to slot 2, replacing
					// any non-captain placed there. For example, non-captains A, B, C and D with
					// captain K give slots [C, A, K, B, D].
					for (int i = 0; i < posRoleB.Count; i++) {
						if (posRoleB[i].isCaptain) {
							playerData[2] = posRoleB[i];
						}
					}
					normalRoleBase tempCb = null;
					for (int i = 0; i < 5; i++) {
						tempCb = playerData[i];
						if (tempCb != null) {
							playerModuleFat[i].gameObject.SetActive(true);
							// Loads the role prefab by its fbxName. If nothing comes back, the
							// slot keeps its active parent but gets no model, name, level or
							// stars.
							GameObject tempObj = resourceBundleMgr.myInst.createObjectFromAssetBundle("/ResourcesBundles/Role/", tempCb.prop.fbxName, false);
							if (tempObj == null) {
								playerModule[i] = null;
							} else {
                                // g_Explorer is true only around instantiation and
                                // initForExplorer, and is set back to false before the labels are
                                // filled.
                                xdRolePropSpc.xdRoleExplorer.g_Explorer = true;
								GameObject tempObj1 = Instantiate(tempObj) as GameObject;
								// Registers the bundle's use; the release loops later pair this
								// with removeBundle on the same fbxName.
								resourceBundleMgr.myInst.addAssetBundle(tempCb.prop.fbxName);
							
								// Equipment index 1 supplies the weapon model name; when it is
								// null, weaponName stays empty.
								equipBase tempEb = tempCb.list_equip[1];
								xdRolePropSpc.exmodeInputTyp tempEmit;
								tempEmit.weaponName = string.Empty;
                                tempEmit.objParent = playerModuleFat[i];
								tempEmit.yangShi = 1;
                                tempEmit.zeroPos = true;
								if (tempEb != null) 
									tempEmit.weaponName = tempEb.data.fbxName;
								// The instance must have a child named "lbi". If that child has
								// xdBaseRoleLogic it receives initForExplorer with the slot parent
								// and zeroPos set; otherwise the instance is returned through
								// removeBundle and the slot is left with no model.
								GameObject SubObj = tempObj1.transform.Find("lbi").gameObject;
								if(SubObj.GetComponent("xdBaseRoleLogic"))
									SubObj.SendMessage("initForExplorer",tempEmit);
								else
								{
									resourceBundleMgr.myInst.removeBundle(tempCb.prop.fbxName,tempObj1);
                                    tempObj1 = null;
								}
								// When initialisation failed, the slot stores null here, so later
								// release loops skip it.
								playerModule[i] = tempObj1;
                                xdRolePropSpc.xdRoleExplorer.g_Explorer = false;
                                playerNameLab[i].gameObject.SetActive(true);
                                playerLvLab[i].gameObject.SetActive(true);
                                // The colour prefix is indexed by quality - 1, so quality 1 uses
                                // entry 0.
                                playerNameLab[i].text = UIStringMag.inst.UI_QualityFrontColor[tempCb.prop.quality - 1] + tempCb.NickName;
                                playerLvLab[i].text = "Lv." + tempCb.lvl;
                                // Star arrays are chosen by slot index, so Stars3 always belongs
                                // to slot 2, the captain's slot.
                                if (i == 0)
                                    SetStar(Stars1, tempCb.star, tempCb.lvl, playerlvlGob[i]);
                                else if (i == 1)
                                    SetStar(Stars2, tempCb.star, tempCb.lvl, playerlvlGob[i]);
                                else if (i == 2)
                                    SetStar(Stars3, tempCb.star, tempCb.lvl, playerlvlGob[i]);
                                else if (i == 3)
                                    SetStar(Stars4, tempCb.star, tempCb.lvl, playerlvlGob[i]);
                                else if (i == 4)
                                    SetStar(Stars5, tempCb.star, tempCb.lvl, playerlvlGob[i]);
							}

						}
					}

                    doorTishi.gameObject.SetActive(false);
                    doorTishiDi.gameObject.SetActive(false);


                    // doorUI3 and doorUI4 play together, and only doorUI4 reports to
                    // OnDoorFinished; an open tween of group 0 then reveals the challenge buttons.
                    doorUI3.gameObject.SetActive(true);
                    doorUI3.Reset();
                    doorUI3.Play(true);
                    doorUI4.gameObject.SetActive(true);
                    doorUI4.Reset();
                    doorUI4.Play(true);
                    doorUI4.onFinished = OnDoorFinished;
                    // The shine panel starts fully opaque, and state 4 fades it out.
                    doorAfterShinePanel.gameObject.SetActive(true);
                    doorAfterShinePanel.alpha = 1;
                    commonAge = 0;
                    state = 4;
                }
                break;
            case 4:
                commonAge += Time.deltaTime;
                tmpTime = commonAge / shanguangTime;
                tmpTime = tmpTime > 1 ? 1 : tmpTime;
                // Alpha is 1 minus progress; with shanguangTime 1.2 and commonAge 0.6, alpha is
                // 0.5.
                doorAfterShinePanel.alpha = 1 - tmpTime;
                if (commonAge >= shanguangTime)
                {
                    // commonAge is clamped, and state 5 has no case, so the screen rests there
                    // with the opponent shown until a battle request moves it on.
                    commonAge = shanguangTime;
                    if (doorAfterShinePanel.gameObject.activeInHierarchy)
                        doorAfterShinePanel.gameObject.SetActive(false);
                    state = 5;
                }
                break;
            // Entered from goinBattleGetData or from OnDoorFinished when startGameCloseDoor is 1
            // or more.
            case 10:    // 进入战斗场时等0.3S
                commonAge += Time.deltaTime;
                if (commonAge >= 0.3f)
                {
                    doorAfterDarkShinePanel.gameObject.SetActive(true);
                    // The dark panel is placed 2000 left of its scene position before state 11
                    // sweeps it in.
                    doorAfterDarkShinePanel.transform.localPosition = doorAfterDarkShineStart;
                    commonAge = 0;
                    state = 11;
                }
                break;
            case 11:    // 黑色扫光进来
                commonAge += Time.deltaTime;
                tmpTime = commonAge / darkShineJinglaiTime;
                tmpTime = tmpTime > 1 ? 1 : tmpTime;
                if (commonAge >= darkShineJinglaiTime)
                {
                    commonAge = 0;
                    state = 12;
                }
                // The sweep always ends exactly at doorAfterDarkShineEnd, because progress is
                // clamped to 1 on the final frame.
                doorAfterDarkShinePanel.transform.localPosition = Vector3.Lerp(doorAfterDarkShineStart, doorAfterDarkShineEnd, tmpTime);
                break;
            // Runs once: it sets the client's origin fields, switches to fightState and hands the
            // battle setup to MainGameLogic, then parks in state 13.
            case 12:
                dotaClient.Ins.ComeFrom = 2;
                dotaClient.Ins.From2Menu = (int)DungeonType.BattleField;
                dotaClient.Ins.mainState.changeState("fightState");
                GameObject tempMgo = GameObject.Find("MainGameLogic");
                mapBaseInfo tempMbi = SoBattleSys.Ins.get_cur_battle_map();
                if (tempMgo)
                {
                    // The three messages go in this order, duel type 4, the opponent from fieldDb,
                    // then the current battle map, and are sent only if MainGameLogic exists.
                    tempMgo.SendMessage("SetDuType", 4);
                    tempMgo.SendMessage("SetPKRole", fieldDb.thisFightPlayer);
                    tempMgo.SendMessage("loadBattleScene", tempMbi);
                }
                battleFieldMag.autoxunzhao1 = false;
                state = 13;
                Loading.Ins.StopLoading();
                break;
        }
    }
    #endregion

    #region new方法 
    /// <summary>
    /// Plays a sound and opens the reward window with the streak and rank reward descriptions for
    /// the current dengji id taken from battleInfo.dengjiList.
    /// </summary>
    void openReward()
    {
        SoundMag.Ins.Play("EUI31", false, PlayType.PT_Effect);
        battleFieldDb tmpBattleFieldDb = SoBattleSys.Ins.battleInfo;
        uiBattleFieldRewardMag.inst.openBattleFieldReward(arenaRewoardDescribDB.Ins.get_SoBattle_LS_rewoard_des(tmpBattleFieldDb.dengjiList[battleFieldMag.getCurDengji()].id), arenaRewoardDescribDB.Ins.get_SoBattle_rank_rewoard_des(tmpBattleFieldDb.dengjiList[battleFieldMag.getCurDengji()].id), 0);
    }

    /// <summary>
    /// Computes how many fights can be skipped: zuorishenglishu divided by 2 (integer division)
    /// minus lianshengshuDay. For example, 9 and 2 give 4 - 2 = 2; a result of 0 or less shows a
    /// notice and nothing else happens.
    /// </summary>
    void SplitFight()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        battleFieldDb tmpBattleFieldDb = SoBattleSys.Ins.battleInfo;
        int splitFightCount = tmpBattleFieldDb.zuorishenglishu / 2 - tmpBattleFieldDb.lianshengshuDay;
        if (splitFightCount <= 0)
        {//(错误信息)日常战斗次数已占用最大次数，请通过经验获取更多次数
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT148");
        }
        else
        {
            // Asks the player to confirm; the count is passed with two currency icon names, and
            // the answer comes back through PopJiangli.
            NoticeMsg.Ins.CallNoticeMsg(UIStringMag.inst.zuorizuigaoshengli + tmpBattleFieldDb.zuorishenglishu.ToString() + UIStringMag.inst.jinriqian + splitFightCount.ToString() + UIStringMag.inst.kuaisuzhandou, splitFightCount.ToString(), "UI_Icon_Currency", "UI_Icon_Currency_Gem", PopJiangli);
        }
    }

    /// <summary>
    /// On confirmation it recomputes the same count. The player's diamond total must reach the
    /// count, and remaining free tries plus tokens must together reach it, before the skip request
    /// is sent.
    /// </summary>
    void PopJiangli(bool IsConfirm)
    {
        if (IsConfirm)
        {
            battleFieldDb tmpBattleFieldDb = SoBattleSys.Ins.battleInfo;
            int splitFightCount = tmpBattleFieldDb.zuorishenglishu / 2 - tmpBattleFieldDb.lianshengshuDay;
            // Diamonds are compared one-to-one with the skip count; for example, skipping 2 needs
            // at least 2.
            if (splitFightCount > dotaClient.Ins.theMe.diamond)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT21");
                return;
            }
            // Free tries and tokens count together; for example, 1 free try and 1 token cover a
            // skip of 2.
            if (tmpBattleFieldDb.shengyucishu + itemPackMgr.Ins.get_fight_cor_count() < splitFightCount)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT103");
                return;
            }

            // 发送数据,这边需要等待数据返回才可执行方法
            SoBattleSys.Ins.ask_skip_liansheng();
            // Fun_Gob and Fun_String name this object and the ShowComboReward method below, and
            // are set after ask_skip_liansheng is sent.
            SoBattleSys.Ins.Fun_Gob = gameObject;
            SoBattleSys.Ins.Fun_String = "ShowComboReward";
        }
    }
    /// <summary>
    /// Named by PopJiangli as the follow-up to the skip request; it only forwards to SplitRewards.
    /// </summary>
    void ShowComboReward()
    {
        SplitRewards();
    }

    /// <summary>
    /// Handles three cases from SoBattleSys.SkipRwds: a bye reward in rwd, a first combo entry, or
    /// an empty combo list, which closes the reward box and returns. When combos has entries but
    /// the first one is null, none of these branches matches and the empty rewardContent created
    /// here is displayed.
    /// </summary>
    void SplitRewards()
    {
        rewardContent tmpRC = new rewardContent();

        if (SoBattleSys.Ins.SkipRwds.rwd != null)   // 本次轮空  
        {
            Split3.SetActive(false);
            tmpRC = SoBattleSys.Ins.SkipRwds.rwd;
            CommonReward.SetActive(true);
            LeftlianshengSprite.gameObject.SetActive(false);
            RightlianshengSprit.gameObject.SetActive(false);
            lianshengword.gameObject.SetActive(false);
            // On a bye, the match and result data are refreshed from SoBattleSys, and the labels
            // and reward tier are redrawn the same way as at the end of openPipeiUIData.
            fieldDb = SoBattleSys.Ins.pipeiBattleInfo;
            fieldResultDb = SoBattleSys.Ins.fightResult;
            // 赋值
            zhanciLab.gameObject.SetActive(true);
            zhanciLab.text = (fieldDb.zhanci + 1).ToString();
            zhancianimation.Play(true);
            zhancianimation.Reset();
            nextJiangliZhanciLab.gameObject.SetActive(true);
            if (fieldDb.shenyuzhanJiangli == 0)
            {
                nextJiangliZhanciLab.text = UIStringMag.inst.getallreward;
            }
            else
            {
                nextJiangliZhanciLab.text = UIStringMag.inst.morewin + fieldDb.shenyuzhanJiangli + UIStringMag.inst.huodejiangli;
            }
            battleFieldDb tmpBattleFieldDb = SoBattleSys.Ins.battleInfo;                // 从服务器取对“日常战斗”共几次信息，依然为“当前战斗次数/一天最大战斗次数”
            lingpaishu.text = string.Empty + itemPackMgr.Ins.get_fight_cor_count();
            shengyucishu.text = tmpBattleFieldDb.shengyucishu + "/" + tmpBattleFieldDb.zuidacishu;

            if (tmpBattleFieldDb.shengyucishu < 1)
            {
                mianfeiHuafei.SetActive(false);
                huafei.SetActive(true);
                huafeishu.text = "X" + SoBattleSys.Ins.one_times_need_cor;
            }
            else
            {
                mianfeiHuafei.SetActive(true);
                huafei.SetActive(false);
            }

            curJiangpingIconIdx = 0;
            for (int i = 0; i < 3; i++)
                jiangpingIcon[i].SetActive(false);   // 隐藏活动图标


            int bidx = battleFieldMag.getCurDengji();
            List<arenaRewoardDescrib> tmpRL = arenaRewoardDescribDB.Ins.get_SoBattle_LS_rewoard_des(tmpBattleFieldDb.dengjiList[bidx].id);
            Vector3 iconIfor = jiangpingIconMiddlePos.transform.localPosition;
            arenaRewoardDescrib tmpArea = null;
            // Finds the first reward tier whose times is greater than lianshengshuNow and shows
            // only that tier. For example, with tiers at 3, 5 and 10 and a current streak of 4,
            // the tier at 5 is shown.
            for (int i = 0; i < tmpRL.Count; i++)
            {
                tmpArea = tmpRL[i];
                if (tmpBattleFieldDb.lianshengshuNow < tmpArea.times)  // 注：如果是从匹配背景返回，使用“数值+1”，但考虑到网络不好的情况，暂时不变
                {
                    paiItem(tmpArea);
                    // Centres the filled icons on iconIfor.x: the first icon sits half of (count -
                    // 1) widths to the left, and each next one is one width to the right.
                    float sw = iconIfor.x - (curJiangpingIconIdx - 1) * jiangpingIconWidth * 0.5f;
                    for (int j = 0; j < curJiangpingIconIdx; j++)
                    {
                        Vector3 tmpWz = jiangpingIcon[j].transform.localPosition;
                        tmpWz.x = sw + j * jiangpingIconWidth;
                        jiangpingIcon[j].transform.localPosition = tmpWz;
                        jiangpingIcon[j].SetActive(true);
                    }
                    break;
                }
            }
        }
        else if (SoBattleSys.Ins.SkipRwds.combos.Count != 0 && SoBattleSys.Ins.SkipRwds.combos[0] != null)
        {
            Split3.SetActive(true);
            tmpRC = SoBattleSys.Ins.SkipRwds.combos[0];
            // The first streak value is converted to an int and drawn with up to two digit sprites
            // by Sprite.
            int lianshengNum = System.Convert.ToInt32(SoBattleSys.Ins.SkipRwds.liansheng[0]);
            Sprite(lianshengNum);
            CommonReward.SetActive(false);
            lianshengword.gameObject.SetActive(true);
        }
        else if (SoBattleSys.Ins.SkipRwds.combos.Count == 0)
        {
            jianglikuang.gameObject.SetActive(false);
            xunzhaoduishouBtn.SetActive(true);
            lianshengstate = 0;
            return;
        }
        xunzhaoduishouBtn.SetActive(false);
        jianglikuang.gameObject.SetActive(true);
        jianglikuangBG.gameObject.SetActive(true);
        SplitFightPanel.SetActive(true);
        fightbackpanel.SetActive(false);
        // Starts the panel at x 1400 and sets the slide end at x 0, keeping y and z, for the
        // Update slide in.
        SplitFightRewards_Father.transform.localPosition = new Vector3(1400f, SplitFightRewards_Father.transform.localPosition.y, SplitFightRewards_Father.transform.localPosition.z);
        lianshengMoveStart = SplitFightRewards_Father.transform.localPosition;
        lianshengmoveEnd = new Vector3(0, SplitFightRewards_Father.transform.localPosition.y, SplitFightRewards_Father.transform.localPosition.z);
        // Stays 0, so only the first entry of whichever reward list wins is displayed.
        int ss = 0;
        Split1.transform.FindChild("Label_Num").GetComponent<UILabel>().text = tmpRC.coin.ToString();

        Split2.transform.FindChild("Label_Num").GetComponent<UILabel>().text = tmpRC.repute.ToString();

        UISprite ziyuanIman = Split3.transform.FindChild("IMG").GetComponent<UISprite>();
        UISprite ziyuanIfg = Split3.transform.FindChild("FG").GetComponent<UISprite>();
        UISprite ziyuanIbg = Split3.transform.FindChild("BG").GetComponent<UISprite>();
        UILabel ziyuanLname = Split3.transform.FindChild("Label_Name").GetComponent<UILabel>();
        UILabel ziyuanLnum = Split3.transform.FindChild("Label_Num").GetComponent<UILabel>();
        // The frame atlases come from entry 0 of the inventory quality arrays, while the sprite
        // names below are indexed by the reward's quality.
        ziyuanIfg.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
        ziyuanIbg.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);


        // Checks in priority order: items, resources, god equipment, souls, a role, diamonds, then
        // soul count. Only the first kind present fills Split3, so a reward with both an item and
        // diamonds shows just the item.
        if (tmpRC.itemList.Count > 0)   // 钻石，角色，卷轴，碎片，装备信息在这里
        {
            itemPackObj<itemBase> tmpIOY = tmpRC.itemList[ss];
            itemBase tmpI = tmpIOY.item_data;
            ziyuanIman.atlas = lgAtlasMag.inst.GetThisAtlas(tmpI.itemRef.icon_atlas);
            ziyuanIman.spriteName = tmpI.itemRef.icon_spriteName;
            ziyuanIfg.spriteName = equipDefine.InventoryQuality_Head_Edge[tmpI.itemRef.quality];
            ziyuanIbg.spriteName = equipDefine.InventoryQuality_Head_Bottom[tmpI.itemRef.quality];
            ziyuanLname.text = UIStringMag.inst.UI_QualityFrontColor[tmpI.itemRef.quality - 1] + tmpI.itemRef.name;
            ziyuanLnum.text = string.Empty + tmpIOY.count;
        }
        else if (tmpRC.itemResourceList.Count > 0)   // 材料类，
        {
            itemPackObj<itemResourcesData> tmpIORD = tmpRC.itemResourceList[ss];
            itemResourcesData tmpIRD = tmpIORD.item_data;
            ziyuanIman.atlas = lgAtlasMag.inst.GetThisAtlas(tmpIRD.icon_atlas);
            ziyuanIman.spriteName = tmpIRD.icon_spriteName;
            ziyuanIfg.spriteName = equipDefine.InventoryQuality_Head_Edge[tmpIRD.quality];
            ziyuanIbg.spriteName = equipDefine.InventoryQuality_Head_Bottom[tmpIRD.quality];
            ziyuanLname.text = UIStringMag.inst.UI_QualityFrontColor[tmpIRD.quality - 1] + tmpIRD.name;
            ziyuanLnum.text = string.Empty + tmpIORD.count;
        }
        else if (tmpRC.thisGodEquip != null)        // 装备，
        {
            godEquipData tmpE = tmpRC.thisGodEquip;
            ziyuanIman.atlas = lgAtlasMag.inst.GetThisAtlas(tmpE.icon_atlas);
            ziyuanIman.spriteName = tmpE.icon_spriteName;
            ziyuanIfg.spriteName = equipDefine.InventoryQuality_Head_Edge[tmpE.quality];
            ziyuanIbg.spriteName = equipDefine.InventoryQuality_Head_Bottom[tmpE.quality];
            ziyuanLname.text = UIStringMag.inst.UI_QualityFrontColor[tmpE.quality - 1] + tmpE.name;
            ziyuanLnum.text = string.Empty + 1;
        }
        else if (tmpRC.list_soul.Count > 0)      // 灵魂碎片
        {
            itemPackObj<itemResourcesData> tmpL = tmpRC.list_soul[ss];
            itemResourcesData tmpD = tmpL.item_data;
            ziyuanIman.atlas = lgAtlasMag.inst.GetThisAtlas(tmpD.icon_atlas);
            ziyuanIman.spriteName = tmpD.icon_spriteName;
            // Soul fragments use the SoulQuality frame sprites instead of the inventory ones.
            ziyuanIfg.spriteName = equipDefine.SoulQuality_Head_Edge[tmpD.quality];
            ziyuanIbg.spriteName = equipDefine.SoulQuality_Head_Bottom[tmpD.quality];
            ziyuanLname.text = UIStringMag.inst.UI_QualityFrontColor[tmpD.quality - 1] + tmpD.name;
            ziyuanLnum.text = string.Empty + tmpL.count;
        }
        else if (tmpRC.thisBaby != null)     // 角色信息回来没
        {
            normalRoleBase tmpC = tmpRC.thisBaby;
            ziyuanIman.atlas = lgAtlasMag.inst.GetThisAtlas(tmpC.prop.icon_atlas);
            ziyuanIman.spriteName = tmpC.prop.icon_spriteName;
            // A role reward uses the HeroQuality frame sprites and the role's nickName.
            ziyuanIfg.spriteName = equipDefine.HeroQuality_Head_Edge[tmpC.prop.quality];
            ziyuanIbg.spriteName = equipDefine.HeroQuality_Head_Bottom[tmpC.prop.quality];
            ziyuanLname.text = UIStringMag.inst.UI_QualityFrontColor[tmpC.prop.quality - 1] + tmpC.nickName;
            ziyuanLnum.text = string.Empty + 1;
        }
        else if (tmpRC.diamand > 0)      // 钻石
        {
            // Diamonds use atlas InventoryItem_Icon[0], sprite InventoryItem_Icon[2] and the
            // quality 1 frame, with colour prefix entry 0.
            ziyuanIman.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryItem_Icon[0]);
            ziyuanIman.spriteName = equipDefine.InventoryItem_Icon[2];
            ziyuanIfg.spriteName = equipDefine.InventoryQuality_Head_Edge[1];
            ziyuanIbg.spriteName = equipDefine.InventoryQuality_Head_Bottom[1];
            ziyuanLname.text = UIStringMag.inst.UI_QualityFrontColor[0] + UIStringMag.inst.diamand;
            ziyuanLnum.text = string.Empty + tmpRC.diamand;
        }
        else if (tmpRC.soul > 0)
        {
            // Only the name and quality come from the resource lookup; the icon is fixed to
            // InventoryItem_Icon[5].
            itemResourcesData tmpD = itemDataDB.Ins.getItemResource(6);         // 金魂是一个id，6，到物品表格里查
            ziyuanIman.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryItem_Icon[0]);
            ziyuanIman.spriteName = equipDefine.InventoryItem_Icon[5];
            ziyuanIfg.spriteName = equipDefine.InventoryQuality_Head_Edge[tmpD.quality];
            ziyuanIbg.spriteName = equipDefine.InventoryQuality_Head_Bottom[tmpD.quality];
            ziyuanLname.text = UIStringMag.inst.UI_QualityFrontColor[0] + tmpD.name;
            ziyuanLnum.text = string.Empty + tmpRC.soul;
        }
        else
        {
            // When no reward kind matched, ziyuanxianshi3 is hidden.
            ziyuanxianshi3.gameObject.SetActive(false);
        }

        // The confirm button is tagged with sort 5 and stays hidden until the slide-in finishes in
        // Update.
        uiBattleFieldPipeiEvt querenEvt = jianglikuangquerenBtn.GetComponent<uiBattleFieldPipeiEvt>();
        if (querenEvt == null)
        {
            querenEvt = jianglikuangquerenBtn.AddComponent<uiBattleFieldPipeiEvt>();
        }
        querenEvt.sort = 5;
        querenEvt.mainMag = this;
        jianglikuangquerenBtn.SetActive(false);
        SplitFightRewards_Father.SetActive(true);
        lianshengcomeage = 0f;
        // Resets the slide timer and starts the slide in; Update shows the confirm button when it
        // ends.
        lianshengstate = 1;
    }

    /// <summary>
    /// Starts the slide out from x 0 to -1400; when it ends, Update hides the panel and sends
    /// ask_liansheng_combo.
    /// </summary>
    public void lingquliansheng()
    {

        lianshengoutage = 0f;
        lianshengstate = 2;

        jianglikuangquerenBtn.SetActive(false);

        lianshengMoveStart = new Vector3( 0f, SplitFightRewards_Father.transform.localPosition.y, SplitFightRewards_Father.transform.localPosition.z);
        lianshengmoveEnd = new Vector3(-1400f, SplitFightRewards_Father.transform.localPosition.y, SplitFightRewards_Father.transform.localPosition.z);
    }
    // 重围函数
    public void openPipeiUI(uiBattleFieldMag mag, bool needTongxun) {
        fieldResultDb = null;
        fieldDb = null;
        battleFieldMag = mag;
		tryOpen = 1;
        if (needTongxun)
            SoBattleSys.Ins.ask_battle_So_2();
    }

    /// <summary>
    /// A nonzero r is ignored, as is any event arriving before openPipeiUI or after
    /// goinBattleFieldMagGetData has reset tryOpen.
    /// </summary>
    public void openPipeiUIData(int r)
    {
        if (r != 0) return;
        // 当ui加载失败，如果请求了数据，数据界面也没有销毁
        if (battleFieldMag == null)
            return;

        if (tryOpen == 0)
            return;

        fieldDb = SoBattleSys.Ins.pipeiBattleInfo;
        fieldResultDb = SoBattleSys.Ins.fightResult;

        // The gray button atlas is built only on the first call, so later calls reuse the same
        // pair.
        if (quanlitiaozhanBtnOrgAtlas == null)
        {
            quanlitiaozhanBtnOrgAtlas = quanlitiaozhanBtnImg.atlas;
            quanlitiaozhanBtnGrayAtlas = lgAtlasMag.transGrayAtlas(quanlitiaozhanBtnOrgAtlas);
        }
        if (doorAfterShineAddAtlas == null)
        {
            // On the first call, the atlas returned by transGrayAtlas gets Particles/Additive as
            // its material shader, and doorAfterShine switches to that atlas; the null check keeps
            // this from repeating.
            doorAfterShineAddAtlas = lgAtlasMag.transGrayAtlas(doorAfterShine.atlas);
            Shader tmpS = Shader.Find("Particles/Additive");
            Material tmpM = doorAfterShineAddAtlas.spriteMaterial;
            tmpM.shader = tmpS;
            doorAfterShine.atlas = doorAfterShineAddAtlas;
        }

        // End points are the scene positions; start points are the same points 1400 further right.
        // For example, an x of 100 gives a start x of 1500.
        ziyuanMoveStart[0] = ziyuanMoveEnd[0] = ziyuanxianshi.transform.localPosition;
        ziyuanMoveStart[1] = ziyuanMoveEnd[1] = ziyuanxianshi2.transform.localPosition;
        ziyuanMoveStart[2] = ziyuanMoveEnd[2] = ziyuanxianshi3.transform.localPosition;
        ziyuanMoveStart[0].x += 1400;
        ziyuanMoveStart[1].x += 1400;
        ziyuanMoveStart[2].x += 1400;

        doorAfterDarkShineStart = doorAfterDarkShineEnd = doorAfterDarkShinePanel.transform.localPosition;
        doorAfterDarkShineStart.x = doorAfterDarkShineStart.x - 2000;
        // The object is activated only after the data and positions are captured.
        base.gameObject.SetActive(true);    // 放在此处GameObject才不错，放开始的话，GameObject可能把start事件抹去了
        jianglikuangBG.gameObject.SetActive(false);
        biaotikuang.gameObject.SetActive(false);
        splitFightBtn.SetActive(true);
        if (biaotiFx != null)
        {
            biaotiFx.gameObject.SetActive(false);
            biaotiFx.Stop();
        }
        if (biaoti2Fx != null)
        {
            biaoti2Fx.gameObject.SetActive(false);
            biaoti2Fx.Stop();
        }
        // The result sequence plays only when the last fight's result carries a reward.
        if (fieldResultDb.reward != null)   // 对上次战斗结果进行显示
        {
            jianglikuang.gameObject.SetActive(true);
            SplitFightPanel.SetActive(false);
            fightbackpanel.SetActive(true);
            biaotishuzi[0].gameObject.SetActive(false);
            biaotishuzi[1].gameObject.SetActive(false);
            biaotishuzi[2].gameObject.SetActive(false);
            // Ranks above 999 are shown as 999, and each character becomes one digit sprite; for
            // example, rank 42 uses the Num4 and Num2 sprites.
            string rankstr = ((fieldResultDb.reward.id > 999 ? 999 : fieldResultDb.reward.id)).ToString();
            for (int i = 0; i < rankstr.Length; i++)
            {
                biaotishuzi[i].atlas = lgAtlasMag.inst.GetThisAtlas("UI_JM_IMGNumber");
                biaotishuzi[i].spriteName = "UI_JM_IMGNumber_Num" + rankstr[i];
                biaotishuzi[i].gameObject.SetActive(true);
            }
            // Lays the digits and biaotiliansheng out as one centred row, using localScale.x as
            // each width. With digit width 40, two digits, a biaotiliansheng width of 60 and a gap
            // of 10: sw = 150, afterX = -55, so the digits sit at -55 and -15, jiangWz = 15, and
            // biaotiliansheng sits at 45. The row spans -75 to 75.
            float sw = biaotishuzi[0].transform.localScale.x * rankstr.Length + biaotiliansheng.transform.localScale.x + biaotilianshengJiange;
            float afterX = (biaotishuzi[0].transform.localScale.x - sw) * 0.5f;
            for (int i = 0; i < rankstr.Length; i++)
            {
                Vector3 tempWz = biaotishuzi[i].transform.localPosition;
                tempWz.x = afterX + biaotishuzi[0].transform.localScale.x * i;
                biaotishuzi[i].transform.localPosition = tempWz;
            }
            float jiangWz = afterX + (biaotishuzi[0].transform.localScale.x * (rankstr.Length - 1) + (biaotishuzi[0].transform.localScale.x * 0.5f) + biaotilianshengJiange);
            Vector3 tempWz2 = biaotiliansheng.transform.localPosition;
            tempWz2.x = jiangWz + biaotiliansheng.transform.localScale.x * 0.5f;
            biaotiliansheng.transform.localPosition = tempWz2;
            rewardContent tempRL = fieldResultDb.reward.combo;
            UISprite ziyuanIman = ziyuanxianshi.transform.FindChild("IMG").GetComponent<UISprite>();
            UISprite ziyuanIfg = ziyuanxianshi.transform.FindChild("FG").GetComponent<UISprite>();
            UISprite ziyuanIbg = ziyuanxianshi.transform.FindChild("BG").GetComponent<UISprite>();
            UILabel ziyuanLname = ziyuanxianshi.transform.FindChild("Label_Name").GetComponent<UILabel>();
            UILabel ziyuanLnum = ziyuanxianshi.transform.FindChild("Label_Num").GetComponent<UILabel>();
            // The coin and repute rows use fixed label text rather than language keys.
            ziyuanLname.text = "金币";
            ziyuanLnum.text = string.Empty + tempRL.coin;
            UILabel ziyuanLname1 = ziyuanxianshi2.transform.FindChild("Label_Name").GetComponent<UILabel>();
            UILabel ziyuanLnum1 = ziyuanxianshi2.transform.FindChild("Label_Num").GetComponent<UILabel>();
            ziyuanLname1.text = "荣誉";
            ziyuanLnum1.text = string.Empty + tempRL.repute;
            UISprite ziyuanIman2 = ziyuanxianshi3.transform.FindChild("IMG").GetComponent<UISprite>();
            UISprite ziyuanIfg2 = ziyuanxianshi3.transform.FindChild("FG").GetComponent<UISprite>();
            UISprite ziyuanIbg2 = ziyuanxianshi3.transform.FindChild("BG").GetComponent<UISprite>();
            UILabel ziyuanLname2 = ziyuanxianshi3.transform.FindChild("Label_Name").GetComponent<UILabel>();
            UILabel ziyuanLnum2 = ziyuanxianshi3.transform.FindChild("Label_Num").GetComponent<UILabel>();
            ziyuanIfg2.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
            ziyuanIbg2.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
            // Uses the same priority order as SplitRewards to choose the single item shown in
            // ziyuanxianshi3.
            if (tempRL.itemList.Count > 0)
            {
                itemPackObj<itemBase> tmpIP = tempRL.itemList[0];
                itemBase tmpI = tmpIP.item_data;
                ziyuanIman2.atlas = lgAtlasMag.inst.GetThisAtlas(tmpI.itemRef.icon_atlas);
                ziyuanIman2.spriteName = tmpI.itemRef.icon_spriteName;
                ziyuanIfg2.spriteName = equipDefine.InventoryQuality_Head_Edge[tmpI.itemRef.quality];
                ziyuanIbg2.spriteName = equipDefine.InventoryQuality_Head_Bottom[tmpI.itemRef.quality];
                ziyuanLname2.text = UIStringMag.inst.UI_QualityFrontColor[tmpI.itemRef.quality - 1] + tmpI.itemRef.name;
                ziyuanLnum2.text = string.Empty + tmpIP.count;
            }
            else if (tempRL.itemResourceList.Count > 0)
            {
                itemPackObj<itemResourcesData> tmpIPD = tempRL.itemResourceList[0];
                itemResourcesData tmpIRD = tmpIPD.item_data;
                ziyuanIman2.atlas = lgAtlasMag.inst.GetThisAtlas(tmpIRD.icon_atlas);
                ziyuanIman2.spriteName = tmpIRD.icon_spriteName;
                ziyuanIfg2.spriteName = equipDefine.InventoryQuality_Head_Edge[tmpIRD.quality];
                ziyuanIbg2.spriteName = equipDefine.InventoryQuality_Head_Bottom[tmpIRD.quality];
                ziyuanLname2.text = UIStringMag.inst.UI_QualityFrontColor[tmpIRD.quality - 1] + tmpIRD.name;
                ziyuanLnum2.text = string.Empty + tmpIPD.count;
            }
            else if (tempRL.thisGodEquip != null)
            {
                godEquipData tmpE = tempRL.thisGodEquip;
                ziyuanIman2.atlas = lgAtlasMag.inst.GetThisAtlas(tmpE.icon_atlas);
                ziyuanIman2.spriteName = tmpE.icon_spriteName;
                ziyuanIfg2.spriteName = equipDefine.InventoryQuality_Head_Edge[tmpE.quality];
                ziyuanIbg2.spriteName = equipDefine.InventoryQuality_Head_Bottom[tmpE.quality];
                ziyuanLname2.text = UIStringMag.inst.UI_QualityFrontColor[tmpE.quality - 1] + tmpE.name;
                ziyuanLnum2.text = string.Empty + 1;
            }
            else if (tempRL.list_soul.Count > 0)
            {
                itemPackObj<itemResourcesData> tmpL = tempRL.list_soul[0];
                itemResourcesData tmpD = tmpL.item_data;
                ziyuanIman2.atlas = lgAtlasMag.inst.GetThisAtlas(tmpD.icon_atlas);
                ziyuanIman2.spriteName = tmpD.icon_spriteName;
                ziyuanIfg2.spriteName = equipDefine.SoulQuality_Head_Edge[tmpD.quality];
                ziyuanIbg2.spriteName = equipDefine.SoulQuality_Head_Bottom[tmpD.quality];
                ziyuanLname2.text = UIStringMag.inst.UI_QualityFrontColor[tmpD.quality - 1] + tmpD.name;
                ziyuanLnum2.text = string.Empty + tmpL.count;
            }
            else if (tempRL.thisBaby != null)
            {
                normalRoleBase tmpC = tempRL.thisBaby;
                ziyuanIman2.atlas = lgAtlasMag.inst.GetThisAtlas(tmpC.prop.icon_atlas);
                ziyuanIman2.spriteName = tmpC.prop.icon_spriteName;
                ziyuanIfg2.spriteName = equipDefine.HeroQuality_Head_Edge[tmpC.prop.quality];
                ziyuanIbg2.spriteName = equipDefine.HeroQuality_Head_Bottom[tmpC.prop.quality];
                ziyuanLname2.text = UIStringMag.inst.UI_QualityFrontColor[tmpC.prop.quality - 1] + tmpC.nickName;
                ziyuanLnum2.text = string.Empty + 1;
            }
            else if (tempRL.diamand > 0)
            {
                ziyuanIman2.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryItem_Icon[0]);
                ziyuanIman2.spriteName = equipDefine.InventoryItem_Icon[2];
                ziyuanIfg2.spriteName = equipDefine.InventoryQuality_Head_Edge[1];
                ziyuanIbg2.spriteName = equipDefine.InventoryQuality_Head_Bottom[1];
                ziyuanLname2.text = UIStringMag.inst.UI_QualityFrontColor[0] + UIStringMag.inst.diamand;
                ziyuanLnum2.text = string.Empty + tempRL.diamand;
            }
            else if (tempRL.soul > 0)
            {
                itemResourcesData tmpD = itemDataDB.Ins.getItemResource(6);         // 金魂是一个id，6，到物品表格里查
                ziyuanIman2.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryItem_Icon[0]);
                ziyuanIman2.spriteName = equipDefine.InventoryItem_Icon[5];
                ziyuanIfg2.spriteName = equipDefine.InventoryQuality_Head_Edge[tmpD.quality];
                ziyuanIbg2.spriteName = equipDefine.InventoryQuality_Head_Bottom[tmpD.quality];
                ziyuanLname2.text = UIStringMag.inst.UI_QualityFrontColor[0] + tmpD.name;
                ziyuanLnum2.text = string.Empty + tempRL.soul;
            }
            else
            {
                ziyuanxianshi3.gameObject.SetActive(false);
            }
            // All three entries are hidden here; OnBiaotiFinished shows them at their start
            // positions for the slide in state 104.
            ziyuanxianshi.SetActive(false);
            ziyuanxianshi2.SetActive(false);
            ziyuanxianshi3.SetActive(false);


            uiBattleFieldPipeiEvt tmpQueren = jianglikuangquerenBtn.GetComponent<uiBattleFieldPipeiEvt>();
            if(tmpQueren == null)
            {
                tmpQueren = jianglikuangquerenBtn.AddComponent<uiBattleFieldPipeiEvt>();
            }
            // The confirm button is tagged with sort 4 and stays hidden until state 104 finishes
            // sliding the rewards in.
            tmpQueren.sort = 4;
            tmpQueren.mainMag = this;
            jianglikuangquerenBtn.SetActive(false);
            state = 100;
        }
        else {
            // Without a reward, the box is hidden and the machine idles in state 0.
            jianglikuang.gameObject.SetActive(false);
            state = 0;
        }
        likaiBtn.gameObject.SetActive(true);
        // The search button is shown only when the reward box is not active.
        xunzhaoduishouBtn.gameObject.SetActive(!jianglikuang.gameObject.activeInHierarchy);
        tiaozhanBtn.gameObject.SetActive(false);
        quanlitiaozhanBtn.gameObject.SetActive(false);
        zhanciLab.gameObject.SetActive(true);
        zhanciLab.text = (fieldDb.zhanci+1).ToString();
        zhancianimation.Play(true);
        zhancianimation.Reset();
        nextJiangliZhanciLab.gameObject.SetActive(true);
        if (fieldDb.shenyuzhanJiangli == 0)
        {
            nextJiangliZhanciLab.text = UIStringMag.inst.getallreward;
        }
        else
        {
            nextJiangliZhanciLab.text = UIStringMag.inst.morewin + fieldDb.shenyuzhanJiangli + UIStringMag.inst.huodejiangli;
        }
        // 界面状态初始化
        doorUI.gameObject.SetActive(false);
        doorUI2.gameObject.SetActive(false);
        doorTishi.gameObject.SetActive(false);
        doorTishiDi.gameObject.SetActive(false);
        // doorCollider is fetched here, and state 1 and goinBattleGetData use it, so this method
        // must have run before either.
        doorCollider = doorTolUI.GetComponent<BoxCollider>();
        doorCollider.enabled = false;
        doorAfterShinePanel.gameObject.SetActive(false);
        doorAfterDarkShinePanel.gameObject.SetActive(false);
        for (int i = 0; i < 5; i++)
        {
            playerModuleFat[i].gameObject.SetActive(false);
            playerNameLab[i].gameObject.SetActive(false);
            playerLvLab[i].gameObject.SetActive(false);
            // Releases models from an earlier search using the matching playerData entry's
            // fbxName.
            if (playerModule[i])
            {
                normalRoleBase tempMod = playerData[i];
                playerModule[i].gameObject.SetActive(false);
                resourceBundleMgr.myInst.removeBundle(tempMod.prop.fbxName,playerModule[i]);
                playerModule[i] = null;
            }
        }
        // Every slot's stars are hidden; state 3 shows them again for each loaded role.
        for (int i = 0; i < 5; i++)
        {
            Stars1[i].SetActive(false);
        }
        for (int i = 0; i < 5; i++)
        {
            Stars2[i].SetActive(false);
        }
        for (int i = 0; i < 5; i++)
        {
            Stars3[i].SetActive(false);
        }
        for (int i = 0; i < 5; i++)
        {
            Stars4[i].SetActive(false);
        }
        for (int i = 0; i < 5; i++)
        {
            Stars5[i].SetActive(false);
        }
        // Each button is given a uiBattleFieldPipeiEvt if it has none; sort numbers 0 to 3 go to
        // likaiBtn, xunzhaoduishouBtn, tiaozhanBtn and quanlitiaozhanBtn, with mainMag pointing
        // here.
        uiBattleFieldPipeiEvt tmp = likaiBtn.GetComponent<uiBattleFieldPipeiEvt>();
        if (tmp == null)
        {
            tmp = likaiBtn.AddComponent<uiBattleFieldPipeiEvt>();
        }
        uiBattleFieldPipeiEvt tmp1 = xunzhaoduishouBtn.GetComponent<uiBattleFieldPipeiEvt>();
        if (tmp1 == null)
        {
            tmp1 = xunzhaoduishouBtn.AddComponent<uiBattleFieldPipeiEvt>();
        }
        uiBattleFieldPipeiEvt tmp2 = tiaozhanBtn.GetComponent<uiBattleFieldPipeiEvt>();
        if (tmp2 == null)
        {
            tmp2 = tiaozhanBtn.AddComponent<uiBattleFieldPipeiEvt>();
        }
        uiBattleFieldPipeiEvt tmp3 = quanlitiaozhanBtn.GetComponent<uiBattleFieldPipeiEvt>();
        if (tmp3 == null)
        {
            tmp3 = quanlitiaozhanBtn.AddComponent<uiBattleFieldPipeiEvt>();
        }
        tmp.sort = 0;
        tmp.mainMag = this;
        tmp1.sort = 1;
        tmp1.mainMag = this;
        tmp2.sort = 2;
        tmp2.mainMag = this;
        CampInfoList.Ins.mainMag = this;
        tmp3.sort = 3;
        tmp3.mainMag = this;

        // The child at "Cost/Label" shows the current full-fight cost from
        // get_cur_full_fight_need.
        UILabel splitcount = quanlitiaozhanBtn.transform.FindChild("Cost/Label").GetComponent<UILabel>();
        splitcount.text = SoBattleSys.Ins.get_cur_full_fight_need().ToString();

        battleFieldDb tmpBattleFieldDb = SoBattleSys.Ins.battleInfo;                // 从服务器取对“日常战斗”共几次信息，依然为“当前战斗次数/一天最大战斗次数”
        lingpaishu.text = string.Empty + itemPackMgr.Ins.get_fight_cor_count();
        shengyucishu.text = tmpBattleFieldDb.shengyucishu + "/" + tmpBattleFieldDb.zuidacishu;

        if(tmpBattleFieldDb.shengyucishu < 1)
        {
            mianfeiHuafei.SetActive(false);
            huafei.SetActive(true);
            huafeishu.text = "X" + SoBattleSys.Ins.one_times_need_cor;
        }
        else
        {
            mianfeiHuafei.SetActive(true);
            huafei.SetActive(false);
        }

        // 道具显示
        curJiangpingIconIdx = 0;
        for (int i = 0; i < 3; i++)
            jiangpingIcon[i].SetActive(false);   // 隐藏活动图标

        int bidx = battleFieldMag.getCurDengji();
        List<arenaRewoardDescrib> tmpRL = arenaRewoardDescribDB.Ins.get_SoBattle_LS_rewoard_des(tmpBattleFieldDb.dengjiList[bidx].id);
        Vector3 iconIfor = jiangpingIconMiddlePos.transform.localPosition;
        arenaRewoardDescrib tmpArea = null;
        for (int i = 0; i < tmpRL.Count; i++)
        {
            tmpArea = tmpRL[i];
            if (tmpBattleFieldDb.lianshengshuNow < tmpArea.times)  // 注：如果是从匹配背景返回，使用“数值+1”，但考虑到网络不好的情况，暂时不变
            {
                paiItem(tmpArea);
                float sw = iconIfor.x - (curJiangpingIconIdx - 1) * jiangpingIconWidth * 0.5f;
                for (int j = 0; j < curJiangpingIconIdx; j++) {
                    Vector3 tmpWz = jiangpingIcon[j].transform.localPosition;
                    tmpWz.x = sw + j * jiangpingIconWidth;
                    jiangpingIcon[j].transform.localPosition = tmpWz;
                    jiangpingIcon[j].SetActive(true);
                }
                break;
            }
        }

        // Publishes the child camera "50Camera_UI" to UIIndexPanelLogic; goinBattleFieldMag sets
        // it back to null.
        UIIndexPanelLogic.Ins.Camera_UI50 = base.transform.FindChild("50Camera_UI").GetComponent<Camera>();
    }

    /// <summary>
    /// Adds entries in a fixed order: coin, repute, diamonds, soul, items, resources, soul
    /// fragments, god equipment, then a role. addItem drops anything past the slot count, so
    /// earlier kinds win; with coin, repute, diamonds and one item and three slots, the item is not
    /// shown.
    /// </summary>
    void paiItem(arenaRewoardDescrib reward)
    {
        // 显示排名信息

        rewardContent tmpRC = reward.RWD;
        if(tmpRC.coin > 0)      // 1
        {
            // Resource ids 1, 2, 4 and 6 supply the name and quality for the coin, repute, diamond
            // and soul entries, while each icon comes from a fixed InventoryItem_Icon index.
            itemResourcesData tmpRD = itemDataDB.Ins.getItemResource(1);
            addItem(tmpRD.name + " X" + tmpRC.coin, equipDefine.InventoryItem_Icon[0], equipDefine.InventoryItem_Icon[1], tmpRD.quality, 0);
        }
        if(tmpRC.repute > 0)    // 2
        {
            itemResourcesData tmpRD = itemDataDB.Ins.getItemResource(2);
            addItem(tmpRD.name + " X" + tmpRC.repute, equipDefine.InventoryItem_Icon[0], equipDefine.InventoryItem_Icon[3], tmpRD.quality, 0);
        }
        if(tmpRC.diamand > 0)   // 4
        {
            itemResourcesData tmpRD = itemDataDB.Ins.getItemResource(4);
            addItem(tmpRD.name + " X" + tmpRC.diamand, equipDefine.InventoryItem_Icon[0], equipDefine.InventoryItem_Icon[2], tmpRD.quality, 0);
        }
        if(tmpRC.soul > 0)      // 6
        {
            itemResourcesData tmpRD = itemDataDB.Ins.getItemResource(6);
            addItem(tmpRD.name + " X" + tmpRC.soul, equipDefine.InventoryItem_Icon[0], equipDefine.InventoryItem_Icon[5], tmpRD.quality, 0);
        }
        if(tmpRC.itemList.Count > 0)
        {
            for (int i = 0; i < tmpRC.itemList.Count; i++)
            {
                itemPackObj<itemBase> tmpIP = tmpRC.itemList[i];
                itemBase tmpI = tmpIP.item_data;
                addItem(tmpI.itemRef.name + " X" + tmpIP.count, tmpI.itemRef.icon_atlas, tmpI.itemRef.icon_spriteName, tmpI.itemRef.quality, 0);
            }
        }
        if(tmpRC.itemResourceList.Count > 0)
        {
            for (int i = 0; i < tmpRC.itemResourceList.Count; i++)
            {
                itemPackObj<itemResourcesData> tmpIPD = tmpRC.itemResourceList[i];
                itemResourcesData tmpI = tmpIPD.item_data;
                addItem(tmpI.name + " X" + tmpIPD.count, tmpI.icon_atlas, tmpI.icon_spriteName, tmpI.quality, 0);
            }
        }
        if (tmpRC.list_soul.Count > 0)
        {
            for (int i = 0; i < tmpRC.list_soul.Count; i++)
            {
                itemPackObj<itemResourcesData> tmpIPD = tmpRC.list_soul[i];
                itemResourcesData tmpI = tmpIPD.item_data;
                addItem(tmpI.name + " X" + tmpIPD.count, tmpI.icon_atlas, tmpI.icon_spriteName, tmpI.quality, 2);
            }
        }
        if (tmpRC.thisGodEquip != null)
        {
            godEquipData tmpD = tmpRC.thisGodEquip;
            addItem(tmpD.name + " X1", tmpD.icon_atlas, tmpD.icon_spriteName, tmpD.quality , 0);
        }
        if (tmpRC.thisBaby != null)
        {
            normalRoleBase tmpD = tmpRC.thisBaby;
            addItem(tmpD.nickName + " X1", tmpD.prop.icon_atlas, tmpD.prop.icon_spriteName, tmpD.prop.quality, 1);
        }
    }

    /// <summary>
    /// Takes the next free slot, or returns if all are used. isHero picks the frame family: 0 for
    /// inventory, 1 for hero, 2 for soul; any other value leaves the frames as they were.
    /// </summary>
    void addItem(string name,string atlasName,string spriteName,int quality,int isHero)
    {
        if (curJiangpingIconIdx >= jiangpingIcon.Length)
            return;
        GameObject tempGo = jiangpingIcon[curJiangpingIconIdx];
        curJiangpingIconIdx++;
        tempGo.SetActive(true);
        UILabel QualityName = tempGo.transform.FindChild("Icon/Label_ItemName").GetComponent<UILabel>();
        // The colour prefix is indexed by quality - 1, so callers must pass a quality of at least
        // 1.
        QualityName.text = UIStringMag.inst.UI_QualityFrontColor[quality - 1] + name;
        UISprite kukaSprite = tempGo.transform.FindChild("Icon/IMG_Item0").GetComponent<UISprite>();
        UISprite ffSprite = tempGo.transform.FindChild("Icon/FG_Item0").GetComponent<UISprite>();
        UISprite bbSprite = tempGo.transform.FindChild("Icon/BG_Item0").GetComponent<UISprite>();
        kukaSprite.atlas = lgAtlasMag.inst.GetThisAtlas(atlasName);
        kukaSprite.spriteName = spriteName;
        switch (isHero)
        {
            case 0:
                ffSprite.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                bbSprite.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                ffSprite.spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
                bbSprite.spriteName = equipDefine.InventoryQuality_Head_Bottom[quality];
                break;
            case 1:
                ffSprite.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
                bbSprite.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
                ffSprite.spriteName = equipDefine.HeroQuality_Head_Edge[quality];
                bbSprite.spriteName = equipDefine.HeroQuality_Head_Bottom[quality];
                break;
            case 2:
                ffSprite.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                bbSprite.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                ffSprite.spriteName = equipDefine.SoulQuality_Head_Edge[quality];
                bbSprite.spriteName = equipDefine.SoulQuality_Head_Bottom[quality];
                break;
        }
    }

    /// <summary>
    /// Sends the claim request and returns the screen to idle with the search button visible,
    /// without waiting for a reply.
    /// </summary>
    public void lingqujiangli()
    {
        SoBattleSys.Ins.ask_receive_combo();

        xunzhaoduishouBtn.gameObject.SetActive(true);
        jianglikuang.gameObject.SetActive(false);
        state = 0;
    }

    /// <summary>
    /// Only sends the start request; entering the battle continues when BATTLE_START reaches
    /// goinBattleGetData. A full battle needs get_cur_full_fight_need to be no more than the count
    /// of item id 4. With no free tries left, the tokens must reach one_times_need_cor.
    /// </summary>
    public void goinBattle(int isfullBattle)  // 全力/普通 (是/否)
    {
        if (isfullBattle > 0)
        {
            int costDiamond = SoBattleSys.Ins.get_cur_full_fight_need();
            int myDiamond = dotaClient.Ins.theMe.ask_item_count_by_id(4);
            if (costDiamond > myDiamond)
            {
                NoticeMsg.Ins.CallNoticeMsg("DT30");
                return;
            }
        }

        battleFieldDb tmpBattleFieldDb = SoBattleSys.Ins.battleInfo;                // 从服务器取对“日常战斗”共几次信息，依然为“当前战斗次数/一天最大战斗次数”
        if (tmpBattleFieldDb.shengyucishu < 1)
        {
            if(itemPackMgr.Ins.get_fight_cor_count() >= SoBattleSys.Ins.one_times_need_cor)
            {
                pkPlayer tmpPp = fieldDb.thisFightPlayer;
                SoBattleSys.Ins.ask_battle_start(tmpPp.world_uuid, isfullBattle);
            }
            else
            {
                // 挑战符不足
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT103");
                return;
            }
        }
        else
        {
            pkPlayer tmpPp = fieldDb.thisFightPlayer;
            SoBattleSys.Ins.ask_battle_start(tmpPp.world_uuid, isfullBattle);
        }
    }

    /// <summary>
    /// Listener for BATTLE_START: on success it re-enables the door collider and starts the
    /// battle-entry sequence at state 10.
    /// </summary>
    void goinBattleGetData(int r)
    {
        if (r != 0) return;
        doorCollider.enabled = true;
        commonAge = 0;
        state = 10;
    }

    /// <summary>
    /// Releases the opponent models and the shared camera before asking the owning mag to reopen
    /// its own UI with tryOpenUI(true).
    /// </summary>
    public void goinBattleFieldMag()
    {
        // 为快点消失，实际上可以在玩家进来的时候销毁，而不是在回去的时候销毁
        for (int i = 0; i < 5; i++)
        {
            playerModuleFat[i].gameObject.SetActive(false);
            playerNameLab[i].gameObject.SetActive(false);
            playerLvLab[i].gameObject.SetActive(false);
            if (playerModule[i])
            {
                normalRoleBase tempMod = playerData[i];
                playerModule[i].gameObject.SetActive(false);
                resourceBundleMgr.myInst.removeBundle(tempMod.prop.fbxName, playerModule[i]);
                playerModule[i] = null;
            }
        }
        UIIndexPanelLogic.Ins.Camera_UI50 = null;
        battleFieldMag.tryOpenUI(true);
    }

    /// <summary>
    /// Listener for BATTLE_INIT: if this screen is active it hides itself and clears tryOpen and
    /// the cached data, so a later BATTLE_SO_NEXT_2 is ignored until openPipeiUI runs again.
    /// </summary>
    public void goinBattleFieldMagGetData(int r)
    {
		if (r != 0) return;
        if (!gameObject.activeInHierarchy)
            return;
        base.gameObject.SetActive(false);
        tryOpen = 0;
        fieldResultDb = null;
        fieldDb = null;
    }

    /// <summary>
    /// Sets startGameCloseDoor to 0 so that the next door close leads to the opponent search, hides
    /// the split-fight button and starts state 1.
    /// </summary>
    public void startPipeiduishou()
    {
        splitFightBtn.SetActive(false);
        startGameCloseDoor = 0;
        state = 1;
    }

    /// <summary>
    /// Must be called for openPipeiUIData, goinBattleFieldMagGetData and goinBattleGetData to
    /// receive events; OnDestroy removes the same three.
    /// </summary>
    public void setEventCenter()
    {
        gameEventCenter<int>.AddListener(gameEventCenter.BATTLE_SO_NEXT_2, openPipeiUIData);
        gameEventCenter<int>.AddListener(gameEventCenter.BATTLE_INIT, goinBattleFieldMagGetData);
        gameEventCenter<int>.AddListener(gameEventCenter.BATTLE_START, goinBattleGetData);
    }

	#endregion

    #region 时间轴回调方法
    /// <summary>
    /// Group 1 marks a close tween and group 0 an open tween; tweens in other groups do nothing
    /// here.
    /// </summary>
    public void OnDoorFinished(UITweener tween)
    {
        if (tween.tweenGroup == 1)  // 关门时
        {
            scma.Shake();
            if (closedOnDoor != null)
            {
                closedOnDoor.gameObject.SetActive(true);
                closedOnDoor.Stop();
                closedOnDoor.Simulate(0);
                closedOnDoor.Play();
            }
            // After a close started by startPipeiduishou, the claw effects and waiting text appear
            // and state 3 runs the search wait; otherwise the flow goes straight to state 10.
            if (startGameCloseDoor < 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (closeOnDoor[i] != null)
                    {
                        closeOnDoor[i].gameObject.SetActive(true);
                        closeOnDoor[i].Stop();
                        closeOnDoor[i].Simulate(0);
                        closeOnDoor[i].Play();
                    }
                }
                doorTishi.gameObject.SetActive(true);
                doorTishiDi.gameObject.SetActive(true);
                state = 3;
            }
            else
            {   // 直接去匹配的战斗界面
                commonAge = 0;
                state = 10;
            }
        }
        else if(tween.tweenGroup == 0)  // 开门时，显示按钮
        {
            // When the doors open, both challenge buttons appear and clicks through the door
            // collider stop.
            tiaozhanBtn.gameObject.SetActive(true);
            quanlitiaozhanBtn.gameObject.SetActive(true);
            doorCollider.enabled = false;
        }
    }

    /// <summary>
    /// Called when the title tween finishes. It plays the title effect, places the three resource
    /// entries at their off-screen start positions and starts the slide in state 104.
    /// </summary>
    public void OnBiaotiFinished(UITweener tween)
    {
        if (biaotiFx != null)
        {
            biaotiFx.gameObject.SetActive(true);
            biaotiFx.Stop();
            biaotiFx.Simulate(0);
            biaotiFx.Play();
        }
        ziyuanxianshi.SetActive(true);
        ziyuanxianshi2.SetActive(true);
        ziyuanxianshi3.SetActive(true);
        ziyuanxianshi.transform.localPosition = ziyuanMoveStart[0];
        ziyuanxianshi2.transform.localPosition = ziyuanMoveStart[1];
        ziyuanxianshi3.transform.localPosition = ziyuanMoveStart[2];
        commonAge = 0;
        state = 104;
    }

    /// <summary>
    /// Hides every star, shows the first _StarNum, and sets the level object's x to (5 - stars) *
    /// 10, 5 less when _lvl is 9 or below. For example, 3 stars give x 20 at level 12 and 15 at
    /// level 8.
    /// </summary>
    public void SetStar(GameObject[] Stars, int _StarNum, int _lvl, GameObject _lvlGob)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(false);
        }
        if (_lvl > 9)
        {
            for (int i = 0; i < _StarNum; i++)
            {
                Stars[i].SetActive(true);
            }
            _lvlGob.transform.localPosition = new Vector3((5 - _StarNum) * 10.0f, _lvlGob.transform.localPosition.y, _lvlGob.transform.localPosition.z);
        }
        else
        {
            for (int i = 0; i < _StarNum; i++)
            {
                Stars[i].SetActive(true);
            }
            _lvlGob.transform.localPosition = new Vector3((5 - _StarNum) * 10.0f - 5.0f, _lvlGob.transform.localPosition.y, _lvlGob.transform.localPosition.z);
        }
    }

    #endregion

    /// <summary>
    /// Filled by openPipeiUIData; state 104 and OnBiaotiFinished read them for the resource slide.
    /// </summary>
    private Vector3[] ziyuanMoveStart = new Vector3[3];   // 这三个是资源背景点，图片由大变小，可以从这里向后滑动
    private Vector3[] ziyuanMoveEnd = new Vector3[3];

    /// <summary>
    /// A streak under 10 shows only the right digit sprite; 10 or more shows tens on the left and
    /// units on the right, so 27 shows 2 and 7.
    /// </summary>
    void Sprite(int num)
    {
        if (num < 10)
        {
            LeftlianshengSprite.gameObject.SetActive(false);
            RightlianshengSprit.gameObject.SetActive(true);
            RightlianshengSprit.spriteName = UIStringMag.inst.Pic_String(num);
        }
        else if (num >= 10)
        {
            LeftlianshengSprite.gameObject.SetActive(true);
            RightlianshengSprit.gameObject.SetActive(true);
            int tempInt = num / 10;
            LeftlianshengSprite.spriteName = UIStringMag.inst.Pic_String(tempInt);
            int tmmpInt1 = num % 10;
            RightlianshengSprit.spriteName = UIStringMag.inst.Pic_String(tmmpInt1);
        }
    }
}
