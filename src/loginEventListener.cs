/*
 * A lazily created singleton; its setup subscribes onSignup to the SIGNUP_OK event with a
 * json_signup payload, and the handler only logs that payload.
 */
using UnityEngine;

public class loginEventListener
{
    public loginEventListener()
    {
    }
    static loginEventListener _ins = null;

    public static loginEventListener Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new loginEventListener();
            }
            return _ins;
        }
    }

    public void setup()
    {
        // The listener goes into the generic table, so only
        // loginModuleEvent<json_signup>.Broadcast reaches it, and each call to setup adds it
        // again.
        loginModuleEvent<json_signup>.AddListener(loginModuleEvent.SIGNUP_OK, onSignup);

    }

    void onSignup(json_signup data)
    {
        json_signup parms = data;
        Debug.Log("1111111111111111111111111111111111111111111111");
        Debug.Log(parms);
        int a = 0;
        a++;
    }


}
