/*
 * Cooldown button whose countdown start calls SetAllFriendFightIt on the NPC manager.
 */
using UnityEngine;

public class xd_ui_JihuoCDBtn : xd_ui_CDBtn
{
    void Start()
    {
        funcOnStart = onCDStart;
    }

    public void onCDStart()
    {
		BattleSceneNpcMag.inst.SetAllFriendFightIt();
    }
}
