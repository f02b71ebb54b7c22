using System;
using System.Text;

/// <summary>
/// Turns a string into a form safe to store or send, and back (UTF-8 in Base64).
/// </summary>
public class stringEncodeMgr
{
	static stringEncodeMgr _ins = null;
	public static stringEncodeMgr Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new stringEncodeMgr();
			}
			return _ins;
		}
	}

	public string Encrypt(string str)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
	}

	public string Decrypt(string str)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(str));
	}
}
