/*
 * Checks the entered name through the role-creation manager. It then either starts loading and
 * commits the new role, or shows one of three notices chosen by the returned code.
 */
using UnityEngine;

public class btSelRoleCommitClick : MonoBehaviour
 {


    void OnClick()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);

        int judge = createRoleMgr.Ins.judgeName();
        // Only a result of 0 goes ahead, and loading starts before the commit call.
        if (judge == 0)
        {
            Loading.Ins.StartLoading();
            createRoleMgr.Ins.createRoleCommit();
        }else if( judge == -3)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("DT100", 0);
        }else if (judge == -2)
        {
            NoticeMsg.Ins.CallNoticeMsg1Prefab("EF5", 0);
        }
        else
        {
			// Any code other than 0, -2 or -3 shows this generic notice and logs the code.
			NoticeMsg.Ins.CallNoticeMsg1Prefab("DT82",0);
            Debug.Log(judge);
            Debug.LogError("you name is wrongful....");
        }
    }
}
