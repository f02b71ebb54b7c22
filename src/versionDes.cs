/*
 * Shows a version string on the attached UILabel with a dot between characters; Instance is set
 * only by SetInstance.
 */
using UnityEngine;

public class versionDes : MonoBehaviour {
	public UILabel ver;
	public static versionDes Instance;

	// Use this for initialization
	void Awake () {
		ver = gameObject.GetComponent<UILabel>();

	}

	public void SetInstance()
	{
		Instance = this;
	}

	void Start () {

	
	}
	/// <summary>
	/// Example: "123" builds "1.2.3." and the trailing dot is cut to give "1.2.3". An empty string
	/// reaches Substring with length -1, which throws.
	/// </summary>
	public void SetVer(string srv_ver)
	{
		string outver = string.Empty;
		for (int i = 0; i < srv_ver.Length; i++)
		{
			outver += srv_ver[i] + ".";
		}
		
		outver = outver.Substring(0, outver.Length - 1);
		ver.text = outver;
	}
}
