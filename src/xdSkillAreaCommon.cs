/*
 * Places the template's first area buffer at the feet of either the caster or the selected target,
 * chosen by skillEffectRange[0]. baofa1Fx plays unbound at the caster just before. qishou1Fx plays
 * on the caster at start, cancelSkill is empty and skillShootUpdate always returns false.
 */
using UnityEngine;

public class xdSkillAreaCommon : xdSkillBase
{
    public GameObject qishou1Fx;
    public GameObject baofa1Fx;


    /// <summary>
    /// //0是主角，1是选中的目标,2是周边的目标
    /// </summary>
    public int b_TargetSkill;


    public override void onCopyData(xdSkill.xdSkillBase cpSkb)
    {
        xdSkillAreaCommon scSkb = (xdSkillAreaCommon)cpSkb;

        qishou1Fx = scSkb.qishou1Fx;
        baofa1Fx = scSkb.baofa1Fx;


    }

    public override void startSkill()
    {
        if (qishou1Fx)
        {
            mRole.setHitFx(mRole, qishou1Fx.name, 0);
        }
    }

    public override void skillShoot()
    {

        if (baofa1Fx)
        {
            mRole.setHitFxNoBind(mRole, baofa1Fx.name, 0);
        }

        //主角范围
        b_TargetSkill = (int)skillEffectRange[0];
        xdBaseRoleLogic roleBinder = mRole;
        // Values above 0 pick the target, while 0 or below keeps the caster.
        if (b_TargetSkill > 0)
        {
            roleBinder = mSkillTargetLg;
        }

        if (!roleBinder || roleBinder.isRoleDead() || roleBinder.mRecycleFlag || roleBinder.isRealBuild())
        {
            return;
        }

        // list_area_buff must hold at least one entry. The buffer gets the template's quality and
        // level, with mRole passed in.
        xdSkill.xdTerrainBuffer thTerBuffer = xdSkill.terrainBufferMgr.inst.applyBuffer(skTpl.list_area_buff[0], skTpl.quality, skTpl.lvl, mRole, roleBinder.footMan.transform.position, Quaternion.identity);
        xdSkillBase asfx = mRole.getModuleNameInAllSkill("xdSkillbdChouhenzhixin");
        // With this passive at quality 4 or more, the placed buffer's lifeAddTime goes up by one.
        if (asfx != null && skTpl.className == "xdSkillXiedu" && asfx.skTpl.quality > 3)
        {
            thTerBuffer.lifeAddTime++;
        }
    }
    public override void cancelSkill()
    {

    }

    public override bool skillShootUpdate()
    {
        return false;
    }
}
