/*
 * Shows or hides a registered debug UI object, switched directly through tooggle or setState, or
 * by a multi-finger swipe read in update. Touch input arrives through reportFingerInfo and goes
 * into a fixed list of finger records, created when the singleton is first accessed. postDebugMsg
 * appends lines to a UITextList under the debug UI when one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class dbgMgr {

	private static dbgMgr _ins = null;
	public static dbgMgr Ins{
		get{
			if(_ins == null)
			{
				_ins = new dbgMgr();
                _ins.initFingers();
			}
			return _ins;
		}
	}

	public debugstate ds;
    GameObject dbgUI;
    public bool isTood ;

    /// <summary>
    /// Filled once from finger_max by initFingers; getFinger checks bounds only against finger_max,
    /// so the two must stay equal.
    /// </summary>
    public List<finger> list_fingers = new List<finger>();
    public int finger_max = 3;
    public float trigger_len = 10;

    public void tooggle()
    {
        // isTood is kept apart from ds; toggling does not change ds.
        isTood = !isTood;
        if ( isTood )
        {
            enableDebugState();
        }
        else
        {
            disableDebugState();
        }
    }

    public void initFingers()
    {
        for (int i = 0; i < finger_max; i++ )
        {
            finger temp = new finger();
            temp.pos = i;
            list_fingers.Add(temp);
        }
    }

    public void registerDebugUI( GameObject obj )
    {
        dbgUI = obj;
    }

    public void enableDebugState()
    {
        if (dbgUI != null)
        {
            dbgUI.SetActive(true);
        }
    }
	
    public void disableDebugState()
    {
        if ( dbgUI != null )
        {
            dbgUI.SetActive(false);
        }
    }

    public void setState(debugstate s)
    {
        // Repeating the current state does nothing. Any state other than ds_debug or ds_normal is
        // stored without changing the panel.
        if ( ds == s )
            return;        
        ds = s;

        if ( ds == debugstate.ds_debug )
        {
            enableDebugState();
        }
        else if ( ds == debugstate.ds_normal )
        {
            disableDebugState();
        }
    }

    public finger getFinger( int p )
    {
        if ( p >= finger_max )
            return null;
        return list_fingers[p];
    }

    public void reportFingerInfo( int pos,fingerstate s,Vector2 position )
    {
        if ( pos >= finger_max )
            return;
        finger f = getFinger( pos );
        f.setStata(s,position);
    }

    public void update()
    {
        // The swipe counts only when every finger is moving and has travelled at least trigger_len
        // from its press point; any other finger ends the check. Example: finger 0 goes from (0,0)
        // to (0,12) and the others each move 10 or more, so y grew and the state becomes ds_debug.
        for ( int i = 0;i < finger_max;i++ )
        {
            finger f = getFinger(i);
            if ( f.state != fingerstate.fs_move )
                return;

            float diss = Vector2.Distance( f.downPos, f.movePos ) ;
            if ( diss < trigger_len )
                return;
        }

        finger f0 = getFinger(0);
        if (f0.movePos.y > f0.downPos.y)
        {
            setState(debugstate.ds_debug);
        }
        else
        {
            setState(debugstate.ds_normal);
        }
    }

    public void postDebugMsg( string msg )
    {
        if (dbgUI != null)
        {
            UITextList text_list = dbgUI.GetComponentInChildren<UITextList>();
            if (text_list != null)
            {
                text_list.Add(msg);
            }
        }        
    }

}
