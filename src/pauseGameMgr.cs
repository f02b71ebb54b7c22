/*
 * Toggles game pause. A click flips the static g_PauseGame and sets Time.timeScale to 0 or 1. It
 * then plays one cue on pause and another on resume. pauseGame changes state only when the battle
 * UI accepts opening or closing its pause dialog. pauseGameLogic sets the flag and time scale
 * without touching the dialog.
 */
using UnityEngine;

public class pauseGameMgr : MonoBehaviour {

    public static bool g_PauseGame = false;//停止游戏

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    void OnClick()
    {
        pauseGame(!g_PauseGame);//对游戏暂停管理，到这儿
        if (g_PauseGame)
        {
            lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[13]);
        }
        else
        {
            lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[15]);
        }
    }
    public static void pauseGame(bool pause)
    {
        // A false return leaves g_PauseGame and timeScale unchanged, so OnClick then plays the cue
        // for the unchanged state.
        bool flag = xdBattleUIMgr.inst.openPauseDialog(pause);
        if (!flag)
        {
            return;
        }

        g_PauseGame = pause;

        if (pause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    //-----------------------------------------------
    public static void pauseGameLogic(bool pause)
    {
        // Unlike pauseGame, this applies the change unconditionally and opens no dialog.
        g_PauseGame = pause;

        if (pause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }

    }
}
