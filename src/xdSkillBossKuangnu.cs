/*
 * A boss skill that plays a muzzle effect and applies its skill effect to the caster on shoot. It
 * then keeps the shoot phase alive for endActionTime seconds, shaking the main camera every
 * shakeCameraTime seconds.
 */
using UnityEngine;

public class xdSkillBossKuangnu : xdSkillBase
{    
    public GameObject qishouFx;      //起手待机状态
    public GameObject baofadianFx;        //枪口爆发点

    public float endActionTime=2;
    public float endActionAge;
    public float shakeCameraTime=0.3f;
    float shakeCameraAge;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        var kb = ((xdSkillBossKuangnu)cpSkb);
        qishouFx = kb.qishouFx;
        baofadianFx = kb.baofadianFx;

        endActionTime = kb.endActionTime;
        shakeCameraTime = kb.shakeCameraTime;
        setIsShootFaceTarget(false);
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
        goSkillEff(mRole, null, null, 100001);
        endActionAge = 0;
        // Starting the shake age at its limit makes the first update shake at once. With the
        // defaults 2 and 0.3, the camera shakes about seven times.
        shakeCameraAge = shakeCameraTime;
    }
    public override void cancelSkill()
    {
        if (state!= xdSkillNpc.skillState.skillShoot)
        {
            return ;
        }
    }
    public override bool skillShootUpdate()
    {
        endActionAge += Time.deltaTime;
        // The end test runs before the shake, so the frame that ends the phase does not shake.
        if (endActionAge >= endActionTime)
        {
            return false;
        }
        shakeCameraAge += Time.deltaTime;
        if (shakeCameraAge>=shakeCameraTime)
        {
            shakeCameraAge = 0;
            //摄像机震动
            sceneZoneManager.inst.shakeMainCamera();
        }
        return true;
    }
}
