/*
 * Drives several modal popups: two confirmation dialogs that share one pending callback, a
 * text-input panel, and a screenshot-share panel that follows a timed flash. Start records the
 * first instance in the static Ins and wires each button, and each panel background, to a handler
 * method by name through UIButtonMessage. Each Pop method activates its panel and plays its tween
 * forward. Each close plays the tween backward and deactivates the panel from the tween's
 * onFinished. Sharing runs PhotoPic, then Update fades the flash and starts the Phototest
 * coroutine, which captures the screen and opens the share panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public class NewNoticeMsg : MonoBehaviour
{
	public delegate void PopNoticeCallBack();
	/// <summary>
	/// Pending action for whichever confirmation dialog is open. It is set by PopNotice8Panel or
	/// popNotice9Panel, taken and cleared on confirm, and cleared again when the close tween
	/// finishes. Because both dialogs use this one field, opening one replaces the other's pending
	/// callback.
	/// </summary>
	private NewNoticeMsg.PopNoticeCallBack Callback;
	
	public GameObject Notice8Panel;
	public UITweener Notice8Tween;
	public GameObject Notice8CancelButton;
	public GameObject Notice8ConfirmButton;
	public UILabel Notice8Descrip;
	
	public GameObject Notice9Panel;
	public UITweener Notice9Tween;
	public GameObject Notice9ClosePanelButton;
	public GameObject Notice9ConfirmButton;
	public UILabel Notice9CostDiamondNum;
	public UILabel Notice9Line1Descrip;
	public UILabel Notice9Line2Descrip;
	
	public GameObject CustomServerPanel;
	public UITweener CustomServerTween;
	public GameObject CustomServerClosePanelButton;
	public GameObject CustomServerConfirmButton;
	public UIInput CustomServerInput;
	
	public GameObject SharePicPanel;
	public UITweener SharePicTween;
	public GameObject SharePicButton;
	public GameObject ShareClosePicButton;
	public UIInput SharePicInput;
	public UITexture SharePicTex;
	
	public UIPanel FlashPanel;
	public BoxCollider FlashBox;
	public float StayTime = 0.15f;
	public float FlashTime = 0.5f;
	/// <summary>
	/// Set by the first instance whose Start runs; later instances leave it unchanged.
	/// </summary>
	public static NewNoticeMsg Ins = null;
	/// <summary>
	/// Seconds elapsed in the current flash; Update resets it to zero when the flash ends.
	/// </summary>
	private float NowTime;
	private bool Flash;
	/// <summary>
	/// Where Phototest writes the captured PNG, in the temporary cache folder.
	/// </summary>
	private string path;
	
	private void Start()
	{
		bool flag = NewNoticeMsg.Ins == null;
		if (flag)
		{
			NewNoticeMsg.Ins = this;
		}
		this.path = Application.temporaryCachePath + "//_th2d.png";
		// UIButtonMessage calls its handler by name, so renaming a private handler such as
		// Notice8Confirm silently disconnects its button.
		this.Notice8CancelButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.Notice8CancelButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.Notice8CancelButton.GetComponent<UIButtonMessage>().functionName = "CloseNotice8panel";
		this.Notice8ConfirmButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.Notice8ConfirmButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.Notice8ConfirmButton.GetComponent<UIButtonMessage>().functionName = "Notice8Confirm";
		// Clicking the panel object itself dismisses the dialog just as Cancel does.
		this.Notice8Panel.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.Notice8Panel.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.Notice8Panel.GetComponent<UIButtonMessage>().functionName = "CloseNotice8panel";
		this.Notice9ConfirmButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.Notice9ConfirmButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.Notice9ConfirmButton.GetComponent<UIButtonMessage>().functionName = "Notice9Confirm";
		this.Notice9ClosePanelButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.Notice9ClosePanelButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.Notice9ClosePanelButton.GetComponent<UIButtonMessage>().functionName = "CloseNotice9panel";
		this.CustomServerPanel.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.CustomServerPanel.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.CustomServerPanel.GetComponent<UIButtonMessage>().functionName = "CloseCustomServerpanel";
		
		this.CustomServerConfirmButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.CustomServerConfirmButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.CustomServerConfirmButton.GetComponent<UIButtonMessage>().functionName = "CustomServerConfirm";
		this.CustomServerClosePanelButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.CustomServerClosePanelButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.CustomServerClosePanelButton.GetComponent<UIButtonMessage>().functionName = "CloseCustomServerpanel";
		this.SharePicPanel.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.SharePicPanel.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.SharePicPanel.GetComponent<UIButtonMessage>().functionName = "CloseSharePic";
		this.SharePicButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.SharePicButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.SharePicButton.GetComponent<UIButtonMessage>().functionName = "SharePicConfirm";
		this.ShareClosePicButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		this.ShareClosePicButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.ShareClosePicButton.GetComponent<UIButtonMessage>().functionName = "CloseSharePic";
		// The flash collider stays off until PhotoPic turns it on, and Phototest turns it off
		// again after the capture.
		this.FlashBox.enabled = false;
	}
	
	public void PopNotice8Panel(string _Title, NewNoticeMsg.PopNoticeCallBack _Callback)
	{
		this.Notice8Panel.SetActive(true);
		// A Unity object converts to false when it is unassigned or destroyed, so without a tween
		// the panel simply appears with no animation.
		bool flag = this.Notice8Tween;
		if (flag)
		{
			// Clearing onFinished drops a close handler left over from an earlier dismissal, which
			// would otherwise deactivate the panel as soon as this opening tween ends.
			this.Notice8Tween.onFinished = null;
			this.Notice8Tween.Play(true);
			this.Notice8Tween.Reset();
		}
		this.Notice8Descrip.text = _Title;
		// Replaces any pending callback, including one left by the Notice9 dialog.
		this.Callback = _Callback;
	}
	
	private void Notice8Confirm()
	{
		// The callback is cleared before it runs, so a repeated click or a null callback does
		// nothing.
		NewNoticeMsg.PopNoticeCallBack cb = this.Callback;
		this.Callback = null;
		if (cb != null)
		{
			cb();
		}
		this.CloseNotice8panel();
	}
	
	private void CloseNotice8panel()
	{
		// The panel is hidden only after the backward tween ends, from CloseNotice8panelCallback.
		this.Notice8Tween.onFinished = new UITweener.OnFinished(this.CloseNotice8panelCallback);
		this.Notice8Tween.Play(false);
		this.Notice8Tween.Reset();
	}
	
	private void CloseNotice8panelCallback(UITweener tween)
	{
		this.Notice8Panel.SetActive(false);
		// Clearing the callback here also covers a dismissal through Cancel.
		this.Callback = null;
	}
	
	public void popNotice9Panel(string _TitleLine1, string _TitleLine2, int CostDiamond, NewNoticeMsg.PopNoticeCallBack _Callback)
	{
		this.Notice9Panel.SetActive(true);
		bool flag = this.Notice9Tween;
		if (flag)
		{
			this.Notice9Tween.onFinished = null;
			this.Notice9Tween.Play(true);
			this.Notice9Tween.Reset();
		}
		this.Notice9Line1Descrip.text = _TitleLine1;
		this.Notice9Line2Descrip.text = _TitleLine2;
		// Shown as a plain integer, e.g. 50 becomes "50".
		this.Notice9CostDiamondNum.text = CostDiamond.ToString();
		this.Callback = _Callback;
	}
	
	private void Notice9Confirm()
	{
		NewNoticeMsg.PopNoticeCallBack cb = this.Callback;
		this.Callback = null;
		if (cb != null)
		{
			cb();
		}
		// The callback has already run by the time the closing animation starts.
		this.CloseNotice9panel();
	}
	
	private void CloseNotice9panel()
	{
		this.Notice9Tween.onFinished = new UITweener.OnFinished(this.CloseNotice9panelCallback);
		this.Notice9Tween.Play(false);
		this.Notice9Tween.Reset();
	}
	
	private void CloseNotice9panelCallback(UITweener tween)
	{
		this.Notice9Panel.SetActive(false);
		this.Callback = null;
	}
	
	public void PopCustomServerPanel()
	{
		this.CustomServerPanel.SetActive(true);
		bool flag = this.CustomServerTween;
		if (flag)
		{
			this.CustomServerTween.onFinished = null;
			this.CustomServerTween.Play(true);
			this.CustomServerTween.Reset();
		}
		this.CustomServerInput.selected = false;
		// While the placeholder is shown, the label is tinted a pale colour at 0.45 alpha.
		this.CustomServerInput.label.color = new Color(0.99f, 0.9f, 0.7f, 0.45f);
		this.CustomServerInput.label.text = string.Empty;
		this.CustomServerInput.label.text = UIStringMag.inst.UnionChangeWordLimit;
	}
	
	private void CustomServerConfirm()
	{
		// The input counts as empty while the label still holds the placeholder set in
		// PopCustomServerPanel, or nothing at all; then a notice appears and the panel stays open.
		bool flag = this.CustomServerInput.label.text == UIStringMag.inst.UnionChangeWordLimit || this.CustomServerInput.label.text == string.Empty;
		if (flag)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.SendEmptyContent, 0);
			return;
		}
		this.CloseCustomServerpanel();
		// After the close starts, the label text is replaced with what randomName.CheckBanName2Hao
		// returns for it.
		this.CustomServerInput.label.text = randomName.CheckBanName2Hao(this.CustomServerInput.label.text);
	}
	
	private void CloseCustomServerpanel()
	{
		this.CustomServerTween.onFinished = new UITweener.OnFinished(this.CloseCustomServerCallback);
		this.CustomServerTween.Play(false);
		this.CustomServerTween.Reset();
	}
	
	private void CloseCustomServerCallback(UITweener tween)
	{
		this.CustomServerPanel.SetActive(false);
	}
	
	public void PopSharePicPanel()
	{
		// The panel does not open here: PhotoPic starts the flash, and Phototest opens the panel
		// once the flash has ended.
		this.PhotoPic();
	}
	
	private void PhotoPic()
	{
		this.FlashBox.enabled = true;
		this.FlashPanel.alpha = 1f;
		this.Flash = true;
		// Keeps the screen aspect ratio at height 500: on 1920×1080 the x scale is 1920/1080 × 500
		// ≈ 888.9. The z scale is copied from the texture's local position z.
		this.SharePicTex.transform.localScale = new Vector3((float)Screen.width / (float)Screen.height * 500f, 500f, this.SharePicTex.transform.localPosition.z);
	}
	
	private IEnumerator Phototest()
	{
		// Waiting for the end of the frame lets rendering finish so ReadPixels reads a complete
		// image; Update set the flash alpha to 0 earlier in this same frame.
		yield return new WaitForEndOfFrame();
		// A full-screen texture in RGB24 with no mipmaps.
		Texture2D thumb2d = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		thumb2d.ReadPixels(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), 0, 0);
		Color32[] thumbPixels = thumb2d.GetPixels32();
		thumb2d.SetPixels32(thumbPixels);
		thumb2d.Apply();
		byte[] Th2d = thumb2d.EncodeToPNG();
		Debug.Log(this.path);
		// Overwrites any earlier capture at path; an I/O exception here ends the coroutine before
		// the panel is shown.
		File.WriteAllBytes(this.path, Th2d);
		this.SharePicTex.mainTexture = thumb2d;
		thumb2d = null;
		this.SharePicPanel.SetActive(true);
		bool flag = this.SharePicTween;
		if (flag)
		{
			this.SharePicTween.onFinished = null;
			this.SharePicTween.Play(true);
			this.SharePicTween.Reset();
		}
		this.FlashBox.enabled = false;
		this.SharePicInput.selected = false;
		this.SharePicInput.label.color = new Color(0.99f, 0.9f, 0.7f, 0.45f);
		this.SharePicInput.label.text = string.Empty;
		this.SharePicInput.label.text = UIStringMag.inst.MomoShare;
	}
	
	private void SharePicConfirm()
	{
		// Unlike CustomServerConfirm, only an empty label is rejected; the placeholder text is
		// accepted.
		bool flag = this.SharePicInput.label.text == string.Empty;
		if (flag)
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.SendEmptyContent, 0);
			return;
		}
		this.CloseSharePic();
		// If CheckBanName2Hao throws, a fixed notice message is shown instead; the panel is
		// already closing by then.
		try
		{
			this.SharePicInput.label.text = randomName.CheckBanName2Hao(this.SharePicInput.label.text);
		}
		catch
		{
			NoticeMsg.Ins.CallNoticeMsg1Prefab("无法发送表情", 0);
		}
	}
	
	private void CloseSharePic()
	{
		this.SharePicTween.onFinished = new UITweener.OnFinished(this.CloseSharePicCallback);
		this.SharePicTween.Play(false);
		this.SharePicTween.Reset();
	}
	
	private void CloseSharePicCallback(UITweener tween)
	{
		base.StopCoroutine("Phototest");
		this.SharePicPanel.SetActive(false);
	}
	
	private void Update()
	{
		// Flash timeline: alpha stays at 1 for StayTime seconds, fades linearly to 0 over
		// FlashTime, then the flash stops and the capture starts. With StayTime 0.15 and FlashTime
		// 0.5, at NowTime 0.4 the value t = (0.4−0.15)/0.5 = 0.5 gives alpha 0.5, and the capture
		// starts after 0.65 s.
		bool flag = this.Flash;
		if (flag)
		{
			this.NowTime += Time.deltaTime;
			bool flag2 = this.NowTime <= this.StayTime;
			if (!flag2)
			{
				bool flag3 = this.NowTime - this.StayTime <= this.FlashTime;
				if (flag3)
				{
					float t = (this.NowTime - this.StayTime) / this.FlashTime;
					this.FlashPanel.alpha = Mathf.Lerp(1f, 0f, t);
				}
				else
				{
					this.FlashPanel.alpha = 0f;
					this.NowTime = 0f;
					this.Flash = false;
					// Runs once per flash, because Flash stays false until PhotoPic sets it again.
					base.StartCoroutine(this.Phototest());
				}
			}
		}
	}
}
