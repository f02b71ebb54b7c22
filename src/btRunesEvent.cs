/*
 * Forwards a click to UIRunesMag.CallFunc with the id assigned in Start, if RunesLogic is set.
 */
using UnityEngine;

/// <summary>
/// 符文面板按钮绑定
/// </summary>
public class btRunesEvent : MonoBehaviour {
    public int nClickId;
    public UIRunesMag RunesLogic;

	void OnClick() 
	{
        if (RunesLogic)
        {
            RunesLogic.CallFunc(nClickId);
        }
    }
}
