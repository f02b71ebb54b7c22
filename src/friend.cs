/*
 * Keeps the client's social state for a game (confirmed friends, pending invitations, outgoing
 * requests and a pool of support allies) and runs an AI alert behaviour for battle roles.
 * friendMgr's ask_* methods check local state, then send requests through gameModule or packMgr.
 * Static handle_* callbacks take the server return code and the sent packItem, and read the target
 * id back out of pack.P. They then call do_* methods that change dic_friends, dic_request_friend
 * or list_add_ask and refresh the UI through fnUpdateUI. supportSys merges eligible friends and
 * server-supplied mercenaries into two pools and reports to a GameObject through SendMessage.
 * AIAC_Alert moves a role between searching its alert range and fighting one target, once per
 * Execute call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All instance state is reached through the lazily created Ins singleton, because the static
/// handle_* callbacks have no instance of their own and must mutate the same dictionaries the ask_*
/// methods read.
/// </summary>
public class friendMgr  {

	/// <summary>
	/// Number of friend-slot extensions bought so far. It is loaded from the server's
	/// friend_max_add in handle_friendList, incremented by do_extend_friend, and used by both
	/// getFriendCountMax and getExtendFriendCost.
	/// </summary>
	public int thisExtendTimes; //附加总数
	public int maxFriendSentStaTimes = 1; //限定每日赠送体力值 
	public int friendSendStaCount= 1; //每个好友赠送多少体力
	public int maxFriendSupportTimes = 1;//每日点能到多少数量
	public int maxFrinedCount = 50;
	public int extendFriendCountCost = 10; //扩展好友数量花费多少钻石
	public int extendFriendCountOneTime = 1;//增加多少数量
	public int extendTimesMax = 10; //最多扩展次数

	/// <summary>
	/// Keyed by world id; addFriend refuses a key that is already present instead of letting
	/// Dictionary.Add throw.
	/// </summary>
	public Dictionary<int,friend> dic_friends = new Dictionary<int, friend>(); //已经是好友
	/// <summary>
	/// Incoming invitations keyed by the inviter's world id; an entry leaves when the invitation is
	/// accepted or ignored.
	/// </summary>
	public Dictionary<int,worldPlayer> dic_request_friend = new Dictionary<int, worldPlayer> (); //等待接受邀请的 玩家
	/// <summary>
	/// World ids this player has invited. handle_inviteFriend appends without checking for an
	/// existing entry, and remove_add_record drops only the first match.
	/// </summary>
	public List<int> list_add_ask = new List<int>(); //添加好友申请
	int oneTimesSupportFriendCount = 5; //支援 找5个

	/// <summary>
	/// Called with (current friend count, friend capacity) after an extension, an accepted
	/// invitation, or a deletion made while _UIMag is set.
	/// </summary>
	public UpdateFriendCount fnUpdateUI;

	/// <summary>
	/// Set only when a friend-list reply succeeds, and cleared by re_login_game. While it is true,
	/// ask_friend_list sends nothing.
	/// </summary>
	public bool is_init  = false;

	/// <summary>
	/// Together with CB_fun this names a SendMessage target for player-info replies. The message is
	/// sent after success and after failure, and skipped when either value is unset.
	/// </summary>
	public GameObject cb_updataplayerinfo;
	public string CB_fun = string.Empty;

	private static friendMgr _ins = null;

	public UIFriendMag _UIMag;
	public UIFriendMag UIMag {
		get{ return _UIMag;}
		set{_UIMag = value;}
	}


	public static friendMgr  Ins{
		get{
			if(_ins == null){
				_ins = new friendMgr();
			}
			return _ins;
		}
		
	}

	/// <summary>
	/// Price grows linearly with extensions already bought, e.g. baseValue 10, delta 5 and
	/// thisExtendTimes 2 give 10 + 5 * (2 + 1) = 25.
	/// </summary>
	public int getExtendFriendCost(){
		buyCfg b2_buy =  configDB.Ins.getConfig((int)cfgType.CFG_BUY) as buyCfg;
		int medicMax = b2_buy.friendCfg.buyPrice.baseValue + b2_buy.friendCfg.buyPrice.delta * (thisExtendTimes+1);

		return medicMax;
	}

	public void init_friend_cfg(){

	}



	/// <summary>
	/// Returns 1 for an existing friend, 2 for an outgoing request, 0 otherwise. The friend check
	/// runs first, so an id in both places yields 1.
	/// </summary>
	public int is_ask_add_friend(int world_id){
		bool f = is_friend (world_id);
		if (f) {
			return 1;
		}

		for (int i = 0, max = list_add_ask.Count; i < max; i++) {
			int thisWID = list_add_ask[i];
			if(world_id == thisWID){
				return 2;
			}
		}

		return 0;
	}


	/// <summary>
	/// Returns right after List.Remove, so the loop never continues over the shortened list with
	/// the stale max.
	/// </summary>
	public void remove_add_record(int w_id){

		for (int i = 0, max = list_add_ask.Count; i < max; i++) {
			int thisWID = list_add_ask[i];
			if(w_id == thisWID){
				list_add_ask.Remove(w_id);
				return ;
			}
		}

	}

	/// <summary>
	/// Each extension adds one slot on top of the VIP limit, e.g. VIP limit 20 with 3 extensions
	/// gives 23.
	/// </summary>
	public int getFriendCountMax(){
		return thisExtendTimes + Vip_Msg.ins.GetMax_Friendnum();
	}

	/// <summary>
	/// Both dictionaries are emptied before the request so the reply rebuilds them rather than
	/// merging into stale entries.
	/// </summary>
	public void ask_friend_list(){
		if (is_init) {
			return ;
		}
		dic_friends.Clear ();
		dic_request_friend.Clear ();
		gameModule.ask_friend_list ();
	}

	/// <summary>
	/// Resetting is_init lets the next ask_friend_list fetch the list again.
	/// </summary>
	public void re_login_game(){

		is_init  = false;
		dic_friends.Clear ();
		dic_request_friend.Clear ();

	}

	public  void  initFriends(IDictionary msg){


	}

	/// <summary>
	/// int.Parse throws FormatException for a non-numeric string and OverflowException outside int
	/// range.
	/// </summary>
	public bool is_friend(string uuid){
		int w_id = int.Parse (uuid);
		if (dic_friends.ContainsKey (w_id)) {
			return true;
		}
		return false ;
		
	}

	public bool is_friend(int uuid){
		int w_id = uuid;
		if (dic_friends.ContainsKey (w_id)) {
			return true;
		}
		return false ;
		
	}

	/// <summary>
	/// The `as` cast yields null when the pushed data is not a List&lt;object&gt;.
	/// </summary>
	public void sysn_net_friendInvite(object netData){
		
		List<object> friends = netData as List<object>;
		_do_add_invite(friends);
	}
	
	/// <summary>
	/// Each entry must be an IDictionary with a world_id. Inviters already pending are skipped so
	/// repeated pushes do not trigger addRequestFriend's duplicate error.
	/// </summary>
	public void _do_add_invite(List<object> inviters){
		for (int i = 0; i < inviters.Count; i++) {
			IDictionary Inviter = (IDictionary)inviters [i]; 
			int  world_id =  Convert.ToInt32(Inviter ["world_id"]);
			worldPlayer f = Ins.getWorldPlayer(world_id);

			if(f != null){ //已有的 跳过
				continue;
			}
			worldPlayer new_f = friendMgr.createFriendByInvite(Inviter);
			Ins.addRequestFriend(new_f);
		}
		
	}

	/// <summary>
	/// An empty list changes nothing. Ids already in dic_friends are skipped, so existing friend
	/// objects and their daily counters are kept rather than replaced.
	/// </summary>
	public void _do_friendAdd(List<object> friends){
		if (friends.Count > 0) { //同步好友列表
			
			for (int i = 0; i < friends.Count; i++) {
				IDictionary friendInfo = (IDictionary)friends [i]; 
				int  world_id =  Convert.ToInt32(friendInfo ["world_id"]);
				friend f = Ins.getFriend(world_id);

				if(f != null){ //已有的 跳过
					continue;
				}
				friend new_f = friendMgr.createFriend(friendInfo);
				Ins.addFriend(new_f);
			}
		
			
		}
	}

	public void sysn_net_friendAdd(object netData){
		
		List<object> friends = netData as List<object>;
		_do_friendAdd (friends);

	}

	/// <summary>
	/// Each element is converted to an int world id; ids not in dic_friends only produce an error
	/// log in do_delete_friend.
	/// </summary>
	public void sysn_net_friendDelete(object netData){
		 List<object> deletes = netData as List<object>;

		 for (int i = 0,max = deletes.Count; i < max; i++) {
			int world_id =  Convert.ToInt32(deletes [i]);
			Ins.do_delete_friend(world_id);
		}
	}



	public void sysn_net_friendSta(object netData){

	}

	public bool addFriend(friend f){

		if (dic_friends.ContainsKey (f.world_uuid)) {
			Debug.LogError("好友列表里已经有该好友");
			return false;
		}
		dic_friends.Add (f.world_uuid,f);
		return true;
	}

	public bool addRequestFriend(worldPlayer p){
		if (dic_request_friend.ContainsKey (p.world_uuid)) {
			Debug.LogError("好友请求列表中有该玩家");
			return false;
		}
		dic_request_friend.Add (p.world_uuid,p);
		return true;
	}


	public void ask_inviteFriend(int uuid){

		gameModule.ask_inviteFriend (uuid);

	}

	/// <summary>
	/// Forwards only when the id is still pending. handle_receiveInvitation later expects pack.P to
	/// read "uuid,code", with 1 meaning accept and 2 meaning ignore.
	/// </summary>
	public void ask_receiveInvitation(int uuid , int code){

		worldPlayer friend = getWorldPlayer(uuid);

		if (friend == null) {
			Debug.LogError("接受邀请错误 id： " + uuid);
			return ;
		}

		gameModule.ask_receiveInvitation (uuid , code);
		
	}

	/// <summary>
	/// Only known friends are sent; unlike send and receive stamina, no loading indicator is
	/// started, matching handle_deleteFirend, which does not stop one.
	/// </summary>
	public void ask_deleteFirend(int uuid){
	
		friend friendInst = getFriend (uuid);
		if (friendInst == null) {
			Debug.LogError("删除好友 错误 id： " + uuid);
			return ;
		}
		
		gameModule.ask_deleteFirend (uuid);
	
	}

	/// <summary>
	/// StartLoading here is balanced by the StopLoading call at the top of handle_sendSta.
	/// </summary>
	public void ask_sendSta(int uuid){
		
		friend friendInst = getFriend (uuid);
		if (friendInst == null) {
			Debug.LogError("赠送体力 错误 id： " + uuid);
			return ;
		}

		Loading.Ins.StartLoading ();
		gameModule.ask_sendSta (uuid);
	}

	public void ask_receiveSta(int uuid){
		friend friendInst = getFriend (uuid);
		if (friendInst == null) {
			Debug.LogError("接受邀请错误 id： " + uuid);

			return ;
		}

		Loading.Ins.StartLoading ();
		gameModule.ask_receiveSta (uuid);		
	}

	public void ask_extendFriendCount(){
		gameModule.ask_extendFriendCount ();
	}

	public void ask_qiecuo_over(int world_id , int  is_vic){
		gameModule.ask_qiecuo_over (world_id,is_vic);
	}

	public void notify_theMe_lvl_up(){

	}

	/// <summary>
	/// TryGetValue leaves f as null when the id is absent, so callers test for null rather than
	/// catching KeyNotFoundException.
	/// </summary>
	public friend getFriend(int uuid){

		friend f = null;
		dic_friends.TryGetValue (uuid,out f);
		return f;
	}

	public worldPlayer getWorldPlayer(int uuid){

		worldPlayer f = null;
		dic_request_friend.TryGetValue (uuid,out f);
		return f;

	}
	
	/// <summary>
	/// Unknown ids are ignored; the counter raised here is what getCanSupportFriends compares
	/// against 1.
	/// </summary>
	public void update_friend_support_times(int world_id){
		friend f = getFriend (world_id);
		if (f != null) {
			f.thisDaySupportTimes ++;
		}
		
	}
	
	/// <summary>
	/// Keeps only friends with no support used today and sorts them by role level, highest first:
	/// right minus left makes levels 10, 30, 20 come out as 30, 20, 10.
	/// </summary>
	public List<friend> getCanSupportFriends(){
		List<friend> friends = new List<friend>();
		foreach (KeyValuePair <int , friend> f in dic_friends) {
			if(f.Value.thisDaySupportTimes < 1){
				friends.Add(f.Value);
			}

			
		}

		friends.Sort((left,right) => {
			return right.player.lvl - left.player.lvl;
		});

		return friends;
	}


	/// <summary>
	/// Only bumps the local count and refreshes the UI; the server has already confirmed the
	/// purchase by the time handle_extendFriendCount calls this.
	/// </summary>
	public void do_extend_friend(){
		int  cost = Ins.getExtendFriendCost ();

		thisExtendTimes ++;
		fnUpdateUI(dic_friends.Count , getFriendCountMax () );
	}
	
	/// <summary>
	/// On success pack.P holds the queried world id. The first element of worldInfo supplies the
	/// hero list and captain, and is_init_baby is set so ask_world_player_info will not request
	/// this friend again.
	/// </summary>
	public void do_firiend_player_info(int succ,IDictionary netMsg, packItem pack){
		if (succ == 0) {
			string w_id = pack.P;
			int  world_id = int.Parse(w_id);
			
			friend f = Ins.getFriend(world_id);
			if(f == null){
				Debug.LogError("查询好友信息错误/....");
				return ;
			}

			List<object > baby  = netMsg["worldInfo"] as List<object>;
			object info = baby[0];
			IDictionary player = info as IDictionary;

			List<object> heros = (List<object>) player ["hero"];
			f.init_baby (heros);
			f.is_init_baby = true;

			int captain = Convert.ToInt32(player["captain"]);
			f.SetCaptain(captain);
		}else{
			Debug.LogError("查询玩家错误:  "+ succ );
		}
		
		if(cb_updataplayerinfo != null && CB_fun != string.Empty){
			cb_updataplayerinfo.SendMessage(CB_fun,SendMessageOptions.DontRequireReceiver);
		}
	}


	/// <summary>
	/// Also drops the id from the outgoing-request list. The UI panel reset and count refresh
	/// happen only when _UIMag is set.
	/// </summary>
	public void do_delete_friend(int id){
		if (dic_friends.ContainsKey (id)) {
			dic_friends.Remove(id);
			remove_add_record(id);
			if(_UIMag != null){
			 _UIMag.CurrentPanel = 0;
				
				fnUpdateUI(dic_friends.Count , getFriendCountMax () );
			}
			}else{
				Debug.LogError("该好友已经删除ID: " + id );
			
		}
	}

	/// <summary>
	/// Turns the pending worldPlayer into a friend, then removes it from the pending dictionary so
	/// it is not shown as both.
	/// </summary>
	public void do_receiveInvitation(int wID){
		
		worldPlayer p = Ins.getWorldPlayer(wID);
		friend f = new friend(p);
		addFriend(f);
		dic_request_friend.Remove(wID);

		fnUpdateUI( dic_friends.Count , getFriendCountMax ());
	}
	

	/// <summary>
	/// Builds a friend from a server record: role and quality map to a role id through
	/// net_id_to_role_id, then equipment, skills and heraldry are applied, and the daily counters
	/// sta_r, supp and sta_p are copied.
	/// </summary>
	public static friend createFriend(IDictionary f){
		friend  r =  new friend();
		r.world_uuid  = Convert.ToInt32(f["world_id"]);

		int  sid = Convert.ToInt32( f["role"]); 
		int  lvl = Convert.ToInt32( f["level"]); 
		int  quality = 2; 
		quality = Convert.ToInt32(f["quality"]); 
		
		int cid =  helpFunction.net_id_to_role_id( sid , quality);
		int  qlvl = Convert.ToInt32( f["qlevel"]); 
		
		r.player = helpFunction.createRole( cid , qlvl , lvl);
		IDictionary equip = (IDictionary)f["equip"];
		r.player._init_equipList(equip);
		IDictionary skill = (IDictionary)f["skill"];
		r.player._init_skillList(skill);

		object hallow = f["hallow"];
		heraldryBase heraldry = helpFunction.create_herldry_form_msg(hallow);

		r.init_heraldry (heraldry);


		r.player.nickName = Convert.ToString( f["name"]);
		r.fightValue = Convert.ToInt32( f["combat_point"]); 
		r.thisDayLeftPullStaTimes = Convert.ToInt32( f["sta_r"]); 
		r.thisDaySupportTimes = Convert.ToInt32( f["supp"]); 
		r.thisDaySendStaCount = Convert.ToInt32( f["sta_p"]); 

		return r ;
	}

	/// <summary>
	/// Same role construction as createFriend, but without heraldry or any daily counters, since an
	/// inviter is not yet a friend.
	/// </summary>
	public static worldPlayer createFriendByInvite(IDictionary f){
		worldPlayer  r =  new worldPlayer();

		r.world_uuid = Convert.ToInt32(f ["world_id"]);

		int sid = Convert.ToInt32 (f ["role"]); 
		int lvl = Convert.ToInt32 (f ["level"]);
		int quality = 2;
		quality = Convert.ToInt32 (f ["quality"]);

		int qlvl = Convert.ToInt32 (f ["qlevel"]); 
		int cid = helpFunction.net_id_to_role_id (sid , quality ); 
		 
		
	
		r.player = helpFunction.createRole (cid, qlvl, lvl);
		IDictionary equip = (IDictionary)f ["equip"];
		r.player._init_equipList (equip);
		IDictionary skill = (IDictionary)f["skill"];
		r.player._init_skillList(skill);

		r.player.nickName = Convert.ToString(f["name"]);
		r.fightValue = Convert.ToInt32(f["combat_point"]); 
		return r ;

	}
	
	public static friend createSupport(IDictionary s){
		return null;

	}
	//查询好友队伍信息
	public friend ask_world_player_info(friend f){
		// When the team is not yet loaded, this queues a worldInfoWithId request carrying the
		// world id in P and returns null. The caller must wait for handle_firiend_player_info;
		// once loaded, it returns f directly.
		if (!f.is_init_baby) {
			int packID = packMgr.Ins.applyPackID();
			packItem pk = new packItem();
			pk.id = packID;
			pk.M = "player";
			pk.A = "worldInfoWithId";

			pk.P = f.world_uuid.ToString();
			pk.setCallBack(handle_firiend_player_info);
			
			packMgr.Ins.limitSendPack(pk);
			Loading.Ins.StartLoading();
			return null;
		}
		return f;

	}
	
	/// <summary>
	/// On success, marks the list initialised and reads the extension count through a string parse.
	/// It then adds friends before inviters. Only return code 1 shows a notice; other failures are
	/// silent.
	/// </summary>
	public static void handle_friendList(int returnCode , IDictionary d ,packItem pack){
		if (returnCode == 0) { 
			Ins.is_init = true;

			IDictionary info = (IDictionary)d["my_info"];

			string maxExStr = Convert.ToString( info["friend_max_add"]); 
			Ins.thisExtendTimes = int.Parse( maxExStr);


			List<object> friends = (List<object>)d ["friends"];
			Ins._do_friendAdd(friends);

			List<object> add_friends = (List<object>)d ["inviters"]  as List<object>;
			Ins._do_add_invite(add_friends);

		}else {

			switch (returnCode) {  
			case 1: NoticeMsg.Ins.CallNoticeMsg1Prefab ("FC1"); break;  //网络错误
			}
		}
		     
	}

	/// <summary>
	/// On success, the invited id is read back from pack.P. Failure codes 1 to 6 map in order to
	/// notices DT48 to DT53.
	/// </summary>
	public static void handle_inviteFriend(int returnCode , IDictionary d ,packItem pack){

		Loading.Ins.StopLoading();
		if (returnCode == 0) {  
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT47");  
			
			string w_id = pack.P;
			int uuid = int.Parse(w_id);
			
			friendMgr._ins.list_add_ask.Add(uuid);
			Debug.Log(  "添加好友成功，等待好友验证" ); 
			
		}else{
			switch (returnCode) {  
			case 1: NoticeMsg.Ins.CallNoticeMsg1Prefab("DT48");break;  
			case 2: NoticeMsg.Ins.CallNoticeMsg1Prefab("DT49"); break;  
			case 3: NoticeMsg.Ins.CallNoticeMsg1Prefab("DT50"); break;  
			case 4: NoticeMsg.Ins.CallNoticeMsg1Prefab("DT51");break;  
			case 5: NoticeMsg.Ins.CallNoticeMsg1Prefab("DT52"); break;  
			case 6: NoticeMsg.Ins.CallNoticeMsg1Prefab("DT53"); break;  
			}
			
			Debug.LogError( "邀请好友失败"); 
		}
		
	}
	
	/// <summary>
	/// Accept turns the pending player into a friend; ignore just removes the pending entry. Any P
	/// that does not split into exactly two parts is only logged.
	/// </summary>
	public static void handle_receiveInvitation(int returnCode , IDictionary d ,packItem pack){

		Loading.Ins.StopLoading();
		if (returnCode == 0) {
			
			string w_ids = pack.P;
			string[] ids = w_ids.Split(',');
			if(ids.Length == 2){
				int uuid = int.Parse(ids[0]);
				int code = int.Parse(ids[1]);
				if(code ==1){//同意
					Ins.do_receiveInvitation(uuid);
					
				}else if (code == 2 ){ //ignore 
					
					Ins.dic_request_friend.Remove(uuid);
					
				}
			}else{
				Debug.LogError("添加好友数据包错误");
			}
			
		}else{
			Debug.LogError( "接受邀请好友好友失败"); 
			switch (returnCode) {  
			case 1: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC1"); break;  //自己好友位置 已经满了
			case 2: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC2"); break;  //自己好友位置 已经满了
			case 3: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC3"); break;  
			case 4: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC4"); break;  
			case 5: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC5"); break;  
			case 6: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC6"); break;  //已经是好友了
			case 7: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC7"); break;  //别人 好友的位置 满了
			}
		}
		
		
	}

	/// <summary>
	/// The deleted id comes from pack.P, so the local removal applies to the id that was actually
	/// requested.
	/// </summary>
	public static void handle_deleteFirend(int returnCode , IDictionary d ,packItem pack){
		
		if (returnCode == 0) {  
			string w_id = pack.P;
			int uuid = int.Parse(w_id);
			
			Ins.do_delete_friend(uuid);

		}else{
			switch (returnCode) {  
			case 1: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC1"); break;  
			case 2: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC8"); break;  
			}
			
		}
	}

	/// <summary>
	/// The loading indicator is stopped before the return-code check so that a failure does not
	/// leave it running.
	/// </summary>
	public static void handle_sendSta(int returnCode , IDictionary d ,packItem pack){
		
		Loading.Ins.StopLoading();
		if (returnCode == 0) {  
			string w_id = pack.P;
			int uuid = int.Parse(w_id);
			
			friend friendInst = Ins.getFriend (uuid);
			if (friendInst == null) {
				Debug.LogError("赠送体力 错误 id： " + uuid);
				return ;
			}

			friendInst.notify_sendSta_to_other();

		}else{
			switch (returnCode) {  
			case 1: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC1"); break;  
			case 2: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC8"); break; //对方已经是你好友了 
			case 3: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC9"); break;  //赠送体力 不存在
			}
			
		}
	}

	/// <summary>
	/// On success the player gains resource id 5 in the amount friendSendStaCount, 1 by default,
	/// after the friend records the receipt.
	/// </summary>
	public static void handle_receiveSta(int returnCode , IDictionary d ,packItem pack){

		Loading.Ins.StopLoading();
		if (returnCode == 0) {  
			string w_id = pack.P;
			int uuid = int.Parse(w_id);
			
			friend friendInst = Ins.getFriend (uuid);
			if (friendInst == null) {
				Debug.LogError("赠送体力 错误 id： " + uuid);
				return ;
			}
			
			friendInst.notify_receiveSta_To_me();

			int num = Ins.friendSendStaCount;
			dotaClient.Ins.theMe.do_add_resource_by_id(5,num);

			//资源类型： 0 金币 1 钻石 2 花魄 3企业贡献值 4工会资金 5体力
			
		}else{
			switch (returnCode) {  
			case 1: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC1"); break;  
			case 2: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC8"); break; //对方已经是你好友了 
			case 3: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC10"); break;  //已经领取体力
			case 4: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC11"); break;  //你没有赠送体力
			}
			
		}
	}



	/// <summary>
	/// Only success changes state, through do_extend_friend. Codes 1 and 2 show FC12 and FC13.
	/// </summary>
	public static void handle_extendFriendCount(int returnCode , IDictionary d ,packItem pack){
		
		Loading.Ins.StopLoading();
		if (returnCode == 0) {  
			
			Ins.do_extend_friend();
			
		}else{
			switch (returnCode) {  
			case 1: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC12"); break;  
			case 2: NoticeMsg.Ins.CallNoticeMsg1Prefab("FC13"); break;
			}
			
		}
	}

	public static void handle_qiecuo_over ( int returnCode , IDictionary d ,packItem pack){
		
	}

	/// <summary>
	/// Stops the loading indicator started by ask_world_player_info before processing the reply.
	/// </summary>
	public static void handle_firiend_player_info(int returnCode,IDictionary d ,packItem pack){

			Loading.Ins.StopLoading ();
			Ins.do_firiend_player_info (returnCode, d, pack);
		
	}

}





/// <summary>
/// Lazily created singleton that gathers support candidates: own eligible friends and mercenaries
/// from the server.
/// </summary>
public class supportSys {
	public  GameObject CB_obj ;
	public  Dictionary<int , friend> dic_supports = new Dictionary<int, friend>(); //系统好友池子
	public  Dictionary<int , worldPlayer> dic_world_supports = new Dictionary<int,  worldPlayer>(); //其他服务器好友池子 worldPlayer  -- friend
	/// <summary>
	/// Filled only through selectSupport and emptied by clearFriednSupport.
	/// </summary>
	public List<worldPlayer> list_supports = new List<worldPlayer>(); //最前面俩个 是 自己选取的
	
	public int refleshSupportCoin = 100;

	public string CB_Fun  = string.Empty;

	private static supportSys _ins = null;
	public static supportSys  Ins{
		get{
			if(_ins == null){
				_ins = new supportSys();
			}
			return _ins;
		}
		
	}
	
	
	/// <summary>
	/// Both pools are emptied first so the reply's Dictionary.Add calls do not hit keys left from
	/// an earlier request.
	/// </summary>
	public void ask_support(packItemCallback pk ){

		dic_supports.Clear ();//清空好友池子
		dic_world_supports.Clear ();

		gameModule.ask_support();
	
	}
	

	
	/// <summary>
	/// Adds friends with support left today, skipping ids already pooled.
	/// </summary>
	public void getFriendSupports(){
		
		List<friend> friends = friendMgr.Ins.getCanSupportFriends ();
		for (int i = 0; i< friends.Count; i++) {
			friend f = friends [i];
			if(dic_supports.ContainsKey( f.world_uuid )){
				
			}else{
				dic_supports.Add(f.world_uuid,f);
			}
		}
	}
	
	/// <summary>
	/// Leaves dic_world_supports untouched; only the friend pool and the selection list are
	/// cleared.
	/// </summary>
	public void clearFriednSupport(){
		dic_supports.Clear ();
		list_supports.Clear ();
	}

	public void selectSupport(worldPlayer player ){
		list_supports.Add (player);
	}


	/// <summary>
	/// On success, friends are pooled first, then each mercenary with coin_need as its employPrice.
	/// Dictionary.Add throws if one reply repeats a world id. The callback gets argument 1 on
	/// success, and on failure is sent with no argument and RequireReceiver.
	/// </summary>
	public static void handle_support(int returnCode , IDictionary d ,packItem pack){

		if (returnCode == 0) {  
			Ins.getFriendSupports();  //添加当前的好友
			List<object> invite = (List<object>)d ["mercenaryInfos"];
			for (int inv = 0; inv < invite.Count; inv++) {

				IDictionary f = (IDictionary)invite[inv]; 

				pkPlayer p = helpFunction.create_world_player_form_msg(f);
				int priceSup = Convert.ToInt32(f["coin_need"]); 
				p.employPrice = priceSup;
				Ins.dic_world_supports.Add(p.world_uuid,p );

			}

			if( Ins.CB_obj != null &&  Ins.CB_Fun != string.Empty){
				Ins.CB_obj.SendMessage(Ins.CB_Fun,(object)1);
			}

		}else{
			Debug.LogError("呼叫雇佣兵信息错误");
			Ins.clearFriednSupport();
			if( Ins.CB_obj != null &&  Ins.CB_Fun != string.Empty){
				Ins.CB_obj.SendMessage(Ins.CB_Fun,SendMessageOptions.RequireReceiver);
			}
		}
	}

}

/// <summary>
/// Snapshot of another player: identity, fight value, main role and the heraldry applied to that
/// role.
/// </summary>
public class worldPlayer {
	public int world_uuid; //好友id map["friend"]["world_id"]  ; //全服好友watch id
	public int fightValue; //战力

	public int employPrice;
	
	public string union_name; //工会名称
	
	public normalRoleBase player; //角色
	public heraldryBase heraldry ;//神器

	public int win; //胜利次数
	public List<normalRoleBase> list_xhb = new List<normalRoleBase>();
	
	/// <summary>
	/// The hire price is set equal to the fight value.
	/// </summary>
	public void calcEmployPrice(){
		employPrice = fightValue;
		
	}
	
	public virtual void Release(){
		if (player != null) {
			player.Release ();
		}
	}

	/// <summary>
	/// Storing the heraldry immediately reapplies its equipment bonuses to the role.
	/// </summary>
	public void init_heraldry(heraldryBase cur){
		heraldry = cur;
		_reflash_pk_prop ();
	}

	/// <summary>
	/// Wraps the single role in a one-member team so the team-wide apply call can be reused; it
	/// does nothing when no heraldry is set.
	/// </summary>
	public virtual void _reflash_pk_prop(){ //把神器 效果放在英雄身上
		if (heraldry != null) {
			List<normalRoleBase> team = new List<normalRoleBase> ();
			team.Add (player);
			godEquipSys.Ins.apply_godEquip_prop_to_team (heraldry.list_equip, team);
		}

	}

	/// <summary>
	/// Computed live from the role, independent of the stored fightValue field.
	/// </summary>
	public int GetFightValue(){
		return player.getFight();
	}


}

public class AIAC_Alert : AIActionRoot {

	public lgRoleAIMag My_AiMag ; // 好与ai 交互的数据

	/// <summary>
	/// These modes are fixed, so this action always moves with NoMove and searches targets in alert
	/// mode.
	/// </summary>
	AIRoleActionMode_ My_ActionMode = AIRoleActionMode_.AC_Alert;
	AIMoveMode_ My_MoveMode = AIMoveMode_.NoMove;
	AIChooseRoleMode_ My_ChooseRoleMode = AIChooseRoleMode_.InAlert;
	public AIActionBelong_ My_ActionBelong;
	
	/// <summary>
	/// True while the action is committed to a target; Execute and ThinkOnce branch on it.
	/// </summary>
	bool IsInFright = false;

	AIAC_Move My_MoveControl;

	lgTrunFrilBase My_TrunFril;

	public lgRoleAIMag AttackTarget; 

	float m_AlertView;

	/// <summary>
	/// Helpers are created once and reused on re-entry. Both get the AI manager before
	/// My_MoveControl.Enter runs, and the alert attack sort is set to 0, whereas a FightNull
	/// message sets it to 1.
	/// </summary>
	public override void Enter( ){
		if (My_MoveControl == null) {
			My_MoveControl = new AIAC_Move();
		}
		if (My_TrunFril == null) {
			My_TrunFril = new lgTrunFrilBase();
		}
		m_AlertView = My_AiMag.MyLogic.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView);
		My_MoveControl.My_AiMag = My_AiMag;
		My_MoveControl.My_MoveMode = My_MoveMode;
		My_TrunFril.My_AiMag = My_AiMag;
		My_MoveControl.Enter ();

		lgAIFunS.inst.SetRoleAlertAttackSort (My_AiMag.MyLogic ,0.0f );
	}
	 
	public override void Execute(  float passTime ){// EXC 主要执行


		// While not casting a skill, a fight ends as soon as the current target is no longer
		// hostile, which also clears the logic's target and the turn check.
		if ( My_AiMag.MyLogic.MyAction != enuBaseRoleAction.braSkill  && IsInFright &&  My_AiMag.MyLogic.attackTarget != null
		    && My_AiMag.MyLogic.checkTargetRelative( My_AiMag.MyLogic.attackTarget ) != xdRolePropSpc.enuXdCampState.against ) {
			IsInFright = false;
			AttackTarget = null;
			My_AiMag.AttackTarget = AttackTarget;
			My_TrunFril.b_CheckTrunFril = false;
			My_AiMag.MyLogic.chooseTarget(null);
		}
		if (!IsInFright) {

			// An existing non-allied target is adopted first. Its lgRoleAIMag comes from the
			// target's GameObject, or else from the AI object registry by its footMan name.
			if( My_AiMag.MyLogic.attackTarget!= null  &&  My_AiMag.MyLogic.checkTargetRelative( My_AiMag.MyLogic.attackTarget )!=xdRolePropSpc.enuXdCampState.alliance ){
				AttackTarget = My_AiMag.MyLogic.attackTarget.gameObject.GetComponent<lgRoleAIMag>();
				if ( AttackTarget == null ) {
					AttackTarget = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj( My_AiMag.MyLogic.attackTarget.footMan.name );
				}
				My_AiMag.AttackTarget = AttackTarget;
				IsInFright = true;
			} else {
				// 警戒范围内寻找目标
				targetlist = lgAIFunS.inst.ChooseRole(My_AiMag, My_ChooseRoleMode , ref targetlist );

				// Roles whose InBSId falls outside 1 to 15 search again with the extended
				// InAlertAdd mode up to InAlertAddDis, and repeat the normal alert search if that
				// finds nobody. The first entry of the resulting list becomes the target.
				if( targetlist.Count > 0 ){

					if( My_ChooseRoleMode == AIChooseRoleMode_.InAlert ){

						if( My_AiMag.InBSId < 1 || My_AiMag.InBSId > 15 ){// 不准 小怪之间相互打

							lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlertAdd, lgAIFunS.inst.InAlertAddDis , ref targetlist );
							if( targetlist.Count == 0 ){
								lgAIFunS.inst.ChooseRole(My_AiMag, My_ChooseRoleMode , ref targetlist );
							}
						}
					}


					AttackTarget = targetlist[0];
					My_AiMag.AttackTarget = AttackTarget;
					My_AiMag.MyLogic.setActionAttack (targetlist[0].MyLogic.footMan);
					IsInFright = true;
				}
			}
		} else {
			// A dead target or a cleared logic target both end the fight, but only the death case
			// calls SetStopFight and resets the turn check.
			if( AttackTarget!= null && lgAIFunS.inst.CheckRoleNowDie( AttackTarget.MyLogic ) ) {
				AttackTarget = null;
				My_AiMag.AttackTarget = AttackTarget;
				My_AiMag.SetStopFight();
				IsInFright = false;
				My_TrunFril.b_CheckTrunFril = false;
			}
			if( IsInFright && My_AiMag.MyLogic.attackTarget == null ){
				AttackTarget = null;
				My_AiMag.AttackTarget = null;
				IsInFright = false;
			}
		}
		// Movement runs every frame, whether or not a fight state changed above.
		My_MoveControl.Execute();
	}

	/// <summary>
	/// For non-player roles in a fight, the first call only arms the turn check. Later calls may
	/// switch to the target My_TrunFril suggests, but only when it is non-null and different.
	/// </summary>
	public override void ThinkOnce(){
		if (!My_AiMag.b_IsPlayer&&IsInFright) {
			if(!My_TrunFril.b_CheckTrunFril){
				My_TrunFril.b_CheckTrunFril = true;
			}else{
				lgRoleAIMag TempTarg = My_TrunFril.ThinkOnce ();
				if(TempTarg!= null && AttackTarget!=TempTarg ){
					AttackTarget = TempTarg;
					My_AiMag.AttackTarget = TempTarg;
					My_AiMag.MyLogic.setActionAttack (TempTarg.MyLogic.footMan);
				}
			}
		}

		My_MoveControl.ThinkOnce ();

	}

	/// <summary>
	/// Schedules this action for destruction with no delay when the AI leaves the alert state.
	/// </summary>
	public override  void Exit(){
		Destroy (this, 0.0f);
	}



	/// <summary>
	/// UpdataAttackTarget copies the manager's target into this action. FightNull fully stops
	/// fighting and resets the turn check when the helper exists.
	/// </summary>
	public override void DoMessage ( AiActionMsg_ thismsg ){
		switch (thismsg.MsgType) {
		case "UpdataAttackTarget":
			AttackTarget = My_AiMag.AttackTarget;
			break;
		case "FightNull":
			lgAIFunS.inst.SetRoleAlertAttackSort (My_AiMag.MyLogic , 1.0f );
			AttackTarget = null;
			My_AiMag.AttackTarget = AttackTarget;
			My_AiMag.SetStopFight();
			IsInFright = false;

			if(My_TrunFril != null  ){
				My_TrunFril.b_CheckTrunFril = false;
			}
			break;
		}
	}

}
