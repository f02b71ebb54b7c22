/*
 * Hides every non-null GameObject in startAutoClose when IniObjShow is called, skipping empty
 * slots.
 */
using UnityEngine;

public class autoCloseUI : MonoBehaviour {
	public GameObject[] startAutoClose;
	// Use this for initialization
	public void IniObjShow () {
		
		for(int i = 0;i<startAutoClose.Length;i++)
		{
			GameObject temp = startAutoClose[i];
			if(temp != null)
			{
				temp.SetActive(false);
			}
		}
	}

}
