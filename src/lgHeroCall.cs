/*
 * Drives the summon panel for one of two summon kinds, chosen by Type. InitHeroCall opens it with
 * the single and ten-times costs, sets their currency icons and hands showCamera to
 * UIIndexPanelLogic. InitHeroButton wires both buttons to a SummonHero with matching click IDs.
 * UpdateUI reads the chosen kind's babyCallSys record to show either the free tip or the cost and
 * timer, and Update redraws the countdown each frame while Is_Open holds. QuitPanel plays the
 * tween backwards, and ClosePanelCallBack hides the panel and clears the camera pointer when it
 * ends.
 */
using UnityEngine;

/// <summary>
/// 	点小花变英雄。
/// </summary>
public class lgHeroCall : MonoBehaviour {

    public UITweener Tween;
    public UILabel CallOneNum;
    public UISprite CallOneSprite;
    public UILabel CallTenNum;
    public UISprite CallTenSprite;
    public GameObject CallOneButton;
    public GameObject CallTenButton;
    public GameObject CloseButton;

    public GameObject FreeTip;
    public GameObject CD;
    public GameObject LeftTime;
    /// <summary>
    /// Six digit labels that FormatFreeTime fills as hour tens, hour units, minute tens, minute
    /// units, second tens and second units.
    /// </summary>
    public UILabel[] LeftTimes;

    float PlusTime = 0;

    /// <summary>
    /// InitHeroCall sets this and closing clears it; Update only redraws the countdown while it is
    /// true.
    /// </summary>
    public bool Is_Open;
	
	/// <summary>
	/// Holds the first instance to run Start; OnDestroy sets it back to null.
	/// </summary>
	public static lgHeroCall Ins=null;

    public enum Type {
        None,
        Normal,     //小花
        Hero        //英雄
    }

    /// <summary>
    /// Selects which babyCallSys record UpdateUI and Update read; None matches neither branch, so
    /// both then do nothing.
    /// </summary>
    Type _type;
    public UILabel Descrip;
	// 控制抽将使用的相机
	public Camera showCamera;
	
	void Start()
    {
		if( Ins == null )
		{
			Ins = this;
		}
		
        // The panel starts hidden and only InitHeroCall shows it.
        gameObject.SetActive(false);
		if( CloseButton )
		{
			// Clicking the close button sends QuitPanel to this object.
			CloseButton.AddComponent<UIButtonMessage>().target = gameObject;
	        CloseButton.GetComponent<UIButtonMessage>().functionName = "QuitPanel";
	        CloseButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		}
        CD.SetActive(false);
    }

    void OnDestroy()
    {
        Ins = null;
    }
    public void re_login_game()
    {
        // Hides the panel at once, without the closing tween, and still clears the summon camera
        // pointer.
        ClosePanelCallBack(null);
    }
    public void QuitPanel() {
        Is_Open = false;
        // The hide happens in the tween's finish callback, so the panel stays visible while it
        // plays backwards.
        Tween.onFinished = ClosePanelCallBack;
		Tween.Play(false);
		Tween.Reset();
    }
	void ClosePanelCallBack(UITweener tween) {
        Is_Open = false;
		gameObject.SetActive(false);
		// 因为是控制抽将使用的相机,因此UI界面转变时需要清理这个指针
		UIIndexPanelLogic.Ins.Camera_waimianuiSummon = null;
    }

    public void InitHeroCall(callNeedCfg _cfg, callNeedCfg _tencfg, Type nType)
    {
        Is_Open = true;
        // _type must be set before UpdateUI, which branches on it.
        _type = nType;
        UpdateUI();
        gameObject.SetActive(true);
        // Clears the ClosePanelCallBack hook that an earlier QuitPanel may have left; otherwise
        // the opening tween would hide the panel when it finishes.
        Tween.onFinished = null;
        Tween.Play(true);
        Tween.Reset();
        CallOneNum.text = _cfg.needcount.ToString();
        CallTenNum.text = _tencfg.needcount.ToString();
        Descrip.text = _cfg.descr;
        SetOneCallSprite(_cfg.needtype);
        SetTenCallSprite(_tencfg.needtype);
		// 增加控制抽将的相机代码
		if( showCamera != null )
		{
			UIIndexPanelLogic.Ins.Camera_waimianuiSummon = showCamera;
		}
	}
    public void InitHeroButton(SummonHero CallHero, SummonHero.SummonClickID nClickID)
    {
        // Both branches reuse an existing btSummonHeroEvent or add one, so repeated calls never
        // stack components. Click_Hero maps to HeroOne and HeroTen, Click_Normal to NormalOne and
        // NormalTen, and any other ID leaves the buttons as they are.
        if (nClickID == SummonHero.SummonClickID.Click_Hero)
        {
            btSummonHeroEvent btsummon = null;
            if (CallOneButton.GetComponent<btSummonHeroEvent>() == null)
            {
                btsummon = CallOneButton.AddComponent<btSummonHeroEvent>();
            }
            else
            {
                btsummon = CallOneButton.GetComponent<btSummonHeroEvent>();
            }
            btsummon.nClickId = SummonHero.SummonClickID.Click_HeroOne;
            btsummon.SummonHeroLogic = CallHero;

            btSummonHeroEvent btsummon2 = null;
            if (CallTenButton.GetComponent<btSummonHeroEvent>() == null)
            {
                btsummon2 = CallTenButton.AddComponent<btSummonHeroEvent>();
            }
            else
            {
                btsummon2 = CallTenButton.GetComponent<btSummonHeroEvent>();
            }
            btsummon2.nClickId = SummonHero.SummonClickID.Click_HeroTen;
            btsummon2.SummonHeroLogic = CallHero;
            return;
        }
        else if (nClickID == SummonHero.SummonClickID.Click_Normal)
        {
            btSummonHeroEvent btsummon = null;
            if (CallOneButton.GetComponent<btSummonHeroEvent>() == null)
            {
                btsummon = CallOneButton.AddComponent<btSummonHeroEvent>();
            }
            else
            {
                btsummon = CallOneButton.GetComponent<btSummonHeroEvent>();
            }
            btsummon.nClickId = SummonHero.SummonClickID.Click_NormalOne;
            btsummon.SummonHeroLogic = CallHero;

            btSummonHeroEvent btsummon2 = null;
            if (CallTenButton.GetComponent<btSummonHeroEvent>() == null)
            {
                btsummon2 = CallTenButton.AddComponent<btSummonHeroEvent>();
            }
            else
            {
                btsummon2 = CallTenButton.GetComponent<btSummonHeroEvent>();
            }
            btsummon2.nClickId = SummonHero.SummonClickID.Click_NormalTen;
            btsummon2.SummonHeroLogic = CallHero;
        }

    }

    void SetOneCallSprite(int _Type)
    {
        // Maps the config's needtype to an entry of equipDefine.CurrencyItem_Icon. Code 5 and any
        // unlisted code leave the sprite unchanged, and SetTenCallSprite uses the same table.
        switch (_Type)
        {
            case 1://金钱银两
				{
					CallOneSprite.spriteName = equipDefine.CurrencyItem_Icon[1];
					break;
				}
            case 2://钻石符
				{
					CallOneSprite.spriteName = equipDefine.CurrencyItem_Icon[3];
					break;
				}
            case 3://金钱钻石 组合
				{
					CallOneSprite.spriteName = equipDefine.CurrencyItem_Icon[4];
					break;
				};
            case 4://金钱符
				{
					CallOneSprite.spriteName = equipDefine.CurrencyItem_Icon[2];
					break;
				}
            case 6://贡献值
				{
					CallOneSprite.spriteName = equipDefine.CurrencyItem_Icon[5];	// 新贡献值 特殊消耗的情况
					break;
				}
        }
    }

    public void UpdateUI() 
    {
        // State 0 of the chosen record shows FreeTip and hides the single cost and the timer; any
        // other state does the reverse. Only the single-summon widgets change, and the ten-times
        // cost stays as it is.
        if (_type == Type.Hero)
        {
            if (babyCallSys.Ins.excellentCalll.state == 0)//冷却中
            {
                LeftTime.SetActive(false);
                CallOneNum.gameObject.SetActive(false);
                CallOneSprite.gameObject.SetActive(false);
                FreeTip.SetActive(true);
            }
            else
            {
                LeftTime.SetActive(true);
                CallOneNum.gameObject.SetActive(true);
                CallOneSprite.gameObject.SetActive(true);
                FreeTip.SetActive(false);
            }
        }
        else if (_type == Type.Normal)
        {
            if (babyCallSys.Ins.freeCall.state == 0)//冷却中
            {
                LeftTime.SetActive(false);
                CallOneNum.gameObject.SetActive(false);
                CallOneSprite.gameObject.SetActive(false);
                FreeTip.SetActive(true);
            }
            else
            {
                LeftTime.SetActive(true);
                CallOneNum.gameObject.SetActive(true);
                CallOneSprite.gameObject.SetActive(true);
                FreeTip.SetActive(false);
            }
        }
    }

    void SetTenCallSprite(int _Type)
    {
        switch (_Type)
        {
            case 1://金钱银两
				{
					CallTenSprite.spriteName = equipDefine.CurrencyItem_Icon[1];
					break;
				}
            case 2://钻石符
				{
					CallTenSprite.spriteName = equipDefine.CurrencyItem_Icon[3];
					break;
				}
            case 3://金钱钻石 组合
				{
					CallTenSprite.spriteName = equipDefine.CurrencyItem_Icon[4];
					break;
				};
            case 4://金钱符
				{
					CallTenSprite.spriteName = equipDefine.CurrencyItem_Icon[2];
					break;
				}
            case 6://贡献值
				{
					CallTenSprite.spriteName = equipDefine.CurrencyItem_Icon[5];	// 新贡献值 特殊消耗的情况
					break;
				}
        }
    }

    void Update()
    {
        // The countdown is rebuilt every frame from left_time, but only when the record's state is
        // 1; other states keep the last digits shown.
        if (Is_Open)
        {
            if (_type == Type.Hero)
            {
                if (babyCallSys.Ins.excellentCalll.state == 1)
                {
                    FormatFreeTime((int)babyCallSys.Ins.excellentCalll.left_time);
                }
            }
            else if (_type == Type.Normal)
            {
                if (babyCallSys.Ins.freeCall.state == 1)
                {
                    FormatFreeTime((int)babyCallSys.Ins.freeCall.left_time);
                }
            }

        }
    }

    public void FormatFreeTime(int time)
    {
        // Splits seconds into hours, minutes and seconds. For example, 3725 gives hour 1 with 125
        // left, then min 2 and sec 5, shown as 01 02 05.
        int hour = time / 3600;
        time = time % 3600;
        int min = time / 60;
        time = time % 60;
        int sec = time;

        // Each pair writes a leading 0 for values under 10, else the tens and units digits
        // separately.
        if (hour < 10)
        {
            LeftTimes[0].text = "0";
            LeftTimes[1].text = hour.ToString();
        }
        else
        {
            LeftTimes[0].text = (hour / 10).ToString();
            LeftTimes[1].text = (hour % 10).ToString();
        }
        if (min < 10)
        {
            LeftTimes[2].text = "0";
            LeftTimes[3].text = min.ToString();
        }
        else
        {
            LeftTimes[2].text = (min / 10).ToString();
            LeftTimes[3].text = (min % 10).ToString();
        }
        if (sec < 10)
        {
            LeftTimes[4].text = "0";
            LeftTimes[5].text = sec.ToString();
        }
        else
        {
            LeftTimes[4].text = (sec / 10).ToString();
            LeftTimes[5].text = (sec % 10).ToString();
        }
    }
}
