/*
 * One class drives two skill templates, told apart by skTpl.className. On shoot it plays a muzzle
 * effect, spawns a claw effect under the caster and applies the skill effect to the current
 * target, then adjusts targeting according to the template.
 */
using UnityEngine;

public class xdSkillBossSisui : xdSkillBase
{    
    public GameObject qishouFx;      //起手待机状态
    public GameObject baofadianFx;        //枪口爆发点
    public GameObject beijizhongFx;         //命中目标点
    public GameObject zhuahengFx;        //爪痕
    public Vector3 offsetPos = Vector3.zero;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var kb = ((xdSkillBossSisui)cpSkb);
        qishouFx = kb.qishouFx;
        baofadianFx = kb.baofadianFx;
        beijizhongFx = kb.beijizhongFx;
        zhuahengFx = kb.zhuahengFx;
        offsetPos = kb.offsetPos;
    }

    public override void startSkill()
    {
        if ((bool)qishouFx) //起手特效
        {
            mRole.setHitFx(mRole, qishouFx.name, 1);
        }
    }
    public override void skillShoot()
    {
        if ((bool)baofadianFx)
        {
            mRole.setHitFx(mRole, baofadianFx.name, 0);
        }
        //把中心点设置为人物的脚底下
        Vector3 tmpbase = Vector3.one;
        // The claw effect is scaled 1.2 for the xdSkillBossSisui template and 0.6 for any other
        // className.
        if (skTpl.className == "xdSkillBossSisui")
        {
            tmpbase.Set(1.2f, 1.2f, 1.2f);
        }
        else
        {
            tmpbase.Set(0.6f, 0.6f, 0.6f);
        }
        // The claw effect sits at the caster's feet plus offsetPos and takes the caster's
        // rotation.
        Vector3 tmpPos = mRole.footMan.transform.position+offsetPos;
        var fx = xdMapZoneSpc.xdFx.applyFx(zhuahengFx.name, null, null, tmpPos, tmpbase, mRole.footMan.transform.rotation, true, 1);
        goSkillEff(mSkillTargetLg, beijizhongFx);
        // For xdSkillSisui, a non-allied target and the caster are made to target each other.
        if (skTpl.className == "xdSkillSisui" && mSkillTargetLg.checkTargetRelative(mRole) != xdRolePropSpc.enuXdCampState.alliance)
        {
            //玩家技能杀戮
            mSkillTargetLg.chooseTarget(mRole.footMan);
            mRole.chooseTarget(mSkillTargetLg.footMan);
        }
        // For xdSkillBossSisui, when the target's career is not 5, the caster switches to the
        // first non-allied role in zone-list order whose career is 5. Invalid roles and the caster
        // itself are skipped, and nothing changes if no such role is found.
        if (mSkillTargetLg.propIO.career != 5 && skTpl.className == "xdSkillBossSisui")
        {
            //BOSS技能嗜悦
            for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
            {
                var rbzone = sceneZoneManager.inst.zoneRBObjList[i];
                var hwRole = (xdBaseRoleLogic)rbzone.ftLg;
                if (!hwRole || hwRole.isRoleDead() || hwRole.mRecycleFlag || hwRole.isRealBuild() || rbzone == mRole.selfInZone)
                {
                    continue;
                }
                if (mRole.checkTargetRelative(hwRole) != xdRolePropSpc.enuXdCampState.alliance && hwRole.propIO.career==5)
                {
                    mRole.chooseTarget(hwRole.footMan);
                    break;
                }
            }
        }
    }
}
