/*
 * Holds one queued request together with the callback to run on its reply, plus the delegate type
 * for that callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class packItem
{
    //send pack stack
    public int id;
    public string A;
    public string M;
    public string P;
    public string E;
    private packItemCallback execute = null;
    public int sendTimes = packMgr.Ins.max_send_times;
    public void setCallBack(packItemCallback p)
    {
        execute = p;
    }
    /// <summary>
    /// setCallBack must be called first; otherwise execute is null and invoking it throws
    /// NullReferenceException.
    /// </summary>
    public void Execute(int code, System.Collections.IDictionary msg, packItem pack)
    {
        execute(code, msg, pack);//执行请求返回的时候执行的回调函数
    }
}
public delegate void packItemCallback(int Type, System.Collections.IDictionary d, packItem pack);
