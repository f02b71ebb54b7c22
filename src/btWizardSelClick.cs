/*
 * Plays two UI sounds and makes the wizard the selected job in the role-creation manager on click.
 */
using UnityEngine;

public class btWizardSelClick : MonoBehaviour
{
    void OnClick()
    {
        SoundMag.Ins.Play("BUI1", false, PlayType.PT_Effect);
        SoundMag.Ins.Play("EUI44", false, PlayType.PT_Effect);
        createRoleMgr.Ins.setCurSelRole(job_ID.JI_wizard);
    }
}
