/*
 * A lazily created singleton that subscribes to the fight-baby update and goddess quality-up
 * events on gameEventCenter; the quality-up handler runs a caller-supplied UpdateBabyInfo
 * callback, then plays a sound and shows a notice.
 */
using UnityEngine;
public class babyEventListener {
	private UpdateBabyInfo CallbackBabyInfo;

	public babyEventListener() {}

	private static babyEventListener _ins = null;

	public static babyEventListener Ins {
		get {
			if (_ins == null) {
				_ins = new babyEventListener();
			}
			return _ins;
		}
	}

	public void initListener() {
        gameEventCenter.AddListener(gameEventCenter.FIGHT_BABY_UPDATE, babyLvlUpEnevt);
        gameEventCenter.AddListener(gameEventCenter.QUA_UP_GODDESS_SUCC, SucceedRoleEvolution);
    }

	/**
    deleget 添加监听器，需要监听的方法名，指针传入即可
    */
	public void SetUpdateBabyInfo(UpdateBabyInfo Baby) {
		CallbackBabyInfo = Baby;
	}

    public void babyLvlUpEnevt() {
        Debug.Log("宝宝升级了");
    }

	public void SucceedRoleEvolution () {
		// SetUpdateBabyInfo must run before QUA_UP_GODDESS_SUCC is broadcast, or invoking the null
		// delegate throws NullReferenceException.
		CallbackBabyInfo();
		SoundMag.Ins.Play ("ROLE2");
		NoticeMsg.Ins.CallNoticeMsg1Prefab ("BT11");

	}
}
