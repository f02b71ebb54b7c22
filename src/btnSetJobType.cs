/*
 * Job filter buttons. Each carries a job id (-1 for all). A click resets the hero list's scroll,
 * applies the filter and replays a fade-in on the enclosing panel. It then moves the highlight
 * colour from the previous button to itself through the static selectObj.
 */
using UnityEngine;

/// <summary>
/// 点击职业按钮筛选符合条件的英雄对象(用到HeroGridList)
/// </summary>
public class btnSetJobType : MonoBehaviour {
	public int job = -1;//0- 近战   1- 远程   2- 魔法  3- 治疗  4- 平民   5-勇者  6-魔剑士
	public static btnSetJobType selectObj;

	void OnEnable()
	{
		// When enabled, the "all" button (-1) is highlighted and becomes selectObj, while the
		// others are grey at 208/255.
		if (job == -1)
		{
			gameObject.GetComponentInChildren<UILabel>().color = new Color(1f, 200f / 255f, 75f / 255f);
			selectObj = this;
		}
		else
		{
			float f = 208f / 255;
			gameObject.GetComponentInChildren<UILabel>().color = new Color(f, f, f);
		}
	}
	void OnClick()
	{
		HeroGridList heroGridList = PopInformationWindow.ins.Panel_TeamTop.GetComponent<HeroGridList>();
		//还原滚动条位置到顶端
		heroGridList.hero_Scrollbar.scrollValue = 0;

		heroGridList.currentJobType = job;
		heroGridList.FilterJob();

		//为了显示效果，列表强制渐显
		UIPanel p = NGUITools.FindInParents<UIPanel>(heroGridList.hero_Grid.gameObject);
		float t = p.GetComponent<TweenAlpha>().duration;
		// Alpha is set to 0 at once, then tweened to 1 over the panel's own TweenAlpha duration.
		TweenAlpha.Begin(p.gameObject, 0, 0);
		TweenAlpha.Begin(p.gameObject, t, 1);

		//上一个选定的按钮颜色恢复
		if (selectObj != null)
		{
			float f = 208f / 255;
			selectObj.gameObject.GetComponentInChildren<UILabel>().color = new Color(f, f, f);
		}
		gameObject.GetComponentInChildren<UILabel>().color = new Color(1f, 200f / 255f, 75f / 255f);
		selectObj = this;
	}
}
