/*
 * Records one touch point. setStata always stores the state and, for press, up or move, keeps the
 * position in downPos, upPos or movePos.
 */
using UnityEngine;

public class finger  {

    public int pos;
    public fingerstate state;

    public Vector2 downPos;
    public Vector2 upPos;
    public Vector2 movePos;

    public void setStata( fingerstate s,Vector2 pos )
    {
        state = s;
        if ( state == fingerstate.fs_press )
        {
            downPos = pos;
        }
        else if ( state == fingerstate.fs_up )
        {
            upPos = pos;
        }
        else if ( state == fingerstate.fs_move )
        {
            movePos = pos;
        }
    }
}
