/*
 * On click, raises the selected skill's level by one locally and refreshes the reinforce panel and
 * forge UI. It then sends the skill's slot position to the server with request type 1.
 */
using UnityEngine;

public class do_skill_reinforce_click : MonoBehaviour {



	void OnClick()
	{
        skillData skill = dotaClient.Ins.theMe.getRoleSkill(skillLogic.Ins.selID);
        if (skill == null)
        {
            Debug.LogError("技能升级错误，玩家技能为空");
            return;
        }

        // Quality is kept and only the level moves; for example, level 3 becomes 4.
        int nextLvl = skill.lvl + 1;
        skill.initSkillLvlAndQuality(skill.quality, nextLvl);
        skillLogic.Ins.init_Reinforce_panel();

        // 更新界面
        skillLogic.Ins.update_forge_ui();

        // 告诉服务器请求锻造
        int pos = dotaClient.Ins.theMe.getSkillPos(skill.ID);
        // The second argument is 1 here and 2 in the upgrade button, which keeps the two requests
        // apart.
        gameModule.ask_skill_lvl_up(pos, 1);

        Debug.Log("equip_reinforce_click");
	}
}
