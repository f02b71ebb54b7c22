/*
 * Wraps a speakMsg as a public chat message stamped with local time, unpadded, so 09:05:03 reads
 * "9:5:3".
 */
using UnityEngine;
using System;

public class lgpublicMessage : lgMessage
{
    public MegType Type;
    public speakMsg Msg;
    public string SendTime;
    public lgpublicMessage(speakMsg _Msg)
    {
        Type = MegType.PublicMessage;
        this.Msg = _Msg;
        this.SendTime = System.DateTime.Now.Hour + ":" + System.DateTime.Now.Minute + ":" + System.DateTime.Now.Second;
    }
}
