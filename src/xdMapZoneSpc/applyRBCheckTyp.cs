/*
 * Registers this object once in sceneZoneManager.inst.applyRBCheckList and removes it again, with
 * applyAlready guarding against duplicate adds.
 */
using UnityEngine;

namespace xdMapZoneSpc
{
    public class applyRBCheckTyp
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
            // Each new registration starts with applyAccpet false.
            applyAccpet = false;

            sceneZoneManager.inst.applyRBCheckList.Add(this);
        }

        public void removeRBZoneCheck()
        {
            applyAlready = false;
            applyAccpet = false;
            sceneZoneManager.inst.applyRBCheckList.Remove(this);
        }
    }
}
