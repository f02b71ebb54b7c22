/*
 * A full-screen panel that fades its alpha in or out over a given time, then sends a named message
 * to a given object. Awake registers the instance and hides the panel until diaoyong shows it and
 * starts a fade. closeDiaoyong hides the panel again.
 */
using UnityEngine;

/// <summary>
/// 过场渐变
/// </summary>

public class uiScreenGuoChang : MonoBehaviour {
	
	public static uiScreenGuoChang inst = null;
	
	private UIPanel mePanel = null;

	private GameObject eventObject = null;
	private string eventName = "";

	private float fadeTime = 0;
	private float fadeAge = 0;
	private bool  fadeOut = false;
	
	private void Awake()
	{
		inst = this;
		mePanel = this.gameObject.GetComponent<UIPanel>();
		this.gameObject.SetActive(false);
	}
	
	
	//渐显渐去过场动画
	public void diaoyong(string _eventName, GameObject _eventObject, float _fadeTime, bool _fadeOut)
	{
		eventName = _eventName;
		eventObject = _eventObject;
		this.gameObject.SetActive(true);
		mePanel.alpha = _fadeOut ? 1 : 0;
		fadeTime = _fadeTime;
		fadeAge = 0;
		fadeOut = _fadeOut;
	}
	
	public void closeDiaoyong()
	{
		this.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// fadeTime > 0 marks a running fade, and it is zeroed on completion so the message is sent
		// once. Example: with fadeTime 0.5 and fadeAge 0.25, a fade-in sets alpha to 0.5.
		if(fadeTime > 0)
	 	{
			float processValue = 0;
			fadeAge += Time.deltaTime;
			if(fadeAge >= fadeTime)
			{
				processValue = fadeAge / fadeTime;
				processValue = processValue > 1 ? 1 : processValue;
				mePanel.alpha = fadeOut ? 1-processValue : processValue;
				fadeTime = 0;
				if(eventObject != null && eventName != "")
				 {
					 eventObject.SendMessage(eventName);
				 }
				 
			}
			else
			{
				processValue = fadeAge / fadeTime;
				processValue = processValue > 1 ? 1 : processValue;
				mePanel.alpha = fadeOut ? 1-processValue : processValue;
			}
		}
	
	}
}
