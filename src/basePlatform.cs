using UnityEngine;

/// <summary>
/// What names a sign-in/pay platform: its id and name.
/// </summary>
public class platformDescrib
{
	public string id = string.Empty;
	public string name = string.Empty;
}

/// <summary>
/// Base of the platforms the client runs on (src/jiuyaoPlatform.cs, src/ppPlatform.cs).
/// </summary>
public class basePlatform
{
	public platformDescrib describ = new platformDescrib();
}
