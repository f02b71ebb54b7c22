/*
 * Fires a straight projectile ahead of the role. skillShoot aims from the shoot point, or footMan,
 * along the role's facing for skillEffectRange[0], sets the hit check range to [1] and routes hits
 * to onAmmoHit. onAmmoHit applies goSkillEff only to roles that checkTargetRelative does not
 * report as alliance. It returns false after a successful effect or a call with no role, and true
 * for buildings, allies and effects that report false.
 */
using UnityEngine;

/// <summary>
/// npc普攻技能：向前方发射飞行弹药，击中非友方目标
/// </summary>
public class xdSkillNpcdujian : xdSkillBase
{

    public GameObject shootAmmo;
    public GameObject qishouFx;
    public GameObject baofadianFx;
    public GameObject beijizhongFx;

    public float jianFeiSuDu = 35;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillNpcdujian ld = (xdSkillNpcdujian)cpSkb;
        this.qishouFx = ld.qishouFx;
        this.baofadianFx = ld.baofadianFx;
        this.beijizhongFx = ld.beijizhongFx;
        this.shootAmmo = ld.shootAmmo;
        this.jianFeiSuDu = ld.jianFeiSuDu;
    }
    public override void startSkill()
    {
        if (this.qishouFx)
        {
            mRole.setHitFx(mRole, this.qishouFx.name, 0);
        }
    }
    public override void cancelSkill()
    {
    }

    public override void skillShoot()
    {
        if (this.baofadianFx)
        {
            mRole.setShootFx(mRole, this.baofadianFx.name, 0);
        }

        if (this.shootAmmo)
        {
            GameObject shootPointGoj = mRole.getFootManShootPoint(0);
            if (!shootPointGoj)
            {
                shootPointGoj = this.mRole.footMan;
            }
            Vector3 point1 = shootPointGoj.transform.position;
            Vector3 point2 = this.mRole.transform.forward;
            // Example: a facing of (0,0,1), a range of 8 and a shoot point at (2,1,0) give an end
            // point of (2,1,8). Unlike the fan skill, the facing keeps its vertical part.
            point2 = point2 * this.skillEffectRange[0] + point1;

            xdRolePropSpc.xdDamageInfo damageData = new xdRolePropSpc.xdDamageInfo();
            damageData.damage = 0;
            damageData.type2 = damageData.type = xdRolePropSpc.xdDamageTyp.normal;
            damageData.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;

            xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(
                mRole, point1,
                point2,
                this.shootAmmo.name, null, this.jianFeiSuDu,
                damageData,
                null
                );
            // The hit check is attached after creation instead of passing a landing callback, and
            // its radius comes from skillEffectRange[1].
            ammo.funcHandleCheckHit = this.onAmmoHit;
            ammo.checkHitRange = this.skillEffectRange[1];
        }

    }

    private bool onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
    {
        if (hitWho != null)
        {
            if (hitWho.isRealBuild())
            {
                return true;
            }
            // Enemies and neutral roles both pass; only allies are skipped and fall through to
            // return true.
            if (mRole.checkTargetRelative(hitWho) != xdRolePropSpc.enuXdCampState.alliance)
            {
                bool flg = this.goSkillEff(hitWho, beijizhongFx, null);
                if (flg)
                {//击中目标
                    return false;
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }
}
