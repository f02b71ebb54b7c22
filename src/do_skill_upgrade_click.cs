/*
 * On click, raises the selected skill's quality by one locally and refreshes the upgrade panel and
 * forge UI. It then sends the skill's slot position to the server with request type 2.
 */
using UnityEngine;

public class do_skill_upgrade_click : MonoBehaviour {
    void OnClick()
	{
        skillData skill = dotaClient.Ins.theMe.getRoleSkill(skillLogic.Ins.selID);
        if (skill == null)
        {
            Debug.LogError("技能升级错误，玩家技能为空");
            return;
        }

        // Level is kept and only quality moves; for example, quality 2 becomes 3.
        int nextQ = skill.quality + 1;
        skill.initSkillLvlAndQuality(nextQ, skill.lvl);
        skillLogic.Ins.init_upgrade_panel();

        // 更新界面
        skillLogic.Ins.update_forge_ui();

        // 告诉服务器请求锻造
        int pos = dotaClient.Ins.theMe.getSkillPos(skill.ID);
        gameModule.ask_skill_lvl_up(pos, 2);
        Debug.Log("equip_reinforce_click");
	}
}
