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
        // The flag stops the property bonus from being added again before cancelSkill takes it off.
        if (!b_HasChange)
        {
            b_HasChange = true;
            float _baseValue = mRole.propIO.getBaseProp((xdRolePropSpc.enuXdRoleProp)AddType);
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
        // The bonus is taken off the base again and the flag cleared, so a later startSkill adds it again.
        if (b_HasChange)
        {
            b_HasChange = false;
            float _baseValue = mRole.propIO.getBaseProp((xdRolePropSpc.enuXdRoleProp)AddType);
            float _addValue = skillEffectRange[0];
            mRole.propIO.setBaseProp((xdRolePropSpc.enuXdRoleProp)AddType, _baseValue - _addValue);;
        }
    }

    public override void skillShoot()
    {


    }
}
