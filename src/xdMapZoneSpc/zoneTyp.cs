/*
 * Holds a zone's id, its X and Z ranges, and the zone objects listed in it; onDestroy empties that
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace xdMapZoneSpc
{
    public class zoneTyp
    {
        public int zoneId;
        public List<zoneObjectTyp> objList = new List<zoneObjectTyp>(0);
        public Vector2 rangeX;
        public Vector2 rangeZ;

        public void onDestroy()
        {
            objList.Clear();
        }
    }
}
