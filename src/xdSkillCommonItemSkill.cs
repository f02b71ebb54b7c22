/*
 * At shoot applies the skill's effects to the selected target, passing beiJiZhongFx to goSkillEff.
 * When the call returns true, it also plays beiJiZhongFxMount0 on that target.
 */
using UnityEngine;


/// <summary>
/// 用于物品中对有必杀的物品技能施放，也是用于没有弹道的技能。
/// </summary>
public class xdSkillCommonItemSkill : xdSkillBase
{
    public GameObject beiJiZhongFx;
    public GameObject beiJiZhongFxMount0;



    public override void onCopyData(xdSkill.xdSkillBase cpSkb)
    {
        xdSkillCommonItemSkill scSkb = (xdSkillCommonItemSkill)cpSkb;
        beiJiZhongFx = scSkb.beiJiZhongFx;
        beiJiZhongFxMount0 = scSkb.beiJiZhongFxMount0;
    }

    public override void skillShoot()
    {
        // Only a null target is ruled out before the effects are applied.
        if (mSkillTargetLg != null)
        {
            bool bBaoji = goSkillEff(mSkillTargetLg, beiJiZhongFx, null);
            if (bBaoji && beiJiZhongFxMount0 != null)
            {
                mRole.setHitFx(mSkillTargetLg, beiJiZhongFxMount0.name, 0);
            }
        }
    }
}
