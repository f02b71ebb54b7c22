// The battle: a mission map of the config DB started at the game server stand-in (Map/start), its waves
// against the player's team run frame by frame from the entry the battle scene uses
// (xdMapInfoBulider.openSceneLogic) until a win or lose condition ends it and the result goes back
// (Map/over) and is taken in (mapLogic.handleMapOver); and the rules it rests on.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// The game server stand-in on a free port, with a signed-in player of the given job and level; the
	// client's requests go to it as the player's.
	sealed class Server : IDisposable
	{
		public readonly GameServer.GameHost Host;
		public readonly GameServer.Player Me;
		public Server(int job, int level)
		{
			Host = TestKit.StartHost(Path.Combine(Path.GetDirectoryName(SourceFile()), "../../stubs/GameServer/dota_config.sql"));
			Me = TestKit.NewPlayer(Host, GameServer.GameHost.ServerIds[0], me =>
			{
				me.Name = "me"; me.Role = job; me.Level = level; me.Sta = GameServer.State.StartSta;
			});
			gameModule.gameUrl = Host.BaseUrl + "game/" + GameServer.GameHost.ServerIds[0] + "/index.php/Request/unpack/";
		}
		public void Dispose() { Host.Stop(); }
	}

	static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") { return path; }

	// The config DB the game server stand-in ships (its SQL), saved where the client keeps it and loaded
	// as the client loads it on leaving the config check (dotaClient.client_load_all_cfg): roles,
	// areas and maps, born points, quality-up rules.
	static Dictionary<int, Vector4> bornPoints;
	static void OpenConfigDb()
	{
		if (bornPoints == null)
		{
			string sql = Path.Combine(Path.GetDirectoryName(SourceFile()), "../../stubs/GameServer/dota_config.sql");
			string path = Application.temporaryCachePath + "/" + configVerifyMgr.Ins.getConfigFullName(configVerifyMgr.Ins.svr_ver);
			File.Delete(path + ".zip");
			File.Delete(path);
			using (var c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + path + ";Pooling=False"))
			{
				c.Open();
				var cmd = c.CreateCommand();
				cmd.CommandText = File.ReadAllText(sql);
				cmd.ExecuteNonQuery();
			}
			dotaClient.Ins.theDB = null;
			dotaClient.Ins.client_load_all_cfg();
			bornPoints = new Dictionary<int, Vector4>(mapStartPosCfg.Ins.dic_pos);
		}
		mapStartPosCfg.Ins.dic_pos = new Dictionary<int, Vector4>(bornPoints);
	}

	// The battle scene as xdBattleSceneLeader.initLoadedMap leaves it: the map with its terrain and
	// grid, the MainGameLogic object with its sound sources, the camera, GUI and role groups.
	static void OpenBattleScene()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		// The scene data (player/Scene.cs): a role's AI stands on an object of its own; the prefabs' parts, as
		// the battle GUI's, which xdBattleUIMgr.Awake picks out by name, and the role models' mount points.
		Player.Program.SceneData();
		OpenConfigDb();
		// the client in its fight state, as the battle scene runs (the syncs of the over's reply ask it)
		stateBase fight = new stateBase("fightState");
		dotaClient.Ins.mainState = new stateCenter();
		dotaClient.Ins.mainState.registerState(fight);
		dotaClient.Ins.mainState.initStateCenter(fight);
		GameObject mainLogic = GameObject.Find("MainGameLogic");
		for (int k = 0; k < 4; k++) mainLogic.AddComponent<AudioSource>();
		GameObject map = new GameObject("mainMap");
		map.AddComponent<Terrain>().terrainData.size = new Vector3(40f, 10f, 40f);
		BoxCollider ground = map.AddComponent<BoxCollider>(); ground.center = new Vector3(20f, 0f, 20f); ground.size = new Vector3(40f, 0.2f, 40f);
		xdBattleSceneLeader L = xdBattleSceneLeader.inst;
		L.cameraGroup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/camera")); L.cameraGroup.name = "camera";
		L.guiGroup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/GUI")); L.guiGroup.name = "GUI";
		L.roleDir = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/roleDir")); L.roleDir.name = "roleDir";
		L.roleInfoGuiGroup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/BattleGui")); L.roleInfoGuiGroup.name = "roleInfoGui";
	}

	// The player's team: the player (role id, level) and the heroes in the fight team.
	static void SetTeam(params int[] roleAndLevel)
	{
		teamr team = new teamr(); team.teamID = teamMgr.Ins.cur_team_id;
		for (int i = 0; i < roleAndLevel.Length; i += 2)
		{
			normalRoleBase r = helpFunction.createRole(roleAndLevel[i], 0, roleAndLevel[i + 1]);
			if (i == 0)
			{
				heroBase me = new heroBase(); me.prop = r.prop; me.lvl = r.lvl; me.nickName = "me";
				dotaClient.Ins.theMe = me; r = me;
			}
			team.roles.Add(r);
		}
		teamMgr.Ins.list_team.Clear();
		teamMgr.Ins.list_team.Add(team);
	}

	// A map whose one wave holds the given monster entries; the team starts at born point 0, the
	// monsters at points 2 and 3.
	static mapBaseInfo KillMap(string teamAt, string monsters, int time, string point2, string point3)
	{
		mapStartPosCfg.Ins.dic_pos.Clear();
		mapStartPosCfg.Ins.addCfg(0, teamAt);
		mapStartPosCfg.Ins.addCfg(2, point2);
		mapStartPosCfg.Ins.addCfg(3, point3);
		mapBaseInfo mi = new mapBaseInfo();
		mi.ID = 1; mi.Name = "test"; mi.describe = ""; mi.sceneName = "Map_01"; mi.str_music = "";
		mi.levelType = mapDefine.mapLvlType.mt_limit_kill_monster; mi.mapType = mapDefine.mapType.map_normal;
		mi.time = time; mi.MapIntensity = 1f;
		mi.monsterInfo = "{\"TriggerEventList\":[{\"TriggerEvent\":1,\"StartTime\":0,\"TimeAddWaveList\":[{\"WaveId\":\"1\",\"CreateTime\":0}]}]," +
			"\"MonsterWaveInfoList\":[{\"WaveId\":1,\"CampId\":1,\"CampState\":2,\"InBSId\":0,\"TipId\":0,\"AttackId\":1,\"MonsterList\":[" + monsters + "]}]," +
			"\"WaveTaInfoList\":[],\"CreatePos\":[]}";
		return mi;
	}

	[Fact]
	public void A_battle_of_two_small_teams_ends_with_the_stronger_side_winning_and_the_result_sent()
	{
		OpenBattleScene();
		try
		{
			SetTeam(3, 10, 2, 10);
			using (Server server = new Server(3, 10))
			{
				// The config DB's map 1: two level-1 raiders (role 1) against a level-10 shooter and wizard.
				mapBaseInfo map = mapBaseDB.Ins.getMapBaseInfo(1);
				mapLogic.Ins.curAreaID = map.areaID;
				mapLogic.Ins.dic_map_star.Remove(map.ID);
				gameModule.ask_mission_start(map, "0", 0);
				TestKit.RunUntil(() => server.Me.Sta < GameServer.State.StartSta, 600, true);
				Assert.Equal(GameServer.State.StartSta - map.stamina, server.Me.Sta);

				xdMapInfoBulider.inst.openSceneLogic(true, map, DUType_.Normal);
				TestKit.RunUntil(() => mapLogic.Ins.dic_map_star.ContainsKey(map.ID), 20000, true);

				Assert.True(lgByUseBattleScene.inst.PlayWin);
				Assert.True(BattleSceneNpcMag.inst.PlayerIsSurvival());
				// The server took the victory: the map's exp and at least one star came back.
				Assert.Equal(map.exp, server.Me.Exp);
				Assert.True(mapLogic.Ins.dic_map_star[map.ID] >= 1);
			}
		}
		finally
		{
			lgByUseBattleScene.inst.ClearBattleSceneLogic();
		}
	}

	static string Monster(int id, int level, double intensity, int point)
	{
		return "{\"MonsterId\":" + id + ",\"MonsterType\":1,\"Amount\":1,\"Level\":" + level + ",\"Intensity\":" + intensity +
			",\"Interval\":0,\"CreatePos\":\"" + point + "\",\"SkillId\":\"\",\"IsCaption\":0,\"AStr\":\"\"}";
	}

	[Fact]
	public void The_player_attacks_the_nearest_hostile_in_its_alert_range()
	{
		OpenBattleScene();
		try
		{
			SetTeam(3, 10);
			// The farther monster comes first in the wave, so a first-come pick would choose it.
			xdMapInfoBulider.inst.openSceneLogic(true, KillMap("12,0,20", Monster(2, 1, 0.3, 3) + "," + Monster(2, 1, 0.3, 2), 300, "15,0,20", "19,0,20"), DUType_.Normal);
			lgRoleAIMag player = BattleSceneNpcMag.inst.GetPlayerAi();
			// The monsters come one a frame, so the first look may find only one. Once both stand,
			// every role drops its fight (as on a revive) and looks again.
			TestKit.RunUntil(() => BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList.Count == 3, 600, false);
			BattleSceneNpcMag.inst.SetAllFightNull();
			Assert.Null(player.MyLogic.attackTarget);
			TestKit.RunUntil(() => player.MyLogic.attackTarget != null, 600, false);

			xdBaseRoleLogic target = player.MyLogic.attackTarget;
			Assert.NotNull(target);
			Assert.Equal(xdRolePropSpc.enuXdCampState.against, player.MyLogic.checkTargetRelative(target));
			foreach (lgRoleAIMag ai in BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList)
				if (ai != player && ai.MyLogic != target)
					Assert.True(Vector3.Distance(ai.MyLogic.footMan.transform.position, player.MyLogic.footMan.transform.position)
						> Vector3.Distance(target.footMan.transform.position, player.MyLogic.footMan.transform.position));
			Assert.True(target.footMan.transform.position.x < 17f);
			// The player's AI fights on with the target's AI, found by the target's name, frame after frame.
			TestKit.RunUntil(() => player.MyLogic.attackTarget != target, 10, false);
			Assert.Same(target, player.MyLogic.attackTarget);
			Assert.Same(target, player.AttackTarget.MyLogic);
		}
		finally
		{
			lgByUseBattleScene.inst.ClearBattleSceneLogic();
		}
	}

	// An attacker of camp 0, hostile to camp 1, and a target of camp 1 a step away, both level 10, made and
	// put into the map as the program's callers of createRole do.
	static xdBaseRoleLogic[] AttackerAndTarget(int attackerRole, int targetRole)
	{
		xdRolePropSpc.xdCampCls campA = new xdRolePropSpc.xdCampCls(); campA.campId = 0;
		xdRolePropSpc.xdCampCls campB = new xdRolePropSpc.xdCampCls(); campB.campId = 1;
		campA.relativeList.Add(new xdRolePropSpc.xdRoleCampTyp(1, xdRolePropSpc.enuXdCampState.against));
		normalRoleBase nrb = new normalRoleBase();
		xdBaseRoleLogic attacker = xdBattleSceneLeader.inst.createRole(0, attackerRole, 10, 1f, campA, 0, false, ref nrb);
		nrb = new normalRoleBase();
		xdBaseRoleLogic target = xdBattleSceneLeader.inst.createRole(0, targetRole, 10, 1f, campB, 0, false, ref nrb);
		// a battle has its player (xdBaseRoleLogic.mainPlayer), whose camp a hit's number is shown by
		attacker.setRoleToPlayer(true);
		foreach (xdBaseRoleLogic lg in new[] { attacker, target })
		{
			lg.activeSelfDirect();
			lg.putRoleInMap(lg == attacker ? new Vector3(10f, 0f, 10f) : new Vector3(11f, 0f, 10f));
			lg.setFootManModuleActive(true);
		}
		return new[] { attacker, target };
	}

	[Fact]
	public void A_skills_damage_rises_with_an_attack_buff()
	{
		OpenBattleScene();
		xdBaseRoleLogic[] two = AttackerAndTarget(3, 1);
		xdBaseRoleLogic attacker = two[0], target = two[1];
		xdSkillEffect hit = new xdSkillEffect();
		hit.effTplIf = skillEffectDB.Ins.findEffect(1);

		float before = 0f;
		for (int i = 0; i < 200; i++) before += attacker.mRoleBehaviorLg.inner.getSkillEffectDamage(hit, target).damage;
		float attackBefore = attacker.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack);

		xdBaseRoleBufferMgr.inst.applyBuffer(attacker, attacker, 10f, 0f, xdRolePropSpc.xdDamageInfo.def, false, helpFunction.createBuff(101, 1, 1), 0);
		float after = 0f;
		for (int i = 0; i < 200; i++) after += attacker.mRoleBehaviorLg.inner.getSkillEffectDamage(hit, target).damage;

		// Buff 101 adds 10 + 2 x quality + 1 x level attack: 13 at quality 1, level 1.
		Assert.Equal(attackBefore + 13f, attacker.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack), 2);
		Assert.True(after > before * 1.05f);
	}

	[Fact]
	public void A_fighters_blow_lands_at_once_on_the_foe_in_its_reach()
	{
		OpenBattleScene();
		xdBaseRoleLogic[] two = AttackerAndTarget(1, 2);
		xdBaseRoleLogic fighter = two[0], foe = two[1];
		double full = foe.propIO.getAgeHealthProp();

		fighter.setActionAttack(foe.footMan);
		TestKit.RunUntil(() => foe.propIO.getAgeHealthProp() < full, 300, false);

		// The config DB's fighter (rat 1) strikes without an ammo.
		Assert.True(foe.propIO.getAgeHealthProp() < full);
	}

	[Fact]
	public void A_wizards_blow_flies_as_an_ammo_and_hurts_the_foe_where_it_arrives()
	{
		OpenBattleScene();
		xdBaseRoleLogic[] two = AttackerAndTarget(2, 1);
		xdBaseRoleLogic wizard = two[0], foe = two[1];
		wizard.setActionAttack(foe.footMan);
		double full = foe.propIO.getAgeHealthProp();
		TestKit.RunUntil(() => xdAmmoMgr.AmmoDir != null, 300, false);

		// The config DB's wizard (rat 2) shoots an ammo from its shoot point; the foe is not hurt yet.
		Transform ammo = xdAmmoMgr.AmmoDir.transform.GetChild(0);
		Assert.True(ammo.gameObject.activeSelf);
		Assert.True(Vector3.Distance(wizard.getFootManShootPoint(0).transform.position, ammo.position) < 0.1f);
		Assert.Equal(full, foe.propIO.getAgeHealthProp());
		TestKit.RunUntil(() => foe.propIO.getAgeHealthProp() < full, 300, false);

		// It hurt the foe on reaching its mount point, and was put away.
		Assert.True(foe.propIO.getAgeHealthProp() < full);
		Assert.True(Vector3.Distance(foe.getFootManMount(1).transform.position, ammo.position) < 0.2f);
		Assert.False(ammo.gameObject.activeSelf);
	}

	// A role left to fight on its own (xdBaseRoleLogic.setActionOrgAttack, as a stopped role of attack sort 1
	// turns to) picks the nearest foe in its attack view.
	[Fact]
	public void A_role_left_to_fight_on_its_own_picks_the_foe_in_its_reach()
	{
		OpenBattleScene();
		xdBaseRoleLogic[] two = AttackerAndTarget(3, 1);
		xdBaseRoleLogic shooter = two[0], foe = two[1];

		shooter.setActionOrgAttack();
		TestKit.RunUntil(() => shooter.attackTarget != null, 300, false);

		Assert.Same(foe, shooter.attackTarget);
	}

	[Fact]
	public void A_path_goes_around_a_blocked_wall()
	{
		UnityHost.Reset();
		GameObject map = new GameObject("mainMap");
		map.AddComponent<Terrain>().terrainData.size = new Vector3(20f, 10f, 20f);
		xdAIGridPathFind pf = xdAIGridPathFind.inst;
		for (int y = 10; y <= 40; y++) pf.grids[30, y].isBlock = true;
		List<xdGrid> path = new List<xdGrid>();

		pf.startFind(20, 25, 40, 25, path, null);

		// The path runs from the end back to the start, never through a blocked cell, and goes
		// round the wall's lower end (y below 10), one step at a time.
		Assert.Equal(40, path[0].x); Assert.Equal(25, path[0].y);
		Assert.Equal(20, path[path.Count - 1].x); Assert.Equal(25, path[path.Count - 1].y);
		Assert.DoesNotContain(path, g => g.isBlock);
		Assert.Contains(path, g => g.y < 10 || g.y > 40);
		for (int i = 1; i < path.Count; i++)
			Assert.True(Math.Abs(path[i].x - path[i - 1].x) <= 1 && Math.Abs(path[i].y - path[i - 1].y) <= 1);
	}

	[Fact]
	public void The_battle_is_lost_when_its_time_limit_runs_out()
	{
		OpenBattleScene();
		try
		{
			SetTeam(3, 10);
			// The monster stands out of the team's sight, so no one fights before the 3 seconds end.
			xdMapInfoBulider.inst.openSceneLogic(true, KillMap("5,0,5", Monster(2, 1, 0.3, 2), 3, "35,0,35", "35,0,30"), DUType_.Normal);

			TestKit.RunUntil(() => lgByUseBattleScene.inst.b_BattleSceneGetResult, 2000, false);

			Assert.True(lgByUseBattleScene.inst.PlayLose);
			Assert.False(lgByUseBattleScene.inst.PlayWin);
			Assert.Equal(enuLogicLoseCondition.LimitTime, lgByUseBattleScene.inst.ThisLoseCondition);
			Assert.True(lgTimerMag.inst.GetTimerBaseTime() >= 3f);
			Assert.True(BattleSceneNpcMag.inst.PlayerIsSurvival());
		}
		finally
		{
			lgByUseBattleScene.inst.ClearBattleSceneLogic();
		}
	}

	// A battle role of the job whose model the avatar choice showed and dropped before the first battle
	// (selRolePack.createModel: the model made from the role bundle, then sent DestroySelf).
	[Fact]
	public void A_role_walks_once_the_avatar_choices_model_of_its_job_is_gone()
	{
		OpenBattleScene();
		string fbx = helpFunction.createRole(3, 0, 10).prop.fbxName;
		GameObject model = resourceBundleMgr.myInst.createObjectFromAssetBundle("/ResourcesBundles/Role/", fbx, false);
		// the model's part that carries its role logic, as the editor set it (player/Scene.cs, Models)
		model.transform.Find("lbi").gameObject.AddComponent<xdBaseRoleLogic>();
		GameObject shown = (GameObject)UnityEngine.Object.Instantiate(model);
		shown.transform.Find("lbi").SendMessage("DestroySelf");
		xdBaseRoleLogic walker = AttackerAndTarget(3, 1)[0];
		Vector3 from = walker.footMan.transform.position;

		walker.setActionMove(new Vector3(20f, 0f, 20f));
		TestKit.RunUntil(() => Vector3.Distance(walker.footMan.transform.position, from) > 1f, 300, false);

		Assert.True(Vector3.Distance(walker.footMan.transform.position, from) > 1f);
	}

	// A passive that adds to a property of its role (xdSkillAddPropCommon), loaded onto the player of a
	// battle as the battle loads a role's skills (xdBattleSceneLeader.createRole: loadSkill, then
	// initSkillInner) from the config DB's skill 1101, whose range 2 is the bonus; it is switched with the
	// role's aura skills.
	[Fact]
	public void A_property_passive_adds_to_the_base_alone_and_gives_it_back_on_each_cancel()
	{
		OpenBattleScene();
		try
		{
			SetTeam(3, 10);
			xdMapInfoBulider.inst.openSceneLogic(true, KillMap("5,0,5", Monster(2, 1, 0.3, 2), 300, "35,0,35", "35,0,30"), DUType_.Normal);
			xdBaseRoleLogic role = BattleSceneNpcMag.inst.GetPlayerAi().MyLogic;
			xdSkillAddPropCommon passive = (xdSkillAddPropCommon)role.loadSkill("xdSkillAddPropCommon", false, spellType.st_passive);
			passive.AddType = (int)xdRolePropSpc.enuXdRoleProp.rpAttack;
			passive.initSkillInner(skillsDB.Ins.getSkill(1101));
			float attack = role.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack);
			float final = role.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack);
			// Buff 101 adds 13 attack on top of the base.
			xdBaseRoleBufferMgr.inst.applyBuffer(role, role, 10f, 0f, xdRolePropSpc.xdDamageInfo.def, false, helpFunction.createBuff(101, 1, 1), 0);

			role.openAuraSkill(true);
			Assert.Equal(attack + 2f, role.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack), 2);
			Assert.Equal(final + 15f, role.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack), 2);
			// Off twice (as two controls that bar aura skills), on again, off again (as a death after a revive).
			role.openAuraSkill(false);
			role.openAuraSkill(false);
			Assert.Equal(attack, role.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack), 2);
			role.openAuraSkill(true);
			Assert.Equal(attack + 2f, role.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack), 2);
			role.openAuraSkill(false);
			Assert.Equal(attack, role.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack), 2);
		}
		finally
		{
			lgByUseBattleScene.inst.ClearBattleSceneLogic();
		}
	}

	// A fire ball (xdSkillHuoqiu) whose second effect puts buff 101 on the foe, cast by a wizard that owns
	// the blood curse passive (xdSkillbdXuezhou) at quality 2: the buff lasts a second longer.
	[Fact]
	public void A_fire_balls_buff_lasts_a_second_longer_with_the_blood_curse_above_quality_1()
	{
		OpenBattleScene();
		xdBaseRoleLogic[] two = AttackerAndTarget(2, 1);
		xdBaseRoleLogic wizard = two[0], foe = two[1];
		skillData curseTpl = skillsDB.Ins.getSkill(1203);
		curseTpl.className = "xdSkillbdXuezhou";
		curseTpl.initSkillLvlAndQuality(2, 1);
		wizard.loadSkill("xdSkillBase", false, spellType.st_passive).initSkillInner(curseTpl);
		skillData ballTpl = skillsDB.Ins.getSkill(1201);
		ballTpl.className = "xdSkillHuoqiu";
		skillEffectData burn = skillEffectDB.Ins.findEffect(2);
		burn.sf_Type = skillEffect_functionType.sft_buff;
		ballTpl.list_effect_begin.Add(burn);
		ballTpl.list_effect_total.Add(burn);
		ballTpl.initSkillLvlAndQuality(1, 1);
		xdSkillHuoqiu ball = (xdSkillHuoqiu)wizard.loadSkill("xdSkillHuoqiu", false, spellType.st_target);
		ball.initSkillInner(ballTpl);
		ball.shootAmmo = new GameObject("fireBall");

		ball.mSkillTargetLg = foe;
		ball.skillShoot();
		TestKit.RunUntil(() => foe.mBufferList.Count > 0, 300, false);

		Assert.Single(foe.mBufferList);
		Assert.Equal(burn.sustainTime + 1f, foe.mBufferList[0].lifeTime, 2);
	}

	// A chance creator (trigger event 5) whose one entry picks wave 2, the second wave of the map's
	// list: its chance is the entry's Gailv, 100, so the monster comes.
	[Fact]
	public void A_chance_creator_takes_the_chance_of_its_own_entry()
	{
		OpenBattleScene();
		try
		{
			SetTeam(3, 10);
			mapBaseInfo map = KillMap("5,0,5", Monster(2, 1, 0.3, 2), 300, "35,0,35", "35,0,30");
			map.monsterInfo = map.monsterInfo.Replace("\"TriggerEvent\":1,", "\"TriggerEvent\":5,\"Gailv\":[100],")
				.Replace("\"WaveId\":\"1\"", "\"WaveId\":\"2\"")
				.Replace("\"MonsterWaveInfoList\":[{\"WaveId\":1,", "\"MonsterWaveInfoList\":[{\"WaveId\":1,\"CampId\":1,\"CampState\":2,\"InBSId\":0,\"TipId\":0,\"AttackId\":1,\"MonsterList\":[]},{\"WaveId\":2,");
			xdMapInfoBulider.inst.openSceneLogic(true, map, DUType_.Normal);
			TestKit.RunUntil(() => BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList.Count == 2, 300, false);

			Assert.Equal(2, BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList.Count);
		}
		finally
		{
			lgByUseBattleScene.inst.ClearBattleSceneLogic();
		}
	}

	// A role whose health runs to tens of millions: its base and current values read back as set, and
	// nothing is reported as tampering (the report quits the app).
	[Fact]
	public void A_health_of_tens_of_millions_reads_back_without_a_tampering_report()
	{
		OpenBattleScene();
		xdBaseRoleLogic role = AttackerAndTarget(3, 1)[1];
		role.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealth, 50000003);
		role.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, 50000003);

		Assert.Equal(50000003f, role.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealth));
		Assert.Equal(50000003f, role.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpHealth));
		Assert.Equal(50000003f, role.propIO.getAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth));
		Assert.Equal(50000003f, (float)role.propIO.getFinalProp().propList[(int)xdRolePropSpc.enuXdRoleProp.rpHealth]);
		Assert.False(UnityHost.QuitRequested);
	}

	// The player's AI told Order_null, which clears its order, fights on by itself.
	[Fact]
	public void An_order_cleared_with_Order_null_leaves_the_role_fighting()
	{
		OpenBattleScene();
		try
		{
			SetTeam(3, 10);
			xdMapInfoBulider.inst.openSceneLogic(true, KillMap("12,0,20", Monster(2, 1, 0.3, 2), 300, "15,0,20", "19,0,20"), DUType_.Normal);
			lgRoleAIMag player = BattleSceneNpcMag.inst.GetPlayerAi();
			TestKit.RunUntil(() => BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList.Count == 2, 600, false);

			player.DoOrder(AIOrder_.Order_null);
			BattleSceneNpcMag.inst.SetAllFightNull();
			TestKit.RunUntil(() => player.MyLogic.attackTarget != null, 600, false);

			Assert.NotNull(player.MyLogic.attackTarget);
		}
		finally
		{
			lgByUseBattleScene.inst.ClearBattleSceneLogic();
		}
	}

	// Hits computed from a snapshot of the attacker's stats whose crit chance is 0 and whose defence
	// penetrations are 1: none is a crit.
	[Fact]
	public void A_hit_from_a_stat_snapshot_crits_by_the_snapshots_crit_chance()
	{
		OpenBattleScene();
		xdBaseRoleLogic[] two = AttackerAndTarget(3, 1);
		xdRolePropSpc.xdRoleProp snap = two[0].propIO.getFinalProp();
		snap.propList[(int)xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre] = 0;
		snap.propList[(int)xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre] = 1;
		snap.propList[(int)xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre] = 1;
		roleBehaviorEventInner inner = two[0].mRoleBehaviorLg.inner;

		for (int i = 0; i < 50; i++)
		{
			Assert.NotEqual(xdRolePropSpc.xdDamageTyp.critical, inner.getPhysiclDamage(two[1], snap).type);
			Assert.NotEqual(xdRolePropSpc.xdDamageTyp.critical, inner.getMagicDamage(two[1], snap).type);
			Assert.NotEqual(xdRolePropSpc.xdDamageTyp.critical, inner.getRealDamage(two[1], snap).type);
		}
	}

	// A line effect with no trail (the empty name's bare object) closes when its time is over, and the
	// next request takes it again from the pool.
	[Fact]
	public void A_line_effect_without_a_trail_closes_and_is_reused()
	{
		OpenBattleScene();
		xdFxLineStrip fx = xdFxLineStripMgr.inst.applyFxLineStrip("", null, null, Vector3.zero, Vector3.one, 0.5f);
		TestKit.RunUntil(() => !fx.used, 300, false);

		Assert.False(fx.used);
		Assert.False(fx.geroy.activeSelf);
		Assert.Same(fx, xdFxLineStripMgr.inst.applyFxLineStrip("", null, null, Vector3.zero, Vector3.one, 0.5f));
	}

	// A battle under way whose team and monsters stand far off (its music and logic set up as skills
	// use them), for roles made by AttackerAndTarget to cast in.
	static void OpenQuietBattle()
	{
		OpenBattleScene();
		SetTeam(3, 10);
		xdMapInfoBulider.inst.openSceneLogic(true, KillMap("35,0,5", Monster(2, 1, 0.3, 2), 300, "35,0,35", "35,0,30"), DUType_.Normal);
	}

	// A skill of the config DB's template given to a role as the battle's roles get theirs
	// (xdBattleSceneLeader.createRole: loadSkill, then initSkillInner), cast by hand at the target: the
	// skill button (startSkillInner), then the target (setSkillTargetPoint).
	static T CastSkill<T>(xdBaseRoleLogic role, skillData tpl, xdBaseRoleLogic target, Action<T> set) where T : xdSkill.xdSkillBase
	{
		tpl.autoSpell = false;
		T skill = (T)role.loadSkill(typeof(T).Name, tpl.autoSpell, tpl.spType);
		set(skill);
		skill.initSkillInner(tpl);
		skill.coolDownOver(0f);
		skill.startSkillInner();
		skill.setSkillTargetPoint(target.selfInZone.obj, target.footMan.transform.position, target);
		return skill;
	}

	[Fact]
	public void A_volley_shoots_only_at_foes()
	{
		OpenQuietBattle();
		try
		{
			xdBaseRoleLogic[] two = AttackerAndTarget(3, 1), more = AttackerAndTarget(2, 1);
			xdBaseRoleLogic caster = two[0], foe = two[1], ally = more[0];
			ally.putRoleInMap(new Vector3(10f, 0f, 11f));
			more[1].putRoleInMap(new Vector3(12f, 0f, 12f));

			// The volley (the config DB's skill 1302: range 10, 4 shots) has an ally and two foes in range.
			CastSkill<xdSkillSiwanmaichong>(caster, helpFunction.createSkill(1302, 1, 1), foe, s => s.shootAmmo = (GameObject)Resources.Load("Ammo/arrow"));
			int shots = 0;
			foreach (Transform ammo in xdAmmoMgr.AmmoDir.transform) if (ammo.gameObject.activeSelf) shots++;
			Assert.Equal(2, shots);
		}
		finally
		{
			lgByUseBattleScene.inst.ClearBattleSceneLogic();
		}
	}

	[Fact]
	public void A_roar_pushes_the_foe_straight_ahead_away()
	{
		OpenBattleScene();
		try
		{
			SetTeam(3, 10);
			xdMapInfoBulider.inst.openSceneLogic(true, KillMap("12,0,20", Monster(2, 1, 0.3, 2) + "," + Monster(2, 1, 0.3, 3), 300, "14,0,20", "16,0,20"), DUType_.Normal);
			TestKit.RunUntil(() => BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList.Count == 3, 600, false);
			xdBaseRoleLogic player = BattleSceneNpcMag.inst.GetPlayerAi().MyLogic, target = null, ahead = null;
			foreach (lgRoleAIMag ai in BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList)
				if (ai.MyLogic != player) { if (ai.MyLogic.footMan.transform.position.x < 15f) target = ai.MyLogic; else ahead = ai.MyLogic; }
			float from = ahead.footMan.transform.position.x;

			// The roar (skill 1102's template set as a roar's: a rectangle 6 long and 1 wide ahead of the
			// caster, pushing 3 back, its effect also on those it hits) at the near monster hits the one
			// straight ahead beyond it.
			skillData roar = helpFunction.createSkill(1102, 1, 1);
			roar.list_rangeParam.Clear(); roar.list_rangeParam.AddRange(new[] { 6f, 1f, 3f });
			roar.list_effect_end.Add(roar.list_effect_begin[0]);
			CastSkill<xdSkillYuanshipaoxiao>(player, roar, target, s => { });
			TestKit.RunUntil(() => ahead.footMan.transform.position.x > from + 2f, 100, false);
			Assert.True(ahead.footMan.transform.position.x > from + 2f);
		}
		finally
		{
			lgByUseBattleScene.inst.ClearBattleSceneLogic();
		}
	}
}
