/*
 * Holds the game's UI text, color tags, sprite names and numeric ids as public fields on one
 * lazily created instance. Each field starts with a Chinese default, and InitMultiLanguage
 * overwrites most of them through Multiplex_Language_Control.Ins.GetLanguage_ByKey. List values
 * arrive as one comma-separated string and are copied element by element into the existing arrays.
 * The same instance also offers helpers: numbers turned into numeral text, grouped digits or digit
 * sprites; strings checked against a bitmap font's glyphs; an id-to-tip table loaded once from a
 * resource file; and conversion of second-based timestamps measured from 1970 against
 * dailyLog.Ins.WorldTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// A plain class, not a component, so it is never attached to a GameObject. Every field is public
/// and mutable, so any caller can read or overwrite it. The class is reached through the static
/// inst property, which hands out one shared instance.
/// </summary>
public class UIStringMag {
	/// <summary>
	/// Guards the lazy fill of TipMsg in ReaderTrainTipStr. It is set the first time that method
	/// runs and cleared only by UnloadTrainTip, so the resource file is read at most once between
	/// unloads.
	/// </summary>
	private bool hasReaderTrainTipStr=false;

	/// <summary>
	/// Starts empty, unlike its neighbours. It holds text only after InitMultiLanguage has run, so
	/// reading it earlier yields an empty string.
	/// </summary>
	public string UI_DU_NeedAP=string.Empty;
	public string UI_DU_CombatValue="战斗力:";
	/// <summary>
	/// Five entries. InitMultiLanguage overwrites them in place from the comma-separated
	/// "UI_DU_MapType" value, so any code holding this array reference sees the translated entries.
	/// </summary>
	public string[] UI_DU_MapType={"限时清怪~","生存!!","干掉BOSS !","Kill头领","活动"};
	/// <summary>
	/// UI_DU_NeedLv, UI_DU_Add, UI_DU_Comma and UI_DU_Period are not reassigned in
	/// InitMultiLanguage, so they keep these literal values in every language.
	/// </summary>
	public string UI_DU_NeedLv="Lv.";
	/// <summary>
	/// Four entries, overwritten in place from the "UI_DU_MapReward" key. A translation with fewer
	/// parts keeps the remaining defaults.
	/// </summary>
	public string[] UI_DU_MapReward={"矿石","卷轴","符文","道具"};
	public string UI_DU_Add="+";
	public string UI_DU_Comma=",";
	public string UI_DU_Period="。";


	public string str_Null="无";
	public string str_cishu="次";
	public string str_NoOpenTip="功能尚未开放,敬请期待!";
	/// <summary>
	/// A bare color tag, without closing text or "[-]". InitMultiLanguage does not touch it, so it
	/// stays the same for all languages.
	/// </summary>
	public string str_shengjicolor="[F5770A]";
	public string str_shengjizhi="升级至Lv.";
	public string str_cixiaohao="次，消耗";
	public string str_tili="体力";
	public string str_xiaohaotili="消耗所有体力";
	/// <summary>
	/// The embedded "\n" splits the prompt over two lines. A translated value for this key has to
	/// carry its own line break to keep that layout.
	/// </summary>
	public string str_Duchongzhi="挑战次数不足\n是否重置?";
	public string str_TipYuekagongneng="此功能为月卡功能\n是否前往购买月卡?";
	public string str_VipSaodang="此功能为Vip1功能\n是否前往充值?";
	public string str_saodang="扫";
	public string str_reflash="刷新";
	public string str_noSaodang="重置";//没有扫荡次数

	public string str_BuyTili="购买体力";
	public string str_BuyDiamand="钻石不足,是否前往购买钻石?";
	public string str_LimitBuy="今日限购：";
	/// <summary>
	/// The leading space is part of the value, so text placed in front of it stays separated
	/// without extra padding.
	/// </summary>
	public string str_StaReconver=" 5分钟";
	/// <summary>
	/// The space between the two characters is part of the default text. A translated value
	/// replaces it entirely.
	/// </summary>
	public string str_Common="普 通";
	public string str_Elit="精 英";
	public string str_Laba="喇叭不足,是否前往购买?";

	public string UI_Employ_NoFriend="添加好友可免费支援";
	public string UI_Employ_NoUseFriend="全部好友支援完毕";
	public string UI_Employ_E="佣兵";
	public string UI_Employ_F="好友";
	public string UI_Employ_zhiyuan="支援";
	public string UI_Employ_Gold="金币";

	public string UI_di="第";
	public string UI_zhang="章";
	/// <summary>
	/// Eleven entries, indices 0 through 10. xiaoshuzizhuanda uses index 10 as the tens word and
	/// indices 1 to 9 as digits, so a translated "UI_dashuzi" list has to keep that order.
	/// </summary>
	public string[] UI_dashuzi = { 
		"零",
		"一",
		"二",
		"三",
		"四",
		"五",
		"六",
		"七",
		"八",
		"九",
		"十"
	};

	/// <summary>
	/// None of the yz_ fields in this group, nor normaCamplTitle, hasCaptain, noRole and
	/// qualityUpLvTxt below, is reassigned by InitMultiLanguage. They show the Chinese defaults
	/// under every language.
	/// </summary>
	public string yz_can_not_up = "人数已满，无法上阵";
	public string yz_can_not_up_by_dead="存在阵亡角色，无法上阵";
	public string yz_can_not_up_by_captain="请设置队长，否则无法上阵";
	public string yz_can_not_battle = "人数不足，无法战斗";
	public string yz_can_not_up_by_rangeOut="已达当前等级出战人数上限";

	public string yz_Title="20级以上英雄可上阵";
	public string normaCamplTitle = "请选择出战英雄";
	public string hasCaptain = "该角色已为队长";
	public string noRole = "没有可设置队长的英雄";
	/// <summary>
	/// The markers {0} and {1} are composite-format placeholders for two values. Text built from
	/// this field must supply both.
	/// </summary>
	public string qualityUpLvTxt="有{0}概率提升为{1}";

//品质颜色
		public string[] UI_QualityFrontColor={
		"[F1F1F1]",//灰
		"[6DCC3D]",//绿
		"[3078F1]",//蓝
		"[984AE7]",//紫
		"[F4770A]",//橙
		"[F4CD0A]"//黄
		};

	/// <summary>
	/// Six entries that line up index for index with the six color tags in UI_QualityFrontColor
	/// above. InitMultiLanguage overwrites them from "UI_QualityName", while the color array is
	/// never localized.
	/// </summary>
	public string[] UI_QualityName={
		"白",//灰
		"绿",//绿
		"蓝",//蓝
		"紫",//紫
		"橙",//橙
		"金"//黄
	};

		/// <summary>
		/// Tags in the "[RRGGBB]" form that open a colored run of label text. None of the five
		/// colors, nor UI_ColorEnd, is reassigned by InitMultiLanguage.
		/// </summary>
		public string UI_GreenColor="[6DCC3D]";
		public string UI_RedColor="[E61717]";
		public string UI_GrayColor="[9C9C9C]";
		public string UI_DeaultColor="[FFFFFF]";
		public string UI_ZIColor="[984AE7]";
		/// <summary>
		/// "[-]" closes the most recent color tag, so colored text is written as a color field, the
		/// text, then this field.
		/// </summary>
		public string UI_ColorEnd="[-]";
		/// <summary>
		/// A plain integer kept here with the strings. It is not touched by InitMultiLanguage.
		/// </summary>
		public int EliteDuOpenNeed=3;

	//技能描述
		public string UI_Skill_miao="秒";
		/// <summary>
		/// The trailing space is part of the label, so a value appended after it is already spaced.
		/// </summary>
		public string UI_Skill_cooldown="冷却时间: ";
		public string UI_Skill_zhudong="(主动技能)";
		public string UI_Skill_beidong="(被动技能)";
		public string UI_Skill_spelllength="施法距离: ";

    //英雄数据参数显示
		public string[] UI_HeroInfo = {"生命","攻击", "物防","魔防","力量","智力","敏捷","耐力","攻击速度","移动速度","生命恢复","闪避等级","暴击等级","暴击伤害","物防穿透","魔防穿透","等级","法术"};
		/// <summary>
		/// Seven entries where index 0 is empty, so the first real description sits at index 1.
		/// From index 2 on, each entry's color tag matches UI_QualityFrontColor one index lower;
		/// index 1 uses a different gray tag than UI_QualityFrontColor[0]. Every entry carries its
		/// own tags, so translated entries must include them too.
		/// </summary>
		public string[] UI_Quality_to_des = { "","[f2f2f2]白色[-]", "[6DCC3D]绿色[-]", "[3078F1]蓝色[-]", "[984AE7]紫色[-]", "[F4770A]橙色[-]", "[F4CD0A]金色[-]"};
		/// <summary>
		/// Eight entries whose last one is empty. The default list has no trailing text there, and
		/// a translation with only seven parts leaves that empty slot untouched.
		/// </summary>
		public string[] UI_RoleRace_to_des = {"中立", "人族", "兽族", "精灵", "亡灵", "恶魔", "龙族",""};
		/// <summary>
		/// Not reassigned by InitMultiLanguage, so it stays the Chinese default in all languages.
		/// </summary>
		public string errorRace="错误的种族";
	    /// <summary>
	    /// Eight entries, empty at both index 0 and index 7, with the named jobs in indices 1 to 6.
	    /// </summary>
	    public string[] UI_RoleJob_to_des = {"", "战士", "法师", "射手", "刺客", "护卫","辅助",""};
		public string Level="级";

		/// <summary>
		/// The {0} placeholder comes before the embedded gray color tag, so the inserted value
		/// keeps the label's own color and only the following text is grayed.
		/// </summary>
		public string qua_skill_can_not_open_des="{0}[9c9c9c]品质时解锁[-]";
		public string lvl_skill_can_not_open_des="{0}等级时解锁";
		public string baby_open_me_lvl="该位置在主角{0}级时开放";
		/// <summary>
		/// InitMultiLanguage assigns "%" again as a literal rather than through a key, so the sign
		/// never changes with language.
		/// </summary>
		public string Percent="%";

		public string PowerTip="提示：每隔5分钟恢复体力值1点";
		public string babytitle="献 祭";
		public string babySysTitle="献祭后英雄将永久消失,并获得奖励";
		public string babyButtonTitle="献 祭";

		public string Equiptitle="分 解";
		public string EquipSysTitle="圣器部件可以分解为同品质的圣器精华";
		public string EquipButtonTitle="分 解";

		public string SM="伙伴";
		public string JN="技能";
		public string JS="介绍";
		public string Fightzhengrong="当前阵容";
		public string goFight="请选择位置";
		/// <summary>
		/// Combined into "Settings/" + this name by ReaderTrainTipStr for Resources.Load.
		/// InitMultiLanguage leaves it alone, so renaming the resource requires changing this
		/// value.
		/// </summary>
		public string TrainTipFileName="TrainTip";
		/// <summary>
		/// The id-to-tip cache that ReaderTrainTipStr fills on its first call and UnloadTrainTip
		/// empties. Keys come from the first comma field of each resource line.
		/// </summary>
		Dictionary<int,string> TipMsg=new Dictionary<int, string>();

		public string KuoChong_Friend="扩 充";
		public string Good_Friend="好友";


		public string PlayerPaiming="玩家排名";
		public string TestPlayer="测试玩家";
		public string Paiming="排名";


		public string Max_Level="已达到最高等级";
		public string ZaiChongzhi="再充";
		public string ComeBe="即可成为";

		public string relaxt="休  息";
		public string Call="召  唤";
		public string Card_Fight="上 阵";
		public string NothaveGet="尚未获得";

		public string RefreshTime="每日[f2f2f2]22[-]点结算";
		public string revenge_CD="您的挑战时间还在CD中";
		public string ReCd="是否重置CD时间";

		/// <summary>
		/// A multi-line help text using "\n" separators, including one at the very end, so whatever
		/// follows it in a label starts on a new line.
		/// </summary>
		public string HdHelpSting="圣器可以提升队伍中所有成员的战斗属性，大幅提高队伍战斗力；\n集齐整套圣器后可激活圣器技能；\n每套圣器的圣器特技都各不一样，合理的使用这些技能，能在战斗中达到扭转乾坤。\n";
		public string HdNeedMoney="消耗金币：";
		public string SLHelpSting="玩法说明：\n操控队伍迎击各个入口处进攻的敌人，保护世界树不被摧毁；\n坚持到最后，击败关底BOSS，赢取战役奖励。\n每日[f2f2f2]24[-]点重置挑战次数。\n\n胜利条件：消灭所有敌人；世界树生存。\n\n失败条件：我方队员全灭或世界树被毁；";
		/// <summary>
		/// The {0} placeholder receives one value naming what the team is limited to. The localized
		/// value from "SLRaceLimit" must keep it.
		/// </summary>
		public string SLRaceLimit="队伍中只能上阵{0}英雄";


		public string BattleString="玩法简介：角斗场为玩家之间比武之用，将根据玩家等级自动分配到相应的区域。每日免费5次，退出不扣次数。\n普通奖励：战斗结束后，会获得一定的荣誉和金币；\n连胜奖励：战斗胜利时会累积胜利次数，连胜每满3次，将得到相应的奖励。";
		public string Map_Opne = "(开启)";
		public string Map_Close = "(未开启)";

		public string s_SomeDays="天前";
		public string s_SomeHours="小时前";
		public string s_SomeMinutes="分钟前";
		public string s_Award="领  取";
		public string s_NoAward="未领取";
		public string s_Reply="回  复";
		public string s_Send="发  送";
		public string s_Enter="确  定";
		public string s_SendPlayer="发件人：";
		public string s_ReplyPlayer="收件人：";
		public string s_System="公告";
		public string s_Reward="奖励";
		public string s_Content="留言";

		/// <summary>
		/// Both templates expect a single count in {0}.
		/// </summary>
		public string s_ex_gain_coin="召唤额外获得{0}个金币";
		public string s_ex_gain_soul="召唤额外获得{0}个万能战魂";

		public string s_GetShen="恭喜你获得";
		public string s_GetNvShen="恭喜你获得了一个新";
		public string s_tishengzhi="提升至";
		public string s_xing="星";
		public string s_suicong="英雄!";
		public string s_GetNvShenSoul="恭喜你获得";
		public string s_zhuahuachenghun="英雄！重复英雄转化为战魂";
		public string s_ge="个";

		public string can_use_soul="可用万能:";
		public string soul_number="战魂数量:";

		public string you_fight="你对";
		public string you_fight_to="发起挑战，你";
		public string you_win="获胜了";
		public string you_lose="战败了";
		public string fight_to_you="对你发起挑战，你";
		public string position_down="排名降至第";
		public string position_nochange="排名不变";
		public string position_up="排名升至第";

		public string wei="位";

		public string sheng="胜";





		/// <summary>
		/// These resource names are all replaced from keys of the same names in InitMultiLanguage.
		/// </summary>
		public string coin="金币";
		public string merit="征服";
		public string repute="荣誉";
		public string exp="经验";
		public string diamand="钻石";
		public string soul="战魂";
		public string sta="体力";

		public string Bag="是否扩充包裹";
		public string BagNumber="格数?";
		public string Bag_Use="使    用";
		public string Bag_Sell="出    售";

		/// <summary>
		/// Sprite and atlas names rather than display text. InitMultiLanguage does not reassign any
		/// of them, so they are the same in every language.
		/// </summary>
		public string StarGray="UI_JM_Index_IMG_GrayStar";
		public string StarYellow="UI_JM_Index_IMG_YellowStar";
		public string Fighter="UI_Icon_Headpic_Hero0_M";
		public string Shoter="UI_Icon_Headpic_Hero2_F";
		public string Wizar="UI_Icon_Headpic_Hero1_M";


		public string FighterBig="UI_Icon_Headpic_Hero0_M_Big";
		public string ShoterBig="UI_Icon_Headpic_Hero2_F_Big";
		public string WizarBig="UI_Icon_Headpic_Hero1_M_Big";

		public string CardAtlas="UI_JM_HeroList";
		public string GodBG="UI_JM_HeroList_BG_Boss";
		public string MonsterBG="UI_JM_HeroList_BG_NPC";
		public string TheMeBG="UI_JM_HeroList_BG_Boss";


		/// <summary>
		/// Not reassigned by InitMultiLanguage, so the same character is used whatever the
		/// language.
		/// </summary>
		public string ReplaceStr="口";


		/// <summary>
		/// Integer ids and levels stored alongside the text. InitMultiLanguage leaves all of them
		/// at these literal values.
		/// </summary>
		public int zhiyuanOpenlvl=8;
		public int huanyinzhanhunID=6001;
		public int shourenzhifuzhanhunID=7024;
		public int shourenzhifuID=102;
		public int baisujuanzhouID=5005;
		public int lvsejuanzhouID=5006;
		public int lansejinglinID=5233;
		public int shenmingwenzhangID=1001;


		/// <summary>
		/// Two adjacent integer ids, also untouched by InitMultiLanguage.
		/// </summary>
		public int playerIniPosId=901;
		public int PkplayerIniPosId=902;


		public string shenyucishu="今日剩余次数:";
		public string OpenLvl="级开放";
		public string Nocishu="今日次数已用完";

		public string meizhou="每周";
		public string kaifang = "开放";
		public string dunhao = "、";
		/// <summary>
		/// Seven entries indexed from 0, overwritten in place from the comma-separated "xingqi"
		/// value.
		/// </summary>
		public string[] xingqi={ 
			"日",
			"一",
			"二",
			"三",
			"四",
			"五",
			"六"
		};
		public string zanweikaifang="暂未开放";
		public string meitiankaifang="每日开放";

		/// <summary>
		/// Two five-element id arrays. They are not localized and not read anywhere in this class.
		/// </summary>
		public int[] HeroExpCard={1050,1051,1052,1053,1054};
		public int[] ExpCard={1040,1041,1042,1043,1044};






		public string s_youxiaoqi="有效期剩余";
		public string s_tian="天";
		public string s_jikaifang="级开放";

		public string s_guanbishijian = "商店关闭时间:";
		public string s_shuaxinshijian = "商店刷新时间:";
        /// <summary>
        /// Leading and trailing spaces matter here, since s_shenyu and s_xiaoshi are written to sit
        /// beside numbers.
        /// </summary>
        public string s_shenyu = "剩余 ";
		public string s_xiaoshi = " 小时";
        /// <summary>
        /// Unlike s_shuaxingxiaohao on the next line, this prefix variant is never reassigned by
        /// InitMultiLanguage and stays Chinese.
        /// </summary>
        public string s_shuaxingxiaohao_pre = "刷新本店货品\n（今日已刷新";
		public string s_shuaxingxiaohao = "刷新本店货品\n 刷新次数";
		public string s_shuaxingcishu = " 次）";
		/// <summary>
		/// 恭喜\n你发现了神秘商店，要不要去看一下？
		/// </summary>
		public string s_findbigmall = "恭喜\n你发现了神秘商店，要不要去看一下？";





        /// <summary>
        /// Position1 to Position9 are what Get_Descrip returns for ids 100 to 108, in that order.
        /// </summary>
        public string Position1 = "通关普通、精英副本成就奖励";
        public string Position2 = "可使用角斗场荣誉点数兑换";
        public string Position3 = "角斗场连胜获得";
        public string Position4 = "可使用竞技场征服点数兑换";
	    public string Position5 = "充值奖励中获得";
	    public string Position6 = "普通召唤中获得";
	    public string Position7 = "英雄召唤中获得";
	    public string Position8 = "可使用公会币兑换";
        public string Position9 = "远征获得";


        /// <summary>
        /// Both help texts mix several color tags, each closed by "[-]", with "\n" line breaks. A
        /// translation has to repeat that markup for the same look.
        /// </summary>
        public string yekaHelp1="[ffc84b]充值[-] [f2f2f2]30[-][ffc84b] 元即可成为尊贵的月卡用户，享受以下特权：[-]";
        public string yekaHelp2="[fbdc9d]1.每日上线可领取 [f2f2f2]100[-] 钻石\n2.月卡用户每日扫荡次数无限制\n3.解锁关卡连续扫荡功能\n4.解锁刷新精英关卡挑战次数功能[-]\n";

		public string Vip="特权";
		public string Chongzhi="充值";

        public string TrainTheme="点击使用经验卡";
        public string TrainBaby="长按快速使用经验药";

		public string AllType="全部";
		public string JLingType="精灵";
		public string SZhuType="兽族";
		public string RLeiType="人族";

		public string WLingType="亡灵";
		public string TShuType="特殊";

		public string NotCombat="(未上阵)";
		public string HaveCombat="(已上阵)";
		public string NotGet="(未获得)";

		/// <summary>
		/// Atlas and sprite names for race icons. They are fixed and not localized.
		/// </summary>
		public string RaceAtlas="UI_Icon_Race";
		public string RaceJL="UI_Icon_Race_Elf";
		public string RaceSZ="UI_Icon_Race_Orc";
		public string RaceRL="UI_Icon_Race_Human";
		public string RaceWL="UI_Icon_Race_Undead";
		public string RaceTS="UI_Icon_Race_Demon";

		/// <summary>
		/// These four messages are not reassigned by InitMultiLanguage. The first ends in a space
		/// so an id can be appended directly.
		/// </summary>
		public string errorJJC_Baby="建竞技场宝宝失败ID: ";
		public string JJC_Over_Error="竞技场结束错误";
		public string Refalsh_JJC_Error="刷新竞技场错误";
		public string JJC_Init_Error="竞技场初始化错误";

		/// <summary>
		/// The {0} placeholder takes the required level.
		/// </summary>
		public string UnionCreateLvlLimit="主角等级不满{0}级无法创建";
		public string UnionLvlLimit="需要主角等级";

        public string UnionHuizhang = "会长";
        public string UnionZhanglao = "长老";
        public string UnionChengyuan = "成员";

		/// <summary>
		/// Three entries, overwritten from the comma-separated "CheckTitle" value.
		/// </summary>
		public string[] CheckTitle={"无限制","设置等级","拒绝加入"};
		public string UnionEmpty="无";
		public string UnionName="公会";


		public string UnionJoinSuccess="您已成功加入公会";
		public string UnionCreateSuccess="您已成功创建公会";
		public string UnionID="公会ID：";
		public string UnionBossNoReflash="无";


		public string UnionSetOldMember="设为长老";
		public string UnionCancelOldMember="撤销长老";
		public string UnionSetUnionLeader="设为会长";
		public string UnionKickMember="踢出公会";
		public string UnionNameLimit="请输入6个字以内";
		public string UnionWordLimit="请输入30字以内 (可选)";
		public string UnionChangeWordLimit="请输入30字以内";
		public string UnionSearchLimit="请输入公会ID";




		public string UnionNowLimitTime="退出公会之后{0}小时内无法加入该公会";
		public string UnionNextLimitTime="退出公会之后{0}小时内无法加入新公会";

		/// <summary>
		/// Takes two hour values in {0} and {1}, and embeds the same red tag as UI_RedColor around
		/// one phrase.
		/// </summary>
		public string UnionQuit="退出公会之后{0}小时内无法加入该公会，{1}小时内无法加入新公会，并且[E61717]公会币减半[-]，是否退出？";
		public string UnionCreate="是否创建公会？";
		public string UnioncAddFunbTimeLine1="贡献钻石为全体会员增加1次副本挑战次数";
		public string UnioncAddFunbTimeLine2="（每人每日仅有1次贡献机会，贡献后其他会员将无法贡献）";
		public string UnionIsSetUnionLeader="确定将会长之位传位给他人？ ";
		/// <summary>
		/// InitMultiLanguage writes these two names again with the same literals, so they never
		/// come from the language table.
		/// </summary>
		public string UnionBossHeadAtlas="UI_Icon_Headpic_Boss";
		public string UnionBossHeadSprite="UI_Icon_Headpic_Boss200";

		public string UnionJoinLvlLimit="未满{0}级无法加入任何公会";
		public string UnionIsEmpty="暂时没有可以加入的公会";
		public string UnionNameIsEmpty="公会名称不能为空";
		public string UnionNameIsUesd="公会名重复";
		public string UnionQuitSuccess="您已退出公会";
		public string UnionAddFubenTime="所有公会成员的挑战次数都已增加";
		public string UNionAddFubenTimeIsEmpty="今日增加副本次数已用完";
		public string UnionLikeGodSuccess="膜拜成功,获得体力值";
		public string UnionKickSomeOneSuccess="您已被踢出公会";
		public string UnionLikeGodToMe="不可以膜拜自己";
		public string UnionOldMemberLimit="当前长老数已满";
		public string UnionLikeGod="膜 拜";
		public string UnionCheckEmptyWord="公会名称不能存在空格";







		public string ChatSend="发  送";
		public string ChatLimit="请输入60字以内的聊天消息";
		public string World="世界";
		public string ChatLimitXiaolaba="请输入30字以内的喇叭消息";
        public string SendEmptyContent="发送到消息不能为空";
        public string LinkChatServer="聊天服务器尚未开启,请等待";
		public string LinkUnionChat="您尚未登录公会聊天服务器,请等待";
        public string ChatFree="免费";
		public string ChatLvlLimit="主角未满{0}级，无法聊天";
		/// <summary>
		/// Not reassigned by InitMultiLanguage, unlike ChatLvlLimit just above, so it always shows
		/// the Chinese default.
		/// </summary>
		public string ChatLocked="聊天未开启, 充值任意金额才可以世界聊天";

		public string SkillUpQuality="进  阶";
		public string SkillJnd="获得1个技能点";
		public string SkillFullJnd="技能点满";
		public string SkillBuyJnd="购买技能点";

		public string CharInit="初始化字符";
		public string StarUp="升  星";
		public string StarUpChengzhanglv="成长率";
		public string StarMax="星级已满";

		public string Saodang="扫  荡";
        public string LvlNeed="所需等级: ";

		public string MomoShare="我正在玩《酷酷爱魔兽》，你也一起来吧";

		/// <summary>
		/// Although it is a symbol, it is read from the language table under "Moneyfuhao", so the
		/// currency sign can differ per language.
		/// </summary>
		public string Moneyfuhao="$";
		public string winReward="胜利奖励";
		public string paihangReward="排行榜奖励";
		public string jiaodouReward="角斗场排行奖励";
        public string jjcRwarad = "竞技场排行奖励";

        public string Denglu = "登陆";

		public string Denglutianshu="登陆天数";
		public string chongzhishu="已冲值数";

		public string dacheng="已达成";

		public string jihuma="请输入激活码";

		public string FreeTime="免费次数";
		public string kongxian="空闲";
		public string laterFree="后免费";

		public string limittime = "限时";
		public string BigBang = "暴击X3";


		public string DeleteFriend="删除好友";
		public string AddFriend="加好友";
		public string FightFriend="切磋";

		public string AddState="增加";
		public string shangzhen="上阵";		

		public string friendjihuo="激活";
		public string friendnotjihuo="未激活";



		public string zuorizuigaoshengli ="昨日最高胜利";
		public string jinriqian="今日前";
		public string kuaisuzhandou="场可快速战斗";
		public string getallreward="今日角斗场连胜奖励已全部领取";
		public string morewin="再胜";
		public string huodejiangli="场可获得奖励";

		public string tiaozhan="挑 战";

		public string loading = "加载中...";
		public string loadmail="正在加载邮件。。。。";

		public string qu="区";



		public string battleButtonLiansheng="胜利奖励";
		public string battleButtonPaiming="排行奖励";
		public string battlejiesuan="角斗场奖励根据每天24:00结算时的排名发放邮件，详细奖励：";
		public string jiaodouLianshengReward="角斗场胜利奖励";
		public string jiaodouLianshengjiesuan="角斗场胜利后即可领取胜利奖励，每日24:00重置，详细奖励：";

		public string jjcjiesuan="竞技场奖励根据每天22:00结算时的排名发放邮件，详细奖励：";
		public string paimingdescripe="您当前的排名";
		public string paimingdescripe2="可领取的奖励为：";
		public string paimingnoRank="（未上榜）";
		public string yz_tip="远征提示";
		public string yz_lvl_limit="{0}级开放远征";


		public string setCaption = "设置队长";
		public string cancelCaption = "取消设置";
		public string cantnotSetCaption = "默认当前成员为队长";



		public string TopGodEquit="此圣器已升至最高品质";

        public string NoLog = "您当前没有对战记录";


		public string UpMaterialsEquip="镶  嵌";
		public string GetMaterialsEquip="获  取";
		public string cantnotUpMaterialsEquip="该浮石已达到最大镶嵌数，无法镶嵌";
		public string UpMaterialsEquipSuccess="镶嵌成功";

		public string AllMateriaslUp="一键镶嵌";
		public string cantnotAllMateriaslUp="没有足够材料可以一键镶嵌";

		public string NELvlLimit="装备等级不得高于宝宝等级";
		public string NETopStar="该装备已经是最高星级";
		public string NETopLevel="该装备已经是最高等级";
		public string NENoCoin="金币不足";
		public string NEHaveDoubleHandWeapon="已经拿了双持武器";
		public string NEWeaponLimit="已装备单手武器,无法装备双持";
		public string NEMainHand="主手已有武器";
		public string NEOffHand="副手已有武器";
		public string NEPositionOnWeapon="该位置无装备";
		public string NEUpLevelGoldCost="消耗金币";
		public string NENoEquipmentCanUse="该部位没有装备";
		public string NEOneError="所有装备已经达到最高等级";
		public string NEEmpty="装备不存在";
		public string NENoOn="未装上该装备";
		public string NENoGold="金币不足";
		public string NENoLvlUp="已达当前最高等级";
		public string NEtopStar="已达到最高星级";
		public string NENoMaterial="升星材料不足";
		public string NEhaveOn="该装备已经穿上";
		public string NEErrorJob="职业不合适";
		public string NEErrorPosition="装备位置错误";
		public string NENoNEOneTop="该宝宝身上无装备";

        public string MainHand="主手武器";
        public string OffHand="副手武器";
        public string DoubleHand="双手武器";
        public string OneHand="单手武器";

        public string Helmet="头盔";
        public string Gloves="手套";
        public string Armour="胸甲";
        public string Trousers="鞋子";

        /// <summary>
        /// Two parallel four-entry sprite lists. Index 0 names the same sprite in both arrays, and
        /// indices 1 to 3 differ between the closed and open forms.
        /// </summary>
        public string[] str_baoxiang = {
            "UI_JM_Exam",
            "UI_JM_YuanZheng_Chest1",
            "UI_JM_YuanZheng_Chest2",
            "UI_JM_YuanZheng_Chest3"};
        public string[] str_baoxiang_open = {
            "UI_JM_Exam",
            "UI_JM_YuanZheng_OpenChest1",
            "UI_JM_YuanZheng_OpenChest2",
            "UI_JM_YuanZheng_OpenChest3"};
        public string UI_zhan="战";
        public string UI_Shuaxinjindu="是否刷新远征进度?";

		public string Ui_yitongguan="已通关";
		public string UI_huodejiangli="获得奖励";
		public string Refresh="刷 新";



		public string SaveCamp="保存阵营";
		
		public string BeginFight="开始战斗";

		public string QuitTip="是否退出游戏？";
		public string ContentTip="请输入300字以内的文字";
		public string TenThousand="万";

		/// <summary>
		/// The numbered messages are localized from keys that match their field names exactly,
		/// server_err_1 through server_err_14.
		/// </summary>
		public string server_err_1="服务器正在维护，请稍后登陆";
		public string server_err_2="客户端需要更新";
		public string server_err_3="网路错误，需要重新登录";
		public string server_err_4="是否删除当前好友";
		public string server_err_5="服务器状态差，是否重新连接";
		public string server_err_6="连胜奖励";
		public string server_err_7="献祭成功";
		public string server_err_8="服务端无域名配置";
		public string server_err_9="退出公会成功";
		public string server_err_10=" 请求补单 ";
		public string server_err_11="服务器爆满，请选择其他服务器";
		public string server_err_12="升级失败";
		public string server_err_13="道具不足、升级失败";
		public string server_err_14="不能再升级、升级失败";

		public string delete="删除";
		public string feedback="回复";

		public string UnionBossPlayInfo="公会战规则?";
		public string UnionBossReflashTime="每天重置时间?";

		public string Union_can_not_up_by_dead="存在阵亡角色，无法上阵";
		public string Union_Fight_Limit="该BOSS还未开放";
		public string Union_Auc_Score_Empty="您的积分小于最小额度,无法参与竞价";
		public string Union_Tip="拍得";
		public string UnionBoss_OpenLock="时解锁";

		public string UnionUnDeadBoss="未击杀的BOSS，没有任何记录";
		public string UnionAucInfo="剩余 ";
		public string UnionAucLeft=" 件，最高出价：无";
		public string UnionNoAuc="无";
		public string UnionBossKillInfo="在大家的共同努力下，{0}已被公会众兄弟击杀。达成本轮最后一击的玩家是：";

		public string Year="年";
		public string Month="月";
		public string Day="日";
		public string Hour="时";
		public string Minite="分";
		public string Second="秒";

		public string Guan="关";
		public string JingYing="精英";

		public string JJCDefenceTeam="竞技场防守阵容必须留一人";

		public string NEEquip="装备";
		public string ErrorName="角色名字非法字符";
		public string ming="名";

		public string fenjieSuccess="分解成功";
		public string BuySta="购买体力";

		public string zhanyiCold="战役正在冷却中";
		public string lvlNoNeed="等级不足";
		public string IsDeleteFriend="确定删除此好友";

		public string UnionGetEquip="竞拍成功，请至邮箱领取";
		public string HadDied="已阵亡";
		public string UnionBossPass="通关";
		/// <summary>
		/// The {0} placeholder sits inside a color tag, so the inserted cost is shown in that
		/// color.
		/// </summary>
		public string UpTopNELvlPrice="是否花费 [d25900]{0}[-] 升级所有装备";
		/// <summary>
		/// Three placeholders; {0} and {2} appear in the same sentence and {1} is wrapped in a
		/// color tag.
		/// </summary>
		public string UnionAucTip="您目前在{0}的竞标队列中排名第[d25900]{1}[-]，是否要放弃申请，加入{2}的竞标队列？";
		public string EquipJobLimit="限：";

		public string NoEquipJobLimit="无职业限制";


		public string UnionBossDead="该BOSS已经通关";


		public string BackGame = "返回游戏";


		public string ZengSong="赠送";
		public string Bei="倍";
		public string ShouChong="首冲";
		public string zhujiao="主角";
		public string fujian="附件:";


		/// <summary>
		/// English defaults, unlike the Chinese ones around them. InitMultiLanguage replaces them
		/// through the keys "ChangeOut", "ChangeIn" and "ChangeTip".
		/// </summary>
		public string ChangeOut="Alter";
		public string ChangeIn="Select";
		public string ChangeTip="Change";
		public string Fangwen="访问";


		public string ShenmiReward="神秘奖励";
		public string HaveGet="已领取";




		/// <summary>
		/// Backing field for inst. It stays null until the first read of inst.
		/// </summary>
		private static UIStringMag Inst = null;
		/// <summary>
		/// Creates the instance on first read and returns the same one afterwards. The new instance
		/// holds only the Chinese defaults until InitMultiLanguage is called on it.
		/// </summary>
		public static UIStringMag inst
		{
			get
			{
				if(Inst == null)
				{
					Inst = new UIStringMag();
				}
				
				return Inst;  
			}
		} 



		/// <summary>
		/// Replaces field values with text from Multiplex_Language_Control.Ins.GetLanguage_ByKey,
		/// mostly using the field's own name as the key. It runs top to bottom with no error
		/// handling, so an exception partway leaves earlier fields translated and later ones at
		/// their previous values. Calling it again simply re-reads every key.
		/// </summary>
		public void InitMultiLanguage()
		{
			UI_DU_NeedAP=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_DU_NeedAP");
			UI_DU_CombatValue=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_DU_CombatValue");

			// Array values are stored as one string split on ',', so a single translated entry
			// cannot contain a comma. Fewer parts than array slots leave the later defaults in
			// place. More parts make the copy loop index past the array and throw, which stops the
			// rest of this method.
			string[] UI_DU_MapTypeTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_DU_MapType").Split(',');

			for (int i = 0; i < UI_DU_MapTypeTemp.Length; i++) {
				UI_DU_MapType[i]=UI_DU_MapTypeTemp[i];
			}

			string[] UI_DU_MapRewardTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_DU_MapReward").Split(',');
			for (int i = 0; i < UI_DU_MapRewardTemp.Length; i++) {
				UI_DU_MapReward[i]=UI_DU_MapRewardTemp[i];
			}


			
			str_Null=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_Null");
			str_cishu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_cishu");
			str_NoOpenTip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_NoOpenTip");
			str_shengjizhi=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_shengjizhi");
			str_cixiaohao=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_cixiaohao");
			str_tili=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_tili");
			str_xiaohaotili=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_xiaohaotili");
			str_Duchongzhi=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_Duchongzhi");
			str_TipYuekagongneng=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_TipYuekagongneng");
			str_VipSaodang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_VipSaodang");
			str_saodang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_saodang");
			str_reflash=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_reflash");
			str_noSaodang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_noSaodang");
			str_BuyTili=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_BuyTili");
			str_BuyDiamand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_BuyDiamand");
			str_LimitBuy=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_LimitBuy");
			str_StaReconver=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_StaReconver");
			str_Common=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_Common");
			str_Elit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_Elit");
			str_Laba=Multiplex_Language_Control.Ins.GetLanguage_ByKey("str_Laba");
			UI_Employ_NoFriend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Employ_NoFriend");
			UI_Employ_NoUseFriend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Employ_NoUseFriend");
			UI_Employ_E=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Employ_E");
			UI_Employ_F=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Employ_F");
			UI_Employ_zhiyuan=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Employ_zhiyuan");
			UI_Employ_Gold=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Employ_Gold");
			UI_di=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_di");
			UI_zhang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_zhang");

			// The numeral list must keep eleven parts in the same order. xiaoshuzizhuanda reads
			// index 10 as the tens word and indices 1 to 9 as digits.
			string[] UI_dashuziTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_dashuzi").Split(',');
			for (int i = 0; i < UI_dashuziTemp.Length; i++) {
				UI_dashuzi[i]=UI_dashuziTemp[i];
			}


			string[] UI_QualityNameTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_QualityName").Split(',');
			for (int i = 0; i < UI_QualityNameTemp.Length; i++) {
				UI_QualityName[i]=UI_QualityNameTemp[i];
			}

			UI_Skill_miao=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Skill_miao");
			UI_Skill_cooldown=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Skill_cooldown");
			UI_Skill_zhudong=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Skill_zhudong");
			UI_Skill_beidong=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Skill_beidong");
			UI_Skill_spelllength=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Skill_spelllength");

			string[] UI_HeroInfoTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_HeroInfo").Split(',');
			for (int i = 0; i < UI_HeroInfoTemp.Length; i++) {
				UI_HeroInfo[i]=UI_HeroInfoTemp[i];
			}


			string[] UI_Quality_to_desTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Quality_to_des").Split(',');
			for (int i = 0; i < UI_Quality_to_desTemp.Length; i++) {
				UI_Quality_to_des[i]=UI_Quality_to_desTemp[i];
			}



			string[] UI_RoleRace_to_desTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_RoleRace_to_des").Split(',');
			for (int i = 0; i < UI_RoleRace_to_desTemp.Length; i++) {
				UI_RoleRace_to_des[i]=UI_RoleRace_to_desTemp[i];
			}

			string[] UI_RoleJob_to_desTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_RoleJob_to_des").Split(',');
			for (int i = 0; i < UI_RoleJob_to_desTemp.Length; i++) {
				UI_RoleJob_to_des[i]=UI_RoleJob_to_desTemp[i];
			}



			Level=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Level");
			qua_skill_can_not_open_des=Multiplex_Language_Control.Ins.GetLanguage_ByKey("qua_skill_can_not_open_des");

			lvl_skill_can_not_open_des=Multiplex_Language_Control.Ins.GetLanguage_ByKey("lvl_skill_can_not_open_des");
			baby_open_me_lvl=Multiplex_Language_Control.Ins.GetLanguage_ByKey("baby_open_me_lvl");


			// Set from a literal instead of a key, so the percent sign is fixed for every
			// language.
			Percent="%";
			PowerTip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("PowerTip");
			babytitle=Multiplex_Language_Control.Ins.GetLanguage_ByKey("babytitle");
			babySysTitle=Multiplex_Language_Control.Ins.GetLanguage_ByKey("babySysTitle");
			babyButtonTitle=Multiplex_Language_Control.Ins.GetLanguage_ByKey("babyButtonTitle");
			Equiptitle=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Equiptitle");
			EquipSysTitle=Multiplex_Language_Control.Ins.GetLanguage_ByKey("EquipSysTitle");
			EquipButtonTitle=Multiplex_Language_Control.Ins.GetLanguage_ByKey("EquipButtonTitle");

			SM=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SM");
			JN=Multiplex_Language_Control.Ins.GetLanguage_ByKey("JN");
			JS=Multiplex_Language_Control.Ins.GetLanguage_ByKey("JS");
			Fightzhengrong=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Fightzhengrong");

			goFight=Multiplex_Language_Control.Ins.GetLanguage_ByKey("goFight");


			KuoChong_Friend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("KuoChong_Friend");
			Good_Friend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Good_Friend");

			PlayerPaiming=Multiplex_Language_Control.Ins.GetLanguage_ByKey("PlayerPaiming");
			TestPlayer=Multiplex_Language_Control.Ins.GetLanguage_ByKey("TestPlayer");
			Paiming=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Paiming");



			Max_Level=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Max_Level");
			ZaiChongzhi=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ZaiChongzhi");
			ComeBe=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ComeBe");

			relaxt=Multiplex_Language_Control.Ins.GetLanguage_ByKey("relaxt");
			Call=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Call");
			Card_Fight=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Card_Fight");
			NothaveGet=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NothaveGet");

			RefreshTime=Multiplex_Language_Control.Ins.GetLanguage_ByKey("RefreshTime");
			revenge_CD=Multiplex_Language_Control.Ins.GetLanguage_ByKey("revenge_CD");
			ReCd=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ReCd");

			HdHelpSting=Multiplex_Language_Control.Ins.GetLanguage_ByKey("HdHelpSting");
			HdNeedMoney=Multiplex_Language_Control.Ins.GetLanguage_ByKey("HdNeedMoney");
			SLHelpSting=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SLHelpSting");

			SLRaceLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SLRaceLimit");

			BattleString=Multiplex_Language_Control.Ins.GetLanguage_ByKey("BattleString");


			Map_Opne=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Map_Opne");
			Map_Close=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Map_Close");

			s_SomeDays=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_SomeDays");
			s_SomeHours=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_SomeHours");
			s_SomeMinutes=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_SomeMinutes");
			s_Award=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_Award");
			s_NoAward=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_NoAward");
			s_Reply=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_Reply");
			s_Send=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_Send");
			s_Enter=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_Enter");
			s_SendPlayer=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_SendPlayer");
			s_ReplyPlayer=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_ReplyPlayer");
			s_System=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_System");
			s_Reward=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_Reward");
			s_Content=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_Content");

			s_ex_gain_coin=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_ex_gain_coin");
			s_ex_gain_soul=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_ex_gain_soul");

			s_GetShen=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_GetShen");
			s_GetNvShen=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_GetNvShen");
			s_tishengzhi=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_tishengzhi");
			s_xing=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_xing");
			s_suicong=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_suicong");
			s_GetNvShenSoul=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_GetNvShenSoul");
			s_zhuahuachenghun=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_zhuahuachenghun");
			s_ge=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_ge");

			can_use_soul=Multiplex_Language_Control.Ins.GetLanguage_ByKey("can_use_soul");
			soul_number=Multiplex_Language_Control.Ins.GetLanguage_ByKey("soul_number");

			you_fight=Multiplex_Language_Control.Ins.GetLanguage_ByKey("you_fight");
			you_fight_to=Multiplex_Language_Control.Ins.GetLanguage_ByKey("you_fight_to");
			you_win=Multiplex_Language_Control.Ins.GetLanguage_ByKey("you_win");
			you_lose=Multiplex_Language_Control.Ins.GetLanguage_ByKey("you_lose");
			fight_to_you=Multiplex_Language_Control.Ins.GetLanguage_ByKey("fight_to_you");
			position_down=Multiplex_Language_Control.Ins.GetLanguage_ByKey("position_down");
			position_nochange=Multiplex_Language_Control.Ins.GetLanguage_ByKey("position_nochange");
			position_up=Multiplex_Language_Control.Ins.GetLanguage_ByKey("position_up");
			wei=Multiplex_Language_Control.Ins.GetLanguage_ByKey("wei");

			sheng=Multiplex_Language_Control.Ins.GetLanguage_ByKey("sheng");
			coin=Multiplex_Language_Control.Ins.GetLanguage_ByKey("coin");
			merit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("merit");
			repute=Multiplex_Language_Control.Ins.GetLanguage_ByKey("repute");
			exp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("exp");
			diamand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("diamand");
			soul=Multiplex_Language_Control.Ins.GetLanguage_ByKey("soul");
			sta=Multiplex_Language_Control.Ins.GetLanguage_ByKey("sta");
			Bag=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Bag");
			BagNumber=Multiplex_Language_Control.Ins.GetLanguage_ByKey("BagNumber");
			Bag_Use=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Bag_Use");
			Bag_Sell=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Bag_Sell");

			shenyucishu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("shenyucishu");
			OpenLvl=Multiplex_Language_Control.Ins.GetLanguage_ByKey("OpenLvl");
			Nocishu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Nocishu");

			meizhou=Multiplex_Language_Control.Ins.GetLanguage_ByKey("meizhou");
			kaifang = Multiplex_Language_Control.Ins.GetLanguage_ByKey("kaifang");
			// Like Percent, the list separator is assigned from a literal, not from the language
			// table.
			dunhao = "、";
			string[] xingqiTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("xingqi").Split(',');

			for (int i = 0; i < xingqiTemp.Length; i++) {
				xingqi[i]=xingqiTemp[i];
			}
			zanweikaifang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("zanweikaifang");
			meitiankaifang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("meitiankaifang");

			s_youxiaoqi=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_youxiaoqi");
			s_tian=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_tian");
			s_jikaifang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_jikaifang");

			s_guanbishijian=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_guanbishijian");
			s_shuaxinshijian=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_shuaxinshijian");
			s_shenyu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_shenyu");
			s_xiaoshi=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_xiaoshi");
			s_shuaxingxiaohao=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_shuaxingxiaohao");
			s_shuaxingcishu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_shuaxingcishu");
			s_findbigmall=Multiplex_Language_Control.Ins.GetLanguage_ByKey("s_findbigmall");

			yekaHelp1=Multiplex_Language_Control.Ins.GetLanguage_ByKey("yekaHelp1");
			yekaHelp2=Multiplex_Language_Control.Ins.GetLanguage_ByKey("yekaHelp2");


			Vip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Vip");
			Chongzhi=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Chongzhi");
			TrainTheme=Multiplex_Language_Control.Ins.GetLanguage_ByKey("TrainTheme");
			TrainBaby=Multiplex_Language_Control.Ins.GetLanguage_ByKey("TrainBaby");


			AllType=Multiplex_Language_Control.Ins.GetLanguage_ByKey("AllType");
			JLingType=Multiplex_Language_Control.Ins.GetLanguage_ByKey("JLingType");
			SZhuType=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SZhuType");
			RLeiType=Multiplex_Language_Control.Ins.GetLanguage_ByKey("RLeiType");
			WLingType=Multiplex_Language_Control.Ins.GetLanguage_ByKey("WLingType");
			TShuType=Multiplex_Language_Control.Ins.GetLanguage_ByKey("TShuType");

			NotCombat=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NotCombat");
			HaveCombat=Multiplex_Language_Control.Ins.GetLanguage_ByKey("HaveCombat");
			NotGet=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NotGet");

			UnionCreateLvlLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionCreateLvlLimit");
			UnionLvlLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionLvlLimit");

			UnionHuizhang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionHuizhang");
			UnionZhanglao=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionZhanglao");
			UnionChengyuan=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionChengyuan");

			string[] CheckTitleTemp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("CheckTitle").Split(',');

			for (int i = 0; i < CheckTitleTemp.Length; i++) {
				CheckTitle[i]=CheckTitleTemp[i];
			}


			UnionEmpty=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionEmpty");
			UnionName=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionName");


			UnionJoinSuccess=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionJoinSuccess");
			UnionCreateSuccess=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionCreateSuccess");
			UnionID=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionID");

			UnionBossNoReflash=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionBossNoReflash");
			UnionSetOldMember=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionSetOldMember");
			UnionCancelOldMember=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionCancelOldMember");
			UnionSetUnionLeader=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionSetUnionLeader");
			UnionKickMember=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionKickMember");
			UnionNameLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionNameLimit");
			UnionWordLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionWordLimit");
			UnionChangeWordLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionChangeWordLimit");
			UnionSearchLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionSearchLimit");
			UnionNowLimitTime=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionNowLimitTime");
			UnionNextLimitTime=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionNextLimitTime");

			UnionQuit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionQuit");
			UnionCreate=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionCreate");
			UnioncAddFunbTimeLine1=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnioncAddFunbTimeLine1");
			UnioncAddFunbTimeLine2=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnioncAddFunbTimeLine2");
			UnionIsSetUnionLeader=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionIsSetUnionLeader");
			// Re-assigned with the same literals as the field initializers, so these sprite names
			// never vary by language.
			UnionBossHeadAtlas="UI_Icon_Headpic_Boss";
			UnionBossHeadSprite="UI_Icon_Headpic_Boss200";

			UnionJoinLvlLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionJoinLvlLimit");

			UnionIsEmpty=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionIsEmpty");
			UnionNameIsEmpty=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionNameIsEmpty");
			UnionNameIsUesd=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionNameIsUesd");
			UnionQuitSuccess=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionQuitSuccess");
			UnionAddFubenTime=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionAddFubenTime");
			UNionAddFubenTimeIsEmpty=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UNionAddFubenTimeIsEmpty");

			UnionLikeGodSuccess=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionLikeGodSuccess");
			UnionKickSomeOneSuccess=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionKickSomeOneSuccess");
			UnionLikeGodToMe=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionLikeGodToMe");
			UnionOldMemberLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionOldMemberLimit");



			UnionLikeGod=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionLikeGod");
			UnionCheckEmptyWord=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionCheckEmptyWord");

			ChatSend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChatSend");
			ChatLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChatLimit");
			World=Multiplex_Language_Control.Ins.GetLanguage_ByKey("World");
			ChatLimitXiaolaba=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChatLimitXiaolaba");
			SendEmptyContent=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SendEmptyContent");

			LinkChatServer=Multiplex_Language_Control.Ins.GetLanguage_ByKey("LinkChatServer");
			LinkUnionChat=Multiplex_Language_Control.Ins.GetLanguage_ByKey("LinkUnionChat");
			ChatFree=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChatFree");
			ChatLvlLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChatLvlLimit");

			SkillUpQuality=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SkillUpQuality");
			SkillJnd=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SkillJnd");
			SkillFullJnd=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SkillFullJnd");
			SkillBuyJnd=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SkillBuyJnd");

			CharInit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("CharInit");
			StarUp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("StarUp");
			StarUpChengzhanglv=Multiplex_Language_Control.Ins.GetLanguage_ByKey("StarUpChengzhanglv");
			StarMax=Multiplex_Language_Control.Ins.GetLanguage_ByKey("StarMax");

			Saodang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Saodang");
			LvlNeed=Multiplex_Language_Control.Ins.GetLanguage_ByKey("LvlNeed");
			MomoShare=Multiplex_Language_Control.Ins.GetLanguage_ByKey("MomoShare");
			Moneyfuhao=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Moneyfuhao");
			winReward=Multiplex_Language_Control.Ins.GetLanguage_ByKey("winReward");
			paihangReward=Multiplex_Language_Control.Ins.GetLanguage_ByKey("paihangReward");

			jiaodouReward=Multiplex_Language_Control.Ins.GetLanguage_ByKey("jiaodouReward");
			jjcRwarad=Multiplex_Language_Control.Ins.GetLanguage_ByKey("jjcRwarad");

			Denglu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Denglu");
			Denglutianshu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Denglutianshu");
			chongzhishu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("chongzhishu");

			dacheng=Multiplex_Language_Control.Ins.GetLanguage_ByKey("dacheng");

			jihuma=Multiplex_Language_Control.Ins.GetLanguage_ByKey("jihuma");

			FreeTime=Multiplex_Language_Control.Ins.GetLanguage_ByKey("FreeTime");
			kongxian=Multiplex_Language_Control.Ins.GetLanguage_ByKey("kongxian");
			laterFree=Multiplex_Language_Control.Ins.GetLanguage_ByKey("laterFree");
			limittime=Multiplex_Language_Control.Ins.GetLanguage_ByKey("limittime");
			BigBang=Multiplex_Language_Control.Ins.GetLanguage_ByKey("BigBang");

			DeleteFriend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("DeleteFriend");
			AddFriend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("AddFriend");
			FightFriend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("FightFriend");
			AddState=Multiplex_Language_Control.Ins.GetLanguage_ByKey("AddState");
			shangzhen=Multiplex_Language_Control.Ins.GetLanguage_ByKey("shangzhen");

			// These three loops write into arrays owned by strSkillDefine and equipDefine. Each
			// loop also checks the target length, so surplus translated parts are dropped instead
			// of throwing, and missing parts leave the existing entries.
			string[] tempShengxiao = Multiplex_Language_Control.Ins.GetLanguage_ByKey("des_shengXiaoType_cn").Split(',');
			for (int i = 0; i < tempShengxiao.Length && strSkillDefine.des_shengXiaoType_cn.Length>i; i++) {
				strSkillDefine.des_shengXiaoType_cn[i] = tempShengxiao[i];
			}

			string[] tempstrSkillDefine = Multiplex_Language_Control.Ins.GetLanguage_ByKey("des_effect_impact_type_cn").Split(',');
			for (int i = 0; i < tempstrSkillDefine.Length && strSkillDefine.des_effect_impact_type_cn.Length>i; i++) {
				strSkillDefine.des_effect_impact_type_cn[i] = tempstrSkillDefine[i];
			}

			string[] tempType = Multiplex_Language_Control.Ins.GetLanguage_ByKey("prop_descrip_cn").Split(',');
			for (int i = 0; i < tempType.Length && equipDefine.prop_descrip_cn.Length>i; i++) {
				equipDefine.prop_descrip_cn[i] = tempType[i];
			}

			zuorizuigaoshengli=Multiplex_Language_Control.Ins.GetLanguage_ByKey("zuorizuigaoshengli");
			jinriqian=Multiplex_Language_Control.Ins.GetLanguage_ByKey("jinriqian");
			kuaisuzhandou=Multiplex_Language_Control.Ins.GetLanguage_ByKey("kuaisuzhandou");
			getallreward=Multiplex_Language_Control.Ins.GetLanguage_ByKey("getallreward");
			morewin=Multiplex_Language_Control.Ins.GetLanguage_ByKey("morewin");
			huodejiangli=Multiplex_Language_Control.Ins.GetLanguage_ByKey("huodejiangli");


			tiaozhan=Multiplex_Language_Control.Ins.GetLanguage_ByKey("tiaozhan");
			loading=Multiplex_Language_Control.Ins.GetLanguage_ByKey("loading");

			loadmail=Multiplex_Language_Control.Ins.GetLanguage_ByKey("loadmail");

			qu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("qu");


			Position1=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position1");
			Position2=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position2");
			Position3=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position3");
			Position4=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position4");
			Position5=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position5");
			Position6=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position6");
			Position7=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position7");
			Position8=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position8");
			Position9=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Position9");



			yz_tip= Multiplex_Language_Control.Ins.GetLanguage_ByKey("yz_tip");

			friendjihuo = Multiplex_Language_Control.Ins.GetLanguage_ByKey("friendjihuo");
			friendnotjihuo = Multiplex_Language_Control.Ins.GetLanguage_ByKey("friendnotjihuo");


			battlejiesuan = Multiplex_Language_Control.Ins.GetLanguage_ByKey("battlejiesuan");
			jjcjiesuan = Multiplex_Language_Control.Ins.GetLanguage_ByKey("jjcjiesuan");

			friendjihuo = Multiplex_Language_Control.Ins.GetLanguage_ByKey("friendjihuo");
			friendnotjihuo = Multiplex_Language_Control.Ins.GetLanguage_ByKey("friendnotjihuo");
		


			battlejiesuan = Multiplex_Language_Control.Ins.GetLanguage_ByKey("battlejiesuan");
			jjcjiesuan = Multiplex_Language_Control.Ins.GetLanguage_ByKey("jjcjiesuan");



			QuitTip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("QuitTip");
			ContentTip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ContentTip");

			TenThousand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("TenThousand");

			server_err_1=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_1");
			server_err_2=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_2");
			server_err_3=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_3");
			server_err_4=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_4");
			server_err_5=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_5");
			server_err_6=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_6");
			server_err_7=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_7");
			server_err_8=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_8");
			server_err_9=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_9");
			server_err_10=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_10");
			server_err_11=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_11");
			server_err_12=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_12");
			server_err_13=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_13");
			server_err_14=Multiplex_Language_Control.Ins.GetLanguage_ByKey("server_err_14");

			delete= Multiplex_Language_Control.Ins.GetLanguage_ByKey("delete");
			feedback= Multiplex_Language_Control.Ins.GetLanguage_ByKey("feedback");

			UnionBossPlayInfo= Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionBossPlayInfo");
			UnionBossReflashTime= Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionBossReflashTime");




			Union_can_not_up_by_dead=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Union_can_not_up_by_dead");
			Union_Fight_Limit= Multiplex_Language_Control.Ins.GetLanguage_ByKey("Union_Fight_Limit");
			Union_Auc_Score_Empty= Multiplex_Language_Control.Ins.GetLanguage_ByKey("Union_Auc_Score_Empty");
			Union_Tip= Multiplex_Language_Control.Ins.GetLanguage_ByKey("Union_Tip");
			UnionBoss_OpenLock= Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionBoss_OpenLock");

			UnionUnDeadBoss=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionUnDeadBoss");
			UnionAucInfo=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionAucInfo");
			UnionAucLeft=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionAucLeft");
			UnionNoAuc=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionNoAuc");
			UnionBossKillInfo=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionBossKillInfo");

			Year=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Year");
			Month=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Month");
			Day=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Day");
			Hour=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Hour");
			Minite=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Minite");
			Second=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Second");

			Guan=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Guan");
			JingYing=Multiplex_Language_Control.Ins.GetLanguage_ByKey("JingYing");

			JJCDefenceTeam=Multiplex_Language_Control.Ins.GetLanguage_ByKey("JJCDefenceTeam");

			NEEquip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEEquip");
			ErrorName=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ErrorName");
			ming=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ming");

			fenjieSuccess=Multiplex_Language_Control.Ins.GetLanguage_ByKey("fenjieSuccess");
			BuySta=Multiplex_Language_Control.Ins.GetLanguage_ByKey("BuySta");

			zhanyiCold=Multiplex_Language_Control.Ins.GetLanguage_ByKey("zhanyiCold");
			lvlNoNeed=Multiplex_Language_Control.Ins.GetLanguage_ByKey("lvlNoNeed");
			IsDeleteFriend=Multiplex_Language_Control.Ins.GetLanguage_ByKey("IsDeleteFriend");




			HadDied=Multiplex_Language_Control.Ins.GetLanguage_ByKey("HadDied");
			UnionGetEquip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionGetEquip");
			UnionBossPass=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionBossPass");
			UpTopNELvlPrice=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UpTopNELvlPrice");
			UnionAucTip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionAucTip");
			EquipJobLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("EquipJobLimit");



			MainHand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("MainHand");
			OffHand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("OffHand");
			DoubleHand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("DoubleHand");
			OneHand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("OneHand");
			Helmet=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Helmet");
			Gloves=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Gloves");
			Armour=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Armour");
			Trousers=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Trousers");

			battleButtonLiansheng=Multiplex_Language_Control.Ins.GetLanguage_ByKey("battleButtonLiansheng");
			battleButtonPaiming=Multiplex_Language_Control.Ins.GetLanguage_ByKey("battleButtonPaiming");
			battlejiesuan=Multiplex_Language_Control.Ins.GetLanguage_ByKey("battlejiesuan");
			jiaodouLianshengReward=Multiplex_Language_Control.Ins.GetLanguage_ByKey("jiaodouLianshengReward");
			jiaodouLianshengjiesuan=Multiplex_Language_Control.Ins.GetLanguage_ByKey("jiaodouLianshengjiesuan");

			yz_lvl_limit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("yz_lvl_limit");

			setCaption=Multiplex_Language_Control.Ins.GetLanguage_ByKey("setCaption");
			cancelCaption=Multiplex_Language_Control.Ins.GetLanguage_ByKey("cancelCaption");
			cantnotSetCaption=Multiplex_Language_Control.Ins.GetLanguage_ByKey("cantnotSetCaption");

			TopGodEquit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("TopGodEquit");

			NoLog=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NoLog");


			UpMaterialsEquip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UpMaterialsEquip");
			GetMaterialsEquip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("GetMaterialsEquip");
			cantnotUpMaterialsEquip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("cantnotUpMaterialsEquip");
			UpMaterialsEquipSuccess=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UpMaterialsEquipSuccess");
			AllMateriaslUp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("AllMateriaslUp");
			cantnotAllMateriaslUp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("cantnotAllMateriaslUp");

			NELvlLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NELvlLimit");
			NETopStar=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NETopStar");
			NETopLevel=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NETopLevel");
			NENoCoin=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NENoCoin");
			NEHaveDoubleHandWeapon=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEHaveDoubleHandWeapon");
			NEWeaponLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEWeaponLimit");
			NEMainHand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEMainHand");
			NEOffHand=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEOffHand");
			NEPositionOnWeapon=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEPositionOnWeapon");
			NEUpLevelGoldCost=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEUpLevelGoldCost");
			NENoEquipmentCanUse=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NENoEquipmentCanUse");
			NEOneError = Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEOneError");
			NEEmpty=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEEmpty");
			NENoOn=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NENoOn");
			NENoGold=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NENoGold");
			NENoLvlUp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NENoLvlUp");
			NEtopStar=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEtopStar");
			NENoMaterial=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NENoMaterial");
			NEhaveOn=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEhaveOn");
			NEErrorJob=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEErrorJob");
			NEErrorPosition=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NEErrorPosition");
			NENoNEOneTop=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NENoNEOneTop");



			UI_zhan=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_zhan");
			UI_Shuaxinjindu=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_Shuaxinjindu");

			Ui_yitongguan=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Ui_yitongguan");
			UI_huodejiangli=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UI_huodejiangli");
			Refresh=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Refresh");

			SaveCamp=Multiplex_Language_Control.Ins.GetLanguage_ByKey("SaveCamp");
			
			BeginFight=Multiplex_Language_Control.Ins.GetLanguage_ByKey("BeginFight");

			NoEquipJobLimit=Multiplex_Language_Control.Ins.GetLanguage_ByKey("NoEquipJobLimit");

			UnionBossDead=Multiplex_Language_Control.Ins.GetLanguage_ByKey("UnionBossDead");

			BackGame = Multiplex_Language_Control.Ins.GetLanguage_ByKey("BackGame");


			paimingdescripe = Multiplex_Language_Control.Ins.GetLanguage_ByKey("paimingdescripe");
			paimingdescripe2 = Multiplex_Language_Control.Ins.GetLanguage_ByKey("paimingdescripe2");

			paimingnoRank=Multiplex_Language_Control.Ins.GetLanguage_ByKey("paimingnoRank");


			// The keys "zengsong" and "shouchong" are lowercase, so they differ from the field
			// names ZengSong and ShouChong. The language table has to use these exact spellings.
			ZengSong=Multiplex_Language_Control.Ins.GetLanguage_ByKey("zengsong");
			Bei=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Bei");
			ShouChong=Multiplex_Language_Control.Ins.GetLanguage_ByKey("shouchong");
			zhujiao=Multiplex_Language_Control.Ins.GetLanguage_ByKey("zhujiao"); 
			fujian=Multiplex_Language_Control.Ins.GetLanguage_ByKey("fujian");

			ChangeOut=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChangeOut");
			ChangeIn=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChangeIn");
			ChangeTip=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChangeTip");
			Fangwen=Multiplex_Language_Control.Ins.GetLanguage_ByKey("Fangwen");

			ShenmiReward=Multiplex_Language_Control.Ins.GetLanguage_ByKey("ShenmiReward");
			HaveGet=Multiplex_Language_Control.Ins.GetLanguage_ByKey("HaveGet");


		}

		/// <summary>
		/// Builds numeral text from UI_dashuzi, using index 10 as the tens word. Examples: 25 gives
		/// [2]+[10]+[5], 10 gives only [10], 12 gives [10]+[2], 30 gives [3]+[10], and 0 gives an
		/// empty string. Results are meaningful for 1 to 99. For 100 to 109 the tens index is 10;
		/// above 109 it runs past the 11-entry array.
		/// </summary>
		public string xiaoshuzizhuanda(int num)
		{

			// Splits num into a tens digit and a units digit. For negative input both are zero or
			// below, so neither branch runs and the result is empty.
			int shi=num/10;
			int ge=num%10;

			string tempstr=string.Empty;
			if (shi>0) {
				// A tens digit of exactly 1 writes only the tens word, so 15 becomes [10]+[5]
				// rather than [1]+[10]+[5].
				if (shi>1) {
					tempstr+=UI_dashuzi[shi];
				}
				tempstr+=UI_dashuzi[10];
			}
			// A zero units digit is skipped, so round tens such as 40 end with the tens word.
			if (ge>0) {
				tempstr+=UI_dashuzi[ge];
			}
			return tempstr;

		}

		//战斗中显示的特训训练提示文字
		public string ReaderTrainTipStr(int id)
		{
			// Returns the tip stored for id, or an empty string when the id is missing. The first
			// call, or the first after UnloadTrainTip, loads the whole table from Resources
			// "Settings/TrainTip" into TipMsg.
			string resultstr = string.Empty;
			
			if(!hasReaderTrainTipStr)
			{
				// The flag is set before loading. A missing asset or an exception during parsing
				// therefore is not retried; later calls just search whatever TipMsg holds until
				// UnloadTrainTip resets it.
				hasReaderTrainTipStr = true;
				
				UnityEngine.Object temp = Resources.Load("Settings/" + TrainTipFileName);
				if(temp != null)
				{
					// Relies on the loaded object's ToString returning its text content, as a
					// TextAsset does.
					string temptext = temp.ToString();
					// Splitting on both '\r' and '\n' turns each "\r\n" pair into an extra empty
					// entry, which the empty-string check below skips.
					string[] ReadStrLine = temptext.Split(new char[]{'\r','\n'});
					
					for(int i = 0; i < ReadStrLine.Length; ++ i)
					{
						if(ReadStrLine[i] != string.Empty)
						{
							// Each line is expected as "id,text". Only the part after the first
							// comma and before any second comma is kept, so tip text cannot
							// contain commas. A line without a comma throws on StrSegment[1], and
							// a non-numeric id throws in int.Parse.
							string[] StrSegment = ReadStrLine[i].Split(new char[]{','});
							int ID = int.Parse(StrSegment[0]);
							// Dictionary.Add throws on a repeated id, so the resource file must
							// list each id once.
							TipMsg.Add(ID,StrSegment[1]);
						}
					}	
				}	
			}
			
			// An unknown id, or a table that failed to load, leaves resultstr at string.Empty.
			if(TipMsg.ContainsKey(id))
			{
				resultstr = TipMsg[id];
			}	
			return resultstr;
		}

		/// <summary>
		/// Drops the cached tips and clears the flag, so the next ReaderTrainTipStr call reloads
		/// the resource file.
		/// </summary>
		public void UnloadTrainTip()
		{
			hasReaderTrainTipStr = false;
			TipMsg.Clear();
		}

		/// <summary>
		/// Checks checkstr against the default font by passing a null label to the label overload.
		/// </summary>
		public bool CheckStringHasInFont(string checkstr,out char errorchar)
		{
			UILabel Fakethislabel=null;
			return CheckStringHasInFont(checkstr,Fakethislabel,out errorchar);
		}

		/// <summary>
		/// A null label selects lgAtlasMag.inst.useFont.bmFont; otherwise the label's own font's
		/// bmFont is used. Either way the check itself runs in the BMFont overload.
		/// </summary>
		public bool CheckStringHasInFont(string checkstr,UILabel thislabel,out char errorchar)
		{
			BMFont thisBMFont=null;
			if (thislabel==null) {
				thisBMFont=lgAtlasMag.inst.useFont.bmFont;
			}else{
				thisBMFont=thislabel.font.bmFont;
			}
			return CheckStringHasInFont( checkstr, thisBMFont, out  errorchar);
		}

		/// <summary>
		/// Returns true only when every character of checkstr has a glyph in thisBMFont. On
		/// failure, errorchar holds the first missing character; for example "ab" with no glyph for
		/// 'b' gives false and 'b'.
		/// </summary>
		public bool CheckStringHasInFont(string checkstr,BMFont thisBMFont,out char errorchar)
		{
			// errorchar is ' ' whenever no missing character was found, including the early false
			// returns below.
			errorchar=' ';
			// An empty string or a null font returns false with errorchar left at ' '. A null
			// checkstr is not caught by the comparison and fails later at checkstr.Length.
			if (checkstr == string.Empty || thisBMFont==null) {
				return false;
			}
			bool result = true;
			for (int i=0; i<checkstr.Length; i++) {
				char charitem = checkstr[i];

				// Glyphs are looked up by UTF-16 code unit, so a character outside the Basic
				// Multilingual Plane is checked as two separate surrogate values.
				BMGlyph temp=thisBMFont.GetGlyph((int) charitem);
				if (temp==null) {
					result=false;
					errorchar=charitem;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Same as the label overload, but with a null label so the default font from
		/// lgAtlasMag.inst is used.
		/// </summary>
		public bool CheckStringHasInFontAddReplace(string checkstr,string Replacestr,out string resultstr)
		{
			UILabel Fakethislabel=null;
			return CheckStringHasInFontAddReplace(checkstr,Fakethislabel,Replacestr,out resultstr);
		}

		public bool CheckStringHasInFontAddReplace(string checkstr,UILabel thislabel,string Replacestr,out string resultstr)
		{
			BMFont thisBMFont=null;
			if (thislabel==null) {
				thisBMFont=lgAtlasMag.inst.useFont.bmFont;
			}else{
				thisBMFont=thislabel.font.bmFont;
			}
			return CheckStringHasInFontAddReplace( checkstr, thisBMFont, Replacestr, out  resultstr);
		}

		/// <summary>
		/// Copies checkstr into resultstr, putting Replacestr in place of every character the font
		/// lacks. It returns true only if nothing was replaced. Example: "xyz" with no glyph for
		/// 'y' gives "x" + Replacestr + "z" and false.
		/// </summary>
		public bool CheckStringHasInFontAddReplace(string checkstr,BMFont thisBMFont,string Replacestr,out string resultstr)
		{
			// On the early false return for an empty string or a null font, resultstr stays empty
			// rather than echoing checkstr.
			resultstr=string.Empty;
			if (checkstr== string.Empty || thisBMFont==null) {
				return false;
			}
			bool result = true;
			for (int i=0; i<checkstr.Length; i++) {
				char charitem = checkstr[i];
				
				BMGlyph temp=thisBMFont.GetGlyph((int) charitem);
				if (temp==null) {
					result=false;
					// Unlike CheckStringHasInFont, the loop does not stop at the first missing
					// character; it continues so that every gap is replaced.
					resultstr+=Replacestr;
				}else{
					resultstr+=charitem;
				}
			}
			return result;
		}



		/// <summary>
		/// Picks a name from mapLogic.Ins.curAreaID, mapLogic.Ins.curNormalLevelID and the two
		/// dungeon ids, returning an empty string for any combination that does not match. In every
		/// listed case area is 1, BigDuId is 1 and SmallDuId equals curNormalLevelID plus one.
		/// </summary>
		public string GetBTTrain(int BigDuId,int SmallDuId)
		{
			string result=string.Empty;
			int curareaid=mapLogic.Ins.curAreaID;
			int normalareaId=mapLogic.Ins.curNormalLevelID;

			// Example: area 1, normal level 0 and dungeon ids 1 and 1 give "lgBTTrain2". The
			// branch for normal level 1 with SmallDuId 2 assigns nothing, so that match also
			// returns empty.
			if (curareaid==1&&normalareaId==0&&BigDuId==1&&SmallDuId==1) {
				result="lgBTTrain2";
			}else if (curareaid==1&&normalareaId==1&&BigDuId==1&&SmallDuId==2) {
			}else if (curareaid==1&&normalareaId==2&&BigDuId==1&&SmallDuId==3) {
				result="lgBTTrain4";
			}else if (curareaid==1&&normalareaId==5&&BigDuId==1&&SmallDuId==6) {
				result="lgBTTrain5";
			}
			return result;

		}

		/// <summary>
		/// Accepts only ASCII letters, ASCII digits and the character with code 95; any other
		/// character, including non-ASCII letters, returns false. An empty string passes with true,
		/// and null throws at Order.Length.
		/// </summary>
		public bool CheckOrder(string Order)
		{
			for (int i=0; i<Order.Length; i++) {
				char charitem = Order[i];
				
				if (charitem>='a' && charitem <= 'z') {
					continue;
				}
				if (charitem>='A' && charitem <= 'Z') {
					continue;
				}
				if (charitem>='0' && charitem <= '9') {
					continue;
				}
				// Compares against the numeric character code 95 directly, instead of a character
				// literal.
				if (charitem==95) {
					continue;
				}

				return false;
			}
			return true;
		}

        /// <summary>
        /// Maps ids 100 to 108 onto Position1 to Position9; for example, 103 returns Position4. Any
        /// other id returns an empty string.
        /// </summary>
        public string Get_Descrip(int _id)
        {
            string result=string.Empty;
            switch (_id)
            {
                 case 100: result = Position1; break;
                 case 101: result = Position2; break;
                 case 102: result = Position3; break;
                 case 103: result = Position4; break;
                 case 104: result = Position5; break;
                 case 105: result = Position6; break;
                 case 106: result = Position7; break;
                 case 107: result = Position8; break;
                 case 108: result = Position9; break;
            }
            return result;
        }

        /// <summary>
        /// Formats a non-negative int with commas between groups of three digits. Example: 1000005
        /// gives flag 2, then "1," and "000," as the upper groups, then the final group 5 padded to
        /// "005", for "1,000,005". Values below 1000 and all negatives are returned as plain
        /// ToString, since the loops below never run for them.
        /// </summary>
        public string Split_Num(int num)
        {
            string result = string.Empty;
            int temp = num;
            int flag = 0;//标示
            int i = 1;
            // Counts how many times num can be divided by 1000. flag ends up as the number of
            // comma-separated groups in front of the last one, and stays 0 for values below 1000.
            while (temp / 1000 > 0)
            {
                flag = i;
                temp = temp / 1000;
                i++;
            }
            for (int j = flag; j > 0; j--)
            {
                // The leading group (j == flag) is written without padding and every later group
                // with "D3", so 1000005 gives "1," followed by "000,".
                result = result + (j < flag ? (num / (int)Mathf.Pow(1000,j)).ToString("D3") : (num / (int)Mathf.Pow(1000,j)).ToString()) + ",";
               // Keeps the remainder below the group just written, so the next pass sees only the
               // lower digits.
               num =(int)(num % Mathf.Pow(1000,j));
            }
            int temp2 = num;
            int flag2 = 0;//标示
            int i2 = 1;
            // Counts the digits of the final group minus one. For 5, flag2 stays 0; for 567 it
            // becomes 2.
            while (temp2 / 10 > 0)
            {
                flag2 = i2;
                temp2 = temp2 / 10;
                i2++;
            }
            // Pads the final group with 2 - flag2 zeros, but only when at least one comma was
            // written. That turns 5 into "005" after "1,000,", while a lone 5 stays unpadded.
            for (int j = 2; j >flag2 && flag > 0; j--)
            {
                result = result+"0";
            }

            result = result+num.ToString();
            return result;
        }

        // num:    1234567
        //result:    1,234,567

        public string Pic_String(int ID)
        {
            // Returns the digit sprite name for 0 to 9, the same names Num_Pic assigns. Any other
            // ID returns an empty string.
            string result = string.Empty;
            switch (ID)
            {
                case 0: return "UI_JM_IMGNumber_Num0";
                case 1: return "UI_JM_IMGNumber_Num1";
                case 2: return "UI_JM_IMGNumber_Num2";
                case 3: return "UI_JM_IMGNumber_Num3";
                case 4: return "UI_JM_IMGNumber_Num4";
                case 5: return "UI_JM_IMGNumber_Num5";
                case 6: return "UI_JM_IMGNumber_Num6";
                case 7: return "UI_JM_IMGNumber_Num7";
                case 8: return "UI_JM_IMGNumber_Num8";
                case 9: return "UI_JM_IMGNumber_Num9";
            }
            return string.Empty;
        }

        /// <summary>
        /// Rebuilds PicList as one instantiated PicPrefeb per decimal digit of num, parented under
        /// PicFather and spaced MidDiscence apart on x. The most significant digit is placed
        /// leftmost. Objects already in PicList are destroyed first, so the caller's list is owned
        /// and reused by this method.
        /// </summary>
        public void Num_Pic(int num, List<GameObject> PicList, GameObject PicFather, GameObject PicPrefeb, int MidDiscence, bool is_fronttoback)
        {
            // Clearing first ensures repeated calls replace the previous digits instead of adding
            // more beside them.
            ClearPicList(PicList);

            // Digits are taken from the lowest one upward, so PicList[0] holds the units digit. A
            // num of 0 or below creates no sprites at all, leaving the list empty.
            while (num > 0)
            {
                int temp = num % 10;
                switch (temp)
                {
                    case 0:
                        GameObject New0Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New0Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num0";
                        New0Pic.transform.parent = PicFather.transform;
                        // Every digit gets the same fixed local scale of 52 by 70, set after
                        // parenting.
                        New0Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New0Pic);
                        break;
                    case 1:
                        GameObject New1Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New1Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num1";
                        New1Pic.transform.parent = PicFather.transform;
                        New1Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New1Pic);
                        break;
                    case 2:
                        GameObject New2Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New2Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num2";
                        New2Pic.transform.parent = PicFather.transform;
                        New2Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New2Pic);
                        break;
                    case 3:
                        GameObject New3Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New3Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num3";
                        New3Pic.transform.parent = PicFather.transform;
                        New3Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New3Pic);
                        break;
                    case 4:
                        GameObject New4Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New4Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num4";
                        New4Pic.transform.parent = PicFather.transform;
                        New4Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New4Pic);
                        break;
                    case 5:
                        GameObject New5Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New5Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num5";
                        New5Pic.transform.parent = PicFather.transform;
                        New5Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New5Pic);
                        break;
                    case 6:
                        GameObject New6Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New6Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num6";
                        New6Pic.transform.parent = PicFather.transform;
                        New6Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New6Pic);
                        break;
                    case 7:
                        GameObject New7Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New7Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num7";
                        New7Pic.transform.parent = PicFather.transform;
                        New7Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New7Pic);
                        break;
                    case 8:
                        GameObject New8Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New8Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num8";
                        New8Pic.transform.parent = PicFather.transform;
                        New8Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New8Pic);
                        break;
                    case 9:
                        GameObject New9Pic = (GameObject)GameObject.Instantiate(PicPrefeb);
                        New9Pic.GetComponent<UISprite>().spriteName = "UI_JM_IMGNumber_Num9";
                        New9Pic.transform.parent = PicFather.transform;
                        New9Pic.transform.localScale = new Vector3(52, 70, 0);
                        PicList.Add(New9Pic);
                        break;
                }
                // Integer division drops the digit just handled; the loop ends once num reaches 0.
                num /= 10;
            }

            // Both branches give index i the x offset MidDiscence * (Count - 1 - i). The last
            // element, the most significant digit, gets the smallest x, and they differ only in
            // the starting point.
            if (!is_fronttoback)
            {
                for (int i = PicList.Count - 1; i >= 0; i--)
                {
                    // Centers the row on PicFather's origin. Example: 305 with MidDiscence 40
                    // gives list [5,0,3] and start -(2)*40/2 = -40, so 3 is at -40, 0 at 0 and 5
                    // at 40. Integer division truncates, so two digits with spacing 25 sit at -12
                    // and 13.
                    PicList[i].transform.localPosition = new Vector3(-(PicList.Count - 1) * MidDiscence / 2 + MidDiscence * (PicList.Count - 1 - i), 0, 0);
                }
            }
            else
            {
                for (int i = PicList.Count - 1; i >= 0; i--)
                {
                    // Starts half a spacing right of the origin and grows rightward. With 305 and
                    // spacing 40, 3 is at 20, 0 at 60 and 5 at 100.
                    PicList[i].transform.localPosition = new Vector3(MidDiscence / 2 + MidDiscence * (PicList.Count - 1 - i), 0, 0);
                }
            }
        }

        /// <summary>
        /// Destroys every GameObject in PicList and empties the list in place, so the caller's list
        /// instance is reused.
        /// </summary>
        private void ClearPicList(List<GameObject> PicList)
        {
            for (int i = 0; i < PicList.Count; i++)
            {
                // Destroy only takes effect at the end of the frame, so detaching first removes
                // the object from PicFather's children immediately.
                PicList[i].transform.parent = null;
                GameObject.Destroy(PicList[i]);
            }
            PicList.Clear();
        }

        /// <summary>
        /// Returns the local time of day of dailyLog.Ins.WorldTime as seconds since midnight,
        /// computed as Hour*3600 + Minute*60 + Second. WorldTime is treated as whole seconds
        /// counted from 1970.
        /// </summary>
        public int WordTimeSeconds()
        {
            string TempTime = string.Empty;
            // With no dailyLog.Ins, TempTime stays empty; the parse below then reads "0000000" as
            // 0, and the result is the time of day of the 1970 start point in the local zone.
            if (dailyLog.Ins!=null) {
                TempTime = dailyLog.Ins.WorldTime.ToString();
            }
            DateTime StartTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Appending seven zeros multiplies the seconds by 10,000,000, which turns them into
            // TimeSpan ticks. For example, "90" becomes 900000000 ticks, or 90 seconds.
            long lTime = long.Parse(TempTime + "0000000");
            TimeSpan toNow = new TimeSpan(lTime); 
            DateTime LeaveTime = StartTime.Add(toNow);

            // Only the time of day is kept; the date part of LeaveTime is discarded.
            return LeaveTime.Hour * 3600 + LeaveTime.Minute * 60 + LeaveTime.Second;
        }

        /// <summary>
        /// Returns timeStamp minus the current world time in seconds, positive when timeStamp lies
        /// ahead. Example: "1000" against WorldTime 940 gives 60. Both sides go through GetTime, so
        /// the shared local offset cancels out.
        /// </summary>
        public float TimeDisNow(string timeStamp)
        {
            DateTime time1 = GetTime(timeStamp);
            // Reads dailyLog.Ins.WorldTime without the null check used in WordTimeSeconds, so
            // dailyLog.Ins must exist before this is called.
            DateTime time2 = GetTime(dailyLog.Ins.WorldTime.ToString());               

            TimeSpan ts = time1 - time2;
            return (float)ts.TotalSeconds; 
        }

        /// <summary>
        /// Converts a string of whole seconds since 1970 into a local DateTime by appending seven
        /// zeros to get ticks. A non-numeric string throws FormatException, and one longer than
        /// about twelve digits overflows long and throws OverflowException.
        /// </summary>
        public DateTime GetTime(string timeStamp)
        {
            DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); 
            // An empty timeStamp parses as "0000000", which is 0, so it yields the 1970 start
            // point rather than an error.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime); 
            return dtStart.Add(toNow);
        }

        /// <summary>
        /// Turns _time, seconds since 1970, into local month, day, hour, minute and second, each
        /// followed by its unit field. The year is left out, and the numbers have no zero padding.
        /// </summary>
        public string NowTime(int _time)
        {
            string TempTime = _time.ToString();
            DateTime StartTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            long lTime = long.Parse(TempTime + "0000000");
            TimeSpan toNow = new TimeSpan(lTime); 
            DateTime LeaveTime = StartTime.Add(toNow);

            // Example: a local time of March 7, 09:05:02 gives
            // "3"+Month+"7"+Day+"9"+Hour+"5"+Minite+"2"+Second. The unit words come from the
            // localized fields, so this method should run after InitMultiLanguage for translated
            // output.
            string result = LeaveTime.Month.ToString() + Month + LeaveTime.Day.ToString() + Day + LeaveTime.Hour.ToString() + Hour + LeaveTime.Minute.ToString() + Minite+LeaveTime.Second.ToString()+Second;
            return result;
        }
}
