/*
 * Knocks back a hostile target. skillShoot requires a live, non-recycled, non-building target that
 * checkTargetRelative reports as against. It applies goSkillEff and, on success, pushes the target
 * away from the role by backlen. If the role also owns the module named xdSkillbdJinzhanzhifu, the
 * first spell2 effect gets a buff-time bonus and goSkillEff2 is applied to the target.
 */
using UnityEngine;

/// <summary>
/// 僵尸技能：击退
/// </summary>
public class xdSkillJitui : xdSkillBase
{

    public GameObject qishouFx;
    public GameObject baofadianFx;
    public GameObject beijizhongFx;
    public GameObject beijizhongFx2;

    bool isCollidOnWall;

    float backlen;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillJitui ld = (xdSkillJitui)cpSkb;
        this.qishouFx = ld.qishouFx;
        this.baofadianFx = ld.baofadianFx;
        this.beijizhongFx = ld.beijizhongFx;
    }
    public override void initSkill()
    {
        // Computed once at init. Example: [0]=2, [1]=0.5 and quality 3 give 3.5.
        this.backlen = this.skillEffectRange[0] + this.skTpl.quality * this.skillEffectRange[1];
        this.setAutoClickOpen(true);
    }
    public override void startSkill()
    {
        if (this.qishouFx)
        {
            mRole.setHitFx(mRole, this.qishouFx.name, 0);
        }
    }

    public override void skillShoot()
    {
        if (!this.mSkillTargetLg || this.mSkillTargetLg.isRoleDead()
            || this.mSkillTargetLg.mRecycleFlag || this.mSkillTargetLg.isRealBuild()
            || this.mRole.checkTargetRelative(this.mSkillTargetLg) != xdRolePropSpc.enuXdCampState.against)
        {
            return;
        }

        this.isCollidOnWall = false;
        if (this.baofadianFx)
        {
            mRole.setHitFxNoBind(mRole, this.baofadianFx.name, 0);
        }
        
        bool flg = false;
        flg = this.goSkillEff(this.mSkillTargetLg, beijizhongFx, null);
        if (flg)
        {
            // The push starts from the role's footMan position, and its result is kept in
            // isCollidOnWall; the onCollid callback does nothing.
            this.isCollidOnWall = this.roleByPushBack(this.onCollid, this.mSkillTargetLg, this.mRole.footMan.transform.position, this.backlen);
        }

        //拥有该被动技能时增加buff时间
        xdSkillBase whSkill = mRole.getModuleNameInAllSkill("xdSkillbdJinzhanzhifu");
        if (whSkill != null)
        {
            //击晕僵尸的发动时间增益 30%*（buff等级-1）
            xdSkillEffect xse = this.spell2EffList[0];
            xse.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
            // Example: quality 3 gives 0.6 and quality 1 gives 0. goSkillEff2 below runs even when
            // the knockback effect reported false.
            xse.addSubOpParam1 = (whSkill.skTpl.quality - 1) * 0.3f;

            this.goSkillEff2(this.mSkillTargetLg, null, null);
        }
    }

    public void onCollid(xdMapZoneSpc.zoneObjectTyp hitTarget, xdMapZoneSpc.zoneObjectTyp whoHitMe, xdRolePropSpc.xdDamageInfo _di)
    {
    }

    public override void cancelSkill()
    {
    }
}
