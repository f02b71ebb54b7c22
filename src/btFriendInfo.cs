/*
 * Forwards a click to UIFriendInfoMag.CallFunc with nClickId when the target exists.
 */
using UnityEngine;

public class btFriendInfo : MonoBehaviour 
{
  public int nClickId;
  public UIFriendInfoMag FriendInfoMagLogic;

  private void OnClick()
  {
    if(FriendInfoMagLogic)
    {
      FriendInfoMagLogic.CallFunc(nClickId);
    }

  }
}
