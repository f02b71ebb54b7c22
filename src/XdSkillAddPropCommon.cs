using UnityEngine;
using SimpleJson;


/// <summary>
/// 增加自身的属性，基本就是加血
/// </summary>
public class xdSkillAddPropCommon : xdSkillBase
{
    public GameObject baofadianFx;
    public int AddType;

    /// <summary>
    /// 设定一个标志位
    /// </summary>
    private bool b_HasChange = false;

    public override void onCopyData(xdSkill.xdSkillBase cpSkb)
    {
        xdSkillAddPropCommon scSkb = (xdSkillAddPropCommon)cpSkb;

        baofadianFx = scSkb.baofadianFx;
        AddType = scSkb.AddType;
    }

    public override void startSkill()
    {
        // The flag stops the property bonus from being added more than once per instance.
        if (!b_HasChange)
        {
            b_HasChange = true;
            // The final value, not the base value, is read and then written back as the new base,
            // so other modifiers on the final value get folded into the base.
            float _baseValue = mRole.propIO.getFinalProp((xdRolePropSpc.enuXdRoleProp)AddType);
            float _addValue = skillEffectRange[0];
            mRole.propIO.setBaseProp((xdRolePropSpc.enuXdRoleProp)AddType, _baseValue + _addValue);
            if (baofadianFx)
            {
                mRole.setShootFx(mRole, baofadianFx.name, 0);
            }
            goSkillEff(mSkillTargetLg, null, null);
        }
    }

    public override void cancelSkill()
    {
        // The bonus is taken off again as the base, but the flag stays set, so startSkill will not
        // add it again after a cancel.
        if (b_HasChange)
        {
            float _baseValue = mRole.propIO.getFinalProp((xdRolePropSpc.enuXdRoleProp)AddType);
            float _addValue = skillEffectRange[0];
            mRole.propIO.setBaseProp((xdRolePropSpc.enuXdRoleProp)AddType, _baseValue - _addValue);;
        }
    }

    public override void skillShoot()
    {


    }
}
