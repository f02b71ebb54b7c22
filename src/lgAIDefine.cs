using UnityEngine;


/// <summary>
/// Empty component; it defines no behaviour.
/// </summary>
public class lgAIDefine : MonoBehaviour {
    public lgAIDefine() {
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
