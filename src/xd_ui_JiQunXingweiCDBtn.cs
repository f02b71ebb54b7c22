/*
 * Cooldown button for a skill taken from the main player. Start sets onCDStart as the base class's
 * start callback, so each countdown start fetches the skill by jinengId, fires it, calls
 * setObstructionHidden(1) and plays a sound. onCDStartSy fires the skill from code only once the
 * countdown is over, then starts the countdown through goSkillUI. rebuildSkill binds the button to
 * a skill by class name and creates one when the main player lacks it.
 */
using UnityEngine;

public class xd_ui_JiQunXingweiCDBtn : xd_ui_CDBtn {
    //----------------------------------------------------------------------------------------------------
    #region typeAndData
	public int jinengId;
    public string jiqunJinengName = string.Empty;

	#endregion

	//----------------------------------------------------------------------------------------------------
	#region fields
	#endregion
	//----------------------------------------------------------------------------------------------------

	//----------------------------------------------------------------------------------------------------
	#region callback Funcs
    //----------------------------------------------------------------------------------------------
    void Start()
    {
		// The base OnPress and goSkillUI reach onCDStart through this assignment.
		funcOnStart = onCDStart;
    }
    //----------------------------------------------------------------------------------------------

    public void onCDStart()
    {
        //Tip: jinengId == -1: 动态支援技能
        if (jiqunJinengName == null || jiqunJinengName == string.Empty)
        {
            // With no name and no skill, this returns before firing, hiding or playing the sound.
            if (skill == null) 
            {
                //防止技能没有创建成功
                return;
            }
        }
        if (xdBaseRoleLogic.mainPlayer)
        {
            //-----
            skill = xdBaseRoleLogic.mainPlayer.getSkillInToList(jinengId);

            if(skill != null)
            {
				skill.skillShoot();
            }
        
        }

        xdObstructionMgr.inst.setObstructionHidden(1);

        lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[6]);
    }
    //----------------------------------------------------------------------------------------------

    public void onCDStartSy()
    {
        //Tip: jinengId == -1: 动态支援技能
        if (jiqunJinengName == null || jiqunJinengName == string.Empty)
        {
            if (skill == null)
            {
                //防止技能没有创建成功
                return;
            }
        }

        // Refuses to fire while any countdown time remains.
        if (mCoolDownAge > 0)
        {
            return;
        }

        if (xdBaseRoleLogic.mainPlayer)
        {
            //-----
            skill = xdBaseRoleLogic.mainPlayer.getSkillInToList(jinengId);

            if (skill != null)
            {
                skill.skillShoot();
                // goSkillUI also invokes funcOnStart, so once Start has run, onCDStart runs here
                // as well.
                goSkillUI();
            }
        }

        xdObstructionMgr.inst.setObstructionHidden(1);

        lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[6]);
    }
    //----------------------------------------------------------------------------------------------
    public void rebuildSkill(string skillClassName, int skillID, int qulity, int level)
    {
        if (xdBaseRoleLogic.mainPlayer)
        {
            // Name and id are stored even when both the lookup and the creation fail.
            jiqunJinengName = skillClassName;
            jinengId = skillID;

            // An existing skill keeps the current coolDownTime and icon; only a newly created
            // skill updates them.
            skill = xdBaseRoleLogic.mainPlayer.getSkill(jiqunJinengName);

            if(skill == null)
            {
				skill = xdSkillBase.gCreateDynamicWenZhangSkill(xdBaseRoleLogic.mainPlayer, skillID, qulity, level);
                if (skill == null)
                {
                    //防止技能没有创建成功
                    return;
                }
                // Creation succeeded here.
                coolDownTime = skill.skillCoolDownTime; //no skill is no use

                UISprite tubiaoUISrc = transform.parent.FindChild("Panel_IMG/IMG_Skill0").gameObject.GetComponent<UISprite>();

                tubiaoUISrc.atlas = lgAtlasMag.inst.GetThisAtlas(skill.skTpl.icon_atlas);
                tubiaoUISrc.spriteName = skill.skTpl.icon_spriteName;
            }
        }
    }

    #endregion
    //----------------------------------------------------------------------------------------------------
}
