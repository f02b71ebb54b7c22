public struct tavern_baby_msg
{
    public int id;
}

public struct tempstruct_
{
    public string str;
    public char fenge;
    public string[] strList;
}

internal enum xdBufferCeHuaSort
{
	/// <summary>
	/// Members carry explicit ids, so reordering them changes nothing. A new buff needs a fresh id
	/// below maxBuff000000, which is 1000.
	/// </summary>
	wudi = 1,	zhongdu = 2,	jiasuo = 3,	yunxuan = 4,	chenmo = 5,	yinshen = 6,	fanyin = 7,	youbu = 8,	chanrao = 9,	bianyang = 10,	shuimian = 11,	gongjijinyong = 12,	gongjiluokong = 13,	chuifeng = 14,	momian = 15,	qihua = 16,	jinhua = 17,	mori = 18,	jianhujia = 19,	jiahujia = 20,	jiangongsu = 21,	jiagongsu = 22,	jianyisu = 23,	jiayisu = 24,	jianyisugongsu = 25,	jiayisugongsu = 26,	gongjilgaibian = 27,	zhiliao = 28,	zhanhou = 29,	mabi = 30,	shangse = 31,	shengqi = 32,	maxBuff000000	=	1000
};

namespace xdSkillNpc
{
	public enum skillState
	{
		skillNull,		skillStart,		skillClick,		skillShoot,		skillSelect,		skillFollowSelect,		skillWait,	}
	;
	public enum skillEffAddSubTyp
	{
		seasNone,		seasDamage,		seasDotDamage,		seasAddBuffTime,		seasAddSummTime,	}
	;
	public enum skillClickMode
	{
		scMoment,		scTarget,		scPoint,		scTargetPoint,		scTargetDirect,		scTargetSelf,		scAura,		scStatic,	}
	;
	public enum skillAutoMode
	{
		saHandle,		saAuto,		saOrg,		saStart,	}
	;
}

namespace xdMapZoneSpc
{
	public enum enuZoneObjectStyle
	{
		noObject,		roleObject,		staticTerObject,		staticBlockObject,		staticBlockTerBrushObject,		staticFx,		sceneCam,	}
	;
}

namespace xdRolePropSpc
{
	public enum xdDamageTyp
	{
		/// <summary>
		/// The order sets the numbering from 0. Inserting a member shifts every later value.
		/// </summary>
		normal	= 0,		/* 一般攻击,是物理攻击时,物防抵冲 */
		magic		,		/* 魔攻,物防抵冲 */
		real		,		/* 真伤 */
		critical		,		/* 暴击 */
		recovery		,		/* 恢复 */
		recoveryMagic		,		/* 恢复魔法 */
		dodge		,		/* 躲避 */
		physical		,		/* 物理伤害 */
		none		,		/* 无类型 */
		noDamage		,		/* 未闪避,命中前的占位 */
		holy		,		/* 神圣伤害 */
		getSkill_Damage		,		/* 伤害由技能效果给出 */
		hurtMayBlock		,		/* 可被格挡的伤害 */
		normalAmmo		,		/* 普通弹药 */
	}
	;
	public enum xdDamageAttackTyp
	{
		physical	= 0,		/* 物理技能攻击 */
		skill		,		/* 魔法技能攻击 */
	}
	;
	public enum enuXdCampState
	{
		normal,		alliance,		against,
		/// <summary>
		/// A camp with no relation to another is reported as normal; both names mean such a neutral
		/// body.
		/// </summary>
		neutral = normal,		notRelevantLiveBody = normal,	}
	;
	public enum enuXdRoleState
	{
		normal,		invincible,		curse,		poision,		magicImmune,		attackImmune,		death,	}
	;
	public enum enuXdRoleProp
	{
		/// <summary>
		/// rpNull takes 0, so a zeroed property id means no property.
		/// </summary>
		rpNull,
		rpHealth,		rpHealthRecv,		rpMana,		rpManaRecv,		rpSunViewDist,		rpNightViewDist,		rpRotSpeed,		rpWalkSpeed,
		rpDefenseSpPre,		rpMagicDefenseSpPre,		rpAttack,		rpNoAttack,		rpAttackCDTime,		rpAttackDblPre,		rpAttackDblHitPre,		rpDefense,		rpMagicDefense,		rpDodgePre,
		/// <summary>
		/// rpMaxValue stays last, so its value equals the number of properties before it, rpNull
		/// included. New properties go above it.
		/// </summary>
		rpHealthStealPre,		rpShield,		rpDamageSort,		rpLevel,		rpQuality,		rpAttackView,		rpAlertView,		rpAiView,		rpEyeView,		rpAlertAttackSort,		rpShootAttack,		epe_strength,		epe_agile,		epe_wit,		eps_Stamina,		rpHealthRecvPre,		rpRealDefensePre,		rpSkillCDReducePre,		rpMagicAttack,		rpMagicShield,		rpDamageReduce,		rpTenacity,		rpMaxValue,
		/// <summary>
		/// Other names for values above: bp_none is no property, rpCount the number of properties,
		/// rpShanbi the dodge chance.
		/// </summary>
		bp_none = rpNull,		rpCount = rpMaxValue,		rpShanbi = rpDodgePre,
	}
	public struct exmodeInputTyp
	{
		public UnityEngine.GameObject objParent;
		public string weaponName;
		public int yangShi;
		public bool zeroPos;	}
	;
}

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,		OnDoubleClick,		OnSelect,		OnSelectTrue,		OnSelectFalse,
	}

	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction, and Toggle (0) picks neither.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	public enum DisableCondition
	{
		/// <summary>
		/// The signs line up with Direction, so -1 goes with Reverse and 1 with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

public enum spellType
{
	/// <summary>
	/// st_passive is pinned to 5 and st_static to 6, which leaves 4 unused. Adding a member after
	/// st_target would take 4.
	/// </summary>
	st_none,	st_immed,	st_dir,	st_target,	st_passive=5,	st_static=6,
}

public enum spellWay
{
	sw_none,	sw_immed,	sw_lead,	sw_care,
}

// zy_type stands in shilianSys.cs too, where its callers' members are: this copy stays out of the build.
#if ZY_TYPE_IN_DEFINES
public enum zy_type
{
	/// <summary>
	/// Numbering starts at 1, so 0 is not a valid zy_type.
	/// </summary>
	zt_1 = 1,	zt_2,	zt_3,	zt_4,	zt_5,	zt_6,	zt_7,	zt_8,	zt_9,	zt_10,}
;
#endif

public enum union_job
{
	uj_member = 1,	uj_zhanghlao = 2,	uj_huizhang = 3,
};

public enum users_type
{
	ut_app = 1,	ut_db = 2,	ut_bx = 3,}
;

public delegate int useItemCallback(int uuid, itemBase item, int count);

namespace Pomelo.DotNetClient
{
    public enum NetWorkState
    {
        /// <summary>
        /// The Description text can be read by reflection as a readable label. The numeric values
        /// stay fixed.
        /// </summary>
        [System.ComponentModel.Description("initial state")]
        CLOSED = 0,
        [System.ComponentModel.Description("connecting server")]
        CONNECTING = 1,
        [System.ComponentModel.Description("server connected")]
        CONNECTED = 2,
        [System.ComponentModel.Description("disconnected with server")]
        DISCONNECTED = 3,
        [System.ComponentModel.Description("connect timeout")]
        TIMEOUT = 4,
        [System.ComponentModel.Description("netwrok error")]
        ERROR = 5
    }

    public enum ProtocolState
    {
        start = 1,
        handshaking = 2,
        working = 3,
        closed = 4
    }

    public enum TransportState
    {
        readHead = 1,
        readBody = 2,
        closed = 3
    }

    /// <summary>
    /// These values are encoded into each message, so they must stay in step with the server.
    /// </summary>
    public enum MessageType
    {
        MSG_REQUEST = 0,
        MSG_NOTIFY = 1,
        MSG_RESPONSE = 2,
        MSG_PUSH = 3
    }

    public enum PackageType
    {
        /// <summary>
        /// These values are carried in the Pomelo package header, so they must match the server's
        /// numbering exactly. Renumbering any of them breaks the handshake and heartbeat.
        /// </summary>
        PKG_HANDSHAKE = 1,
        PKG_HANDSHAKE_ACK = 2,
        PKG_HEARTBEAT = 3,
        PKG_DATA = 4,
        PKG_KICK = 5
    }
}
