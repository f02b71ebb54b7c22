/*
 * Relays an NGUI checkbox to a configured object: IniCheckBox routes the UICheckbox event to
 * CheckboxOnChecked. That method sends CB_Fun with CheckBoxId to CB_obj when the box becomes
 * checked, and unchecking sends nothing.
 */
using UnityEngine;

public class lgUICheckboxExpand : MonoBehaviour 
{
	public int CheckBoxId = -1 ;
	
	public GameObject CB_obj ;
	public string CB_Fun ;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void IniCheckBox( GameObject thisCB_obj, string thisCB_Fun, int thisCheckBoxId )
	{
		CheckBoxId = thisCheckBoxId ;
		
		CB_obj = thisCB_obj ;
		CB_Fun = thisCB_Fun ;
		
		UICheckbox tmp_UICheckbox = this.gameObject.GetComponent<UICheckbox>();
		if( tmp_UICheckbox != null )
		{
			tmp_UICheckbox.eventReceiver = this.gameObject ;
			tmp_UICheckbox.functionName = "CheckboxOnChecked" ;
		}
	}
	
	//Checkbox控制
	public void CheckboxOnChecked( bool isCheck )
	{
		if( CB_obj && CB_Fun != string.Empty && isCheck )
		{
			CB_obj.SendMessage( CB_Fun, CheckBoxId );
		}
	}
}
