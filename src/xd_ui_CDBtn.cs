/*
 * Drives a skill button's cooldown display. A press or goSkillUI marks the button gray, resets the
 * countdown on itself and on any attached skill, and runs the funcOnStart callback. It then either
 * finishes at once or starts the countdown. While counting, Update takes the remaining time from
 * the skill when one is attached, or otherwise counts down by frame time, and refreshes the number
 * label and the mask progress until the time reaches zero. onSkillOver then hides the mask and
 * label, replays the finish particles and lets presses through again. Awake finds the widgets it
 * drives under the parent, so the button must sit beside them.
 */
using UnityEngine;

public class xd_ui_CDBtn : MonoBehaviour {
	//----------------------------------------------------------------------------------------------------
	#region typeAndData
	//----------------------------------------------------------------------------------------------
	public float coolDownTime = 1;
	//----------------------------------------------------------------------------------------------
	#endregion

	//----------------------------------------------------------------------------------------------------
	#region fields
	//----------------------------------------------------------------------------------------------
	public float scaleDown;                    //点下去后，图标变小
	/// <summary>
	/// Captured from the parent's x scale in Awake and written back to x and y on release.
	/// </summary>
	private float scaleUp;                         //松开鼠标后，图标变大
	/// <summary>
	/// Seconds left in the countdown; while tracking, it is copied from the skill each frame when a
	/// skill is attached.
	/// </summary>
	public float mCoolDownAge;                     //sec
	
	private UISprite tubiaoUI;
	private UILabel numberUI;
	private RectMaskEffect myCDRectMaskEffect;
	private GameObject mCDOverEffectUI;

	private ParticleSystem mCD_Finish_FX;
	private ParticleSystem mCD_Finish_FX_Sub;

	/// <summary>
	/// Invoked at each countdown start, after the skill's cooldown has been reset and before the
	/// display starts; subclasses assign it in Start.
	/// </summary>
	public notifyCDStart funcOnStart;
	public delegate void notifyCDStart();

	public xdSkillBase skill;

	/// <summary>
	/// True from the start of a countdown until onSkillOver; while it is true, presses are ignored.
	/// </summary>
	private bool isGray = false;  
	/// <summary>
	/// False between a handled press and its release, so a held press starts only one countdown.
	/// </summary>
	private bool isUp = true;

    /// <summary>
    /// When true, Update drives the countdown; onSkillShoot sets it and onSkillOver clears it.
    /// </summary>
    private bool trackSkill = false;
    //----------------------------------------------------------------------------------------------
    #endregion

    //----------------------------------------------------------------------------------------------------
    #region static funcs1
    //------------------------------------------------------------------------------------
    public static xd_ui_CDBtn getLogic(GameObject obj)
    {
        // Looks up the child named Box_Skill0 under the given object; a missing child makes this
        // throw.
        return obj.transform.FindChild("Box_Skill0").GetComponent<xd_ui_CDBtn>();
    }
    //------------------------------------------------------------------------------------
    #endregion
    //----------------------------------------------------------------------------------------------------
    #region callback Funcs
    //////////////////////////////////////////////////////////////////////////////////////
    void Awake()
    {
		// The scale at load time becomes the released size.
		scaleUp = transform.parent.localScale.x;

		Transform trsOnParent = transform.parent;
		myCDRectMaskEffect = trsOnParent.FindChild("myCDRectMaskEffect").gameObject.GetComponent<RectMaskEffect>();
		tubiaoUI = trsOnParent.Find("Panel_IMG/IMG_Skill0").gameObject.GetComponent<UISprite>();
		numberUI = trsOnParent.Find("Panel_Label/Label").gameObject.GetComponent<UILabel>();

		mCD_Finish_FX = trsOnParent.FindChild("CD_Finish_FX").gameObject.GetComponent<ParticleSystem>();
		mCD_Finish_FX_Sub = mCD_Finish_FX.transform.FindChild("CD_Finish_a").GetComponent<ParticleSystem>();

		// Mask and number stay hidden until a countdown begins.
		myCDRectMaskEffect.gameObject.SetActive(false);
		numberUI.gameObject.SetActive(false);

		// Starting mask tint is black at 0.46 alpha, the same base value that setFxAlpha scales.
		Color colorMask = new Color(0,0,0,0.46f);
		myCDRectMaskEffect.gameObject.renderer.material.SetColor("_Color",colorMask);
    }
	//----------------------------------------------------------------------------------------------------------
	/// <summary>
	/// Alpha==1时，"_TintColor"=(0.5, 0.5, 0.5, 0.3921569)，与CD系数无关
	/// Alpha==1时，"_Color" = （0.0, 0.0, 0.0, 0.46)，当是CD状态时，"_Color".a = Alpha * 0.46
	/// </summary>
	/// <param name="Alpha"></param>
	public void setFxAlpha(float Alpha)
	{
		// The mask tint changes only while the mask is showing, but the finish-effect tint below
		// is always set. Example: Alpha 0.5 gives mask alpha 0.23 and tint alpha about 0.196.
		if(myCDRectMaskEffect.gameObject.activeInHierarchy)
		{
			Color colorMask = new Color(0,0,0,0.46f); //"_Color"的原始值（默认初值）
			colorMask.a = colorMask.a * Alpha;
			myCDRectMaskEffect.gameObject.renderer.material.SetColor("_Color",colorMask);
		}

		Color colorFinsh = new Color(0.5f, 0.5f, 0.5f, 100.0f/255.0f);  //"_TintColor"的初始值
		colorFinsh.a = colorFinsh.a * Alpha;
		mCD_Finish_FX_Sub.gameObject.renderer.material.SetColor("_TintColor",colorFinsh);
	}
	//----------------------------------------------------------------------------------------------
	public virtual void Start ()
    {

    }
    //----------------------------------------------------------------------------------------------
    public void setNumber(float fsec)
	{
		// Up to 1 second shows one decimal (0.43 gives "0.4"). Above 60 shows whole minutes after
		// rounding up (125.2 becomes 126, and 126 / 60 = 2 gives "2m"). Otherwise it shows whole
		// seconds rounded up (3.2 gives "4", 60 stays "60").
		int nSec = 0;
		if(fsec <= 1.0f)
		{
			numberUI.text = fsec.ToString("0.0");
		}
		else if (fsec > 60)   //分钟制
		{
			int nMin = Mathf.CeilToInt(fsec) / 60;
			numberUI.text = string.Empty + nMin + "m";
		}
		else
		{
			nSec = Mathf.CeilToInt(fsec);
			numberUI.text = string.Empty + nSec;
		}
	}
    //----------------------------------------------------------------------------------------------
	
	void OnClick()
	{

	}
	//----------------------------------------------------------------------------------------------
	
	public void OnPress(bool fPress)
    {
		// A press during a countdown does nothing; otherwise it runs the same steps as goSkillUI
		// and then shrinks the parent.
		if (fPress)
        {
			if (isGray)
				return;

            if (isUp)
            {
                isUp = false;

                isGray = true;
                // The skill's own cooldown is reset too, because Update reads the remaining time
                // from it.
                mCoolDownAge = coolDownTime;
				if(skill != null)
                {
					skill.mCoolDownAge = skill.skillCoolDownTime;
                }

				// Runs before the display starts, so a callback that replaces skill makes Update
				// follow the new skill.
				if(funcOnStart != null)
				{
					funcOnStart();
				}

				// A near-zero coolDownTime finishes at once: the particles play and the button is
				// ready again with no visible countdown.
				if(mCoolDownAge < 0.0001f)
				{
					onSkillOver();
				}
				else
				{
					onSkillShoot();
				}

                Vector3 vc3 = transform.parent.localScale;
                vc3.x = scaleDown;
                vc3.y = scaleDown;
                transform.parent.localScale = vc3;
            }
       	}
        else
        {
            // The parent's size is restored only if the matching press was handled; after an
            // ignored press isUp is still true, so the release does nothing.
            if (!isUp)
            {
                isUp = true;
                Vector3 vc3 = transform.parent.localScale;
                vc3.x = scaleUp;
                vc3.y = scaleUp;
				transform.parent.localScale = vc3;
			}
      	}
	}
    //------------------------------------------------------------------------------------
    public void goSkillUI()
    {
        // Starts a countdown from code with the same steps as a press, but without the gray check
        // or the scale change, so it restarts a countdown already running.
        isGray = true;
        mCoolDownAge = coolDownTime;
        if (skill != null)
        {
            skill.mCoolDownAge = skill.skillCoolDownTime;
        }

        if (funcOnStart != null)
        {
            funcOnStart();
        }

        if (mCoolDownAge < 0.0001f)
        {
            onSkillOver();
        }
        else
        {
            onSkillShoot();
        }
    }

    //----------------------------------------------------------------------------------------------
	
	void OnDrag(Vector2 delta)
    {
		
	}
	//////////////////////////////////////////////////////////////////////////////////////
	#endregion

	//----------------------------------------------------------------------------------------------------
	#region memberFunc	
	//-----------------------------------------------------------------------------------------
	private void onSkillShoot()
	{
		// Shows the label and mask, prints the full time, starts the mask effect with that
		// duration and hands the countdown to Update.
		if(!numberUI.gameObject.activeInHierarchy)
		{
			numberUI.gameObject.SetActive(true);
		}
		if(!myCDRectMaskEffect.gameObject.activeInHierarchy)
		{
			myCDRectMaskEffect.gameObject.SetActive(true);
		}
		//---------------------------
		setNumber(mCoolDownAge);

		myCDRectMaskEffect.gameObject.SetActive(true);
		myCDRectMaskEffect.StartEffect(mCoolDownAge);

        trackSkill = true;
    }
    //----------------------------------------------------------------------------------
    /// <summary>
    /// CD技能冷却了
    /// 在冷却过程中，如果界面不可见，动画表现丧失，源逻辑不会受到影响
    /// </summary>
    private void onSkillOver()
	{
		// The mask is reset before it is hidden. Stop before Play restarts the finish particles
		// from the beginning even if an earlier burst is still playing.
		myCDRectMaskEffect.clearStart();
		myCDRectMaskEffect.gameObject.SetActive(false);

		mCD_Finish_FX.Stop();
		mCD_Finish_FX.Play();

		if(numberUI.gameObject.activeInHierarchy)
		{
			numberUI.gameObject.SetActive(false);
		}

        // Clearing both flags stops Update and lets the next press start a countdown.
        trackSkill = false;
        isGray = false;
    }
	//////////////////////////////////////////////////////////////////////////////////////
	#endregion
	
	//----------------------------------------------------------------------------------------------------
	#region dynFunc
	//----------------------------------------------------------------------------------------------
    void Update()
    {
        // With a skill attached, the remaining time is mirrored from it; otherwise it is counted
        // down by frame time.
        if (trackSkill)
        {
			if(skill!=null)
			{
				mCoolDownAge = skill.mCoolDownAge;
			}
			else
			{
				mCoolDownAge -= Time.deltaTime;
			}
            setNumber(mCoolDownAge);
            // Zero or below ends the countdown.
            if (mCoolDownAge <= 0)
            {
                onSkillOver();
            }
            else
            {
                // Progress is measured against the button's coolDownTime: 10 s with 2.5 s left
                // gives 0.75. A coolDownTime of 0.001 or less sends 0 instead of dividing.
                myCDRectMaskEffect.setCDPre(coolDownTime > 0.001f ? (1 - (mCoolDownAge / coolDownTime)) : 0.0f);
            }
        }
    }
    //////////////////////////////////////////////////////////////////////////////////////
    #endregion
    //----------------------------------------------------------------------------------------------------
}
