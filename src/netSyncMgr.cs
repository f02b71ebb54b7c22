/*
 * Lazily created singleton that sends a sync request once enough time has passed since the last
 * recorded send. It receives the reply through a static callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 同步事件
/// </summary>
public class netSyncMgr
{
    private static netSyncMgr _ins = null;
    public static netSyncMgr Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new netSyncMgr();
            }
            return _ins;
        }
    }

    public float lastStaUpdateTime = 0.0f;

    public int SyncUpdateTime = 1000;



    /// <summary>
    /// 发送请求报文之后，记录下发送的时间
    /// </summary>

    public void report_pack_send_time()
    {
        float nowTime = Time.time;
        lastStaUpdateTime = nowTime;
    }


    /// <summary>
    /// Only report_pack_send_time moves lastStaUpdateTime. For example, with lastStaUpdateTime at 5
    /// and SyncUpdateTime at 1000, the request fires once Time.time reaches 1005.
    /// </summary>
    public void Update()
    {
        float nowTime = Time.time;
        if (nowTime - lastStaUpdateTime >= SyncUpdateTime)
        {
            ask_send_sync_info();
        }
        else return;
    }

    /// <summary>
    ///  请求同步信息
    /// </summary>
    public void ask_send_sync_info()
    {
        packMgr.Ins.ask_limit_sync();
    }
    /// <summary>
    /// 处理同步信息
    /// </summary>
    /// <param name="succ">返回的状态值</param>
    /// <param name="netMsg">返回的内容</param>
    public void do_send_sync_info(int succ, System.Collections.IDictionary netMsg, packItem pack)
    {
        // A return code of 0 counts as success and is only logged. Any other code is ignored here.
        if (succ == 0)
        {
            Debug.Log("完成一次网络同步请求");
        }
        else
        { //网络异常
        }
    }

    /// <summary>
    /// 请求的返回
    /// </summary>
    public static void handle_send_sync_info(int returnCode, System.Collections.IDictionary d, packItem pack)
    {
        // Static so it matches the packItemCallback signature and can be passed as a request
        // callback.
        netSyncMgr.Ins.do_send_sync_info(returnCode, d, pack);
    }
}
