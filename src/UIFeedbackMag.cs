using UnityEngine;

/// <summary>
/// Feedback form: button 0 sends, 1 clears, any other id closes.
/// </summary>
public class UIFeedbackMag : MonoBehaviour {
	public GameObject FeedBackPanel;
	public GameObject[] Buttons;
	public UILabel InputFeedback;
	public GameObject GrayPanel;
	
	// Use this for initialization
	void Start () {
		// Each button's id is its array index, so Buttons order fixes its meaning.
		for(int i = 0 ; i<Buttons.Length ; i++)
		{
			btFeedbackEvent eventButton = Buttons[i].AddComponent<btFeedbackEvent>();
			
			eventButton.nClickId = i;
			eventButton.FeedbackLogic = this;
		}
		InputFeedback.text = "请在此输入您的意见和建议";
		GrayPanel.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// ui的功能按钮
	/// </summary>
	/// <param name="nClickId">被点击的按钮号</param>
	public void CallFunc(int nClickId)
	{
		Debug.Log("Item click"+nClickId);
		if(nClickId == 0) //确认 发送进服务器
		{
			// Nothing is sent when the text is empty or still shows the placeholder or the confirmation.
			if(InputFeedback.text.Length>0 && InputFeedback.text != "请在此输入您的意见和建议" && InputFeedback.text != "您的反馈已提交")
			{
				
				//********************发送意见到服务器*****************
				rewardMgr.Ins.ask_send_player_suggest(InputFeedback.text);
				
				//******************清空********************
				InputFeedback.text = string.Empty;
				// Replaces the emptied text, so the confirmation stays in the input label.
				InputFeedback.text = "您的反馈已提交";
				SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
			}
		}
		else if(nClickId == 1) //清除按钮
		{
			InputFeedback.text = string.Empty;
			SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
		}
		else
		{
			SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
			GrayPanel.SetActive(false);
			FeedBackPanel.SetActive(false);
		}
	}
	
	public void OpenUI()
	{
		InputFeedback.text = string.Empty;
		GrayPanel.SetActive(true);
	}
	
	public void CloseUI()
	{
	}
}
