/*
 * Wraps a speakMsg as a union chat message stamped with local time, unpadded, so 09:05:03 reads
 * "9:5:3".
 */
using UnityEngine;
using System;

public class lgunionMessage : lgMessage
{
    public MegType MType;
    public speakMsg Msg;
    public string SendTime;
    public lgunionMessage(speakMsg _Msg)
    {
        MType = MegType.UnionMessage;
        this.Msg = _Msg;
        this.SendTime = System.DateTime.Now.Hour + ":" + System.DateTime.Now.Minute + ":" + System.DateTime.Now.Second;
    }
}
