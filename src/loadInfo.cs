/*
 * Exposes the live instance through Ins, set in Awake and cleared in OnDestroy; setInfo activates
 * this GameObject and writes the label, closeInfo deactivates it.
 */
using UnityEngine;

public class loadInfo : MonoBehaviour {

	private static loadInfo _ins = null;
	public static loadInfo Ins
	{
		get
		{
			return _ins;
		}
	}

	public UILabel infotext;
	public GameObject info_parent;

	void Awake () {
		_ins = this;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setInfo(string info)
	{
		gameObject.SetActive (true);

		infotext.text = info;
	}
	
	public void closeInfo()
	{
		gameObject.SetActive (false);
	}


	public void OnDestroy()
	{
		_ins = null;
	}
}
