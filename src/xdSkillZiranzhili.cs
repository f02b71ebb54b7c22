/*
 * Affects a centre role, then hits and knocks back the hostile roles around it. The centre is the
 * skill target when it is live, non-building, non-recycled and allied, otherwise the caster. The
 * centre receives the first spell's effects with zijibeijizhongFx. Every zone-list role within
 * skillEffectRange[0] of the centre that stands against the centre and passes
 * goSkillConfirmEffectRelative gets the second spell's effects. Each success pushes that role away
 * from the centre's position by tanfeijuli.
 */
using UnityEngine;
using System.Collections.Generic;

    public class xdSkillZiranzhili : xdSkillBase
    {
        /// <summary>
        /// 起手上的技能特效，每次技能之前出现一次
        /// </summary>
        public GameObject qishouFx;
        /// <summary>
        /// 暴发点的技能发射特效
        /// </summary>
        public GameObject baofaFx;
        /// <summary>
        /// 暴发点的技能发射特效2
        /// </summary>
        public GameObject baofa2Fx;
        /// <summary>
        /// 被击中的技能特效
        /// </summary>
        public GameObject beijizhongFx;
        /// <summary>
        /// 自己的被技能特效
        /// </summary>
        public GameObject zijibeijizhongFx;
        /// <summary>
        /// 对目标的推开力度
        /// </summary>
        public int tanfeijuli = 7;

        public override void onCopyData(xdSkillBase cpSkb)
        {
            xdSkillZiranzhili cpSkh = (xdSkillZiranzhili)cpSkb;
            qishouFx = cpSkh.qishouFx;
            baofaFx = cpSkh.baofaFx;
            baofa2Fx = cpSkh.baofa2Fx;
            beijizhongFx = cpSkh.beijizhongFx;
            zijibeijizhongFx = cpSkh.zijibeijizhongFx;
            tanfeijuli = cpSkh.tanfeijuli;

            setIsShootFaceTarget(false);
        }

        public override void startSkill()
        {
            if (qishouFx != null)
            {
                mRole.setShootFx(mRole, qishouFx.name, 0);
            }
        }

        public override void skillShoot()
        {
            if (baofaFx != null)
            {
                mRole.setShootFx(mRole, baofaFx.name, 0);
            }

            xdBaseRoleLogic checkLgNoBuild = null;
            //被影响到的目标
            if (mSkillTargetLg != null && !mSkillTargetLg.isRoleDead() && !mSkillTargetLg.mRecycleFlag && !mSkillTargetLg.isRealBuild())
            {
                checkLgNoBuild = mSkillTargetLg;
            }
            else
            {
                checkLgNoBuild = mRole;//保证技能对自己是有效的
            }

            if (checkLgNoBuild == null)
            {
                checkLgNoBuild = mRole;//保证技能对自己是有效的
            }
            // The relation is checked on the original mSkillTargetLg; anything but alliance moves
            // the centre to the caster.
            xdRolePropSpc.enuXdCampState remm = mRole.checkTargetRelative(mSkillTargetLg);
            if (remm != xdRolePropSpc.enuXdCampState.alliance)
            {
                checkLgNoBuild = mRole;//保证技能对自己是有效的
            }

            if (baofa2Fx != null)
            {
                checkLgNoBuild.setHitFxNoBind(checkLgNoBuild, baofa2Fx.name, 0);
            }

            // The result of this call is overwritten in the loop below, where only the per-target
            // results are used.
            bool beene = goSkillEff(checkLgNoBuild, zijibeijizhongFx, null);

            //获取范围内的敌对目标
            List<xdMapZoneSpc.zoneObjectTyp> zlist = sceneZoneManager.inst.zoneRBObjList;
            xdMapZoneSpc.zoneObjectTyp zt;
            xdBaseRoleLogic zhLg;

            float shifangqiu = skillEffectRange[0];
            //遍历快读查找
            lgList.Clear();
            for (int ii = 0; ii < zlist.Count; ++ii)
            {
                zt = zlist[ii];
                zhLg = (xdBaseRoleLogic)zt.ftLg;
                // The relation is asked from each candidate toward the centre, and only against
                // passes.
                if (zhLg == null || (zhLg.isRoleDead()) || zhLg.mRecycleFlag || zhLg.isRealBuild() || zhLg.checkTargetRelative(checkLgNoBuild) != xdRolePropSpc.enuXdCampState.against)
                {
                    continue;
                }
                //检查是否在圆内
                if (checkLgNoBuild.isViewWithTargetGrid(zhLg.selfInZone, checkLgNoBuild.selfInZone, shifangqiu) &&
                    goSkillConfirmEffectRelative(zhLg))
                {
                    //符合距离
                    //形成一个列表
                    lgList.Add(zhLg);
                }
            }

            // Counted before effects are applied, so it includes roles whose effect later fails.
            mSkillNeighbourCount = lgList.Count;
            for (int ii = 0; ii < lgList.Count; ++ii)
            {
                xdBaseRoleLogic xzlg = lgList[ii];
                if (xzlg != null)
                {
                    beene = goSkillEff2(xzlg, beijizhongFx, null);
                    if (beene)
                    {
                        // The push origin is the centre's foot position, so roles move away from
                        // whichever role was chosen as centre.
                        roleByPushBack(null, xzlg, checkLgNoBuild.footMan.transform.position, tanfeijuli);
                    }
                }
            }
        }
    }
