/*
 * On click, the member panel's scale tween plays in reverse. When it finishes, FinishClose unhooks
 * itself, deactivates the panel and parks its content off-screen at y 2000 for the next open.
 */
using UnityEngine;

/// <summary>
/// 点击关闭按钮
/// </summary>
public class btnClickClose : MonoBehaviour {
	void OnClick()
	{
		//收缩
		TweenScale ts = UIPVPMag.Ins.panel_JJCMember.GetComponentInChildren<TweenScale>();
		ts.enabled = true;
		ts.onFinished = FinishClose;
		ts.Play(false);
		ts.Reset();
	}

    private void FinishClose(UITweener tw)
    {
        tw.onFinished = null;
        UIPVPMag.Ins.panel_JJCMember.SetActive(false);
        UIPVPMag.Ins.panel_JJCMember.GetComponent<JJCMemberInfoPanel>().panelContent.transform.position = new Vector3(0, 2000, -50);
    }
}
