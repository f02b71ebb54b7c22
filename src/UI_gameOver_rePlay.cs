/*
 * On click, calls the battle scene's OnceAgain.
 */
using UnityEngine;

public class UI_gameOver_rePlay : MonoBehaviour {

    void OnClick()
    {
        lgByUseBattleScene.inst.OnceAgain();
    }

}
