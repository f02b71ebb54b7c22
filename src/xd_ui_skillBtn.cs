/*
 * Drives one battle skill button. It binds to a skill, either from the main player's skill list by
 * skillIdx or, when skillIdx is negative, an assigned curSkill. It shows the cooldown with a rect
 * mask, a countdown label and a finish particle, and handles press scaling and gray or invalid
 * states. Pressing an unbound button asks the player to cast and hooks onSkillShoot and
 * onSkillCancel into the skill. onSkillShoot starts the cooldown display, and Update ticks it
 * until the skill's isStart() turns false. Skills in auto mode toggle auto-clicking instead of
 * tracking a cooldown.
 */
using UnityEngine;

public class xd_ui_skillBtn : MonoBehaviour
{
	public float scaleDown;
	/// <summary>
	/// Captured from the parent's x scale in Awake and restored on release; scaleDown is applied
	/// while pressed.
	/// </summary>
	private float scaleUp;
	/// <summary>
	/// Index into the main player's mSkillList; -1 means the button shows an externally assigned
	/// curSkill, and any negative value takes the auto-battle paths.
	/// </summary>
	public int skillIdx;
	public xdSkillBase curSkill;
	UISprite pingzhiUI;
	UISprite tubiaoUI;
	UISprite grayUI;
	UILabel numberUI;
	
	UIAtlas tubiaoAtlas;
	UIAtlas tubiaoGrayAtlas;
	
	UISpriteAnimation animAutoSkill;

	RectMaskEffect myCDRectMaskEffect;
	GameObject mCDOverEffectUI;
	ParticleSystem mCD_Finish_FX;
	ParticleSystem mCD_Finish_FX_Sub;

	
	bool fakeHidden = false; //临时显示status下用的，平时用不到
	/// <summary>
	/// Parent position saved before it is moved off screen, restored when unhidden.
	/// </summary>
	Vector3 hidePos = Vector3.zero;
	/// <summary>
	/// Expects obj to have a child named Box_Skill0 that carries this component.
	/// </summary>
	public static xd_ui_skillBtn getLogic( GameObject obj )
	{
		return obj.transform.FindChild("Box_Skill0").GetComponent<xd_ui_skillBtn>();
	}


	/// <summary>
	/// Hides by moving the parent far off screen instead of deactivating it, so scripts keep
	/// running. A repeated call with the same value returns early, which keeps hidePos from being
	/// overwritten with the off-screen position.
	/// </summary>
	public void setHiddenFake( bool hide )
	{
		if( fakeHidden == hide ) return;
		fakeHidden = hide;

		if( fakeHidden )
		{
			hidePos = transform.parent.transform.position;
			transform.parent.transform.position = new UnityEngine.Vector3(-10000,-10000,-10000);
		}
		else
		{
			transform.parent.transform.position = hidePos;
		}
	}

	
	public RectMaskEffect getMyCDRectMaskEffect()
	{
		return myCDRectMaskEffect;
	}

	/// <summary>
	/// While true, OnPress ignores all input.
	/// </summary>
	bool isGray = false;
	/// <summary>
	/// True while a cooldown is being shown and ticked in Update.
	/// </summary>
	bool trackSkill = false;
	// Use this for initialization
	void Awake ()
	{
		scaleUp = transform.parent.localScale.x;
		Transform root = transform.parent;
		// All of these child paths must exist under the parent, otherwise Awake fails on the
		// missing one.
		myCDRectMaskEffect = root.FindChild( "myCDRectMaskEffect" ).gameObject.GetComponent<RectMaskEffect>();
		pingzhiUI = root.FindChild( "Skill/FG_Skill0" ).gameObject.GetComponent<UISprite>();
		tubiaoUI = root.FindChild( "Skill/IMG_Skill0" ).gameObject.GetComponent<UISprite>();
		animAutoSkill = root.FindChild( "Skill/Animation_SkillActive" ).gameObject.GetComponent<UISpriteAnimation>();
		grayUI = root.FindChild( "IMG_DisableLayer" ).gameObject.GetComponent<UISprite>();
		numberUI = root.FindChild( "Label" ).gameObject.GetComponent<UILabel>();

		mCD_Finish_FX = root.FindChild("CD_Finish_FX").gameObject.GetComponent<ParticleSystem>();
		mCD_Finish_FX_Sub = mCD_Finish_FX.transform.FindChild("CD_Finish_a").GetComponent<ParticleSystem>();

		setSkillGrayUI( false );
		myCDRectMaskEffect.gameObject.SetActive( false );
		numberUI.gameObject.SetActive( false );
		animAutoSkill.gameObject.SetActive( false );

		
		// Base tint for the cooldown mask, black at 0.46 alpha; setFxAlpha scales this same alpha.
		Color color = new Color(0.0f,0.0f,0.0f,0.46f);
		myCDRectMaskEffect.gameObject.renderer.material.SetColor("_Color", color);

	}

	void Start()
	{
		// Falls back to the default icon when nothing set an atlas before Start.
		if( tubiaoUI.atlas == null )
		{
			tubiaoUI.atlas = lgAtlasMag.inst.GetThisAtlas( lgAtlasMag.anlyDefaultIconAtlasName() );
			tubiaoUI.spriteName = lgAtlasMag.anlyDefaultIconName();
		}
		
		// With no curSkill bound, onSkillShoot first binds the skill at skillIdx through
		// onPressSkill, then shows its cooldown.
		onSkillShoot();
	}

	public void setHiddenFx( bool show )
	{
		myCDRectMaskEffect.gameObject.SetActive( show );
		mCD_Finish_FX.gameObject.SetActive( show );
	}
	
	/// <summary>
	/// Scales the mask's 0.46 alpha and the finish particle's tint alpha by Alpha; e.g. Alpha 0.5
	/// gives 0.23 and about 0.196.
	/// </summary>
	public void setFxAlpha( float Alpha )
	{
		Color color = new Color(0.0f,0.0f,0.0f,0.46f);
		color.a *= Alpha;
		myCDRectMaskEffect.gameObject.renderer.material.SetColor("_Color", color);
		
		Color color2 = new Color(0.5f, 0.5f, 0.5f, 1f * 0.3921569f);
		color2.a *= Alpha;
		mCD_Finish_FX_Sub.gameObject.renderer.material.SetColor("_TintColor", color2);

	}
	
	/// <summary>
	/// Performs the same computation as setFxAlpha.
	/// </summary>
	public void setFxAlphaBeSure( float Alpha )
	{
		Color color = new Color(0.0f,0.0f,0.0f,0.46f);
		color.a *= Alpha;
		myCDRectMaskEffect.gameObject.renderer.material.SetColor("_Color", color);
		
		Color color2 = new Color(0.5f, 0.5f, 0.5f, 1f * 0.3921569f);
		color2.a *= Alpha;
		mCD_Finish_FX_Sub.gameObject.renderer.material.SetColor("_TintColor", color2);
	}
	
	public void setSkillTubiaoStyleName( string atlasName, string spriteName )
	{
		tubiaoUI.atlas = lgAtlasMag.inst.GetThisAtlas( atlasName );
		tubiaoUI.spriteName = spriteName;
		// tubiaoAtlas records the requested atlas, even if null, before the fallback below, so
		// setSkillTubiaoGray restores only that atlas and never the default one.
		tubiaoAtlas = tubiaoUI.atlas;
		
		if( tubiaoUI.atlas == null )
		{
			tubiaoUI.atlas = lgAtlasMag.inst.GetThisAtlas( lgAtlasMag.anlyDefaultIconAtlasName() );
			tubiaoUI.spriteName = lgAtlasMag.anlyDefaultIconName();
		}
			
		// For a negative skillIdx this reads curSkill, which must already be assigned; saStart
		// mode marks the button invalid, blocking presses without showing the gray layer.
		if( skillIdx < 0 )
		{
			//自动战斗模式下
			if( curSkill.autoClickMode == xdSkillNpc.skillAutoMode.saStart )
			{
				setSkillInvalidUI( true );
			}
		}
	}
	
	public void setSkillZhiliangStyleName( string atlasName, string spriteName )
	{
		pingzhiUI.atlas = lgAtlasMag.inst.GetThisAtlas( atlasName );
		pingzhiUI.spriteName = spriteName;
	}
	
	/// <summary>
	/// The gray atlas is built once from the current atlas and cached. Turning gray off restores
	/// tubiaoAtlas only when one was recorded.
	/// </summary>
	public void setSkillTubiaoGray( bool open  )
	{
		if( open )
		{
			if( tubiaoGrayAtlas == null && tubiaoUI.atlas != null )
			{
				tubiaoGrayAtlas = lgAtlasMag.transGrayAtlas( tubiaoUI.atlas );
			}
			tubiaoUI.atlas = tubiaoGrayAtlas;
		}
		else
		{
			if( tubiaoAtlas != null )
			{
				tubiaoUI.atlas = tubiaoAtlas;
			}
		
		}
	}
	
	public void setAutoSkillOpen( bool open )
	{
		if( curSkill )
		{
			curSkill.setAutoClickOpen( open );
		}
	}
	
	public void initSkillBtn()
	{
		// Only buttons with a negative skillIdx subscribe to the skill's auto-open callback, which
		// toggles the active animation.
		if( skillIdx < 0 && curSkill )
		{
			curSkill.mCallBackAutoSkillOpen = onAutoSkillOpen;
		}
	}
	
	/// <summary>
	/// Detaches this button's callbacks from the skill before dropping it. It then hides the whole
	/// parent and resets the mask, label, animation and finish effect.
	/// </summary>
	public void resetSkillBtn()
	{
		if( null != curSkill )
		{
			curSkill.mCallBackSkillShoot = null;
			curSkill.mCallBackSkillCancel = null;
		}
		curSkill = null;
		trackSkill = false;
		setSkillGrayUI( false );
		
		gameObject.transform.parent.gameObject.SetActive( false );
		myCDRectMaskEffect.clearStart();
		myCDRectMaskEffect.gameObject.SetActive( false );
		numberUI.gameObject.SetActive( false );
		animAutoSkill.gameObject.SetActive( false );
		mCD_Finish_FX.Stop();

	}
	
	
	/// <summary>
	/// Returns the assigned skill for -1. Otherwise it returns the entry at skillIdx in the main
	/// player's list, or null when there is no player or skillIdx is not below the list count.
	/// </summary>
	public xdSkillBase getInBtnSkill()
	{
		if( skillIdx == -1 )
		{
			return curSkill;
		}

		if( xdBaseRoleLogic.playerMainPlayer == null )
			return null;

		if( skillIdx < xdBaseRoleLogic.playerMainPlayer.mSkillList.Count )
			return xdBaseRoleLogic.playerMainPlayer.mSkillList[skillIdx];
		return null;
	}
	
	void onAutoSkillOpen( bool open )
	{
		animAutoSkill.gameObject.SetActive( open );
		animAutoSkill.animActive = open;
	}

	/// <summary>
	/// Each of the three ways of setting isGray blocks presses. This one shows the gray overlay,
	/// setSkillGrayUI2 swaps to the gray atlas, and setSkillInvalidUI keeps the overlay hidden.
	/// </summary>
	public void setSkillGrayUI( bool open )
	{
		isGray = open;
		grayUI.gameObject.SetActive( open );
	}
	
	public void setSkillGrayUI2( bool open )
	{
		isGray = open;
		setSkillTubiaoGray( open );
	}
	
	public void setSkillInvalidUI( bool open )
	{
		isGray = open;
		grayUI.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Up to 1 second shows one decimal (0.74 gives 0.7). Above 60 shows whole minutes from the
	/// ceiling, so 125.2 gives 126/60 and then 2m. Anything in between shows ceiling seconds, so
	/// 3.2 gives 4.
	/// </summary>
	public void setNumber( float fsec )
	{
		int sec = 0;
		if( fsec <= 1.0f )
		{
			numberUI.text = fsec.ToString( "0.0" );
		}
		else if( fsec > 60.0f )
		{
			int iv = (int)(Mathf.CeilToInt( fsec )/60.0f);
			numberUI.text = string.Empty + iv + "m";

		}
		else
		{
			sec = Mathf.CeilToInt( fsec );
			numberUI.text = string.Empty + sec;
		}
	}
	
	void OnClick()
	{
	}

	/// <summary>
	/// Re-syncs the button with a role's skill state. A non-negative index restarts the cooldown
	/// display if the skill is still cooling down and replays the skill-open callback. For -1, auto
	/// mode re-applies the auto-click state and the countdown is hidden.
	/// </summary>
	public void relocationSkillTime( xdBaseRoleLogic lg )
	{
		if( skillIdx > -1 )
		{
			xdSkillBase skill = lg.mSkillList[skillIdx];
			if( skill.mCoolDownAge > 0.0f )
			{
				onSkillShoot();
			}
			
			if( skill.skillOpening && skill.mCallBackSkillOpen != null )
			{
				skill.mCallBackSkillOpen(skill.skillOpening);
			}
		}
		else if( skillIdx == -1 && curSkill != null )
		{
			if( curSkill.autoClickMode == xdSkillNpc.skillAutoMode.saAuto )
			{
				setAutoSkillOpen( curSkill.mAutoClickOpen );
			}
			numberUI.gameObject.SetActive( false );
		}
	}
	
	bool isUp = true;
	/// <summary>
	/// isUp makes the down branch run once per press until a release resets it. The parent shrinks
	/// to scaleDown on press and returns to scaleUp on release.
	/// </summary>
	void OnPress( bool fPress )
	{

		if( isGray ) return; //置灰后连点击都不需要了

		if( fPress )
		{
			if( isUp )
			{
				isUp = false;
				
				// In auto mode a press toggles auto-clicking instead of casting.
				if( curSkill && curSkill.autoClickMode == xdSkillNpc.skillAutoMode.saAuto )
				{
					//自动战斗模式
					setAutoSkillOpen( !curSkill.mAutoClickOpen );
					
					
					Vector3 tsp = transform.parent.localScale;
					tsp.x = scaleDown;
					tsp.y = scaleDown;
					transform.parent.localScale = tsp;
					return;
				}
				else if( !trackSkill && curSkill == null && xdBaseRoleLogic.playerMainPlayer != null )
				{
					xdBattleUIMgr.inst.callbackUiOp(xdBattleUIMgr.enuUiOpIn.walkBoard, Vector3.zero );
					//当瞬发技也可以了
					
					Vector3 tsp = transform.parent.localScale;
					tsp.x = scaleDown;
					tsp.y = scaleDown;
					transform.parent.localScale = tsp;
					// Callbacks are attached before setActionSkill runs and removed again if it
					// returns false, which leaves the button unbound.
					curSkill = xdBaseRoleLogic.playerMainPlayer.mSkillList[skillIdx];
					curSkill.mCallBackSkillShoot = onSkillShoot;
					curSkill.mCallBackSkillCancel = onSkillCancel;
					
					trackSkill = false;
					if( xdBaseRoleLogic.playerMainPlayer.setActionSkill( skillIdx ) )
					{
					}
					else
					{
						curSkill.mCallBackSkillShoot = null;
						curSkill.mCallBackSkillCancel = null;
						curSkill = null;
					}
					
					if( curSkill != null )
					{
						curSkill.mCallBackSkillOpen = onAutoSkillOpen;
						onAutoSkillOpen( curSkill.skillOpening );
					}

				}
			}		
		}
		else
		{
			if( !isUp )
			{
				isUp = true;
				Vector3 tsp = transform.parent.localScale;
				tsp.x = scaleUp;
				tsp.y = scaleUp;
				transform.parent.localScale = tsp;
			}
		}
	}
	
	
	/// <summary>
	/// Called with isSkillSecc false and an index offset by 10000 to reattach this button's shoot
	/// and cancel callbacks without binding curSkill. For example, 10002 rewires skill 2 on the
	/// button whose skillIdx is 2.
	/// </summary>
	public void onPressSkill( bool isSkillSecc, int _skillIdx )
	{
		//处理显隐时的协调
		if( !isSkillSecc && _skillIdx >= 10000 )
		{
			_skillIdx -= 10000;
			if( skillIdx == _skillIdx )
			{
				xdSkillBase skill = xdBaseRoleLogic.playerMainPlayer.mSkillList[_skillIdx];
				skill.mCallBackSkillShoot = onSkillShoot;
				skill.mCallBackSkillCancel = onSkillCancel;
			}
			return;
		}
		//处理显隐时的协调
		if( skillIdx == _skillIdx && !trackSkill && curSkill == null )
		{
			if( isSkillSecc )
			{
				curSkill = xdBaseRoleLogic.playerMainPlayer.mSkillList[_skillIdx];
				curSkill.mCallBackSkillShoot = onSkillShoot;
				curSkill.mCallBackSkillCancel = onSkillCancel;
				trackSkill = false;
			}
			else
			{
				if( curSkill )
				{
					curSkill.mCallBackSkillShoot = null;
					curSkill.mCallBackSkillCancel = null;
					curSkill = null;
				}
			}
		}
	}

	/// <summary>
	/// Starts the cooldown display from the skill's remaining mCoolDownAge. The label shows the
	/// time, the mask starts, and its fill is set to the elapsed fraction; e.g. a cooldown of 10
	/// with 4 left gives 1 - 4/10 = 0.6. Auto-mode skills hide both and are not tracked.
	/// </summary>
	public void onSkillShoot()
	{
		if( !curSkill )
		{
			onPressSkill( true, skillIdx );
		}
		
		if( !myCDRectMaskEffect.gameObject.activeInHierarchy )
		{
			myCDRectMaskEffect.gameObject.SetActive( true );
		}
		
		if( curSkill.autoClickMode != xdSkillNpc.skillAutoMode.saAuto )
		{
			if( !numberUI.gameObject.activeInHierarchy )
			{
				numberUI.gameObject.SetActive( true );
			}
			setNumber( curSkill.mCoolDownAge );
			
			myCDRectMaskEffect.gameObject.SetActive( true );
			myCDRectMaskEffect.StartEffect( curSkill.mCoolDownAge );
			
			// Keeps a near-zero cooldown length from being used as a divisor.
			if( curSkill.skillCoolDownTime > 0.00001f )
			{
				myCDRectMaskEffect.setCDPre( 1 - (curSkill.mCoolDownAge / curSkill.skillCoolDownTime  ) );
			}
			else
			{
				myCDRectMaskEffect.setCDPre( 0 );
			}
			
			trackSkill = true;
		}
		else
		{
			numberUI.gameObject.SetActive( false );
			myCDRectMaskEffect.gameObject.SetActive( false );
			trackSkill = false;
		}
		
	}
	
	/// <summary>
	/// Cancel only clears a binding that is not yet tracking a cooldown, and auto-mode skills stay
	/// bound.
	/// </summary>
	void onSkillCancel()
	{
		if( curSkill && !trackSkill )
		{
			if( curSkill.autoClickMode != xdSkillNpc.skillAutoMode.saAuto )
			{
				curSkill = null;
			}
			trackSkill = false;
		}
	}
	/// <summary>
	/// Ticks the tracked cooldown each frame until isStart() turns false, then stops the mask,
	/// plays the finish particle and hides the label.
	/// </summary>
	void Update()
	{
		if( curSkill == null )
		{
			return;
		}
		
		if( curSkill.autoClickMode == xdSkillNpc.skillAutoMode.saAuto )
		{
			return;
		}
		
		// Negative-index buttons keep curSkill after the cooldown ends because the skill is
		// assigned from outside. Non-negative buttons drop it so the next press rebinds.
		if( skillIdx < 0 )
		{
			if( curSkill != null && !trackSkill )
			{ //用于绑定别人的技能时，因为技能没有点下，不能track，所以就在这里额外处理
				if( curSkill.mCoolDownAge > 0.0f )
				{
					onSkillShoot();
				}
			}
			if( trackSkill )
			{
				setNumber( curSkill.mCoolDownAge );
				if( !curSkill.isStart() )
				{
					myCDRectMaskEffect.clearStart(); //记得及时关闭 不然会造成每帧重复计算
					
					myCDRectMaskEffect.gameObject.SetActive( false );
					mCD_Finish_FX.Play();
					if( numberUI.gameObject.activeInHierarchy )
					{
						numberUI.gameObject.SetActive( false );
					}
					trackSkill = false;
				}
			}
		}
		else
		{

			if( trackSkill && curSkill )
			{
				setNumber( curSkill.mCoolDownAge );
				if( !curSkill.isStart() )
				{
					myCDRectMaskEffect.clearStart(); //记得及时关闭 不然会造成每帧重复计算

					myCDRectMaskEffect.gameObject.SetActive( false );
					mCD_Finish_FX.Play();
					if( numberUI.gameObject.activeInHierarchy )
					{
						numberUI.gameObject.SetActive( false );
					}
					curSkill = null;
					trackSkill = false;
				}
				else
				{
					// Refreshes the mask fill from the remaining time each frame; cooldown lengths
					// at or below 0.001 give 0.
					myCDRectMaskEffect.setCDPre( curSkill.skillCoolDownTime > 0.001f? (1 - (curSkill.mCoolDownAge / curSkill.skillCoolDownTime  )) : 0 );
				}
			}
		}

	}
}
