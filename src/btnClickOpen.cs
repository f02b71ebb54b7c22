/*
 * On click, passes this row's playerRank to the shared member panel, parks the content off-screen,
 * activates the panel and opens it in kJJC mode, which later brings the content on-screen.
 */
using UnityEngine;

/// <summary>
/// 点击详细数据
/// </summary>
public class btnClickOpen : MonoBehaviour {
	public playerRank playerRankData;
	private float time;

	private JJCMemberInfoPanel jjcPanel;

	void Start()
	{
		jjcPanel = UIPVPMag.Ins.panel_JJCMember.GetComponent<JJCMemberInfoPanel>();
	}

	void OnClick()
	{
        jjcPanel.playerRankData = playerRankData;
        jjcPanel.panelContent.transform.position = new Vector3(0, 2000, -50);
		//开启详细界面
		UIPVPMag.Ins.panel_JJCMember.SetActive(true);
		jjcPanel.OPen(JJCMemberType.kJJC);
	}
}
