/*
 * On click, forwards nClickId to NotictMsgLogic.CallFunc if that reference is assigned.
 */
using UnityEngine;
//按钮事件
public class btPopMsgEvent : MonoBehaviour
{
    public int nClickId;
    public NoticeMsg NotictMsgLogic;

    void OnClick()
    {
        if (NotictMsgLogic)
        {
            NotictMsgLogic.CallFunc(nClickId);
        }
    }
}
