/*
 * Forwards a click to UIFriendInfoMag.CallSkillFunc, not CallFunc, passing nClickId when set.
 */
using UnityEngine;

public class btSkillEvent : MonoBehaviour 
{
  public int nClickId;
  public UIFriendInfoMag FriendInfoMagLogic;

  private void OnClick()
  {
    if(FriendInfoMagLogic)
    {
      FriendInfoMagLogic.CallSkillFunc(nClickId);
    }

  }
}
