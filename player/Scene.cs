// The Unity player's scene data, as far as the client reads it: which scripts the start scene's
// objects and the prefabs the code instantiates carry. Their references are set by Program.Wire;
// every other scene or prefab object is made by the engine stand-in on first use.
using System.Collections.Generic;

namespace Player
{
    public static class Scene
    {
        public class Entry
        {
            public string Path;
            public string[] Scripts;
            public bool Active = true;
        }

        // Scene objects in load order: MainGameLogic (clientTest) first, as the scripts' Awake look it
        // up; UIMgr shows one panel at a time once the client runs.
        // The level that holds them, loaded again after a battle (xdBattleSceneLeader.startMainScene).
        public const string Main = "mainScene";
        public static readonly List<Entry> Objects = new List<Entry>
        {
            // with the two broadcast tickers the fight pauses (fightState), found there as UIInventoryLeftMag finds them,
            // the battle leader the dungeon screen sends loadBattleScene to (UIDUInfoMag.zoneMgr), and the four
            // sound sources of the music player there (lgMusicPlayMag)
            new Entry { Path = "MainGameLogic", Scripts = new[] { "clientTest", "xiaoLaBaShowMgr", "xiaoLaBaSysShow", "xdBattleSceneLeader",
                "UnityEngine.AudioSource", "UnityEngine.AudioSource", "UnityEngine.AudioSource", "UnityEngine.AudioSource",
                // the new player's guide, beside the battle leader it sends its first fight to (lgTrainingMag.StartTrainById,
                // xdBattleSceneLeader.loadBattleScene and NoticeMsg look for it here)
                "lgTrainingMag" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_SelAvatar", Scripts = new[] { "selRolePack" } },
            // the job buttons createRoleMgr.initSelUI clicks (selRolePack.bt_fighter, bt_wizard, bt_shooter)
            new Entry { Path = "UI Root (2D)/UI_Panle_SelAvatar/bt_fighter", Scripts = new[] { "btFighterSelClick" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_SelAvatar/bt_wizard", Scripts = new[] { "btWizardSelClick" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_SelAvatar/bt_shooter", Scripts = new[] { "btShooterSelClick" } },
            // the main screen's panels its buttons open (UIIndexPanelLogic.ActiveButtonControlObjList, by
            // ButtonFuncList_): the bag 4, the summons 13, the mail window 14, the mall 15, the daily quests 18;
            // before the main screen, whose mail module (lgMailMag) and mall (MyMallMag) are these
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList4", Scripts = new[] { "UIInventoryMag" }, Active = false },
            // the bag's detail panel of the chosen cell (UIInventoryLeftMag.Ins)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList4/Panel_Left", Scripts = new[] { "UIInventoryLeftMag" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList13", Scripts = new[] { "SummonHero" }, Active = false },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList14", Scripts = new[] { "lgMailUiMag" }, Active = false },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList15", Scripts = new[] { "lgMallMag" }, Active = false },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList18", Scripts = new[] { "UITaskMag" }, Active = false },
            // the camp menu (function 9), whose sixth panel is the friends list (UICampMag.Panel_List, its badge)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9", Scripts = new[] { "UICampMag" }, Active = false },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Panel_List5", Scripts = new[] { "UIFriendMag" }, Active = false },
            // the player's panel (function 0) and, in it, the skill list (skill_ui_pack) whose items and buttons
            // raise a skill's level or quality (do_skill_reinforce_click, do_skill_upgrade_click)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList0", Scripts = new[] { "lgMyAvatarMag" }, Active = false },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList0/Panel_Skill", Scripts = new[] { "skill_ui_pack" } },
            // the heroes' list (function 6), which its Start hides until opened
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList6", Scripts = new[] { "lgHeroListPlanMag" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index", Scripts = new[] { "UIIndexPanelLogic", "accInfoMgr", "lgMailMag" } },
            // its login reward button (UIIndexPanelLogic.Login_RewardBtn), which opens the login days' window
            // (uiChongzhijiangliClick, openSort 0), and the activities button (CB_OpenHuodong)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/Login_RewardBtn", Scripts = new[] { "uiChongzhijiangliClick" } },
            // its expedition panel (UIDungeonMag.MyyuanzhenMag on obj_Yuanzhen, which CheckYzFinish shows), hidden until its
            // button opens it; before the dungeon screen, whose reference finds it there
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_Yuanzhen", Scripts = new[] { "lgyuanzhenMag" }, Active = false },
            // the dungeon screen's normal and elite tabs (UIDungeonMag.DuTypeBt), whose ItemButton switches them
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/DuTypeBt0", Scripts = new[] { "lgInfoItem" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/DuTypeBt1", Scripts = new[] { "lgInfoItem" } },
            // the dungeon screen, the index panel's function 1 (ButtonFuncList_.Dungeon) that the main screen opens
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1", Scripts = new[] { "UIDungeonMag" }, Active = false },
            // the hero screen (function 7), whose bottom bar the dungeon screen shows, and the relationship
            // button its lgHeroMag.Start looks up by name; started with the scene (lgHeroMag.Ins), as the hero
            // list's cards open it through that
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList7", Scripts = new[] { "lgHeroMag" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList7/4BT_Relationship", Scripts = new string[0] },
            // its three team heroes' buttons (lgHeroMag.lg3HeroButtonMagCS), hidden at load: their Start registers with the
            // signed-in player (lgCheckUpdate.Ini)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList7/lg3HeroButtonMagCS", Scripts = new[] { "lg3HeroButtonMag" }, Active = false },
            // the hero screen's break-down prompt (HeroDecomposeMsg.Ins: set in its Start, which hides it)
            new Entry { Path = "UI Root (2D)/Panel_HeroDecompose", Scripts = new[] { "HeroDecomposeMsg" } },
            // the hero screen's star-up window (UpStarMag.Ins, set in its Awake; lgHeroMag.CB_Upstar opens it)
            new Entry { Path = "UI Root (2D)/Panel_UpStar", Scripts = new[] { "UpStarMag" } },
            // the equipment screen (function 20) its equipment button opens beside the hero (Panel_Equipment): the slot
            // list, the worn piece's panel, the bag's pieces for a slot, the level and star windows, which reach each other
            // by class name once their Start ran (BaseItem), with the parts they open and close by and their buttons
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20", Scripts = new[] { "Panel_Equipment" } },
            // the stat changes a piece makes, popping up one by one (lgPopNumEffect.Ins, Panel_Equipment.ShowPropertyChange),
            new Entry { Path = "UI Root (2D)/PopNumEffect/Label_Prefeb/Label", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/PopNumEffect", Scripts = new[] { "lgPopNumEffect" } },
            // and the word a star up shows (lgUpWordEffect.Ins, EquipmentUpStar.UpStarSuccess)
            new Entry { Path = "UI Root (2D)/UpWordEffect", Scripts = new[] { "lgUpWordEffect" } },
            // the parts of the slot and row templates and panels they pick out by name (their widgets added on first
            // lookup; named here, a script would stand for every field of its type, see Holds)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Right/EquipmentRight_Item0/Icon", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Left/Panel_Alpha", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Left/Panel_Detail/UIGrid", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose/Panel_ListDrag", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose/EquipmentBag_Item0/Icon", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose/EquipmentBag_Item0/4BT_Equip", Scripts = new[] { "UnityEngine.BoxCollider" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose/EquipmentBag_Item0/Label_Name", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose/EquipmentBag_Item0/Label_Lv", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose/EquipmentBag_Item0/UpPivot", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose/EquipmentBag_Item0/DownPivot", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpLevel/Content/UIGrid", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpStar/Content/UIGrid", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpStar/NeedItem/Label_Name_Hero0", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpStar/NeedItem/InventoryItem0", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpStar/NeedItem/Label_Number", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Right", Scripts = new[] { "EquipmentList" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Left", Scripts = new[] { "EquipmentInfo" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose/Scale", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentChose", Scripts = new[] { "EquipmentChose" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpLevel/Panel_Scale", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpLevel", Scripts = new[] { "EquipmentUpLevel" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpStar/Panel_Scale", Scripts = new string[0] },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpStar", Scripts = new[] { "EquipmentUpStar" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Left/BT_LvUp", Scripts = new[] { "UnityEngine.BoxCollider" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Left/BT_UpStar", Scripts = new[] { "UnityEngine.BoxCollider" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Left/BT_Remove", Scripts = new[] { "UnityEngine.BoxCollider" } },
            // the slots' one-key level up (EquipmentList.BT_Upgrade)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/Panel_Right/BT_Upgrade", Scripts = new[] { "UnityEngine.BoxCollider" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpLevel/BT_LvUp", Scripts = new[] { "UnityEngine.BoxCollider" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpLevel/BT_Close", Scripts = new[] { "UnityEngine.BoxCollider" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpStar/BT_UpStar", Scripts = new[] { "UnityEngine.BoxCollider" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList20/EquipmentUpStar/BT_Close", Scripts = new[] { "UnityEngine.BoxCollider" } },
            // the heraldry screen (function 3): the crests' carousel its Start hides the other pages of
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList3", Scripts = new[] { "lgHeraldryMag" }, Active = false },
            // its arena panel (UIDungeonMag.obj_PVP), which its first opening hands itself to (UIPVPMag.Ins.thismag)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_PVP", Scripts = new[] { "UIPVPMag" } },
            // on it the arena's defence line-up (MyInfoPanel.Ins), which the panel's opening and the screen's arena button refresh
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_PVP/MyInfoPanel", Scripts = new[] { "MyInfoPanel" } },
            // its battlefield (UIDungeonMag.obj_BattleField), whose Awake listens for the battlefield's replies
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_BattleField", Scripts = new[] { "uiBattleFieldMag" } },
            // its trial panel (UIDungeonMag.obj_Exam: the trial), hidden until its button opens it
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList1/obj_Exam", Scripts = new[] { "lgUIExamMag" }, Active = false },
            new Entry { Path = "UI Root (2D)", Scripts = new[] { "UIMgr", "UICollector", "ChangeBackground", "SoundMag" } },
            // the role watch (uiRoleWatchMag.inst) a friend's team opens in, with its sparring button (FightFriendBtn)
            new Entry { Path = "RoleWatch", Scripts = new[] { "uiRoleWatchMag" } },
            // the main screen's speaker button, which opens the speaker's input box (xiaoLaBaShowMgr.msgInputBoard)
            new Entry { Path = "UI Root (2D)/UI_Panle_Index/BT_Speaker", Scripts = new[] { "xiaoLaBaInner" } },
            new Entry { Path = "sdk_fs", Scripts = new[] { "yj_sdk" } },
            // the login screen's server list (server choice): its button fills it (btClickSelServer), the list window
            // holds the servers' rows (ServerList) and sounds as it closes
            new Entry { Path = "UI Root (2D)/UI_Panle_Login/BT_SelServer", Scripts = new[] { "btClickSelServer" } },
            new Entry { Path = "UI Root (2D)/Panel_SelServer", Scripts = new[] { "ServerList", "btSelectServerCloseSound" }, Active = false },
            // its password reset window: the send button (btResetPW) reads the address typed in its obj_email
            new Entry { Path = "UI Root (2D)/UI_Panle_Login/BT_ResetPW", Scripts = new[] { "btResetPW" } },
            // the settings panel the main screen's settings button opens (UISettingMag: the music and sound toggles)
            new Entry { Path = "UI Root (2D)/Panel_Setting", Scripts = new[] { "UISettingMag" }, Active = false },
            // and the feedback form its feedback button opens (UIFeedbackMag.OpenUI): send, clear and close buttons
            new Entry { Path = "UI Root (2D)/Panel_Feedback", Scripts = new[] { "UIFeedbackMag" }, Active = false },
            // the "loading mail" line mailMgr shows and hides (loadInfo.setInfo / closeInfo)
            new Entry { Path = "UI Root (2D)/loadInfo", Scripts = new[] { "loadInfo" } },
            // the pop-up windows of the main screen (coin bought, unions, the arena's fight log) and its notices
            new Entry { Path = "UI Root (2D)/PopInformationWindow", Scripts = new[] { "PopInformationWindow" } },
            // its team setting (ShowInitCamp): the line-up of the fight the arena's chosen foe is fought with (CampGrid.Ins)
            new Entry { Path = "UI Root (2D)/PopInformationWindow/Panel_TeamSetting", Scripts = new[] { "CampGrid" }, Active = false },
            new Entry { Path = "UI Root (2D)/NewNotice", Scripts = new[] { "NewNoticeMsg" } },
            // the shop (xdShopMgr.inst: its top-up page and VIP page; its Awake hides it)
            new Entry { Path = "UI Root (2D)/Panel_Shop", Scripts = new[] { "xdShopMgr" } },
            // the chat panel (UIChatMag.Ins) with its chat room button, and the side menu whose button it
            // disables while open (UIMOMOMag.Ins)
            new Entry { Path = "UI Root (2D)/UI_Chat", Scripts = new[] { "UIChatMag" } },
            new Entry { Path = "UI Root (2D)/UI_MOMO", Scripts = new[] { "UIMOMOMag" } },
            // the bag's count prompt (UISellInventoryMag.Ins), which its use and sell buttons open
            new Entry { Path = "UI Root (2D)/Panel_SellInventory", Scripts = new[] { "UISellInventoryMag" } },
            // the summon panel's call windows (lgHeroCall.Ins, lgSuperCall.Ins: set in their Start, which hides them)
            new Entry { Path = "UI Root (2D)/Panel_HeroCall", Scripts = new[] { "lgHeroCall" } },
            new Entry { Path = "UI Root (2D)/Panel_SuperCall", Scripts = new[] { "lgSuperCall" } },
            // the login days' window (ui7DayMag.inst) with its take and back buttons, the fade it opens with
            // (uiScreenGuoChang.inst) and the activities' web page (WebView.Instance): each hides itself
            new Entry { Path = "UI Root (2D)/Panel_7Day", Scripts = new[] { "ui7DayMag" } },
            new Entry { Path = "UI Root (2D)/ScreenGuoChang", Scripts = new[] { "uiScreenGuoChang" } },
            new Entry { Path = "UI Root (2D)/WebView", Scripts = new[] { "WebView" } },
            // the 3D models of the main screen (showRoleMgr.Ins), hidden by the panels that cover them
            new Entry { Path = "UI Root (2D)/1Index_Model3D", Scripts = new[] { "showRoleMgr" } },
        };

        /// <summary>Whether a script of this type stands on one of the scene objects above.</summary>
        public static bool Holds(System.Type t)
        {
            foreach (Entry e in Objects)
                foreach (string s in e.Scripts)
                    if (s == t.Name) return true;
            return false;
        }

        // Sizes of the scene scripts' arrays as the scene holds them ("Script.field"), from how the code
        // indexes them; an element that is an object is the child "<field><index>".
        public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
        {
            // indexed by ButtonFuncList_ (MyAvatar 0 .. Equipment 20)
            { "UIIndexPanelLogic.ActiveButtonList", 21 },
            { "UIIndexPanelLogic.ActiveButtonControlObjList", 21 },
            { "UIIndexPanelLogic.LevelLimit", 21 },
            { "UIIndexPanelLogic.ShowParticleObjRoots", 21 },
            // the camp menu's seven buttons and their panels
            { "UICampMag.Button_List", 7 }, { "UICampMag.Panel_List", 7 },
            // the feedback form's send, clear and close buttons (UIFeedbackMag.CallFunc)
            { "UIFeedbackMag.Buttons", 3 },
            // the three reputation buttons
            { "UIIndexPanelLogic.ShengwangBT", 3 },
            // the dungeon screen: by DungeonType (BattleField 1 .. SetCaptionUi 9), its two type buttons (normal,
            // elite), and the rows of SmallDuNum 15 stage buttons, SmallDuRowNum 5 a row
            { "UIDungeonMag.obj_DuType", 9 },
            { "UIDungeonMag.ShowParticleObjRoots", 10 },
            { "UIDungeonMag.DuTypeBt", 2 },
            { "UIDungeonMag.obj_SmallDuRoot", 3 },
            { "UIDungeonMag.SmallDuRootUIGrid", 3 },
            // a stage's panel: the team's HeroListNum - 1 = 4 hero slots, and the labels, bars and captain
            // marks whose index 0 is the player's
            { "UIDUInfoMag.HeroIconS", 4 }, { "UIDUInfoMag.HeroLvS", 4 }, { "UIDUInfoMag.HeadGob", 4 },
            { "UIDUInfoMag.HeroQualityBG", 4 }, { "UIDUInfoMag.HeroQualityFG", 4 },
            { "UIDUInfoMag.HeroNameS", 5 }, { "UIDUInfoMag.HeroExpS", 5 }, { "UIDUInfoMag.CaptionIconS", 5 },
            // indexed by job_ID, as selRolePack.hero_type_spirite (JI_none 0 .. 6)
            { "selRolePack.active_fighter", 7 },
            // the toast prefab, and the from/to positions of the one place (index 0) messages use
            { "NoticeMsg.MsgPrefab", 1 },
            { "NoticeMsg.FromPosX", 1 }, { "NoticeMsg.FromPosY", 1 }, { "NoticeMsg.FromPosZ", 1 },
            { "NoticeMsg.ToPosX", 1 }, { "NoticeMsg.ToPosY", 1 }, { "NoticeMsg.ToPosZ", 1 },
            // the arena: the countdown's six digits, a ladder (and leaderboard) row's crowns of places 1 to 3, a head's five stars
            { "UIPVPMag.LeftTimes", 6 },
            { "PVPRankListItem.CrownSprite", 3 },
            { "RankListItem.CrownSprite", 3 },
            // the leaderboard's tab buttons: their two states, shown (1) and not (0)
            { "StateBtn.ActiveGO", 2 }, { "StateBtn.DisActiveGO", 2 },
            { "lgHeroCardMag.Starts", 5 },
            // the arena's foes, PKRoleNumLimit 5 (lgPKChooseMag), and the five places of the team setting (CampGrid) and of the defence (MyInfoPanel)
            { "lgPKChooseMag.objrolelist", 5 }, { "lgPKChooseMag.PKRoleName", 5 }, { "lgPKChooseMag.PKRoleRank", 5 },
            { "lgPKChooseMag.PKRoleLv", 5 }, { "lgPKChooseMag.PKRoleFight", 5 }, { "lgPKChooseMag.objFightBT", 5 },
            { "lgPKChooseMag.PKRoleObject", 5 },
            { "CampGrid.campList_UIObjs", 5 }, { "CampGrid.campList_UIHeaders", 5 }, { "MyInfoPanel.headPosList", 5 },
            // a daily quest row's three buttons
            { "TaskEvent.Button", 3 },
            // the mail window's tabs (by ShowMailType_, 1 .. 3) and a mail's close, reply, delete and action buttons
            { "lgMailUiMag.MailSysBt", 4 },
            { "lgOneMailInfoMag.UseBTS", 4 },
            // a summon card's free calls (left, of the day) and its countdown's six digits, and the call window's
            { "SummonHeroList.Times", 2 }, { "SummonHeroList.LeftTimes", 6 }, { "lgHeroCall.LeftTimes", 6 },
            // the bag's five tabs (all, property, material, equip, equipment) and their highlights
            { "UIInventoryMag.Pages", 5 }, { "UIInventoryMag.PagesActive", 5 }, { "UIInventoryMag.ClassfyActive", 5 },
            // a count badge's places and pulses, by the slot SetNoticePos is given (up to 16, EquipmentList)
            { "NoticeNumber.NoticePosX", 17 }, { "NoticeNumber.NoticePosY", 17 }, { "NoticeNumber.fNoticeScaleXSize", 17 },
            { "NoticeNumber.fNoticeScaleYSize", 17 }, { "NoticeNumber.fSpeed", 17 },
            // the summon's show: the places of one to five stars
            { "lgStarAnimaMag.OneStarRoot", 1 }, { "lgStarAnimaMag.TwoStarRoot", 2 }, { "lgStarAnimaMag.ThreeStarRoot", 3 },
            { "lgStarAnimaMag.FourStarRoot", 4 }, { "lgStarAnimaMag.FiveStarRoot", 5 },
            // the hero list's five race filter icons
            { "lgHeroListPlanMag.ButtonSprits", 5 },
            // a crest's four parts on its page of the heraldry screen (lgOneHeraldryMag.OneHdNeedPartNum)
            { "lgOneHeraldryMag.MidHdList", 4 },
            // the role watch's five places: their model parents, effects and info items
            { "uiRoleWatchMag.roleModuleDir", 5 }, { "uiRoleWatchMag.roleModuleStaticFx", 5 }, { "uiRoleWatchMag.roleModuleEmptyFx", 5 },
            { "uiRoleWatchMag.roleInfoList", 5 },
            // an info item's stars (lgInfoItem.SetStars: up to five, a role watch's place shows its role's)
            { "lgInfoItem.Stars", 5 },
            // the stars of a role's info panel (theMeInfo.SetStar: up to five)
            { "theMeInfo.Stars", 5 },
            // the sweep window's two choices (one, ten), their buttons and labels
            { "UIDuHarvestMag.HarvestCheckBox", 2 }, { "UIDuHarvestMag.optionname", 2 },
            { "UIDuHarvestMag.Tiaozhancishu", 2 }, { "UIDuHarvestMag.TiaozhanNameLb", 2 }, { "UIDuHarvestMag.TiaozhancishuLb", 2 },
            // the trial's cooldown, six digits (lgUIExamMag.UpdateCD)
            { "lgUIExamMag.LeftTimes", 6 },
            // the guide root's anchors, one for each UIAnchor.Side a tip hangs on
            { "lgTrainingUIRoot.AddAnchorS", 9 },
        };

        // Values the inspector holds for scripts' number fields ("Script.field"): the summon's show brings its
        // buttons a second after the hero's model (SummonHeroFxMag.OnFXBegin, then LoadingModel's CloseUI).
        public static readonly Dictionary<string, string> Values = new Dictionary<string, string>
        {
            // ("path:Script.field" for one object's) the server list's rows, two a line (ServerList.setData)
            { "UI Root (2D)/Panel_SelServer/grid:UIGrid.maxPerLine", "2" },
            { "SummonHeroFxMag.LoadingUIDelay", "1" },
            // the battlefield's match window: the door that closes before a foe is sought (OnDoorFinished's group 1)
            { "uiBattleFieldPipeiMag.doorUI.tweenGroup", "1" },
            // the revive prompt's revive button answers 1 (xd_ui_aswRebornBtn.result; its give-up button 0)
            { "BattleGui/Panel_Reborn_New/1BT_RebornY:xd_ui_aswRebornBtn.result", "1" },
            // the sweep window's counts, one sweep and ten (UIDuHarvestMag.HarvestNum, by its two buttons Tiaozhancishu)
            { "UIDuHarvestMag.HarvestNum", "1,10" },
            // the trial: the dungeon screen's menu buttons up to the trial's (BigDuPosId 6, UIDungeonMag.AddCSToDuButton),
            // the prefabs of a campaign and of a trial in the trial panel's lists (lgUIExamMag: path + name)
            { "UIDungeonMag.DuTypeNum", "9" },
            { "lgUIExamMag.ItemPrefabpath", "UI/Exam/" }, { "lgUIExamMag.UI1ItemPrefabName", "ExamModItem" },
            { "lgUIExamMag.ItemPrefabName", "ExamItem" },
            // the guide (lgTrainingMag): where its prefabs stand, one guide prefab for each step from 2 (the step less 2
            // indexes them), its tip box; each guide shows two tips (StepS), whose button leads to the next
            { "lgTrainingMag.TrainUIRootPath", "UI/Training/" },
            { "lgTrainingMag.TrainingTypeName", "lgTrain2,lgTrain3,lgTrain4,lgTrain5,lgTrain6,lgTrain7,lgTrain8,lgTrain9,lgTrain10,lgTrain11,lgTrain12,lgTrain13,lgTrain14,lgTrain15,lgTrain16,lgTrain17,lgTrain18,lgTrain19" },
            { "lgTrainingMag.TipBoxPath", "UI/Training/TipBox/" },
            { "lgTrainingMag.TipBoxTypeName", "TipBox0" },
        };

        // The UIButtonMessage the editor set on a button ("path" -> "target path:functionName"; no target
        // path: the button itself): the main screen's union button (UIIndexPanelLogic.CB_OpenUnion), a row
        // of the friends list, whose click opens that friend's details (FriendListEvent.CallFriendInfo), the
        // main screen's activities button (CB_OpenHuodong) and the login days window's take and back buttons.
        public static readonly Dictionary<string, string> Messages = new Dictionary<string, string>
        {
            { "UI Root (2D)/UI_Panle_Index/BT_Union", "UI Root (2D)/UI_Panle_Index:CB_OpenUnion" },
            { "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Panel_List5/FriendListPrefb", ":CallFriendInfo" },
            // its head, which opens the friend's team in the role watch (FriendListEvent.CB_ShowFriendTeamInfo), and a friend
            // request's head, the asker's (AddFriendListEvent.CallFriendInfo)
            { "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Panel_List5/FriendListPrefb/Headpic",
                "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Panel_List5/FriendListPrefb:CB_ShowFriendTeamInfo" },
            { "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Panel_List5/AddFriendListPrefb/Headpic",
                "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList9/Panel_List5/AddFriendListPrefb:CallFriendInfo" },
            { "UI Root (2D)/UI_Panle_Index/BT_Huodong", "UI Root (2D)/UI_Panle_Index:CB_OpenHuodong" },
            { "UI Root (2D)/Panel_7Day/lingquBtn", "UI Root (2D)/Panel_7Day:lingqu" },
            { "UI Root (2D)/Panel_7Day/BackButtonImg", "UI Root (2D)/Panel_7Day:close7Day" },
            // the crest page's melt button (lgOneHeraldryMag.DecomposeObj -> CB_Decompose)
            { "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList3/MyHdMainUI/DecomposeObj", "UI Root (2D)/UI_Panle_Index/ActiveButtonControlObjList3/MyHdMainUI:CB_Decompose" },
            // the main screen's leaderboard button (UIMgr.openRankList, which opens UIMgr.rankList)
            { "UI Root (2D)/UI_Panle_Index/BT_Rank", "UI Root (2D):openRankList" },
            // the main screen's settings button opens the settings (UISettingMag.OpenUI, after Activates shows the panel)
            { "UI Root (2D)/UI_Panle_Index/BT_Setting", "UI Root (2D)/Panel_Setting:OpenUI" },
            // and the settings' feedback button the feedback form (UIFeedbackMag.OpenUI)
            { "UI Root (2D)/Panel_Setting/FeedbackButton", "UI Root (2D)/Panel_Feedback:OpenUI" },
            // the union window's dungeon: its challenge and tries buttons (lgHaveUnionMsg.Challenge, AddTime), and the
            // union dungeon window's (lgClanDungeonMag, PopInformationWindow.ClanDungeon): the boss's fight, its
            // spoils, a spoil's auction, a bid and the record of those given out
            { "UI Root (2D)/PopInformationWindow/HaveUnionMsg/ChallengeButton", "UI Root (2D)/PopInformationWindow/HaveUnionMsg:Challenge" },
            { "UI Root (2D)/PopInformationWindow/HaveUnionMsg/AddTimeButton", "UI Root (2D)/PopInformationWindow/HaveUnionMsg:AddTime" },
            { "UI Root (2D)/PopInformationWindow/ClanDungeon/FubenPanel/FightButton", "UI Root (2D)/PopInformationWindow/ClanDungeon:OpenBossCamp" },
            { "UI Root (2D)/PopInformationWindow/ClanDungeon/FubenPanel/RewardButton", "UI Root (2D)/PopInformationWindow/ClanDungeon:OpenReward" },
            { "UI Root (2D)/PopInformationWindow/ClanDungeon/RewardPanel/AucButton", "UI Root (2D)/PopInformationWindow/ClanDungeon:OpenAuc" },
            { "UI Root (2D)/PopInformationWindow/ClanDungeon/FubenPanel/RecButton", "UI Root (2D)/PopInformationWindow/ClanDungeon:OpenRec" },
            { "UI Root (2D)/PopInformationWindow/ClanDungeon/AucPanel/BidButton", "UI Root (2D)/PopInformationWindow/ClanDungeon:Bid" },
        };

        // The windows a button shows when clicked (NGUI's UIButtonActivate): the login screen's server list, the main
        // screen's settings and their feedback form.
        public static readonly Dictionary<string, string> Activates = new Dictionary<string, string>
        {
            { "UI Root (2D)/UI_Panle_Login/BT_SelServer", "UI Root (2D)/Panel_SelServer" },
            { "UI Root (2D)/UI_Panle_Index/BT_Setting", "UI Root (2D)/Panel_Setting" },
            { "UI Root (2D)/Panel_Setting/FeedbackButton", "UI Root (2D)/Panel_Feedback" },
        };

        // The same for a button of a prefab ("prefab path/part" -> functionName), sent to the prefab's root: the battlefield's
        // match window's quick start (uiBattleFieldPipeiMag.SplitFight).
        public static readonly Dictionary<string, string> PrefabMessages = new Dictionary<string, string>
        {
            { "uiBattleFieldMag/pipeiPreb/splitFightBtn", "SplitFight" },
        };

        // The tween a script's UITweener field holds ("Script.field"), as the code plays it.
        public static readonly Dictionary<string, string> Tweens = new Dictionary<string, string>
        {
            { "UIChatMag.Tween", "TweenPosition" },
            { "UpGradeMag.TweenPosition", "TweenPosition" }, { "UpGradeMag.LeftTweenPosition", "TweenPosition" },
            { "UIMOMOMag.MOMOTween", "TweenPosition" },
            // the pop-up windows open and close with a scale tween
            { "UpStarMag.TweenScale", "TweenScale" },   // the hero's star-up window
            { "lgHeroCall.Tween", "TweenScale" }, { "lgSuperCall.Tween", "TweenScale" }, { "lgCombatBabyMag.tween", "TweenScale" },
            { "lgOneMailInfoMag.Teeenscale", "TweenScale" }, { "lgMallMag.showTweener", "TweenScale" },
            { "PopInformationWindow.GoldTween", "TweenScale" }, { "lgPvpLog.Tween", "TweenScale" },
            { "lgUnionMsg.ChangeImgsTween", "TweenScale" },
            // the confirm prompt the union's making asks on (NewNoticeMsg.PopNotice8Panel, closed by its tween's end)
            { "NewNoticeMsg.Notice8Tween", "TweenScale" },
            { "NewNoticeMsg.Notice9Tween", "TweenScale" },      // and the one buying the union dungeon's tries asks on (popNotice9Panel)
            { "lgHaveUnionMsg.UnionManageTween", "TweenScale" }, { "lgHaveUnionMsg.MemberManageTween", "TweenScale" },
            { "lgHaveUnionMsg.ChangeWordTween", "TweenScale" }, { "lgHaveUnionMsg.UnionSetTween", "TweenScale" },
            { "lgHaveUnionMsg.ChangeImgsTween", "TweenScale" }, { "lgHaveUnionMsg.UnionFunbenTween", "TweenScale" },
            { "lgHaveUnionMsg.MemberInfoTween", "TweenScale" }, { "lgHaveUnionMsg.Member_ManageInfoTween", "TweenScale" },
            // the battlefield's match window: its fight count's pulse (uiBattleFieldPipeiMag)
            { "uiBattleFieldPipeiMag.zhancianimation", "TweenScale" },
            { "lgHaveUnionMsg.Like_Big_GodTween", "TweenScale" },   // the worship coin's window (the union window's jobs)
            // the trial panel's campaign info and trial list (lgUIExamMag)
            { "lgUIExamMag.UI2BattleInfoUITweener", "TweenScale" }, { "lgUIExamMag.UI2RootUITweener", "TweenScale" },
        };

        // Prefabs the code loads with Resources.Load and instantiates, expecting these scripts' Awake
        // (Loading.Ins and NoticeMsg.Ins instantiate "UI/UI_Notice (2D)").
        public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
        {
            { "UI/UI_Notice (2D)", new[] { "Loading", "NoticeMsg" } },
            // the mail window's line and the opened mail (lgMailUiMag.MailPrefab_Path + OneMailPrefab_Name,
            // OneMailInfoPrefab_Name)
            { "UI/Mailbox/Mailbox_Item", new[] { "lgInfoItem" } },
            { "UI/Mailbox/Panel_Talkbox", new[] { "lgOneMailInfoMag" } },
            // a prefab an inspector field holds ("Script/field"): the summon's show (SummonHero.SummonPrefab),
            // whose Awake sets SummonHeroAnimation.Ins when SummonHero instantiates it
            { "SummonHero/SummonPrefab", new[] { "SummonHeroAnimation", "lgSummonShowResultMag", "SummonHeroFxMag" } },
            // the equipment screen's slot icon and badge (AssetWarehouse)
            { "Equipment/EquipmentIcon", new[] { "InventoryItemEvent", "UnityEngine.BoxCollider" } },
            { "Equipment/Equipment_Notice", new[] { "NoticeNumber" } },
            // the team window's places, fight and helper (lgCombatBabyMag), and the hero's head a taken place shows
            { "lgCombatBabyMag/CombatbabyPrefeb", new[] { "lgCombatBabyItem" } }, { "lgCombatBabyMag/FriendBabyPrefeb", new[] { "lgCombatBabyItem" } },
            { "lgCombatBabyItem/BabyHeadPrefeb", new[] { "lgHeroCardMag" } },
            // a card of the exp cards' window (lgLvlUpMag.Train_Item_prab), on the player's panel
            { "lgLvlUpMag/Train_Item_prab", new[] { "lgInfoItem" } },
            // a row of the stage helpers' window (UIDuEmployMag's rows: a player, a tip, a title)
            { "UIDuEmployMag/Obj_showRolePrab", new[] { "lgInfoItem" } }, { "UIDuEmployMag/Obj_showTipPrab", new[] { "lgInfoItem" } },
            { "UIDuEmployMag/Obj_showTitlePrab", new[] { "lgInfoItem" } },
            // a crest of the heraldry screen's carousel (lgHeraldryMag.HdPrab)
            { "lgHeraldryMag/HdPrab", new[] { "lgInfoItem" } },
            // a stat row and a material of a crest part's upgrade window (lgUpHdMag.LeftItemPrefab, RightItemPrefab)
            { "lgUpHdMag/LeftItemPrefab", new[] { "EvolutionLeftMag" } }, { "lgUpHdMag/RightItemPrefab", new[] { "lgHdCailiao" } },
            // the battlefield's match window (uiBattleFieldMag.pipeiPreb), made when a foe is first matched
            { "uiBattleFieldMag/pipeiPreb", new[] { "uiBattleFieldPipeiMag" } },
            // the sweep window's log line of one sweep and an item shown in it (UIDuHarvestMag.rizhiPrefeb, ItemPrefeb)
            { "UIDuHarvestMag/rizhiPrefeb", new[] { "UIHavestItem" } }, { "UIDuHarvestMag/ItemPrefeb", new[] { "InventoryItemEvent" } },
            // the trial panel's campaign and trial rows, its team's hero cards and its reward pool's items (lgUIExamMag)
            { "UI/Exam/ExamModItem", new[] { "lgInfoItem" } }, { "UI/Exam/ExamItem", new[] { "lgUIExamItem" } },
            { "lgUIExamMag/HeroCardItem", new[] { "lgHeroCardMag" } }, { "lgUIExamMag/RwardPrefab", new[] { "InventoryItemEvent" } },
            // the guide's root (lgTrainingMag.TrainRootName) with its anchors, by UIAnchor.Side, and its tip box; the first
            // fight's training (lgBTTrainMag.prab_Path) and its tip (lgBTTrain1.TipPrab)
            { "UI/Training/UI_Training (2D)", new[] { "lgTrainingUIRoot" } },
            { "UI/Training/TipBox/TipBox0", new[] { "lgInfoItem" } },
            { "UI/BattleTrainning/BattleTraining/lgBTTrain1", new[] { "lgBTTrain1" } },
            { "lgBTTrain1/TipPrab", new[] { "lgInfoItem" } },
            // the server list's row and page (ServerList.server_ui, btClickSelServer.serverLeft_ui)
            { "ServerList/server_ui", new[] { "bt_server_info" } }, { "btClickSelServer/serverLeft_ui", new[] { "ServerPage" } },
        };

        // The parts of a prefab that its scripts pick out by name among the existing children ("path" or
        // "path:Script" with the script the part carries): the battle GUI's (xdBattleUIMgr.Awake walks the
        // children of its instance "roleInfoGui"; a skill button's logic is on its Box_Skill0, xd_ui_skillBtn.getLogic;
        // the chosen target's panel, xd_ui_chooseTargetInfo.inst; the player's portrait stands in a hero box as
        // the others' do, xd_ui_HeroBtn reading the box's parent).
        public static readonly Dictionary<string, string> PrefabParts = new Dictionary<string, string>
        {
            // the equipment screen's slot icon with its stars, and its property rows (AssetWarehouse)
            { "Equipment/EquipmentIcon", "IMG_Star0 IMG_Star1 IMG_Star2 IMG_Star3 IMG_Star4 Star Label_Lv:UILabel" },
            { "Equipment/Equipment_Property", "Lab_tit:UILabel Lab_num:UILabel" },
            { "Equipment/Equipment_PropertyChange", "Lab_tit:UILabel Lab_Lnum:UILabel Lab_Rnum:UILabel BG_Line" },
            { "UI/BattleGui", "Panel_Dialog IMG_Disable Panel_Block UI_Com_empty BT_Reborn 1BT_Heal 3BT_Focus Panel_Count Panel_GemFight Panel_GameOver Panel_GameResult Panel_Reborn_New Panel_System PHeroMe/Box_hero/IMG_AvatarPic BG_Avatar 1Panel_Status HPLine_wanglaoshi Label_ATK Label_DEF Label_ADF Panel_CountTime Panel_LeftWave WaveRewards Label_Lv Label_AmountHP Panel_SkillATMT ShiftTarget ManualDisableTips Label_CurrentHP Label_Dungeon PHero0 PHero1 PHero2 PHero3 PHero4 ExamNpc BT_Skill0 BT_Skill1 BT_Skill2 BT_Skill3 Loading Training" +
                // the revive prompt of a lost battle (xd_ui_reborn.Awake, showResult): its revive and give-up buttons, the cost
                " Panel_Reborn_New/1BT_RebornY:xd_ui_aswRebornBtn Panel_Reborn_New/1BT_RebornY:UnityEngine.BoxCollider Panel_Reborn_New/1BT_RebornY/BG_OK:UISprite" +
                " Panel_Reborn_New/1BT_RebornY/Cost/IMG_Gem:UISprite Panel_Reborn_New/2BT_Cancel:xd_ui_aswRebornBtn" +
                " Panel_Reborn_New/LeftTime/Panel_Time/Label_Minutes:UILabel Panel_Reborn_New/LeftTime/Panel_Time/Label_Seconds:UILabel Panel_Reborn_New:xd_ui_reborn" +
                " BT_Skill0/Box_Skill0:xd_ui_skillBtn BT_Skill1/Box_Skill0:xd_ui_skillBtn BT_Skill2/Box_Skill0:xd_ui_skillBtn BT_Skill3/Box_Skill0:xd_ui_skillBtn chooseTargetInfo:xd_ui_chooseTargetInfo" },
            // the role models' mount points (footManLogic.initFxAndWeapon: "mountN", "shootpointN"): an ammo flies from the
            // shooter's shootpoint0 to the target's mount1 (xdAmmo.active, getTargetPos), where the hit effects stand
            { "Role/Role_Fighter", "mount1" }, { "Role/Role_Wizard", "mount1 shootpoint0" }, { "Role/Role_Shooter", "mount1 shootpoint0" },
            // its use button, greyed while none is in the bag (lgInfoItem.SetOnGrayState)
            { "lgLvlUpMag/Train_Item_prab", "ItemButton/Background:UISprite" },
            // a place's "empty" label blinks (lgCombatBabyItem.SetEmpty)
            { "lgCombatBabyMag/CombatbabyPrefeb", "LabelEmpty:TweenAlpha" }, { "lgCombatBabyMag/FriendBabyPrefeb", "LabelEmpty:TweenAlpha" },
            // the summon's show: the hero's name stands on a panel of its own, which CloseUI and ShowUI hide and show
            { "SummonHero/SummonPrefab", "NamePanel/showHeroName" },
        };

        // The guide's prefabs (lgTrainingMag.StartTrainById): each step's guide, named as its script, and its two tips
        // (the guide's name and the number StepS holds), each with the button that leads on (lgTrainingBt).
        static Scene()
        {
            for (int n = 2; n <= 19; n++)
            {
                string guide = "UI/Training/Button/lgTrain" + n + "/lgTrain" + n;
                Prefabs[guide] = new[] { "lgTrain" + n };
                Values["lgTrain" + n + ".StepS"] = "1,2";
                for (int k = 1; k <= 2; k++)
                {
                    Prefabs[guide + k] = new[] { "lgTrainingTipPrefabMag" };
                    PrefabParts[guide + k] = "TrainingBt:lgTrainingBt";
                }
            }
        }

        // The role models' parts that carry their role logic, as the editor set it (the engine wires it; lgAtlasMag.creatrole
        // looks it up by name to show the arena's foes): the jobs' models.
        public static readonly Dictionary<string, string> Models = new Dictionary<string, string>
        {
            { "Role/Role_Fighter", "lbi:xdBaseRoleLogic" }, { "Role/Role_Wizard", "lbi:xdBaseRoleLogic" }, { "Role/Role_Shooter", "lbi:xdBaseRoleLogic" },
        };

        // The levels the code loads (Application.LoadLevel), with their objects' scripts: the loading
        // scene between the main screen and a battle tells the battle leader it is up (lgLoadingCB).
        public static readonly Dictionary<string, List<Entry>> Levels = new Dictionary<string, List<Entry>>
        {
            { "loadingScene", new List<Entry> { new Entry { Path = "LoadingCamera", Scripts = new[] { "lgLoadingCB" } } } },
        };

        // Script fields the editor linked to an object elsewhere in the scene ("Script.field" -> its path): the login
        // screen's password window, whose e-mail field its opening button fills (account jobs),
        public static readonly Dictionary<string, string> Refs = new Dictionary<string, string>
        {
            { "btGoModifyPW.obj_email", "UI Root (2D)/UI_Panle_Login/BT_Modify/obj_email" },
            // the feedback form, which its close button hides (UIFeedbackMag.FeedBackPanel)
            { "UIFeedbackMag.FeedBackPanel", "UI Root (2D)/Panel_Feedback" },
            // and its server list window, with the grid of its pages
            { "btClickSelServer.serverListUI", "UI Root (2D)/Panel_SelServer" },
            { "btClickSelServer.serverLeftPages", "UI Root (2D)/Panel_SelServer/LeftPages/grid" },
        };

        // Script fields the editor left empty, as the code sets them itself ("Script.field"): the team setting's battlefield
        // window (CampGrid.mainMag, set by uiBattleFieldPipeiEvt once that window is made), the guide's root (set when
        // the guide makes it), a tip button's tip (its parent's, lgTrainingBt.OnClick), the revive prompt's buttons'
        // prompt (xd_ui_reborn.Awake) and the models the battlefield's match window shows of the foe's team
        // (uiBattleFieldPipeiMag.playerModule: its elements)
        public static readonly string[] Empty = { "CampGrid.mainMag", "lgTrainingMag.lgTrainingUIRootCS", "lgTrainingBt.lgTrainingTipPrefabMagCS",
            "xd_ui_aswRebornBtn.lg_asw", "uiBattleFieldPipeiMag.playerModule" };

        // Objects the code makes itself and names (xdBattleSceneLeader.initLoadedMap's "roleInfoGui", the battlefield's
        // match window, uiBattleFieldMag.jinruzhanchangDataGetIt's, looked for before it instantiates its own): no
        // level holds them, so a lookup before they are made finds nothing (xdFxManager.inst).
        public static readonly string[] Made = { "roleInfoGui", "UI_BattleField (2D)" };

        // Scripts the code adds itself and no scene or prefab object holds: a role's AI stands on an object of its
        // own (lgCreateRoleMag, BattleSceneNpcMag), so the AI actions, finding none on the role, look it up by name;
        // the summon windows' call buttons get theirs when a card opens them (lgSuperCall.InitSuperCallButton adds one where none is).
        public static readonly string[] AddedByCode = { "lgRoleAIMag", "btSummonHeroEvent" };

        // The terrain size ("x,y,z") of a battle level's map object "mainMap" (mapBaseInfo.sceneName).
        public static readonly Dictionary<string, string> Terrains = new Dictionary<string, string>
        {
            { "Map_01", "40,10,40" },
        };
    }
}
