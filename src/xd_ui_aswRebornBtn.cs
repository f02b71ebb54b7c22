/*
 * Answer button of the reborn panel: a click hides the linked xd_ui_reborn object, reports this
 * button's result through its funcNotifyRs callback and plays a sound.
 */
using UnityEngine;

public class xd_ui_aswRebornBtn : MonoBehaviour
{
    public int result;
    public xd_ui_reborn lg_asw;
    //--------------------------------------------------------------------------------------------------------------------
    void Start()
    {

    }
    //----------------------------------------------------------------------------------------------------
    void OnClick()
    {
        // Without a linked panel, only the sound plays; result 0 picks event key 18 and any other
        // value picks 17.
        if (lg_asw)
        {
            lg_asw.gameObject.SetActive(false);
            if (lg_asw.funcNotifyRs != null)
            {
                lg_asw.funcNotifyRs(result);
            }
        }

        if (result == 0)
        {
            lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[18]);
        }
        else
        {
            lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[17]);
        }
    }
	//--------------------------------------------------------------------------------------------------------------------
}
