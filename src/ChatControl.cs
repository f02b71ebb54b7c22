/*
 * Stores recent chat messages in two capped lists on a lazily created shared instance. GetMessage
 * routes each speakMsg into the list for its pd channel and keeps at most twenty per list.
 * re_login_game empties both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatControl {
    private static ChatControl _Ins;

    public List<lgpublicMessage> PublicMessageList = new List<lgpublicMessage>();
    public List<lgunionMessage> UnionMessageList = new List<lgunionMessage>();
    public ChatControl() {
    }
    public static ChatControl Ins {
        get {
            if (_Ins == null) {
                _Ins = new ChatControl();
            }
            return _Ins;
        }
    }
    public void re_login_game() {
        PublicMessageList.Clear();
        UnionMessageList.Clear();
    }

    /// <summary>
    /// Messages whose pd is neither pd_world nor pd_gonghui are dropped without being stored.
    /// </summary>
    public void GetMessage(speakMsg _Msg) {
        if (_Msg.pd == pd_type.pd_world) {
            lgpublicMessage m_PublicMessage = new lgpublicMessage(_Msg);
            // With 20 entries held, the oldest at index 0 is removed before the append, so the
            // list stays at 20.
            if (PublicMessageList.Count >= 20) {
                PublicMessageList.RemoveAt(0);
            }
            PublicMessageList.Add(m_PublicMessage);
        } else if (_Msg.pd == pd_type.pd_gonghui) {
            lgunionMessage m_UnionMessage = new lgunionMessage(_Msg);
            if (UnionMessageList.Count >= 20) {
                UnionMessageList.RemoveAt(0);
            }
            UnionMessageList.Add(m_UnionMessage);
        }
    }

}
