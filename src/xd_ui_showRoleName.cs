/*
 * Paired name-display toggle buttons, one object named BT_On and one named BT_Off, that share
 * static fields. Each button shows only while it can switch to the other state, and a click swaps
 * which one is visible and passes the new setting to xdBaseRoleLogic.showNameText.
 */
using UnityEngine;

public class xd_ui_showRoleName : MonoBehaviour
{
    public static GameObject btnKai = null, btnGuan;
    void Awake()
    {
        if (base.name == "BT_On")
        {
            btnKai = base.gameObject;
            btnKai.gameObject.SetActive(!xdBaseRoleLogic.showName);
        }
        if (base.name == "BT_Off")
        {
            btnGuan = base.gameObject;
            btnGuan.gameObject.SetActive(xdBaseRoleLogic.showName);
        }
    }
    void Start()
    {
    }
    void Update()
    {
    }
    void OnClick()
    {
        // Both statics must be set, which needs both buttons to have woken. Unity's null test also
        // rejects destroyed objects.
        if (!btnGuan || !btnKai)
        {
            return;
        }
        if (this.gameObject == btnKai)
        {
            btnKai.SetActive(false);
            btnGuan.SetActive(true);
            xdBaseRoleLogic.showNameText(true);
        }
        else if (this.gameObject == btnGuan)
        {
            btnKai.SetActive(true);
            btnGuan.SetActive(false);
            xdBaseRoleLogic.showNameText(false);
        }
        // Requests entry 14 of MusicEveKeyList_ as a PlayEve event on every click, including one
        // from an object that matches neither button.
        lgByUseBattleScene.inst.PlayBattleMusic(
            BattleMusicMsgType_.PlayEve,
            lgByUseBattleScene.inst.MusicEveKeyList_[14]);
    }
}
