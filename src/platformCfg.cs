/*
 * Enumerates platform ids, with develop fixed at 0 and the others numbered 1 to 3.
 */
using UnityEngine;

public class platformCfg
{
    public enum PF_ID
    {
        develop = 0,
        tbt,        //涂百套
        p_91,        //91平台
        pp,          //pp平台
    }
}
