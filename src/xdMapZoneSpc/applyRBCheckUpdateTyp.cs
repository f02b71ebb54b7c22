/*
 * Registers this object once in sceneZoneManager.inst.applyRBUpdateCheckList and removes it again,
 * with applyAlready preventing duplicate adds.
 */
using UnityEngine;

namespace xdMapZoneSpc
{
    public class applyRBCheckUpdateTyp
    {
        public bool applyAlready;
        public bool applyAccpet;

        public void applyRBZoneCheck()
        {
            if (applyAlready)
            {
                return;
            }
            applyAlready = true;
            applyAccpet = false;

            sceneZoneManager.inst.applyRBUpdateCheckList.Add(this);
        }

        public void removeRBZoneCheck()
        {
            // Removal clears both flags even if the object was never added, so a later
            // applyRBZoneCheck call adds it again.
            applyAlready = false;
            applyAccpet = false;
            sceneZoneManager.inst.applyRBUpdateCheckList.Remove(this);
        }
    }
}
