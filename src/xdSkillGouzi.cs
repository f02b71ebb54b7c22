/*
 * Fires hook ammo from one unit above the caster's feet toward a point gouzichang ahead, moving at
 * gouzisudu. The pull is driven by two callbacks registered on the hook. notifyAmmoHitMeHandle
 * decides what each collision does and may grab a role into pickMan. notifyAmmoMovingHandle drags
 * pickMan to the hook's position each move, or ends the pull once pickMan is within one grid of
 * the caster. skillShootUpdate keeps the shoot phase running until the return is marked.
 * resetPrevAnim restores the caster's animation and releases pickMan. gouziHuilai marks that the
 * return is done, and needPlayHuishouAnim marks that the restore is still pending, so the restore
 * runs only once.
 */
using UnityEngine;
public class xdSkillGouzi : xdSkillBase
{
	public GameObject			hookAmmo;
	public GameObject			qishouFx0;
	public GameObject			beiJiZhongFx0;
	/// <summary>
	/// Defaults only; onCopyData replaces both values with the template's.
	/// </summary>
	public float				gouzichang=8;
	public float				gouzisudu=20;
	
	[HideInInspector]
	public xdBaseRoleLogic		pickMan;
	private bool				needPlayHuishouAnim;
	
	private	xdAmmoHook			curHook;

    private	bool				gouziHuilai;
	
	public xdSkillGouzi()
	{
	}
	public override void onCopyData(xdSkillBase cpSkb)
	{
		xdSkillGouzi	_gouzi = (xdSkillGouzi)cpSkb;
		hookAmmo = _gouzi.hookAmmo;
		qishouFx0 = _gouzi.qishouFx0;
		beiJiZhongFx0 = _gouzi.beiJiZhongFx0;
		gouzichang = _gouzi.gouzichang;
		gouzisudu = _gouzi.gouzisudu;
	}
	public override void startSkill()
	{
		if(qishouFx0) mRole.setHitFx(mRole, qishouFx0.name, 1);
	}
	public override void skillShoot()
	{
		Vector3	pos = mRole.footMan.transform.position;
		pos.y += 1;
		// The end point lies gouzichang along the caster's forward from the raised start. With the
		// default of 8, it is 8 units ahead at foot height plus 1.
		Vector3	forward = mRole.footMan.transform.forward * gouzichang + pos;
		curHook = xdAmmoHookMgr.inst.giveMeAmmoHook(mRole, 
		                                            pos, forward, 
                                                    hookAmmo.name, gouzisudu, 
		                                            xdRolePropSpc.xdDamageInfo.def);
        curHook.checkHitRange = 0.5f;
		curHook.funcHandleCheckHit = notifyAmmoHitMeHandle;
		curHook.funcHandleCheckMove = notifyAmmoMovingHandle;
		// noShowAllAnimPlay stays true until resetPrevAnim sets it back to false.
		mRole.setFootManActStop();
		mRole.noShowAllAnimPlay = true;

		// Per-shot state is reset here, so a leftover grab or return flag from an earlier shot
		// cannot end this one.
		pickMan = null;
        gouziHuilai = false;
		needPlayHuishouAnim = true;
	}

	/// <summary>
	/// Returns true to keep the shoot phase running. It returns false once the restore has run,
	/// whichever path ran it.
	/// </summary>
	public override bool skillShootUpdate()
	{
		if(pickMan)
		{
			// If the grabbed role dies or is recycled mid-pull, it is dropped and the hook is
			// treated as returned, so the restore runs on this call.
			if(pickMan.isRoleDead() || pickMan.mRecycleFlag)
			{
				pickMan = null;
				gouziHuilai = true;
			}
		}
        if (gouziHuilai && needPlayHuishouAnim)
        {
            resetPrevAnim(curHook);
            needPlayHuishouAnim = false;
            return false;
        }
        if (!needPlayHuishouAnim) return false;
		return true;
	}
	public override void cancelSkill()
	{
        // Only acts during the shoot phase, and only while the restore is still pending.
        if (state != xdSkillNpc.skillState.skillShoot) return;
		if(needPlayHuishouAnim)
		{
		    // The hook is kept in a local because curHook is nulled before resetPrevAnim. The
		    // restore needs this hook's start and last positions, but with curHook null it skips
		    // replaying the animation.
		    xdAmmoHook lastHook = curHook;
			curHook.deactive();
			curHook = null;
            resetPrevAnim(lastHook);
		}
	}
	
	private void resetPrevAnim(xdAmmoHook lastHook)
	{
		mRole.noShowAllAnimPlay = false;
		// curHook is null on the cancel path, so the animation is only replayed when the return
		// ends normally.
		if(curHook != null)
		{
			AnimationState preanim = mRole.setFootManAct(skillAnimName, true, false, 1);
			if(null == preanim) preanim = mRole.setFootManAct("common", true, false, 1);
			// The animation is seeked to the skill's hit point. For example, with skillTimePot 0.6
			// and a length of 1.5, time becomes 0.9.
			preanim.time = skillTimePot * preanim.length;
		}
		if(pickMan != null)
		{
			Vector2 linkTarPos = xdAIGridPathFind.inst.transWorldPosToGridPos(pickMan.footMan.transform.position);
			// A released role left on a static-blocked cell is moved back along the hook line. The
			// search starts from whichever hook end, start or last position, is nearer. If no spot
			// is found, the role keeps its current position. Its height is always preserved before
			// the grid block and zone are updated.
			if(xdAIGridPathFind.inst.isRangeGridStaticBlock((int)linkTarPos.x, (int)linkTarPos.y))
			{
				float startMag = (pickMan.footMan.transform.position - lastHook.startPos).magnitude;
				float lastMag = (pickMan.footMan.transform.position - lastHook.lastPos).magnitude;
				Vector3	placePos = Vector3.zero;
				bool	canMeetPos = false;
				if(startMag < lastMag)
					placePos = pickMan.mSearchApply.analyseThroughGrid(pickMan.selfInZone, lastHook.startPos, pickMan.footMan.transform.position, out canMeetPos, true);
				else
					placePos = pickMan.mSearchApply.analyseThroughGrid(pickMan.selfInZone, lastHook.lastPos, pickMan.footMan.transform.position, out canMeetPos, true);
				if(!canMeetPos) placePos = pickMan.footMan.transform.position;
				placePos.y = pickMan.footMan.transform.position.y;
				pickMan.footMan.transform.position = placePos;
				Vector2	gridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(pickMan.footMan.transform.position);
				xdAIGridPathFind.inst.setLiveGridBlock(pickMan.selfInZone, (int)gridPos.x, (int)gridPos.y, true);
                sceneZoneManager.inst.addZoneObject(pickMan.selfInZone, false);
                //计算自己是否卡在角色里面
				if(!mRole.isRoleDead() && !mRole.mRecycleFlag)
					mRole.checkSeparateOverLapSelf();
			}
			// These lines undo every flag set on the role when it was grabbed in
			// notifyAmmoHitMeHandle.
			pickMan.setCtrlRoleStun(false);
            pickMan.invalidRoleSpcl = false;
            pickMan.closeCheckOverLapSelf = false;
            pickMan.useSaveSkill = null;
		}
		pickMan = null;
	}

	/// <summary>
	/// 钩子命中的角色
	/// </summary>
	public void notifyAmmoMovingHandle(xdAmmoHook hitAmmo, Vector3 nowPos)
	{
		if(pickMan!=null)
		{
			// Once the dragged role is within one grid of the caster, the pull ends here. The
			// return is marked, the animation is restored, and the hook is deactivated, which
			// makes skillShootUpdate return false.
			if(mRole.isViewWithTargetGrid(pickMan.selfInZone, this.mRole.selfInZone, 1))
			{
                gouziHuilai = true;
				resetPrevAnim(curHook);
				needPlayHuishouAnim = false;
				hitAmmo.deactive();
			}
			else
			{
				// Otherwise the role is moved to the hook's position, keeping its own height. Its
				// grid block and zone entry are refreshed on every move.
				nowPos.y = pickMan.footMan.transform.position.y;
                pickMan.footMan.transform.position = nowPos;
				Vector2	gridPos = xdAIGridPathFind.inst.transWorldPosToGridPos(pickMan.footMan.transform.position);
				xdAIGridPathFind.inst.setLiveGridBlock(pickMan.selfInZone, (int)gridPos.x, (int)gridPos.y, true);
                sceneZoneManager.inst.addZoneObject(pickMan.selfInZone, false);
			}
		}
	}

    /// <summary>
    /// Returns false once the hit is handled: the return is marked, or the hook is pulled back. It
    /// returns true to ignore the hit. Hits are only acted on while pullState is 0, except that
    /// pullState 2 with no role marks the return. Real builds and non-enemies are ignored. Build
    /// roles, and roles with nXzCtrlRoleSkillNoControl above zero, take the effect but are not
    /// grabbed, so the hook comes back empty.
    /// </summary>
    public bool notifyAmmoHitMeHandle(xdAmmoHook hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
	{
		if(hitAmmo.pullState == 2 && hitWho == null)
		{
            gouziHuilai = true;
			return false;
		}
        if (hitAmmo.pullState != 0) return true;
		if(hitWho != null)
		{
            if (hitWho.isRealBuild()) return true;
            if(hitWho.checkTargetRelative(mRole) != xdRolePropSpc.enuXdCampState.against) return true;  //不是敌人
            if (hitWho.isBuildRole || (hitWho.nXzCtrlRoleSkillNoControl > 0))
            {
                if (hitWho.checkTargetRelative(mRole) != xdRolePropSpc.enuXdCampState.alliance)
                {
                    hitWho.chooseTarget(mRole.footMan);
                    mRole.chooseTarget(hitWho.footMan);
                }
                goSkillEff(hitWho, beiJiZhongFx0);
                pickMan = null;
                hitAmmo.pullBack(0);
                return false;
            }
			// A role already in myHandle special mode cannot be grabbed, and the hit falls through
			// to return true.
			if(hitWho.roleSpclState != enuRoleSpclMode.myHandle)
			{
                pickMan = hitWho;
                if (hitWho.checkTargetRelative(mRole) != xdRolePropSpc.enuXdCampState.alliance)
                {
                    hitWho.chooseTarget(mRole.footMan);
                    mRole.chooseTarget(hitWho.footMan);
                }
                pickMan.closeCheckOverLapSelf = true;
				pickMan.invalidRoleSpcl = true;
                // Any special mode the grabbed role is in is ended before this skill takes control
                // of it.
                if (pickMan.roleSpclState != enuRoleSpclMode.nl) pickMan.spclOverEvent();
                // If another instance of this skill still holds the role, that instance is made to
                // let go: its target is unstunned, its pickMan is cleared, and it is cancelled, so
                // only one hook owns the role.
                if (pickMan.useSaveSkill != null)
                {
                    xdSkillGouzi	oldGouzi = pickMan.useSaveSkill.GetComponent<xdSkillGouzi>();
                    if (oldGouzi != null)
                    {
                        oldGouzi.pickMan.setCtrlRoleStun(false);
                        oldGouzi.pickMan = null;
                        oldGouzi.cancelSkillInner();
                    }
                }
				pickMan.setCtrlRoleStun(true);
                pickMan.useSaveSkill = this;

                goSkillEff(pickMan, beiJiZhongFx0);
                hitAmmo.pullBack(0);
                return false;
			}
		}
		else if(hitWho == null)
		{
			hitAmmo.pullBack(0);
			return false;
		}
		return true;
	}
}
