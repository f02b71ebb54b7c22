using UnityEngine;

public class autoCloseObj : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Start runs once, so the object starts hidden even if left visible in the scene, and
		// later activations stay visible.
		this.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
