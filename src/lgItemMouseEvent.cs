/*
 * Relays click, drag, drop and press callbacks received on this object to CB_Obj by SendMessage,
 * calling the method named in the matching CB_ field. Each call passes Id so one receiver can tell
 * items apart, and a missing receiver method is ignored.
 */
using UnityEngine;

public class lgItemMouseEvent : MonoBehaviour {

	public int Id;

	public GameObject CB_Obj ; 
	public string CB_ClickFun ;
	public string CB_DragFun ;
	public string CB_DropFun ;
	public string CB_PressUpFun ;
	public string CB_PressDownFun ;

	void OnClick()
	{
		if(CB_Obj != null && CB_ClickFun != string.Empty)
		{
			CB_Obj.SendMessage(CB_ClickFun, Id, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if(CB_Obj != null && CB_DragFun != string.Empty)
		{
			CB_Obj.SendMessage(CB_DragFun, Id, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Drop forwards the dropped GameObject instead of Id, and is skipped when that object is null.
	/// </summary>
	void OnDrop(GameObject go)
	{
		if(go != null && CB_Obj != null && CB_DropFun != string.Empty)
		{
			CB_Obj.SendMessage(CB_DropFun, go, SendMessageOptions.DontRequireReceiver);
		}
	}
	void OnPress(bool isDown){
		if (!isDown) {
			if(CB_Obj != null && CB_PressUpFun != string.Empty)
			{
				CB_Obj.SendMessage(CB_PressUpFun, Id, SendMessageOptions.DontRequireReceiver);
			}
		}else{
			if(CB_Obj != null && CB_PressDownFun != string.Empty)
			{
				CB_Obj.SendMessage(CB_PressDownFun, Id, SendMessageOptions.DontRequireReceiver);
			}
		}

	}
}
