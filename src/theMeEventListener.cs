/*
 * A lazily created singleton whose initListener subscribes its methods to player-related
 * gameEventCenter events, including equipment and pack updates, summoning, exchange, quality-up,
 * rewards, SHEN_QI upgrades, baby pack purchase and epic refresh. Each handler reacts by
 * refreshing a UI manager singleton, playing a sound or showing a NoticeMsg key. Two pieces of
 * state come from outside: SummonCreater receives summon results through SendMessage, and the
 * UpdateRoleInfo callback set by SetUpdateRoleInfo runs on quality-up.
 */
using UnityEngine;
public class theMeEventListener
{
	private UpdateRoleInfo CallbackRoleInfo;

	/// <summary>
	/// Assigned from outside; while it is null, the summon success and failure events do nothing.
	/// </summary>
	public GameObject SummonCreater;

	public theMeEventListener ()
	{
	}

	private static theMeEventListener _ins = null;

	public static theMeEventListener Ins {
		get {
			if (_ins == null) {
				_ins = new theMeEventListener ();
			}
			return _ins;
		}
	}

	public void initListener ()
	{
		// initListener should run once, because each call adds every handler again and each
		// registration then runs per broadcast; the two ME_EQUIP_UPDATE handlers run in the order
		// added.
		gameEventCenter.AddListener (gameEventCenter.ME_EQUIP_UPDATE, testListener);
		gameEventCenter.AddListener (gameEventCenter.ME_EQUIP_UPDATE, testListener_ext);
		gameEventCenter.AddListener (gameEventCenter.PACK_UPDATE, packListener);
		gameEventCenter.AddListener (gameEventCenter.PACK_RES_UPDATE, packResListener);
		gameEventCenter.AddListener (gameEventCenter.ARENA_INIT, PVPListener);
		gameEventCenter.AddListener (gameEventCenter.SO_COMBO, SoComboListener);
		gameEventCenter.AddListener (gameEventCenter.SO_COMBO_GET, SoComboGetListener);
		gameEventCenter.AddListener (gameEventCenter.SO_INIT_EVENT, SoInit);

		gameEventCenter.AddListener (gameEventCenter.CALL_SUCC_EVENT, SucceedSummonListener);
		gameEventCenter.AddListener (gameEventCenter.CALL_FAIL_EVENT, FailSummonListener);
		gameEventCenter.AddListener (gameEventCenter.EXCHANGE_SUCC_EVENT, SucceedExchangeListener);
		gameEventCenter.AddListener (gameEventCenter.QUA_UP_ME_SUCC, SucceedRoleEvolution);
		gameEventCenter.AddListener (gameEventCenter.REWARD_UPDATE, SucceedAwardAndTask);
		gameEventCenter.AddListener (gameEventCenter.SHEN_QI_UPGRADE_SUCC, SucceedUpdateEquip);
		gameEventCenter.AddListener (gameEventCenter.SHEN_QI_UPGRADE_FAIL, FailedUpdateEquip);
		gameEventCenter.AddListener (gameEventCenter.BABY_PACK_BUY_SUCC, SucceedExtendPackage);
		gameEventCenter.AddListener (gameEventCenter.EPIC_REFLASH_SUCC, SucceedEliteFlash);
	}

	/**
    deleget 添加监听器，需要监听的方法名，指针传入即可
    */
	public void SetUpdateRoleInfo (UpdateRoleInfo Role)
	{
		CallbackRoleInfo = Role;
	}

	public void testListener ()
	{
		Debug.Log ("这个是ME的事件监听器");
	}

	public void testListener_ext ()
	{
		Debug.Log ("这个是主角的事件监听器");
	}

	public void packListener ()
	{
		if (UIInventoryMag.Ins != null) {
			UIInventoryMag.Ins.OnNetOK ();
		}
		Debug.Log ("道具包裹更新");
	}

	public void packResListener ()
	{
		Debug.Log ("资源包裹更新");
	}

	public void PVPListener ()
	{
		UIPVPMag.Ins.UpdateItems ();
	}
	

	public void SoInit ()
	{
		return;
	}


	public void SoComboListener ()
	{
	}

	public void SoComboGetListener ()
	{
		// Records SO_COMBO_GET in the SoState's list_sleep_event instead of acting on it here; if
		// no state named sostate exists or it is not a SoState, ply is null and Add throws.
		SoState ply = dotaClient.Ins.mainState.getStateByName ("sostate") as SoState;
		ply.list_sleep_event.Add (gameEventCenter.SO_COMBO_GET);
	}

	public void SucceedSummonListener ()
	{
		if (SummonCreater != null) {
			// SendMessage calls HeroSucceedSummon on the object's components; with Unity's default
			// options, a missing receiver logs an error.
			SummonCreater.SendMessage ("HeroSucceedSummon");
		}
	}

	public void FailSummonListener ()
	{
		if (SummonCreater != null) {
			SummonCreater.SendMessage ("HeroFailSummon");
		}
	}

	public void SucceedExchangeListener ()
	{
		SoundMag.Ins.Play ("DUI11");
		HeroListMag.Ins.UpdateSoul ();
		if (SummonHeroAnimation.Ins != null) {
			SummonHeroAnimation.Ins.UpdateModel ();
		}
	}

	public void SucceedRoleEvolution ()
	{
		// SetUpdateRoleInfo must be called before QUA_UP_ME_SUCC is broadcast, or invoking the
		// null delegate throws NullReferenceException.
		CallbackRoleInfo ();
	}

	public void SucceedAwardAndTask ()
	{
		// A missing award manager returns early and skips the task panel too; each panel is
		// cleared and refilled only while its GetPanelState reports true.
		if (UIAwardMag.Ins == null) {
			return;
		}
		if (UIAwardMag.Ins.GetPanelState ()) {
			UIAwardMag.Ins.ClearItem ();
			UIAwardMag.Ins.UpdateItems ();
		}
		if (UITaskMag.Ins.GetPanelState ()) {
			UITaskMag.Ins.ClearItem ();
			UITaskMag.Ins.UpdateItems ();
		}
	}

	public void SucceedUpdateEquip ()
	{
		// The equipment list is cleared before UpdateItem refills it, then the upgrade detail is
		// refreshed.
		EquipMag.Ins.ClearEquip ();
		EquipMag.Ins.UpdateItem ();
		EquipMag.Ins.UpdateUpgradeDetail ();
		SoundMag.Ins.Play ("HALLOW1");
		NoticeMsg.Ins.CallNoticeMsg1Prefab ("DT33");
	}

	public void FailedUpdateEquip ()
	{
		NoticeMsg.Ins.CallNoticeMsg1Prefab ("DT34");
	}

	public void SucceedExtendPackage ()
	{
		Loading.Ins.StopLoading ();
		// Passes the count of list_rest_babys and get_baby_pack_count() to the hero list plan.
		lgHeroListPlanMag.Ins.SetPackageValue (babyPackMgr.Ins.list_rest_babys.Count, babyPackMgr.Ins.get_baby_pack_count ());
	}

	public void SucceedEliteFlash ()
	{
		UIDungeonMag.Ins.FlashMapInfo ();
		Loading.Ins.StopLoading ();
	}

}
