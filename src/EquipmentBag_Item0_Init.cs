using UnityEngine;

/// <summary>
/// Text comes from the string manager, read once in Start.
/// </summary>
public class EquipmentBag_Item0_Init : MonoBehaviour {
    public UILabel EquipLabel;
	// Use this for initialization
	void  Start () {
        EquipLabel.text = UIStringMag.inst.NEEquip;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
