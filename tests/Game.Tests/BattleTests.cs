// The battle: a mission map's waves against the player's team, run frame by frame from the entry the
// battle scene uses (xdMapInfoBulider.openSceneLogic) until a win or lose condition ends it and the
// result goes to the game server; and the rules it rests on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class BattleTests
{
	sealed class Listener : IDisposable
	{
		readonly HttpListener http = new HttpListener();
		public readonly List<string> packs = new List<string>();
		public readonly string Url;
		public Listener()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0); probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			http.Prefixes.Add(Url); http.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}
		void Serve()
		{
			while (http.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = http.GetContext(); } catch { return; }
				string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				string data = "";
				foreach (string kv in body.Split('&')) { string[] p = kv.Split('='); if (p[0] == "data") data = WebUtility.UrlDecode(p[1]); }
				List<object> d = new List<object>();
				foreach (IDictionary p in (List<object>)MiniJSON.Json.Deserialize(data))
				{
					lock (packs) packs.Add(p["M"] + "/" + p["A"] + ":" + p["P"]);
					d.Add(new Dictionary<string, object> { { "id", p["id"] }, { "r", 1 }, { "d", new Dictionary<string, object>() } });
				}
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(new Dictionary<string, object> { { "r", 0 }, { "d", d } }));
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
		}
		public void Dispose() { http.Stop(); http.Close(); }
	}

	static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") { return path; }

	// The config DB the game server stand-in ships (its SQL), opened as the client opens it, with the
	// role table read row by row by roleDataDB's own reader (the client has no caller of it yet).
	static void OpenConfigDb()
	{
		string sql = Path.Combine(Path.GetDirectoryName(SourceFile()), "../../stubs/GameServer/dota_config.sql");
		string path = Path.Combine(Path.GetTempPath(), "battle_cfg_" + Guid.NewGuid().ToString("N") + ".db");
		using (var c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + path))
		{
			c.Open();
			var cmd = c.CreateCommand();
			cmd.CommandText = File.ReadAllText(sql);
			cmd.ExecuteNonQuery();
		}
		dotaClient.Ins.theDB = new DbAccess("URI=file:" + path);
		// The quality-up rule of the roles' first stage (quality 1, stage 0), as the client keeps it.
		qualityUpRuleCfg.Ins.list_role.Clear();
		qualityUpRule rule = new qualityUpRule(); rule.cur_quality = 1; rule.qua_lvl = 0; rule.lvl_need = 1; rule.coin_need = 100;
		qualityUpRuleCfg.Ins.list_role.Add(rule);
		MethodInfo init = typeof(roleDataDB).GetMethod("_init_roledata", BindingFlags.NonPublic | BindingFlags.Instance);
		Mono.Data.Sqlite.SqliteDataReader r = dotaClient.Ins.theDB.ReadFullTable("role");
		while (r.Read())
		{
			roleBaseData rd = (roleBaseData)init.Invoke(roleDataDB.Ins, new object[] { r });
			if (rd != null && roleDataDB.Ins.getRoleByID((int)rd.ID) == null) roleDataDB.Ins.addRole(rd);
		}
	}

	// The battle scene as xdBattleSceneLeader.initLoadedMap leaves it: the map with its terrain and
	// grid, the MainGameLogic object with its sound sources, the camera, GUI and role groups.
	static void OpenBattleScene()
	{
		UnityHost.Reset();
		UnityHost.Quiet = true;
		OpenConfigDb();
		GameObject mainLogic = new GameObject("MainGameLogic");
		for (int k = 0; k < 4; k++) mainLogic.AddComponent<AudioSource>();
		GameObject map = new GameObject("mainMap");
		map.AddComponent<Terrain>().terrainData.size = new Vector3(40f, 10f, 40f);
		BoxCollider ground = map.AddComponent<BoxCollider>(); ground.center = new Vector3(20f, 0f, 20f); ground.size = new Vector3(40f, 0.2f, 40f);
		xdBattleSceneLeader L = xdBattleSceneLeader.inst;
		L.cameraGroup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/camera")); L.cameraGroup.name = "camera";
		L.guiGroup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/GUI")); L.guiGroup.name = "GUI";
		L.roleDir = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/roleDir")); L.roleDir.name = "roleDir";
		L.roleInfoGuiGroup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/BattleGui")); L.roleInfoGuiGroup.name = "roleInfoGui";
		GameObject ct = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/chooseTargetInfo")); ct.AddComponent<xd_ui_chooseTargetInfo>();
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

	static mapBaseInfo KillMap(int monsterId, int amount, int level, double intensity, int time)
	{
		return KillMap("12,0,20", "{\"MonsterId\":" + monsterId + ",\"MonsterType\":1,\"Amount\":" + amount + ",\"Level\":" + level + ",\"Intensity\":" + intensity +
			",\"Interval\":0,\"CreatePos\":\"2\",\"SkillId\":\"\",\"IsCaption\":0,\"AStr\":\"\"}", time, "18,0,20", "30,0,20");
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

	// Runs frames as the player does; with the net, the client's requests go out each frame too.
	static void RunUntil(Func<bool> done, int maxFrames, bool net = false)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			UnityHost.Tick();
			if (net)
			{
				packMgr.Ins.Update();
				WebRequestManager.GetInstance().Update();
			}
		}
	}

	[Fact]
	public void A_battle_of_two_small_teams_ends_with_the_stronger_side_winning_and_the_result_sent()
	{
		OpenBattleScene();
		try
		{
			SetTeam(3, 10, 2, 10);
			using (Listener server = new Listener())
			{
				gameModule.gameUrl = server.Url + "game/index.php/Request/unpack/";
				xdMapInfoBulider.inst.openSceneLogic(true, KillMap(1, 2, 1, 0.3, 300), DUType_.Normal);

				RunUntil(() => { lock (server.packs) return server.packs.Exists(p => p.StartsWith("Map/over")); }, 20000, true);

				Assert.True(lgByUseBattleScene.inst.PlayWin);
				string over = server.packs.Find(p => p.StartsWith("Map/over"));
				Assert.NotNull(over);
				// The fourth field of the mission-over request is the victory flag.
				Assert.Equal("1", over.Split(':')[1].Split(',')[3]);
			}
		}
		finally
		{
			try { lgByUseBattleScene.inst.ClearBattleSceneLogic(); } catch { }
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
			RunUntil(() => BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList.Count == 3, 600);
			BattleSceneNpcMag.inst.SetAllFightNull();
			Assert.Null(player.MyLogic.attackTarget);
			RunUntil(() => player.MyLogic.attackTarget != null, 600);

			xdBaseRoleLogic target = player.MyLogic.attackTarget;
			Assert.NotNull(target);
			Assert.Equal(xdRolePropSpc.enuXdCampState.against, player.MyLogic.checkTargetRelative(target));
			foreach (lgRoleAIMag ai in BattleSceneNpcMag.inst.RoleListInBattleScene.LiveRoleLogicList)
				if (ai != player && ai.MyLogic != target)
					Assert.True(Vector3.Distance(ai.MyLogic.footMan.transform.position, player.MyLogic.footMan.transform.position)
						> Vector3.Distance(target.footMan.transform.position, player.MyLogic.footMan.transform.position));
			Assert.True(target.footMan.transform.position.x < 17f);
		}
		finally
		{
			try { lgByUseBattleScene.inst.ClearBattleSceneLogic(); } catch { }
		}
	}

	[Fact]
	public void A_skills_damage_rises_with_an_attack_buff()
	{
		OpenBattleScene();
		xdRolePropSpc.xdCampCls campA = new xdRolePropSpc.xdCampCls(); campA.campId = 0;
		xdRolePropSpc.xdCampCls campB = new xdRolePropSpc.xdCampCls(); campB.campId = 1;
		normalRoleBase nrb = new normalRoleBase();
		xdBaseRoleLogic attacker = xdBattleSceneLeader.inst.createRole(0, 3, 10, 1f, campA, 0, false, ref nrb);
		nrb = new normalRoleBase();
		xdBaseRoleLogic target = xdBattleSceneLeader.inst.createRole(0, 1, 10, 1f, campB, 0, false, ref nrb);
		// As the program's callers of createRole do, the roles are put into the map.
		foreach (xdBaseRoleLogic lg in new[] { attacker, target })
		{
			lg.activeSelfDirect();
			lg.putRoleInMap(lg == attacker ? new Vector3(10f, 0f, 10f) : new Vector3(11f, 0f, 10f));
			lg.setFootManModuleActive(true);
		}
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

			RunUntil(() => lgByUseBattleScene.inst.b_BattleSceneGetResult, 2000);

			Assert.True(lgByUseBattleScene.inst.PlayLose);
			Assert.False(lgByUseBattleScene.inst.PlayWin);
			Assert.Equal(enuLogicLoseCondition.LimitTime, lgByUseBattleScene.inst.ThisLoseCondition);
			Assert.True(lgTimerMag.inst.GetTimerBaseTime() >= 3f);
			Assert.True(BattleSceneNpcMag.inst.PlayerIsSurvival());
		}
		finally
		{
			try { lgByUseBattleScene.inst.ClearBattleSceneLogic(); } catch { }
		}
	}
}
