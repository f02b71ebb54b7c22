/*
 * Teleports the caster next to its target and applies effects to both. skillShoot finds a free
 * grid cell near the target, moves the caster there and marks that cell blocked. It then turns the
 * caster toward the target, plays dajiAnim, and runs goSkillEff on the caster and goSkillEff2 on
 * the target. Against enemies, it also clears the role's skill animation state.
 */
using UnityEngine;

public class xdSkillShanshuotuxi : xdSkillBase
{
    public GameObject qishouFx = null; // 备手时特效
	public GameObject baofadianFx = null;
    public GameObject baofadian2Fx = null;
    public GameObject beijizhongFx = null;
    public string dajiAnim = string.Empty; // 击中目标时使用的动画名

    override public void onCopyData(xdSkillBase cpSkb)
    {
        var skill = (xdSkillShanshuotuxi)cpSkb;

        qishouFx = skill.qishouFx;
        baofadianFx = skill.baofadianFx;
        baofadian2Fx = skill.baofadian2Fx;
        // dajiAnim is copied, so a copy uses the template's action name.
        dajiAnim = skill.dajiAnim;
        beijizhongFx = skill.beijizhongFx;
    }

    override public void initSkill()
    {
        // 会AOE到一个点，禁止防止范围内出现自己，也是名字冲突的一种方式
        forbidSelectSelf = true;
    }

    override public void startSkill()
    {
        if (qishouFx) {
            mRole.setHitFx(mRole, qishouFx.name);
        }
    }
	
	override public void skillShoot()
	{
        // Nothing at all happens, not even effects, when the target is missing, dead, a real
        // building or recycled.
        if(null == mSkillTargetLg || mSkillTargetLg.isRoleDead() || mSkillTargetLg.isRealBuild() || mSkillTargetLg.mRecycleFlag) {
            return;
        }

        if (baofadianFx) {
            // 爆发日光特效
            mRole.setHitFxNoBind(mRole, baofadianFx.name, 0);
        }

        Vector3 wldPos;
		// If no free cell is found, the skill stops after only baofadianFx has played.
		xdGrid grid = xdAIGridPathFind.inst.searchNearbyNoBlockGrid(mSkillTargetLg.selfInZone, mRole.selfInZone);
		if(null != grid) {
			wldPos = grid.wldCenterPos;
		}
		else {
			// 没有地点可传送
			return;
		}

		// The height comes from getFootManBestHigh2 for the new position, not from the grid cell's
		// center height.
		wldPos.y = footManLogic.getFootManBestHigh2(wldPos);
		mRole.footMan.transform.position = wldPos;
		Vector2 grdPos = xdAIGridPathFind.inst.transWorldPosToGridPos(mRole.footMan.transform.position);
		// Marks the grid cell under the new position as blocked for the caster's zone.
		xdAIGridPathFind.inst.setLiveGridBlock(mRole.selfInZone, (int)grdPos.x, (int)grdPos.y, true);
        sceneZoneManager.inst.addZoneObject(mRole.selfInZone); // 不需要压摄像机，因为是造成伤害

        Vector3 escpCen = mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
        mRole.setRoleFace(escpCen);
        mRole.mPlayerCurRot = footManLogic.FOOTMAN_BASEROT_MAX - 0.5f;
        mRole.setFootManAct(dajiAnim, true, false, 1.0f);

		goSkillEff(mRole);
        goSkillEff2(mSkillTargetLg, beijizhongFx);


		if (baofadian2Fx) {
		    // 爆发日光特效
            mRole.setHitFxNoBind(mRole, baofadian2Fx.name, 0);
        }

        // Only against enemies are the skill animation fields cleared and the previous state set
        // to braAttack.
        if (xdRolePropSpc.enuXdCampState.against == mRole.checkTargetRelative(mSkillTargetLg)) {
            mRole.AnimSkillObject = null;
            mRole.AnimSkill = null;
            mHaveAnim = false;
            mPrevRoleOtherState = enuBaseRoleAction.braAttack;
        }
	}
	
	override public void cancelSkill()
	{
	}
}
