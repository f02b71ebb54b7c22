/*
 * Forwards a click to FriendListEvent.CallFunc with nClickId when the target exists.
 */
using UnityEngine;

public class btFriendListEvent : MonoBehaviour 
{
  public int nClickId;
  public FriendListEvent FriendListLogic;

  private void OnClick()
  {
    if(FriendListLogic)
    {
      FriendListLogic.CallFunc(nClickId);
    }
  }
}
