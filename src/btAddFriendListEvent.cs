/*
 * Forwards a click to AddFriendListLogic.CallFunc with nClickId when the target exists.
 */
using UnityEngine;

public class btAddFriendListEvent : MonoBehaviour 
{
  public int nClickId;
  public AddFriendListEvent AddFriendListLogic;

  private void OnClick()
  {
    if(AddFriendListLogic)
    {
      AddFriendListLogic.CallFunc(nClickId);
    }

  }
}
