/*
 * Hides every RoleProfession object on Start. On an OnActive(true) message it loads the 3D model
 * of dotaClient.Ins.theMe through showRoleMgr; false is ignored.
 */
using UnityEngine;

public class UIRoleOnActive : MonoBehaviour {
	//切换英雄的时候，这个挂在UI上面用于一开始初始化接收到消息激活英雄职业类型
	public GameObject[] RoleProfession;//0.风1.火精2.瓜3.球4.橘子5.狗6.胖子

	void Start () {
		for(int i=0;i<RoleProfession.Length;i++){
			RoleProfession[i].SetActive(false);
		}
	}

	public void OnActive(bool isActive){
		if (isActive){
			normalRoleBase roleClass = dotaClient.Ins.theMe;
			showRoleMgr.Ins.load3DModel(roleClass, false);
		}

	}
}
