/*
 * Forwards an on/off flag as an OnActive message to every object in ActiveObjsWhenOnClick,
 * inverting the flag first when IsReverse is set; UIRoleOnActive is one handler of that message.
 */
using UnityEngine;

public class UIOnClickActiveObjs : MonoBehaviour {
	public GameObject[] ActiveObjsWhenOnClick;//该ui下面的需要根据接受消息"OnActive"设置状态子节点们
	public bool IsReverse=false;

	public void ActiveObjsByOnClick(bool isActive){
		if(IsReverse){
			isActive =!isActive;
		}
		for(int i=0;i<ActiveObjsWhenOnClick.Length;i++){
			ActiveObjsWhenOnClick[i].SendMessage("OnActive",isActive);
		}
	}
}
