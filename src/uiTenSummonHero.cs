/*
 * Plays the reveal of a ten-hero summon result as a single lazily created view. openTenSummonHero
 * stores the result and calls resetUIState, which builds one hidden head card per hero, adds two
 * particle effects to each card and resets the state machine. Update then steps through the
 * states: it fades two dark panels, plays an explosion, reveals the heads one at a time and
 * finally shows the buttons. The shared fields state, commonAge and commonInt carry progress
 * between frames, and state 0 leaves Update idle until the next open. onOk closes the view and
 * restores the summon panel, and onAgain requests another ten-call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

#region ui十连抽英雄展示
/// <summary>
/// 文件名:uiTenSummonHero.cs
/// 说明:
/// 状态机:
///     1:打开的时候状态,此时显示第一层黑幕
///     200:第一层黑幕变黑过程,变黑完毕后将黑幕2打开
///     201:第二层黑幕变黑过程,变黑完成后控制状态变为显示爆炸粒子特效
///     2:爆炸粒子显示状态
///     3:爆炸粒子结束,此时显示获得英雄第一个英雄头像
///     4:英雄头像陆续显示状态
///     5:英雄头像显示结束,显示“确定”“再来十次”按钮
/// </summary>
public class uiTenSummonHero : MonoBehaviour
{
    /// <summary>
    /// Used as the duration of each of the two fades in states 200 and 201, so full darkening takes
    /// twice this; with 0.5 the screen is fully dark after about one second.
    /// </summary>
    public float darkBGShowTime = 0.5f;     //储藏背景色变黑的时间
    /// <summary>
    /// Seconds that state 3 waits after starting the explosion before stopping it and revealing the
    /// first head.
    /// </summary>
    public float boomFxTime = 2f;           //爆炸粒子存活时间
    /// <summary>
    /// Delay in state 4 between consecutive head reveals; with 0.3 and ten heads the last appears
    /// about 2.7 seconds after the first.
    /// </summary>
    public float headShowSpcTime = 0.3f;    //十个头像显示时间间隔
    public GameObject boomFxPrab;           //爆炸粒子预设对象
    public GameObject showHeroFx1Prab;      //英雄头像显示粒子1预设对象
    public GameObject showHeroFx2Prab;      //英雄头像显示粒子2预设对象
    public GameObject heroHeadPrab;         //英雄头像预设对象
    /// <summary>
    /// Set by the inst getter from the Panel_SummonHero component; its children other than
    /// SummonResult are hidden while this view is open and shown again on close.
    /// </summary>
    public SummonHero parentParent;         //当前模板对象的父亲(召唤事件逻辑对象,在开启真个对象的时候将此对象关闭,在结束对象时候将此对象打开)

    public UIPanel DarkBGFir;               //第一层的黑背景
    public UIPanel DarkBGSec;               //第二层的黑背景(此层是渐变处理的层,用于颜色的切换)
    public GameObject FxParent;             //粒子父对象
    public GameObject btnParent;            //按钮父对象
    public UILabel huodeTitle;              //获得XXX个英雄字体
    public UIGrid heroHeadGrid;             //英雄头像显示的format
    public UIButtonMessage okBtn;           //确定按钮
    public UIButtonMessage againBtn;        //再来十次按钮

    private ParticleSystem boomFx;          //爆炸粒子实例对象
    /// <summary>
    /// Rebuilt from tenDb on each reset; index i here matches index i in both effect lists, which
    /// states 3 and 4 rely on when revealing a card with its effects.
    /// </summary>
    private List<lgHeroCardMag> heroHeadList = new List<lgHeroCardMag>(0);                      //英雄头像对象集合
    /// <summary>
    /// Emptied whenever a new result is loaded so the effects are recreated under the new cards;
    /// the old instances are children of the old cards and are destroyed with them.
    /// </summary>
    private List<ParticleSystem> showHeroFx1List = new List<ParticleSystem>(0);                 //英雄头像粒子1动态加载出来的实际实例化对象
    private List<ParticleSystem> showHeroFx2List = new List<ParticleSystem>(0);                 //英雄头像粒子2动态加载出来的实际实例化对象
    /// <summary>
    /// The result being shown; null when closed, which makes resetUIState skip card building and
    /// show the placeholder title.
    /// </summary>
    private tenCallResult tenDb;
    /// <summary>
    /// 0 is idle and Update does nothing; the other values follow the class summary.
    /// </summary>
    private int state;
    /// <summary>
    /// Index of the next head to reveal in states 3 and 4.
    /// </summary>
    private int commonInt;                  //通用整数
    /// <summary>
    /// Seconds elapsed in the current timed state; reset to zero on every transition.
    /// </summary>
    private float commonAge;                //通用时间
    /// <summary>
    /// Guards onAgain so that only one request is sent; cleared after a request and set again by
    /// openTenSummonHero or when state 4 finishes.
    /// </summary>
    private bool againTen = false;            //是否能够进行再来十次

    #region 对象设置
    // 静态对象
    private static uiTenSummonHero Inst = null;
    /// <summary>
    /// Builds the singleton on first access: it finds the UI root by name, instantiates the prefab
    /// held by SummonHero, parents it under SummonResult and leaves it inactive until
    /// openTenSummonHero. The named hierarchy paths must exist.
    /// </summary>
    public static uiTenSummonHero inst
    {
        get
        {
            if (Inst == null)
            {
                GameObject p = GameObject.Find("UI Root (2D)");
                GameObject summonResultPar = p.transform.FindChild("2Index_UI/Anchor/Panel_Index/Panel_SummonHero/SummonResult").gameObject;
                SummonHero temp = p.transform.FindChild("2Index_UI/Anchor/Panel_Index/Panel_SummonHero").GetComponent<SummonHero>();
                Inst = (Instantiate(temp.tenSummonHeroPrab) as GameObject).GetComponent<uiTenSummonHero>();
                // The position is read before reparenting and written back afterwards, so the
                // prefab's own local offset survives the parent change.
                Vector3 pos = Inst.transform.localPosition;
                Inst.transform.parent = summonResultPar.transform;
                Inst.transform.localPosition = pos;
                Inst.transform.localScale = Vector3.one;
                Inst.transform.localRotation = Quaternion.identity;
                Inst.parentParent = temp;
                Inst.gameObject.SetActive(false);
            }
            return Inst;
        }
    }
    private void OnDestroy()
    {
        // Clearing the static lets the next access to inst build a fresh instance after this one
        // is destroyed.
        Inst = null;
        tenDb = null;
    }
    private void Start ()
    {
        
	}
    #endregion

    #region 动态方法
    /// <summary>
    /// 打开十连抽英雄显示
    /// </summary>
    public void openTenSummonHero(tenCallResult db)
    {
        // tenDb must be set before resetUIState, which builds the head cards from it.
        tenDb = db;
        againTen = true;
        // The backgrounds are hidden only when the view was inactive; when it is already open, as
        // after onAgain, they stay dark and state 1 jumps straight to the explosion.
        resetUIState(!gameObject.activeInHierarchy);
        gameObject.SetActive(true);
        parentParent.gameObject.SetActive(true);
        // Every sibling of SummonResult under the summon panel is hidden so only this view remains
        // visible there.
        for (int i = 0; i < parentParent.transform.childCount; ++i)
        {
            GameObject temp = parentParent.transform.GetChild(i).gameObject;
            if( temp.name != "SummonResult")
            {
                temp.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 重置UI状态
    /// </summary>
    public void resetUIState(bool isResetBG)
    {
        //如果收到十连抽实体信息,则将信息实体数据添加到界面上
        if(tenDb != null)
        {
            // The lists are emptied here and the effect instances are destroyed with their parent
            // cards below, so the loaders further down recreate them for the new cards.
            showHeroFx1List.Clear();
            showHeroFx2List.Clear();
            for (int i = 0; i < heroHeadList.Count; ++i)
            {
                // Detaching before destruction removes the card from the grid at once, because
                // DestroyObject only completes later in the frame, so Reposition below sees only
                // the new cards.
                heroHeadList[i].transform.parent = null;
                DestroyObject(heroHeadList[i].gameObject);
            }
            heroHeadList.Clear();
            for (int i = 0; i < tenDb.list_baby.Count; ++i)
            {
                normalRoleBase temp = tenDb.list_baby[i];
                lgHeroCardMag heroCard = (Instantiate(heroHeadPrab) as GameObject).GetComponent<lgHeroCardMag>();
                heroCard.gameObject.transform.parent = heroHeadGrid.transform;
                heroCard.gameObject.transform.localPosition = Vector3.zero;
                heroCard.gameObject.transform.rotation = Quaternion.identity;
                heroCard.gameObject.transform.localScale = Vector3.one;
                heroCard.gameObject.SetActive(true);
                // The atlas and sprite come from the hero's properties. Quality indexes the frame
                // tables directly but the name colour table at quality minus 1, so quality 3 uses
                // frame entry 3 and colour entry 2; element 0 of each frame table is passed as the
                // atlas name.
                heroCard.HeroBg.atlas = lgAtlasMag.inst.GetThisAtlas(temp.prop.icon_atlas);
                heroCard.HeroBg.spriteName = temp.prop.icon_spriteName;
                heroCard.HeroQualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
                heroCard.HeroQualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[temp.prop.quality];
                heroCard.HeroQualityFG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
                heroCard.HeroQualityFG.spriteName = equipDefine.HeroQuality_Head_Edge[temp.prop.quality];
                heroCard.Hero_Name.text = UIStringMag.inst.UI_QualityFrontColor[temp.prop.quality - 1] + temp.NickName;
                // Clicking a card calls onHeroClick with that card, which reads the tempHeroRoleDb
                // assigned on the next line.
                heroCard.setHeroInfoFunc(onHeroClick);
                heroCard.tempHeroRoleDb = temp;
                heroHeadList.Add(heroCard);
            }
            heroHeadGrid.gameObject.SetActive(true);
            heroHeadGrid.Reposition();
        }
        //加载爆炸粒子
        if (boomFx == null && boomFxPrab != null)
        {
            ParticleSystem temp = (Instantiate(boomFxPrab) as GameObject).GetComponent<ParticleSystem>();
            temp.transform.parent = FxParent.transform; 
            temp.transform.localPosition = Vector3.zero;
            temp.transform.rotation = Quaternion.identity;
            temp.transform.localScale = Vector3.one;
            temp.gameObject.layer = 0;
            temp.name = "boomFx";
            Transform[] AllTransform = temp.GetComponentsInChildren<Transform>();
            for (int i = 0; i < AllTransform.Length; ++i)
            {
                AllTransform[i].gameObject.layer = 0;
            }
            boomFx = temp;
        }
        //加载英雄头像显示粒子1
        if (showHeroFx1List.Count < 1 && showHeroFx1Prab != null)
        {
            for (int i = 0; i < heroHeadList.Count; ++i)
            {
                Transform fxPos = heroHeadList[i].transform.FindChild("AE_ShowHead");
                ParticleSystem temp = (Instantiate(showHeroFx1Prab) as GameObject).GetComponent<ParticleSystem>();
                temp.transform.parent = fxPos;
                temp.transform.localPosition = Vector3.zero;
                temp.transform.rotation = Quaternion.identity;
                temp.transform.localScale = Vector3.one;
                temp.gameObject.layer = 0;
                temp.name = "showHeroFx1";
                Transform[] AllTransform = temp.GetComponentsInChildren<Transform>();
                for (int j = 0; j < AllTransform.Length; ++j)
                {
                    AllTransform[j].gameObject.layer = 0;
                }
                showHeroFx1List.Add(temp);
            }
        }
        //加载英雄头像显示粒子2
        if (showHeroFx2List.Count < 1 && showHeroFx2Prab != null)
        {
            for (int i = 0; i < heroHeadList.Count; ++i)
            {
                Transform fxPos = heroHeadList[i].transform.FindChild("AE_ShowHead");
                ParticleSystem temp = (Instantiate(showHeroFx2Prab) as GameObject).GetComponent<ParticleSystem>();
                temp.transform.parent = fxPos;
                temp.transform.localPosition = Vector3.zero;
                temp.transform.rotation = Quaternion.identity;
                temp.transform.localScale = Vector3.one;
                temp.gameObject.layer = 0;
                temp.name = "showHeroFx2";
                Transform[] AllTransform = temp.GetComponentsInChildren<Transform>();
                for (int j = 0; j < AllTransform.Length; ++j)
                {
                    AllTransform[j].gameObject.layer = 0;
                }
                showHeroFx2List.Add(temp);
            }
        }
        //将所有的头像显示关闭
        for (int i = 0; i < heroHeadList.Count; ++i)
        {
            heroHeadList[i].gameObject.SetActive(false);
        }
        //设置文本
        if (tenDb != null)
        {
            // The coin reward takes priority; the soul count is shown only when coins are zero,
            // and a dash placeholder otherwise.
            if (tenDb.exReward.coin > 0)
            {
                huodeTitle.text = "获得" + tenDb.exReward.coin + "金币";
            }
            else if (tenDb.exReward.soul > 0)
            {
                huodeTitle.text = "召唤额外获得" + tenDb.exReward.soul.ToString() + "个万能战魂";
            }
            else
            {
                huodeTitle.text = "----------";
            }
        }
        else
        {
            huodeTitle.text = "----------";
        }
        //初始化粒子状态(关闭)
        if (boomFx != null)
        {
            boomFx.gameObject.SetActive(false);
        }
        for (int i = 0; i < showHeroFx1List.Count; ++i)
        {
            showHeroFx1List[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < showHeroFx2List.Count; ++i)
        {
            showHeroFx2List[i].gameObject.SetActive(false);
        }
        //初始化组件
        okBtn.functionName = "onOk";
        okBtn.target = gameObject;
        againBtn.functionName = "onAgain";
        againBtn.target = gameObject;
        if (isResetBG)
        {
            DarkBGFir.gameObject.SetActive(false);
            DarkBGSec.gameObject.SetActive(false);
        }
        // The buttons and the title stay hidden until states 4 and 3 show them.
        btnParent.gameObject.SetActive(false);
        huodeTitle.gameObject.SetActive(false);
        heroHeadGrid.gameObject.SetActive(true);
        //初始化状态机
        commonAge = 0f;
        // Restarting at state 1 with zero elapsed time begins the reveal on the next Update.
        state = 1;
    }
    /// <summary>
    /// 关闭十连对话窗口
    /// </summary>
    public void closeTenSummonHero()
    {
        // With state 0, Update stops advancing. The cards are destroyed, the effect lists emptied,
        // this view hidden and the summon panel's other children shown again.
        tenDb = null;
        state = 0;
        showHeroFx1List.Clear();
        showHeroFx2List.Clear();
        for (int i = 0; i < heroHeadList.Count; ++i)
        {
            heroHeadList[i].transform.parent = null;
            DestroyObject(heroHeadList[i].gameObject);
        }
        heroHeadList.Clear();
        gameObject.SetActive(false);
        parentParent.gameObject.SetActive(true);
        for (int i = 0; i < parentParent.transform.childCount; ++i)
        {
            GameObject temp = parentParent.transform.GetChild(i).gameObject;
            if (temp.name != "SummonResult")
            {
                temp.SetActive(true);
            }
        }
    }
    #endregion

    #region 回调函数
    /// <summary>
    /// 当英雄点击事件被激活(此函数为合作组件函数,被统一的抽象管理类进行调用)
    /// </summary>
    public void onHeroClick(lgHeroCardMag my)
    {
        // Wraps the card's hero in a new pkPlayer and opens the role viewer for it; a card without
        // hero data ignores the click.
        if (my.tempHeroRoleDb != null)
        {
            pkPlayer pk = new pkPlayer();
            pk.player = my.tempHeroRoleDb;
            uiRoleWatchMag.inst.openRoleWatch(pk, false, false, false);
        }
    }
    /// <summary>
    /// 设置确定回调
    /// </summary>
    public void onOk()
    {
        closeTenSummonHero();
    }
    /// <summary>
    /// 设置再来十次按钮
    /// </summary>
    public void onAgain()
    {
        // Requires room for ten heroes in the pack and enough diamonds for the ten_common call
        // cost. If either check fails, a notice is shown and againTen stays true so the player can
        // retry; a sent request clears it.
        if (againTen)
        {
            if (babyPackMgr.Ins.get_pack_left_count() < 10)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT98", 0);
                return;
            }
            if (dotaClient.Ins.theMe.diamond < BabyCallConfig.Ins.get_call_cfg((int)lgCallBase.callType.ten_common).needcount)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT19", 0);
                return;                
            }
            babyCallSys.Ins.ask_ten_baby_call();
            againTen = false;
        }
    }
    #endregion

	// 3status control fun
	void Update ()
    {
        // Each frame advances at most one step of the state machine.
        float temp = 0f;
        switch (state)
        {
            //打开对话窗(打开第一层黑耳)
            case 1:
                // When the first panel is already visible, as on a repeated ten, both fades are
                // skipped.
                if (!DarkBGFir.gameObject.activeInHierarchy)
                {
                    DarkBGFir.gameObject.SetActive(true);
                    DarkBGFir.alpha = 0f;
                    commonAge = 0f;
                    state = 200;
                }
                else
                {
                    commonAge = 0f;
                    state = 2;
                }
                break;
            //第一层黑幕变黑过程
            case 200:
                commonAge += Time.deltaTime;
                // Alpha is elapsed time over duration, clamped to 1; with darkBGShowTime 0.5 and
                // 0.2 seconds elapsed the alpha is 0.4. When the first fade ends, the second panel
                // is enabled at zero alpha.
                temp = commonAge / darkBGShowTime;
                temp = temp > 1f ? 1f : temp;
                if(commonAge >= darkBGShowTime)
                {
                    DarkBGSec.gameObject.SetActive(true);
                    DarkBGSec.alpha = 0f;
                    commonAge = 0f;
                    state = 201;
                }
                DarkBGFir.alpha = temp;
                break;
            //第二层黑耳变黑过程
            case 201:
                // Same fade for the second panel; on completion the timer resets and the explosion
                // starts on the next frame.
                commonAge += Time.deltaTime;
                temp = commonAge / darkBGShowTime;
                temp = temp > 1f ? 1f : temp;
                if (commonAge >= darkBGShowTime)
                {
                    commonAge = 0f;
                    state = 2;
                }
                DarkBGSec.alpha = temp;
                break;
            //爆炸粒子显示
            case 2:
                if (boomFx)
                {
                    boomFx.gameObject.SetActive(true);
                    // Stop, Simulate(0) and then Play restart the effect from its beginning, even
                    // if it was still running from an earlier open.
                    boomFx.Stop();
                    boomFx.Simulate(0);
                    boomFx.Play();
                    commonAge = 0f;
                    commonInt = 0;
                    state = 3;
                }
                break;
            //爆炸粒子展示结束,开始显示第一个头像
            case 3:
                // After boomFxTime the explosion stops, the title appears and head 0 is shown with
                // its effects if any heads exist; commonInt 1 then points at the next head.
                commonAge += Time.deltaTime;
                if(commonAge >= boomFxTime)
                {
                    boomFx.Stop();
                    huodeTitle.gameObject.SetActive(true);
                    if(heroHeadList.Count > 0)
                    {
                        heroHeadList[0].gameObject.SetActive(true);
                        if(showHeroFx1List.Count > 0)
                        {
                            ParticleSystem tempParticle = showHeroFx1List[0];
                            tempParticle.gameObject.SetActive(true);
                            tempParticle.Stop();
                            tempParticle.Simulate(0);
                            tempParticle.Play();
                        }
                        if (showHeroFx2List.Count > 0)
                        {
                            ParticleSystem tempParticle = showHeroFx2List[0];
                            tempParticle.gameObject.SetActive(true);
                            tempParticle.Stop();
                            tempParticle.Simulate(0);
                            tempParticle.Play();
                        }
                        heroHeadGrid.Reposition();
                        commonInt = 1;
                    }
                    commonInt = 1;
                    commonAge = 0f;
                    state = 4;
                }
                break;
            //陆续显示剩余头像
            case 4:
                // Once every head has been shown, the buttons appear and onAgain is enabled; with
                // zero heads this happens on the first frame in state 4.
                if (commonInt >= heroHeadList.Count) 
                {
                    btnParent.SetActive(true);
                    againTen = true;
		    state = 5;
                }
                else
                {
                    commonAge += Time.deltaTime;
                    // Shows one head every headShowSpcTime together with the effects at the same
                    // index, then lays out the grid again before moving to the next index.
                    if (commonAge >= headShowSpcTime)
                    {
                        heroHeadList[commonInt].gameObject.SetActive(true);
                        if (showHeroFx1List.Count > commonInt)
                        {
                            ParticleSystem tempParticle = showHeroFx1List[commonInt];
                            tempParticle.gameObject.SetActive(true);
                            tempParticle.Stop();
                            tempParticle.Simulate(0);
                            tempParticle.Play();
                        }
                        if (showHeroFx2List.Count > commonInt)
                        {
                            ParticleSystem tempParticle = showHeroFx2List[commonInt];
                            tempParticle.gameObject.SetActive(true);
                            tempParticle.Stop();
                            tempParticle.Simulate(0);
                            tempParticle.Play();
                        }
                        heroHeadGrid.Reposition();
                        commonInt++;
                        commonAge = 0f;
                    }
                }
                break;
            //头像显示结束,显示确认再试一次按钮
            case 5:
                // Final state: waits for onOk or onAgain, and nothing advances here.
                break;
        }
	}
}
#endregion
