/*
 * One row in a relationship list. It shows either a plain description label or a locked name with
 * its title, plus an effect label and a status label, and it holds an SMBase for click reporting.
 * A parent registers a target object and a method name with SetFun; CB_Baby then sends the stored
 * SMBase to that target with SendMessage.
 */
using UnityEngine;

public class lgRelationshipItem : MonoBehaviour
{
    public UILabel DiscripName;
    public UILabel LockName;
    public UILabel LockTitle;
    public UILabel Label_affect;
    public UILabel Active;

    /// <summary>
    /// Set by SetBabyInfo and sent by CB_Baby. It stays null if SetBabyInfo was never called.
    /// </summary>
    private SMBase smbase;

    public GameObject Fun_Obj;
    public string Fun_Str = string.Empty;

    public void SetBabyInfo(SMBase _Smbase)
    {
        smbase = _Smbase;
    }

    /// <summary>
    /// SetDiscripName and SetLockName switch between two exclusive views: each shows its own label
    /// or labels and hides the other's.
    /// </summary>
    public void SetDiscripName(string name)
    {
        DiscripName.gameObject.SetActive(true);
        LockName.gameObject.SetActive(false);
        LockTitle.gameObject.SetActive(false);
        DiscripName.text = name;
    }

    public void SetLockName(string name)
    {
        DiscripName.gameObject.SetActive(false);
        LockName.gameObject.SetActive(true);
        LockTitle.gameObject.SetActive(true);
        LockName.text = name;
    }

    public void SetLabel_affect(string effect)
    {
        Label_affect.text = effect;
    }


    public void Set_Active(bool _Active)
    {
        Active.gameObject.SetActive(_Active);
    }

    /// <summary>
    /// Writes DiscripName without changing which labels are visible. The Active label is always
    /// shown: empty when is_Get is false, otherwise a color prefix followed by the combat text,
    /// green when is_Combat.
    /// </summary>
    public void SetName(string name,bool is_Get = false,bool is_Combat = false)
    {
        DiscripName.text = name;
        Active.gameObject.SetActive(true);
        if (!is_Get)
        {
            Active.text = string.Empty;
        }
        else
        {
            if (is_Combat)
            {
                Active.text = UIStringMag.inst.UI_GreenColor + UIStringMag.inst.HaveCombat;
            }
            else
            {
                Active.text = UIStringMag.inst.UI_RedColor + UIStringMag.inst.NotCombat;
            }
        }
    }

    public void SetFun(GameObject _FunObj, string _FunStr)
    {
        Fun_Obj = _FunObj;
        Fun_Str = _FunStr;
    }

    /// <summary>
    /// Does nothing until SetFun has given a non-empty name. SendMessage without options logs an
    /// error if the target has no such method.
    /// </summary>
    public void CB_Baby()
    {
        if(Fun_Obj != null && Fun_Str != string.Empty)
        {
            Fun_Obj.SendMessage(Fun_Str, smbase);
        }
    }
}
