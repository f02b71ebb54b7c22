/*
 * Holds three platform string fields in one instance, created lazily on first access to Ins.
 */
using UnityEngine;

public class clientDeviceInfo {

	private static clientDeviceInfo _ins = null;
	public static clientDeviceInfo Ins
	{
		get{
			if(_ins == null)
			{
				_ins = new clientDeviceInfo();
			}
			return _ins;
		}
	}

	public string platform_nickName;
	public string platform_email;
	public string platform_zhuce_time;

	public void init_device_info()
	{
	}
}
