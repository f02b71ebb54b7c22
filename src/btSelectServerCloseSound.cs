using UnityEngine;

/// <summary>
/// Plays the close sound whenever the object is disabled, including scene unloads.
/// </summary>
public class btSelectServerCloseSound : MonoBehaviour 
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 这个方法当这个物体关闭的时刻触发的。
    /// </summary>
    void OnDisable () 
    {
        // Runs on any disable, not only when the player closes the panel.
        SoundMag.Ins.Play("AUI5", false, PlayType.PT_Effect);
	}
}
