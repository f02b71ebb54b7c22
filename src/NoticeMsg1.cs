/*
 * Shows one sliding notice. The caller sets its text, start and end positions, and an optional
 * completion callback, then ShowMsg replays the alpha and position tweens from their start. When
 * the position tween ends, OnMsgFinished hands the stored key back to the callback, so the caller
 * can tell which notice finished. Start wires that handler and activates the panel, so it must run
 * before completion can be reported.
 */
using UnityEngine;using System.Collections;
public class NoticeMsg1 : MonoBehaviour
{
	
	public GameObject NoticePanel;
	
	public UILabel NoticeMsg;
	
	private OnFinishNoticeMsg CallMsg;
	
	/// <summary>
	/// Key passed back to CallMsg; SetOnFinish sets the two together.
	/// </summary>
	private float fKey;
	
	private void Start()
	{
		this.NoticePanel.SetActive(true);
		this.NoticePanel.GetComponent<TweenPosition>().onFinished = new UITweener.OnFinished(this.OnMsgFinished);
	}
	
	private void Update()
	{
	}
	
	public void OnMsgFinished(UITweener tween)
	{
		bool flag = this.CallMsg != null;
		if (flag)
		{
			this.CallMsg(this.fKey);
		}
	}
	
	public void SetNoticeMsg(string Msg)
	{
		this.NoticeMsg.text = Msg;
		// Background height follows the text: label height (relativeSize.y × label scale y) plus
		// 14. For example, two lines at a scale of 20 give 2 × 20 + 14 = 54. The x scale is kept.
		this.gameObject.transform.FindChild("BG_Popup").transform.localScale = new Vector3(this.gameObject.transform.FindChild("BG_Popup").transform.localScale.x, this.NoticeMsg.relativeSize.y * this.NoticeMsg.transform.localScale.y + 14f, 1f);
	}
	
	public void SetFromPos(Vector3 FromPos)
	{
		this.NoticePanel.GetComponent<TweenPosition>().from = FromPos;
	}
	
	public void SetToPos(Vector3 ToPos)
	{
		this.NoticePanel.GetComponent<TweenPosition>().to = ToPos;
	}
	
	public void ShowMsg()
	{
		// Both tweens are rewound before playing, so every call replays from the start position.
		this.NoticePanel.GetComponent<TweenPosition>().Reset();
		this.NoticePanel.GetComponent<TweenAlpha>().Reset();
		this.NoticePanel.GetComponent<TweenAlpha>().Play(true);
		this.NoticePanel.GetComponent<TweenPosition>().Play(true);
	}
	
	public void SetOnFinish(float MsgKey, OnFinishNoticeMsg CallbackMsg)
	{
		this.fKey = MsgKey;
		this.CallMsg = CallbackMsg;
	}
}
