using UnityEngine;

public class debugUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void Awake()
	{
		// Registered in Awake so the debug manager has the object before any Start runs.
		dbgMgr.Ins.registerDebugUI(gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
