/*
 * Extends pkPlayer with daily counters; the copy constructor copies only player, world_uuid and
 * fightValue from a worldPlayer.
 */
using UnityEngine;

public class friend : pkPlayer
{
	public int thisDaySendStaCount = 0;
    public int thisDaySupportTimes = 0;
    public int thisDayReceiveStaTimes = 0;
    public int thisDayLeftPullStaTimes = 0;
    public bool is_init_baby = false;

    public friend()
    {
    }

    public friend(worldPlayer p)
    {
        player = p.player;
        world_uuid = p.world_uuid;
        fightValue = p.fightValue;
    }

    public void notify_sendSta_to_other()
    {
        thisDaySendStaCount++;
    }

    public void notify_receiveSta_To_me()
    {
		// Receiving resets the remaining pull count to zero instead of decrementing it.
		thisDayLeftPullStaTimes = 0;    
	}

    public void net_sendSta_msg()
    {
    
    }
}

public class friendConfig
{
}
