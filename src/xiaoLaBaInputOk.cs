using UnityEngine;

public class xiaoLaBaInputOk : MonoBehaviour {

	// Use this for initialization
public xiaoLaBaInputOk() { }
    /// <summary>
    /// Relies on xiaoLaBaInput being the grandparent of this button.
    /// </summary>
    public void OnClick()
    {
        SoundMag.Ins.Play("EUI11", false, PlayType.PT_Effect);
         //确定发送小喇叭消息
         this.transform.parent.parent.GetComponent<xiaoLaBaInput>().OnOk();
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
