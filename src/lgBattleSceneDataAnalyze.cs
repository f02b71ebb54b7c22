/*
 * Turns one battle's JSON scene description into monster and tower spawn schedulers and drives
 * them through the shared lgTimerMag timer queue. GetSceneDataAndAnalyze parses the wave tables
 * and spawn points, then builds one scheduler per trigger event, numbering them from 1 and giving
 * each the same wave list; type 7 events instead pass wave-mix data to lgByUseBattleScene.
 * CreateBatchAll starts every scheduler once, and the id-based CreatOneBatchTimerEve lets a later
 * message advance one scheduler chosen by type and number. Each scheduler picks a random wave id,
 * finds its wave info, and queues a timed message carrying that info as JSON with its own number
 * in f_data. Exit empties all lists before the next battle.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class lgBattleSceneDataAnalyze : MonoBehaviour
{
    /// <summary>
    /// Holds the next number to hand out. It is reset to 1 per analysis and raised once per
    /// scheduler built, so numbers start at 1 and are unique across all six lists. Type 7 events
    /// take no number.
    /// </summary>
    public int CreaterId;  //实例化一场战斗后计数器记录当前第几个怪物生成方式

    /// <summary>
    /// Makes EveInfoList load only for the first type 7 event of each analysis. It is reset to
    /// false at the start of GetSceneDataAndAnalyze.
    /// </summary>
    private bool SetBSEveData = false;
    /// <summary>
    /// Becomes true when any type 7 event appears in the last analyzed scene.
    /// </summary>
    public bool UseEveMode = false;
    public List<CreateMonsterByTimeS> thisCreaterByTimeS = new List<CreateMonsterByTimeS>();
    public List<CreateMonsterBySameTime> thisCreaterBySameTime = new List<CreateMonsterBySameTime>();
    public List<CreateMonsterByLoopList> thisCreaterByLoopList = new List<CreateMonsterByLoopList>();
    public List<CreateMonsterByNoMonster> thisCreaterByNoMonster = new List<CreateMonsterByNoMonster>();
    public List<CreateMonsterByGailv> thisCreateByGailv = new List<CreateMonsterByGailv>();
    public List<CreateTaByTime> thisCreateTaByTime = new List<CreateTaByTime>();
    public List<int> jiesuanpici = new List<int>();  //这场战斗的结算波次点
    public List<string> CreatPosList = new List<string>();//怪物刷新点 
	
	private List<WaveMonsterInfo_> MonsterWaveInfoList_=new List<WaveMonsterInfo_>();//这场战斗所有怪物波次信息
    private List<WaveTaInfo_> WaveTaInfoList_ = new List<WaveTaInfo_>();//这场战斗所有召唤塔波次信息
    /// <summary>
    /// Cached component. Exit sets it to null, but the next inst read finds the same component
    /// again on MainGameLogic through GetComponent.
    /// </summary>
    private static lgBattleSceneDataAnalyze Inst = null;
    public static lgBattleSceneDataAnalyze inst
    {
        get
        {
            // The lookup needs a GameObject named "MainGameLogic"; without one, it is created.
            if (!Inst)
            {
                GameObject obj = GameObject.Find("MainGameLogic");
                if (!obj)
                {
                    obj = new GameObject("MainGameLogic");
                }
                if (obj)
                {
                    Inst = obj.GetComponent<lgBattleSceneDataAnalyze>();
                }
                if (!Inst)
                {
                    Inst = obj.gameObject.AddComponent<lgBattleSceneDataAnalyze>();
                }
            }
            return Inst;
        }
    }
    //-------------------------------------------
    //读取客户端SQLite里缓存的战场数据
    public void GetSceneDataAndAnalyze(string strData)
    {
        // An empty string or "0" means there is no scene data, and the lists keep whatever they
        // already hold.
        if (strData == string.Empty||strData=="0")
        {
            print("GetSceneDataAndAnalyze() strData =null ");
            return;
        }

        // The scheduler lists below are appended to here, not cleared; Exit is what empties them.
        SetBSEveData = false;
        UseEveMode = false;
        CreaterId = 1;

        //将扫描数据库得到的字符串添加到数据分析器里 ,将json格式数据反序列化为具体对象数据
        JsonData sceneInfo = LitJson.JsonMapper.ToObject(strData);
        //数据库数据成功读取和添加   
        //---------准备读取数据
        int t_DataNum_Begin = 0, t_DataNum_End = 0;
        //----------------------------------
        //----------------取出怪物刷新事件
        t_DataNum_Begin=0;
        t_DataNum_End=sceneInfo["TriggerEventList"].Count;

        JsonData sceneInfoi;
        JsonData createMonsterWaveInfoList_ = sceneInfo["MonsterWaveInfoList"];
        JsonData createWaveTaInfoList_ = sceneInfo["WaveTaInfoList"];
        // Each section is written back to JSON text and mapped again into a typed list, because
        // JsonMapper.ToObject<T> takes a string.
        MonsterWaveInfoList_ = LitJson.JsonMapper.ToObject<List<WaveMonsterInfo_>>(createMonsterWaveInfoList_.ToJson());
        WaveTaInfoList_ = LitJson.JsonMapper.ToObject<List<WaveTaInfo_>>(createWaveTaInfoList_.ToJson());

        JsonData createPos = sceneInfo["CreatePos"];
        CreatPosList = LitJson.JsonMapper.ToObject<List<string>>(createPos.ToJson()); ;  //将怪物刷新点的信息缓存到战场逻辑上去
        // This assigns the list object held by shilianSys.Ins, not a copy, so Exit's Clear on
        // jiesuanpici empties that same list.
        jiesuanpici=shilianSys.Ins.list_batch_award;

        for (int i = t_DataNum_Begin; i < t_DataNum_End; i++)
        {
            sceneInfoi = sceneInfo["TriggerEventList"][i];
            string strNew = sceneInfoi.ToJson();

            // TriggerEvent picks the scheduler: 1 CreateMonsterByTimeS, 2 CreateMonsterBySameTime,
            // 3 CreateMonsterByLoopList, 4 CreateMonsterByNoMonster, 5 CreateMonsterByGailv, 6
            // CreateTaByTime, and 7 wave-mix data. Any other value is ignored and takes no number.
            int eventtype = (int)sceneInfoi["TriggerEvent"];
            if (eventtype == 1)
            {
                CreateMonsterByTimeS thisOne = LitJson.JsonMapper.ToObject<CreateMonsterByTimeS>(strNew);
                thisOne.SetCreaterIdInThisBat(CreaterId);
                // All monster schedulers share the one MonsterWaveInfoList_ object, so clearing it
                // in Exit also empties their wave lookups.
                thisOne.SetMonsterWaveInfoList(MonsterWaveInfoList_);
                thisCreaterByTimeS.Add(thisOne);
                CreaterId++;
            }
            else if (eventtype == 2)
            {
                CreateMonsterBySameTime thisOne = LitJson.JsonMapper.ToObject<CreateMonsterBySameTime>(strNew);
                thisOne.SetCreaterIdInThisBat(CreaterId);
                thisOne.SetMonsterWaveInfoList(MonsterWaveInfoList_);
                thisCreaterBySameTime.Add(thisOne);
                CreaterId++;
            }
            else if (eventtype == 3)
            {
                CreateMonsterByLoopList thisOne =LitJson.JsonMapper.ToObject<CreateMonsterByLoopList>(strNew);
                thisOne.SetCreaterIdInThisBat(CreaterId);
                thisOne.SetMonsterWaveInfoList(MonsterWaveInfoList_);
				thisCreaterByLoopList.Add(thisOne);
                CreaterId++;
            }
            else if (eventtype ==4)
            {
                CreateMonsterByNoMonster thisOne =LitJson.JsonMapper.ToObject<CreateMonsterByNoMonster>(strNew);
                thisOne.SetCreaterIdInThisBat(CreaterId);
                thisOne.SetMonsterWaveInfoList(MonsterWaveInfoList_);
                thisCreaterByNoMonster.Add(thisOne);
                CreaterId++;
            }
            else if (eventtype == 5)
            {
                CreateMonsterByGailv thisOne = LitJson.JsonMapper.ToObject<CreateMonsterByGailv>(strNew);
                thisOne.SetCreaterIdInThisBat(CreaterId);
                thisOne.SetMonsterWaveInfoList(MonsterWaveInfoList_);
                thisCreateByGailv.Add(thisOne);
                CreaterId++;
            }
            else if (eventtype == 6)
            {
                CreateTaByTime thisOne = LitJson.JsonMapper.ToObject<CreateTaByTime>(strNew);
                thisOne.SetCreaterIdInThisBat(CreaterId);
                // Tower schedulers look up waves in WaveTaInfoList_ instead of the monster list.
                thisOne.SetWaveTaInfoList(WaveTaInfoList_);
                thisCreateTaByTime.Add(thisOne);
                CreaterId++;
            }
			else if (eventtype == 7)//大波里掺小波模式
            {
                UseEveMode = true;
                if (!SetBSEveData)
                {
                    SetBSEveData = true;
                    JsonData sceneInfoBSEve = sceneInfo["EveInfoList"];
                    List<BSEve_> t_thisBSEve= LitJson.JsonMapper.ToObject<List<BSEve_>>(sceneInfoBSEve.ToJson());
                    lgByUseBattleScene.inst.SetBSEveData(t_thisBSEve);
                }
                // Every type 7 event adds its own EveList, while EveInfoList comes from the scene
                // root and is sent only once.
                JsonData tEveList= sceneInfoi["EveList"];
                List<int> t_thisEveList = LitJson.JsonMapper.ToObject<List<int>>(tEveList.ToJson());
                lgByUseBattleScene.inst.AddBSEve(t_thisEveList);
            }
       }
    }
    //----------------------------------------
    //开始这场战斗
    public void CreateBatchAll()
    {
        // Calls each scheduler once, in type order. CreateMonsterByTimeS and CreateMonsterByGailv
        // queue all their entries in that one call, while the fixed-interval, looping and
        // next-wave types queue only one wave and rely on the id-based overload to advance.
        int i = 0;
        for (i = 0; i < thisCreaterByTimeS.Count; i++)
        {
            thisCreaterByTimeS[i].CreatOneBatchTimerEve();
        }
        for (i = 0; i < thisCreaterBySameTime.Count; i++)
        {
            thisCreaterBySameTime[i].CreatOneBatchTimerEve();
        }
		for (i = 0; i < thisCreaterByLoopList.Count; i++)
        {
            thisCreaterByLoopList[i].CreatOneBatchTimerEve();
        }

        for (i = 0; i < thisCreaterByNoMonster.Count; i++)
        {
            thisCreaterByNoMonster[i].CreatOneBatchTimerEve();
        }
        for (i = 0; i < thisCreateByGailv.Count; i++)
        {
            thisCreateByGailv[i].CreatOneBatchTimerEve();
        }
        for (i = 0; i < thisCreateTaByTime.Count; i++)
        {
            thisCreateTaByTime[i].CreatOneBatchTimerEve();
        }
    }
    //--------------------------
    //切换一波小怪,逻辑层里通过消息传过来,id是那个世界怪物生成方式的列表ID。
    public void CreatOneBatchTimerEve(CreateMonsterTriggerEvent_ thistype, int inListId)
    {
        // Numbers start at 1, so a zero or negative id returns at once. Only the first scheduler
        // with this id in the list for thistype is advanced; an id belonging to another type's
        // list is not found there, and nothing happens.
        if (inListId <= 0)
        {
            return;
        }
        int i = 0;
        if (thistype == CreateMonsterTriggerEvent_.eve_VariableTimeCreate)
        {
            for (i = 0; i < thisCreaterByTimeS.Count; i++)
            {
                if (thisCreaterByTimeS[i].GetCreaterIdInThisBat() == inListId)
                {
                    thisCreaterByTimeS[i].CreatOneBatchTimerEve();
                    break;
                }
            }
        }
        else if (thistype == CreateMonsterTriggerEvent_.eve_StationaryTimeCreate)
        {
            for (i = 0; i < thisCreaterBySameTime.Count; i++)
            {
                if (thisCreaterBySameTime[i].GetCreaterIdInThisBat() == inListId)
                {
                    thisCreaterBySameTime[i].CreatOneBatchTimerEve();
                    break;
                }
            }
        }
		else if (thistype == CreateMonsterTriggerEvent_.eve_LoopListCreate)
        {
            for (i = 0; i < thisCreaterByLoopList.Count; i++)
            {
                if (thisCreaterByLoopList[i].GetCreaterIdInThisBat() == inListId)
                {
                    thisCreaterByLoopList[i].CreatOneBatchTimerEve();
                    break;
                }
            }
        }
        else if (thistype == CreateMonsterTriggerEvent_.eve_NoMonsterNow)
        {
            for (i = 0; i < thisCreaterByNoMonster.Count; i++)
            {
                if (thisCreaterByNoMonster[i].GetCreaterIdInThisBat() == inListId)
                {
                    thisCreaterByNoMonster[i].CreatOneBatchTimerEve();
                    break;
                }
            }
        }
        else if (thistype == CreateMonsterTriggerEvent_.eve_GailvCreateEnemy)
        {
            for (i = 0; i < thisCreateByGailv.Count; i++)
            {
                if (thisCreateByGailv[i].GetCreaterIdInThisBat() == inListId)
                {
                    thisCreateByGailv[i].CreatOneBatchTimerEve();
                    break;
                }
            }
        }
        else if (thistype == CreateMonsterTriggerEvent_.eve_CreateTaByTime)
        {
            for (i = 0; i < thisCreateTaByTime.Count; i++)
            {
                if (thisCreateTaByTime[i].GetCreaterIdInThisBat() == inListId)
                {
                    thisCreateTaByTime[i].CreatOneBatchTimerEve();
                    break;
                }
            }
        }
    }

    //-------------------------------------
    //逻辑层里通过消息传过来，判定一波小怪要不要切换
    public bool HasBatch()
    {
        // Returns true if any timed, fixed-interval, looping or next-wave scheduler still has
        // work; CreateMonsterByGailv and tower schedulers are not asked. Because
        // CreateMonsterByLoopList.HasBatch always returns true, a single looping scheduler keeps
        // this true.
        int i = 0;
        for (i = 0; i < thisCreaterByTimeS.Count; i++)
        {
            if (thisCreaterByTimeS[i].HasBatch())
            {
                return true;
            }
        }
        for (i = 0; i < thisCreaterBySameTime.Count; i++)
        {
            if (thisCreaterBySameTime[i].HasBatch())
            {
                return true;
            }
        }
        for (i = 0; i < thisCreaterByLoopList.Count; i++)
        {
            if (thisCreaterByLoopList[i].HasBatch())
            {
                return true;
            }
        }
        for (i = 0; i < thisCreaterByNoMonster.Count; i++)
        {
            if (thisCreaterByNoMonster[i].HasBatch())
            {
                return true;
            }
        }
        return false;
    }
    public void Exit()
    {
        thisCreaterByTimeS.Clear();
        thisCreaterBySameTime.Clear();
        thisCreaterByLoopList.Clear();
        thisCreaterByNoMonster.Clear();
        thisCreateByGailv.Clear();
        thisCreateTaByTime.Clear();
        jiesuanpici.Clear();
        CreatPosList.Clear();
        MonsterWaveInfoList_.Clear();
        WaveTaInfoList_.Clear();
        // This only drops the cached reference. The component itself stays on MainGameLogic and is
        // found again by the next inst read.
        Inst = null;
    }
    //----------------------------------
    public void ClearWall(CreateMonsterTriggerEvent_ thistype, int inListId)
    {
        // Only next-wave schedulers have walls, so other types are ignored.
        if (thistype == CreateMonsterTriggerEvent_.eve_NoMonsterNow)
        {
            for (int i = 0; i < thisCreaterByNoMonster.Count; i++)
            {
                if (thisCreaterByNoMonster[i].GetCreaterIdInThisBat() == inListId)
                {
                    thisCreaterByNoMonster[i].ClearWall();
                    break;
                }
            }
        }
    }
    public int AddCreatNum(int inListId,int addNum)
    {
        // Stays -1 when no next-wave scheduler has this id.
        int curnum=-1;
        for (int i = 0; i < thisCreaterByNoMonster.Count; i++)
        {
            if (thisCreaterByNoMonster[i].GetCreaterIdInThisBat() == inListId)
            {
                curnum=thisCreaterByNoMonster[i].AddCreatNum(addNum);
                break;
            }
        }
        return curnum;
    }
    public int GetWaveNum(CreateMonsterTriggerEvent_ thistype, int inListId)
    {
        int ret=0,i;
        // An id of -1 sums the wave counts of every next-wave scheduler, and any other id returns
        // that one scheduler's count, or 0 when none matches. Types other than eve_NoMonsterNow
        // give 0.
        if (inListId != -1)
        {
            if (thistype == CreateMonsterTriggerEvent_.eve_NoMonsterNow)
            {
                for (i = 0; i < thisCreaterByNoMonster.Count; i++)
                {
                    if (thisCreaterByNoMonster[i].GetCreaterIdInThisBat() == inListId)
                    {
                        ret = thisCreaterByNoMonster[i].GetWaveNum();
                        break;
                    }
                }
            }
        }
        else if (thistype == CreateMonsterTriggerEvent_.eve_NoMonsterNow)
        {
			for(i = 0; i < thisCreaterByNoMonster.Count; i++)
            {
				ret+=thisCreaterByNoMonster[i].GetWaveNum();
			}
		}
        return ret;
    }
    public string GetWaveInfo(int waveid,int isTa)
    {
        string ret=string.Empty;
        // An isTa of 0 searches monster waves and 1 searches tower waves; the first WaveId match
        // is serialized back to JSON. Any other isTa, or no match, returns an empty string.
        if (isTa == 0)
        {
            if (MonsterWaveInfoList_ != null)
            {
                for (int i = 0; i < MonsterWaveInfoList_.Count; i++)
                {
                    if (MonsterWaveInfoList_[i].WaveId == waveid)
                    {
                        ret = LitJson.JsonMapper.ToJson(MonsterWaveInfoList_[i]);
                        break;
                    }
                }

            }
        }
        else if(isTa==1)
        {
            if (WaveTaInfoList_ != null)
            {
                for (int i = 0; i < WaveTaInfoList_.Count; i++)
                {
                    if (WaveTaInfoList_[i].WaveId == waveid)
                    {
                        ret = LitJson.JsonMapper.ToJson(WaveTaInfoList_[i]);
                        break;
                    }
                }

            }
        }
        return ret;
    }
}

/**************************************************/
public class CreateMonsterByTimeS
{
    public CreateMonsterTriggerEvent_ TriggerEvent;
    /// <summary>
    /// Each entry carries a comma-separated list of candidate wave ids and its own CreateTime
    /// offset.
    /// </summary>
    public List<CreateTimeAddWave_> TimeAddWaveList;
    public int StartTime;
    //--------------------
    private List<WaveMonsterInfo_> MonsterWaveInfoList;
    private int CreaterIdInThisBat;  //这个是小怪波出现在这个刷怪列表的位置，这个是客户端根据情况赋值的，不是json的完整数据。当是某一类刷新时间事件发生时，会发出一个消息，通知产生小怪的那个刷怪事件列表更新。
    private int batchId;
    private float LastBatchTime;  //这一批刷新完的时间，等于最大刷新时间
    public CreateMonsterByTimeS()
    {
        TriggerEvent = CreateMonsterTriggerEvent_.eve_VariableTimeCreate;
        TimeAddWaveList = new List<CreateTimeAddWave_>();
        MonsterWaveInfoList = new List<WaveMonsterInfo_>();
        batchId = 0;
        LastBatchTime = 0;
        CreaterIdInThisBat = 0;
    }
    public void SetMonsterWaveInfoList(List<WaveMonsterInfo_> thisList)
    {
        MonsterWaveInfoList = thisList;
    }
    public void SetCreaterIdInThisBat(int id)
    {
        CreaterIdInThisBat = id;
    }
    public int GetCreaterIdInThisBat()
    {
        return CreaterIdInThisBat;  
    }
    //-------------------------------------------------
    //一批刷新消息
    public void CreatOneBatchTimerEve()
    {
        // Every entry is queued in this one call, each at its own offset from the current timer
        // base.
        for (int i = 0; i < TimeAddWaveList.Count; i++)
        {
            float t_thisTime = lgTimerMag.inst.GetTimerBaseTime();
            int tthisWaveId = 0;
            float t_thisNeedtime = 0;

            string sTimeAddWaveList = TimeAddWaveList[i].WaveId;
            string[] arr = sTimeAddWaveList.Split(',');
            // Random.Range with int arguments excludes the upper bound, so every listed id can be
            // picked; for "3,7" the index is 0 or 1. Each id must parse as an int, or int.Parse
            // throws.
            int indexRanD = Random.Range(0, arr.Length);
            string sWave = arr[indexRanD];
            tthisWaveId = int.Parse(sWave);

            // For example, base time 10, CreateTime 5 and StartTime 3 give 18. LastBatchTime keeps
            // the largest such time for HasBatch.
            t_thisNeedtime = t_thisTime + (float)TimeAddWaveList[i].CreateTime + StartTime;
            if (t_thisNeedtime > LastBatchTime)
            {
                LastBatchTime = t_thisNeedtime;
            }
            TimerData_ tcreat = new TimerData_();
            tcreat.GoToThisTime = t_thisNeedtime;
            tcreat.ToTimeSendThisMsg = BattleLogicMessage.msg_CreateEnemyVariableTime;
            tcreat.f_data = CreaterIdInThisBat;

            // A timer is queued for each wave info whose WaveId equals the pick. With no match,
            // nothing is queued for this entry; with duplicate ids, the same TimerData_ object is
            // added more than once.
            for (int j = 0; j < MonsterWaveInfoList.Count; j++)
            {
                if (tthisWaveId == MonsterWaveInfoList[j].WaveId)
                {
                    tcreat.MsgData = LitJson.JsonMapper.ToJson(MonsterWaveInfoList[j]);
                    lgTimerMag.inst.AddOneTimer(tcreat);
                    lgTimerMag.inst.BatchInTimer++;  //总的一批量刷新消息数字
                }
            }
            
            batchId++;
        }
    }
    public bool HasBatch()
    {
        float t_thisTime = lgTimerMag.inst.GetTimerBaseTime();
        // Stays true until the timer base time reaches the latest queued time. Before the first
        // CreatOneBatchTimerEve, LastBatchTime is 0, so this returns false.
        if (t_thisTime < LastBatchTime)
        {
            return true;
        }
        return false;
    }
}
//-----------------------------------------------------
//每次下一个消息，不过时间不变
public class CreateMonsterBySameTime
{
    public CreateMonsterTriggerEvent_ TriggerEvent;
    public double StationaryTime;
    public List<string> WaveList;
    public int StartTime;
    //--------------------
    private List<WaveMonsterInfo_> MonsterWaveInfoList;
    private int batchId;
    private int CreaterIdInThisBat;
    public CreateMonsterBySameTime()
    {
        TriggerEvent = CreateMonsterTriggerEvent_.eve_StationaryTimeCreate;
        StationaryTime = 1;
        WaveList = new List<string>();
        MonsterWaveInfoList = new List<WaveMonsterInfo_>();
        batchId = 0;
    }
    public void SetMonsterWaveInfoList(List<WaveMonsterInfo_> thisList)
    {
        MonsterWaveInfoList = thisList;
    }
    public void SetCreaterIdInThisBat(int id)
    {
        CreaterIdInThisBat = id;
    }
    public int GetCreaterIdInThisBat()
    {
        return CreaterIdInThisBat;
    }
    public void CreatOneBatchTimerEve()
    {
        // Queues only the wave at batchId and then moves batchId on. Once every WaveList entry has
        // been used, further calls do nothing.
        if (batchId < WaveList.Count)
        {
            float thisTime = lgTimerMag.inst.GetTimerBaseTime();
            int tthisWaveId = 0;

            float t_thisNeedtime = 0;

            string strAdddWaveList = WaveList[batchId];
            string[] arr = strAdddWaveList.Split(',');
            int indexRanD = Random.Range(0, arr.Length);
            string sWave = arr[indexRanD];
            tthisWaveId = int.Parse(sWave);

            // StartTime is added only to the first queued wave and is then zeroed. For example,
            // StationaryTime 2, StartTime 5 and base 0 give 7; a next call at base 7 gives 9.
            t_thisNeedtime =  thisTime+(float)StationaryTime+StartTime;
            if (StartTime > 0)
            {
                StartTime = 0;
            }
            TimerData_ tcreat = new TimerData_();
            tcreat.GoToThisTime = t_thisNeedtime;
            tcreat.ToTimeSendThisMsg = BattleLogicMessage.msg_CreateEnemySameTime;
            tcreat.f_data = CreaterIdInThisBat;
            for (int j = 0; j < MonsterWaveInfoList.Count; j++)
            {
                if (tthisWaveId == MonsterWaveInfoList[j].WaveId)
                {
                    tcreat.MsgData = LitJson.JsonMapper.ToJson(MonsterWaveInfoList[j]);
                    lgTimerMag.inst.AddOneTimer(tcreat);
                    lgTimerMag.inst.BatchInTimer++;  //总的一批量刷新消息数字
                }
            }
            batchId++;
        }
    }
    public bool HasBatch()
    {
        if (batchId < WaveList.Count)
        {
            return true;
        }
        return false;
    }
}
public class CreateMonsterByLoopList
{
    public CreateMonsterTriggerEvent_ TriggerEvent;
    public double StationaryTime;
    public List<string> WaveList;
    public int StartTime;
    //--------------------
    private List<WaveMonsterInfo_> MonsterWaveInfoList;
    private int batchId;
    private int CreaterIdInThisBat;
    public CreateMonsterByLoopList()
    {
        TriggerEvent = CreateMonsterTriggerEvent_.eve_LoopListCreate;
        StationaryTime = 1;
        WaveList = new List<string>();
        MonsterWaveInfoList = new List<WaveMonsterInfo_>();
		batchId = 0;
    }
    public void SetMonsterWaveInfoList(List<WaveMonsterInfo_> thisList)
    {
        MonsterWaveInfoList = thisList;
    }
    public void SetCreaterIdInThisBat(int id)
    {
        CreaterIdInThisBat = id;
    }
    public int GetCreaterIdInThisBat()
    {
        return CreaterIdInThisBat;
    }
    public void CreatOneBatchTimerEve()
    {
		// Wraps batchId back into range, so with 3 entries batchId 3 becomes 0. The if below
		// therefore always holds, and the list repeats without end. An empty WaveList makes the
		// modulo throw DivideByZeroException.
		batchId= batchId % WaveList.Count;
        if (batchId < WaveList.Count)
        {
            float thisTime = lgTimerMag.inst.GetTimerBaseTime();
            int tthisWaveId = 0;

            float t_thisNeedtime = 0;

            string strAdddWaveList = WaveList[batchId];
            string[] arr = strAdddWaveList.Split(',');
            int indexRanD = Random.Range(0, arr.Length);
            string sWave = arr[indexRanD];
            tthisWaveId = int.Parse(sWave);

            t_thisNeedtime = thisTime + (float)StationaryTime + StartTime;
            if (StartTime > 0)
            {
                StartTime = 0;
            }
            TimerData_ tcreat = new TimerData_();
            tcreat.GoToThisTime = t_thisNeedtime;
            tcreat.ToTimeSendThisMsg = BattleLogicMessage.msg_CreateEnemyLoopList;
            tcreat.f_data = CreaterIdInThisBat;
            for (int j = 0; j < MonsterWaveInfoList.Count; j++)
            {
                if (tthisWaveId == MonsterWaveInfoList[j].WaveId)
                {
                    tcreat.MsgData = LitJson.JsonMapper.ToJson(MonsterWaveInfoList[j]);
                    lgTimerMag.inst.AddOneTimer(tcreat);
                    lgTimerMag.inst.BatchInTimer++;  //总的一批量刷新消息数字
                }
            }
            batchId++;
        }
    }
    public bool HasBatch()
    {
       
            // Always true, so a looping scheduler is never reported as finished.
            return true;
    }
}
//----------------------------------------------------
//直到没有怪了发下一批怪
public class CreateMonsterByNoMonster
{
    public CreateMonsterTriggerEvent_ TriggerEvent;
    public double StationaryTime;
    public List<string> WaveList;
    public List<int> WallList;
    public int StartTime;

    //--------------------
    private List<WaveMonsterInfo_> MonsterWaveInfoList;
    private int batchId;
    private int CreaterIdInThisBat;
    /// <summary>
    /// A running total changed only by AddCreatNum and read back through AddCreatNum and
    /// GetCreatNum.
    /// </summary>
    private int MeCreateNum=0;
    public List<double> CreateTime;  //刷怪计时器，与每波怪之间的计时器不冲突，可以有多个，多级计时器，检查几个刷怪点的计时器，唯一约束是怪物计时器必须过去，怪物才会生成。从上到下每个步骤都是for循环计时器，不是if计时器
    public CreateMonsterByNoMonster()
    {
        TriggerEvent = CreateMonsterTriggerEvent_.eve_NoMonsterNow;
        WaveList = new List<string>();
        WallList = new List<int>();
        CreateTime = new List<double>();
        MonsterWaveInfoList = new List<WaveMonsterInfo_>();
        batchId = 0;
    }
    public void SetMonsterWaveInfoList(List<WaveMonsterInfo_> thisList)
    {
        MonsterWaveInfoList = thisList;
    }
    public void SetCreaterIdInThisBat(int id)
    {
        CreaterIdInThisBat = id;
    }
    public int GetCreaterIdInThisBat()
    {
        return CreaterIdInThisBat;
    }
    public void CreatOneBatchTimerEve()
    {
        if (batchId < WaveList.Count)
        {
            float thisTime = lgTimerMag.inst.GetTimerBaseTime();
            int tthisWaveId = 0;

            float t_thisNeedtime = 0;

            string strAdddWaveList = WaveList[batchId];
            string[] arr = strAdddWaveList.Split(',');
            int indexRanD = Random.Range(0, arr.Length);
            string sWave = arr[indexRanD];
            tthisWaveId = int.Parse(sWave);

            if (batchId == 0)//第一波按开始时间生成，同时启动各个刷怪计时器
            {
                t_thisNeedtime = thisTime + StartTime;

                for(int j=0;j<CreateTime.Count;j++)
                {
                           
				    // Only positive entries start a timer. Each carries its index j as MsgData, so
				    // it can later be matched by index.
				    if(CreateTime[j]>0)
				     {
					      TimerData_ tcreat = new TimerData_();
					      tcreat.GoToThisTime = thisTime + (float)CreateTime[j];
					      tcreat.ToTimeSendThisMsg =BattleLogicMessage.msg_CreateEnemyNoMonsterNowLimitTime;
					      tcreat.f_data = CreaterIdInThisBat;
					      tcreat.MsgData =j.ToString();
					      lgTimerMag.inst.AddOneTimer(tcreat);
					 }
				}
            }
            else
            {
                // Later waves wait StationaryTime from the moment this call runs, so the gap is
                // measured from the call, not from the previous wave's time.
                t_thisNeedtime = thisTime + (float)StationaryTime;
            }

            TimerData_ tcreat1 = new TimerData_();
            tcreat1.GoToThisTime = t_thisNeedtime;
            tcreat1.ToTimeSendThisMsg = BattleLogicMessage.msg_CreateEnemyNoMonsterNow;
            tcreat1.f_data = CreaterIdInThisBat;
            for (int j = 0; j < MonsterWaveInfoList.Count; j++)
            {
                if (tthisWaveId == MonsterWaveInfoList[j].WaveId)
                {
                    tcreat1.MsgData = LitJson.JsonMapper.ToJson(MonsterWaveInfoList[j]);
                    lgTimerMag.inst.AddOneTimer(tcreat1);
                    lgTimerMag.inst.BatchInTimer++;  //总的一批量刷新消息数字
                }
            }
            // Asks the timer manager to drop this scheduler's limit timer whose data is the
            // current batch index, the same index string used as MsgData when those timers were
            // added.
            lgTimerMag.inst.DelOneTimer(BattleLogicMessage.msg_CreateEnemyNoMonsterNowLimitTime, CreaterIdInThisBat, batchId.ToString());

            batchId++;
        }
    }
    //---------------------
    public void ClearWall()
    {
		// This hides the wall of the wave just sent (batchId - 1). The bound check keeps batchId - 1
		// inside WallList.
		if(batchId>0 && batchId<=WallList.Count)
		{	
             int wallid = WallList[batchId - 1];
             // Only positive ids are treated as walls; 0 or less leaves nothing to hide.
             if (wallid > 0)
             {
                 xdObstructionMgr.inst.setObstructionHidden(wallid);
                 //清除该边框
             }
        }
    }

    //-------------------------------
    public bool HasBatch()
    {
        if (batchId < WaveList.Count)
        {
            return true;
        }
        return false;
    }



	
    /// <summary>
    /// Adds addNum to the running total and returns the new total; a negative addNum lowers it.
    /// </summary>
    public int AddCreatNum(int addNum)
    {
        MeCreateNum += addNum;
        return MeCreateNum;
    }
    public int GetCreatNum()
    {
        return MeCreateNum;
    }
	/// <summary>
	/// Returns the number of waves configured, not how many have been sent.
	/// </summary>
	public int GetWaveNum()
	{
		return WaveList.Count;
	}
}
//--------------------------------
//随机生成怪
public class CreateMonsterByGailv
{
    public CreateMonsterTriggerEvent_ TriggerEvent;
    public List<CreateTimeAddWave_> TimeAddWaveList;  //每个列表产生的各个波，用","分隔
    /// <summary>
    /// Read in step with TimeAddWaveList, so it needs at least as many entries, or Gailv[i] throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public List<int> Gailv;
    public double StationaryTime;
    public int StartTime;
    //--------------------
    private List<WaveMonsterInfo_> MonsterWaveInfoList;
    private int batchId;
    private int CreaterIdInThisBat;
    public CreateMonsterByGailv()
    {
        TriggerEvent = CreateMonsterTriggerEvent_.eve_GailvCreateEnemy;
        StationaryTime = 1;
        TimeAddWaveList = new List<CreateTimeAddWave_>();
        Gailv = new List<int>();
        MonsterWaveInfoList = new List<WaveMonsterInfo_>();
        batchId = 0;
    }
    public void SetMonsterWaveInfoList(List<WaveMonsterInfo_> thisList)
    {
        MonsterWaveInfoList = thisList;
    }
    public void SetCreaterIdInThisBat(int id)
    {
        CreaterIdInThisBat = id;
    }
    public int GetCreaterIdInThisBat()
    {
        return CreaterIdInThisBat;
    }
    public void CreatOneBatchTimerEve()
    {
        for (int i = 0; i < TimeAddWaveList.Count; i++)
        {
            float t_thisTime = lgTimerMag.inst.GetTimerBaseTime();
            int tthisWaveId = 0;
            float t_thisNeedtime = 0;

            string sTimeAddWaveList = TimeAddWaveList[i].WaveId;
            string[] arr = sTimeAddWaveList.Split(',');
            int indexRanD = Random.Range(0, arr.Length);
            string sWave = arr[indexRanD];
            tthisWaveId = int.Parse(sWave);

            // Uses the same time formula as CreateMonsterByTimeS, but no latest time is tracked
            // here.
            t_thisNeedtime = t_thisTime + (float)TimeAddWaveList[i].CreateTime + StartTime;
            TimerData_ tcreat = new TimerData_();
            tcreat.GoToThisTime = t_thisNeedtime;
            tcreat.ToTimeSendThisMsg = BattleLogicMessage.msg_GailvCreateEnemy;
            tcreat.f_data = CreaterIdInThisBat;
            for (int j = 0; j < MonsterWaveInfoList.Count; j++)
            {
                if (tthisWaveId == MonsterWaveInfoList[j].WaveId)
                {
                    // The chance is read from Gailv at the index of this TimeAddWaveList entry.
                    tcreat.f_data2 = Gailv[i];
                    tcreat.MsgData = LitJson.JsonMapper.ToJson(MonsterWaveInfoList[j]);
                    // Unlike the other monster schedulers, this one does not raise
                    // lgTimerMag.inst.BatchInTimer.
                    lgTimerMag.inst.AddOneTimer(tcreat);
                }
            }
            batchId++;
        }
    }
    public bool HasBatch()
    {
        // Always false, and the analyzer's HasBatch does not call it.
        return false;
    }
}
