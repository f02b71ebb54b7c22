using UnityEngine;

public class UI_gameOver_choose : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Returns to the main scene and plays event music key 16.
    /// </summary>
    void OnClick()
    {
        xdBattleSceneLeader.inst.goBackMainScene();
        lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[16]);
    }
}
