/*
 * Runs the end-of-battle result screen as a frame-driven state machine held in the state field. A
 * caller picks refreshInfo, refreshInfoPk, refreshInfoDKP or refreshInfoFail. That method fills
 * panels from the result data, records the start and end point of every slide, and sets state to
 * 1. Update then walks through the win or fail intro, the reward summary with count-up numbers and
 * level steps, the paged item grid, and a dark fade that returns to the main scene. OnClick only
 * rewrites state, to move a waiting stage on or to skip a running animation to its final layout.
 * Timers and counters are shared fields that several states reuse, so each state resets the ones
 * it needs before switching.
 */
using System;
using UnityEngine;
public class xd_ui_newGameWin : MonoBehaviour
{
	/// <summary>
	/// Number of item slots on one page of the item grid. thr_daojuUI, commonAge2 and the slot
	/// position arrays are sized to match, and item pages advance in steps of six entries.
	/// </summary>
	private static int UI_DAOJUFEIRU_COUNT = 0x6;
	/// <summary>
	/// Prefabs copied by the refresh methods: prebHero for the five hero panels, prebItem for the
	/// six item slots and prebResItem for the three resource rows. OnDestroy drops these
	/// references.
	/// </summary>
	public UIPanel prebHero = null;
	public UIPanel prebItem = null;
	public UIPanel prebResItem = null;
	/// <summary>
	/// Scene elements wired in the inspector. Awake hides all of the single ones, and Update shows,
	/// fades or moves them stage by stage.
	/// </summary>
	public UIPanel fir_failed = null;
	public UIPanel fir_win = null;
	public UIPanel fir_failKuang = null;
	public UIPanel fir_failKuangbiaoti = null;
	public UISprite fir_failKuangbiaotiImg = null;
	public UIPanel fir_failTouxiang = null;
	public UIPanel fir_star = null;
	/// <summary>
	/// Three star marks that state 11 reveals one by one, each with its own GameWin_Star animation
	/// and particle effect.
	/// </summary>
	public UIPanel[] fir_starstar = new UIPanel[3];
	public UIPanel sec_jiesuanbiaoti = null;
	public UIPanel sec_dakuang = null;
	public UIPanel sec_luojiDakuang = null;
	public UIPanel sec_pvpTitle = null;
	/// <summary>
	/// Filled by the refresh methods with instantiated copies rather than scene objects, and
	/// parented under the matching ...Fath object.
	/// </summary>
	public UIPanel[] sec_touxiangUI = new UIPanel[5];
	public UIPanel sec_huodetiao_top = null;
	public UIPanel sec_huodetiao_bottom = null;
	public UIPanel[] sec_jingbiTiao = new UIPanel[3];
	public UIPanel[] thr_daojuUI = new UIPanel[6];
	public UIPanel sec_dianjijixu = null;
	public UIPanel sec_dianjijixuJiantou = null;
	public UIPanel thr_luojiDakuang = null;
	public UIPanel thr_dianjijixu = null;
	public UIPanel foth_darkKuang = null;
	public GameObject sec_touxiangUIFath = null;
	public GameObject sec_jingbiTiaoFath = null;
	public GameObject thr_daojuUIFath = null;
	/// <summary>
	/// Durations and intervals in seconds, read by Update. Each timed stage divides its elapsed
	/// time by one of these to get progress from 0 to 1, so changing a value in the inspector
	/// stretches or shortens only that stage.
	/// </summary>
	public float dakuangTime = 0.3f;
	public float biaotiTime = 0.5f;
	public float touxiangMoveTime = 0.2f;
	public float touxiangJiangeTime = 0.13f;
	public float huodetiaoTime = 0.3f;
	public float ziyuanfeiruJiangeTime = 0.2f;
	public float ziyuanfeiruMoveTime = 0.3f;
	public float ziyuanzengzhangTime = 2f;
	public float dengjibianhuaJiangeTime = 1f;
	public float dakuangfeiruTime = 0.4f;
	public float daojufeiruJiangeTime = 0.2f;
	public float daojufeiruMoveTime = 0.3f;
	public float starchuxianJiangeTime = 0.35f;
	public float dengdaidakuangTime = 1f;
	public float darkdakuangTime = 0.7f;
	/// <summary>
	/// AnimationStates cached by the refresh methods. Update uses them to rewind a clip to frame 0
	/// before playing it.
	/// </summary>
	private AnimationState fir_failedAnim;
	private AnimationState fir_winAnim;
	private AnimationState fir_starAnim;
	private AnimationState[] fir_starstarAnim = new AnimationState[3];
	private UILabel sec_pvpTitlePaiming;
	private UILabel[] sec_jingbiValue = new UILabel[3];
	private UILabel[] sec_touxiangDengjiValue = new UILabel[5];
	private UISlider[] sec_jingyanTiao = new UISlider[5];
	/// <summary>
	/// Replaced by an instantiated win effect in refreshInfo and refreshInfoPk. Update plays it
	/// only when the field is not null.
	/// </summary>
	private ParticleSystem fir_winPar = new ParticleSystem();
	private ParticleSystem[] fir_starstarPar = new ParticleSystem[3];
	/// <summary>
	/// Level-up effects are created only by refreshInfo. In the other flows these entries keep
	/// whatever they held before, and Update checks each one for null before playing it.
	/// </summary>
	private ParticleSystem[] sec_touxiangDengjiPar = new ParticleSystem[5];
	/// <summary>
	/// Shared timers and indices. commonAge paces the current stage, and commonAge3 paces the
	/// resource rows in state 22. commonIdx counts the heroes, stars or item slots revealed so far,
	/// and commonIdx2 counts the resource rows revealed.
	/// </summary>
	private float commonAge = 0f;
	private float commonAge3 = 0f;
	private int commonIdx = 0;
	private int commonIdx2 = 0;
	private TweenPosition[] sec_touxiangDengjiAnim = new TweenPosition[5];
	/// <summary>
	/// Per-element timers. commonAge2 times the hero panel slides in state 22 and the item slot
	/// slides in state 31. commonAge4 times the resource row fly-in in state 22 and then the
	/// count-up in state 23.
	/// </summary>
	private float[] commonAge2 = new float[6];
	private float[] commonAge4 = new float[6];
	/// <summary>
	/// Slide endpoints captured at refresh time. Each end is the local position of a marker child
	/// (Hero0..Hero4, RewardsItem0..2, GetItem0..5), and each start is that point shifted +1400 on
	/// x. They must be set before Update runs the slides.
	/// </summary>
	private Vector3[] sec_touxiangSPos = new Vector3[5];
	private Vector3[] sec_touxiangEPos = new Vector3[5];
	private Vector3 sec_biaotiStartPos = Vector3.zero;
	private Vector3 sec_biaotiendPos = Vector3.zero;
	private Vector3 sec_pvpTitleStartPos = Vector3.zero;
	private Vector3 sec_pvpTitleEndPos = Vector3.zero;
	private Vector3[] sec_ziyuanfeiruSPos = new Vector3[3];
	private Vector3[] sec_ziyuanfeiruEPos = new Vector3[3];
	private Vector3 sec_luojiDakuangEPos = Vector3.zero;
	private Vector3 thr_luojiDakuangSPos = Vector3.zero;
	private Vector3 thr_luojiDakuangEPos = Vector3.zero;
	private Vector3[] thr_daojufeiruSPos = new Vector3[6];
	private Vector3[] thr_daojufeiruEPos = new Vector3[6];
	/// <summary>
	/// pagePosDaoju is the number of item entries already handed to pages. daojuzongshuCount is the
	/// total number of entries across all reward lists, including those that did not fit on the
	/// first page. A further page is offered while pagePosDaoju &lt; daojuzongshuCount.
	/// </summary>
	private int pagePosDaoju = 0;
	private int daojuzongshuCount = 0;
	/// <summary>
	/// Number of star marks that state 11 reveals. refreshInfo takes it from result.star, and
	/// refreshInfoPk sets it to 0.
	/// </summary>
	private int xingxingCount = 0;
	/// <summary>
	/// Counts of the filled resource rows, filled item slots on the current page and filled hero
	/// panels. Update loops only over these counts, so copies that were created but not filled stay
	/// hidden.
	/// </summary>
	private int ziyuanfeiruCount = 0;
	private int daojufeiruCount = 0;
	private int touxiangfeiruCount = 0;
	/// <summary>
	/// Per hero, the level currently shown and the number of single-level steps still to play.
	/// State 24 moves one from the second array to the first at each step, so their sum stays equal
	/// to lvTo.
	/// </summary>
	private int[] dengjiyuanshiValue = new int[5];
	private int[] dengjizengzhangValue = new int[5];
	/// <summary>
	/// Target number for each resource row. State 23 counts the row's label up from 0 to this
	/// value.
	/// </summary>
	private float[] ziyuanzengzhangValue = new float[3];
	/// <summary>
	/// Counts of the slides or count-ups that have finished in the current stage. A stage ends when
	/// its counter reaches the number of active elements.
	/// </summary>
	private int animComplete = 0;
	private int animComplete2 = 0;
	/// <summary>
	/// Set only by refreshInfoPk. When it is true, state 12 jumps straight to the fade at 33, and
	/// the reward summary is never shown.
	/// </summary>
	private bool shengliTiaochu = false;
	/// <summary>
	/// winState 1 sends state 1 to the win intro, and 0 sends it to the fail intro.
	/// winStateDirectExit is set when the page has no filled item slots, so the summary's click
	/// goes straight to the fade. winPvp 1 shows sec_pvpTitle instead of hero panels and skips the
	/// level steps.
	/// </summary>
	private int winState = 0;
	private int winStateDirectExit = 0;
	private int winPvp = 0;
	/// <summary>
	/// Stage of Update's switch. 0 is idle, 1 chooses the intro, 10-12 are win and stars, 15-18 and
	/// 215 are the fail screens, 2 and 20-25 are the reward summary, 26, 30-32 and 132 are the item
	/// grid, and 33-34 are the final fade. subState holds failedSort, or 3 from refreshInfoDKP.
	/// </summary>
	private int state = 0;
	private int subState = 0;
	/// <summary>
	/// Stored by refreshInfo and refreshInfoDKP. ansylItemList builds later item pages from the
	/// same lists.
	/// </summary>
	private js_map_gain gameResultDB;
	private float[] commonValue2 = new float[5];
	/// <summary>
	/// Returns the xd_ui_newGameWin component found on obj, or null when obj has none, as
	/// GetComponent does.
	/// </summary>
	public static xd_ui_newGameWin getLogic(GameObject obj)
	{
		var logic = obj.transform.GetComponent<xd_ui_newGameWin>();
		return logic;
	}
	/// <summary>
	/// Hides every single scene element, so nothing shows until a refresh method runs and Update
	/// reveals things in order. States 25 and 32 depend on their prompts starting hidden to tell a
	/// click skip apart from normal flow.
	/// </summary>
	private void Awake()
	{
		fir_failed.gameObject.SetActive(false);
		fir_win.gameObject.SetActive(false);
		fir_failKuang.gameObject.SetActive(false);
		fir_failKuangbiaoti.gameObject.SetActive(false);
		fir_failTouxiang.gameObject.SetActive(false);
		fir_star.gameObject.SetActive(false);
		fir_starstar[0].gameObject.SetActive(false);
		fir_starstar[1].gameObject.SetActive(false);
		fir_starstar[2].gameObject.SetActive(false);
		sec_jiesuanbiaoti.gameObject.SetActive(false);
		sec_dakuang.gameObject.SetActive(false);
		sec_luojiDakuang.gameObject.SetActive(false);
		sec_pvpTitle.gameObject.SetActive(false);
		sec_huodetiao_top.gameObject.SetActive(false);
		sec_huodetiao_bottom.gameObject.SetActive(false);
		sec_dianjijixu.gameObject.SetActive(false);
		sec_dianjijixuJiantou.gameObject.SetActive(false);
		thr_luojiDakuang.gameObject.SetActive(false);
		thr_dianjijixu.gameObject.SetActive(false);
		foth_darkKuang.gameObject.SetActive(false);
	}
	/// <summary>
	/// Drops the prefab references. The instantiated copies are children of this object's
	/// hierarchy.
	/// </summary>
	private void OnDestroy()
	{
		prebHero = null;
		prebItem = null;
		prebResItem = null;
	}
	private void Start()
	{
	}
	/// <summary>
	/// NGUI calls OnClick on the clicked object. This handler only rewrites state, and Update acts
	/// on the new value next frame. A click during the running summary stages 21-24 jumps to 25,
	/// which snaps the summary to its final layout.
	/// </summary>
	private void OnClick()
	{
		if (state >= 21 && state < 25)
		{
			state = 25;
		}
		else if (state == 25)
		{
			// From the finished summary, leave for the fade when there are no item slots to show;
			// otherwise start the item grid at 26.
			if (winStateDirectExit > 0)
				state = 33;
			else
				state = 26;
		}
		else if (state > 26 && state < 32)
		{
			state = 32;
		}
		else if (state == 32)
		{
			// Another page exists while fewer entries have been paged than the lists hold in
			// total. State 132 loads it; otherwise state 33 starts the fade.
			if (pagePosDaoju < daojuzongshuCount)
			{
				state = 132;
			}
			else
			{
				state = 33;
			}
		}
		else if (state == 16)
		{
			state = 17;
		}
		else if (state == 132)
		{
			state = 133;
		}
	}
	/// <summary>
	/// Prepares the fail path. winState 0 routes state 1 to the fail screens, and failedSort
	/// becomes subState. A subState below 1 or equal to 3 opens fir_failKuang directly; any other
	/// value first plays TimeOver. For example, failedSort 0 goes to state 15 and failedSort 2 goes
	/// to state 215. No panels are instantiated here.
	/// </summary>
	public void refreshInfoFail(int failedSort)
	{
		winState = 0;
		winStateDirectExit = 0;
		state = 1;
		subState = failedSort;
		fir_failKuangbiaotiImg.spriteName = "UI_Battle_IMG_GameOver";
		// Cached so that state 1 can rewind TimeOver to frame 0 before playing it.
		fir_failedAnim = fir_failed.gameObject.animation["TimeOver"];
		xdBattleUIMgr.inst.enableDialog(false);
	}
	/// <summary>
	/// Fills the reward screen, but enters it through the fail intro. winState 0 with subState 3
	/// sends state 1 straight to the 15/16 screens showing the GameOver2 sprite, and state 17 then
	/// continues to the summary at 2 instead of fading out. It builds hero panels, unionScore and
	/// unionCoin rows and the first item page, but creates no star, win or level-up effects.
	/// </summary>
	public void refreshInfoDKP(js_map_gain result)
	{
		winState = 0;
		winStateDirectExit = 0;
		touxiangfeiruCount = 0;
		ziyuanfeiruCount = 0;
		daojufeiruCount = 0;
		daojuzongshuCount = 0;
		pagePosDaoju = 0;
		gameResultDB = result;
		state = 1;
		subState = 3;
		fir_failKuangbiaotiImg.spriteName = "UI_Battle_IMG_GameOver2";
		xdBattleUIMgr.inst.enableDialog(false);
		// Hero panel endpoints come from the Hero0..Hero4 markers, and each panel starts 1400
		// units further along x so it slides in.
		sec_touxiangSPos[0] = sec_touxiangEPos[0] = sec_touxiangUIFath.transform.FindChild("Hero0").transform.localPosition;
		sec_touxiangSPos[0].x += 1400f;
		for (int i = 1; i < 5; i++)
		{
			sec_touxiangSPos[i] = sec_touxiangEPos[i] = sec_touxiangUIFath.transform.FindChild("Hero" + i).transform.localPosition;
			sec_touxiangSPos[i].x += 1400f;
		}
		for (int i = 0; i < 3; i++)
		{
			sec_ziyuanfeiruSPos[i] = sec_ziyuanfeiruEPos[i] = sec_jingbiTiaoFath.transform.FindChild("RewardsItem" + i).transform.localPosition;
			sec_ziyuanfeiruSPos[i].x += 1400f;
		}
		for (int i = 0; i < UI_DAOJUFEIRU_COUNT; i++)
		{
			thr_daojufeiruSPos[i] = thr_daojufeiruEPos[i] = thr_daojuUIFath.transform.FindChild("GetItem" + i).transform.localPosition;
			thr_daojufeiruSPos[i].x += 1400f;
		}
		// Five hero panels are always created, parked far off-screen and inactive. Only the first
		// battleHeroList.Count panels get data and are counted in touxiangfeiruCount, and only
		// those are later shown and moved.
		for (int i = 0; i < 5; i++)
		{
			sec_touxiangUI[i] = (UIPanel)Instantiate(prebHero);
			sec_touxiangUI[i].transform.parent = sec_touxiangUIFath.transform;
			sec_touxiangUI[i].transform.localScale = Vector3.one;
			sec_touxiangUI[i].transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			sec_touxiangUI[i].gameObject.SetActive(false);
			// Each prebHero copy must contain these named children. FindChild returns null for a
			// missing name, and the chained GetComponent call would then throw.
			sec_jingyanTiao[i] = sec_touxiangUI[i].transform.FindChild("ExpLine_Hero0").GetComponent<UISlider>();
			sec_touxiangDengjiValue[i] = sec_touxiangUI[i].transform.FindChild("Label_Lv_Hero0").GetComponent<UILabel>();
			sec_touxiangDengjiAnim[i] = sec_touxiangUI[i].transform.FindChild("Animation_Lvup").GetComponent<TweenPosition>();
			sec_touxiangDengjiAnim[i].gameObject.SetActive(false);
			if (i < result.battleHeroList.Count)
			{
				js_map_over_role_detail campOverHeroInfoData = result.battleHeroList[i];
				sec_touxiangDengjiValue[i].text = "Lv." + campOverHeroInfoData.lvFrom;
				// Stores the level to show first and the number of steps state 24 will play. For
				// example, lvFrom 10 and lvTo 12 give Lv.10 and 2 steps.
				dengjiyuanshiValue[i] = campOverHeroInfoData.lvFrom;
				dengjizengzhangValue[i] = campOverHeroInfoData.lvTo - campOverHeroInfoData.lvFrom;
				// The exp bar shows roleData.exp over the exp needed at roleData.lvl; for example,
				// 150 of 300 gives 0.5. A requirement of zero or less gives an empty bar and
				// avoids dividing by zero.
				int jingyantiaoshangxian = roleDataDB.Ins.getLvl_needExp(campOverHeroInfoData.roleData.lvl);
				if (jingyantiaoshangxian > 0)
				{
					sec_jingyanTiao[i].sliderValue = (float)campOverHeroInfoData.roleData.exp / (float)jingyantiaoshangxian;
				}
				else
				{
					sec_jingyanTiao[i].sliderValue = 0f;
				}
				roleBaseData role = campOverHeroInfoData.roleData.prop;
				UISprite FG_wl = sec_touxiangUI[i].transform.FindChild("Hero0/FG_wl_Hero0").GetComponent<UISprite>();
				UISprite BG_wl = sec_touxiangUI[i].transform.FindChild("Hero0/BG_wl_Hero0").GetComponent<UISprite>();
				UISprite IMG_wl = sec_touxiangUI[i].transform.FindChild("Hero0/IMG_wl_Hero0").GetComponent<UISprite>();
				// Entry 0 of each quality table picks the atlas, and entry [quality] picks the
				// sprite name. role.quality must therefore be a valid index into both HeroQuality
				// tables.
				IMG_wl.atlas = lgAtlasMag.transNotGrayAtlas(lgAtlasMag.inst.GetThisAtlas(role.icon_atlas));
				IMG_wl.spriteName = role.icon_spriteName;
				FG_wl.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
				FG_wl.spriteName = equipDefine.HeroQuality_Head_Edge[role.quality];
				BG_wl.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
				BG_wl.spriteName = equipDefine.HeroQuality_Head_Bottom[role.quality];
				touxiangfeiruCount++;
			}
		}
		// The title drops into place. Its end is its current local position, and its start is
		// raised by twice the y scale of IMG_BattleResult; for example, end y 200 with scale y 80
		// gives start y 360.
		sec_biaotiStartPos = sec_biaotiendPos = sec_jiesuanbiaoti.transform.localPosition;
		float startPosOffset = sec_biaotiStartPos.y;
		var local = sec_jiesuanbiaoti.transform.FindChild("IMG_BattleResult").localScale;
		sec_biaotiStartPos.y = startPosOffset + local.y * 2f;
		for (int i = 0; i < 3; i++)
		{
			sec_ziyuanfeiruSPos[i] = sec_ziyuanfeiruEPos[i] = sec_jingbiTiaoFath.transform.FindChild("RewardsItem" + i).transform.localPosition;
			sec_ziyuanfeiruSPos[i].x += 1400f;
		}
		// Resource rows are filled densely: each reward that is present takes the next free index.
		// For example, with unionScore 0 and unionCoin 40, the unionCoin row is row 0 and
		// ziyuanfeiruCount ends at 1.
		int ziyuanfeiruUIIdx_ = 0;
		// Three rows are created in every case, each labelled "0" so the count-up in state 23
		// starts from zero. Rows beyond ziyuanfeiruCount are never shown.
		for (int i = 0; i < 3; i++)
		{
			sec_jingbiTiao[i] = (UIPanel)Instantiate(prebResItem);
			sec_jingbiTiao[i].transform.parent = sec_jingbiTiaoFath.transform;
			sec_jingbiTiao[i].transform.localScale = Vector3.one;
			sec_jingbiTiao[i].transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			sec_jingbiTiao[i].gameObject.SetActive(false);
			sec_jingbiValue[i] = sec_jingbiTiao[i].transform.FindChild("Label_Num").GetComponent<UILabel>();
			sec_jingbiValue[i].text = "0";
		}
		if (result.unionScore > 0)
		{
			ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = result.unionScore;
			UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
			UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
			itemResourcesData linmengzhiwen = itemDataDB.Ins.getItemResource(10);
			IMG.spriteName = linmengzhiwen.icon_spriteName;
			Label_Name.text = linmengzhiwen.name;
			ziyuanfeiruUIIdx_++;
		}
		if (result.unionCoin > 0)
		{
			ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = result.unionCoin;
			UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
			UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
			itemResourcesData linmengfujin = itemDataDB.Ins.getItemResource(8);
			IMG.spriteName = linmengfujin.icon_spriteName;
			Label_Name.text = linmengfujin.name;
			ziyuanfeiruUIIdx_++;
		}
		ziyuanfeiruCount = ziyuanfeiruUIIdx_;
		// Every list adds its full Count to the total, even when only part of it fits on the first
		// page. This total decides whether states 31 and 32 offer another page.
		daojuzongshuCount += result.itemList.Count;
		// Six item slots are created regardless of how many entries exist. itemList entries fill
		// the slots from index 0, and daojufeiruCount counts the filled ones.
		for (int i = 0; i < UI_DAOJUFEIRU_COUNT; i++)
		{
			thr_daojuUI[i] = (UIPanel)Instantiate(prebItem);
			thr_daojuUI[i].transform.parent = thr_daojuUIFath.transform;
			thr_daojuUI[i].transform.localScale = Vector3.one;
			thr_daojuUI[i].transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			thr_daojuUI[i].gameObject.SetActive(false);
			if (i < result.itemList.Count)
			{
				itemPackObj<itemBase> shujuwoindanshe = result.itemList[i];
				itemBase item_data = shujuwoindanshe.item_data;
				UISprite FG_item = thr_daojuUI[i].transform.FindChild("FG_Item0").GetComponent<UISprite>();
				UISprite BG_item = thr_daojuUI[i].transform.FindChild("BG_Item0").GetComponent<UISprite>();
				UISprite IMG_item = thr_daojuUI[i].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
				UILabel Label_Num = thr_daojuUI[i].transform.FindChild("Label_Num").GetComponent<UILabel>();
				UILabel Label_Name = thr_daojuUI[i].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
				IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.itemRef.icon_atlas);
				IMG_item.spriteName = item_data.itemRef.icon_spriteName;
				FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
				FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[item_data.itemRef.quality];
				BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
				BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[item_data.itemRef.quality];
				Label_Num.text = "x" + shujuwoindanshe.count;
				// The name gets the colour prefix UI_QualityFrontColor[quality - 1], so quality
				// must be at least 1 here, while the frame tables are indexed by quality itself.
				Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.itemRef.quality - 1] + item_data.itemRef.name;
				daojufeiruCount++;
			}
		}
		// Each further list continues at the first unfilled slot and stops at slot 6. For example,
		// 4 itemList entries and 5 resources fill slots 0-3 with items and slots 4-5 with the
		// first two resources, and the total becomes 9.
		daojuzongshuCount += result.itemResourceList.Count;
		int _tmpIdx = daojufeiruCount;
		int _count = 0;
		// The loop runs until the slot index reaches 6, even after the list runs out; later
		// iterations fill nothing and leave daojufeiruCount unchanged.
		while (_tmpIdx < UI_DAOJUFEIRU_COUNT)
		{
			if (_count < result.itemResourceList.Count)
			{
				itemPackObj<itemResourcesData> itemRes = result.itemResourceList[_count];
				itemResourcesData item_data = itemRes.item_data;
				UISprite FG_item = thr_daojuUI[_tmpIdx].transform.FindChild("FG_Item0").GetComponent<UISprite>();
				UISprite BG_item = thr_daojuUI[_tmpIdx].transform.FindChild("BG_Item0").GetComponent<UISprite>();
				UISprite IMG_item = thr_daojuUI[_tmpIdx].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
				UILabel Label_Num = thr_daojuUI[_tmpIdx].transform.FindChild("Label_Num").GetComponent<UILabel>();
				UILabel Label_Name = thr_daojuUI[_tmpIdx].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
				IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.icon_atlas);
				IMG_item.spriteName = item_data.icon_spriteName;
				FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
				FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[item_data.quality];
				BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
				BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[item_data.quality];
				Label_Num.text = "x" + itemRes.count;
				Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.quality - 1] + item_data.name;
				daojufeiruCount++;
			}
			_tmpIdx++;
			_count++;
		}
		// The optional lists are skipped when null; otherwise they continue filling in this order:
		// list_GodEquip, list_NormalEquip, list_soul, list_baby_get. Equipment and list_baby_get
		// entries always show a count of x1.
		if (result.list_GodEquip != null)
		{
			daojuzongshuCount += result.list_GodEquip.Count;
			int _tmpIdx3 = daojufeiruCount;
			int _count3 = 0;
			while (_tmpIdx3 < UI_DAOJUFEIRU_COUNT)
			{
				if (_count3 < result.list_GodEquip.Count)
				{
					godEquipData equip = result.list_GodEquip[_count3];
					UISprite FG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx3].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx3].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.icon_atlas);
					IMG_item.spriteName = equip.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[equip.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[equip.quality];
					Label_Num.text = "x1";
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.quality - 1] + equip.name;
					daojufeiruCount++;
				}
				_tmpIdx3++;
				_count3++;
			}
		}
		if (result.list_NormalEquip != null)
		{
			daojuzongshuCount += result.list_NormalEquip.Count;
			int _tmpIdx4 = daojufeiruCount;
			int _count4 = 0;
			while (_tmpIdx4 < UI_DAOJUFEIRU_COUNT)
			{
				if (_count4 < result.list_NormalEquip.Count)
				{
					NormalEquipDate equip = result.list_NormalEquip[_count4];
					UISprite FG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx4].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx4].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.icon_atlas);
					IMG_item.spriteName = equip.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[equip.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[equip.quality];
					Label_Num.text = "x1";
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.quality - 1] + equip.name;
					daojufeiruCount++;
				}
				_tmpIdx4++;
				_count4++;
			}
		}
		if (result.list_soul != null)
		{
			daojuzongshuCount += result.list_soul.Count;
			int _tmpIdx5 = daojufeiruCount;
			int _count5 = 0;
			while (_tmpIdx5 < UI_DAOJUFEIRU_COUNT)
			{
				if (_count5 < result.list_soul.Count)
				{
					itemPackObj<itemResourcesData> soulRes = result.list_soul[_count5];
					itemResourcesData item_data = soulRes.item_data;
					UISprite FG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx5].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx5].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.icon_atlas);
					IMG_item.spriteName = item_data.icon_spriteName;
					// Soul entries take their frames from the SoulQuality tables instead of the
					// InventoryQuality ones.
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.SoulQuality_Head_Edge[item_data.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.SoulQuality_Head_Bottom[item_data.quality];
					Label_Num.text = "x" + soulRes.count;
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.quality - 1] + item_data.name;
					daojufeiruCount++;
				}
				_tmpIdx5++;
				_count5++;
			}
		}
		if (result.list_baby_get != null)
		{
			daojuzongshuCount += result.list_baby_get.Count;
			int _tmpIdx7 = daojufeiruCount;
			int _count7 = 0;
			while (_tmpIdx7 < UI_DAOJUFEIRU_COUNT)
			{
				if (_count7 < result.list_baby_get.Count)
				{
					// list_baby_get entries use the icon from prop and the nickName as their
					// label.
					normalRoleBase equip = result.list_baby_get[_count7];
					UISprite FG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx7].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx7].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.prop.icon_atlas);
					IMG_item.spriteName = equip.prop.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.HeroQuality_Head_Edge[equip.prop.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.HeroQuality_Head_Bottom[equip.prop.quality];
					Label_Num.text = "x" + 1;
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.prop.quality - 1] + equip.nickName;
					daojufeiruCount++;
				}
				_tmpIdx7++;
				_count7++;
			}
		}
		// Marks the first page as used, so a second page is offered only when more than six
		// entries exist in total.
		pagePosDaoju = UI_DAOJUFEIRU_COUNT;
		// Sets up the slide in state 30. thr_luojiDakuang moves from where it sits onto
		// sec_luojiDakuang's spot, and sec_luojiDakuang moves the same x distance further. For
		// example, thr at x 900 and sec at x 0 give a sec end x of -900, so both panels shift 900
		// to the left together.
		thr_luojiDakuangSPos = thr_luojiDakuang.transform.localPosition;
		thr_luojiDakuangEPos = sec_luojiDakuang.transform.localPosition;
		sec_luojiDakuangEPos = sec_luojiDakuang.transform.localPosition;
		sec_luojiDakuangEPos.x = sec_luojiDakuangEPos.x - (thr_luojiDakuangSPos.x - thr_luojiDakuangEPos.x);
	}
	/// <summary>
	/// Prepares the win path for a ranked fight. winPvp 1 replaces the hero panels with
	/// sec_pvpTitle showing rw.thisRank, xingxingCount 0 means no stars are shown, and no hero
	/// panels or item slots are created. daojufeiruCount stays 0, so the summary sets
	/// winStateDirectExit and its click leads straight to the fade.
	/// </summary>
	public void refreshInfoPk(PKReward_ rw, bool _shengliTiaochu)
	{
		xingxingCount = 0;
		touxiangfeiruCount = 0;
		daojufeiruCount = 0;
		shengliTiaochu = _shengliTiaochu;
		fir_winAnim = fir_win.gameObject.animation["GameWin"];
		fir_starAnim = fir_star.gameObject.animation["GameWin"];
		fir_starstarAnim[0] = fir_starstar[0].gameObject.animation["GameWin_Star"];
		fir_starstarAnim[1] = fir_starstar[1].gameObject.animation["GameWin_Star"];
		fir_starstarAnim[2] = fir_starstar[2].gameObject.animation["GameWin_Star"];
		sec_biaotiendPos = sec_biaotiStartPos = sec_jiesuanbiaoti.transform.localPosition;
		float startPosOffset = sec_biaotiStartPos.y;
		var local = sec_jiesuanbiaoti.transform.FindChild("IMG_BattleResult").localScale;
		sec_biaotiStartPos.y = startPosOffset + local.y * 2f;
		for (int i = 0; i < 3; i++)
		{
			sec_ziyuanfeiruSPos[i] = sec_ziyuanfeiruEPos[i] = sec_jingbiTiaoFath.transform.FindChild("RewardsItem" + i).transform.localPosition;
			sec_ziyuanfeiruSPos[i].x += 1400f;
		}
		for (int i = 0; i < UI_DAOJUFEIRU_COUNT; i++)
		{
			thr_daojufeiruSPos[i] = thr_daojufeiruEPos[i] = thr_daojuUIFath.transform.FindChild("GetItem" + i).transform.localPosition;
			thr_daojufeiruSPos[i].x += 1400f;
		}
		// The rank title slides in from +1400 on x to its placed position during state 22.
		sec_pvpTitleEndPos = sec_pvpTitleStartPos = sec_pvpTitle.transform.localPosition;
		sec_pvpTitleStartPos.x += 1400f;
		sec_pvpTitlePaiming = sec_pvpTitle.transform.FindChild("Label_Num").GetComponent<UILabel>();
		sec_pvpTitlePaiming.text = string.Empty + rw.thisRank;
		int ziyuanfeiruUIIdx_ = 0;
		for (int i = 0; i < 3; i++)
		{
			sec_jingbiTiao[i] = (UIPanel)Instantiate(prebResItem);
			sec_jingbiTiao[i].transform.parent = sec_jingbiTiaoFath.transform;
			sec_jingbiTiao[i].transform.localScale = Vector3.one;
			sec_jingbiTiao[i].transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			sec_jingbiTiao[i].gameObject.SetActive(false);
			sec_jingbiValue[i] = sec_jingbiTiao[i].transform.FindChild("Label_Num").GetComponent<UILabel>();
			sec_jingbiValue[i].text = "0";
		}
		// Rows come in this order: coin, then merit or repute, then exp. Merit and repute share
		// one row, and merit wins when both are positive. No row is added when rw.reward is null.
		if (rw.reward != null)
		{
			if (rw.reward.coin > 0)
			{
				ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = rw.reward.coin;
				UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
				UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
				IMG.spriteName = "UI_Icon_Currency_GoldCoin";
				Label_Name.text = UIStringMag.inst.coin;
				ziyuanfeiruUIIdx_++;
			}
			if (rw.reward.merit > 0 || rw.reward.repute > 0)
			{
				if (rw.reward.merit > 0)
				{
					ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = rw.reward.merit;
					UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
					UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
					IMG.spriteName = "UI_Icon_Currency_LotOfCredit_Alpha";
					Label_Name.text = UIStringMag.inst.merit;
				}
				else
				{
					ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = rw.reward.repute;
					UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
					UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
					IMG.spriteName = "UI_Icon_Currency_LotOfFame_Alpha";
					Label_Name.text = UIStringMag.inst.repute;
				}
				ziyuanfeiruUIIdx_++;
			}
			if (rw.reward.exp > 0)
			{
				ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = rw.reward.exp;
				UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
				UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
				IMG.spriteName = "UI_Icon_Currency_Exp";
				Label_Name.text = UIStringMag.inst.exp;
				ziyuanfeiruUIIdx_++;
			}
		}
		ziyuanfeiruCount = ziyuanfeiruUIIdx_;
		thr_luojiDakuangSPos = thr_luojiDakuang.transform.localPosition;
		thr_luojiDakuangEPos = sec_luojiDakuang.transform.localPosition;
		sec_luojiDakuangEPos = sec_luojiDakuang.transform.localPosition;
		sec_luojiDakuangEPos.x -= (thr_luojiDakuangSPos.x - thr_luojiDakuangEPos.x);
		// Each star mark gets one copy of the Star prefab. The copy is parented under the mark and
		// given the local transform and layer of its Panel_Effect_Star marker. Only direct
		// children receive the layer as well. The copy starts inactive until state 11 switches it
		// on.
		var staa = Resources.Load("Par/UIFX/GameWin/Star");
		for (int i = 0; i < 3; i++)
		{
			var parTF = fir_starstar[i].transform.FindChild("Panel_Effect_Star").gameObject;
			fir_starstarPar[i] = ((GameObject)Instantiate(staa)).GetComponent<ParticleSystem>();
			fir_starstarPar[i].transform.parent = fir_starstar[i].transform;
			fir_starstarPar[i].transform.localPosition = parTF.transform.localPosition;
			fir_starstarPar[i].transform.localRotation = parTF.transform.localRotation;
			fir_starstarPar[i].transform.localScale = parTF.transform.localScale;
			fir_starstarPar[i].gameObject.layer = parTF.gameObject.layer;
			var tmp_childCount = fir_starstarPar[i].transform.childCount;
			for (int j = 0; j < tmp_childCount; j++)
			{
				var childTObj = fir_starstarPar[i].transform.GetChild(j).gameObject;
				childTObj.layer = parTF.gameObject.layer;
			}
			fir_starstarPar[i].gameObject.SetActive(false);
		}
		// The win effect is placed at the fx_win marker in the same way and starts inactive until
		// state 1 plays it.
		var temp = Resources.Load("Par/UIFX/GameWin/Winrrt");
		var tempTF = this.transform.FindChild("fx_win").gameObject;
		fir_winPar = ((GameObject)Instantiate(temp)).GetComponent<ParticleSystem>();
		fir_winPar.transform.parent = this.transform;
		fir_winPar.transform.localPosition = tempTF.transform.localPosition;
		fir_winPar.transform.localRotation = tempTF.transform.localRotation;
		fir_winPar.transform.localScale = tempTF.transform.localScale;
		fir_winPar.gameObject.layer = tempTF.gameObject.layer;
		int childCount_1 = fir_winPar.transform.childCount;
		for (int j = 0; j < childCount_1; j++)
		{
			var childTObj = fir_winPar.transform.GetChild(j).gameObject;
			childTObj.layer = tempTF.gameObject.layer;
		}
		fir_winPar.gameObject.SetActive(false);
		// These flags pick the branches Update follows: direct exit off, win intro, ranked layout.
		// The intro starts on the next Update.
		winStateDirectExit = 0;
		winState = 1;
		winPvp = 1;
		state = 1;
		xdBattleUIMgr.inst.enableDialog(false);
	}
	/// <summary>
	/// Prepares the full win path from a battle result: stars, hero panels with levels and exp
	/// bars, resource rows, the first item page, and the star, level-up and win effects. It keeps
	/// result in gameResultDB for ansylItemList. battleHeroList[0] is read for the exp row, so the
	/// list needs at least one hero.
	/// </summary>
	public void refreshInfo(js_map_gain result)
	{
		xingxingCount = result.star;
		ziyuanfeiruCount = 0;
		touxiangfeiruCount = 0;
		daojufeiruCount = 0;
		daojuzongshuCount = 0;
		pagePosDaoju = 0;
		gameResultDB = result;
		shengliTiaochu = false;
		fir_winAnim = fir_win.gameObject.animation["GameWin"];
		fir_starAnim = fir_star.gameObject.animation["GameWin"];
		fir_starstarAnim[0] = fir_starstar[0].gameObject.animation["GameWin_Star"];
		fir_starstarAnim[1] = fir_starstar[1].gameObject.animation["GameWin_Star"];
		fir_starstarAnim[2] = fir_starstar[2].gameObject.animation["GameWin_Star"];
		// Same geometry as in refreshInfoDKP: the title start is its placed position raised by
		// twice the IMG_BattleResult y scale.
		sec_biaotiendPos = sec_biaotiStartPos = sec_jiesuanbiaoti.transform.localPosition;
		float startPosOffset = sec_biaotiStartPos.y;
		var local = sec_jiesuanbiaoti.transform.FindChild("IMG_BattleResult").localScale;
		sec_biaotiStartPos.y = startPosOffset + local.y * 2f;
		sec_touxiangSPos[0] = sec_touxiangEPos[0] = sec_touxiangUIFath.transform.FindChild("Hero0").transform.localPosition;
		sec_touxiangSPos[0].x += 1400f;
		for (int i = 1; i < 5; i++)
		{
			sec_touxiangSPos[i] = sec_touxiangEPos[i] = sec_touxiangUIFath.transform.FindChild("Hero" + i).transform.localPosition;
			sec_touxiangSPos[i].x += 1400f;
		}
		for (int i = 0; i < 3; i++)
		{
			sec_ziyuanfeiruSPos[i] = sec_ziyuanfeiruEPos[i] = sec_jingbiTiaoFath.transform.FindChild("RewardsItem" + i).transform.localPosition;
			sec_ziyuanfeiruSPos[i].x += 1400f;
		}
		for (int i = 0; i < UI_DAOJUFEIRU_COUNT; i++)
		{
			thr_daojufeiruSPos[i] = thr_daojufeiruEPos[i] = thr_daojuUIFath.transform.FindChild("GetItem" + i).transform.localPosition;
			thr_daojufeiruSPos[i].x += 1400f;
		}
		for (int i = 0; i < 5; i++)
		{
			sec_touxiangUI[i] = (UIPanel)Instantiate(prebHero);
			// Copies are renamed nowhero_0..nowhero_4 in this flow only.
			sec_touxiangUI[i].name = "nowhero_" + i;
			sec_touxiangUI[i].transform.parent = sec_touxiangUIFath.transform;
			sec_touxiangUI[i].transform.localScale = Vector3.one;
			sec_touxiangUI[i].transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			sec_touxiangUI[i].gameObject.SetActive(false);
			sec_jingyanTiao[i] = sec_touxiangUI[i].transform.FindChild("ExpLine_Hero0").GetComponent<UISlider>();
			sec_touxiangDengjiValue[i] = sec_touxiangUI[i].transform.FindChild("Label_Lv_Hero0").GetComponent<UILabel>();
			sec_touxiangDengjiAnim[i] = sec_touxiangUI[i].transform.FindChild("Animation_Lvup").GetComponent<TweenPosition>();
			sec_touxiangDengjiAnim[i].gameObject.SetActive(false);
			if (i < result.battleHeroList.Count)
			{
				js_map_over_role_detail campOverHeroInfoData = result.battleHeroList[i];
				sec_touxiangDengjiValue[i].text = "Lv." + campOverHeroInfoData.lvFrom;
				dengjiyuanshiValue[i] = campOverHeroInfoData.lvFrom;
				dengjizengzhangValue[i] = campOverHeroInfoData.lvTo - campOverHeroInfoData.lvFrom;
				int jingyantiaoshangxian = roleDataDB.Ins.getLvl_needExp(campOverHeroInfoData.roleData.lvl);
				if (jingyantiaoshangxian > 0)
				{
					sec_jingyanTiao[i].sliderValue = (float)campOverHeroInfoData.roleData.exp / (float)jingyantiaoshangxian;
				}
				else
				{
					sec_jingyanTiao[i].sliderValue = 0f;
				}
				roleBaseData role = campOverHeroInfoData.roleData.prop;
				UISprite FG_wl = sec_touxiangUI[i].transform.FindChild("Hero0/FG_wl_Hero0").GetComponent<UISprite>();
				UISprite BG_wl = sec_touxiangUI[i].transform.FindChild("Hero0/BG_wl_Hero0").GetComponent<UISprite>();
				UISprite IMG_wl = sec_touxiangUI[i].transform.FindChild("Hero0/IMG_wl_Hero0").GetComponent<UISprite>();
				IMG_wl.atlas = lgAtlasMag.transNotGrayAtlas(lgAtlasMag.inst.GetThisAtlas(role.icon_atlas));
				IMG_wl.spriteName = role.icon_spriteName;
				FG_wl.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
				FG_wl.spriteName = equipDefine.HeroQuality_Head_Edge[role.quality];
				BG_wl.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
				BG_wl.spriteName = equipDefine.HeroQuality_Head_Bottom[role.quality];
				touxiangfeiruCount++;
			}
		}
		// Resource rows are taken in this order: coin, unionScore, unionCoin, merit or repute,
		// then exp. Each reward that is present takes the next free row index.
		int ziyuanfeiruUIIdx_ = 0;
		for (int i = 0; i < 3; i++)
		{
			sec_jingbiTiao[i] = (UIPanel)Instantiate(prebResItem);
			sec_jingbiTiao[i].transform.parent = sec_jingbiTiaoFath.transform;
			sec_jingbiTiao[i].transform.localScale = Vector3.one;
			sec_jingbiTiao[i].transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			sec_jingbiTiao[i].gameObject.SetActive(false);
			sec_jingbiValue[i] = sec_jingbiTiao[i].transform.FindChild("Label_Num").GetComponent<UILabel>();
			sec_jingbiValue[i].text = "0";
		}
		if (result.coin > 0)
		{
			ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = result.coin;
			UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
			UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
			IMG.spriteName = "UI_Icon_Currency_GoldCoin";
			Label_Name.text = UIStringMag.inst.coin;
			ziyuanfeiruUIIdx_++;
		}
		if (result.unionScore > 0)
		{
			ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = result.unionScore;
			UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
			UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
			itemResourcesData linmengzhiwen = itemDataDB.Ins.getItemResource(10);
			IMG.spriteName = linmengzhiwen.icon_spriteName;
			Label_Name.text = linmengzhiwen.name;
			ziyuanfeiruUIIdx_++;
		}
		if (result.unionCoin > 0)
		{
			ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = result.unionCoin;
			UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
			UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
			itemResourcesData linmengfujin = itemDataDB.Ins.getItemResource(8);
			IMG.spriteName = linmengfujin.icon_spriteName;
			Label_Name.text = linmengfujin.name;
			ziyuanfeiruUIIdx_++;
		}
		if (result.merit > 0 || result.repute > 0)
		{
			if (result.merit > 0)
			{
				ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = result.merit;
				UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
				UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
				IMG.spriteName = "UI_Icon_Currency_LotOfCredit_Alpha";
				Label_Name.text = UIStringMag.inst.merit;
			}
			else
			{
				ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = result.repute;
				UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
				UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
				IMG.spriteName = "UI_Icon_Currency_LotOfFame_Alpha";
				Label_Name.text = UIStringMag.inst.repute;
			}
			ziyuanfeiruUIIdx_++;
		}
		// The exp row shows the first hero's thisExp, not a total over all heroes.
		if (result.battleHeroList[0].thisExp > 0)
		{
			ziyuanzengzhangValue[ziyuanfeiruUIIdx_] = result.battleHeroList[0].thisExp;
			UISprite IMG = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("IMG").GetComponent<UISprite>();
			UILabel Label_Name = sec_jingbiTiao[ziyuanfeiruUIIdx_].transform.FindChild("Label_Name").GetComponent<UILabel>();
			IMG.spriteName = "UI_Icon_Currency_Exp";
			Label_Name.text = UIStringMag.inst.exp;
			ziyuanfeiruUIIdx_++;
		}
		ziyuanfeiruCount = ziyuanfeiruUIIdx_;
		// Item pages are filled exactly as in refreshInfoDKP: itemList from slot 0, then each
		// further list from the first free slot, with every list's full Count added to
		// daojuzongshuCount.
		daojuzongshuCount += result.itemList.Count;
		for (int i = 0; i < UI_DAOJUFEIRU_COUNT; i++)
		{
			thr_daojuUI[i] = (UIPanel)Instantiate(prebItem);
			thr_daojuUI[i].transform.parent = thr_daojuUIFath.transform;
			thr_daojuUI[i].transform.localScale = Vector3.one;
			thr_daojuUI[i].transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			thr_daojuUI[i].gameObject.SetActive(false);
			if (i < result.itemList.Count)
			{
				itemPackObj<itemBase> shujuwoindanshe = result.itemList[i];
				itemBase item_data = shujuwoindanshe.item_data;
				UISprite FG_item = thr_daojuUI[i].transform.FindChild("FG_Item0").GetComponent<UISprite>();
				UISprite BG_item = thr_daojuUI[i].transform.FindChild("BG_Item0").GetComponent<UISprite>();
				UISprite IMG_item = thr_daojuUI[i].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
				UILabel Label_Num = thr_daojuUI[i].transform.FindChild("Label_Num").GetComponent<UILabel>();
				UILabel Label_Name = thr_daojuUI[i].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
				IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.itemRef.icon_atlas);
				IMG_item.spriteName = item_data.itemRef.icon_spriteName;
				FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
				FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[item_data.itemRef.quality];
				BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
				BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[item_data.itemRef.quality];
				Label_Num.text = "x" + shujuwoindanshe.count;
				Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.itemRef.quality - 1] + item_data.itemRef.name;
				daojufeiruCount++;
			}
		}
		daojuzongshuCount += result.itemResourceList.Count;
		int _tmpIdx = daojufeiruCount;
		int _count = 0;
		while (_tmpIdx < UI_DAOJUFEIRU_COUNT)
		{
			if (_count < result.itemResourceList.Count)
			{
				itemPackObj<itemResourcesData> itemRes = result.itemResourceList[_count];
				itemResourcesData item_data = itemRes.item_data;
				UISprite FG_item = thr_daojuUI[_tmpIdx].transform.FindChild("FG_Item0").GetComponent<UISprite>();
				UISprite BG_item = thr_daojuUI[_tmpIdx].transform.FindChild("BG_Item0").GetComponent<UISprite>();
				UISprite IMG_item = thr_daojuUI[_tmpIdx].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
				UILabel Label_Num = thr_daojuUI[_tmpIdx].transform.FindChild("Label_Num").GetComponent<UILabel>();
				UILabel Label_Name = thr_daojuUI[_tmpIdx].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
				IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.icon_atlas);
				IMG_item.spriteName = item_data.icon_spriteName;
				FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
				FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[item_data.quality];
				BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
				BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[item_data.quality];
				Label_Num.text = "x" + itemRes.count;
				Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.quality - 1] + item_data.name;
				daojufeiruCount++;
			}
			_tmpIdx++;
			_count++;
		}
		if (result.list_GodEquip != null)
		{
			daojuzongshuCount += result.list_GodEquip.Count;
			int _tmpIdx3 = daojufeiruCount;
			int _count3 = 0;
			while (_tmpIdx3 < UI_DAOJUFEIRU_COUNT)
			{
				if (_count3 < result.list_GodEquip.Count)
				{
					godEquipData equip = result.list_GodEquip[_count3];
					UISprite FG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx3].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx3].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.icon_atlas);
					IMG_item.spriteName = equip.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[equip.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[equip.quality];
					Label_Num.text = "x1";
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.quality - 1] + equip.name;
					daojufeiruCount++;
				}
				_tmpIdx3++;
				_count3++;
			}
		}
		if (result.list_NormalEquip != null)
		{
			daojuzongshuCount += result.list_NormalEquip.Count;
			int _tmpIdx4 = daojufeiruCount;
			int _count4 = 0;
			while (_tmpIdx4 < UI_DAOJUFEIRU_COUNT)
			{
				if (_count4 < result.list_NormalEquip.Count)
				{
					NormalEquipDate equip = result.list_NormalEquip[_count4];
					UISprite FG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx4].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx4].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.icon_atlas);
					IMG_item.spriteName = equip.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[equip.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[equip.quality];
					Label_Num.text = "x1";
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.quality - 1] + equip.name;
					daojufeiruCount++;
				}
				_tmpIdx4++;
				_count4++;
			}
		}
		if (result.list_soul != null)
		{
			daojuzongshuCount += result.list_soul.Count;
			int _tmpIdx5 = daojufeiruCount;
			int _count5 = 0;
			while (_tmpIdx5 < UI_DAOJUFEIRU_COUNT)
			{
				if (_count5 < result.list_soul.Count)
				{
					itemPackObj<itemResourcesData> soulRes = result.list_soul[_count5];
					itemResourcesData item_data = soulRes.item_data;
					UISprite FG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx5].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx5].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.icon_atlas);
					IMG_item.spriteName = item_data.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.SoulQuality_Head_Edge[item_data.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.SoulQuality_Head_Bottom[item_data.quality];
					Label_Num.text = "x" + soulRes.count;
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.quality - 1] + item_data.name;
					daojufeiruCount++;
				}
				_tmpIdx5++;
				_count5++;
			}
		}
		if (result.list_baby_get != null)
		{
			daojuzongshuCount += result.list_baby_get.Count;
			int _tmpIdx7 = daojufeiruCount;
			int _count7 = 0;
			while (_tmpIdx7 < UI_DAOJUFEIRU_COUNT)
			{
				if (_count7 < result.list_baby_get.Count)
				{
					normalRoleBase equip = result.list_baby_get[_count7];
					UISprite FG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx7].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx7].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.prop.icon_atlas);
					IMG_item.spriteName = equip.prop.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.HeroQuality_Head_Edge[equip.prop.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.HeroQuality_Head_Bottom[equip.prop.quality];
					Label_Num.text = "x" + 1;
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.prop.quality - 1] + equip.nickName;
					daojufeiruCount++;
				}
				_tmpIdx7++;
				_count7++;
			}
		}
		thr_luojiDakuangSPos = thr_luojiDakuang.transform.localPosition;
		thr_luojiDakuangEPos = sec_luojiDakuang.transform.localPosition;
		sec_luojiDakuangEPos = sec_luojiDakuang.transform.localPosition;
		sec_luojiDakuangEPos.x -= (thr_luojiDakuangSPos.x - thr_luojiDakuangEPos.x);
		// Star effects are set up exactly as in refreshInfoPk.
		var staa = Resources.Load("Par/UIFX/GameWin/Star");
		for (int i = 0; i < 3; i++)
		{
			var parTF = fir_starstar[i].transform.FindChild("Panel_Effect_Star").gameObject;
			fir_starstarPar[i] = ((GameObject)Instantiate(staa)).GetComponent<ParticleSystem>();
			fir_starstarPar[i].transform.parent = fir_starstar[i].transform;
			fir_starstarPar[i].transform.localPosition = parTF.transform.localPosition;
			fir_starstarPar[i].transform.localRotation = parTF.transform.localRotation;
			fir_starstarPar[i].transform.localScale = parTF.transform.localScale;
			fir_starstarPar[i].gameObject.layer = parTF.gameObject.layer;
			var tmp_childCount_ = fir_starstarPar[i].transform.childCount;
			for (int j = 0; j < tmp_childCount_; j++)
			{
				var childTObj = fir_starstarPar[i].transform.GetChild(j).gameObject;
				childTObj.layer = parTF.gameObject.layer;
			}
			fir_starstarPar[i].gameObject.SetActive(false);
		}
		// Every one of the five hero panels gets a LvUp effect at its fx_pos marker, whether or
		// not it holds hero data. This means state 24 finds non-null effects for all five panels.
		var temp1 = Resources.Load("Par/UIFX/GameWin/LvUp");
		for (int i = 0; i < 5; i++)
		{
			var tempTF1 = sec_touxiangUI[i].transform.FindChild("fx_pos").gameObject;
			sec_touxiangDengjiPar[i] = ((GameObject)Instantiate(temp1)).GetComponent<ParticleSystem>();
			sec_touxiangDengjiPar[i].transform.parent = sec_touxiangUI[i].transform;
			sec_touxiangDengjiPar[i].transform.localPosition = tempTF1.transform.localPosition;
			sec_touxiangDengjiPar[i].transform.localRotation = tempTF1.transform.localRotation;
			sec_touxiangDengjiPar[i].transform.localScale = tempTF1.transform.localScale;
			sec_touxiangDengjiPar[i].gameObject.layer = tempTF1.gameObject.layer;
			var tmp_childCount = sec_touxiangDengjiPar[i].transform.childCount;
			for (int j = 0; j < tmp_childCount; j++)
			{
				var childTObj = sec_touxiangDengjiPar[i].transform.GetChild(j).gameObject;
				childTObj.layer = tempTF1.gameObject.layer;
			}
			sec_touxiangDengjiPar[i].gameObject.SetActive(false);
		}
		// The win effect is placed at the fx_win marker and starts inactive.
		var temp = Resources.Load("Par/UIFX/GameWin/Winrrt");
		var tempTF = this.transform.FindChild("fx_win").gameObject;
		fir_winPar = ((GameObject)Instantiate(temp)).GetComponent<ParticleSystem>();
		fir_winPar.transform.parent = base.transform;
		fir_winPar.transform.localPosition = tempTF.transform.localPosition;
		fir_winPar.transform.localRotation = tempTF.transform.localRotation;
		fir_winPar.transform.localScale = tempTF.transform.localScale;
		fir_winPar.gameObject.layer = tempTF.gameObject.layer;
		int childCount_2 = fir_winPar.transform.childCount;
		for (int j = 0; j < childCount_2; j++)
		{
			var childTObj = fir_winPar.transform.GetChild(j).gameObject;
			childTObj.layer = tempTF.gameObject.layer;
		}
		fir_winPar.gameObject.SetActive(false);
		// The first page is used up, so pagePosDaoju starts at six for the paging check in states
		// 31 and 32.
		pagePosDaoju = UI_DAOJUFEIRU_COUNT;
		winStateDirectExit = 0;
		winState = 1;
		winPvp = 0;
		state = 1;
		xdBattleUIMgr.inst.enableDialog(false);
	}
	/// <summary>
	/// Refills the six item slots with the page that starts at entry idx, using the same combined
	/// order as refreshInfo. Values below 6 return at once, because the refresh methods build page
	/// one. Slots left unfilled keep their old content, but state 31 only reveals slots below
	/// daojufeiruCount. For example, with 14 entries, idx 6 shows entries 6-11 and idx 12 shows
	/// entries 12-13.
	/// </summary>
	private void ansylItemList(int idx)
	{
		if (idx < 6) return;
		// Recounted from zero because it becomes the number of slots the new page fills.
		daojufeiruCount = 0;
		for (int i = 0; i < UI_DAOJUFEIRU_COUNT; i++)
		{
			thr_daojufeiruSPos[i] = thr_daojufeiruEPos[i] = thr_daojuUIFath.transform.FindChild("GetItem" + i).transform.localPosition;
			thr_daojufeiruSPos[i].x += 1400f;
		}
		// _passBasicDroplist counts the entries skipped so far and carries across all lists, so
		// the skip of idx entries can span lists. For example, idx 6 with 4 itemList entries skips
		// all four and then the first two itemResourceList entries.
		int _passBasicDroplist = 0;
		int _listval = 0;
		while (_listval < UI_DAOJUFEIRU_COUNT)
		{
			// While skipping, _listval stays put and the entry index _listval + _passBasicDroplist
			// advances. After idx entries are skipped, slot _listval receives entry _listval +
			// idx.
			if (((_listval + _passBasicDroplist) < gameResultDB.itemList.Count))
			{
				if (_passBasicDroplist < idx)
				{
					_passBasicDroplist += 1;
					continue;
				}
				itemPackObj<itemBase> itembao = gameResultDB.itemList[_listval + _passBasicDroplist];
				itemBase item_data = itembao.item_data;
				UISprite FG_item = thr_daojuUI[_listval].transform.FindChild("FG_Item0").GetComponent<UISprite>();
				UISprite BG_item = thr_daojuUI[_listval].transform.FindChild("BG_Item0").GetComponent<UISprite>();
				UISprite IMG_item = thr_daojuUI[_listval].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
				UILabel Label_Num = thr_daojuUI[_listval].transform.FindChild("Label_Num").GetComponent<UILabel>();
				UILabel Label_Name = thr_daojuUI[_listval].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
				IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.itemRef.icon_atlas);
				IMG_item.spriteName = item_data.itemRef.icon_spriteName;
				FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
				FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[item_data.itemRef.quality];
				BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
				BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[item_data.itemRef.quality];
				Label_Num.text = "x" + itembao.count;
				Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.itemRef.quality - 1] + item_data.itemRef.name;
				daojufeiruCount++;
			}
			_listval++;
		}
		int _tmpIdx = daojufeiruCount;
		int _count = 0;
		// In these for loops, continue still runs _count++, so a skipped entry advances the list
		// position without using up a slot.
		for (; _tmpIdx < UI_DAOJUFEIRU_COUNT; _count++)
		{
			if (_count < gameResultDB.itemResourceList.Count)
			{
				if (_passBasicDroplist < idx)
				{
					_passBasicDroplist += 1;
					continue;
				}
				itemPackObj<itemResourcesData> itemRes = gameResultDB.itemResourceList[_count];
				itemResourcesData item_data = itemRes.item_data;
				UISprite FG_item = thr_daojuUI[_tmpIdx].transform.FindChild("FG_Item0").GetComponent<UISprite>();
				UISprite BG_item = thr_daojuUI[_tmpIdx].transform.FindChild("BG_Item0").GetComponent<UISprite>();
				UISprite IMG_item = thr_daojuUI[_tmpIdx].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
				UILabel Label_Num = thr_daojuUI[_tmpIdx].transform.FindChild("Label_Num").GetComponent<UILabel>();
				UILabel Label_Name = thr_daojuUI[_tmpIdx].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
				IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.icon_atlas);
				IMG_item.spriteName = item_data.icon_spriteName;
				FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
				FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[item_data.quality];
				BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
				BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[item_data.quality];
				Label_Num.text = "x" + itemRes.count;
				Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.quality - 1] + item_data.name;
				daojufeiruCount++;
			}
			_tmpIdx++;
		}
		if (gameResultDB.list_GodEquip != null)
		{
			int _tmpIdx3 = daojufeiruCount;
			int _count3 = 0;
			for (; _tmpIdx3 < UI_DAOJUFEIRU_COUNT; _count3++)
			{
				if (_count3 < gameResultDB.list_GodEquip.Count)
				{
					if (_passBasicDroplist < idx)
					{
						_passBasicDroplist += 1;
						continue;
					}
					godEquipData equip = gameResultDB.list_GodEquip[_count3];
					UISprite FG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx3].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx3].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx3].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.icon_atlas);
					IMG_item.spriteName = equip.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[equip.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[equip.quality];
					Label_Num.text = "x1";
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.quality - 1] + equip.name;
					daojufeiruCount++;
				}
				_tmpIdx3++;
			}
		}
		if (gameResultDB.list_NormalEquip != null)
		{
			int _tmpIdx4 = daojufeiruCount;
			int _count4 = 0;
			for (; _tmpIdx4 < UI_DAOJUFEIRU_COUNT; _count4++)
			{
				if (_count4 < gameResultDB.list_NormalEquip.Count)
				{
					if (_passBasicDroplist < idx)
					{
						_passBasicDroplist += 1;
						continue;
					}
					NormalEquipDate equip = gameResultDB.list_NormalEquip[_count4];
					UISprite FG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx4].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx4].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx4].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.icon_atlas);
					IMG_item.spriteName = equip.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.InventoryQuality_Head_Edge[equip.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.InventoryQuality_Head_Bottom[equip.quality];
					Label_Num.text = "x1";
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.quality - 1] + equip.name;
					daojufeiruCount++;
				}
				_tmpIdx4++;
			}
		}
		if (gameResultDB.list_soul != null)
		{
			int _tmpIdx5 = daojufeiruCount;
			int _count5 = 0;
			for (; _tmpIdx5 < UI_DAOJUFEIRU_COUNT; _count5++)
			{
				if (_count5 < gameResultDB.list_soul.Count)
				{
					if (_passBasicDroplist < idx)
					{
						_passBasicDroplist += 1;
						continue;
					}
					itemPackObj<itemResourcesData> soulRes = gameResultDB.list_soul[_count5];
					itemResourcesData item_data = soulRes.item_data;
					UISprite FG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx5].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx5].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx5].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(item_data.icon_atlas);
					IMG_item.spriteName = item_data.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.SoulQuality_Head_Edge[item_data.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.SoulQuality_Head_Bottom[item_data.quality];
					Label_Num.text = "x" + soulRes.count;
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[item_data.quality - 1] + item_data.name;
					daojufeiruCount++;
				}
				_tmpIdx5++;
			}
		}
		if (gameResultDB.list_baby_get != null)
		{
			int _tmpIdx7 = daojufeiruCount;
			int _count7 = 0;
			for (; _tmpIdx7 < UI_DAOJUFEIRU_COUNT; _count7++)
			{
				if (_count7 < gameResultDB.list_baby_get.Count)
				{
					if (_passBasicDroplist < idx)
					{
						_passBasicDroplist += 1;
						continue;
					}
					normalRoleBase equip = gameResultDB.list_baby_get[_count7];
					UISprite FG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("FG_Item0").GetComponent<UISprite>();
					UISprite BG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("BG_Item0").GetComponent<UISprite>();
					UISprite IMG_item = thr_daojuUI[_tmpIdx7].transform.FindChild("IMG_Item0").GetComponent<UISprite>();
					UILabel Label_Num = thr_daojuUI[_tmpIdx7].transform.FindChild("Label_Num").GetComponent<UILabel>();
					UILabel Label_Name = thr_daojuUI[_tmpIdx7].transform.FindChild("Label_ItemName").GetComponent<UILabel>();
					IMG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equip.prop.icon_atlas);
					IMG_item.spriteName = equip.prop.icon_spriteName;
					FG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
					FG_item.spriteName = equipDefine.HeroQuality_Head_Edge[equip.prop.quality];
					BG_item.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
					BG_item.spriteName = equipDefine.HeroQuality_Head_Bottom[equip.prop.quality];
					Label_Num.text = "x" + 1;
					Label_Name.text = string.Empty + UIStringMag.inst.UI_QualityFrontColor[equip.prop.quality - 1] + equip.nickName;
					daojufeiruCount++;
				}
				_tmpIdx7++;
			}
		}
	}
	/// <summary>
	/// Advances the screen one step per frame according to state. Timed stages add Time.deltaTime
	/// to a shared timer and turn it into progress from 0 to 1, clamped at 1. Each stage switches
	/// state once its timer passes the stage's duration.
	/// </summary>
	private void Update()
	{
		float alpha = 0f;
		switch (state)
		{
		// Idle until a refresh method sets state to 1.
		case 0:
			break;
		case 1:
			if (winState == 1)
			{
				fir_win.gameObject.SetActive(true);
				fir_winAnim.enabled = true;
				fir_winAnim.time = 0f;
				fir_winAnim.weight = 1f;
				fir_win.gameObject.animation.Sample();
				fir_winAnim.enabled = false;
				fir_win.gameObject.animation.Play("GameWin");
				// The fir_star frame animates only when there are stars to reveal later in state
				// 11.
				if (xingxingCount > 0)
				{
					fir_star.gameObject.SetActive(true);
					fir_starAnim.enabled = true;
					fir_starAnim.time = 0f;
					fir_starAnim.weight = 1f;
					fir_star.gameObject.animation.Sample();
					fir_starAnim.enabled = false;
					fir_star.gameObject.animation.Play("GameWin");
				}
				if (fir_winPar != null)
				{
					// Stop, Simulate(0) and Play restart the effect from its beginning, even if it
					// had run before.
					fir_winPar.gameObject.SetActive(true);
					fir_winPar.Stop();
					fir_winPar.Simulate(0f);
					fir_winPar.Play();
				}
				state = 10;
			}
			else
			{
				commonAge = 0f;
				// A subState below 1 or equal to 3 opens fir_failKuang at once, transparent, for
				// the fade in state 15. Other values first play TimeOver and wait in state 215.
				if (subState < 1 || subState == 3)
				{
					fir_failKuang.gameObject.SetActive(true);
					fir_failKuangbiaoti.gameObject.SetActive(true);
					fir_failKuang.alpha = 0f;
					fir_failKuangbiaoti.alpha = 0f;
					state = 15;
				}
				else
				{
					fir_failed.gameObject.SetActive(true);
					fir_failedAnim.enabled = true;
					fir_failedAnim.time = 0f;
					fir_failedAnim.weight = 1f;
					fir_failed.gameObject.animation.Sample();
					fir_failedAnim.enabled = false;
					fir_failed.gameObject.animation.Play("TimeOver");
					state = 215;
				}
			}
			break;
		case 215:
			commonAge += Time.deltaTime;
			// Waits until TimeOver has stopped and more than 2 seconds have passed, then swaps to
			// the fir_failKuang screen and restarts the timer for state 15.
			if (fir_failed.gameObject.activeInHierarchy && !fir_failed.gameObject.animation.isPlaying && commonAge > 2f)
			{
				fir_failed.gameObject.SetActive(false);
				fir_failKuang.gameObject.SetActive(true);
				fir_failKuangbiaoti.gameObject.SetActive(true);
				fir_failKuang.alpha = 0f;
				fir_failKuangbiaoti.alpha = 0f;
				commonAge = 0f;
				state = 15;
			}
			break;
		case 15:
			commonAge += Time.deltaTime;
			// Fades fir_failKuang to 0.75 and fir_failKuangbiaoti to 1 over dakuangTime. With
			// dakuangTime 0.3, at 0.15 s they read 0.375 and 0.5. fir_failTouxiang appears when
			// the fade ends.
			alpha = commonAge / dakuangTime;
			alpha = ((alpha > 1f) ? 1f : alpha);
			if (commonAge >= dakuangTime)
			{
				fir_failTouxiang.gameObject.SetActive(true);
				fir_failKuangbiaoti.gameObject.SetActive(true);
				state = 16;
			}
			fir_failKuang.alpha = 0.75f * alpha;
			fir_failKuangbiaoti.alpha = alpha;
			break;
		// Waits for OnClick to move on to 17.
		case 16:
			break;
		case 17:
			// In the DKP flow (subState 3), the fail screen closes and the reward summary starts
			// at state 2. Every other subState fades to black in state 18 and leaves the battle.
			if (subState == 3)
			{
				fir_failKuang.gameObject.SetActive(false);
				fir_failTouxiang.gameObject.SetActive(false);
				fir_failKuangbiaoti.gameObject.SetActive(false);
				state = 2;
			}
			else
			{
				foth_darkKuang.gameObject.SetActive(true);
				foth_darkKuang.alpha = 0f;
				commonAge = 0f;
				state = 18;
			}
			break;
		case 18:
			// Fades foth_darkKuang in over darkdakuangTime. When the timer reaches that time, it
			// calls xdBattleSceneLeader.goBackMainScene and plays a battle music event taken from
			// MusicEveKeyList_.
			commonAge += Time.deltaTime;
			alpha = commonAge / darkdakuangTime;
			alpha = ((alpha > 1f) ? 1f : alpha);
			foth_darkKuang.alpha = alpha;
			if (commonAge >= darkdakuangTime)
			{
				xdBattleSceneLeader.inst.goBackMainScene();
				lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[16]);
			}
			break;
		case 10:
			// Waits for fir_win's GameWin to stop, and for fir_star's too when fir_star is shown.
			// Presetting commonAge to the star interval makes state 11 reveal the first star on
			// its first frame.
			if (!fir_win.gameObject.animation.isPlaying && (!fir_star.gameObject.activeInHierarchy || (fir_star.gameObject.activeInHierarchy && !fir_star.gameObject.animation.isPlaying)))
			{
				for (int i = 0; i < 3; i++)
				{
					fir_starstar[i].gameObject.SetActive(false);
				}
				commonIdx = 0;
				commonAge = starchuxianJiangeTime;
				state = 11;
			}
			break;
		case 11:
			// Reveals one star every starchuxianJiangeTime until xingxingCount have been shown.
			// With 3 stars and 0.35 s, they appear at 0, 0.35 and 0.70 s, and the next frame moves
			// to state 12.
			if (commonIdx < xingxingCount)
			{
				commonAge += Time.deltaTime;
				if (commonAge >= starchuxianJiangeTime)
				{
					fir_starstar[commonIdx].gameObject.SetActive(true);
					AnimationState asta = fir_starstarAnim[commonIdx];
					asta.enabled = true;
					asta.time = 0f;
					asta.weight = 1f;
					fir_starstar[commonIdx].gameObject.animation.Sample();
					asta.enabled = false;
					fir_starstar[commonIdx].gameObject.animation.Play("GameWin_Star");
					if (fir_starstarPar[commonIdx] != null)
					{
						fir_starstarPar[commonIdx].gameObject.SetActive(true);
						fir_starstarPar[commonIdx].Stop();
						fir_starstarPar[commonIdx].Simulate(0f);
						fir_starstarPar[commonIdx].Play();
					}
					commonAge = 0f;
					commonIdx++;
				}
			}
			else
			{
				commonAge = 0f;
				state = 12;
			}
			break;
		case 12:
			// Holds the win frame and stars for dengdaidakuangTime, then hides them. With
			// shengliTiaochu set, the summary is skipped and the fade starts at 33.
			commonAge += Time.deltaTime;
			if (commonAge >= dengdaidakuangTime)
			{
				fir_win.gameObject.SetActive(false);
				fir_star.gameObject.SetActive(false);
				for (int i = 0; i < 3; i++)
				{
					fir_starstar[i].gameObject.SetActive(false);
				}
				commonAge = 0f;
				if (!shengliTiaochu)
				{
					state = 2;
				}
				else
				{
					state = 33;
				}
			}
			break;
		case 5:
			break;
		case 2:
			// Starts the summary: sec_dakuang fades from 0 to 0.75 alpha over dakuangTime in state
			// 20.
			sec_dakuang.alpha = 0f;
			sec_dakuang.gameObject.SetActive(true);
			commonAge = 0f;
			state = 20;
			break;
		case 20:
			commonAge += Time.deltaTime;
			alpha = commonAge / dakuangTime;
			alpha = ((alpha > 1f) ? 1f : alpha);
			// When the fade ends, shows sec_luojiDakuang and places the title, transparent, at its
			// raised start for the drop in state 21.
			if (commonAge >= dakuangTime)
			{
				sec_luojiDakuang.gameObject.SetActive(true);
				sec_jiesuanbiaoti.transform.localPosition = sec_biaotiStartPos;
				sec_jiesuanbiaoti.gameObject.SetActive(true);
				sec_jiesuanbiaoti.alpha = 0f;
				commonAge = 0f;
				state = 21;
			}
			sec_dakuang.alpha = alpha * 0.75f;
			break;
		case 21:
			// Drops the title from its start to its end while fading it in, both over dakuangTime.
			// On completion it resets every counter state 22 uses. It also hides the hero panels,
			// or places the rank title at its start in a ranked fight, and hides the resource rows
			// so they can be revealed one by one.
			commonAge += Time.deltaTime;
			alpha = commonAge / dakuangTime;
			alpha = ((alpha > 1f) ? 1f : alpha);
			if (commonAge >= dakuangTime)
			{
				commonIdx = 0;
				commonIdx2 = 0;
				commonAge = 0f;
				commonAge3 = 0f;
				animComplete = 0;
				animComplete2 = 0;
				if (winPvp < 1)
				{
					for (int i = 0; i < 5; i++)
					{
						sec_touxiangUI[i].gameObject.SetActive(false);
					}
				}
				else
				{
					sec_pvpTitle.gameObject.SetActive(true);
					sec_pvpTitle.transform.localPosition = sec_pvpTitleStartPos;
				}
				for (int i = 0; i < 3; i++)
				{
					sec_jingbiTiao[i].gameObject.SetActive(false);
				}
				sec_huodetiao_top.gameObject.SetActive(true);
				sec_huodetiao_bottom.gameObject.SetActive(true);
				sec_huodetiao_top.alpha = 0f;
				sec_huodetiao_bottom.alpha = 0f;
				state = 22;
			}
			sec_jiesuanbiaoti.transform.localPosition = Vector3.Lerp(sec_biaotiStartPos, sec_biaotiendPos, alpha);
			sec_jiesuanbiaoti.alpha = alpha;
			break;
		case 22:
			// Reveals one hero panel every touxiangJiangeTime, each sliding into its slot over
			// touxiangMoveTime. With 0.13 s and 0.2 s, hero 0 appears at 0.13 s and lands at 0.33
			// s, and hero 1 appears at 0.26 s.
			if (winPvp < 1)
			{
				commonAge += Time.deltaTime;
				if (commonAge >= touxiangJiangeTime && commonIdx < touxiangfeiruCount)
				{
					sec_touxiangUI[commonIdx].transform.localPosition = sec_touxiangSPos[commonIdx];
					sec_touxiangUI[commonIdx].gameObject.SetActive(true);
					commonAge2[commonIdx] = 0f;
					commonIdx++;
					commonAge = 0f;
				}
				for (int i = 0; i < touxiangfeiruCount; i++)
				{
					UIPanel ziyuanfeiru = sec_touxiangUI[i];
					if (ziyuanfeiru.gameObject.activeInHierarchy && commonAge2[i] < touxiangMoveTime)
					{
						commonAge2[i] += Time.deltaTime;
						alpha = commonAge2[i] / touxiangMoveTime;
						alpha = ((alpha > 1f) ? 1f : alpha);
						if (commonAge2[i] >= touxiangMoveTime)
						{
							commonAge2[i] = touxiangMoveTime;
							animComplete2++;
						}
						ziyuanfeiru.transform.localPosition = Vector3.Lerp(sec_touxiangSPos[i], sec_touxiangEPos[i], alpha);
					}
				}
			}
			else
			{
				// In a ranked fight, animComplete2 stays at -1 until the rank title finishes its
				// slide, then equals touxiangfeiruCount, which refreshInfoPk leaves at 0. This
				// makes the exit test below wait for the title.
				animComplete2 = -1;
				commonAge += Time.deltaTime;
				alpha = commonAge / touxiangMoveTime;
				alpha = ((alpha > 1f) ? 1f : alpha);
				if (commonAge >= touxiangMoveTime)
				{
					commonAge = touxiangMoveTime;
					animComplete2 = touxiangfeiruCount;
				}
				sec_pvpTitle.transform.localPosition = Vector3.Lerp(sec_pvpTitleStartPos, sec_pvpTitleEndPos, alpha);
			}
			// First fades sec_huodetiao_top and sec_huodetiao_bottom in over huodetiaoTime. When
			// they reach 1, commonAge3 is reset and reused as the interval timer for the resource
			// rows.
			if (sec_huodetiao_top.alpha < 1f)
			{
				commonAge3 += Time.deltaTime;
				alpha = commonAge3 / huodetiaoTime;
				alpha = ((alpha > 1f) ? 1f : alpha);
				if (commonAge3 >= huodetiaoTime)
				{
					commonAge3 = 0f;
				}
				sec_huodetiao_top.alpha = alpha;
				sec_huodetiao_bottom.alpha = alpha;
			}
			else
			{
				commonAge3 += Time.deltaTime;
				// Each resource row appears once more than ziyuanfeiruJiangeTime has passed since
				// the previous one. It then slides and fades in over ziyuanfeiruMoveTime, and
				// animComplete counts the rows that have finished.
				if (commonAge3 > ziyuanfeiruJiangeTime && commonIdx2 < ziyuanfeiruCount)
				{
					commonAge4[commonIdx2] = 0f;
					sec_jingbiTiao[commonIdx2].transform.localPosition = sec_ziyuanfeiruSPos[commonIdx2];
					sec_jingbiTiao[commonIdx2].gameObject.SetActive(true);
					sec_jingbiTiao[commonIdx2].alpha = 0f;
					commonIdx2++;
					commonAge3 = 0f;
				}
				for (int i = 0; i < ziyuanfeiruCount; i++)
				{
					UIPanel ziyuanfeiru = sec_jingbiTiao[i];
					if (ziyuanfeiru.gameObject.activeInHierarchy && commonAge4[i] < ziyuanfeiruMoveTime)
					{
						commonAge4[i] += Time.deltaTime;
						alpha = commonAge4[i] / ziyuanfeiruMoveTime;
						alpha = ((alpha > 1f) ? 1f : alpha);
						if (commonAge4[i] >= ziyuanfeiruMoveTime)
						{
							commonAge4[i] = ziyuanfeiruMoveTime;
							animComplete++;
						}
						ziyuanfeiru.alpha = alpha;
						ziyuanfeiru.transform.localPosition = Vector3.Lerp(sec_ziyuanfeiruSPos[i], sec_ziyuanfeiruEPos[i], alpha);
					}
				}
			}
			// Leaves when every hero and every row has been revealed and has finished moving; a
			// count of 0 passes at once. Panels are snapped to their exact end points, and
			// commonAge4 is cleared so it can time the count-up.
			if (commonIdx > touxiangfeiruCount - 1 && commonIdx2 > ziyuanfeiruCount - 1 && animComplete >= ziyuanfeiruCount && animComplete2 >= touxiangfeiruCount)
			{
				commonAge = 0f;
				commonAge3 = 0f;
				animComplete = 0;
				for (int i = 0; i < touxiangfeiruCount; i++)
				{
					UIPanel campOverHeroInfo = sec_touxiangUI[i];
					if (campOverHeroInfo.gameObject.activeInHierarchy)
					{
						campOverHeroInfo.transform.localPosition = sec_touxiangEPos[i];
					}
				}
				for (int i = 0; i < ziyuanfeiruCount; i++)
				{
					commonAge4[i] = 0f;
				}
				state = 23;
			}
			break;
		case 23:
			// Counts each resource label up from 0 to its target. A row stops updating once its
			// timer equals ziyuanzengzhangTime.
			for (int i = 0; i < ziyuanfeiruCount; i++)
			{
				if (commonAge4[i] < ziyuanzengzhangTime)
				{
					// huanheDaxiao is 100 times ziyuanzengzhangTime, which gives 200 for 2 s.
					// Values above it count over the full time, and smaller values count over a
					// proportionally shorter time, so small numbers rise about 100 per second. For
					// example, 50 counts over 0.5 s and reads 25 at 0.25 s, while 5000 takes the
					// full 2 s.
					int huanheDaxiao = (int)(ziyuanzengzhangTime * 100f);
					float wodeshijian;
					if ((float)huanheDaxiao < ziyuanzengzhangValue[i])
					{
						wodeshijian = ziyuanzengzhangTime;
					}
					else
					{
						wodeshijian = ziyuanzengzhangTime * (ziyuanzengzhangValue[i] / (float)huanheDaxiao);
					}
					commonAge4[i] += Time.deltaTime;
					if (commonAge4[i] >= wodeshijian)
					{
						// Setting the timer to ziyuanzengzhangTime ends this row's updates. The
						// label written in the same frame uses progress clamped to 1, so it shows
						// the full value.
						commonAge4[i] = ziyuanzengzhangTime;
						animComplete++;
					}
					alpha = commonAge4[i] / wodeshijian;
					alpha = ((alpha > 1f) ? 1f : alpha);
					sec_jingbiValue[i].text = string.Empty + Mathf.FloorToInt(Mathf.Lerp(0f, (float)(int)ziyuanzengzhangValue[i], alpha));
				}
			}
			if (animComplete >= ziyuanfeiruCount)
			{
				animComplete = 0;
				// Presetting commonAge to the interval makes the first level step happen on state
				// 24's first frame.
				commonAge = dengjibianhuaJiangeTime;
				state = 24;
			}
			break;
		case 24:
			bool flag_all_levelup_finish = true;
			// Every dengjibianhuaJiangeTime, each hero with steps left goes up one level, and its
			// effect and Animation_Lvup tween restart. All heroes step together: heroes needing 2
			// and 1 steps both rise at once, and the first one rises again 1 s later. A ranked
			// fight skips this block, so the stage finishes immediately.
			if (winPvp < 1)
			{
				commonAge += Time.deltaTime;
				if (commonAge >= dengjibianhuaJiangeTime)
				{
					for (int i = 0; i < 5; i++)
					{
						if (dengjizengzhangValue[i] > 0)
						{
							dengjiyuanshiValue[i]++;
							dengjizengzhangValue[i]--;
							sec_touxiangDengjiValue[i].text = "Lv." + dengjiyuanshiValue[i];
							if (sec_touxiangDengjiPar[i] != null)
							{
								sec_touxiangDengjiPar[i].gameObject.SetActive(true);
								sec_touxiangDengjiPar[i].Stop();
								sec_touxiangDengjiPar[i].Simulate(0f);
								sec_touxiangDengjiPar[i].Play();
							}
							sec_touxiangDengjiAnim[i].gameObject.SetActive(true);
							sec_touxiangDengjiAnim[i].Reset();
							sec_touxiangDengjiAnim[i].Play(true);
						}
					}
					commonAge = 0f;
				}
				for (int i = 0; i < 5; i++)
				{
					if (dengjizengzhangValue[i] > 0)
					{
						flag_all_levelup_finish = false;
					}
				}
			}
			// When no steps remain, shows sec_dianjijixu. If no item slot was filled, it sets
			// winStateDirectExit so the next click fades out; otherwise it shows
			// sec_dianjijixuJiantou, and the next click leads to the item grid.
			if (flag_all_levelup_finish)
			{
				sec_dianjijixu.gameObject.SetActive(true);
				if (daojufeiruCount < 1)
				{
					winStateDirectExit = 1;
				}
				else
				{
					sec_dianjijixuJiantou.gameObject.SetActive(true);
				}
				state = 25;
			}
			break;
		case 25:
			// Coming normally from state 24, sec_dianjijixu is already active, so this state just
			// waits for OnClick. When a click skipped here from 21-24, sec_dianjijixu is still
			// hidden, and this branch snaps the whole summary to its final layout. That happens
			// once, because sec_dianjijixu is active afterwards.
			if (!sec_dianjijixu.gameObject.activeInHierarchy)
			{
				sec_luojiDakuang.gameObject.SetActive(true);
				sec_luojiDakuang.alpha = 0.75f;
				sec_jiesuanbiaoti.gameObject.SetActive(true);
				sec_jiesuanbiaoti.transform.localPosition = sec_biaotiendPos;
				sec_jiesuanbiaoti.alpha = 1f;
				if (winPvp < 1)
				{
					for (int i = 0; i < touxiangfeiruCount; i++)
					{
						sec_touxiangUI[i].gameObject.SetActive(true);
						sec_touxiangUI[i].transform.localPosition = sec_touxiangEPos[i];
						// dengjiyuanshiValue + dengjizengzhangValue equals lvTo however many steps
						// have already run, so the snapped label always shows the final level.
						sec_touxiangDengjiValue[i].text = "Lv." + (dengjiyuanshiValue[i] + dengjizengzhangValue[i]);
						if (dengjizengzhangValue[i] > 0)
						{
							if (sec_touxiangDengjiPar[i] != null)
							{
								sec_touxiangDengjiPar[i].gameObject.SetActive(true);
								sec_touxiangDengjiPar[i].Stop();
								sec_touxiangDengjiPar[i].Simulate(0f);
								sec_touxiangDengjiPar[i].Play();
							}
							sec_touxiangDengjiAnim[i].gameObject.SetActive(true);
							sec_touxiangDengjiAnim[i].Reset();
							sec_touxiangDengjiAnim[i].Play(true);
						}
					}
				}
				else
				{
					sec_pvpTitle.gameObject.SetActive(true);
					sec_pvpTitle.transform.localPosition = sec_pvpTitleEndPos;
				}
				for (int i = 0; i < ziyuanfeiruCount; i++)
				{
					sec_jingbiTiao[i].gameObject.SetActive(true);
					sec_jingbiTiao[i].transform.localPosition = sec_ziyuanfeiruEPos[i];
					sec_jingbiTiao[i].alpha = 1f;
					// Shows the full target immediately, truncated to an integer as the count-up
					// does.
					sec_jingbiValue[i].text = string.Empty + Mathf.FloorToInt((float)(int)ziyuanzengzhangValue[i]);
				}
				sec_huodetiao_top.gameObject.SetActive(true);
				sec_huodetiao_bottom.gameObject.SetActive(true);
				sec_huodetiao_top.alpha = 1f;
				sec_huodetiao_bottom.alpha = 1f;
				sec_dianjijixu.gameObject.SetActive(true);
				if (daojufeiruCount < 1)
				{
					winStateDirectExit = 1;
				}
				else
				{
					sec_dianjijixuJiantou.gameObject.SetActive(true);
				}
			}
			break;
		case 26:
			// Places thr_luojiDakuang at its start and hides the arrow before the slide in state
			// 30.
			thr_luojiDakuang.gameObject.SetActive(true);
			thr_luojiDakuang.transform.localPosition = thr_luojiDakuangSPos;
			sec_dianjijixuJiantou.gameObject.SetActive(false);
			commonAge = 0f;
			state = 30;
			break;
		case 30:
			// Slides thr_luojiDakuang onto sec_luojiDakuang's spot while sec_luojiDakuang moves by
			// the same offset, both over dakuangfeiruTime. Afterwards it hides the six slots and
			// clears their timers. It also presets commonAge so the first slot appears at once in
			// state 31.
			commonAge += Time.deltaTime;
			alpha = commonAge / dakuangfeiruTime;
			alpha = ((alpha > 1f) ? 1f : alpha);
			if (commonAge > dakuangfeiruTime)
			{
				for (int i = 0; i < UI_DAOJUFEIRU_COUNT; i++)
				{
					thr_daojuUI[i].gameObject.SetActive(false);
					commonAge2[i] = 0f;
				}
				commonAge = daojufeiruJiangeTime;
				commonIdx = 0;
				animComplete = 0;
				state = 31;
			}
			thr_luojiDakuang.transform.localPosition = Vector3.Lerp(thr_luojiDakuangSPos, thr_luojiDakuangEPos, alpha);
			sec_luojiDakuang.transform.localPosition = Vector3.Lerp(thr_luojiDakuangEPos, sec_luojiDakuangEPos, alpha);
			break;
		case 31:
			// sec_luojiDakuang has been slid aside by state 30 and is hidden here.
			if (sec_luojiDakuang.gameObject.activeInHierarchy)
			{
				sec_luojiDakuang.gameObject.SetActive(false);
			}
			// Reveals one filled slot every daojufeiruJiangeTime, each sliding in from +1400 x
			// over daojufeiruMoveTime. animComplete counts the slots that have landed.
			if (commonIdx < daojufeiruCount)
			{
				commonAge += Time.deltaTime;
				if (commonAge >= daojufeiruJiangeTime)
				{
					thr_daojuUI[commonIdx].gameObject.SetActive(true);
					thr_daojuUI[commonIdx].transform.localPosition = thr_daojufeiruSPos[commonIdx];
					commonIdx++;
					commonAge = 0f;
				}
			}
			for (int i = 0; i < daojufeiruCount; i++)
			{
				UIPanel daojufeiru = thr_daojuUI[i];
				if (daojufeiru.gameObject.activeInHierarchy && commonAge2[i] < daojufeiruMoveTime)
				{
					commonAge2[i] += Time.deltaTime;
					alpha = commonAge2[i] / daojufeiruMoveTime;
					alpha = ((alpha > 1f) ? 1f : alpha);
					if (commonAge2[i] > daojufeiruMoveTime)
					{
						commonAge2[i] = daojufeiruMoveTime;
						animComplete++;
					}
					daojufeiru.transform.localPosition = Vector3.Lerp(thr_daojufeiruSPos[i], thr_daojufeiruEPos[i], alpha);
				}
			}
			// After every filled slot has been revealed and has landed, shows thr_dianjijixu. The
			// arrow is shown only while entries remain for another page. With 0 filled slots this
			// test passes at once.
			if (commonIdx > daojufeiruCount - 1 && animComplete >= daojufeiruCount)
			{
				thr_dianjijixu.gameObject.SetActive(true);
				if (pagePosDaoju < daojuzongshuCount)
				{
					sec_dianjijixuJiantou.gameObject.SetActive(true);
				}
				else
				{
					sec_dianjijixuJiantou.gameObject.SetActive(false);
				}
				state = 32;
			}
			break;
		case 132:
		{
			// Loads the page starting at entry pagePosDaoju, moves the page mark on by six, hides
			// the slots, and hides thr_dianjijixu so the reveal in state 31 runs again. With 14
			// entries, pages start at 0, 6 and 12; after the third, pagePosDaoju is 18 and the
			// arrow stays off.
			ansylItemList(pagePosDaoju);
			pagePosDaoju += 6;
			for (int i = 0; i < UI_DAOJUFEIRU_COUNT; i++)
			{
				thr_daojuUI[i].gameObject.SetActive(false);
				commonAge2[i] = 0f;
			}
			sec_dianjijixuJiantou.gameObject.SetActive(false);
			thr_dianjijixu.gameObject.SetActive(false);
			commonAge = daojufeiruJiangeTime;
			commonIdx = 0;
			animComplete = 0;
			state = 31;
			break;
		}
		case 32:
			// Coming from state 31, thr_dianjijixu is active, so this state just waits for
			// OnClick. After a click skipped the grid animation, thr_dianjijixu is hidden, and
			// this branch places both frames and every filled slot at their end positions once and
			// shows the prompt.
			if (winStateDirectExit < 1 && !thr_dianjijixu.gameObject.activeInHierarchy)
			{
				thr_luojiDakuang.transform.localPosition = thr_luojiDakuangEPos;
				sec_luojiDakuang.transform.localPosition = sec_luojiDakuangEPos;
				sec_luojiDakuang.gameObject.SetActive(false);
				for (int i = 0; i < daojufeiruCount; i++)
				{
					thr_daojuUI[i].gameObject.SetActive(true);
					thr_daojuUI[i].transform.localPosition = thr_daojufeiruEPos[i];
				}
				thr_dianjijixu.gameObject.SetActive(true);
				if (pagePosDaoju < daojuzongshuCount)
				{
					sec_dianjijixuJiantou.gameObject.SetActive(true);
				}
				else
				{
					sec_dianjijixuJiantou.gameObject.SetActive(false);
				}
			}
			break;
		case 33:
			// Starts the final fade from a transparent foth_darkKuang. This state is reached from
			// the summary, the item grid or state 12.
			foth_darkKuang.gameObject.SetActive(true);
			foth_darkKuang.alpha = 0f;
			commonAge = 0f;
			state = 34;
			break;
		case 34:
			// Fades foth_darkKuang in over darkdakuangTime. When the timer reaches that time, it
			// returns to the main scene and plays the same music event as state 18.
			commonAge += Time.deltaTime;
			alpha = commonAge / darkdakuangTime;
			alpha = ((alpha > 1f) ? 1f : alpha);
			foth_darkKuang.alpha = alpha;
			if (commonAge >= darkdakuangTime)
			{
				xdBattleSceneLeader.inst.goBackMainScene();
				lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[16]);
			}
			break;
		}
	}
}
