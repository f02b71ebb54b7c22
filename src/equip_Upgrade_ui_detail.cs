/*
 * Groups the sprites and labels of an equipment upgrade panel, showing current and next property
 * values with their names. A button component forwards its nClickId to EquipMag.CallFunc on click.
 */
using UnityEngine;

public class equip_Upgrade_ui_detail
{
    public UISprite equip_icon;
    public UISprite equip_bk;
    public UILabel first_prop;
    public UILabel sec_prop;
    public UILabel next_first_prop;
    public UILabel next_sec_prop;

    public UILabel first_prop_name;
    public UILabel sec_prop_name;
    public UILabel next_first_prop_name;
    public UILabel next_sec_prop_name;
}

public class equip_upgrade_bt : MonoBehaviour
{
    public EquipMag EquipMagLogic;
    public int nClickId;

    void OnClick()
    {
        if (EquipMagLogic)
        {
            EquipMagLogic.CallFunc(nClickId, true);
        }
    }
}
