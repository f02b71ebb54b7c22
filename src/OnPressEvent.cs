/*
 * Forwards a click to a configured target method by SendMessage, and repeats that call while the
 * object is held down. After one second of holding, it fires again every 0.1 seconds until release
 * resets both timers.
 */
using UnityEngine;

public class OnPressEvent : MonoBehaviour {

	private float LongTime = 1.0f;
	private float MidTime = 0.1f;

	private bool IsOnPress = false;

	private float NowLongTime = 0.0f;
	private float NowTime = 0.0f;

	private string Fun_Str = string.Empty;
	private GameObject Fun_Job = null;

	public void SetFun(GameObject _Job,string _Str)
	{
		this.Fun_Job = _Job;
		this.Fun_Str = _Str;
	}

	void Function()
	{
		// Nothing is sent until SetFun has given both a target and a method name.
		if(Fun_Job!=null && Fun_Str!=string.Empty)
		{
			Fun_Job.SendMessage(Fun_Str);
		}
	}


	void OnPress(bool IsPress)
	{
		if (IsPress) {
			IsOnPress = true;
		} else {
			IsOnPress = false; 

			NowLongTime = 0.0f;
			NowTime = 0.0f;
		}
	}

	void OnClick(){
		Function ();
	}

	void Update () {
		if (IsOnPress) {
			NowLongTime += Time.deltaTime;

			if (NowLongTime >= LongTime) {
				NowTime+=Time.deltaTime;

				if(NowTime>=MidTime)
				{
					Function();
					NowTime =0.0f;
				}
			}
		}
	}
}
