/*
 * On click, makes the main player pick a target automatically and clears the target when none is
 * found. It then plays the target-change cue and a battle music cue. Nothing happens when there is
 * no main player.
 */
using UnityEngine;

public class UI_AutoChooseEnemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick(){
        if (xdBaseRoleLogic.playerMainPlayer != null)
        {
            // The search range passed is the player's final rpAlertView property value.
            GameObject obj = xdBaseRoleLogic.playerMainPlayer.autoChooseTarget(0, xdBaseRoleLogic.playerMainPlayer.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAlertView), false);
            //--沒有找到暨！容錯
            if (obj == null)
            {
                xdBaseRoleLogic.playerMainPlayer.chooseTarget(null);
            }
            //----指定戦斗背景音乐
            lgByUseBattleScene.inst.PlayChangeChoose(ChangeAllianceType_.ChangeTarByBT);
            lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[12]);
        }

	}
}
