/*
 * Handles a click by forcing a game re-login through dotaClient, only in develop mode or when the
 * current platform id is "22".
 */
using UnityEngine;

public class gameUserCenterClick : MonoBehaviour {
    void OnClick()
    {
        if(platformSys.Ins.is_develop)
        {
            dotaClient.Ins.re_login_game(true);
        }
        else
        {
            if (platformSys.Ins.curPlatform.describ.id == "22")
            {
                dotaClient.Ins.re_login_game(true);
            }
            else
            {
            }
        }   
    }
}
