/*
 * Wires the background-music and sound-effect toggle buttons to SoundMag, showing for each channel
 * only the on or off button that matches its saved setting. Start attaches a btSettingEvent with a
 * click id to each toggle button, and those components send clicks back to CallFunc, which flips
 * the setting, swaps the visible button and updates the cached flag. OpenUI shows or hides extra
 * buttons from dailyLog and platformSys flags.
 */
using UnityEngine;

public class UISettingMag : MonoBehaviour {
	public GameObject SoundBGButton;
	public GameObject SoundEffectButton;
	public GameObject SoundBGCloseButton;
	public GameObject SoundEffectCloseButton;

	/// <summary>
	/// Cached copies of the SoundMag settings, which CallFunc checks before acting.
	/// </summary>
	private bool SoundBGState;
	private bool SoundEffectState;

	public GameObject ThreeButtonsGrid;
	public GameObject BBSButton;
	public GameObject ActiveCodeButton;
	public GameObject AvatarInfoButton;
	public GameObject MomoLogOutButton;

	// Use this for initialization
	void Start () {
		// Click ids used by CallFunc: 0 turns music off, 2 turns it on, 1 turns effects off and 3
		// turns effects on.
		btSettingEvent _bgSett = this.SoundBGButton.AddComponent<btSettingEvent>();
		_bgSett.nClickId = 0;
		_bgSett.SettingLogic = this;

		btSettingEvent _bgCloseSett = this.SoundBGCloseButton.AddComponent<btSettingEvent>();
		_bgCloseSett.nClickId = 2;
		_bgCloseSett.SettingLogic = this;

		// This button gets a btAddButtonEvent bound to accInfoMgr, so its id 3 goes there and not
		// to CallFunc.
		btAddButtonEvent _addAccInfo = this.AvatarInfoButton.AddComponent <btAddButtonEvent>();
		_addAccInfo.nClickId = 3;
		_addAccInfo.accInfoMgrLogic = accInfoMgr.Ins;

		if (SoundMag.Ins.GetBGInfo())
		{
			this.SoundBGCloseButton.SetActive(false);
			this.SoundBGButton.SetActive(true);
			SoundBGState = true;
		}
		else
		{
			this.SoundBGCloseButton.SetActive(true);
			this.SoundBGButton.SetActive(false);
			SoundBGState = false;
		}

		btSettingEvent _effectSett = this.SoundEffectButton.AddComponent<btSettingEvent>();
		_effectSett.nClickId = 1;
		_effectSett.SettingLogic = this;

		btSettingEvent _effectCloseSett = this.SoundEffectCloseButton.AddComponent<btSettingEvent>();
		_effectCloseSett.nClickId = 3;
		_effectCloseSett.SettingLogic = this;

		if (SoundMag.Ins.GetEffectInfo())
		{
			this.SoundEffectCloseButton.SetActive(false);
			this.SoundEffectButton.SetActive(true);
			SoundEffectState = true;
		}
		else
		{
			this.SoundEffectCloseButton.SetActive(true);
			this.SoundEffectButton.SetActive(false);
			SoundEffectState = false;
		}
	}

	public void CallFunc(int nClickId)
	{
		// A branch runs only when the cached state is the opposite of its target, so a repeated
		// click does nothing; for example, id 0 while SoundBGState is false is ignored.
		if (nClickId == 0 && SoundBGState == true)
		{
            // Only turning music off plays this sound.
            SoundMag.Ins.Play("DUI9", false, PlayType.PT_Effect);//点击音效
			SoundMag.Ins.SetBGInfo(false);
			this.SoundBGCloseButton.SetActive(true);
			this.SoundBGButton.SetActive(false);
			SoundBGState = false;
		}
		if (nClickId == 2 && SoundBGState == false)
		{
			SoundMag.Ins.SetBGInfo(true);
			this.SoundBGCloseButton.SetActive(false);
			this.SoundBGButton.SetActive(true);
			SoundBGState = true;
		}
		if (nClickId == 1 && SoundEffectState == true)
		{
			SoundMag.Ins.SetEffectInfo(false);
			this.SoundEffectCloseButton.SetActive(true);
			this.SoundEffectButton.SetActive(false);
			SoundEffectState = false;
		}
		if (nClickId == 3 && SoundEffectState == false)
		{
			SoundMag.Ins.SetEffectInfo(true);
			this.SoundEffectCloseButton.SetActive(false);
			this.SoundEffectButton.SetActive(true);
			SoundEffectState = true;
		}

	}

	public void OpenUI(){
		// The four branches cover every coupon and link combination: coupon sets the
		// activation-code button and link sets the BBS button.
		if (dailyLog.Ins.is_open_coupon && !dailyLog.Ins.is_open_link) {
			// Nothing changes unless all three references are assigned.
			if (ThreeButtonsGrid && BBSButton && ActiveCodeButton) {
				ActiveCodeButton.SetActive (true);
				BBSButton.SetActive (false);
			}
		} else if (!dailyLog.Ins.is_open_coupon && !dailyLog.Ins.is_open_link) {
			if (ThreeButtonsGrid && BBSButton && ActiveCodeButton) {
				ActiveCodeButton.SetActive (false);
				BBSButton.SetActive (false);
			}
		} else if (!dailyLog.Ins.is_open_coupon && dailyLog.Ins.is_open_link) {
			if (ThreeButtonsGrid && BBSButton && ActiveCodeButton) {
				ActiveCodeButton.SetActive (false);
				BBSButton.SetActive (true);
			}
		} else if (dailyLog.Ins.is_open_coupon && dailyLog.Ins.is_open_link) {
			if (ThreeButtonsGrid && BBSButton && ActiveCodeButton) {
				ActiveCodeButton.SetActive (true);
				BBSButton.SetActive (true);
			}
		}

		if (platformSys.Ins.is_momo) {
			MomoLogOutButton.SetActive (true);
		} else {
			MomoLogOutButton.SetActive (false);
		}
	}

	public void CloseUI(){

	}

	// Update is called once per frame
	void Update () {
	
	}
}
