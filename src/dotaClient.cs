using UnityEngine;
using System;
using System.IO;
using Mono.Data.Sqlite;

/// <summary>
/// The client: holds the player, the account, the state machine and the config DB, and is ticked
/// once per frame by clientTest.
/// </summary>
public class dotaClient
{
	private static dotaClient _ins = null;
	public static dotaClient Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new dotaClient();
			}
			return _ins;
		}
	}

	public heroBase theMe = null;
	public userInfo AccInfo = new userInfo();
	public stateCenter mainState = new stateCenter();
	public DbAccess theDB = null;
	public autoCloseUI autoCloseUICS;

	public bool isTestMod = false;
	public bool isTestDB = false;
	public bool is_quitGame = false;
	public bool is_login = false;
	public bool is_pause = false;

	public string db_MD5 = string.Empty;
	public string SvrNoticeUrl = string.Empty;
	public string battleBG = string.Empty;

	// Where the main scene opens after a fight, and which menu it returns to (-1: none).
	public int ComeFrom = 0;
	public int From2Menu = -1;
	public int PlayerChooseBigDuId = -1;
	public int PlayerShowSmallDuId = -1;
	public bool UnionBossEnd = false;
	public int SendTimeLimit = 0;

	// Arena: seconds until it reopens, and the challenge cooldown in whole seconds.
	public float JJCReflashTime = 0;
	public int nColdTime = 0;
	float coldTimeAcc = 0;

	// Trials: remaining seconds per campaign type at SLLastTime; SLReflashTime counts the seconds
	// since then while OpenSLCd is on.
	public int[] SLTime = new int[10];
	public int SLReflashTime = 0;
	public int SLLastTime = 0;
	public bool OpenSLCd = false;

	public static string getOS()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return "android";
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "ios";
		}
		return "pc";
	}

	/// <summary>
	/// Registers the states and their links; the machine enters verifyConfigState on the first
	/// Update. Back from a battle, it enters the main screen instead.
	/// </summary>
	public void Start()
	{
		bool back = returnFromGame;
		returnFromGame = false;
		if (back && mainState.GetCurState() != null)
		{
			// the main scene loaded again after a battle: the main screen opens on its new UI, on the
			// dungeon screen (UIDungeonMag reads From2Menu for the menu the fight came from), through the
			// guide's check as at login (newLeaderState), which a new player's first fight returns to
			UIMgr.Ins.cur_mainScene_index = (int)ButtonFuncList_.Dungeon;
			mainState.changeState("newLeaderState");
			return;
		}
		Multiplex_Language_Control.Ins.start();
		loginModule.setup();
		// the game side's listeners, as loginModule.setup starts the login side's
		theMeEventListener.Ins.initListener();
		babyEventListener.Ins.initListener();

		verifyConfigState verify = new verifyConfigState("verifyConfigState");
		firstBoardState firstBoard = new firstBoardState("firstBoardState");
		servserNotceState svrNotice = new servserNotceState("svrNotice");
		loginState login = new loginState("login");
		platformLoginState platformLogin = new platformLoginState("platformLogin");
		selAvatarState selAvatar = new selAvatarState("selAvatar");
		newLeaderState newLeader = new newLeaderState("newLeaderState");
		loadingState loading = new loadingState("loading");
		mainSceneState mainScene = new mainSceneState("mainScene");
		fightState fight = new fightState("fightState");
		SoState so = new SoState("sostate");

		mainState.registerState(verify);
		mainState.registerState(loading);
		mainState.registerState(so);

		mainState.linkState(verify, firstBoard);
		mainState.linkState(firstBoard, svrNotice);
		mainState.linkState(firstBoard, login);
		mainState.linkState(firstBoard, platformLogin);
		mainState.linkState(svrNotice, login);

		stateBase[] entries = { login, platformLogin };
		foreach (stateBase s in entries)
		{
			mainState.linkState(s, selAvatar);
			mainState.linkState(s, newLeader);
			mainState.linkState(s, mainScene);
		}
		mainState.linkState(selAvatar, newLeader);
		mainState.linkState(newLeader, mainScene);
		mainState.linkState(newLeader, fight);
		mainState.linkState(mainScene, fight);
		mainState.linkState(fight, mainScene);
		mainState.linkState(fight, newLeader);

		// re_login_game goes back to the login screen from any state after login.
		stateBase[] inGame = { selAvatar, newLeader, mainScene, fight };
		foreach (stateBase s in inGame)
		{
			mainState.linkState(s, login);
			mainState.linkState(s, platformLogin);
		}
	}

	public void Update()
	{
		if (mainState.GetCurState() == null)
		{
			mainState.initStateCenter("verifyConfigState");
		}

		mainState.update();
		Multiplex_Language_Control.Ins.update();
		WebRequestManager.GetInstance().Update();
		packMgr.Ins.Update();

		if (is_login)
		{
			netSyncMgr.Ins.Update();
			if (theMe != null)
			{
				theMe.update();
			}
		}

		update_timers();
	}

	void update_timers()
	{
		if (JJCReflashTime > 0)
		{
			JJCReflashTime -= Time.deltaTime;
		}

		if (nColdTime > 0)
		{
			coldTimeAcc += Time.deltaTime;
			while (coldTimeAcc >= 1.0f && nColdTime > 0)
			{
				coldTimeAcc -= 1.0f;
				nColdTime--;
			}
		}
		else
		{
			coldTimeAcc = 0;
		}

		if (OpenSLCd)
		{
			SLReflashTime = (int)Time.realtimeSinceStartup - SLLastTime;
		}
	}

	public void SetJJCreflashtTime()
	{
		JJCReflashTime = arenaSys.Ins.NextOpenTime - dailyLog.Ins.WorldTime;
	}

	/// <summary>
	/// Shows the config version on the login screen and asks for the server list again.
	/// </summary>
	public void init_version()
	{
		string ver = configVerifyMgr.Ins.svr_ver;
		if (versionDes.Instance != null && ver != string.Empty)
		{
			versionDes.Instance.SetVer(ver);
		}
		configVerifyMgr.Ins.ask_net_config();
	}

	/// <summary>
	/// Opens the config DB that lgVerifyDB fetched (dota_config.db.zip in the cache folder) and
	/// loads the tables read at start.
	/// </summary>
	public void client_load_all_cfg()
	{
		string fileName = configVerifyMgr.Ins.getConfigFullName(configVerifyMgr.Ins.svr_ver);
		string dbPath = Application.temporaryCachePath + "/" + fileName;
		string zipPath = dbPath + ".zip";
		if (File.Exists(zipPath))
		{
			if (theDB != null)
			{
				theDB.CloseSqlConnection();
				theDB = null;
			}
			ZipUtil.Unzip(zipPath, Application.temporaryCachePath);
			db_MD5 = configVerifyMgr.Ins.list_cfg.Count > 0 ? configVerifyMgr.Ins.list_cfg[configVerifyMgr.Ins.list_cfg.Count - 1].zipMd5 : string.Empty;
		}

		if (theDB == null)
		{
			theDB = new DbAccess("URI=file:" + dbPath);
		}

		createRoleConfig.Ins.loadConfig(theDB);
		// The battle's config: roles (heroes and monsters), areas and maps, and the config table
		// (born points ...), read once.
		if (mapBaseDB.Ins.dic_area_total.Count == 0)
		{
			roleDataDB.Ins.loadConfig(theDB);
			mapBaseDB.Ins.loadConfig(theDB);
			configDB.Ins.loadConfig(theDB);
			// The bag's item definitions and the experience of each role level.
			itemDataDB.Ins.loadConfig(theDB);
			roleDataDB.Ins.loadLvlExpConfig(theDB);
			// The quality-up rules a role's stats and next stage are read from.
			qualityUpRuleCfg.Ins.loadConfig(theDB);
			// The equipment and what raising it costs.
			equipDB.Ins.loadConfig(theDB);
			// The VIP tiers with the prices of the day's buys, and the goods bought with money.
			VIP_pcfg.ins.loadConfig(theDB);
			goodsDB.Ins.loadConfig(theDB);
			// The costs of the player's skill levels and qualities.
			skillConfig.Ins.loadConfig(theDB);
			// The daily tasks and achievements, and the union emblems.
			rewardDB.Ins.loadConfig(theDB);
			unionCfgDB.Ins.loadConfig(theDB);
			// The trials' campaigns and their trials (the trial: shilianSys), after the reward contents.
			shilianSys.Ins.loadConfig(theDB);
			// The broadcasts: the speaker's message and the server's announcements.
			xiaoLaBaCfg.Ins.loadConfig(theDB);
		}

		if (helpFunction.dic_sysc_handle.Count == 0)
		{
			helpFunction.init_sysc_net_handle();
		}
	}

	public SqliteDataReader execute_theDB_query(string sql)
	{
		return theDB.ExecuteQuery(sql);
	}

	/// <summary>
	/// First login data of the player: makes the hero that the later init replies fill in.
	/// </summary>
	public void init_me_net_data(js_game_user_login_data data)
	{
		theMe = new heroBase();
		update_me_net_data(data);
	}

	public void update_me_net_data(js_game_user_login_data data)
	{
		if (theMe == null)
		{
			return;
		}

		theMe.nickName = data.name;
		theMe.job = (job_ID)Convert.ToInt32(data.role);
		theMe.thisJob = theMe.job;
		theMe.lvl = Convert.ToInt32(data.level);
		theMe.exp = Convert.ToInt32(data.exp);
		theMe.coin = Convert.ToInt32(data.coin);
		theMe.sta = Convert.ToInt32(data.sta);
		theMe.diamond = Convert.ToInt32(data.diamond);
		theMe.merit = Convert.ToInt32(data.merit);
		theMe.repute = Convert.ToInt32(data.repute);
		theMe.fightSoul = Convert.ToInt32(data.soul);
		theMe.VipLevel = Convert.ToInt32(data.vip_level);
		theMe.yzCoin = data.yzCoin;
		theMe.unionScore = data.unionScore;
		theMe.guide_step = data.guide_step;
		theMe.star = data.star;
		theMe.qualityLvl = data.quaLvl;
		theMe.status = data.status;
		theMe.lastStaUpdateTime = Convert.ToInt32(data.lastStaUpdateTIme);
		if (data.createTime != null && data.createTime != string.Empty)
		{
			theMe.createTime = data.createTime;
		}

		theMe.send_ui_msg_me_update();
		// the top bar's balances, as heroBase redraws them after it changes them itself
		theMe.updateInfoToUI();
	}

	/// <summary>
	/// The player is in the game: the periodic sync and the hero's tick start.
	/// </summary>
	public void onLogin()
	{
		is_login = true;
		netSyncMgr.Ins.report_pack_send_time();
	}

	bool returnFromGame = false;

	/// <summary>
	/// Back from a battle scene: the main scene is loading, and its clientTest starts the client again.
	/// </summary>
	public void clientReturnFromGame()
	{
		returnFromGame = true;
	}

	/// <summary>
	/// A file-name-safe id of the current player on the current server.
	/// </summary>
	public string get_player_uuid()
	{
		int server_id = 0;
		serverInfo sinfo = serverListMgr.Ins.getCurServer();
		if (sinfo != null)
		{
			server_id = sinfo.id;
		}
		return server_id.ToString() + "_" + AccInfo.player_id;
	}

	/// <summary>
	/// Resets every game module and the pending requests, then goes back to the login screen.
	/// </summary>
	public void re_login_game(bool isRelogin)
	{
		if (!isRelogin)
		{
			return;
		}

		ModuleMgr.Ins.re_login_game();
		packMgr.Ins.clear();
		is_login = false;

		mainState.changeState(platformSys.Ins.is_develop ? "login" : "platformLogin");
	}

	/// <summary>
	/// Coming back from the background asks the server for what changed meanwhile.
	/// </summary>
	public void on_pause(bool pauseStatus)
	{
		is_pause = pauseStatus;
		if (!pauseStatus && is_login)
		{
			netSyncMgr.Ins.ask_send_sync_info();
		}
	}
}
