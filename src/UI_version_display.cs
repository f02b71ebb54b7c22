using UnityEngine;

/// <summary>
/// No behaviour yet; every Unity callback here is empty.
/// </summary>
public class UI_version_display : MonoBehaviour {

	
	void Awake()
	{
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
