/*
 * Plays two UI sounds and makes the shooter the selected job in the role-creation manager on
 * click.
 */
using UnityEngine;

public class btShooterSelClick : MonoBehaviour
{
    void OnClick()
    {
        SoundMag.Ins.Play("EUI45", false, PlayType.PT_Effect);
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);

        createRoleMgr.Ins.setCurSelRole(job_ID.JI_shooter);
    }
}
