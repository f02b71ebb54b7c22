/*
 * Forwards a click to UIFriendMag.CallFunc with the id assigned in its Start.
 */
using UnityEngine;

public class btFriendEvent : MonoBehaviour 
{
  public int nClickId;
    public UIFriendMag FriendMagLogic;

    private void OnClick()
  {
    if(FriendMagLogic)
    {
      FriendMagLogic.CallFunc(nClickId);
    }

  }
}
