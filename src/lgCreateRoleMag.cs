/*
 * Spawns waves of monsters and towers described by JSON strings, running each wave as a coroutine
 * that yields after every unit so creation is spread over frames. For each wave it first sets up a
 * camp, either reusing the defender camp or registering a new one with mutual relations. Then, for
 * each entry, it picks a spawn position, parses skills, creates the role and attaches a
 * lgRoleAIMag component. The unit is either put on the map at once or queued, with a delay built
 * up from the entries' intervals. Monster waves finish by linking every created AI to the wave's
 * captain.
 */
using UnityEngine;
using System.Collections;
/// <summary>
///创建角色管理器
/// </summary>
public class lgCreateRoleMag : MonoBehaviour {
		//静态引用
		static lgCreateRoleMag Inst = null;
		/// <summary>
		/// Lazily resolves the component on the "MainGameLogic" object, adding one if it is absent;
		/// if that object cannot be found, one is created.
		/// </summary>
		public static lgCreateRoleMag inst {
				get {
						if (!Inst) {
								GameObject thisObj = GameObject.Find("MainGameLogic");
								if (!thisObj) {
										thisObj = new GameObject("MainGameLogic");
								}
								
								if (thisObj) {
										Inst = thisObj.GetComponent<lgCreateRoleMag>();
								}
								if (!Inst) {
										Inst = thisObj.gameObject.AddComponent<lgCreateRoleMag>();
								}
						}
						return Inst;
				}
		}
		#region 生命周期函数
		void Update() {
			
	
		}	
		/// <summary>
		/// Both public overloads only start the coroutine; the int form of the trigger type is what
		/// the coroutine compares against 怪隔怪 to decide whether to report spawn counts.
		/// </summary>
		public void CreateNewWaveMonster(string waveInfo, int inListId, CreateMonsterTriggerEvent_ thistype)
		{
				StartCoroutine(CreateNewWaveMonster(waveInfo, inListId, (int)thistype));
		}
		
		public void CreateNewWaveMonster(string waveInfo, int inListId)
		{
				StartCoroutine(CreateNewWaveMonster(waveInfo, inListId, -1));
		}
		/// <summary>
		/// Shared by every running wave; each wave resets it when it starts, and it limits the
		/// minimap warning to one unit.
		/// </summary>
		bool tipcreate=false;
		IEnumerator CreateNewWaveMonster (string waveInfo, int inListId, int thistype)
		{
				tipcreate=false;
				WaveMonsterInfo_ thisWaveMonsterInfo = LitJson.JsonMapper.ToObject<WaveMonsterInfo_>(waveInfo);
				System.Collections.Generic.List<lgRoleAIMag> tempLiveRoleLogicList = new System.Collections.Generic.List<lgRoleAIMag>(0);
				lgRoleAIMag CaptainAi = null;
				bool hasCaptain = false;
				// A non-positive map intensity is treated as 1. For example, an entry Intensity of
				// 2 on a map with 0 gives 2 × 1 = 2.
				float MapIntensity = lgByUseBattleScene.inst.thisMapInfo.MapIntensity;
				if (MapIntensity <= 0) {
						MapIntensity = 1.0f;
				}
				//设置配置军团id
				xdRolePropSpc.xdCampCls roleCamp = new xdRolePropSpc.xdCampCls();
		
				// Camp 0 in state 1 is the defending side and reuses the first camp entry.
				// Otherwise a new camp is registered with a relation to camp 0, and camp 0 gets
				// the mirror relation to the new camp, both with the configured state.
				if (thisWaveMonsterInfo.CampId == 0 && thisWaveMonsterInfo.CampState == 1) {
						//如果是防守方，不创建新的
						roleCamp = BattleSceneNpcMag.inst.xdCampList [0];
				} else {
						roleCamp.campId = thisWaveMonsterInfo.CampId;
						xdRolePropSpc.xdRoleCampTyp thisRoleCampTyp = new xdRolePropSpc.xdRoleCampTyp(0, (xdRolePropSpc.enuXdCampState)thisWaveMonsterInfo.CampState);
						roleCamp.relativeList.Add(thisRoleCampTyp);
						BattleSceneNpcMag.inst.xdCampList.Add(roleCamp);
						
						thisRoleCampTyp = new xdRolePropSpc.xdRoleCampTyp(roleCamp.campId, (xdRolePropSpc.enuXdCampState)thisWaveMonsterInfo.CampState);
						BattleSceneNpcMag.inst.xdCampList [0].relativeList.Add(thisRoleCampTyp);
				}
		
				// Running total of intervals; each queued unit's wait is the sum of the intervals
				// of the units created before it. Example: two entries of 2 units with intervals 1
				// and 3 give waits 0, 1, 2 and 5.
				float CreateNumTime = 0.0f;
				
				int inbsid = thisWaveMonsterInfo.InBSId;
				for (int i = 0; i < thisWaveMonsterInfo.MonsterList.Count; i++) {
						MonsterInfo_ thisMonsterInfo = thisWaveMonsterInfo.MonsterList [i];
						float intervalTime = (float)thisMonsterInfo.Interval;
						// CreatePos has the form positions[:facingId]. The part after the colon is
						// a position config id whose point the units are turned to face.
						string[] posAndfangxiang = thisMonsterInfo.CreatePos.Split(':');
						bool setfangxiang = false;
						Vector3 thisfangxiangPos = Vector3.zero;
						if (posAndfangxiang.Length == 2) {
								setfangxiang = true;
								Vector4 fangxiangPos = mapStartPosCfg.Ins.get_pos_cfg(int.Parse(posAndfangxiang [1]));
								thisfangxiangPos = new Vector3(fangxiangPos.x, fangxiangPos.y, fangxiangPos.z);
						}
						// A single "-1" picks a random configured position key, and a single id is
						// used as is. Several comma-separated ids pick one of them at random.
						string[] posstr = posAndfangxiang [0].Split(',');
						int choosecreateposid = -1;
						if (posstr.Length == 1) {
								if (posstr [0] == "-1") {
										System.Collections.Generic.List<int> haskeys = new System.Collections.Generic.List<int>((mapStartPosCfg.Ins.dic_pos.Keys));
										int id = Random.Range(0, haskeys.Count);
										choosecreateposid = haskeys [id];
								} else {
										choosecreateposid = int.Parse(posstr [0]);
								}
						} else if (posstr.Length >= 1) {
								// Integer Random.Range excludes its upper bound, so for "3,7,9"
								// randid is 0, 1 or 2.
								int randid = Random.Range(0, posstr.Length);
								choosecreateposid = int.Parse(posstr [randid]);
						} else {
								System.Collections.Generic.List<int> haskeys = new System.Collections.Generic.List<int>((mapStartPosCfg.Ins.dic_pos.Keys));
								int id = Random.Range(0, haskeys.Count);
								choosecreateposid = haskeys [id];
						}
				
				
						Vector4 getPos = mapStartPosCfg.Ins.get_pos_cfg(choosecreateposid);
						float posx = getPos.x;
						float posy = getPos.y;
						float posz = getPos.z;
				
				
						Vector3 thisIniPos = new Vector3(posx, posy, posz);
						// The w component of the position config is read as a flag; a value of 1
						// sets b_PutInBattleScene on each unit.
						int botexiao = (int)getPos.w;
						//记录创建的总数量
						BattleSceneNpcMag.inst.i_MonsterNum += thisMonsterInfo.Amount;
						// Only waves triggered by 怪隔怪 report their count to the data analyzer,
						// under the creator's list id.
						if (thistype == (int)CreateMonsterTriggerEvent_.怪隔怪) {
								lgBattleSceneDataAnalyze.inst.AddCreatNum(inListId,thisMonsterInfo.Amount);
						}
						int MonsterType = thisMonsterInfo.MonsterType;
						//创建怪物的数量
						System.Collections.Generic.List<xdGrid> ListPos = new System.Collections.Generic.List<xdGrid>();
						System.Collections.Generic.List<int> intskills = new System.Collections.Generic.List<int>();
						bool useskillAI = true;
						// SkillId is a comma list whose first value is a flag and whose other
						// values are skill ids. For example, "-2,101,102" turns skill AI off and
						// passes skills [101, 102]. An empty string passes null instead of a list,
						// and a non-numeric value makes int.Parse throw.
						if (thisMonsterInfo.SkillId != string.Empty) {
								string skills = thisMonsterInfo.SkillId;
								string[] skillliststr = skills.Split(',');
								if (int.Parse(skillliststr [0]) == -2) {
										useskillAI = false;
								}
								for (int j = 1; j < skillliststr.Length; j++) {
										int skillid = int.Parse(skillliststr [j]);
										intskills.Add(skillid);
								}
						} else {
								intskills = null;
						}
				
						int monsterid = thisMonsterInfo.MonsterId;
						// The substituted id is used only for creation; RoleId below still records
						// the configured MonsterId.
						if (monsterid == 500) {
								//是替换卡牌
								monsterid = xdBattleSceneLeader.inst.TihuanId;
						}
			
						// Fills ListPos with free grid cells near the spawn point. The loop below
						// indexes it up to Amount - 1, so it needs at least Amount cells.
						xdAIGridPathFind.inst.searchNearbyNoBlockGrid(thisIniPos, ListPos, thisMonsterInfo.Amount);
						int level = 1;
						//创建怪物
						for (int j = 0; j < thisMonsterInfo.Amount; j++) {
								normalRoleBase refRoledata = new normalRoleBase();
								level = thisMonsterInfo.Level;
								bool isboss=false;
								// Level -1 takes the boss level chosen by the player and marks the
								// unit as a boss. If that level is also -1, it falls back to 1 and
								// logs.
								if(level==-1){
										level= xdBattleSceneLeader.inst.Boss_Lav;//boss等级用户选择的
										isboss=true;
								}
								if(level==-1){
										level=1;
										Debug.Log("Error---CreateNewWaveMonster() level = 1 ");
								}

								xdBaseRoleLogic thisRoleLogic = xdBattleSceneLeader.inst.createRole(0, monsterid, level, (float)(thisMonsterInfo.Intensity) * MapIntensity, roleCamp, MonsterType, false, ref refRoledata, intskills);
								if(isboss){
									// Boss health is set as Boss_NowHp ten-thousandths of its
									// maximum: a maximum of 50000 with Boss_NowHp 2500 gives 50000
									// / 10000 × 2500 = 12500.
									double shangxian = thisRoleLogic.propIO.getFinalHealthProp();
									double yzLife=shangxian/10000.0*xdBattleSceneLeader.inst.Boss_NowHp;
									thisRoleLogic.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth,yzLife);
								}
								
								Vector3 thisPos = ListPos [j].wldCenterPos;
								// Only logs positions near the origin in x and y; the unit is
								// still created there.
								if (thisPos.x < 0.1f && thisPos.x > -0.1f && thisPos.y < 0.1f && thisPos.y > -0.1f) {
										Debug.Log("cerat moster pos =  " + thisPos);
								}
								// The height comes from the configured spawn point, not from the
								// grid cell.
								thisPos.y = posy;
								//创建ai用空物体
								GameObject aiobj = BattleSceneNpcMag.inst.MyAiObjMag.CreateOneNullObj(thisRoleLogic.footMan.name);
								lgRoleAIMag thisAi = aiobj.AddComponent<lgRoleAIMag>();
								thisAi.CreaterInListId = inListId;
								thisAi.InBSId = inbsid;
								thisAi.RoleId = thisMonsterInfo.MonsterId;
								thisAi.MyLogic = thisRoleLogic;
								thisAi.Intensity = (int)thisMonsterInfo.Intensity;
								thisAi.b_SkillAiWork = useskillAI;
								// Type 0 units never run skill AI, whatever SkillId says.
								if (MonsterType == 0) {
										//army
										thisAi.b_SkillAiWork = false;
								}
								thisAi.IsCaptain = thisMonsterInfo.IsCaption == 1;
								// Defender-wave units get alliance state and all others get
								// against, matching the camp choice above.
								if (thisWaveMonsterInfo.CampId == 0 && thisWaveMonsterInfo.CampState == 1) {
										//如果是防守方，不创建新的
										thisAi.thisRoleCampState = xdRolePropSpc.enuXdCampState.alliance;
								} else {
										thisAi.thisRoleCampState = xdRolePropSpc.enuXdCampState.against;
								}
								int ai_level = refRoledata.prop.ai_level;
								thisAi.f_ThinkOnceCD = BattleSceneNpcMag.inst.GetThinkSkillCD(ai_level);
								thisAi.thisRoleData = refRoledata;
								//如果是队长
								if (thisAi.IsCaptain) {
										// If several units are captains, the last one created
										// becomes the captain of the whole wave.
										CaptainAi = thisAi;
										hasCaptain = true;
								}
								tempLiveRoleLogicList.Add(thisAi);
								thisAi.WaveTipId = thisWaveMonsterInfo.TipId;
								//初始化behavior
								if (thisWaveMonsterInfo.AttackId == 0) {
										//随机数组
										thisAi.IniAi(thisMonsterInfo.AStr, false);
								} else if (thisWaveMonsterInfo.AttackId == 1) {
										//近战攻击
										thisAi.AI_data1 = 0;
										// AttackId 1, 2 and 3 differ only in AI_data1 (0, 1, 2).
										// AttackId 0 uses the entry's AStr, and any other AttackId
										// skips IniAi here.
										thisAi.IniAi(2, 2, false);
								} else if (thisWaveMonsterInfo.AttackId == 2) {
										//远程攻击
										thisAi.AI_data1 = 1;
										thisAi.IniAi(2, 2, false);
								} else if (thisWaveMonsterInfo.AttackId == 3) {
										//特殊
										thisAi.AI_data1 = 2;
										thisAi.IniAi(2, 2, false);
								}
								//安排入场的动作
								if (botexiao == 1) {
										thisAi.b_PutInBattleScene = true;
								}
								// With no interval, the unit joins the live list and is placed and
								// shown at once. Otherwise it is placed with its foot module
								// hidden and waits the running total stored in f_WaitPutInTime.
								if (intervalTime <= 0) {
										BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList.Add(thisAi);
										thisRoleLogic.activeSelfDirect();
										thisRoleLogic.newCreateFlag = true;
										thisRoleLogic.putRoleInMap(thisPos);
										thisRoleLogic.setFootManModuleActive(true);
										thisAi.MonsterType = MonsterType;
										thisAi.b_CanSound_Appears = true;
										thisAi.CB_PutInBattleScene();

								} else {
										//放入等待入场列表
										thisAi.b_PutInBattleScene = false;
										thisAi.f_WaitPutInTime = CreateNumTime;
										thisAi.CreateMePos = thisPos;
										thisRoleLogic.activeSelfDirect();
										thisRoleLogic.newCreateFlag = true;
										thisRoleLogic.putRoleInMap(thisPos);
										thisRoleLogic.setFootManModuleActive(false);
										thisAi.b_CanSound_Appears = true;
								}
								//设置面朝方向
								if (setfangxiang) {
										// Turns the unit toward the point from the colon part of
										// CreatePos.
										thisRoleLogic.setRoleFaceNow(thisfangxiangPos - thisPos);
								} 
								
								// In guild mode the boss's starting health is recorded after the
								// health cut above, and the boss logic is also stored on the NPC
								// manager.
								if(lgByUseBattleScene.inst.NowDUType==DUType_.GuildDu&&isboss){
										double nowhealth=thisRoleLogic.propIO.getAgeHealthProp();
										BattleSceneNpcMag.inst.BossIniHeath = nowhealth;
										BattleSceneNpcMag.inst.BossAI= thisRoleLogic;
										thisRoleLogic.setBodyReserve(true);
								}
								// Only the first unit of a wave with a nonzero TipId marks the
								// minimap, at that unit's position.
								if(!tipcreate&&thisWaveMonsterInfo.TipId!=0){
										tipcreate=true;
										xdMiniMapObject.setMiniMapHighWarningPos(thisAi.MyLogic,xdMiniMapObject.enuHighLight.hlRed,thisPos);
								}
								// The interval is added after the wait is stored, so the first
								// unit of a wave always gets a wait of 0.
								CreateNumTime += intervalTime;
								// An int yield waits one frame in Unity coroutines, so 10 is
								// neither a frame count nor seconds.
								yield return 10;
						}
				}
				//设置队长
				for (int i = 0; i < tempLiveRoleLogicList.Count; i++) {
						if (hasCaptain) {
								tempLiveRoleLogicList [i].MyCaptainLogic = CaptainAi;
						}
						// Units with a wait of 0 or less start their AI here; queued units with a
						// positive wait are left off.
						if (tempLiveRoleLogicList [i].f_WaitPutInTime <= 0) {
								tempLiveRoleLogicList [i].b_AIWork = true;
						}
				}
				tempLiveRoleLogicList.Clear();
				// On iPhone a full garbage collection runs after each wave.
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
						System.GC.Collect();
				}
		}

		/// <summary>
		/// Clears the static reference, so the next inst access finds or adds the component again.
		/// </summary>
		public void Exit() {
				Inst = null;
		}
		#endregion

		#region 自己的函数
		public void CreatNewWaveTa(string waveInfo, int inListId)
		{
				StartCoroutine(CreatNewWaveTa_(waveInfo, inListId));
		}
		
		/// <summary>
		/// Follows the monster wave steps but has no facing, boss, captain or tip handling.
		/// createRole is called with the fixed arguments 7 and 4 instead of 0 and the entry's type.
		/// Queued towers get their AI initialised but not enabled.
		/// </summary>
		IEnumerator CreatNewWaveTa_(string waveInfo, int inListId)
		{
				WaveTaInfo_ thisWaveTaInfo = LitJson.JsonMapper.ToObject<WaveTaInfo_>(waveInfo);
				
				xdRolePropSpc.xdCampCls roleCamp = new xdRolePropSpc.xdCampCls();
				
				if (thisWaveTaInfo.CampId == 0 && thisWaveTaInfo.CampState == 1) {
						//如果是防守方，不创建新的
						roleCamp = BattleSceneNpcMag.inst.xdCampList [0];
				} else {
						roleCamp.campId = thisWaveTaInfo.CampId;
						xdRolePropSpc.xdRoleCampTyp thisRoleCampTyp = new xdRolePropSpc.xdRoleCampTyp(0, (xdRolePropSpc.enuXdCampState)thisWaveTaInfo.CampState);
						roleCamp.relativeList.Add(thisRoleCampTyp);
						BattleSceneNpcMag.inst.xdCampList.Add(roleCamp);
						
						thisRoleCampTyp = new xdRolePropSpc.xdRoleCampTyp(roleCamp.campId, (xdRolePropSpc.enuXdCampState)thisWaveTaInfo.CampState);
						BattleSceneNpcMag.inst.xdCampList [0].relativeList.Add(thisRoleCampTyp);
				}
		
				float CreateNumTime = 0.0f;
				int inbsid = thisWaveTaInfo.InBSId;
				for (int i = 0; i < thisWaveTaInfo.TaList.Count; i++) {
						TaInfo_ thisTaInfo = thisWaveTaInfo.TaList [i];
						float intervalTime = (float)thisTaInfo.Interval;
						
						string[] posstr = thisTaInfo.CreatePos.Split(',');
						int choosecreateposid = -1;
						if (posstr.Length == 1) {
								if (posstr [0] == "-1") {
										System.Collections.Generic.List<int> haskeys = new System.Collections.Generic.List<int>((mapStartPosCfg.Ins.dic_pos.Keys));
										int id = Random.Range(0, haskeys.Count);
										choosecreateposid = haskeys [id];
								} else {
										choosecreateposid = int.Parse(posstr [0]);
								}
						} else if (posstr.Length >= 1) {
								int randid = Random.Range(0, posstr.Length);
								choosecreateposid = int.Parse(posstr [randid]);
						} else {
								System.Collections.Generic.List<int> haskeys = new System.Collections.Generic.List<int>((mapStartPosCfg.Ins.dic_pos.Keys));
								int id = Random.Range(0, haskeys.Count);
								choosecreateposid = haskeys [id];
						}
				
				
						Vector4 getPos = mapStartPosCfg.Ins.get_pos_cfg(choosecreateposid);
						float posx = getPos.x;
						float posy = getPos.y;
						float posz = getPos.z;
				
				
						Vector3 thisIniPos = new Vector3(posx, posy, posz);
						int botexiao = (int)getPos.w;
						int MonsterType = thisTaInfo.TaType;
			
						System.Collections.Generic.List<xdGrid> ListPos = new System.Collections.Generic.List<xdGrid>();
				
						bool useskillAI = true;
						System.Collections.Generic.List<int> intskills = new System.Collections.Generic.List<int>();
						if (thisTaInfo.SkillId != string.Empty) {
								string skills = thisTaInfo.SkillId;
								string[] skillliststr = skills.Split(',');
								if (int.Parse(skillliststr [0]) == -2) {
										useskillAI = false;
								}
								for (int j = 1; j < skillliststr.Length; j++) {
										int skillid = int.Parse(skillliststr [j]);
										intskills.Add(skillid);
								}
						} else {
								intskills = null;
						}
						int monsterid = thisTaInfo.TaId;
						if (monsterid == 500) {
								//是替换卡牌
								monsterid = xdBattleSceneLeader.inst.TihuanId;
						}
						// TaType 1 calls CB_CreateOneZhuChen for the defender camp and
						// CB_CreateOneMosterZhuChen otherwise. This happens once per entry, before
						// its units are created.
						if (MonsterType == 1) {
								if (thisWaveTaInfo.CampId == 0 && thisWaveTaInfo.CampState == 1) {
										lgByUseBattleScene.inst.CB_CreateOneZhuChen(monsterid);
								} else {
										lgByUseBattleScene.inst.CB_CreateOneMosterZhuChen(monsterid);
								}
						}
            
						//创建怪物
			
						xdAIGridPathFind.inst.searchNearbyNoBlockGrid(thisIniPos, ListPos, thisTaInfo.Amount);
			
						for (int j = 0; j < thisTaInfo.Amount; j++) {
								normalRoleBase refRoledata = new normalRoleBase();
								xdBaseRoleLogic thisRoleLogic = xdBattleSceneLeader.inst.createRole(7, monsterid, thisTaInfo.Level, (float)(thisTaInfo.Intensity), roleCamp, 4, false, ref refRoledata, intskills);
								
								// Defender towers of TaType 1 are set to forbid selection.
								if (thisWaveTaInfo.CampId == 0 && thisWaveTaInfo.CampState == 1 && MonsterType == 1) {
										thisRoleLogic.setRoleForbidSelect(true);
								}
				
								Vector3 thisPos = ListPos [j].wldCenterPos;
								
								if (thisPos.x < 0.1f && thisPos.x > -0.1f && thisPos.y < 0.1f && thisPos.y > -0.1f) {
										Debug.Log("cerat moster pos =  " + thisPos);
								}
								thisPos.y = posy;
								//创建ai用空物体
								GameObject aiobj = BattleSceneNpcMag.inst.MyAiObjMag.CreateOneNullObj(thisRoleLogic.footMan.name);
								lgRoleAIMag thisAi = aiobj.AddComponent<lgRoleAIMag>();
								thisAi.CreaterInListId = inListId;
								thisAi.RoleId = thisTaInfo.TaId;
								thisAi.InBSId = inbsid;
								thisAi.MyLogic = thisRoleLogic;
								thisAi.Intensity = (int)thisTaInfo.Intensity;
								thisAi.Ta_Type = thisTaInfo.TaType;
								thisAi.b_SkillAiWork = useskillAI;
								if (thisWaveTaInfo.CampId == 0 && thisWaveTaInfo.CampState == 1) {
										thisAi.thisRoleCampState = xdRolePropSpc.enuXdCampState.alliance;
								} else {
										thisAi.thisRoleCampState = xdRolePropSpc.enuXdCampState.against;
								}
								int ai_level = refRoledata.prop.ai_level;
								thisAi.f_ThinkOnceCD = BattleSceneNpcMag.inst.GetThinkSkillCD(ai_level);
								thisAi.thisRoleData = refRoledata;
								//安排入场的动作
								if (botexiao == 1) {
										thisAi.b_PutInBattleScene = true;
								}
								// Immediate towers also go into the tower list and get a minimap
								// style chosen by camp; defender towers also get a head picture.
								// Their AI is enabled here, since this method has no final loop.
								if (intervalTime <= 0) {
										BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList.Add(thisAi);
										BattleSceneNpcMag.inst.RoleListInBattleScene.TaRoleLogicList.Add(thisAi);
										thisRoleLogic.activeSelfDirect();
										thisRoleLogic.newCreateFlag = true;
										thisRoleLogic.putRoleInMap(thisPos);
										thisRoleLogic.setFootManModuleActive(true);
										if (thisWaveTaInfo.CampId == 0 && thisWaveTaInfo.CampState == 1) {
												thisRoleLogic.mMiniMap.setMarkStyle(xdMiniMapObject.miniStyle.mnBase);
												xdBattleUIMgr.inst.addSetNpcHeroHeadPic(thisRoleLogic, refRoledata);
										} else {
												thisRoleLogic.mMiniMap.setMarkStyle(xdMiniMapObject.miniStyle.mnEnemy);
										}
						
										
										thisAi.IniAi(thisTaInfo.AStr, false);
										thisAi.b_CanSound_Appears = true;
										thisAi.CB_PutInBattleScene();

										thisAi.b_AIWork = true;

								} else {
										//放入等待入场列表
										thisAi.b_PutInBattleScene = false;
										// Queued towers are not put on the map here; CreateMePos
										// records where they are to appear.
										thisAi.f_WaitPutInTime = CreateNumTime;
										thisAi.CreateMePos = thisPos;
										thisRoleLogic.activeSelfDirect();
										thisRoleLogic.newCreateFlag = true;
										thisRoleLogic.setFootManModuleActive(false);
										thisAi.b_CanSound_Appears = true;
										thisAi.IniAi(thisTaInfo.AStr, false);

								}
				
								CreateNumTime += intervalTime;
								// Yields one frame per tower, like the monster wave.
								yield return 1;
						}
				}
		}		
		#endregion
}
