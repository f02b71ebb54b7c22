/*
 * Holds per-channel app settings under a platform; init_qd records the channel id it is given.
 */
using UnityEngine;




//平台下的渠道区分
public class qd_info
{
    public string qd_id;
    public string AppId;
    public string AppKey;
    public string ServerId;
    public string MerchentId;

    public void init_qd(string id)
    {
        qd_id = id;
        if (qd_id == "10006")
        {

        }
        else if (qd_id == "10006")
        {

        }
    }
}
