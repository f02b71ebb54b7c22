/*
 * On the first press after each open, clears the placeholder in the sibling Input/Label and turns
 * it white; xiaoLaBaInput.showBox resets firstInput to rearm this.
 */
using UnityEngine;

public class xiaoLaBaInputEvent : MonoBehaviour
{

    public xiaoLaBaInputEvent() { }
	// Use this for initialization
    public bool firstInput = false;

    void OnPress(bool isPressed)
    {
        if (isPressed && firstInput == false)
        {
            firstInput = true;

            UILabel l = this.transform.parent.FindChild("Input/Label").GetComponent<UILabel>();
            l.text = string.Empty;
            l.color = Color.white;
        }
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
