using UnityEngine;

public class UI_gameOver_chooseNext : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Starts the next stage.
    /// </summary>
    void OnClick()
    {
        lgByUseBattleScene.inst.NextBarriersComeOn();
    }
}
