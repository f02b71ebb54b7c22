/*
 * Runs one battle role on top of footManLogic: its action state machine, skill lists, buffer
 * lists, nesting control counters and the damage pipeline. Unity's Awake, Start, Update and
 * LateUpdate drive it, and Update dispatches on myAction to the matching process method before it
 * runs the parent update, chase tracking, notifyAttack and notifyDeath; while the zone check has
 * not accepted this role, a reduced path runs instead. Incoming hits pass through notifyHitMe or
 * notifyAmmoHitMe, then confirmHurtValid, notifyByHurt and notifyShieldByHurt before health is
 * written through propIO, and notifyDeath can lead to setActionDead and recycling. Other systems
 * react by adding delegates to the nXzFunc lists, and every instance shares the static mainPlayer
 * and playerMainPlayer. Work is split between inherited members and the footManLogic component
 * stored in Awake, so Awake must run before anything else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

/// <summary>
/// Most control state lives in the nXzCtrl counters further down; every open call must be matched
/// by a close call, or the effect stays on.
/// </summary>
public class xdBaseRoleLogic : footManLogic
{
	/// <summary>
	/// Set by setRoleToPlayer, which demotes the previous holder first so only one role holds it.
	/// Used as the reference side when colouring health tips and when rebornAction picks hostile
	/// roles.
	/// </summary>
	public static xdBaseRoleLogic mainPlayer;
	/// <summary>
	/// Set by rechoosePlayerMainPlayer, which also moves isPlayerSelf and the feature fx;
	/// notifyByHurt uses its camp to decide which damage numbers are shown.
	/// </summary>
	public static xdBaseRoleLogic playerMainPlayer;
	/// <summary>
	/// Holder of playerMainPlayer before the latest switch, passed to rechoosePlayerEvent together
	/// with the new one.
	/// </summary>
	public static xdBaseRoleLogic prevPlayerMainPlayer;
	public delegate void funcRechoosePlayer(xdBaseRoleLogic prevChooseLg, xdBaseRoleLogic chooseLg);
	public static xdBaseRoleLogic.funcRechoosePlayer rechoosePlayerEvent;

	/// <summary>
	/// Starting value of mAutoActAge, in seconds.
	/// </summary>
	public static readonly float XDBRL_AUTOACTTIME = 0.5f;
	/// <summary>
	/// Seconds of accumulated update time a chasing role may stand still before
	/// updateTryNearesttarget issues the walk toward its chase target again.
	/// </summary>
	public static readonly float XDBRL_TRACKTIME = 0.4f;
	/// <summary>
	/// The footManLogic component found on this GameObject in Awake; many methods forward to it
	/// after doing their own work, so it must be set before any other call.
	/// </summary>
	private footManLogic parent;
	/// <summary>
	/// Filled on the target in notifyAttack just before a ranged shot and handed to the ammo
	/// manager as that target's notifyAmmoHitMe.
	/// </summary>
	private xdAmmo.notifyAmmoHitMeHandle funcNAHitMe;

	/// <summary>
	/// Shared by all roles. While it is set, mouseDown on a dead or recycled player only moves the
	/// selection ring, and chooseTarget leaves the ring untouched.
	/// </summary>
	public static bool viewMode = false;

	/// <summary>
	/// Passed to the ammo manager for ranged basic attacks; Start raises any value below 1 to 1.
	/// </summary>
	public float ammoSpeed;
	public float ammoArcHeightSpeed;

	/// <summary>
	/// Normalised point in the attack clip at which the basic hit lands; below 0.001 the hit lands
	/// on the first frame. With 0.5 and a 1.2 s clip, the hit lands once mAttackDotAge reaches 0.6.
	/// </summary>
	public float mAttackTimePot;

	/// <summary>
	/// When set, setActionDead clears the fx mounted on the footman before the death animation.
	/// </summary>
	public bool onDeadCloseFx = false;
	public bool isZhiyuan = false;

	/// <summary>
	/// Cleared in setRoleRecycle, so it does not carry over into the next life of a pooled role.
	/// </summary>
	[HideInInspector]
	public bool newCreateFlag;

	/// <summary>
	/// Set and cleared together with attackTarget in chooseTarget; it holds that role's footMan
	/// object.
	/// </summary>
	[HideInInspector]
	public GameObject attackObject;

	/// <summary>
	/// Current target role. It is cleared once it dies, is recycled or drops below 1 health, and
	/// for the player also once it leaves rpEyeView.
	/// </summary>
	[HideInInspector]
	public xdBaseRoleLogic attackTarget;

	/// <summary>
	/// Role currently showing this role's selection ring and outline material; setSelectQuanEx
	/// resets it before showing another.
	/// </summary>
	[HideInInspector]
	public xdBaseRoleLogic mSelectQuanTarget = null;

	/// <summary>
	/// True when the chosen target is not in the against state; the hold-position, hunter and
	/// attack paths then do not swing at it.
	/// </summary>
	private bool isAllianceObject;

	/// <summary>
	/// Role being chased on foot; updateTryNearesttarget walks toward it again as needed and drops
	/// it on arrival or death.
	/// </summary>
	private xdBaseRoleLogic nearestTarget;

	/// <summary>
	/// Grid cell of nearestTarget when the last walk was issued. It is reset with getXDGrid(-1,
	/// -1), so the next tracking update walks again unless the target sits in that cell.
	/// </summary>
	private xdGrid nearestTargetGrid;

	/// <summary>
	/// Point or target-point skill waiting for a ground click; mouseDown previews its area and
	/// mouseUp casts it through skillSelectPoint.
	/// </summary>
	private xdSkillBase mCurTargetPointSkill;

	/// <summary>
	/// Adds up Time.deltaTime between full updates and is zeroed at the end of each, so trackTime
	/// still advances by real time when full updates are skipped.
	/// </summary>
	[HideInInspector]
	public float applyRoleUpdateDelta;

	/// <summary>
	/// While set, setRoleFlyUp and setRoleFlyForward refuse; setRoleRecycle clears it.
	/// </summary>
	[HideInInspector]
	public bool invalidRoleSpcl;

	/// <summary>
	/// True from the start of a basic swing until notifyAttack applies its hit; openOnceAttack does
	/// not start another swing while it is set.
	/// </summary>
	[HideInInspector]
	public bool mFAtAttack;

	/// <summary>
	/// External switch that openOnceAttack checks before a new swing starts; setRolePrevRecycle
	/// clears it.
	/// </summary>
	[HideInInspector]
	public bool blockAttack;

	/// <summary>
	/// Marks that this logic started the current attack animation, so cancleAttack stops the
	/// animation only in that case.
	/// </summary>
	[HideInInspector]
	private bool mAttackMark;

	/// <summary>
	/// Set through openAutoStrikeBack; while it is true, being hit does not make an idle role pick
	/// its attacker.
	/// </summary>
	private bool mCloseAutoStrikeBack;

	[HideInInspector]
	public roleBehaviorEvent mRoleBehaviorLg;

	[HideInInspector]
	public xdMiniMapObject mMiniMap;

	private GameObject mLightView;

	[HideInInspector]
	public xdBaseRoleLogicHealthTip mHealthLg;

	private AnimationState animAttack0;
	private AnimationState animVectory;
	private AnimationState animOther;
	/// <summary>
	/// Reciprocal of the current attack clip length, cached so notifyAttack can normalise
	/// mAttackDotAge with a multiply; it is 1 when the clip length is near zero.
	/// </summary>
	private float animAttackLengthDiv;

	/// <summary>
	/// Time spent in the current attack clip, advanced by normalizedSpeed times deltaTime and
	/// capped at the clip length.
	/// </summary>
	private float mAttackDotAge;

	/// <summary>
	/// Scratch list for the random target pick in setActionSkill; it is cleared before use and
	/// after each successful pick.
	/// </summary>
	public List<xdBaseRoleLogic> shaixuanRole = new List<xdBaseRoleLogic>(0);

	/// <summary>
	/// Seconds a chase has stood still; reset whenever a new walk is issued.
	/// </summary>
	[HideInInspector]
	public float trackTime;

	/// <summary>
	/// While set, setActionStop, setActionOrgAttack and setActionHunter keep the current walk,
	/// setActionMove walks without changing myAction or cancelling skills, and mouseDown walks even
	/// when a role was clicked.
	/// </summary>
	[HideInInspector]
	public bool openFroceActionMove;

	[HideInInspector]
	public xdSkillBase prevActionSkill;

	[HideInInspector]
	public xdSkillBase useSaveSkill;

	/// <summary>
	/// Every skill added by name through either loadSkill overload or loadWenzhangSkill; components
	/// picked up by the parameterless loadSkill are not added here.
	/// </summary>
	[HideInInspector]
	public List<xdSkillBase> mSkillTolList = new List<xdSkillBase>(0);

	/// <summary>
	/// Current behaviour state read by the dispatch in Update; it starts as braStop.
	/// </summary>
	private enuBaseRoleAction myAction = enuBaseRoleAction.braStop;

	/// <summary>
	/// Clickable skills; the index into this list is the skillIdx that setActionSkill takes.
	/// </summary>
	[HideInInspector]
	public List<xdSkillBase> mSkillList = new List<xdSkillBase> (0);

	/// <summary>
	/// Skills that fire on their own; openOnceAttack starts them in place of a basic attack.
	/// </summary>
	[HideInInspector]
	public List<xdSkillBase> mAutoSkillList = new List<xdSkillBase> (0);

	/// <summary>
	/// Passive skills switched on and off as a group through openAura.
	/// </summary>
	[HideInInspector]
	public List<xdSkillBase> mAuraSkillList = new List<xdSkillBase>(0);

	public List<xdSkillBase> mWenzhangSkillList = new List<xdSkillBase>(0);

	/// <summary>
	/// Live buffers on this role. Their onDestroy calls are made while loops walk this list, so
	/// those loops read the same index again instead of advancing past a removed entry.
	/// </summary>
	[HideInInspector]
	public List<xdBaseRoleBuffer> mBufferList = new List<xdBaseRoleBuffer>(0);

	[HideInInspector]
	public List<xdBaseRoleBuffer> mStaticBufferList = new List<xdBaseRoleBuffer>(0);

	/// <summary>
	/// Zone registration that gates the full update: while applyAccpet is false, Update takes the
	/// reduced path. Update requests it again at the end of each full pass.
	/// </summary>
	[HideInInspector]
	public xdMapZoneSpc.applyRBCheckUpdateTyp mCheckUpdateSelf = new xdMapZoneSpc.applyRBCheckUpdateTyp();
	/// <summary>
	/// Separate zone check that gates the enemy search in the hold-position and hunter processes;
	/// when it has not been accepted, the search is skipped and requested again.
	/// </summary>
	private xdMapZoneSpc.applyRBCheckTyp mCheckCloseEnemy = new xdMapZoneSpc.applyRBCheckTyp();
	private float mAutoActAge = xdBaseRoleLogic.XDBRL_AUTOACTTIME;
	/// <summary>
	/// Position where setActionHunter was last entered.
	/// </summary>
	private Vector3 mOrgStopPos = Vector3.forward;
	private List<xdMapZoneSpc.zoneObjectTyp> mZoList = new List<xdMapZoneSpc.zoneObjectTyp>(0);

	/// <summary>
	/// Holds base, added and current (age) property values. It is nulled in explorer mode and by
	/// DestroySelf, so the non-explorer code relies on it existing.
	/// </summary>
	[HideInInspector]
	public xdRolePropIOPut propIO = new xdRolePropIOPut();

	/// <summary>
	/// Result of the last death confirmation. It stays true unless a prev-dead listener vetoes, and
	/// when it is true at join time, setJoinZone shortens skill cooldowns.
	/// </summary>
	[HideInInspector]
	public bool prevBesureDead = true;

	#region 外部需要先进行设定变量
	/// <summary>
	/// Shared switch for head name labels, which showNameText applies to every role.
	/// </summary>
	public static bool showName = true;
	#endregion


	#region 逻辑变量
	public delegate void funcAttackTarget(xdBaseRoleLogic hitWho);
	public delegate void funcByHurt(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit);
	public delegate void funcByUseSkill(bool isSkillSecc, int skillIdx);
	public delegate void funcByForbidSkill(xdBaseRoleLogic lg, bool open);
	public delegate void funcByDead(xdBaseRoleLogic whoDead, bool liveOrDead);
	public delegate void funcByDeadAnim20Prc(xdBaseRoleLogic whoDead, bool liveOrDead);
	/// <summary>
	/// Returns whether death should go ahead; setActionDead ANDs the results, so any listener
	/// returning false stops the body from dying.
	/// </summary>
	public delegate bool funcByPrevDead(xdBaseRoleLogic whoDead, bool nowBesureDead);
	public delegate void funcByHealthChg(xdBaseRoleLogic whoChg);
	public delegate void funcByModuleTrans(bool orgRole);
	public delegate void funcByAttack(xdBaseRoleLogic lg, xdBaseRoleLogic whoHit, xdRolePropSpc.xdDamageInfo di, int hurtSort);
	public delegate void funcByAttackShoot(xdBaseRoleLogic lg, xdBaseRoleLogic whoHit, xdRolePropSpc.xdDamageInfo di, int hurtSort);
	public delegate void funcByBufferChange(xdBaseRoleBuffer thisBuff, bool isAdd);
	public delegate void funcBySwitchTarget(xdBaseRoleLogic chooseLg);
	/// <summary>
	/// Returns the damage info to use from then on; notifyByHurt chains these, giving each listener
	/// the output of the one before.
	/// </summary>
	public delegate xdRolePropSpc.xdDamageInfo funcByPrevDamage(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, xdRolePropSpc.xdDamageInfo di);
	public delegate void funcByDisappear(xdBaseRoleLogic whoDead);
	#endregion

	/// <summary>
	/// Listener lists filled by other systems. Most call sites walk them in order and skip null
	/// entries. The hurt, attack, shoot, module-trans, damage and disappear lists are cleared in
	/// setRolePrevRecycle.
	/// </summary>
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByHurt> nXzFuncByHurtList = new List<xdBaseRoleLogic.funcByHurt>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByPrevDead> nXzFuncByPrevDeadList = new List<xdBaseRoleLogic.funcByPrevDead>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByDead> nXzFuncByDeadList = new List<xdBaseRoleLogic.funcByDead>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByDeadAnim20Prc> nXzFuncByDeadAnim20PrcList = new List<xdBaseRoleLogic.funcByDeadAnim20Prc>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByHealthChg> nXzFuncByHealthChgList = new List<xdBaseRoleLogic.funcByHealthChg>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByModuleTrans> nXzFuncByModuleTransList = new List<xdBaseRoleLogic.funcByModuleTrans>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByForbidSkill> nXzFuncByForbidSkillList = new List<xdBaseRoleLogic.funcByForbidSkill>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByAttack> nXzFuncByAttackList = new List<xdBaseRoleLogic.funcByAttack>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByAttackShoot> nXzFuncByAttackShootList = new List<xdBaseRoleLogic.funcByAttackShoot>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByBufferChange> nXzFuncByBufferChangeList = new List<xdBaseRoleLogic.funcByBufferChange>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByUseSkill> nXzFuncByUseSkillList = new List<xdBaseRoleLogic.funcByUseSkill>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcBySwitchTarget> nXzFuncBySwitchTargetList = new List<xdBaseRoleLogic.funcBySwitchTarget>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcAttackTarget> nXzFuncAttackTargetList = new List<xdBaseRoleLogic.funcAttackTarget>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByPrevDamage> nXzFuncByPrevDamageList = new List<xdBaseRoleLogic.funcByPrevDamage>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByPrevDamage> nXzFuncByAfterDamageList = new List<xdBaseRoleLogic.funcByPrevDamage>(0);
	[HideInInspector]
	public List<xdBaseRoleLogic.funcByDisappear> nXzFuncByDisappearList = new List<xdBaseRoleLogic.funcByDisappear>(0);

	/// <summary>
	/// Model names last used by setCtrlRoleByTrans and setCtrlRoleByTransFight; the close call
	/// reuses the stored name.
	/// </summary>
	private string nXzCurTransModule = string.Empty;
	private string nXzCurTransModuleFight = string.Empty;
	/// <summary>
	/// When this list is not empty, notifyHitMe plays each of these on the victim in place of
	/// HitTargetFxName.
	/// </summary>
	public List<string> fxHitNameRepList = new List<string>(0);
	/// <summary>
	/// When this list is not empty, its entries are played on the victim in place of
	/// SuckToSelfFxName when this role steals health.
	/// </summary>
	public List<string> fxHitTargetSelfFxNameRepList = new List<string>(0);

	/// <summary>
	/// Set when the death animation starts, and cleared after the death-progress listeners have
	/// been called once.
	/// </summary>
	[HideInInspector]
	public bool deadAnim20Prc;

	/// <summary>
	/// Last destination given to setRoleWalk while movement was locked; setCtrlRoleNoMove walks
	/// there once the lock count returns to zero during a move.
	/// </summary>
	private Vector3 nXzSavePos = Vector3.zero;

	/// <summary>
	/// When it is set and death is confirmed, setActionDead skips the death animation and recycles
	/// at once after calling the disappear listeners.
	/// </summary>
	[HideInInspector]
	public bool disappearDeadFlag;

	[HideInInspector]
	public bool isASummoner;

	[HideInInspector]
	public GameObject explModeParent;

	/// <summary>
	/// Accumulated turntable angle for explorer mode, kept between 0 and 360.
	/// </summary>
	[HideInInspector]
	public float explModeRotAngle;

	/// <summary>
	/// Holds the reciprocal of the state time read when death started; actionDeadProcess compares
	/// later readings against it.
	/// </summary>
	[HideInInspector]
	public float deadAnim20PrcTime;

	/// <summary>
	/// Countdown in seconds before the next explorer idle animation.
	/// </summary>
	[HideInInspector]
	public float expModeRandAnimAge;
	/// <summary>
	/// Seconds elapsed in the current explorer idle animation.
	/// </summary>
	private float expModeRandAnimTime;
	private AnimationState expModeRandAnim;

	/// <summary>
	/// Explorer style taken from the input; it picks the model scale and decides whether idle
	/// animations run.
	/// </summary>
	private int expModeMode;

	/// <summary>
	/// Fx name for reflected damage, shown on the attacker when it is not empty.
	/// </summary>
	private string nxCtrlHurtReflectFx = string.Empty;

	private xdRolePropSpc.exmodeSetActQunTyp expModeSatQun;
	private xdRolePropSpc.exmodeSetActTyp expModeCurAct;
	/// <summary>
	/// Next entry of expModeCurAct.playPotList still waiting to fire.
	/// </summary>
	private int expModeActPotListIdx;

	#region 动态控制属性
	/// <summary>
	/// Nesting counters: each open call adds 1, each close call subtracts 1, and the effect holds
	/// while the count is above 0. NoControl and NoSkill are floored at 0 on close; the others are
	/// not.
	/// </summary>
	[HideInInspector]
	public int nXzCtrlRoleBufferReflect;
	[HideInInspector]
	public int nXzCtrlRoleHurtReflect;
	[HideInInspector]
	public int nXzCtrlRoleByTrans;
	[HideInInspector]
	public int nXzCtrlRoleByTransFight;
	[HideInInspector]
	public int nXzCtrlRoleNoMove;
	[HideInInspector]
	public int nXzCtrlRoleNoMoveNoRot;
	[HideInInspector]
	public int nXzCtrlRoleNoRot;
	[HideInInspector]
	public int nXzCtrlRoleNoAttack;
	[HideInInspector]
	public int nXzCtrlRoleNoSkill;
	[HideInInspector]
	public int nXzCtrlRoleNoAutoSkill;
	[HideInInspector]
	public int nXzCtrlRoleNoAuraSkill;
	[HideInInspector]
	public int nXzCtrlRoleNoControl;
	/// <summary>
	/// While above 0 the role cannot be targeted: searches skip it, chooseTarget refuses it and
	/// cursor ray tests ignore it.
	/// </summary>
	[HideInInspector]
	public int nXzCtrlRoleNoBySelected;
	[HideInInspector]
	public int nXzCtrlRoleNormalAttackInvaild;
	[HideInInspector]
	public int nXzCtrlRoleSkillBuffInvaild;
	[HideInInspector]
	public int nXzCtrlRoleSkillDebuffInvaild;
	[HideInInspector]
	public int nXzCtrlRoleSkillNAbuffInvaild;
	[HideInInspector]
	public int nXzCtrlRolePhysicalDamageInvaild;
	[HideInInspector]
	public int nXzCtrlRoleMagicDamageInvaild;
	[HideInInspector]
	public int nXzCtrlRoleSkillNoControl;
	[HideInInspector]
	public int nXzCtrlRoleStun;
	[HideInInspector]
	public int nXzCtrlRoleSleep;
	/// <summary>
	/// Race value for which this role's hits deal nXzDamageAddRaceValue percent more damage; 0
	/// turns the bonus off.
	/// </summary>
	[HideInInspector]
	public int nXzDamageAddRace;
	[HideInInspector]
	public float nXzDamageAddRaceValue;

	/// <summary>
	/// Grace time after sleep starts, during which taking damage does not clear sleep buffers.
	/// setCtrlRoleSleep sets it to 1 second and Update counts it down.
	/// </summary>
	[HideInInspector]
	public float nXzCtrlRoleSleepNoSleepAge;
	#endregion

	#region 逻辑属性控制
	/// <summary>
	/// Condition-buffer mode and its counter from setCtrlRoleConditionBuff; in sort 1 the counter
	/// goes down by one per landed basic hit.
	/// </summary>
	private int nxConditionBuffSort;
	private int nxConditionBuffParam1;
	/// <summary>
	/// Reflection settings from setCtrlRoleHurtReflect: a sort above 0 reflects a flat value,
	/// otherwise a fraction of the incoming damage is reflected.
	/// </summary>
	private int nxCtrlHurtReflectSort;
	private float nxCtrlHurtReflectValue;
	/// <summary>
	/// Skill whose second effect is fired at each attacker while buffer reflection is on.
	/// </summary>
	private xdSkillBase nxCtrlBufferReflectSb;
	#endregion

	/// <summary>
	/// Same backing field as mCurTargetPointSkill; the code uses both names.
	/// </summary>
	public xdSkillBase curTargetPointSkill
	{
		get { return mCurTargetPointSkill; }
		set { mCurTargetPointSkill = value; }
	}

	public enuBaseRoleAction MyAction
	{
		get { return myAction; }
		set { myAction = value; }
	}

	/// <summary>
	/// Final rpNoAttack value, saved by the first transform open and written back as the base value
	/// when the last transform closes.
	/// </summary>
	private float bianxingNoAttack;

	/// <summary>
	/// Looping sign fx from setRoleFeatureFx, kept so that style 4444 can close it.
	/// </summary>
	private xdMapZoneSpc.xdFx roleFeatureFx;
	/// <summary>
	/// Set by setActionAttack while it swaps targets, so the intermediate deselect does not clear
	/// the target info panel.
	/// </summary>
	private bool fNoClearTargetInfo;

	/// <summary>
	/// Expects the object to carry a child named lbi with this component. Transform.Find returns
	/// null when there is none, and the chained call then throws.
	/// </summary>
	public static xdBaseRoleLogic getLbiLogic(UnityEngine.GameObject lgObj)
	{
		return lgObj.transform.Find("lbi").GetComponent<xdBaseRoleLogic>();
	}

	/// <summary>
	/// Stores the shared flag and pushes it to every role in both the front and back zone lists
	/// that has a name label.
	/// </summary>
	public static void showNameText(bool open)
	{
		showName = open;
		List<xdMapZoneSpc.zoneObjectTyp> zoList = sceneZoneManager.inst.zoneRBObjList;
		xdMapZoneSpc.zoneObjectTyp zoTyp = null;
		xdBaseRoleLogic bylg = null;
		for (int i = 0; i < zoList.Count; i++)
		{
			zoTyp = zoList[i];
			bylg = zoTyp.ftLg as xdBaseRoleLogic;
			if (bylg.mHealthLg.mNameText)
				bylg.mHealthLg.showNameText(showName);
		}
		zoList = sceneZoneManager.inst.zoneRBObjBackList;
		for (int i = 0; i < zoList.Count; i++)
		{
			zoTyp = zoList[i];
			bylg = zoTyp.ftLg as xdBaseRoleLogic;
			if (bylg.mHealthLg.mNameText)
				bylg.mHealthLg.showNameText(showName);
		}
	}

	/// <summary>
	/// Creates buffer 10000 once and applies it for 2 seconds to every live, unrecycled,
	/// non-building role in both zone lists that is against mainPlayer.
	/// </summary>
	public static void rebornAction()
	{
		buffData b = helpFunction.createBuff(10000, 1, 1);
		List<xdMapZoneSpc.zoneObjectTyp> zoList = sceneZoneManager.inst.zoneRBObjList;
		xdMapZoneSpc.zoneObjectTyp zoTyp = null;
		xdBaseRoleLogic bylg = null;
		for (int i = 0; i < zoList.Count; i++)
		{
			zoTyp = zoList[i];
			bylg = zoTyp.ftLg as xdBaseRoleLogic;
			if (bylg.isRealBuild())
				continue;
			if (!bylg || bylg.isRoleDead() || bylg.mRecycleFlag || bylg.checkTargetRelative(mainPlayer) != xdRolePropSpc.enuXdCampState.against)
				continue;
			xdBaseRoleBufferMgr.inst.applyBuffer(bylg, null, 2f, 0f, xdRolePropSpc.xdDamageInfo.def, false, b, 0);
		}
		zoList = sceneZoneManager.inst.zoneRBObjBackList;
		// Applying a buffer can change the back list. The index therefore advances only when the
		// count is unchanged; when the list changed, the new count is taken and the same index is
		// read again.
		int zoCount = zoList.Count;
		for (int i = 0; i < zoCount; )
		{
			zoTyp = zoList[i];
			bylg = zoTyp.ftLg as xdBaseRoleLogic;
			if (bylg.isRealBuild())
			{
				i++;
				continue;
			}
			if (!bylg || bylg.isRoleDead() || bylg.mRecycleFlag || bylg.checkTargetRelative(mainPlayer) != xdRolePropSpc.enuXdCampState.against)
			{
				i++;
				continue;
			}
			xdBaseRoleBufferMgr.inst.applyBuffer(bylg, null, 2f, 0f, xdRolePropSpc.xdDamageInfo.def, false, b, 0);
			if (zoCount != zoList.Count)
			{
				zoCount = zoList.Count;
			}
			else
				i++;
		}
	}

	/// <summary>
	/// Puts the role on a display parent with no gameplay. It strips the minimap, behaviour, health
	/// tip and propIO, scales and places the model, joins the zone and starts the idle loop. Styles
	/// with no match keep scale 0.5; yangShi 3, for example, gives 0.75 of the current scale.
	/// </summary>
	public void initForExplorer(xdRolePropSpc.exmodeInputTyp input)
	{
		explorerMode = true;
		explModeParent = input.objParent;
		expModeMode = input.yangShi;
		float scale = 0.5f;
		if (expModeMode == 1)
			scale = 0.25f;
		else if (expModeMode == 2)
			scale = 0.26f;
		else if (expModeMode == 3)
			scale = 0.75f;
		else if (expModeMode == 4)
			scale = 0.5208f;
		else if (expModeMode == 5)
			scale = 0.3125f;
		else if (expModeMode == 6)
			scale = 0.18f;

		if (mMiniMap)
		{
			mMiniMap.DestroySelf();
			GameObject.Destroy(mMiniMap);
			mMiniMap = null;
		}

		if (mRoleBehaviorLg)
		{
			GameObject.Destroy(mRoleBehaviorLg);
			mRoleBehaviorLg = null;
		}

		if (mHealthLg)
		{
			mHealthLg.DestroySelf();
			GameObject.Destroy(mHealthLg);
			mHealthLg = null;
		}

		if (propIO != null)
		{
			propIO = null;
		}

		// Without a parent the model keeps its transform and is only activated.
		if (explModeParent)
		{
			this.footMan.transform.parent = explModeParent.transform;
			// Local offset used when the input does not ask for a zero position.
			Vector3 boffset = new Vector3(-0.0009766066f, -0.1422984f, -2.098694f);
			this.footMan.transform.localPosition = input.zeroPos ? Vector3.zero : boffset;
			this.footMan.transform.localScale = this.footMan.transform.localScale * scale;
			Quaternion bquat = Quaternion.AngleAxis(input.yangShi == 0 ? 0f : 0f, Vector3.right);
			footMan.transform.localRotation = bquat;
		}
		this.footMan.SetActive(true);

		// In explorer mode setJoinZone skips all targeting and zone checks. It only shortens
		// cooldowns after a confirmed death, runs the parent join and calls the dead listeners.
		this.setJoinZone(input.weaponName, 1f);
		this.activeFxAndWeapon(false);
		this.setFootManActStop();
		// The idle clip is root3 when the model has it and no action group forbids it; otherwise
		// it is root.
		this.setFootManAct(isFootManActExist("root3")
			&& ((expModeSatQun != null && !expModeSatQun.useRoot3) || expModeSatQun == null)
			? "root3" : "root", true, false, 1f);
		// Stops Unity from starting the default clip, so only setFootManAct decides what plays.
		this.footMan.animation.playAutomatically = false;
		// The first idle delay is 2 to 6 seconds, or the group's own range. It becomes zero when a
		// group exists, so the group's first action plays on the first update.
		expModeRandAnimAge = (expModeSatQun != null) ? UnityEngine.Random.Range(expModeSatQun.minTime, expModeSatQun.maxTime) : UnityEngine.Random.Range(2f, 6f);
		if (expModeSatQun != null)
			expModeRandAnimAge = 0f;
	}

	private void explorerModeSetActiveStop()
	{
		setFootManActStop();
	}

	/// <summary>
	/// Returns to the idle loop with the same root3-or-root rule as initForExplorer.
	/// </summary>
	private void explorerModeSetActive()
	{
		if (isFootManActExist("root3"))
		{
			if ((expModeSatQun != null && !expModeSatQun.useRoot3)
			|| expModeSatQun == null)
			{
				setFootManAct("root3", true, false, 1f);
				return;
			}
		}
		setFootManAct("root", true, false, 1f);
	}

	/// <summary>
	/// Adds a tenth of the drag delta and wraps it into range: 355 plus 100 × 0.1 gives 365, which
	/// is stored as 5. Only a turn about the up axis is applied.
	/// </summary>
	public void explorerModeRotRole(float addAngle)
	{
		explModeRotAngle += addAngle * 0.1f;
		if (explModeRotAngle > 360f)
		{
			explModeRotAngle -= 360f;
		}
		if (explModeRotAngle < 0f)
		{
			explModeRotAngle = 360f + explModeRotAngle;
		}
		Quaternion rot = Quaternion.AngleAxis(explModeRotAngle, Vector3.up);
		Quaternion rot0 = Quaternion.AngleAxis(0f, Vector3.right);
		footMan.transform.localRotation = rot0 * rot;
	}

	/// <summary>
	/// Keeps the group and removes from it, in place, every entry whose animation the model lacks;
	/// the index advances only when an entry is kept.
	/// </summary>
	private void explorerModeSetAct(xdRolePropSpc.exmodeSetActQunTyp satQun)
	{
		expModeSatQun = satQun;
		if (satQun != null)
		{
			xdRolePropSpc.exmodeSetActTyp actTyp = null;
			for (int i = 0; i < expModeSatQun.qun.Count; )
			{
				actTyp = satQun.qun[i];
				if (!isFootManActExist(actTyp.playAnimName))
				{
					expModeSatQun.qun.RemoveAt(i);
				}
				else
					i++;
			}
		}
	}

	/// <summary>
	/// Runs only for styles below 1, 3 and 5. While an idle clip plays, it fires timed fx and
	/// returns to the idle loop when the clip ends. Otherwise it counts down, then starts a random
	/// group action, or root2 when there is no group.
	/// </summary>
	private void explorerModeUpdate()
	{
		if (expModeMode < 1 || expModeMode == 3 || expModeMode == 5)
		{
			if (expModeRandAnim)
			{
				expModeRandAnimTime += Time.deltaTime;
				if (expModeCurAct != null && expModeCurAct.playPotList != null)
				{
					// Normalised play time: 0.6 s into a 1.2 s clip gives 0.5.
					float ageT = expModeRandAnimTime / expModeRandAnim.length;
					// Entries are used up in order. The stored index grows by one per point
					// reached, so with an ascending list each point fires once. Codes 0 and 1 play
					// hit fx on mount 0 or 1, codes 10 and 11 play shoot fx on shoot point 0 or 1,
					// and other codes fire nothing.
					for (int i = expModeActPotListIdx; i < expModeCurAct.playPotList.Count; i++)
					{
						if (ageT >= expModeCurAct.playPotList[i])
						{
							switch (expModeCurAct.playFxIdx[i])
							{
								case 0:
									setHitFx(this, expModeCurAct.playFxList[i], 0);
									break;
								case 1:
									setHitFx(this, expModeCurAct.playFxList[i], 1);
									break;
								case 10:
									setShootFx(this, expModeCurAct.playFxList[i], 0);
									break;
								case 11:
									setShootFx(this, expModeCurAct.playFxList[i], 1);
									break;
							}
							expModeActPotListIdx++;
						}
					}
				}
				// The clip has finished: pick a new random delay, clear the action and go back to
				// idle.
				if (expModeRandAnimTime > expModeRandAnim.length)
				{
					expModeRandAnimAge = (expModeSatQun != null) ? UnityEngine.Random.Range(expModeSatQun.minTime, expModeSatQun.maxTime) : UnityEngine.Random.Range(2f, 6f);
					expModeCurAct = null;
					expModeRandAnim = null;
					setFootManAct(isFootManActExist("root3")
					              && ((expModeSatQun != null && !expModeSatQun.useRoot3) || expModeSatQun == null)
					              ? "root3" : "root", false, false, 1f);
				}
			}
			else
			{
				expModeRandAnimAge -= Time.deltaTime;
				if (expModeRandAnimAge < 0f)
				{
					if (expModeSatQun != null && expModeSatQun.qun.Count > 0)
					{
						int idx = UnityEngine.Random.Range(0, expModeSatQun.qun.Count);
						// A group flagged playFirst starts once with its first entry, then picks
						// at random.
						if (expModeSatQun.playFirst)
						{
							expModeSatQun.playFirst = false;
							idx = 0;
						}
						expModeCurAct = expModeSatQun.qun[idx];
						expModeActPotListIdx = 0;
						expModeRandAnimTime = 0f;
						// Entries without a playable animation fall back to root2.
						if (expModeCurAct.playAnimName != string.Empty
						    && isFootManActExist(expModeCurAct.playAnimName))
						{
							expModeRandAnim = setFootManAct(expModeCurAct.playAnimName, false, false, 1f);
						}
						else
						{
							expModeRandAnim = setFootManAct("root2", false, false, 1f);
						}
					}
					else
					{
						expModeRandAnim = setFootManAct("root2", false, false, 1f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the global explorer flag. Outside explorer mode it makes sure the minimap, health tip
	/// and behaviour components exist and links propIO to this role. It also sets the attack
	/// cooldown age to -0.1, which openOnceAttack treats as ready.
	/// </summary>
	public virtual void Awake()
	{
		parent = this.GetComponent<footManLogic>();
		parent.Awake();

		this.explorerMode = xdRolePropSpc.xdRoleExplorer.g_Explorer;
		if (!explorerMode)
		{
			mMiniMap = this.GetComponent<xdMiniMapObject>();
			if (!mMiniMap)
			{
				mMiniMap = this.gameObject.AddComponent<xdMiniMapObject>();
			}
			mHealthLg = this.gameObject.AddComponent<xdBaseRoleLogicHealthTip>();
			propIO.mLg = this;
			propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime, -0.1f);
			if (!mRoleBehaviorLg)
			{
				mRoleBehaviorLg = this.gameObject.AddComponent<roleBehaviorEvent>();
				mRoleBehaviorLg.inner.mLg = this;
				mRoleBehaviorLg.inner.mProp = propIO;
			}
		}
	}

	/// <summary>
	/// Runs after the parent's Start and sorts the component skills. It then registers
	/// annceRoleHealthChg, so the health bar follows every health change reported to the listeners.
	/// </summary>
	public virtual void Start()
	{
		parent.Start();

		if (ammoSpeed < 1f)
			ammoSpeed = 1f;

		loadSkill();

		nXzFuncByHealthChgList.Add(new xdBaseRoleLogic.funcByHealthChg(annceRoleHealthChg));
	}

	/// <summary>
	/// Tears the role down for good. It recycles directly when a minimap exists, destroys skills
	/// and components, clears lists and references, then lets the parent clean up. The buffer list
	/// and propIO are nulled, so no other method may be called on this role afterwards.
	/// </summary>
	public void DestroySelf()
	{
		if (mMiniMap)
		{
			cycleSelfDirect();
			mMiniMap.DestroySelf();
			mMiniMap = null;
		}

		if (mHealthLg)
		{
			mHealthLg.DestroySelf();
			mHealthLg = null;
		}

		destroySkill();

		attackObject = null;
		attackTarget = null;
		mSelectQuanTarget = null;

		nearestTarget = null;
		nearestTargetGrid = null;

		mSkillTolList.Clear();
		mSkillList.Clear();
		mWenzhangSkillList.Clear();
		mAutoSkillList.Clear();
		mAuraSkillList.Clear();
		mCurTargetPointSkill = null;
		curTargetPointSkill = null;

		mBufferList = null;

		// Explorer roles have no propIO or behaviour component to tear down.
		if (!explorerMode)
		{
			propIO.OnDestroy();
			mRoleBehaviorLg.OnDestroy();
		}
		propIO = null;
		mRoleBehaviorLg = null;

		mLightView = null;

		useSaveSkill = null;
		prevActionSkill = null;

		explModeParent = null;
		expModeRandAnim = null;

		animAttack0 = null;
		animVectory = null;
		animOther = null;

		parent.DestroySelf();
		parent = null;
	}

	/// <summary>
	/// Runs only while mSkillList is empty. It takes every xdSkillBase component on this object,
	/// moving auto-mode skills to mAutoSkillList and aura click-mode skills to mAuraSkillList. The
	/// index advances only when a skill stays, because a removal shifts the next skill into place.
	/// </summary>
	private void loadSkill()
	{
		if (mSkillList.Count < 1)
		{
			mSkillList.AddRange(this.GetComponents<xdSkillBase>());
			xdSkillBase skbs;
			for (int i = 0; i < mSkillList.Count; )
			{
				skbs = mSkillList[i];
				if (skbs.autoClickMode == xdSkillNpc.skillAutoMode.saAuto)
				{
					mAutoSkillList.Add(skbs);
					mSkillList.Remove(skbs);
				}
				else if (skbs.clickMode == xdSkillNpc.skillClickMode.scAura)
				{
					mAuraSkillList.Add(skbs);
					mSkillList.Remove(skbs);
				}
				else
					i++;
			}
		}
	}

	/// <summary>
	/// Adds the skill component by class name to selfInZone.lbi. Auto skills go to mAutoSkillList;
	/// otherwise passive spells go to mAuraSkillList and the rest to mSkillList, where the new
	/// index becomes the button index for setActionSkill. Every skill also joins mSkillTolList.
	/// </summary>
	public xdSkillBase loadSkill(string skillName, bool isAutoSkill, spellType skillType)
	{
		xdSkillBase skb = this.selfInZone.lbi.AddComponent(skillName) as xdSkillBase;

		if (isAutoSkill)
		{
			mAutoSkillList.Add(skb);
		}
		else
		{
			if (skillType != spellType.st_passive)
			{
				mSkillList.Add(skb);
			}
			else
				mAuraSkillList.Add(skb);
		}
		mSkillTolList.Add(skb);
		return skb;
	}

	/// <summary>
	/// Creates the component the same way, but puts the skill in mWenzhangSkillList, where
	/// getSkillInToList finds it by template ID.
	/// </summary>
	public xdSkillBase loadWenzhangSkill(string skillName)
	{
		xdSkillBase skb = this.selfInZone.lbi.AddComponent(skillName) as xdSkillBase;
		mWenzhangSkillList.Add(skb);
		mSkillTolList.Add(skb);
		return skb;
	}

	/// <summary>
	/// Resets the per-life flags, clears the action and tells the ammo manager this footMan is
	/// gone. It then shows or hides the minimap mark and health bar and forwards to the parent.
	/// setJoinZone calls it with false to bring a pooled role back.
	/// </summary>
	public void setRoleRecycle(bool recycle)
	{
		if (mMiniMap)
		{
			mMiniMap.showMark(!recycle);
		}

		applyRoleUpdateDelta = 0f;
		invalidRoleSpcl = false;
		isASummoner = false;
		newCreateFlag = false;
		disappearDeadFlag = false;

		setActionNull();
		xdAmmoMgr.inst.notifyTargetAlreadyCycle(footMan);
		if (mHealthLg)
		{
			mHealthLg.setHealthActive(!recycle);
		}
		parent.setRoleRecycle(recycle);
	}

	/// <summary>
	/// Teardown run just before a role is recycled or dies. It hides marks and skill UI, drops the
	/// zone checks, destroys every buffer, clears most listener lists, releases stuns and skills,
	/// and cancels attacks. It then resets the attack cooldown and health recovery and reports to
	/// the zone manager.
	/// </summary>
	public void setRolePrevRecycle()
	{
		if (!explorerMode)
		{
			parent.setRolePrevRecycle();
		}
		if (mMiniMap)
		{
			mMiniMap.showMark(false);
		}
		mCurTargetPointSkill = null;
		xdScene3dUI.inst.showSkillRangeUi(this, isPlayerSelf, false, 0f, Vector3.zero);
		xdScene3dUI.inst.showSkillAoeUi(this, isPlayerSelf, false, 0f, Vector3.zero);

		if (mHealthLg)
			mHealthLg.setHealthActive(false);
		
		mCheckUpdateSelf.removeRBZoneCheck();
		mCheckCloseEnemy.removeRBZoneCheck();


		// Destroying a buffer can remove it and others from the list, so whenever the list shrank
		// the count is read again and the same index retried.
		int bufferlistCount = mBufferList.Count;
		for (int i = 0; i < bufferlistCount; )
		{
			xdBaseRoleBuffer buffData = mBufferList[i];
			buffData.onDestroy();
			if (bufferlistCount > mBufferList.Count)
			{
				bufferlistCount = mBufferList.Count;
			}
			else
				i++;
		}
		mBufferList.Clear();

		bufferlistCount = mStaticBufferList.Count;
		for (int i = 0; i < bufferlistCount; )
		{
			xdBaseRoleBuffer buffData = mStaticBufferList[i];
			buffData.onDestroy2();
			if (bufferlistCount > mStaticBufferList.Count)
			{
				bufferlistCount = mStaticBufferList.Count;
			}
			else
				i++;
		}
		mStaticBufferList.Clear();

		// The prev-dead, dead, death-progress, health, forbid-skill, buffer-change, use-skill,
		// switch-target and attack-target listeners are kept across recycling.
		nXzFuncByAttackShootList.Clear();
		nXzFuncByAttackList.Clear();
		nXzFuncByHurtList.Clear();
		nXzFuncByModuleTransList.Clear();
		nXzFuncByPrevDamageList.Clear();
		nXzFuncByAfterDamageList.Clear();
		nXzFuncByDisappearList.Clear();

		// Each stun close lowers the stun count and releases the four locks that stun raised.
		while (nXzCtrlRoleStun > 0)
			setCtrlRoleStun(false);

		endSkill(true);
		useSaveSkill = null;
		cancleAttack(true);
		blockAttack = false;
		// -0.1 marks the basic attack as ready for the next life.
		propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime, -0.1f);
		mRoleBehaviorLg.setRecoveryHealthPause(0f, 0f);

		sceneZoneManager.inst.checkCycInRBList(selfInZone);
	}

	/// <summary>
	/// Keeps mainPlayer unique: making a role the player first demotes the previous holder through
	/// this same method.
	/// </summary>
	public void setRoleToPlayer(bool isPlayer)
	{
		if (!isPlayer)
		{
			if (mainPlayer == this)
				mainPlayer = null;
		}
		else
		{
			if (mainPlayer != null)
				mainPlayer.setRoleToPlayer(false);
			mainPlayer = this;
		}
		
		parent.setRoleToPlayer(isPlayer);
		
		// Read after the parent call, so the minimap player mark follows whatever the parent has
		// set.
		if (isPlayerSelf)
		{
			xdMiniMapObject.markPlayer = this;
		}
	}

	public void setFootManModuleActive(bool open)
	{
		parent.setFootManModuleActive(open);
		if (mHealthLg)
			mHealthLg.setHealthActive(open);
	}

	/// <summary>
	/// Brings the role into the zone. Outside explorer mode it clears the target, un-recycles the
	/// role, registers both zone checks again, stops and turns auras on. After a confirmed earlier
	/// death it shortens skill cooldowns, and every dead listener is told the role is alive again.
	/// </summary>
	public void setJoinZone(string weaponName, float scale)
	{
		if (!explorerMode)
		{
			chooseTarget(null);
			setRoleRecycle(false);
			mCheckUpdateSelf.applyRBZoneCheck();
			mCheckCloseEnemy.applyRBZoneCheck();
			setActionStop();
			openAuraSkill(true);
		}

		if (prevBesureDead)
		{
			setSkillCDOver();
		}
		parent.setJoinZone(weaponName, scale);
		xdBaseRoleLogic.funcByDead bfunc = null;
		for (int i = 0; i < nXzFuncByDeadList.Count; i++)
		{
			bfunc = nXzFuncByDeadList[i];
			if (bfunc != null)
			{
				bfunc(this, true);
			}
		}
	}

	public void putRoleInMap(Vector3 putPos)
	{
		parent.putRoleInMap(putPos);
		if (mHealthLg)
			mHealthLg.setHealthActive(true);
	}

	/// <summary>
	/// Knockup entry. It refuses for dead, recycled or skill-control-immune roles, for hits that
	/// confirmHurtValid rejects (shown to the attacker only when it is the player) and while a
	/// special mode is already being handled. Otherwise it clears sleep, cancels the attack, raises
	/// NoControl until setRoleSpclOver and resets chase tracking.
	/// </summary>
	public void setRoleFlyUp(footManLogic.notifyRoleSpcl func, xdMapZoneSpc.zoneObjectTyp setZo = null, xdRolePropSpc.xdDamageInfo _di = default, int flySort = 0)
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
		{
			return;
		}
		if (nXzCtrlRoleSkillNoControl > 0)
		{
			xdBattleNumberMgr.inst.setNumberOnRoleHead(this, 34,
			                                           enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg,
			                                           false, footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
			return;
		}
		if (setZo != null)
		{
			// A result of 0 shows code 34 above the head, and a dodged hit (-1) shows code 12.
			int validByHurt = confirmHurtValid(_di, null);
			if (validByHurt < 1)
			{
				xdBaseRoleLogic bswh = setZo.ftLg as xdBaseRoleLogic;
				if (bswh.isPlayerSelf)
				{
					xdBattleNumberMgr.inst.setNumberOnRoleHead(this, validByHurt == 0 ? 34 : 12,
					                                           enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg,
					                                           false, footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
				}
				return;
			}
		}
		if (roleSpclState == enuRoleSpclMode.myHandle || invalidRoleSpcl)
		{
			return;
		}

		clearSleepSortBuffer();
		cancleAttack(true);
		setCtrlRoleNoControl(true, false);
		parent.setRoleFlyUp(func, setZo, _di, flySort);
		nearestTargetGrid = xdAIGridPathFind.inst.getXDGrid(-1, -1);
	}

	/// <summary>
	/// Same checks and side effects as setRoleFlyUp. It returns false when it refuses, otherwise
	/// the parent's result.
	/// </summary>
	public bool setRoleFlyForward(footManLogic.notifyRoleSpcl func, xdMapZoneSpc.zoneObjectTyp setZo, Vector3 destPos, bool isFly, xdRolePropSpc.xdDamageInfo _di)
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
		{
			return false;
		}
		if (nXzCtrlRoleSkillNoControl > 0)
		{
			xdBattleNumberMgr.inst.setNumberOnRoleHead(this, 34,
			                                           enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg,
			                                           false, footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
			return false;
		}
		if (setZo != null)
		{
			int validByHurt = confirmHurtValid(_di, null);
			if (validByHurt < 1)
			{
				xdBaseRoleLogic bswh = setZo.ftLg as xdBaseRoleLogic;
				if (bswh.isPlayerSelf)
				{
					xdBattleNumberMgr.inst.setNumberOnRoleHead(this, validByHurt == 0 ? 34 : 12,
					                                           enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg,
					                                           false, footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
				}
				return false;
			}
		}
		if (roleSpclState == enuRoleSpclMode.myHandle || invalidRoleSpcl)
		{
			return false;
		}

		clearSleepSortBuffer();
		cancleAttack(true);
		setCtrlRoleNoControl(true, false);
		bool r = parent.setRoleFlyForward(func, setZo, destPos, isFly, _di);
		nearestTargetGrid = xdAIGridPathFind.inst.getXDGrid(-1, -1);
		return r;
	}

	/// <summary>
	/// Releases the NoControl lock raised by the fly methods; passing canSkill false also releases
	/// the NoSkill lock raised with it.
	/// </summary>
	public override void setRoleSpclOver(xdMapZoneSpc.zoneObjectTyp hitTarget, xdMapZoneSpc.zoneObjectTyp whoHitMe, xdRolePropSpc.xdDamageInfo _di)
	{
		setCtrlRoleNoControl(false, false);
	}

	public void setHealthStyle(int sort)
	{
		if (mHealthLg)
			mHealthLg.setHealthTipBigSort(sort);
	}

	public void setHealthHidden(bool hidden)
	{
		if (mHealthLg)
			mHealthLg.gameObject.SetActive(!hidden);
	}

	public void setHealthHeadName(string headName)
	{
		if (mHealthLg)
			mHealthLg.creathNameText(headName);
	}

	/// <summary>
	/// Applies the camp through the parent, then recolours the tips. For the player, every other
	/// unrecycled role's tip shows its relation to this role, and its own tip shows alliance. For
	/// any other role, its tip and minimap mark show its relation to mainPlayer, or against when
	/// there is no mainPlayer.
	/// </summary>
	public void setRoleCamp(xdRolePropSpc.xdCampCls camp)
	{
		parent.setRoleCamp(camp);
		xdRolePropSpc.enuXdCampState state;
		if (isPlayerSelf)
		{
			List<xdMapZoneSpc.zoneObjectTyp> rbList = sceneZoneManager.inst.zoneRBObjList;
			xdMapZoneSpc.zoneObjectTyp zoTyp = null;
			for (int i = 0; i < rbList.Count; i++)
			{
				zoTyp = rbList[i];
				xdBaseRoleLogic blg = zoTyp.ftLg as xdBaseRoleLogic;
				if (!blg.mRecycleFlag)
				{
					state = checkTargetRelative(blg);
					blg.mHealthLg.setHealthTipSort(state);
				}
			}
			mHealthLg.setHealthTipSort(xdRolePropSpc.enuXdCampState.alliance);

			mMiniMap.setMarkStyle(xdMiniMapObject.miniStyle.mnAlliance);
		}
		else
		{
			if (mainPlayer == null)
				state = xdRolePropSpc.enuXdCampState.against;
			else
				state = checkTargetRelative(mainPlayer);
			mHealthLg.setHealthTipSort(state);
			mMiniMap.setMarkStyle(state == xdRolePropSpc.enuXdCampState.against
				? xdMiniMapObject.miniStyle.mnVillain : xdMiniMapObject.miniStyle.mnAlliance);
		}
	}

	/// <summary>
	/// Restores the original model through the parent and tells module listeners and buffers. It
	/// also drops the cached attack clip, so notifyAttack looks it up again on the new model.
	/// </summary>
	public void setFootManModuleTransOrg()
	{
		parent.setFootManModuleTransOrg();

		xdBaseRoleLogic.funcByModuleTrans bfunc = null;
		for (int i = 0; i < nXzFuncByModuleTransList.Count; i++)
		{
			bfunc = nXzFuncByModuleTransList[i];
			bfunc(this.isFootManModuleTrans());
		}

		xdBaseRoleBuffer bf = null;
		for (int i = 0; i < mBufferList.Count; i++)
		{
			bf = mBufferList[i];
			bf.annceBufferRoleTrans();
		}

		animAttack0 = null;
	}

	/// <summary>
	/// After switching the model, does the same follow-up as setFootManModuleTransOrg.
	/// </summary>
	public void setFootManModuleTrans(bool trans, string repName)
	{
		parent.setFootManModuleTrans(trans, repName);

		xdBaseRoleLogic.funcByModuleTrans bfunc = null;
		for (int i = 0; i < nXzFuncByModuleTransList.Count; i++)
		{
			bfunc = nXzFuncByModuleTransList[i];
			bfunc(this.isFootManModuleTrans());
		}

		xdBaseRoleBuffer bf = null;
		for (int i = 0; i < mBufferList.Count; i++)
		{
			bf = mBufferList[i];
			bf.annceBufferRoleTrans();
		}

		animAttack0 = null;
	}

	/// <summary>
	/// While either move lock is on, the destination is saved and walking stops. The role still
	/// turns toward the destination when NoMove is on, or when NoMoveNoRot is off and nothing is
	/// targeted; setRoleFace applies its own rotation checks.
	/// </summary>
	public void setRoleWalk(Vector3 screen, bool screenOrPt = false)
	{
		if (nXzCtrlRoleNoMove > 0 || nXzCtrlRoleNoMoveNoRot > 0)
		{
			nXzSavePos = screen;
			setStopWalk(false, true);
			if ((nXzCtrlRoleNoMoveNoRot < 1 && attackObject == null) || nXzCtrlRoleNoMove > 0)
			{
				Vector3 wlk = screen - this.footMan.transform.position;
				setRoleFace(wlk);
			}
		}
		else
		{
			parent.setRoleWalk(screen, screenOrPt);
		}
	}

	/// <summary>
	/// No turning while NoMoveNoRot or NoRot is on.
	/// </summary>
	public void setRoleFace(Vector3 normalFace)
	{
		if (nXzCtrlRoleNoMoveNoRot > 0 || nXzCtrlRoleNoRot > 0)
		{
			return;
		}
		parent.setRoleFace(normalFace);
	}

	public void dragMouse(Vector2 delta, float haveMove)
	{

	}

	/// <summary>
	/// Returns the ground point picked under the cursor and outputs the clicked role object. A
	/// dead, recycled or viewing player only retargets or moves the ring, and a pending point skill
	/// only updates its area preview. Otherwise a clicked role is attacked and empty ground is
	/// walked to.
	/// </summary>
	public Vector3 mouseDown(out GameObject igot)
	{
		if (nXzCtrlRoleNoControl > 0)
		{
			igot = null;
			return Vector3.zero;
		}
		Vector3 curSelectPos;
		GameObject bgot = getCursorSelect(Input.mousePosition, out curSelectPos, true);
		igot = bgot;
		if (isPlayerSelf)
		{
			if (isRoleDead() || mRecycleFlag || viewMode)
			{
				if (!viewMode)
					chooseTarget(bgot);
				else
				{
					if (bgot != null)
					{
						xdBaseRoleLogic blg = bgot.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
						if (mSelectQuanTarget != blg)
						{
							setSelectQuanEx(true, blg);
						}
					}
				}
				return Vector3.zero;
			}
		}
		if (mCurTargetPointSkill != null)
		{
			xdScene3dUI.inst.showSkillAoeUi(this, isPlayerSelf, true, curTargetPointSkill.skillEffectRange[0] * 2f, curSelectPos);
			return Vector3.zero;
		}
		clearWaitBlockGone();
		nearestTargetGrid = xdAIGridPathFind.inst.getXDGrid(-1, -1);
		if (bgot && (!openFroceActionMove))
		{
			setActionAttack(bgot);
		}
		else
		{
			xdScene3dUI.inst.setWalkMark(curSelectPos);
			setActionMove(curSelectPos);
		}
		return curSelectPos;
	}

	/// <summary>
	/// Finishes a pending point skill at the cursor's ground point; nothing else happens on
	/// release.
	/// </summary>
	public void mouseUp()
	{
		if (nXzCtrlRoleNoControl > 0)
		{
			return;
		}
		if (isPlayerSelf)
		{
			if (isRoleDead() || mRecycleFlag)
			{
				return;
			}
		}
		if (mCurTargetPointSkill != null)
		{
			Vector3 curSelectPos;
			GameObject bgot = getCursorSelect(Input.mousePosition, out curSelectPos, false);
			skillSelectPoint(curSelectPos);
			return;
		}
	}

	/////////////////////////////////////////////////////////
	public void setActionNull()
	{
		// braNull matches no case in Update, so the role does nothing until another action is set.
		myAction = enuBaseRoleAction.braNull;
	}

	/// <summary>
	/// Enters the idle state that later chooses between hunter and hold-position attack. It is
	/// ignored when the role is dead or while a skill is being clicked or shot. Unless a move is
	/// forced, it drops the chase and stops walking.
	/// </summary>
	public void setActionStop()
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
		{
			return;
		}
		if (isSkillInClickShootState())
			return;
		myAction = enuBaseRoleAction.braStop;
		if (!openFroceActionMove)
		{
			tryNearestTarget(null);
			setStopWalk(false, true);
			clearWaitBlockGone();
		}
	}

	/// <summary>
	/// Hard stop: the walk is kept only while a skill animation object is active, and the chase,
	/// handle skills and the basic attack are all cancelled.
	/// </summary>
	public void setActionFroceStop()
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
		{
			return;
		}
		myAction = enuBaseRoleAction.braFroceStop;
		if (!isSkillAnimObjectAt())
		{
			setStopWalk(true, true);
			clearWaitBlockGone();
		}
		tryNearestTarget(null);
		endSkill(false);
		cancleAttack(true);
	}

	/// <summary>
	/// Chooses the idle behaviour from rpAlertAttackSort: 0 switches to hunter and 1 to
	/// hold-position attack; any other value stays in braStop.
	/// </summary>
	private void actionStopProcess()
	{
		if (isSkillInClickShootState())
			return;

		if (myAction == enuBaseRoleAction.braStop)
		{
			float aggr = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort);
			if (aggr == 0f)
			{
				setActionHunter();
			}
			else if (aggr == 1f)
			{
				setActionOrgAttack();
			}
		}
	}

	/// <summary>
	/// Enters the hold-position attack state, with the same guards and stop steps as setActionStop.
	/// </summary>
	public void setActionOrgAttack()
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
		{
			return;
		}
		if (isSkillInClickShootState())
			return;
		myAction = enuBaseRoleAction.braOrgAttack;
		if (!openFroceActionMove)
		{
			tryNearestTarget(null);
			setStopWalk(false, true);
			clearWaitBlockGone();
		}
	}

	/// <summary>
	/// Hold-position attack: keeps a hostile target, otherwise looks for the nearest hostile,
	/// selectable role within rpAttackView. It turns toward targets it cannot hit but does not walk
	/// to them. It drops a target that is beyond rpAlertView or below 1 health.
	/// </summary>
	private void actionOrgAttackProcess()
	{
		if (isSkillInClickShootState())
			return;

		if (nXzCtrlRoleNoMoveNoRot > 0)
			return;
		xdBaseRoleLogic bfrinstTarget = null;
		if (attackTarget && (!isAllianceObject))
		{
			bfrinstTarget = attackTarget;
		}

		if (!bfrinstTarget || !attackTarget)
		{
			// The search runs only on frames where the close-enemy check has been accepted;
			// otherwise the check is requested again and the role waits.
			if (!mCheckCloseEnemy.applyAccpet)
				mCheckCloseEnemy.applyRBZoneCheck();
			else
			{
				xdBaseRoleLogic bneedlg = null;
				// Starting value larger than any expected distance, so the first candidate in view
				// wins.
				float minao = 100000000f;
				Vector3 op;
				List<xdMapZoneSpc.zoneObjectTyp> rbList = sceneZoneManager.inst.zoneRBObjList;
				xdMapZoneSpc.zoneObjectTyp zoTyp = null;
				for (int i = 0; i < rbList.Count; i++)
				{
					zoTyp = rbList[i];
					xdBaseRoleLogic lg = zoTyp.ftLg as xdBaseRoleLogic;
					if (!lg || lg.isRoleDead() || lg.mRecycleFlag || zoTyp == selfInZone || lg.nXzCtrlRoleNoBySelected > 0)
						continue;
					if (checkTargetRelative(lg) == xdRolePropSpc.enuXdCampState.against)
					{
						op = zoTyp.obj.transform.position - footMan.transform.position;
						if (op.magnitude < propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView) && op.magnitude < minao)
						{
							minao = op.magnitude;
							bneedlg = lg;
						}
					}
				}
				if (bneedlg)
				{
					chooseTarget(bneedlg.footMan);
					bfrinstTarget = bneedlg;
					op = bneedlg.footMan.transform.position - footMan.transform.position;
					setStopWalk(true, true);
					clearWaitBlockGone();
					setRoleFace(op);
				}
				else
				{
					mCheckCloseEnemy.applyRBZoneCheck();
					// Nothing found: a running or idle model settles back into idle.
					if (getFootManAct() == footManLogic.enuFootManAct.root || getFootManAct() == footManLogic.enuFootManAct.run)
					{
						setFootManAct(footManLogic.enuFootManAct.root);
					}
				}
			}
		}
		if (bfrinstTarget)
		{
			Vector3 attackTargetPos = bfrinstTarget.footMan.transform.position;
			Vector3 vdir = attackTargetPos - footMan.transform.position;
			if (vdir.magnitude > propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView) || bfrinstTarget.propIO.getAgeHealthProp() < 1d || bfrinstTarget.isRoleDead() || bfrinstTarget.mRecycleFlag)
			{
				tryNearestTarget(null);
				setStopWalk(false, true);
				clearWaitBlockGone();
				return;
			}
			bool canAttack = openOnceAttack();
			if (!canAttack)
			{
				setRoleFace(vdir);
			}
		}
	}

	/// <summary>
	/// Enters hunter state and records the current position as mOrgStopPos; the guards and stop
	/// steps match setActionStop.
	/// </summary>
	public void setActionHunter()
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
		{
			return;
		}
		if (isSkillInClickShootState())
			return;
		myAction = enuBaseRoleAction.braHunter;
		mOrgStopPos = footMan.transform.position;
		if (!openFroceActionMove)
		{
			tryNearestTarget(null);
			setStopWalk(false, true);
			clearWaitBlockGone();
		}
	}

	/// <summary>
	/// Hunter: the same search as hold-position, but within rpAlertView, and the current target is
	/// kept only while it is inside that view. When openOnceAttack cannot hit, the target becomes
	/// the chase target, so the role walks to it.
	/// </summary>
	private void actionHunterProcess()
	{
		if (isSkillInClickShootState())
			return;

		if (nXzCtrlRoleNoMoveNoRot > 0)
			return;
		xdBaseRoleLogic bfrinstTarget = null;
		if (attackTarget && (!isAllianceObject))
		{
			Vector3 wop = attackTarget.footMan.transform.position - footMan.transform.position;
			if (wop.magnitude < propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView))
				bfrinstTarget = attackTarget;
		}

		if (!bfrinstTarget || !attackTarget)
		{
			if (!mCheckCloseEnemy.applyAccpet)
				mCheckCloseEnemy.applyRBZoneCheck();
			else
			{
				xdBaseRoleLogic bneedlg = null;
				float minao = 100000000f;
				Vector3 op;
				for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
				{
					xdMapZoneSpc.zoneObjectTyp zoTyp = sceneZoneManager.inst.zoneRBObjList[i];
					xdBaseRoleLogic lg = zoTyp.ftLg as xdBaseRoleLogic;
					if (!lg || lg.isRoleDead() || lg.mRecycleFlag || zoTyp == selfInZone || lg.nXzCtrlRoleNoBySelected > 0)
						continue;
					if (checkTargetRelative(lg) == xdRolePropSpc.enuXdCampState.against)
					{
						op = zoTyp.obj.transform.position - footMan.transform.position;
						if (op.magnitude < propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView) && op.magnitude < minao)
						{
							minao = op.magnitude;
							bneedlg = lg;
						}
					}
				}
				if (bneedlg)
				{
					chooseTarget(bneedlg.footMan);
					bfrinstTarget = bneedlg;
					op = bneedlg.footMan.transform.position - footMan.transform.position;
					setStopWalk(true, true);
					clearWaitBlockGone();
					setRoleFace(op);
				}
				else
				{
					mCheckCloseEnemy.applyRBZoneCheck();
					if (getFootManAct() == footManLogic.enuFootManAct.root || getFootManAct() == footManLogic.enuFootManAct.run)
					{
						setFootManAct(footManLogic.enuFootManAct.root);
					}
				}
			}
		}
		if (bfrinstTarget)
		{
			if ((bfrinstTarget.footMan.transform.position - footMan.transform.position).magnitude > propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView) || bfrinstTarget.propIO.getAgeHealthProp() < 1d || bfrinstTarget.isRoleDead() || bfrinstTarget.mRecycleFlag)
			{
				tryNearestTarget(null);
				setStopWalk(false, true);
				clearWaitBlockGone();
				return;
			}
			bool canAttack = openOnceAttack();
			if (!canAttack)
				tryNearestTarget(bfrinstTarget);
		}
	}

	/// <summary>
	/// Attacks the clicked role. Clicking self, nothing, or the role already being attacked does
	/// nothing. A different object is chosen through a deselect-and-select pair with
	/// fNoClearTargetInfo set. canAttack, passed to setStopWalk, is true only when the target is
	/// within rpAttackView on the grid and no attack clip is playing.
	/// </summary>
	public void setActionAttack(GameObject obj)
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
		{
			return;
		}
		if (obj == null || obj == this.footMan || (attackObject == obj && myAction == enuBaseRoleAction.braAttack))
		{
			return;
		}
		if(attackObject != obj)
		{
			fNoClearTargetInfo = true;

			if (attackObject)
				chooseTarget(null);
			chooseTarget(obj);

			fNoClearTargetInfo = false;
		}
		// chooseTarget refuses unselectable, dead or non-role objects, which leaves no target.
		if (attackTarget == null)
		{
			return;
		}
		if (isSkillInClickShootState())
			return;
		if (nXzCtrlRoleNoMoveNoRot < 1)
		{
			Vector3 bwalkdir = attackTarget.footMan.transform.position - footMan.transform.position;
			setRoleFace(bwalkdir);
		}
		if (attackTarget)
		{
			bool canAttack = isViewWithTargetGrid(attackTarget.selfInZone, selfInZone, propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView))
				&& !(getFootManAct() == enuFootManAct.attack);
			setStopWalk(canAttack, true);
			clearWaitBlockGone();

			myAction = enuBaseRoleAction.braAttack;
			endSkill(false);
		}
	}

	/// <summary>
	/// Keeps swinging or chasing while the target lives and has at least 1 health; otherwise it
	/// deselects and falls back to braStop.
	/// </summary>
	private void actionAttackProcess()
	{
		if (isSkillInClickShootState())
			return;

		if (nXzCtrlRoleNoMoveNoRot > 0)
			return;

		if (attackTarget)
		{
			if (attackTarget.propIO.getAgeHealthProp() < 1d || attackTarget.isRoleDead() || attackTarget.mRecycleFlag)
			{
				chooseTarget(null);
			}
			else
			{
				bool canAttack = openOnceAttack();
				if (!canAttack)
				{
					tryNearestTarget(attackTarget);
				}
				return;
			}
		}
		setActionStop();
	}

	/// <summary>
	/// Walks to a point. It refuses when the role is dead or under NoMoveNoRot. Unless a forced
	/// move is active, it also switches to braMove and cancels handle skills and the basic attack.
	/// </summary>
	public void setActionMove(Vector3 pos)
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead || nXzCtrlRoleNoMoveNoRot > 0)
		{
			return;
		}
		if (!openFroceActionMove)
		{
			if (isSkillInClickShootState())
				return;
			myAction = enuBaseRoleAction.braMove;
			endSkill(false);
			cancleAttack(true);
		}
		tryNearestTarget(null);
		setRoleWalk(pos, false);
	}

	/// <summary>
	/// Keeps the run animation going while walking is allowed and the role is not waiting for a
	/// block to clear, and returns to stop once walking ends.
	/// </summary>
	private void actionMoveProcess()
	{
		if (isSkillInClickShootState())
			return;
		if (nXzCtrlRoleNoMove < 1 && nXzCtrlRoleNoMoveNoRot < 1)
		{
			enuFootManAct state = getFootManAct();
			if (nXzCtrlRoleNoControl < 1 && !isWaitBlockGone() && state != enuFootManAct.death && state != enuFootManAct.run)
			{
				setFootManAct(footManLogic.enuFootManAct.run);
			}
			if (!isRoleWalk())
			{
				setActionStop();
			}
		}
	}

	/////////////////////////////////////////////////////
	public void setActionVictory()
	{
		// Plays victory, or root when the model lacks it; setActionVictoryProcess returns a
		// non-looping clip to idle.
		myAction = enuBaseRoleAction.braVictory;
		setFootManActStop();
		animVectory = setFootManAct("victory", true, false, 1f);
		if (animVectory == null)
		{
			animVectory = setFootManAct("root", true, false, 1f);
		}
	}

	private void setActionVictoryProcess()
	{
		if (footManActState == footManLogic.enuFootManAct.spcAct)
		{
			if (isFootManActOver())
			{
				if (animVectory == null ||
				    animVectory.wrapMode != WrapMode.Loop)
				{
					setFootManAct(footManLogic.enuFootManAct.root);
					animVectory = null;
				}
			}
		}
	}

	/////////////////////////////////////////////////////
	public void setActionBorn()
	{
		// Enters braBorn only when the model has a birth clip.
		animOther = setFootManAct("birth", true, false, 1f);
		if (animOther)
			myAction = enuBaseRoleAction.braBorn;
	}

	/// <summary>
	/// Leaves braBorn once the birth clip ends, or at once when none was started.
	/// </summary>
	private void setActionBornProcess()
	{
		if (!animOther)
			setActionStop();
		if (footManActState == footManLogic.enuFootManAct.spcAct)
		{
			if (isFootManActOver())
				setActionStop();
		}
	}

	/////////////////////////////////////////////////////
	public void setActionItem()
	{
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
		{
			return;
		}
		myAction = enuBaseRoleAction.braItem;
	}

	/// <summary>
	/// braItem has no per-frame work.
	/// </summary>
	private void actionItemProcess()
	{

	}

	/////////////////////////////////////////////////////
	public bool setActionSkill(int skillIdx)
	{
		// Use-skill listeners first hear skillIdx plus 10000 as a failed call, then the real
		// result: for button 2 they get (false, 10002) and then (result, 2). Returns whether the
		// skill was started or armed.
		useSkillCallBack(false, skillIdx + 10000);
		if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead || nXzCtrlRoleNoSkill > 0)
		{
			useSkillCallBack(false, skillIdx);
			return false;
		}
		if (isSkillInClickShootState())
		{
			useSkillCallBack(false, skillIdx);
			return false;
		}
		if (skillIdx < mSkillList.Count)
		{
			// Pressing a button while a point skill is armed cancels the armed skill and hides its
			// UI; pressing that skill's own button again only disarms it.
			if (curTargetPointSkill)
			{
				xdSkillBase oldSkb = curTargetPointSkill;
				curTargetPointSkill.cancelSkillInner();
				curTargetPointSkill = null;
				xdScene3dUI.inst.showSkillRangeUi(this, isPlayerSelf, false, 0f, Vector3.zero);
				xdScene3dUI.inst.showSkillAoeUi(this, isPlayerSelf, false, 0f, Vector3.zero);

				if (oldSkb == mSkillList[skillIdx])
				{
					useSkillCallBack(false, skillIdx);
					return false;
				}
			}
			// startSkillInner results below 2 mean the skill cannot start now.
			if (mSkillList[skillIdx].startSkillInner() < 2)
			{
				useSkillCallBack(false, skillIdx);
				return false;
			}
			curTargetPointSkill = mSkillList[skillIdx];
			bool row = false;
			if (curTargetPointSkill)
			{
				// Career-filtered skills: when the current target has another career, a random
				// living, non-building, non-allied role of the required career is chosen instead,
				// if there is one.
				if (curTargetPointSkill.openSkillTargetCareerChoose
					&& curTargetPointSkill.openSkillTargetCareer > 0)
				{
					if (attackTarget != null
						&& attackTarget.propIO.career == curTargetPointSkill.openSkillTargetCareer)
					{
						//是这种职业
					}
					else if (attackTarget != null)
					{
						//不是这种职业，重新选一个
						shaixuanRole.Clear();
						xdMapZoneSpc.zoneObjectTyp zoTyp;
						for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
						{
							zoTyp = sceneZoneManager.inst.zoneRBObjList[i];
							xdBaseRoleLogic lgi = zoTyp.ftLg as xdBaseRoleLogic;
							if (!lgi || lgi.isRoleDead() || lgi.mRecycleFlag || lgi.isRealBuild() || zoTyp == selfInZone)
								continue;
							if (checkTargetRelative(lgi) != xdRolePropSpc.enuXdCampState.alliance
								&& lgi.propIO.career == curTargetPointSkill.openSkillTargetCareer)
							{
								shaixuanRole.Add(lgi);
							}
						}
						if (shaixuanRole.Count > 0)
						{
							chooseTarget(shaixuanRole[UnityEngine.Random.Range(0, shaixuanRole.Count)].footMan);
							shaixuanRole.Clear();
						}
					}
				}

				// Skills that must avoid a career: when the target has that career, a random
				// non-allied role of any other career is chosen instead.
				if (curTargetPointSkill.openSkillTargetCareerNoChoose
					&& curTargetPointSkill.openSkillTargetCareer > 0
					&& attackTarget != null
					&& attackTarget.propIO.career == curTargetPointSkill.openSkillTargetCareer)
				{
					shaixuanRole.Clear();
					xdMapZoneSpc.zoneObjectTyp zoTyp;
					for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
					{
						zoTyp = sceneZoneManager.inst.zoneRBObjList[i];
						xdBaseRoleLogic lgi = zoTyp.ftLg as xdBaseRoleLogic;
						if (!lgi || lgi.isRoleDead() || lgi.mRecycleFlag || lgi.isRealBuild() || zoTyp == selfInZone)
							continue;
						if (checkTargetRelative(lgi) != xdRolePropSpc.enuXdCampState.alliance
							&& lgi.propIO.career != curTargetPointSkill.openSkillTargetCareer)
						{
							shaixuanRole.Add(lgi);
						}
					}
					if (shaixuanRole.Count > 0)
					{
						chooseTarget(shaixuanRole[UnityEngine.Random.Range(0, shaixuanRole.Count)].footMan);
						shaixuanRole.Clear();
					}
				}

				switch (curTargetPointSkill.clickMode)
				{
					// Target skills are not left armed. They fire at once unless the chosen target
					// is beyond rpEyeView, and they are cancelled when firing fails.
					case xdSkillNpc.skillClickMode.scTarget:
						if (attackTarget == null)
						{
							row = curTargetPointSkill.setSkillTargetPoint(attackObject, Vector3.zero, attackTarget) > 0;
						}
						else
						{
							Vector3 damageDir = attackTarget.footMan.transform.position - footMan.transform.position;
							if (damageDir.magnitude > propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpEyeView))
							{
								row = false;
							}
							else
							{
								row = curTargetPointSkill.setSkillTargetPoint(attackObject, Vector3.zero, attackTarget) > 0;
							}
						}
						if (!row)
							curTargetPointSkill.cancelSkillInner();
						curTargetPointSkill = null;
						break;
					// Point skills stay armed and show their click range until mouseUp supplies
					// the point.
					case xdSkillNpc.skillClickMode.scPoint:
						row = true;
						xdScene3dUI.inst.showSkillRangeUi(this, isPlayerSelf, true, curTargetPointSkill.skillClickRange * 2f, this.footMan.transform.position);
						break;
					// Target-point skills fire straight at a chosen target when they can; if that
					// fails, or there is no target, they stay armed and show their range.
					case xdSkillNpc.skillClickMode.scTargetPoint:
						if (attackTarget != null)
						{
							row = curTargetPointSkill.setSkillTargetPoint(attackObject, Vector3.zero, attackTarget) > 0;
							if (!row)
							{
								row = true;
							}
							else
							{
								curTargetPointSkill = null;
							}
						}
						else
							row = true;
						if (!row)
						{
							curTargetPointSkill.cancelSkillInner();
							curTargetPointSkill = null;
						}
						if (curTargetPointSkill != null)
						{
							xdScene3dUI.inst.showSkillRangeUi(this, isPlayerSelf, true, curTargetPointSkill.skillClickRange * 2f, this.footMan.transform.position);
						}
						break;
					// Any other click mode fires at once and is cancelled on failure.
					default:
						row = curTargetPointSkill.setSkillTargetPoint(attackObject, Vector3.zero, attackTarget) > 0;
						if (!row)
							curTargetPointSkill.cancelSkillInner();
						curTargetPointSkill = null;
						break;
				}
			}
			if (row)
			{
				cancleAttack(true);
			}
			// Recorded even when the attempt fails.
			prevActionSkill = mSkillList[skillIdx];
			useSkillCallBack(row, skillIdx);
			return row;
		}
		useSkillCallBack(false, skillIdx);
		return false;
	}

	/// <summary>
	/// Casts the armed skill at the given point and cancels it when setSkillTargetPoint returns
	/// below 1. It always disarms the skill and hides the range and area UI.
	/// </summary>
	public void skillSelectPoint(Vector3 point)
	{
		if (curTargetPointSkill)
		{
			int row = curTargetPointSkill.setSkillTargetPoint(null, point, null);
			if (row < 1)
				curTargetPointSkill.cancelSkillInner();
		}
		curTargetPointSkill = null;
		xdScene3dUI.inst.showSkillRangeUi(this, isPlayerSelf, false, 0f, Vector3.zero);
		xdScene3dUI.inst.showSkillAoeUi(this, isPlayerSelf, false, 0f, Vector3.zero);
	}

	private void actionSkillProcess()
	{

	}

	private void actionAuraSkillProcess()
	{

	}

	////////////////////////////
	public void setActionDead()
	{
		// Death flow. Prev-dead listeners may veto; a vetoed death still tears the role down
		// through setRolePrevRecycle and the dead listeners but plays no death animation. A
		// confirmed death with disappearDeadFlag goes straight to recycling; otherwise fx, the
		// death clip and braDead follow.
		prevBesureDead = true;
		for (int i = 0; i < nXzFuncByPrevDeadList.Count; i++)
		{
			funcByPrevDead bfunc = nXzFuncByPrevDeadList[i];
			prevBesureDead &= bfunc(this, prevBesureDead);
		}
		// Repeated calls while the death clip plays do nothing.
		if (footManActState != footManLogic.enuFootManAct.death)
		{
			if (prevBesureDead && disappearDeadFlag)
			{
				for (int i = 0; i < nXzFuncByDisappearList.Count; i++)
				{
					funcByDisappear bfunc = nXzFuncByDisappearList[i];
					if (bfunc != null)
					{
						bfunc(this);
					}
				}

				deleteFxOnFootman();
				cycleSelfDirect();
				return;
			}
			if (!isPlayerSelf)
            {
                chooseTarget(null);
            }
            tryNearestTarget(null);
			setRolePrevRecycle();
			for (int i = 0; i < nXzFuncByDeadList.Count; i++)
			{
				funcByDead bfunc = nXzFuncByDeadList[i];
				if (bfunc != null)
				{
					bfunc(this, false);
				}
			}
			if (prevBesureDead)
			{
				if (onDeadCloseFx)
				{
					clearFootmanMountFx();
				}
				if (DeadToSelfFxName != string.Empty)
				{
					setHitFx(this, DeadToSelfFxName, 0);
				}
				setFootManAct(footManLogic.enuFootManAct.death);
				myAction = enuBaseRoleAction.braDead;
				deadAnim20Prc = true;
				deadAnim20PrcTime = getCurSpcActStateTime();
				// Stores the reciprocal of the state time read now, or 1 when that time is near
				// zero. A reading of 2 stores 0.5, and actionDeadProcess fires the progress
				// listeners on the first frame where 0.5 times the new reading falls below 1.
				deadAnim20PrcTime = (deadAnim20PrcTime < 0.0001f) ? 1f : 1f / deadAnim20PrcTime;
			}
		}
	}

	/// <summary>
	/// Once the death clip ends, a role without a reserved body plays the recycle animation and
	/// recycles in its callback; a reserved body recycles at once.
	/// </summary>
	private void actionDeadProcess()
	{
		if (footManActState == footManLogic.enuFootManAct.death)
		{
			if (deadAnim20Prc && (getCurSpcActStateTime() * deadAnim20PrcTime) < 1f)
			{
				deadAnim20Prc = false;
				for (int i = 0; i < nXzFuncByDeadAnim20PrcList.Count; i++)
				{
					funcByDeadAnim20Prc bfunc = nXzFuncByDeadAnim20PrcList[i];
					if (bfunc != null)
						bfunc(this, false);
				}
			}
			if (isFootManActOver())
			{
				if (!mBodyReserve)
				{
					this.setRoleRecycleAnim(notifyDeadCycAnimOver);
				}
				else
				{
					setRoleRecycle(true);
				}
			}
			return;
		}
	}

	private void notifyDeadCycAnimOver()
	{
		deleteFxOnFootman();
		setRoleRecycle(true);
	}

	////////////////////////////
	public bool isRoleDead()
	{
		// Life comes from the zone entry, not from health; notifyDeath keeps the two in step.
		return (!selfInZone.isLive);
	}

	/////////////////////////
	public void clearRoleChooseSelf()
	{
		// Makes every role in both zone lists that targets this one drop it and cancel its
		// target-click skills aimed at this role. Used when this role becomes unselectable or
		// falls asleep.
		List<xdMapZoneSpc.zoneObjectTyp> coList = sceneZoneManager.inst.zoneRBObjList;
		xdMapZoneSpc.zoneObjectTyp zoTyp = null;
		for (int i = 0; i < coList.Count; i++)
		{
			zoTyp = coList[i];
			xdBaseRoleLogic blg = zoTyp.ftLg as xdBaseRoleLogic;
			if (blg.attackTarget == this)
			{
				blg.chooseTarget(null);
				xdSkillBase sb = null;
				for (int j = 0; j < blg.mSkillTolList.Count; j++)
				{
					sb = blg.mSkillTolList[j];
					if (sb != null)
					{
						if (sb.clickMode == xdSkillNpc.skillClickMode.scTarget && sb.mSkillTargetLg == this)
						{
							sb.cancelSkillInner();
						}
					}
				}
			}
		}

		coList = sceneZoneManager.inst.zoneRBObjBackList;
		for (int i = 0; i < coList.Count; i++)
		{
			zoTyp = coList[i];
			xdBaseRoleLogic blg = zoTyp.ftLg as xdBaseRoleLogic;
			if (blg.attackTarget == this)
			{
				blg.chooseTarget(null);
				xdSkillBase sb = null;
				for (int j = 0; j < blg.mSkillTolList.Count; j++)
				{
					sb = blg.mSkillTolList[j];
					if (sb != null)
					{
						if (sb.clickMode == xdSkillNpc.skillClickMode.scTarget && sb.mSkillTargetLg == this)
						{
							sb.cancelSkillInner();
						}
					}
				}
			}
		}
	}

	/////////////////////////
	public void setCtrlRoleNoBySelected(bool open)
	{
		// While the count is above 0, everyone targeting the role drops it and cursor ray tests
		// ignore it.
		if (open)
			nXzCtrlRoleNoBySelected++;
		else
			nXzCtrlRoleNoBySelected--;
		if (nXzCtrlRoleNoBySelected > 0)
		{
			clearRoleChooseSelf();
			forbidByTestRay = true;
		}
		else
		{
			forbidByTestRay = false;
		}
	}

	/// <summary>
	/// Disables the role's AI component while the count is above 0 and enables it at 0; it looks
	/// for the component on this object first, then by footMan name. canSkill false pairs the lock
	/// with a NoSkill open or close; canSkill true only ends handle skills on open.
	/// </summary>
	public void setCtrlRoleNoControl(bool open, bool canSkill)
	{
		if (open)
		{
			nXzCtrlRoleNoControl++;
			if (!canSkill)
			{
				setCtrlRoleNoSkill(true, true);
			}
			else
			{
				endSkill(false);
			}
		}
		else
		{
			nXzCtrlRoleNoControl--;
			if (nXzCtrlRoleNoControl < 0)
				nXzCtrlRoleNoControl = 0;
			if (!canSkill)
			{
				setCtrlRoleNoSkill(false, false);
			}
		}
		if (nXzCtrlRoleNoControl > 0)
		{
			lgRoleAIMag lrAIMag = GetComponent<lgRoleAIMag>();
			if (lrAIMag == null)
			{
				lrAIMag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(this.footMan.name);
			}
			lrAIMag.enabled = false;

		}
		else
		{
			lgRoleAIMag lrAIMag = GetComponent<lgRoleAIMag>();
			if (lrAIMag == null)
			{
				lrAIMag = BattleSceneNpcMag.inst.MyAiObjMag.GetAiObj(this.footMan.name);
			}
			lrAIMag.enabled = true;
		}
	}

	/// <summary>
	/// While above 0, fly-up and fly-forward are refused and code 34 is shown.
	/// </summary>
	public void setCtrlRoleSkillNoControl(bool open)
	{
		if (open)
			nXzCtrlRoleSkillNoControl++;
		else
			nXzCtrlRoleSkillNoControl--;
	}

	/// <summary>
	/// Opening cancels any swing in progress; openOnceAttack refuses while the count is above 0.
	/// </summary>
	public void setCtrlRoleNoAttack(bool open)
	{
		if (open)
		{
			nXzCtrlRoleNoAttack++;
			if (nXzCtrlRoleNoAttack > 0)
				cancleAttack(true);
		}
		else
		{
			nXzCtrlRoleNoAttack--;
		}
	}

	/// <summary>
	/// While locked, walking stops. When the last lock is released during braMove, the role walks
	/// to the saved destination.
	/// </summary>
	public void setCtrlRoleNoMove(bool open)
	{
		if (open)
		{
			nXzCtrlRoleNoMove++;
		}
		else
			nXzCtrlRoleNoMove--;
		if (nXzCtrlRoleNoMove > 0)
		{
			setStopWalk(true, true);
			clearWaitBlockGone();
		}
		else if (nXzCtrlRoleNoMove == 0 && myAction == enuBaseRoleAction.braMove)
		{
			setRoleWalk(nXzSavePos, false);
		}
	}

	/// <summary>
	/// Also raises and lowers NoRot; while locked, it stops walking and cancels the swing.
	/// </summary>
	public void setCtrlRoleNoMoveNoRot(bool open)
	{
		if (open)
		{
			nXzCtrlRoleNoMoveNoRot++;
			setCtrlRoleNoRot(true);
		}
		else
		{
			nXzCtrlRoleNoMoveNoRot--;
			setCtrlRoleNoRot(false);
		}
		if (nXzCtrlRoleNoMoveNoRot > 0)
		{
			setStopWalk(true, true);
			clearWaitBlockGone();
			cancleAttack(true);
		}
	}

	/// <summary>
	/// mStopRot follows whether any rotation lock is active.
	/// </summary>
	public void setCtrlRoleNoRot(bool open)
	{
		if (open)
		{
			nXzCtrlRoleNoRot++;
		}
		else
			nXzCtrlRoleNoRot--;
		if (nXzCtrlRoleNoRot > 0)
		{
			mStopRot = true;
		}
		else
		{
			mStopRot = false;
		}
	}

	/// <summary>
	/// Forbids starting clickable skills while the count is above 0, optionally ending running
	/// handle skills. It tells forbid-skill listeners whether the buttons are usable, which is true
	/// only at count 0.
	/// </summary>
	public void setCtrlRoleNoSkill(bool open, bool skillBreak)
	{
		if (open)
		{
			nXzCtrlRoleNoSkill++;
		}
		else
		{
			nXzCtrlRoleNoSkill--;
			if (nXzCtrlRoleNoSkill < 0)
			{
				nXzCtrlRoleNoSkill = 0;
			}
		}
		bool jsButtonEnable = nXzCtrlRoleNoSkill > 0;
		if (nXzCtrlRoleNoSkill > 0)
		{
			if (skillBreak)
			{
				endSkill(false);
			}
			forbidSkillStart(true);
		}
		else
		{
			forbidSkillStart(false);
		}

		for (int i = 0; i < nXzFuncByForbidSkillList.Count; i++)
		{
			funcByForbidSkill bfunc = nXzFuncByForbidSkillList[i];
			if (bfunc != null)
				bfunc(this, !jsButtonEnable);
		}
	}

	/// <summary>
	/// While above 0, cancels breakable auto skills and closes auto skills; at 0 it opens them
	/// again.
	/// </summary>
	public void setCtrlRoleNoAutoSkill(bool open)
	{
		if (open)
			nXzCtrlRoleNoAutoSkill++;
		else
			nXzCtrlRoleNoAutoSkill--;
		if (nXzCtrlRoleNoAutoSkill > 0)
		{
			breakAutoSkill();
			openAutoSkill(false);
		}
		else
		{
			openAutoSkill(true);
		}
	}

	/// <summary>
	/// Auras run only while the count is 0.
	/// </summary>
	public void setCtrlRoleNoAuraSkill(bool open)
	{
		if (open)
			nXzCtrlRoleNoAuraSkill++;
		else
			nXzCtrlRoleNoAuraSkill--;
		if (nXzCtrlRoleNoAuraSkill > 0)
		{
			openAuraSkill(false);
		}
		else
		{
			openAuraSkill(true);
		}
	}

	/// <summary>
	/// Sort 1 counts physical (real) immunity, 2 magic immunity and 3 both; any other sort changes
	/// nothing. confirmHurtValid reads these counts.
	/// </summary>
	public void setCtrlRoleDamageImmunization(bool open, int sort)
	{
		if (open)
		{
			switch (sort)
			{
				case 1:
					nXzCtrlRolePhysicalDamageInvaild++;
					break;
				case 2:
					nXzCtrlRoleMagicDamageInvaild++;
					break;
				case 3:
					nXzCtrlRolePhysicalDamageInvaild++;
					nXzCtrlRoleMagicDamageInvaild++;
					break;
			}
		}
		else
		{
			switch (sort)
			{
				case 1:
					nXzCtrlRolePhysicalDamageInvaild--;
					break;
				case 2:
					nXzCtrlRoleMagicDamageInvaild--;
					break;
				case 3:
					nXzCtrlRolePhysicalDamageInvaild--;
					nXzCtrlRoleMagicDamageInvaild--;
					break;
			}
		}
	}

	/// <summary>
	/// Each positive argument opens or closes one immunity. Opening buff or debuff immunity also
	/// destroys existing buffers of that kind; after onDestroy the same index is read again, so the
	/// loop moves on only as buffers leave mBufferList.
	/// </summary>
	public void setCtrlRoleImmunization(bool open, int normal, int buff, int debuff)
	{
		if (open)
		{
			if (normal > 0)
				nXzCtrlRoleNormalAttackInvaild++;
			if (buff > 0)
			{
				nXzCtrlRoleSkillBuffInvaild++;
				xdBaseRoleBuffer bbuff;
				for (int i = 0; i < this.mBufferList.Count; )
				{
					bbuff = this.mBufferList[i];
					if (bbuff.ctrlBuffType == buffType.bt_buff)
					{
						bbuff.onDestroy();
					}
					else
						i++;
				}
			}
			if (debuff > 0)
			{
				nXzCtrlRoleSkillDebuffInvaild++;
				xdBaseRoleBuffer bbuff;
				for (int i = 0; i < this.mBufferList.Count; )
				{
					bbuff = this.mBufferList[i];
					if (bbuff.ctrlBuffType == buffType.bt_debuff)
					{
						bbuff.onDestroy();
					}
					else
						i++;
				}
			}
		}
		else
		{
			if (normal > 0)
				nXzCtrlRoleNormalAttackInvaild--;
			if (buff > 0)
				nXzCtrlRoleSkillBuffInvaild--;
			if (debuff > 0)
				nXzCtrlRoleSkillDebuffInvaild--;
		}
	}

	/// <summary>
	/// One stun clears sleep and opens four locks: auto skill, skill (breaking running ones),
	/// move-and-rotate and attack. Closing releases the same four.
	/// </summary>
	public void setCtrlRoleStun(bool open)
	{
		if (open)
		{
			nXzCtrlRoleStun++;
			if (nXzCtrlRoleStun > 0)
			{
				clearSleepSortBuffer();
				setCtrlRoleNoAutoSkill(true);
				setCtrlRoleNoSkill(true, true);
				setCtrlRoleNoMoveNoRot(true);
				setCtrlRoleNoAttack(true);
			}
		}
		else
		{
			nXzCtrlRoleStun--;
			setCtrlRoleNoAutoSkill(false);
			setCtrlRoleNoSkill(false, false);
			setCtrlRoleNoMoveNoRot(false);
			setCtrlRoleNoAttack(false);
		}
	}

	/// <summary>
	/// Sleep opens the same four locks as stun, makes other roles drop this one as a target and
	/// starts the 1-second grace during which damage does not wake it.
	/// </summary>
	public void setCtrlRoleSleep(bool open)
	{
		if (open)
		{
			nXzCtrlRoleSleep++;
			if (nXzCtrlRoleSleep > 0)
			{
				setCtrlRoleNoAutoSkill(true);
				setCtrlRoleNoSkill(true, true);
				setCtrlRoleNoMoveNoRot(true);
				setCtrlRoleNoAttack(true);
				clearRoleChooseSelf();
				nXzCtrlRoleSleepNoSleepAge = 1f;
			}
		}
		else
		{
			nXzCtrlRoleSleep--;
			setCtrlRoleNoAutoSkill(false);
			setCtrlRoleNoSkill(false, false);
			setCtrlRoleNoMoveNoRot(false);
			setCtrlRoleNoAttack(false);
		}
	}

	/// <summary>
	/// Transform-fight form. Opening swaps the base rpShootAttack and rpAttackView with the values
	/// in fm, so fm then holds the old values and the close call writes them back; for example,
	/// base view 2 and fm.fightDist 6 become base 6 and fm 2. Listeners are told skills are
	/// forbidden, trans skills are blocked, and the model stays changed while the count is above 0.
	/// </summary>
	public void setCtrlRoleByTransFight(bool open, string transModule, xdTransFightMode fm)
	{
		if (open)
		{
			nXzCtrlRoleByTransFight++;
			forbidTransSkillStart(true);
			for (int i = 0; i < nXzFuncByForbidSkillList.Count; i++)
			{
				funcByForbidSkill bfunc = nXzFuncByForbidSkillList[i];
				if (bfunc != null)
					bfunc(this, true);
			}

			float tempShootAttackSort = propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpShootAttack);
			float tempAttackView = propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackView);
			propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpShootAttack, fm.fightMode);
			propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackView, fm.fightDist);
			fm.fightMode = tempShootAttackSort;
			fm.fightDist = tempAttackView;
		}
		else
		{
			nXzCtrlRoleByTransFight--;
			forbidTransSkillStart(false);
			for (int i = 0; i < nXzFuncByForbidSkillList.Count; i++)
			{
				funcByForbidSkill bfunc = nXzFuncByForbidSkillList[i];
				if (bfunc != null)
					bfunc(this, false);
			}

			propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpShootAttack, fm.fightMode);
			propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttackView, fm.fightDist);
		}

		if (nXzCtrlRoleByTransFight > 0)
		{
			cancleAttack(true);
			nXzCurTransModuleFight = transModule;
			setFootManModuleTrans(true, nXzCurTransModuleFight);
		}
		else
		{
			setFootManModuleTrans(false, nXzCurTransModuleFight);
		}
	}

	/// <summary>
	/// Transform form: each open adds auto-skill, skill and attack locks and switches the model.
	/// The first open also saves rpNoAttack and sets its base value to 0, and the last close
	/// restores it. Every call plays the smoke fx at mount 1.
	/// </summary>
	public void setCtrlRoleByTrans(bool open, string transModule)
	{
		if (open)
		{
			nXzCtrlRoleByTrans++;
			setCtrlRoleNoAutoSkill(true);
			setCtrlRoleNoSkill(true, true);
			setCtrlRoleNoAttack(true);
			if (nXzCtrlRoleByTrans == 1)
			{
				bianxingNoAttack = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpNoAttack);
				propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpNoAttack, 0d);
			}

			nXzCurTransModule = transModule;
			setFootManModuleTrans(true, transModule);
		}
		else
		{
			nXzCtrlRoleByTrans--;
			setCtrlRoleNoAutoSkill(false);
			setCtrlRoleNoSkill(false, false);
			setCtrlRoleNoAttack(false);
			setFootManModuleTrans(false, nXzCurTransModule);
			if (nXzCtrlRoleByTrans == 0)
			{
				propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpNoAttack, this.bianxingNoAttack);
			}
		}

		GameObject bsemke = this.getFootManMount(1);
		xdMapZoneSpc.xdFx.applyFx(this.SmokeToSelfFxName, null, null, bsemke.transform.position, Vector3.one, Quaternion.identity, true, 1);
	}

	/// <summary>
	/// Silence is only the auto-skill and skill locks, and it breaks running skills on open.
	/// </summary>
	public void setCtrlRoleSilent(bool open)
	{
		setCtrlRoleNoAutoSkill(open);
		setCtrlRoleNoSkill(open, true);
	}

	/// <summary>
	/// Stores or clears the condition mode; in sort 1, condition buffers are destroyed after
	/// sortParam1 landed basic hits.
	/// </summary>
	public void setCtrlRoleConditionBuff(bool open, int sort, int sortParam1)
	{
		if (open)
		{
			nxConditionBuffSort = sort;
			nxConditionBuffParam1 = sortParam1;
		}
		else
		{
			nxConditionBuffSort = 0;
			nxConditionBuffParam1 = 0;
		}
	}

	/// <summary>
	/// Gives the buffer a number of hits it fully blocks; notifyShieldByHurt spends one per hit.
	/// </summary>
	public void setCtrlRoleHurtResist(bool open, int resist, xdBaseRoleBuffer buff)
	{
		if (open)
		{
			buff.resistCount = resist;
		}
		else
		{
			buff.resistCount = 0;
		}
	}

	/// <summary>
	/// Stores the race bonus that notifyByHurt reads; closing resets it to 0.
	/// </summary>
	public void setRoleAttackUpToRace(bool open, int race, float preValue)
	{
		if (open)
		{
			nXzDamageAddRace = race;
			nXzDamageAddRaceValue = preValue;
		}
		else
		{
			nXzDamageAddRace = 0;
			nXzDamageAddRaceValue = 0f;
		}
	}

	/// <summary>
	/// The latest open sets the reflection values. annceByAttack is added to both attack lists only
	/// once: delegate equality compares target and method, so a new delegate for the same method
	/// matches the stored one. The close that brings the count down to 0 removes it.
	/// </summary>
	public void setCtrlRoleHurtReflect(bool open, int reflectSort, float reflectValue, string reflectFx)
	{
		if (open)
		{
			nXzCtrlRoleHurtReflect++;
		}
		else
		{
			nXzCtrlRoleHurtReflect--;
		}
		if (nXzCtrlRoleHurtReflect > 0)
		{
			nxCtrlHurtReflectSort = reflectSort;
			nxCtrlHurtReflectValue = reflectValue;
			nxCtrlHurtReflectFx = reflectFx;
			bool hasFunc = true;
			for (int i = 0; i < nXzFuncByAttackList.Count; i++)
			{
				funcByAttack bfunc = nXzFuncByAttackList[i];
				if (bfunc == new xdBaseRoleLogic.funcByAttack(annceByAttack))
				{
					hasFunc = false;
					break;
				}
			}
			if (hasFunc)
			{
				nXzFuncByAttackList.Add(new xdBaseRoleLogic.funcByAttack(annceByAttack));
				nXzFuncByAttackShootList.Add(new xdBaseRoleLogic.funcByAttackShoot(annceByAttack));
			}
		}
		else
		{
			if (nXzFuncByAttackList.Count > 0)
			{
				nXzFuncByAttackList.Remove(new xdBaseRoleLogic.funcByAttack(annceByAttack));
				nXzFuncByAttackShootList.Remove(new xdBaseRoleLogic.funcByAttackShoot(annceByAttack));
			}
		}
	}

	/// <summary>
	/// Finds the named skill among all skills and registers annceByAttack_buff once on both attack
	/// lists, with the same delegate-equality check as hurt reflection. The last close clears the
	/// skill and unregisters.
	/// </summary>
	public void setCtrlRoleBufferReflect(bool open, string skillClassName)
	{
		if (open)
		{
			nXzCtrlRoleBufferReflect++;
		}
		else
		{
			nXzCtrlRoleBufferReflect--;
		}
		if (nXzCtrlRoleBufferReflect > 0)
		{
			if (skillClassName != null && skillClassName != string.Empty)
			{
				xdSkillBase bskill = null;
				for (int i = 0; i < mSkillTolList.Count; i++)
				{
					bskill = mSkillTolList[i];
					if (bskill != null)
					{
						if (bskill.skTpl.className == skillClassName)
						{
							nxCtrlBufferReflectSb = bskill;
							break;
						}
					}
				}
			}
			bool hasFunc = true;
			for (int i = 0; i < nXzFuncByAttackList.Count; i++)
			{
				funcByAttack bfunc = nXzFuncByAttackList[i];
				if (bfunc == new xdBaseRoleLogic.funcByAttack(annceByAttack_buff))
				{
					hasFunc = false;
					break;
				}
			}
			if (hasFunc)
			{
				nXzFuncByAttackList.Add(new xdBaseRoleLogic.funcByAttack(annceByAttack_buff));
				nXzFuncByAttackShootList.Add(new xdBaseRoleLogic.funcByAttackShoot(annceByAttack_buff));
			}
		}
		else
		{
			nxCtrlBufferReflectSb = null;
			if (nXzFuncByAttackList.Count > 0)
			{
				nXzFuncByAttackList.Remove(new xdBaseRoleLogic.funcByAttack(annceByAttack_buff));
				nXzFuncByAttackShootList.Remove(new xdBaseRoleLogic.funcByAttackShoot(annceByAttack_buff));
			}
		}
	}

	/// <summary>
	/// Destroys sleep-type buffers, reading the same index again after each destroy.
	/// </summary>
	public void clearSleepSortBuffer()
	{
		xdBaseRoleBuffer bbuff;
		for (int i = 0; i < this.mBufferList.Count; )
		{
			bbuff = this.mBufferList[i];
			if (bbuff.ctrlEffectMode == contorlType.st_sleep)
			{
				bbuff.onDestroy();
			}
			else
				i++;
		}
	}

	/// <summary>
	/// Passes a buffer add or removal to every non-null listener.
	/// </summary>
	public void setCallBackBufferChange(xdBaseRoleBuffer thisBuff, bool isAdd)
	{
		for (int j = 0; j < nXzFuncByBufferChangeList.Count; j++)
		{
			xdBaseRoleLogic.funcByBufferChange bfunc = nXzFuncByBufferChangeList[j];
			if (bfunc != null)
				bfunc(thisBuff, isAdd);
		}
	}

	/// <summary>
	/// Any hurt other than sort 10 that a shield did not absorb wakes the role once the sleep grace
	/// is over; only sort 0 reaches the hurt listeners.
	/// </summary>
	public void hurtCallBack(int hurtSort, xdBaseRoleLogic whoHitMe, bool isShield)
	{
		if (!isShield)
		{
			if (hurtSort != 10 || hurtSort == 0)
			{
				if (nXzCtrlRoleSleepNoSleepAge <= 0f)
					clearSleepSortBuffer();
			}
		}
		switch (hurtSort)
		{
			case 0:
				for (int i = 0; i < nXzFuncByHurtList.Count; i++)
				{
					funcByHurt bfunc = nXzFuncByHurtList[i];
					if (bfunc != null)
						bfunc(this, whoHitMe);
				}
				break;
		}
	}

	/// <summary>
	/// setActionSkill calls this on every exit path.
	/// </summary>
	public void useSkillCallBack(bool isSkillSucc, int skillIdx)
	{
		for (int i = 0; i < nXzFuncByUseSkillList.Count; i++)
		{
			funcByUseSkill bfunc = nXzFuncByUseSkillList[i];
			if (bfunc != null)
				bfunc(isSkillSucc, skillIdx);
		}
	}

	/// <summary>
	/// Fires the stored skill's second effect at the attacker.
	/// </summary>
	public void annceByAttack_buff(xdBaseRoleLogic lg, xdBaseRoleLogic whoHit, xdRolePropSpc.xdDamageInfo di, int hurtSort)
	{
		if (this.nxCtrlBufferReflectSb)
		{
			nxCtrlBufferReflectSb.goSkillEff2(whoHit, null, null);
		}
	}

	/// <summary>
	/// Reflects a hit back as real skill damage. Hits with hurtSort above 0 are ignored, and the
	/// reflected hit is sent with hurtSort 1, so two reflecting roles do not bounce damage back and
	/// forth. A flat sort sends nxCtrlHurtReflectValue; otherwise 200 incoming at 0.3 sends 60. At
	/// least 1 damage is sent.
	/// </summary>
	public void annceByAttack(xdBaseRoleLogic lg, xdBaseRoleLogic whoHit, xdRolePropSpc.xdDamageInfo di, int hurtSort)
	{
		if (!whoHit || whoHit.isRealBuild())
		{
			return;
		}
		if (hurtSort > 0)
		{
			return;
		}
		if (nxCtrlHurtReflectFx != string.Empty)
		{
			whoHit.setHitFx(whoHit, nxCtrlHurtReflectFx, 1);
		}
		di.type = xdRolePropSpc.xdDamageTyp.real;
		di.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
		if (nxCtrlHurtReflectSort > 0)
		{
			di.damage = nxCtrlHurtReflectValue;
		}
		else
			di.damage *= nxCtrlHurtReflectValue;
		if (di.damage < 1f)
			di.damage = 1f;
		whoHit.notifyHitMe(di, lg, false, 1, null);
	}

	/// <summary>
	/// Reduced update: only the victory and birth states advance.
	/// </summary>
	private void updateNotByAccpet()
	{
		if (myAction == enuBaseRoleAction.braVictory)
		{
			setActionVictoryProcess();
		}
		if (myAction == enuBaseRoleAction.braBorn)
		{
			setActionBornProcess();
		}
	}

	/// <summary>
	/// Full-update partner of the state dispatch: ticks the minimap and advances the victory and
	/// birth states.
	/// </summary>
	private void updateByAccpet()
	{
		if (mMiniMap)
		{
			mMiniMap.UpdateSelf();
		}
		
		if (myAction == enuBaseRoleAction.braVictory)
		{
			setActionVictoryProcess();
		}
		if (myAction == enuBaseRoleAction.braBorn)
		{
			setActionBornProcess();
		}
	}
	
	/// <summary>
	/// Skipped for recycled roles; keeps the health tip and light view following the model after it
	/// moves.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (mRecycleFlag)
			return;

		if ( mHealthLg )
			mHealthLg.UpdateSelf();

		proecssMainPlayerObject();
	}

	/// <summary>
	/// Per-frame entry. Explorer roles only run the idle loop. The sleep grace counts down and the
	/// player's target range is checked, and recycled roles stop there. Without zone acceptance
	/// only the parent, victory and birth, death and attack timing run; with it, the action
	/// dispatch and all trackers run, then the delta is reset and the check is requested again.
	/// </summary>
	public virtual void Update()
	{
		if (footMan == null)
			return;

		if (explorerMode)
		{
			explorerModeUpdate();
			return;
		}

		if (nXzCtrlRoleSleep > 0 && nXzCtrlRoleSleepNoSleepAge > 0f)
		{
			nXzCtrlRoleSleepNoSleepAge -= Time.deltaTime;
			if (nXzCtrlRoleSleepNoSleepAge <= 0f)
			{
				nXzCtrlRoleSleepNoSleepAge = 0f;
			}
		}
		
		notifySelectTarget();
		if (mRecycleFlag)
		{
			return;
		}
		applyRoleUpdateDelta += Time.deltaTime;
		if (!mCheckUpdateSelf.applyAccpet)
		{
			parent.Update();
			updateNotByAccpet();

			// Special modes such as knockups skip the action dispatch and leave the role to the
			// parent.
			if (roleSpclState == enuRoleSpclMode.normal)
			{
				if (myAction == enuBaseRoleAction.braDead)
				{
					actionDeadProcess();
				}
				notifyAttack();
			}
			return;
		}
		if (roleSpclState == enuRoleSpclMode.normal)
		{
			switch (myAction)
			{
				case enuBaseRoleAction.braStop:
					actionStopProcess();
					break;
				case enuBaseRoleAction.braOrgAttack:
					actionOrgAttackProcess();
					break;
				case enuBaseRoleAction.braHunter:
					actionHunterProcess();
					break;
				case enuBaseRoleAction.braAttack:
					actionAttackProcess();
					break;
				case enuBaseRoleAction.braMove:
					actionMoveProcess();
					break;
				case enuBaseRoleAction.braItem:
					actionItemProcess();
					break;
				case enuBaseRoleAction.braSkill:
					actionSkillProcess();
					break;
				case enuBaseRoleAction.braDead:
					actionDeadProcess();
					break;
			}
			parent.Update();
			updateByAccpet();
			updateTryNearesttarget();
			notifyAttack();
			notifyDeath();
		}
		else
		{
			parent.Update();
			updateByAccpet();
		}
		applyRoleUpdateDelta = 0f;
		mCheckUpdateSelf.applyRBZoneCheck();
	}

	/// <summary>
	/// Keeps the light view object above the footman, at the light view's own height.
	/// </summary>
	private void proecssMainPlayerObject()
	{
		if (mLightView)
		{
			float ly = mLightView.transform.position.y;
			Vector3 v3 = footMan.transform.position;
			v3.y = ly;
			mLightView.transform.position = v3;
		}
	}

	////////////////////// function
	public void destroySkill()
	{
		// Lets each non-null skill in the full list destroy itself; the lists themselves are left
		// as they are.
		for (int i = 0; i < mSkillTolList.Count; i++)
			if (mSkillTolList[i] != null)
				mSkillTolList[i].destroySelfInner();
	}

	/// <summary>
	/// Sets the start block on clickable skills only.
	/// </summary>
	public void forbidSkillStart(bool open)
	{
		for (int i = 0; i < mSkillList.Count; i++)
		{
			xdSkillBase bsb = mSkillList[i];
			bsb.forbidStartSkill = open;
		}
	}

	/// <summary>
	/// Uses a separate start block on trans skills, so it does not interfere with the NoSkill
	/// block.
	/// </summary>
	public void forbidTransSkillStart(bool open)
	{
		xdSkillBase bsb;
		for (int i = 0; i < mSkillTolList.Count; i++)
		{
			bsb = mSkillTolList[i];
			if (bsb != null)
			{
				if (bsb.isTransSkill)
				{
					bsb.forbidStartSkill2 = open;
				}
			}
		}
	}

	/// <summary>
	/// allSkill true clears the animation skill, cancels every clickable skill and turns auras off;
	/// false only cancels the handle parts. Either way, braSkill falls back to braStop.
	/// </summary>
	public void endSkill(bool allSkill)
	{
		if (allSkill)
		{
			AnimSkillObject = null;
			AnimSkill = null;
			for (int i = 0; i < mSkillList.Count; i++)
			{
				xdSkillBase bsb = mSkillList[i];
				bsb.cancelSkillInner();
			}
			openAuraSkill(false);
			if (MyAction == enuBaseRoleAction.braSkill)
				MyAction = enuBaseRoleAction.braStop;
		}
		else
		{
			for (int i = 0; i < mSkillList.Count; i++)
			{
				xdSkillBase bsb = mSkillList[i];
				bsb.cancelHandleSkillInner();
			}
			if (MyAction == enuBaseRoleAction.braSkill)
				MyAction = enuBaseRoleAction.braStop;
		}
	}

	/// <summary>
	/// Auto skills flagged mNoForbidenAutoClick ignore close calls and stay open.
	/// </summary>
	public void openAutoSkill(bool open)
	{
		xdSkillBase bsb;
		for (int i = 0; i < mAutoSkillList.Count; i++)
		{
			bsb = mAutoSkillList[i];
			if (bsb.mNoForbidenAutoClick && open == false)
				continue;
			bsb.mAutoClickOpenInnerCtrl = open;
			bsb.forbidStartSkill = !open;
		}
	}

	/// <summary>
	/// Cancels every auto skill not flagged mNoForbidenAutoClick.
	/// </summary>
	public void breakAutoSkill()
	{
		xdSkillBase bsb;
		for (int i = 0; i < mAutoSkillList.Count; i++)
		{
			bsb = mAutoSkillList[i];
			if (!bsb.mNoForbidenAutoClick)
				bsb.cancelSkillInner();
		}
	}

	public void openAuraSkill(bool open)
	{
		xdSkillBase bsb;
		for (int i = 0; i < mAuraSkillList.Count; i++)
		{
			bsb = mAuraSkillList[i];
			bsb.openAura(open);
		}
	}

	/// <summary>
	/// Calls coolDownOver on every clickable, aura and auto skill with half its cooldown time, or
	/// with dailyLog's beforeCDTIme when the cooldown is at least twice that. With beforeCDTIme 5,
	/// a 12 s cooldown passes 5 and an 8 s cooldown passes 4.
	/// </summary>
	public void setSkillCDOver()
	{
		xdSkillBase bsb;
		for (int i = 0; i < mSkillList.Count; i++)
		{
			bsb = mSkillList[i];
			bsb.coolDownOver(bsb.skillCoolDownTime >= dailyLog.Ins.beforeCDTIme * 2 ? dailyLog.Ins.beforeCDTIme: bsb.skillCoolDownTime * 0.5f );
		}
		for (int i = 0; i < mAuraSkillList.Count; i++)
		{
			bsb = mAuraSkillList[i];
			bsb.coolDownOver(bsb.skillCoolDownTime >= dailyLog.Ins.beforeCDTIme * 2 ? dailyLog.Ins.beforeCDTIme : bsb.skillCoolDownTime * 0.5f);
		}
		for (int i = 0; i < mAutoSkillList.Count; i++)
		{
			bsb = mAutoSkillList[i];
			bsb.coolDownOver(bsb.skillCoolDownTime >= dailyLog.Ins.beforeCDTIme * 2 ? dailyLog.Ins.beforeCDTIme : bsb.skillCoolDownTime * 0.5f);
		}
	}

	/// <summary>
	/// Sorts the component skills first so they are included, then destroys the clickable, auto and
	/// aura skills and empties all four lists.
	/// </summary>
	public void removeAllSkill()
	{
		loadSkill();

		for (int i = 0; i < mSkillList.Count; i++)
		{
			xdSkillBase bsb = mSkillList[i];
			bsb.destorySelf();
		}
		for (int i = 0; i < mAutoSkillList.Count; i++)
		{
			xdSkillBase bsb = mAutoSkillList[i];
			bsb.destorySelf();
		}
		for (int i = 0; i < mAuraSkillList.Count; i++)
		{
			xdSkillBase bsb = mAuraSkillList[i];
			bsb.destorySelf();
		}
		mSkillList.Clear();
		mAutoSkillList.Clear();
		mAuraSkillList.Clear();
		mSkillTolList.Clear();
	}

	/// <summary>
	/// True while any clickable skill is waiting for a click.
	/// </summary>
	public bool isSkillInClickState()
	{
		xdSkillBase bsb;
		for (int i = 0; i < mSkillList.Count; i++)
		{
			bsb = mSkillList[i];
			if (bsb.state == xdSkillNpc.skillState.skillClick)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True while any clickable skill is waiting for a click or is shooting; most action setters
	/// and processes give way to the skill while this holds.
	/// </summary>
	public bool isSkillInClickShootState()
	{
		xdSkillBase bsb;
		for (int i = 0; i < mSkillList.Count; i++)
		{
			bsb = mSkillList[i];
			if (bsb.state == xdSkillNpc.skillState.skillClick || bsb.state == xdSkillNpc.skillState.skillShoot)
				return true;
		}
		return false;
	}

	public bool isSkillInShootState()
	{
		xdSkillBase bsb;
		for (int i = 0; i < mSkillList.Count; i++)
		{
			bsb = mSkillList[i];
			if (bsb.state == xdSkillNpc.skillState.skillShoot)
				return true;
		}
		return false;
	}

	public bool isSkillAnimObjectAt()
	{
		xdSkillBase bsb;
		for (int i = 0; i < mSkillList.Count; i++)
		{
			bsb = mSkillList[i];
			if (bsb.isAnimObjectAt())
				return true;
		}
		return false;
	}

	/// <summary>
	/// Searches all loaded skills by template class name and returns the first match, or null.
	/// </summary>
	public xdSkillBase getModuleNameInAllSkill(string skillClassName)
	{
		xdSkillBase bsb = null;
		for (int i = 0; i < mSkillTolList.Count; i++)
		{
			bsb = mSkillTolList[i];
			if (bsb != null)
				if (bsb.skTpl.className == skillClassName)
				{
					return bsb;
				}
		}
		return null;
	}

	/// <summary>
	/// Matches the runtime type name, and only among clickable skills.
	/// </summary>
	public xdSkillBase getSkill(string skillClassName)
	{
		for (int i = 0; i < mSkillList.Count; i++)
		{
			xdSkillBase bsb = mSkillList[i];
			if (bsb.GetType().Name == skillClassName)
			{
				return bsb;
			}
		}
		return null;
	}

	public xdSkillBase getSkillInToList(int id)
	{
		xdSkillBase sb;
		for (int i = 0; i < mWenzhangSkillList.Count; i++)
		{
			sb = mWenzhangSkillList[i];
			if (sb.skTpl.ID == id)
				return sb;
		}
		return null;
	}

	/// <summary>
	/// Removes mounted fx, then dies and recycles without animation.
	/// </summary>
	public void cycleSelfDirectAndDeleteFxOn()
	{
		deleteFxOnFootman();
		cycleSelfDirect();
	}

	/// <summary>
	/// Immediate death: confirms death, plays the death act, runs recycle preparation and the dead
	/// listeners, and recycles, all in the same call.
	/// </summary>
	public void cycleSelfDirect()
	{
		prevBesureDead = true;
		tryNearestTarget(null);
		setFootManAct(footManLogic.enuFootManAct.death);
		setRolePrevRecycle();
		mHealthLg.cycleSelfDirect();
		myAction = enuBaseRoleAction.braDead;

		for (int i = 0; i < nXzFuncByDeadList.Count; i++)
		{
			funcByDead bfunc = nXzFuncByDeadList[i];
			if (bfunc != null)
			{
				bfunc(this, false);
			}
		}
		setRoleRecycle(true);
	}

	/// <summary>
	/// Rejoins the zone at the current spot, restores full health and releases one NoControl and
	/// NoSkill pair. It then plays idle and the revive fx and tells the battle leader's role-create
	/// listeners.
	/// </summary>
	public void doRealReborn()
	{
		prevBesureDead = true;
		activeSelfDirect();
		putRoleInMap(this.footMan.transform.position);
		double hh = propIO.getFinalHealthProp();
		propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, hh);
		setCtrlRoleNoControl(false, false);
		setFootManAct(footManLogic.enuFootManAct.root);
		setHitFx(this, "Revive_B", 0);

		List<xdBattleSceneLeader.funcByRoleCreate> bfuncList = xdBattleSceneLeader.inst.funcByRoleCreateList;
		xdBattleSceneLeader.funcByRoleCreate bfunc = null;
		for (int i = 0; i < bfuncList.Count; i++ )
		{
			bfunc = bfuncList[i];
			if (bfunc != null)
				bfunc(this);
		}
	}

	/// <summary>
	/// animDeath below 1 lets notifyDeath run the normal death; otherwise the disappear listeners
	/// run and the role recycles at once.
	/// </summary>
	public void doDeath(int animDeath = 0)
	{
		propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, 0d);
		if (animDeath < 1)
		{
			notifyDeath();
		}
		else
		{
			for (int i = 0; i < nXzFuncByDisappearList.Count; i++)
			{
				funcByDisappear bfunc = nXzFuncByDisappearList[i];
				if (bfunc != null)
					bfunc(this);
			}
			
			deleteFxOnFootman();
			cycleSelfDirect();
		}
	}

	public void doEmitGoldFx()
	{
		setHitFxNoBind(this, "Boss_Diaoluo_A", 0);
	}

	/// <summary>
	/// Rejoins the zone with weapon name reLoad and the current footman scale.
	/// </summary>
	public void activeSelfDirect()
	{
		setJoinZone("reLoad", FootManScale);
	}

	/// <summary>
	/// Null deselects: it clears the target and the ring, stops any swing and tells the switch
	/// listeners. A role is selected only if it is a living, unrecycled, selectable role object,
	/// and dead non-player roles cannot select. Selecting cancels any swing and records whether the
	/// target is non-hostile.
	/// </summary>
	public void chooseTarget(GameObject target)
	{
		if (target == this.footMan)
			return;
		if (target == null)
		{
			// When the target is also the chase target, the model is put back to idle.
			if (attackTarget == nearestTarget)
			{
				setFootManAct(footManLogic.enuFootManAct.root);
			}
			if (attackTarget != null)
			{
				attackTarget = null;
				attackObject = null;
				isAllianceObject = false;
				if (!viewMode)
				{
					setSelectQuanEx(false, null);
				}
			}
			if (mFAtAttack)
			{
				cancleAttack(true);
				setFootManAct(footManLogic.enuFootManAct.root);
			}
			xdBaseRoleLogic.funcBySwitchTarget bfunc = null;
			for (int i = 0; i < nXzFuncBySwitchTargetList.Count; i++)
			{
				bfunc = nXzFuncBySwitchTargetList[i];
				if (bfunc != null)
				{
					bfunc(null);
				}
			}
		}
		else
		{
			if (!isPlayerSelf)
			{
				if (isRoleDead() || mRecycleFlag || myAction == enuBaseRoleAction.braDead)
				{
					return;
				}
			}
			xdBaseRoleLogic blg = target.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
			if (blg.nXzCtrlRoleNoBySelected > 0)
			{
				return;
			}
			if (blg != null && blg.selfInZone.style == xdMapZoneSpc.enuZoneObjectStyle.roleObject && !blg.isRoleDead() && !blg.mRecycleFlag)
			{
				cancleAttack(true);
				attackTarget = blg;
				attackObject = blg.footMan;
				isAllianceObject = !(checkTargetRelative(attackTarget) == xdRolePropSpc.enuXdCampState.against);
				if (!viewMode)
				{
					setSelectQuanEx(true, attackTarget);
				}
				xdBaseRoleLogic.funcBySwitchTarget bfunc = null;
				for (int i = 0; i < nXzFuncBySwitchTargetList.Count; i++)
				{
					bfunc = nXzFuncBySwitchTargetList[i];
					if (bfunc != null)
					{
						bfunc(attackTarget);
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks a target within range on the ground plane: chooseTyp below 1 takes hostile roles, 1
	/// allied roles, and 2 or more any role. With no current target, the first match in zone-list
	/// order is taken; otherwise the first match after the current one, wrapping once to the start.
	/// With enemies A, B, C and B current, C is chosen; with C current, A is chosen. Returns null
	/// under NoControl or when nothing fits.
	/// </summary>
	public GameObject autoChooseTarget(int chooseTyp, float range, bool guolvRealbuild)
	{
		if (nXzCtrlRoleNoControl > 0)
		{
			return null;
		}

		List<xdMapZoneSpc.zoneObjectTyp> coList = sceneZoneManager.inst.zoneRBObjList;
		GameObject go;
		xdBaseRoleLogic blg;
		bool isBack = false;
		float orgRange = range;
		Vector3 vSub;
		xdRolePropSpc.enuXdCampState cState = xdRolePropSpc.enuXdCampState.against;

		while (true)
		{
			bool jumpFlag;
			if (isBack || !attackObject)
			{
				xdMapZoneSpc.zoneObjectTyp zoTyp = null;
				for (int i = 0; i < coList.Count; i++)
				{
					zoTyp = coList[i];
					go = zoTyp.obj;
					if (go == footMan)
						continue;
					blg = zoTyp.ftLg as xdBaseRoleLogic;
					if (guolvRealbuild)
					{
						if (blg.isRealBuild())
							continue ;
					}
					cState = checkTargetRelative(blg);
					if (chooseTyp < 1)
					{
						jumpFlag = cState == xdRolePropSpc.enuXdCampState.against ? true : false;
					}
					else if (chooseTyp < 2)
					{
						jumpFlag = cState == xdRolePropSpc.enuXdCampState.alliance ? true : false;
					}
					else
					{
						jumpFlag = true;
					}
					if (!blg.mRecycleFlag && !blg.isRoleDead() && jumpFlag && blg.nXzCtrlRoleNoBySelected < 1)
					{
						vSub = go.transform.position - footMan.transform.position;
						// Height is ignored, so slopes do not push roles out of range.
						vSub.y = 0f;
						if (orgRange < vSub.magnitude)
							continue;
						if (cState != xdRolePropSpc.enuXdCampState.alliance
						    || (cState == xdRolePropSpc.enuXdCampState.alliance && !blg.forbidCursorSelect))
						{
							if (attackObject != null && attackObject != go
								|| attackObject == null)
								chooseTarget(go);
							return go;
						}
					}
				}
				break;
			}

			xdMapZoneSpc.zoneObjectTyp zoTyp2 = null;
			for (int i = 0; i < coList.Count; i++)
			{
				zoTyp2 = coList[i];
				go = zoTyp2.obj;
				if (go == footMan)
					continue;
				if (!isBack)
				{
					if (go == attackObject)
					{
						isBack = true;
					}
				}
				else
				{
					blg = zoTyp2.ftLg as xdBaseRoleLogic;
					if (guolvRealbuild)
					{
						if (blg.isRealBuild())
							continue ;
					}
					cState = checkTargetRelative(blg);
					if (chooseTyp < 1)
					{
						jumpFlag = cState == xdRolePropSpc.enuXdCampState.against ? true : false;
					}
					else if (chooseTyp < 2)
					{
						jumpFlag = cState == xdRolePropSpc.enuXdCampState.alliance ? true : false;
					}
					else
					{
						jumpFlag = true;
					}
					if (!blg.mRecycleFlag && !blg.isRoleDead() && jumpFlag && blg.nXzCtrlRoleNoBySelected < 1)
					{
						vSub = go.transform.position - footMan.transform.position;
						vSub.y = 0f;
						if (orgRange < vSub.magnitude)
							continue;
						if (cState != xdRolePropSpc.enuXdCampState.alliance
						    || (cState == xdRolePropSpc.enuXdCampState.alliance && !forbidCursorSelect))
						{
							chooseTarget(go);
							return go;
						}
					}
				}
			}
			// Nothing came after the current target, or the target was not in the list, so the
			// next pass searches from the start.
			isBack = true;
		}
		return null;
	}

	////////////////////
	private void annceRoleHealthChg(xdBaseRoleLogic chgWho)
	{
		// Health fraction for the bar: 300 of 1200 shows 0.25.
		mHealthLg.setHealthTipValue((float)(propIO.getAgeHealthProp() / propIO.getFinalHealthProp()));
	}

	/// <summary>
	/// Tries one basic swing and returns whether the role is engaged, which tells callers not to
	/// chase. The range comes from the first open auto skill, except against buildings, and that
	/// skill is tried before a basic swing. A swing starts only when no swing, block or cooldown is
	/// pending and the target is hostile. While the attack clip plays, the result stays true.
	/// </summary>
	private bool openOnceAttack()
	{
		bool preCall = mFAtAttack;
		if (nXzCtrlRoleNoAttack < 1 && propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpNoAttack) < 0.0001f)
		{
			//第一个自动技能
			xdSkillBase firstAutoSb = null;
			if (!attackTarget.isRealBuild())
			{
				for (int i = 0; i < mAutoSkillList.Count; i++)
				{
					xdSkillBase bssb = mAutoSkillList[i];
					if (bssb.autoClickMode == xdSkillNpc.skillAutoMode.saAuto
						&& bssb.mAutoClickOpen
						&& bssb.mAutoClickOpenInnerCtrl)
					{
						firstAutoSb = bssb;
						break;
					}
				}
			}
			if (isViewWithTargetGrid(attackTarget.selfInZone, selfInZone, (firstAutoSb != null) ? firstAutoSb.skillClickRange : propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView)))
			{
				preCall = true;
				if (!mFAtAttack
				    && !blockAttack
				    && propIO.getAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime) < 0f)
				{
					// An auto skill that fails to start falls back to a basic swing, but only if
					// the target is also within rpAttackView.
					if (firstAutoSb != null)
					{
						int autoSkillInt = firstAutoSb.startAutoSkillInner(attackTarget.selfInZone);
						if (autoSkillInt < 1)
						{
							firstAutoSb = null;
							if (!isViewWithTargetGrid(attackTarget.selfInZone, selfInZone, propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView)))
								preCall = false;
						}
					}
					if (firstAutoSb == null && preCall)
					{
						Vector3 vdir = attackTarget.footMan.transform.position - footMan.transform.position;
						if (!isAllianceObject)
						{
							tryNearestTarget(null);
							setStopWalk(false, true);
							clearWaitBlockGone();
							setRoleFace(vdir);
							setFootManAct(footManLogic.enuFootManAct.attack);
							animAttack0 = null;
							mAttackMark = true;
							mFAtAttack = true;
							mAttackDotAge = 0f;
						}
						else
						{
							preCall = false;
						}
						setRoleFace(vdir);
					}
				}
				else
				{
					// In reach but still cooling down: face the target and stop any chase.
					Vector3 vdir = attackTarget.footMan.transform.position - footMan.transform.position;
					setRoleFace(vdir);
					if (nearestTarget != null)
					{
						tryNearestTarget(null);
						setStopWalk(true, true);
					}
				}
				
			}
			if (animAttack0 != null)
			{
				if (mAttackDotAge < animAttack0.length)
				{
					preCall = true;
				}
			}
		}
		return preCall;
	}

	/// <summary>
	/// Stops the attack animation only if this logic started it and the role is not dying, then
	/// resets the swing state; true also breaks auto skills.
	/// </summary>
	public void cancleAttack(bool clearAutoSkillAttack = false)
	{
		if (mAttackMark && getFootManAct() != footManLogic.enuFootManAct.death)
			setFootManActStop();
		mFAtAttack = false;
		mAttackMark = false;
		mAttackDotAge = 0f;
		animAttack0 = null;
		if (clearAutoSkillAttack)
			breakAutoSkill();
	}

	/// <summary>
	/// Only settles a running model into idle.
	/// </summary>
	public void resetAlertAttack(float fOpen)
	{
		float aggr = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort);
		if (getFootManAct() == footManLogic.enuFootManAct.run)
			setFootManAct(footManLogic.enuFootManAct.root);
	}

	/////////////////////////////////////////
	public xdRolePropSpc.enuXdCampState checkTargetRelative(xdBaseRoleLogic logicTarget)
	{
		// Returns normal when either side has no camp, and alliance for the same camp id.
		// Otherwise it returns the first matching entry in this role's relation list, or normal
		// when there is none.
		if (logicTarget.mRoleCamp == null || mRoleCamp == null)
		{
			return xdRolePropSpc.enuXdCampState.normal;
		}
		if (mRoleCamp.campId == logicTarget.mRoleCamp.campId)
			return xdRolePropSpc.enuXdCampState.alliance;
		for (int i = 0; i < this.mRoleCamp.relativeList.Count; i++)
		{
			xdRolePropSpc.xdRoleCampTyp rct = mRoleCamp.relativeList[i];
			if (rct.campId == logicTarget.mRoleCamp.campId)
				return rct.state;
		}
		return xdRolePropSpc.enuXdCampState.normal;
	}

	/// <summary>
	/// Straight-line distance check against rpAttackView, unlike the grid check used for attacks.
	/// </summary>
	public bool testIsViewWithTarget(xdBaseRoleLogic brlg)
	{
		if (brlg == null)
			return false;
		if ((brlg.footMan.transform.position - footMan.transform.position).magnitude < propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackView))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sets the chase target. Passing this role clears it, and nothing changes while the zone entry
	/// is not fully live. A new target resets the stored grid, so the next tracking update walks at
	/// once.
	/// </summary>
	public void tryNearestTarget(xdBaseRoleLogic _nt)
	{
		if (_nt == this)
		{
			nearestTarget = null;
			nearestTargetGrid = xdAIGridPathFind.inst.getXDGrid(-1, -1);
		}
		if (!selfInZone.mIsLiveLive)
		{
			return;
		}
		if (nearestTarget)
		{
			if (nearestTarget != _nt)
			{
				nearestTarget = _nt;
				nearestTargetGrid = xdAIGridPathFind.inst.getXDGrid(-1, -1);
			}
		}
		else
		{
			nearestTarget = _nt;
			nearestTargetGrid = xdAIGridPathFind.inst.getXDGrid(-1, -1);
		}
	}

	/// <summary>
	/// Walks toward the chase target. Under a move lock it only faces the target, and a dead chase
	/// target is dropped. Within 1 on the grid it stops, faces the target and ends the chase;
	/// otherwise it walks again when the target changes cell or after standing still for
	/// XDBRL_TRACKTIME.
	/// </summary>
	private void updateTryNearesttarget()
	{
		if (!selfInZone.mIsLiveLive)
		{
			return;
		}

		if (nXzCtrlRoleNoMove > 0 || nXzCtrlRoleNoMoveNoRot > 0)
		{
			if (nXzCtrlRoleNoMove > 0 && attackObject != null && myAction != enuBaseRoleAction.braMove)
			{
				Vector3 op = attackObject.transform.position - footMan.transform.position;
				setRoleFace(op);
			}
			return;
		}
		if (nearestTarget)
		{
			if (nearestTarget.isRoleDead())
			{
				tryNearestTarget(null);
				if (this.isRoleWalk())
				{
					setStopWalk(true, true);
					clearWaitBlockGone();
				}
			}
		}
		if (nearestTarget == null)
		{
			return;
		}
		if (isViewWithTargetGrid(nearestTarget.selfInZone, selfInZone, 1f))
		{
			Vector3 vop = nearestTarget.footMan.transform.position - footMan.transform.position;
			setStopWalk(true, true);
			setRoleFace(vop);
			tryNearestTarget(null);
		}
		else
		{
			if (nearestTargetGrid.x != nearestTarget.selfInZone.inGridX || nearestTargetGrid.y != nearestTarget.selfInZone.inGridY)
			{
				trackTime = 0f;
				setRoleWalk(nearestTarget.footMan.transform.position, false);
				nearestTargetGrid = xdAIGridPathFind.inst.getXDGrid(nearestTarget.selfInZone.inGridX, nearestTarget.selfInZone.inGridY);
			}
			if (!isRoleWalk())
			{
				trackTime += applyRoleUpdateDelta;
				if (trackTime > XDBRL_TRACKTIME)
				{
					trackTime = 0f;
					setRoleWalk(nearestTarget.footMan.transform.position, false);
					nearestTargetGrid = xdAIGridPathFind.inst.getXDGrid(nearestTarget.selfInZone.inGridX, nearestTarget.selfInZone.inGridY);
				}
			}
		}
	}

	/// <summary>
	/// Drops both the target and the chase target.
	/// </summary>
	public void clearLookTarget(bool clearSelectQuan)
	{
		chooseTarget(null);
		tryNearestTarget(null);
	}

	/// <summary>
	/// open false stops hits from auto-selecting the attacker.
	/// </summary>
	public void openAutoStrikeBack(bool open)
	{
		mCloseAutoStrikeBack = !open;
	}

	/////////////////////
	public int confirmHurtValid(xdRolePropSpc.xdDamageInfo di, xdRolePropSpc.xdDamageInfoAndEx diex)
	{
		// Result codes: 0 immune, -1 dodged, 1 valid. For a split hit, 11 means the base part is
		// blocked and only the ex part applies, 21 the reverse, and 0 means both parts are
		// blocked. Skill hits check buff and debuff immunity by whether they heal; other hits
		// check basic-attack immunity and dodge.
		if (di.attackType == xdRolePropSpc.xdDamageAttackTyp.skill)
		{
			if (nXzCtrlRoleSkillDebuffInvaild > 0)
			{
				if (di.type2 != xdRolePropSpc.xdDamageTyp.recovery && di.type2 != xdRolePropSpc.xdDamageTyp.recoveryMagic)
				{
					return 0;
				}
			}
			if (nXzCtrlRoleSkillBuffInvaild > 0)
			{
				if (di.type2 == xdRolePropSpc.xdDamageTyp.recovery || di.type2 == xdRolePropSpc.xdDamageTyp.recoveryMagic)
				{
					return 0;
				}
			}
		}
		else
		{
			if (nXzCtrlRoleNormalAttackInvaild > 0)
			{
				return 0;
			}
			if (di.type == xdRolePropSpc.xdDamageTyp.dodge)
			{
				return -1;
			}
		}

		// For example, magic immunity with a real base part and a magic ex part sets only ex to
		// 11, so 21 is returned and the base part applies.
		if (diex != null)
		{
			int valid = 0;
			int basevalid = 0;
			int ex = 0;
			if (nXzCtrlRolePhysicalDamageInvaild > 0)
			{
				if (diex.baseDi.type2 == xdRolePropSpc.xdDamageTyp.real)//Physical
					basevalid = 11;
				if (diex.exDi.type2 == xdRolePropSpc.xdDamageTyp.real)//Physical
					ex = 11;
			}
			if (nXzCtrlRoleMagicDamageInvaild > 0)
			{
				if (diex.baseDi.type2 == xdRolePropSpc.xdDamageTyp.magic)
					basevalid = 11;
				if (diex.exDi.type2 == xdRolePropSpc.xdDamageTyp.magic)
					ex = 11;
			}
			if (basevalid == 11 && ex == 11)
			{
				return 0;
			}
			else if (basevalid == 11)
			{
				return 11;
			}
			else if (ex == 11)
			{
				return 21;
			}
			return 1;
		}
		else
		{
			if (nXzCtrlRolePhysicalDamageInvaild > 0)
			{
				if (di.type2 == xdRolePropSpc.xdDamageTyp.real)//Physical
				{
					return 0;
				}
			}
			if (nXzCtrlRoleMagicDamageInvaild > 0)
			{
				if (di.type2 == xdRolePropSpc.xdDamageTyp.magic)
				{
					return 0;
				}
			}
		}
		return 1;
	}

	/// <summary>
	/// Entry for direct hits. It resolves split damage, plays hit fx and runs the attack listeners
	/// for valid hits. It applies damage through notifyByHurt even when the hit is invalid, so the
	/// immune or dodge number shows. An idle role then auto-targets a live attacker that dealt
	/// positive non-heal damage. Returns whether the hit counted.
	/// </summary>
	public bool notifyHitMe(xdRolePropSpc.xdDamageInfo di, xdBaseRoleLogic whoHitMe, bool isPlayFx, int hurtSort = 0, xdRolePropSpc.xdDamageInfoAndEx diex = null)
	{
		int validByHurt = confirmHurtValid(di, diex);
		if (validByHurt == 11)
		{
			di = diex.exDi;
			validByHurt = 1;
		}
		else if (validByHurt == 21)
		{
			di = diex.baseDi;
			validByHurt = 1;
		}
        if (validByHurt > 0)
		{
            if (isPlayFx)
            {
				if (whoHitMe.fxHitNameRepList.Count > 0)
				{
					for (int i = 0; i < whoHitMe.fxHitNameRepList.Count; i++)
					{
						setHitFx(this, whoHitMe.fxHitNameRepList[i], 1);
					}
				}
				else
                	setHitFx(this, whoHitMe.HitTargetFxName, 1);
            }
            notifyHitTargetAnnceMe(whoHitMe);
            {
                funcByAttack bfunc;
                for (int i = 0; i < nXzFuncByAttackList.Count; i++)
                {
                    bfunc = nXzFuncByAttackList[i];
                    if (bfunc != null)
                        bfunc(this, whoHitMe, di, hurtSort);
                }
            }
        }
        notifyByHurt(di, whoHitMe, validByHurt, hurtSort);
		if (!mCloseAutoStrikeBack && attackTarget == null && di.type != xdRolePropSpc.xdDamageTyp.recovery && whoHitMe
		    && !whoHitMe.isRoleDead() && !whoHitMe.mRecycleFlag
		    && di.damage > 0f)
		{
			chooseTarget(whoHitMe.footMan);
		}
		return validByHurt > 0;
	}

	/// <summary>
	/// Ammo version of notifyHitMe: there is no split damage, the fx come from the ammo, the shoot
	/// listeners run with hurtSort 0, and auto-targeting does not require positive damage.
	/// </summary>
	public void notifyAmmoHitMe(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
	{
		int validByHurt = confirmHurtValid(hitAmmo.damageInfo, null);
		if (validByHurt > 0)
		{
			if (isPlayFx)
			{
				if (hitAmmo.hitFxRepList.Count > 0)
				{
					for (int i = 0; i < hitAmmo.hitFxRepList.Count; i++)
					{
						setHitFx(this, hitAmmo.hitFxRepList[i], 1);
					}
				}
				else
					setHitFx(this, hitAmmo.hitFx, 1);
			}
			notifyHitTargetAnnceMe(whoHitMe);
			{
				funcByAttackShoot bfunc;
				for (int i = 0; i < nXzFuncByAttackShootList.Count; i++)
				{
					bfunc = nXzFuncByAttackShootList[i];
					if (bfunc != null)
						bfunc(this, whoHitMe, hitAmmo.damageInfo, 0);
				}
			}
		}
		notifyByHurt(hitAmmo.damageInfo, whoHitMe, validByHurt, 0);
		if (!mCloseAutoStrikeBack && attackTarget == null && hitAmmo.damageInfo.type != xdRolePropSpc.xdDamageTyp.recovery && whoHitMe
		    && !whoHitMe.isRoleDead() && !whoHitMe.mRecycleFlag)
		{
			chooseTarget(whoHitMe.footMan);
		}
	}

	public void notifyHitTargetAnnceMe(xdBaseRoleLogic me)
	{
		if (!me || me.isRoleDead() || me.mRecycleFlag)
		{
			return;
		}
	}

	/// <summary>
	/// Returns 2 when a buffer resist charge blocks the hit, 1 when shields absorb all of it, and 0
	/// when damage remains in di. Heals pass through, and zero damage counts as absorbed only while
	/// a shield exists. Skill hits drain slot 38 of each added property record, then any hit drains
	/// slot 20, in list order; records of 30 and 50 against a hit of 60 become 0 and 20, leaving 0
	/// damage.
	/// </summary>
	public int notifyShieldByHurt(ref xdRolePropSpc.xdDamageInfo di)
	{
		if (di.type == xdRolePropSpc.xdDamageTyp.recovery || di.type == xdRolePropSpc.xdDamageTyp.recoveryMagic)
		{
			return 0;
		}

		xdBaseRoleBuffer bf;
		for (int i = 0; i < mBufferList.Count; i++)
		{
			bf = mBufferList[i];
			if (bf.resistCount > 0)
			{
				bf.resistCount--;
				return 2;
			}
		}

		float hurtValue = di.damage;
		if (hurtValue < 0.0000001f)
		{
			di.damage = 0f;
			float bshield = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpShield);
			float magicShield = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicShield);
			if (bshield > 0f || magicShield > 0f)
				return 1;
			return 0;
		}
		if (di.attackType == xdRolePropSpc.xdDamageAttackTyp.skill)
		{
			//magic
			float magicShield = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicShield);
			if (magicShield > 0f)
			{
				float bcur;
				int enumInt = 38;
				for (int j = 0; j < propIO.addPropList.Count; j++)
				{
					xdRolePropSpc.xdRoleProp p = propIO.addPropList[j];
					if (p.propList[enumInt] > 0d)
					{
						bcur = (float)p.propList[enumInt] - hurtValue;
						if (bcur < 0f)
						{
							hurtValue = Mathf.Abs(bcur);
							p.propList[enumInt] = 0d;
						}
						else
						{
							p.propList[enumInt] = (double)bcur;
							hurtValue = 0f;
							break;
						}
					}
				}
				di.damage = hurtValue;
				if (hurtValue <= 0f)
					return 1;
			}
		}

		//physic
		float shield = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpShield);
		if (shield > 0f)
		{
			float bcur;
			int enumInt = 20;
			for (int j = 0; j < propIO.addPropList.Count; j++)
			{
				xdRolePropSpc.xdRoleProp p = propIO.addPropList[j];
				if (p.propList[enumInt] > 0d)
				{
					bcur = (float)p.propList[enumInt] - hurtValue;
					if (bcur < 0f)
					{
						hurtValue = Mathf.Abs(bcur);
						p.propList[enumInt] = 0d;
					}
					else
					{
						p.propList[enumInt] = (double)bcur;
						hurtValue = 0f;
						break;
					}
				}
			}
			di.damage = hurtValue;
			if (hurtValue > 0f)
				return 0;
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Sort 1: one fewer hit remains, and at 0 the condition-type buffers are destroyed.
	/// </summary>
	private void notifyConditionBuffer()
	{
		switch (nxConditionBuffSort)
		{
			case 1:
				nxConditionBuffParam1--;
				if (nxConditionBuffParam1 <= 0)
				{
					xdBaseRoleBuffer bbuff;
					for (int i = 0; i < this.mBufferList.Count; )
					{
						bbuff = this.mBufferList[i];
						if (bbuff.ctrlEffectMode == contorlType.st_conditionBuff)
						{
							bbuff.onDestroy();
						}
						else
							i++;
					}
				}
				break;
		}
	}

	/// <summary>
	/// Applies a hit. Invalid hits show a code and stop there; -1000 shows 78. Valid hits pass
	/// through the prev-damage listeners, the attacker's race bonus, rpDamageReduce capped at 1,
	/// and shields, so 200 damage with a 20 percent race bonus and 0.25 reduction becomes 180.
	/// Numbers show for hits dealt by or taken by the player side. Health is then written, the
	/// attacker may steal health, the after-damage listeners run and death is checked.
	/// </summary>
	public void notifyByHurt(xdRolePropSpc.xdDamageInfo di, xdBaseRoleLogic whoHitMe, int hurtValid, int hurtSort = 0)
	{
		if (hurtValid < 1)
		{
			if (hurtValid == -1000)
			{
				xdBattleNumberMgr.inst.setNumberOnRoleHead(this, 78,
				                                           enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg,
				                                           false, footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
			}
			else
				xdBattleNumberMgr.inst.setNumberOnRoleHead(this, hurtValid == 0 ? 34 : 12,
				                                           enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg,
				                                           false, footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
			return;
		}

		funcByPrevDamage pdmg = null;
		for (int i = 0; i < nXzFuncByPrevDamageList.Count; i++)
		{
			pdmg = nXzFuncByPrevDamageList[i];
			if (pdmg != null)
			{
				di = pdmg(this, whoHitMe, di);
			}
		}
		if (whoHitMe != null && whoHitMe.nXzDamageAddRace > 0)
		{
			if (propIO.race == whoHitMe.nXzDamageAddRace)
			{
				di.damage = di.damage + di.damage * whoHitMe.nXzDamageAddRaceValue * 0.01f;
			}
		}
		float addDamageRed = 0f;
		if (di.type != xdRolePropSpc.xdDamageTyp.recovery
		    && di.type != xdRolePropSpc.xdDamageTyp.recoveryMagic)//recovery
		{
			addDamageRed = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDamageReduce);
			if (addDamageRed > 1f)
				addDamageRed = 1f;
		}
		di.damage = di.damage - di.damage * addDamageRed;
		int isShiled = notifyShieldByHurt(ref di);
		// Absorbed hits show code 56 for a shield or 12 for a resist charge, and skip health,
		// stealing and death.
		if (isShiled > 0)
		{
			if (isShiled == 1)
			{
				xdBattleNumberMgr.inst.setNumberOnRoleHead(this, 56, enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg, false, footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
			}
			else
				xdBattleNumberMgr.inst.setNumberOnRoleHead(this, 12, enuXdBattleNumberStyle.white, enuXdBattleNumberSignStyle.nullg, false, footMan.transform.position, xdBattleNumberMgr.CHNOFFSET);
			hurtCallBack(hurtSort, whoHitMe, true);
			return;
		}

		int roleDisplayInt = (int)di.damage;
		bool numberShown = false;
		if (whoHitMe)
		{
			if (whoHitMe.isPlayerSelf
				|| whoHitMe.mRoleCamp == mainPlayer.mRoleCamp)
			{
				if (whoHitMe != this)
				{
					if (di.type == xdRolePropSpc.xdDamageTyp.critical)
					{//critical
						xdBattleNumberMgr.inst.setNumberOnRoleHead(this, roleDisplayInt, enuXdBattleNumberStyle.yellow, enuXdBattleNumberSignStyle.nullg, true, footMan.transform.position, 0);
					}
					else
					{
						enuXdBattleNumberStyle a;
						switch (di.type)
						{
							case xdRolePropSpc.xdDamageTyp.magic:
								a = enuXdBattleNumberStyle.white;
								break;
							case xdRolePropSpc.xdDamageTyp.real:
								a = enuXdBattleNumberStyle.white;
								break;
							case xdRolePropSpc.xdDamageTyp.recovery:
								a = enuXdBattleNumberStyle.green;
								break;
							default:
								a = enuXdBattleNumberStyle.white;
								break;
						}
						xdBattleNumberMgr.inst.setNumberOnRoleHead(this, roleDisplayInt, a, enuXdBattleNumberSignStyle.nullg, false, footMan.transform.position, 0);
					}
					numberShown = true;
				}
			}
		}
		if (!numberShown && (this.isPlayerSelf
			|| mRoleCamp == playerMainPlayer.mRoleCamp))
		{

			xdBattleNumberMgr.inst.setNumberOnRoleHead(this, roleDisplayInt,
			                                           (di.type != xdRolePropSpc.xdDamageTyp.recovery ? enuXdBattleNumberStyle.red : enuXdBattleNumberStyle.green),
			                                           (di.type != xdRolePropSpc.xdDamageTyp.recovery ? enuXdBattleNumberSignStyle.subg : enuXdBattleNumberSignStyle.addg), false, footMan.transform.position, 0);
		}
		// Heals are negated so the same subtraction adds health, capped at the final health.
		if (di.type == xdRolePropSpc.xdDamageTyp.recovery)
			di.damage = -di.damage;
		double healthHag = propIO.getAgeHealthProp();
		// A role under 1 health is set to 0 and cannot be healed here.
		if (healthHag < 1d)
		{
			propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, 0d);
		}
		else
		{
			healthHag -= di.damage;
			double healthh = propIO.getFinalHealthProp();
			if (healthHag > healthh)
				healthHag = healthh;
			propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, healthHag);
		}
		
		if (whoHitMe
		    && !whoHitMe.isRoleDead()
		    && !whoHitMe.isRealBuild()
		    && !whoHitMe.mRecycleFlag
		    && di.type != xdRolePropSpc.xdDamageTyp.recovery)
		{
			// Only skill hits steal: the attacker regains rpHealthStealPre percent of the damage
			// dealt, up to its final health, so 150 damage at 10 returns 15.
			float whoHitMeHS = whoHitMe.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealthStealPre);
			if (di.attackType == xdRolePropSpc.xdDamageAttackTyp.skill)
			{
				if (whoHitMeHS > 0f)
				{
					if (di.damage > 0f)
					{
						float recv = di.damage * whoHitMeHS * 0.01f;
						double healthwhoHitMe = whoHitMe.propIO.getAgeHealthProp();
						double healthwhoHitMeL = whoHitMe.propIO.getFinalHealthProp();
						healthwhoHitMe += recv;
						if (healthwhoHitMe > healthwhoHitMeL)
							healthwhoHitMe = healthwhoHitMeL;
						whoHitMe.propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, healthwhoHitMe);
						if (whoHitMe.fxHitTargetSelfFxNameRepList.Count > 0)
						{
							for (int i = 0; i < whoHitMe.fxHitTargetSelfFxNameRepList.Count; i++)
							{
								setHitFx(this, whoHitMe.fxHitTargetSelfFxNameRepList[i], 1);
							}
						}
						else
							whoHitMe.setHitFx(whoHitMe, whoHitMe.SuckToSelfFxName, 1);
						if (whoHitMe.isPlayerSelf
			    		|| whoHitMe.mRoleCamp == playerMainPlayer.mRoleCamp)
						{
							xdBattleNumberMgr.inst.setNumberOnRoleHead(whoHitMe,
							                                           (int)recv,
							                                           enuXdBattleNumberStyle.green,
							                                           enuXdBattleNumberSignStyle.addg, false, whoHitMe.footMan.transform.position, 0);
						}
					}
				}
			}
		}

		for (int i = 0; i < nXzFuncByAfterDamageList.Count; i++)
		{
			pdmg = nXzFuncByAfterDamageList[i];
			if (pdmg != null)
			{
				di = pdmg(this, whoHitMe, di);
			}
		}

		notifyDeath();
		if (!isRoleDead() && getFootManAct() != footManLogic.enuFootManAct.death && !mRecycleFlag
		    && di.type != xdRolePropSpc.xdDamageTyp.recovery
		    && di.type != xdRolePropSpc.xdDamageTyp.recoveryMagic)
		{
			hurtCallBack(hurtSort, whoHitMe, false);
		}
	}

	/// <summary>
	/// Times the basic swing. When the normalised clip time passes mAttackTimePot, the hit lands
	/// once: the cooldown restarts, the attack-target listeners and condition counting run, then
	/// melee hits apply at once with the numbered self fx, while ranged ones fire ammo. Without a
	/// swing, the cooldown counts down to -0.1, which marks it ready. mAttackDotAge advances after
	/// both branches.
	/// </summary>
	private void notifyAttack()
	{
		if (mFAtAttack)
		{
			float shootAttackSort = propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpShootAttack);
			if (!attackTarget)
			{
				setFootManAct(footManLogic.enuFootManAct.root);
			}
			if (animAttack0 == null)
			{
				animAttack0 = getFootManAnimation(attackActName);
				if (!animAttack0)
				{
					animAttack0 = getFootManAnimation("attack");
				}
				// The clip lookup falls back from attackActName to attack.
				animAttackLengthDiv = (animAttack0.length > 0.00001) ? (1f / animAttack0.length) : 1f;
			}
			float curAniT = (mAttackTimePot < 0.001f) ? 1f : mAttackDotAge * animAttackLengthDiv;
			if (curAniT >= mAttackTimePot && mAttackMark)
			{
				mAttackMark = false;
				mFAtAttack = false;
				// The cooldown age restarts from the final cooldown; openOnceAttack needs it below
				// 0 before the next swing.
				propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime, (double)propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime));
				xdRolePropSpc.xdDamageInfo bAttackDamage = mRoleBehaviorLg.inner.getDamage(attackTarget, null);

				{
					funcAttackTarget bfunc;
					for (int i = 0; i < nXzFuncAttackTargetList.Count; i++)
					{
						bfunc = nXzFuncAttackTargetList[i];
						if (bfunc != null)
							bfunc(attackTarget);
					}
				}
				//击破后获取条件效果
				if (nxConditionBuffSort > 0)
					notifyConditionBuffer();
				// rpShootAttack 0 is melee: the damage goes straight to notifyHitMe.
				if (shootAttackSort == 0f)
				{
					attackTarget.notifyHitMe(bAttackDamage, this, true, 0, null);
					if (animAttack0 != null && animAttack0.name == "attack2")
					{
						if (Attack2SelfFxName != string.Empty)
						{
							setHitFxNoBind(this, Attack2SelfFxName, 0);
						}
					}
					else if (animAttack0 != null && animAttack0.name == "attack3")
					{
						if (Attack3SelfFxName != string.Empty)
						{
							setHitFxNoBind(this, Attack3SelfFxName, 0);
						}
					}
					else if (Attack1SelfFxName != string.Empty)
					{
						setHitFxNoBind(this, Attack1SelfFxName, 0);
					}
				}
				else
				{
					attackTarget.funcNAHitMe = new xdAmmo.notifyAmmoHitMeHandle(attackTarget.notifyAmmoHitMe);
					xdAmmo daie = xdAmmoMgr.inst.giveMeAmmoHitEnemy(this, attackTarget, AmmoName, HitTargetFxName, ammoSpeed, bAttackDamage, attackTarget.funcNAHitMe);
					daie.arcFlyHeightSpeed = ammoArcHeightSpeed;
					if (ShootSelfFxName != string.Empty)
					{
						setShootFx(this, ShootSelfFxName, 0);
					}
				}
			}
			if (!animAttack0 || mAttackDotAge >= animAttack0.length)
			{
				setFootManAct(footManLogic.enuFootManAct.root);
			}
		}
		else
		{
			float attackCDTime = propIO.getAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime);
			if (attackCDTime >= 0f)
			{
				attackCDTime -= Time.deltaTime;
				// Negative values stop the countdown; -0.1 is the ready value.
				if (attackCDTime < 0f)
					attackCDTime = -0.1f;
				propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime, attackCDTime);
			}
			if (animAttack0)
			{
				if (animAttack0 != null && mAttackDotAge >= animAttack0.length
				    && getFootManAct() == footManLogic.enuFootManAct.attack)
				{
					setFootManAct(footManLogic.enuFootManAct.root);
				}
			}
		}
		if (animAttack0)
		{
			mAttackDotAge += animAttack0.normalizedSpeed * Time.deltaTime;
			if (mAttackDotAge > animAttack0.length)
				mAttackDotAge = animAttack0.length;
		}
	}

	/// <summary>
	/// Drops a dead or near-dead target, and starts death once health falls below 1 while the role
	/// still counts as alive or is not yet in its death act.
	/// </summary>
	public void notifyDeath()
	{
		if (attackTarget)
		{
			if (attackTarget.propIO.getAgeHealthProp() < 1d || attackTarget.isRoleDead() || attackTarget.mRecycleFlag)
			{
				clearLookTarget(true);
			}
		}
		if (propIO.getAgeHealthProp() < 1d)
		{
			if (!isRoleDead() || getFootManAct() != footManLogic.enuFootManAct.death)
			{
				propIO.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, 0d);
				setActionDead();
			}
		}
	}

	/// <summary>
	/// Player only: drops the target once it dies or leaves rpEyeView.
	/// </summary>
	private void notifySelectTarget()
	{
		if (isPlayerSelf && attackTarget)
		{
			if (attackTarget.isRoleDead())
			{
				chooseTarget(null);
			}
			else if ((attackTarget.footMan.transform.position - footMan.transform.position).magnitude > propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpEyeView))
			{
				chooseTarget(null);
			}
		}
	}

	#region 逻辑_外设
	/// <summary>
	/// Fx mounted on the footman's mount point, so it follows the model.
	/// </summary>
	public xdMapZoneSpc.xdFx setHitFx(xdBaseRoleLogic targetLg, string fxName, int mountIdx = 0)
	{
		xdMapZoneSpc.xdFx bdsFx = xdMapZoneSpc.xdFx.applyMountFx(fxName, targetLg.getFootManMount(mountIdx), true, 1);
		return bdsFx;
	}

	/// <summary>
	/// Fx placed at the mount's current world position, scale and rotation without following it;
	/// null when the mount is missing.
	/// </summary>
	public xdMapZoneSpc.xdFx setHitFxNoBind(xdBaseRoleLogic targetLg, string fxName, int mountIdx = 0)
	{
		xdMapZoneSpc.xdFx bdsFx = null;
		GameObject bobj = targetLg.getFootManMount(mountIdx);
		if (bobj)
		{
			Transform btran = bobj.transform;
			bdsFx = xdMapZoneSpc.xdFx.applyMountFx(fxName, btran.position, btran.lossyScale, btran.rotation, true, 1);
		}
		return bdsFx;
	}

	/// <summary>
	/// Like setHitFx, but at a shoot point.
	/// </summary>
	public xdMapZoneSpc.xdFx setShootFx(xdBaseRoleLogic targetLg, string fxName, int mountIdx = 0)
	{
		xdMapZoneSpc.xdFx bdsFx = xdMapZoneSpc.xdFx.applyMountFx(fxName, targetLg.getFootManShootPoint(mountIdx), true, 1);
		return bdsFx;
	}
	
	/// <summary>
	/// Like setHitFxNoBind, but at a shoot point.
	/// </summary>
	public xdMapZoneSpc.xdFx setShootFxNoBind(xdBaseRoleLogic targetLg, string fxName, int mountIdx)
	{
		xdMapZoneSpc.xdFx bdsFx = null;
		GameObject bobj = targetLg.getFootManShootPoint(mountIdx);
		if (bobj)
		{
			Transform btran = bobj.transform;
			bdsFx = xdMapZoneSpc.xdFx.applyMountFx(fxName, btran.position, btran.lossyScale, btran.rotation, true, 1);
		}
		return bdsFx;
	}

	public xdMapZoneSpc.xdFx setFireMeFx()
	{
		return setHitFx(this, "Target_A", 1);
	}

	/// <summary>
	/// Styles 1 to 3 start a looping sign fx on layer 2, Unity's Ignore Raycast layer, so it does
	/// not catch cursor ray tests. Style 4444 closes the current fx. The stored fx is replaced in
	/// every case.
	/// </summary>
	public void setRoleFeatureFx(int style)
	{
		xdMapZoneSpc.xdFx fx = null;
		switch (style)
		{
			case 1:
				fx = setHitFx(this, "sign_C", 0);
				fx.setLoopPlay(-1);
				fx.fx.gameObject.layer = 2;
				break;
			case 2:
				fx = setHitFx(this, "sign_B", 0);
				fx.setLoopPlay(-1);
				fx.fx.gameObject.layer = 2;
				break;
			case 3:
				fx = setHitFx(this, "sign_A", 0);
				fx.setLoopPlay(-1);
				fx.fx.gameObject.layer = 2;
				break;
			case 4444:
				if (roleFeatureFx != null)
				{
					roleFeatureFx.closeFxInner();
				}
				fx = null;
				break;
		}
		roleFeatureFx = fx;
	}

	/// <summary>
	/// Makes this role the controlled one. The old role loses its ring, sign and isPlayerSelf flag,
	/// and this role gains them and shows its ring on its target. rechoosePlayerEvent then reports
	/// the switch.
	/// </summary>
	public void rechoosePlayerMainPlayer()
	{
		if (this == playerMainPlayer)
		{
			return;
		}
		if (playerMainPlayer != null)
		{
			playerMainPlayer.setSelectQuanEx(false, null);
			playerMainPlayer.setRoleFeatureFx(4444);
		}
		prevPlayerMainPlayer = playerMainPlayer;
		playerMainPlayer = this;
		if (prevPlayerMainPlayer != null)
		{
			prevPlayerMainPlayer.isPlayerSelf = false;
		}
		playerMainPlayer.isPlayerSelf = true;
		setSelectQuanEx(true, attackTarget);
		setRoleFeatureFx(1);
		if (rechoosePlayerEvent != null)
			rechoosePlayerEvent(prevPlayerMainPlayer, playerMainPlayer);
	}

	/// <summary>
	/// Always clears the previous ring and outline first. Showing works only for the player:
	/// hostile targets get the red ring and empty outline, others the green ring and ally outline,
	/// sized at three times the target's radius, and the info panel follows. Hiding clears the
	/// panel unless a target swap is in progress.
	/// </summary>
	public void setSelectQuanEx(bool show, xdBaseRoleLogic selectTarget)
	{
		if (mSelectQuanTarget)
		{
			xdScene3dUI.inst.showSelectGreenUI(mSelectQuanTarget, isPlayerSelf, false, 0f, Vector3.zero);
			xdScene3dUI.inst.showSelectRedUI(mSelectQuanTarget, isPlayerSelf, false, 0f, Vector3.zero);
			mSelectQuanTarget.setRoleMaterial(false, FOOTMAN_OL_EMPTY);
			mSelectQuanTarget = null;

			if (mSelectQuanTarget != selectTarget)
			{
                xd_ui_chooseTargetInfo.inst.setClearTarget();
            }

        }
        if (show)
        {
            if (isPlayerSelf)
            {
                if (mSelectQuanTarget != selectTarget || mSelectQuanTarget == null)
                {
                    mSelectQuanTarget = selectTarget;
                    if (mSelectQuanTarget)
                    {
                        xdRolePropSpc.enuXdCampState culState = this.checkTargetRelative(selectTarget);
                        if (culState == xdRolePropSpc.enuXdCampState.against)
                        {
                            xdScene3dUI.inst.showSelectRedUI(mSelectQuanTarget, isPlayerSelf, true, mSelectQuanTarget.selfInZone.radRange * 3f, mSelectQuanTarget.footMan.transform.position);
                            mSelectQuanTarget.setRoleMaterial(true, FOOTMAN_OL_EMPTY);
                        }
                        else
                        {
                            xdScene3dUI.inst.showSelectGreenUI(mSelectQuanTarget, isPlayerSelf, true, mSelectQuanTarget.selfInZone.radRange * 3f, mSelectQuanTarget.footMan.transform.position);
                            mSelectQuanTarget.setRoleMaterial(true, FOOTMAN_OL_ALLEM);
                        }
                        xd_ui_chooseTargetInfo.inst.setChooseTarget(selectTarget);
                    }
					else
					{
						xd_ui_chooseTargetInfo.inst.setChooseTarget(null);
					}
                }
            }
        }
        else
        {
			if (isPlayerSelf && !fNoClearTargetInfo)
				{
				xd_ui_chooseTargetInfo.inst.setChooseTarget(null);
			}
        }
    }
	#endregion
}
