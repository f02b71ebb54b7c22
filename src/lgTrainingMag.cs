/*
 * Runs the new-player guide as a state machine driven by a server-saved list of pending guide ids.
 * IniTraining parses the player's guide_step string into HasTipList and enters the check state.
 * Update then tests one pending id per frame through CheckCanTip and CheckCanTipById. A passing id
 * switches to the tiping state, is usually removed, and the shortened list is saved back.
 * StartTrainById then either resumes checking, jumps into a fight, or instantiates a guide prefab
 * whose TrainRoot is updated every frame. ContinueTrain, CB_EndTrain, EndNowTrain and EndTrain
 * return to checking or tear the guide objects down, and TipBoxOnClick forwards a tap on a tip box
 * to the collider beneath it.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// State_Check lets Update test pending ids each frame, State_Tiping means a guide is running, and
/// State_Null means idle until something switches back to checking.
/// </summary>
public enum TrainingState_
{
    State_Check,

    State_Tiping,

    State_Null,
}


//引导管理
public class lgTrainingMag : MonoBehaviour
{

    //根名
    public string TrainRootName = "UI_Training (2D)";

    //根路径
    public string TrainUIRootPath;

    /// <summary>
    /// Folder of the guide prefab being built, TrainUIRootPath + "Button/" + name + "/"; the prefab
    /// itself is loaded from this folder plus the same name again.
    /// </summary>
    private string OneTrainMagPath;

    //引导预设的名字  要和预设及其脚本的名称一样
    public string[] TrainingTypeName;




    //提示框的名字  要和提示框预设的名字一样
    public string[] TipBoxTypeName;



    //提示框的路径 
    public string TipBoxPath;


    //用来装UI_Training (2D) 这个根UI的物体
    private GameObject TrainRoot;
    /// <summary>
    /// Component on the instantiated training root; its UICamera becomes thiscamera and its
    /// full-screen box is switched on and off as guides start and stop. EndTrain clears it.
    /// </summary>
    public lgTrainingUIRoot lgTrainingUIRootCS;

    //用来装引导预设物体
    private GameObject NowTrainingObj;
    //引导预设的脚本
    private TrainRoot NowTrainRootCS;

    //当前引导状态
    public TrainingState_ NowState = TrainingState_.State_Null;

    //当前的引导提示编号 -1是没有引导
    public int NowTipId = -1;
    //当前检查是否可以引导提示的编号
    public int NowCheckTipId = 0;

    //判断可否触发引导的List
    public List<int> HasTipList = new List<int>();

    void Start()
    {

    }

    /// <summary>
    /// In the check state only one pending id is examined per call, so going through the whole list
    /// is spread over several frames.
    /// </summary>
    void Update()
    {
        //如果当前状态是 检查可否引导  就自动开启
        if (NowState == TrainingState_.State_Check)
        {
            CheckCanTip();
        }
        //当正在引导时
        else if (NowState == TrainingState_.State_Tiping)
        {
            //刷新引导预设的回调函数
            if (NowTipId > 1)
            {
                // Ids 0 and 1 create no guide prefab, so only ids above 1 have a TrainRoot to
                // drive.
                if (NowTrainRootCS != null)
                {
                    NowTrainRootCS.UpdateMeMeMe();
                }
            }
        }
    }



    /// <summary>
    /// 检查可否引导一次  用于战斗关闭
    /// </summary>
    public void CheckCanTipOnce()
    {
        // Unlike Update's one-id-per-frame check, this scans the whole pending list at once, and
        // only while already in the check state.
        if (NowState == TrainingState_.State_Check)
        {
            CheckHasCanTipAll();
        }
    }


    /// <summary>
    /// 找到列表中第一个匹配id   返回他在列表中的Index
    /// </summary>
    int FindIdInList(List<int> thisdata, int id)
    {
        // Returns -1 when the list is null or lacks the id, e.g. [2,1,1] searched for 1 gives 1.
        int ret = -1;
        if (thisdata != null)
        {
            for (int i = 0; i < thisdata.Count; i++)
            {
                if (thisdata[i] == id)
                {
                    ret = i;
                    break;
                }
            }
        }

        return ret;
    }

    //初始化引导
    public void IniTraining()
    {
        //状态调回最初的状态
        NowState = TrainingState_.State_Null;

        //从服务器获得玩家的已经引导过的Step列表
        GetPlayerHasTipListFromS();
        // Id 1 is the first-fight guide; if it is not pending, or nothing is pending, the player
        // is sent to the main scene before the rest of the list is checked.
        if (HasTipList == null || HasTipList.Count <= 0 || FindIdInList(HasTipList, 1) < 0)
        {
            //没有主角引导  先直接切回主场景
            dotaClient.Ins.mainState.changeState("mainScene");
        }

        //如果从服务器返回的数据中还有没做过的引导
        if (HasTipList.Count > 0)
        {
            //引导状态转为开始引导
            NowState = TrainingState_.State_Check;

            //有就检查每个引导是否可以触发
            NowCheckTipId = 0;
            // Checks the first entry at once instead of waiting for the next Update.
            CheckCanTip();
        }
        else
        {
            //没有  结束引导
            EndTrain();
        }
    }

    //从服务器获得玩家的已经引导过的Step列表 然后做一个列表  把没做的步骤做过的步骤存起来 拆成若干Int的List
    void GetPlayerHasTipListFromS()
    {
        // guide_step holds the ';'-separated pending ids in the format SendServerHasTipThis saves.
        string guide_step = dotaClient.Ins.theMe.guide_step;

        DoStepToList(guide_step);
    }
    //string 转list
    void DoStepToList(string guide_step)
    {
        HasTipList.Clear();
        // "Null" is what SendServerHasTipThis saves for an empty list, so the list stays empty and
        // training ends.
        if (guide_step == "Null")
        {
            EndTrain();
        }
        else
        {

            string[] thisid = guide_step.Split(';');

            int thisnum = 0;
            for (int i = 0; i < thisid.Length; i++)
            {
                // Empty pieces from a trailing or doubled ';' are skipped, so "1;2;;5;" becomes
                // [1,2,5]; any other non-numeric piece makes int.Parse throw.
                if (thisid[i] != string.Empty)
                {
                    thisnum = int.Parse(thisid[i]);
                    HasTipList.Add(thisnum);
                }
            }
        }
    }

    //发送当前引导状态到服务器
    void SendServerHasTipThis()
    {
        if (HasTipList.Count > 0)
        {
            string senddata = string.Empty;
            for (int i = 0; i < HasTipList.Count; i++)
            {
                // Joins in list order with no trailing separator, e.g. [2,5,9] becomes "2;5;9",
                // which DoStepToList reads back unchanged.
                senddata += HasTipList[i].ToString();
                if (i != HasTipList.Count - 1)
                {
                    senddata += ";";
                }
            }
            dotaClient.Ins.theMe.ask_save_guide(senddata);
        }
        else
        {
            // An empty list is saved as "Null" so the next DoStepToList knows nothing is left.
            dotaClient.Ins.theMe.ask_save_guide("Null");
        }
    }

    //根据引导提示的编号开始那个引导提示
    void StartTrainById(int id)
    {
        //如果是引导0  开始检测可否引导
        if (id == 0)
        {
            // Id 0 starts nothing; it only returns to checking so the next Update looks for
            // another id.
            NowState = TrainingState_.State_Check;
            NowTipId = -1;

        }
        //如果是引导1 把当前新手指引章节的关卡拿到 然后直接进入主角打第一个关卡的战斗界面
        else if (id == 1)
        {
            // Id 1 sets the client's return info, loads the map from config 8's map_id, switches
            // to the fight state and passes battle settings by SendMessage to receivers on this
            // GameObject, ignoring any that are missing.
            dotaClient.Ins.ComeFrom = 1;
            dotaClient.Ins.From2Menu = -1;

            NewLeaderCfg cfg = configDB.Ins.getConfig(8) as NewLeaderCfg;
            mapBaseInfo info = mapBaseDB.Ins.getMapBaseInfo(cfg.map_id);
            if (info != null)
            {
                dotaClient.Ins.mainState.changeState("fightState");
                gameObject.SendMessage("SetTrainstr","lgBTTrain1",SendMessageOptions.DontRequireReceiver);//设置当前战斗引导类型
                gameObject.SendMessage("SetDuType", 5, SendMessageOptions.DontRequireReceiver);//设置副本类型
                gameObject.SendMessage("SetIsLastMap", 1, SendMessageOptions.DontRequireReceiver);//设置战斗结束后将显示战斗界面为战斗前返回界面，1就是返回要1停止0就继续
                gameObject.SendMessage("loadBattleScene", info, SendMessageOptions.DontRequireReceiver);
            }
            //结束引导
            EndTrain();
        }
        //如果是引导剩下的步骤
        else if (id >= 2 && id - 2 < TrainingTypeName.Length)
        {
            // Ids from 2 upward map onto TrainingTypeName by subtracting 2, e.g. id 5 loads
            // TrainingTypeName[3]; the range test above keeps this index in bounds.
            id -= 2;
            //创建TrainUI的根物体和脚本
            if (TrainRoot == null)
            {
                GameObject thisobj = Resources.Load(TrainUIRootPath + TrainRootName, typeof(GameObject)) as GameObject;
                if (thisobj != null)
                {
                    // The root is created once and reused by later guides until EndTrain destroys
                    // it; its UI camera becomes thiscamera, which TipBoxOnClick depends on.
                    TrainRoot = Instantiate(thisobj, new Vector3(100, -100, 0), Quaternion.identity) as GameObject;
                    lgTrainingUIRootCS = TrainRoot.GetComponent<lgTrainingUIRoot>();
                    thiscamera = lgTrainingUIRootCS.UICamera;
                }
                else
                {
                    EndTrain();
                }

            }

            //设置全屏大小的碰撞体状态
            if (lgTrainingUIRootCS != null)
            {
                // The full-screen box stays on while a guide runs; CB_EndTrain and EndNowTrain
                // switch it off.
                lgTrainingUIRootCS.SetFullScreenBoxActive(true);
            }

            //创建引导预设
            OneTrainMagPath = TrainUIRootPath + "Button/" + TrainingTypeName[id] + "/";
            GameObject TrainingObj = Resources.Load(OneTrainMagPath + TrainingTypeName[id], typeof(GameObject)) as GameObject;
            if (TrainingObj != null)
            {
                NowTrainingObj = Instantiate(TrainingObj) as GameObject;
                NowTrainRootCS = NowTrainingObj.GetComponent<TrainRoot>();
                if (NowTrainRootCS != null)
                {
                    // Hands this manager to the guide before IniTrain runs; tip prefabs read
                    // TipBoxPath and TipBoxTypeName through TrainRoot.MagMe.
                    NowTrainRootCS.MagMe = this;
                    NowTrainRootCS.IniTrain();
                }
                else
                {
                    EndTrain();
                }

            }
            else
            {
                EndTrain();
            }
        }
        else
        {
            //如果出现bug 引导编号超出了能用的范围  直接结束引导
            EndTrain();
        }
    }


    /// <summary>
    /// Camera of the training root, set when the root is created and cleared by EndTrain; tip box
    /// positions are converted to viewport coordinates through it.
    /// </summary>
    public Camera thiscamera;
    /// <summary>
    /// Fallback camera for casting a forwarded click when none of UIIndexPanelLogic's cameras is
    /// set.
    /// </summary>
    public Camera targetcamera;

    //battle结束返回时候调用
    public void CB_EndTrain()
    {
        // After a battle returns, goes back to checking pending ids and hides the full-screen box
        // without destroying anything.
        NowState = TrainingState_.State_Check;
        NowTipId = -1;

        if (lgTrainingUIRootCS != null)
        {
            lgTrainingUIRootCS.SetFullScreenBoxActive(false);
        }

    }

    /// <summary>
    ///  结束引导
    /// </summary>
    public void EndTrain()
    {
        // Full teardown: idle state, tip text unloaded, root destroyed, current guide told to
        // destroy itself and all references cleared. HasTipList is kept, so ContinueTrain or
        // IniTraining can pick it up again.
        UIStringMag.inst.UnloadTrainTip();
        NowState = TrainingState_.State_Null;
        NowTipId = -1;

        if (TrainRoot != null)
        {
            thiscamera = null;
            Object.Destroy(TrainRoot);
            TrainRoot = null;
        }
        if (NowTrainRootCS != null)
        {
            NowTrainRootCS.DestroySelf();
        }
        NowTrainingObj = null;
        NowTrainRootCS = null;
        lgTrainingUIRootCS = null;
    }

    /// <summary>
    /// 结束当前引导 保留根物体和相机 用于在不换场景的情况下变换不同的当前引导
    /// </summary>
    public void EndNowTrain()
    {
        // Destroys only the current guide; the root and thiscamera stay, so the next
        // StartTrainById does not reload the root. The idle state means nothing is checked until
        // ContinueTrain or CB_EndTrain.
        if (NowTrainRootCS != null)
        {
            NowTrainRootCS.DestroySelf();
        }
        NowTrainingObj = null;
        NowTrainRootCS = null;

        NowState = TrainingState_.State_Null;
        NowTipId = -1;


        if (lgTrainingUIRootCS != null)
        {
            lgTrainingUIRootCS.SetFullScreenBoxActive(false);
        }
    }

    /// <summary>
    ///继续引导 当引导完成时调用 用引导编号的不同来切换引导界面
    /// </summary>
    public void ContinueTrain()
    {
        // Resumes the per-frame check; the finished guide's id was already removed when it
        // started, except id 9.
        NowState = TrainingState_.State_Check;
    }

    //提示框被点击 向点击位置下的碰撞体发送点击
    public void TipBoxOnClick(Vector3 bosPos)
    {
        // The tip box's world position is turned into viewport coordinates through the training
        // camera, then cast as a ray from the front game camera: Camera_UI50 first, then
        // Camera_Notice, Camera_Summon, Camera_waimianuiSummon, else targetcamera.
        Vector3 TheCamPos = thiscamera.WorldToViewportPoint(bosPos);
        Camera usecam = targetcamera;
        if (null != UIIndexPanelLogic.Ins.Camera_UI50)
        {
            usecam = UIIndexPanelLogic.Ins.Camera_UI50;
        }
        else if (null != UIIndexPanelLogic.Ins.Camera_Notice)
        {
            usecam = UIIndexPanelLogic.Ins.Camera_Notice;
        }
        else if (null != UIIndexPanelLogic.Ins.Camera_Summon)
        {
            usecam = UIIndexPanelLogic.Ins.Camera_Summon;
        }
        else if (null != UIIndexPanelLogic.Ins.Camera_waimianuiSummon)
        {
            usecam = UIIndexPanelLogic.Ins.Camera_waimianuiSummon;
        }

        Ray ray = usecam.ViewportPointToRay(TheCamPos);
        RaycastHit hit;


        // Only the first collider hit gets OnClick, as if the player had tapped at the tip box
        // position.
        if (Physics.Raycast(ray, out hit))
        {
            //向碰撞体发送消息
            hit.transform.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            //打印打空了
            Debug.Log("I'm looking at nothing!");
        }
    }

    //检查能否引导
    void CheckCanTip()
    {
        // Examines only HasTipList[NowCheckTipId]; an index outside the list wraps to 0, so
        // repeated calls cycle round the list until an id passes. Example: [3,4,9] failing at
        // index 2 moves to 3, which next frame wraps back to 0.
        if (HasTipList.Count > 0)
        {
            if (NowCheckTipId < 0 || NowCheckTipId >= HasTipList.Count)
            {
                NowCheckTipId = 0;
            }

            // Id 9 is dropped without running once at least two non-null heroes in the combat list
            // have a real id other than the player's; the shortened list is saved and this frame's
            // check ends.
            if (HasTipList[NowCheckTipId] == 9)
            {
                int activeEvinsNum = 0;
                List<normalRoleBase> nowCom = lgHeroDefine.inst.GetHeroCombatList();
                for (int i = 0; i < nowCom.Count; i++)
                {
                    if (nowCom[i] != null)
                    {
                        if (nowCom[i].get_real_id() != dotaClient.Ins.theMe.get_real_id())
                        {
                            activeEvinsNum++;
                        }
                    }
                }
                if (activeEvinsNum >= 2)
                {
                    //剔除他
                    HasTipList.RemoveAt(NowCheckTipId);

                    //向发送给数据库  现在可以做的引导编号, 向服务器
                    SendServerHasTipThis();

                    return;
                }
            }
            // Id 10 is dropped once quality is above 1; CheckCanTipById only offers it at quality
            // 1.
            if (HasTipList[NowCheckTipId] == 10)
            {
                if (dotaClient.Ins.theMe.prop.quality > 1)
                {
                    //剔除他
                    HasTipList.RemoveAt(NowCheckTipId);

                    //向发送给数据库  现在可以做的引导编号, 向服务器
                    SendServerHasTipThis();

                    return;
                }
            }
            bool isCanTip = CheckCanTipById(HasTipList[NowCheckTipId]);

            if (isCanTip)
            {
                //赋值NowTipId
                NowTipId = HasTipList[NowCheckTipId];

                //转为引导状态
                NowState = TrainingState_.State_Tiping;
                // Every started id except 9 is removed and saved before the guide starts; id 9
                // stays pending and can start again until the hero check above drops it.
                if (NowTipId != 9)
                {
                    //剔除他
                    HasTipList.RemoveAt(NowCheckTipId);

                    //向发送给数据库  现在可以做的引导编号, 向服务器
                    SendServerHasTipThis();
                }
                //嵌套到引导List开始的地方
                StartTrainById(NowTipId);

            }
            else
            {
                // The failed id stays pending; the next frame tests the following entry.
                NowCheckTipId++;
            }
        }
        else
        {
            //已经没有引导项可以检查了  直接结束引导
            EndTrain();
        }
    }

    //检测全部引导是否满足条件
    public bool CheckHasCanTipAll()
    {
        // Uses CheckCanTip's rules over the whole list in one call, but ids 9 and 10 that would be
        // dropped are only skipped here. Starts the first passing id and returns true, or returns
        // false when none passes.
        bool ret = false;
        for (int i = 0; i < HasTipList.Count; i++)
        {
            if (HasTipList[i] == 9)
            {
                int activeEvinsNum = 0;
                List<normalRoleBase> nowCom = lgHeroDefine.inst.GetHeroCombatList();
                for (int ii = 0; ii < nowCom.Count; ii++)
                {
                    if (nowCom[ii] != null)
                    {
                        if (nowCom[ii].get_real_id() != dotaClient.Ins.theMe.get_real_id())
                        {
                            activeEvinsNum++;
                        }
                    }
                }
                if (activeEvinsNum >= 2)
                {
                    continue;
                }
            }
            if (HasTipList[i] == 10)
            {
                if (dotaClient.Ins.theMe.prop.quality > 1)
                {
                    continue;
                }
            }
            bool isCanTip = CheckCanTipById(HasTipList[i]);

            if (isCanTip)
            {
                //赋值NowTipId
                NowTipId = HasTipList[i];

                //转为引导状态
                NowState = TrainingState_.State_Tiping;
                if (NowTipId != 9)
                {
                    //剔除他
                    HasTipList.RemoveAt(i);

                    //向发送给数据库  现在可以做的引导编号, 向服务器
                    SendServerHasTipThis();
                }
                //嵌套到引导List开始的地方
                StartTrainById(NowTipId);
                ret = true;
                break;
            }
        }
        return ret;
    }

    //搜索现在可做的引导编号List  是否有你搜索的id
    private bool HasThisTipId(int tipId)
    {
        // True while the id is still pending, so !HasThisTipId(n) means guide n has already been
        // started or dropped.
        bool ret = false;
        for (int i = 0; i < HasTipList.Count; i++)
        {
            if (HasTipList[i] == tipId)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }

    //检查单个ID是否可以
    private bool CheckCanTipById(int tipId)
    {
        // Condition checks per id; id 7 may also remove itself from the list. Unknown ids return
        // false and so never start.
        bool isCanTip = false;
        switch (tipId)
        {
            case 0:
                isCanTip = true;
                break;
            case 1:
                isCanTip = true;
                break;
            case 2:
                if (dotaClient.Ins.theMe.lvl >= 1)
                {
                    if (UIIndexPanelLogic.Ins.CheckNowOpenFunIs(ButtonFuncList_.MainTeam))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 3:
                //你要是在新手关外就不让你触发提示了 会出问题的
                int NoewAreaId3 = mapLogic.Ins.curAreaID;
                int NoewLevelId3 = mapLogic.Ins.curNormalLevelID;
                // Progress test used by several ids: passes at the given level of the given area
                // or at any level of a later area. For id 3, area 1 level 0 fails, area 1 level 1
                // passes, area 2 level 0 passes.
                if (NoewAreaId3 > 1 || (NoewAreaId3 == 1 && NoewLevelId3 >= 1))
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 4:
                //你要是在新手关外就不让你触发提示了 会出问题的
                int NoewAreaId4 = mapLogic.Ins.curAreaID;
                int NoewLevelId4 = mapLogic.Ins.curNormalLevelID;
                if (NoewAreaId4 > 1 || (NoewAreaId4 == 1 && NoewLevelId4 >= 2))
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 5:
                //你要是在新手关外就不让你触发提示了 会出问题的
                int NoewAreaId5 = mapLogic.Ins.curAreaID;
                int NoewLevelId5 = mapLogic.Ins.curNormalLevelID;

                // Id 5 waits until id 4 is no longer pending and also needs at least one hero in
                // the combat list.
                if (!HasThisTipId(4))
                {
                    if (NoewAreaId5 > 1 || (NoewAreaId5 == 1 && NoewLevelId5 >= 2))
                    {
                        if (UIIndexPanelLogic.Ins.CheckNowOpenFunIs(ButtonFuncList_.MainTeam))
                        {
                            
                            List<normalRoleBase> nowCom = lgHeroDefine.inst.GetHeroCombatList();
                            //战斗阵型上有队员
                            if (nowCom.Count > 0)
                            {
                                isCanTip = true;
                            }
                        }
                    }
                }
                break;
            case 6:
                if (dotaClient.Ins.theMe.lvl >= 32)
                {
                    //检测当前开放功能    英雄
                    if (UIIndexPanelLogic.Ins.CheckNowOpenFunIs(ButtonFuncList_.MainTeam))
                    {
                        
                        Dictionary<int, heraldryBase> dic_heraldrys = godEquipSys.Ins.dic_heraldrys;
                        heraldryBase heraldryInfo = new heraldryBase();
                        // The out parameter replaces the object created above with the lookup
                        // result.
                        dic_heraldrys.TryGetValue(UIStringMag.inst.shenmingwenzhangID, out heraldryInfo);
                        List<godEquipBase> _list = itemPackMgr.Ins.getHeraldryListByID(heraldryInfo);
                        if (_list.Count >= 1)
                        {
                            isCanTip = true;
                        }
                    }
                }
                break;
            case 7:
                //你要是在新手关外就不让你触发提示了 会出问题的
                int NoewAreaId7 = mapLogic.Ins.curAreaID;
                int NoewLevelId7 = mapLogic.Ins.curNormalLevelID;
                if (NoewAreaId7 > 1 || (NoewAreaId7 == 1 && NoewLevelId7 >= 8))
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = false;
                        //检测好友是否到达
                        if (friendMgr.Ins.is_init)
                        {
                            supportSys.Ins.getFriendSupports();
                            if (supportSys.Ins.dic_supports.Count <= 0)
                            {
                                // With no friend supports, id 7 removes itself and saves the list
                                // so it is never offered; while friendMgr is not initialised it
                                // just returns false and is retried later.
                                HasTipList.Remove(tipId);
                                //向发送给数据库  现在可以做的引导编号, 向服务器
                                SendServerHasTipThis();
                                isCanTip = false;
                            }
                            else
                            {
                                isCanTip = true;
                            }
                        }
                    }
                }
                break;
            case 8:
                //你要是在新手关外就不让你触发提示了 会出问题的
                int NoewAreaId8 = mapLogic.Ins.curepicAreaID;
                int NoewLevelId8 = mapLogic.Ins.curepicLevelID;
                if (NoewAreaId8 > 1 || (NoewAreaId8 == 1 && NoewLevelId8 >= 1))
                {
                    if (IsDuNormalUi(true))// 在主控下面可以显示
                    {
                        //收服之符的战魂足够
                        if (itemPackMgr.Ins.get_soul_count_by_id_SB(UIStringMag.inst.shourenzhifuzhanhunID) >= 10)
                        {
                          
                            normalRoleBase _baby = babyPackMgr.Ins.get_baby_by_realid_SB(UIStringMag.inst.shourenzhifuID);
                            if (!_baby.is_call)
                            {
                                isCanTip = true;
                            }
                        }
                    }
                }
                break;
            case 9:
                // 小遗迹一阶
                if (dotaClient.Ins.theMe.lvl >= 8 && babyCallSys.Ins.excellentCalll.state == 0)
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 10:
                //神装引导，主角还是绿装。
                if (dotaClient.Ins.theMe.prop.quality == 1 && dotaClient.Ins.theMe.lvl >= 10)
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 11:
                // 升级品质引导
                if (dotaClient.Ins.theMe.prop.quality >= 2)
                {
                    if (UIIndexPanelLogic.Ins.CheckNowOpenFunIs(ButtonFuncList_.MainTeam))
                    {
                        if(dotaClient.Ins.theMe.lvl >= 20)
                        {
                            int NowHasCountBlue = itemPackMgr.Ins.get_res_count_by_id(UIStringMag.inst.baisujuanzhouID);
                            int NowHasCountGree = itemPackMgr.Ins.get_res_count_by_id(UIStringMag.inst.lvsejuanzhouID);

                            // Needs at least 3 of the baisujuanzhouID item and at least 1 of the
                            // lvsejuanzhouID item.
                            if (NowHasCountBlue >= 3 && NowHasCountGree >= 1)
                            {
                                isCanTip = true;
                            }
                        }
                    }
                }
                break;
            case 12:
                // 角斗场引导
                if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_jiaoduchang_lvl)
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 13:
                // 有异冲阵引导
                if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_zhanyi_lvl)
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 14:
                // 竞技场引导
                if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_jjc_lvl)
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 15:
                // 宠物阵引导
                if (dotaClient.Ins.theMe.lvl >= 18)
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            case 16:
                //你要是在新手关外就不让你触发提示了 会出问题的
                int NoewAreaId16 = mapLogic.Ins.curAreaID;
                int NoewLevelId16 = mapLogic.Ins.curNormalLevelID;
                // Id 16 waits for id 17 to be gone; both need area 2 level 10 or later, and 17
                // also needs star 1.
                if (!HasThisTipId(17))
                {
                    if (NoewAreaId16 > 2 || (NoewAreaId16 == 2 && NoewLevelId16 >= 10))
                    {
                        if (IsDuNormalUi(false))
                        {
                            isCanTip = true;
                        }
                    }
                }
                break;
            case 17:
                //你要是在新手关外就不让你触发提示了 会出问题的
                int NoewAreaId17 = mapLogic.Ins.curAreaID;
                int NoewLevelId17 = mapLogic.Ins.curNormalLevelID;
                if (NoewAreaId17 > 2 || (NoewAreaId17 == 2 && NoewLevelId17 >= 10))
                {
                    if (dotaClient.Ins.theMe.star == 1)
                    {
                        if (IsDuNormalUi(false))
                        {
                            isCanTip = true;
                        }
                    }
                }
                break;
            case 18:
                //你要是在新手关外就不让你触发提示了 会出问题的
                int NoewAreaId18 = mapLogic.Ins.curAreaID;
                int NoewLevelId18 = mapLogic.Ins.curNormalLevelID;

                // Id 18 waits for id 5 to be gone, then needs area 1 level 3 or later and star 1.
                if (!HasThisTipId(5))
                {
                    if (NoewAreaId18 > 1 || (NoewAreaId18 == 1 && NoewLevelId18 >= 3))
                    {
                        if (dotaClient.Ins.theMe.star == 1)
                        {
                            if (IsDuNormalUi(false))
                            {
                                isCanTip = true;
                            }
                        }
                    }
                }
                break;
            case 19:
                // 易战引导
                if (dotaClient.Ins.theMe.lvl >= gameEventMgr.Ins.open_Yz_lvl)
                {
                    if (IsDuNormalUi(false))
                    {
                        isCanTip = true;
                    }
                }
                break;
            default:
                isCanTip = false;
                break;
        }
        return isCanTip;
    }

    // 判断当前的界面状况
    public bool IsDuNormalUi(bool baokuojingying)
    {
        bool isCanTip = false;

        // Passes only with the dungeon function open, no harvest UI and no small dungeon info
        // panel, while the normal view is shown, or the elite view when the flag is true.
        if (UIIndexPanelLogic.Ins.CheckNowOpenFunIs(ButtonFuncList_.Dungeon) 
            && !UIDungeonMag.Ins.b_ShowHarvestUI 
            && UIDungeonMag.Ins.OpenSmallDuInfo == DungeonInfoType.DungeonNull)
        {
            //当前显示的是普通副本  或者包括精英副本时显示的是精英副本
            if (UIDungeonMag.Ins.GetNowShowType() == DungeonType.Normal)
            {
                isCanTip = true;
            }
            else if (baokuojingying && UIDungeonMag.Ins.GetNowShowType() == DungeonType.Execellent)
            {
                isCanTip = true;
            }
        }


        return isCanTip;
    }
}
