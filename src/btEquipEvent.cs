/*
 * Forwards presses and drops on an equipment button to whichever of EquipMagLogic and
 * EquipItemLogic is assigned, tagging each call with nClickId.
 */
using UnityEngine;

public class btEquipEvent : MonoBehaviour
{
	public EquipMag EquipMagLogic;
	public EquipItem EquipItemLogic;
	public int nClickId;
	public int iconMode;

	void OnPress (bool isDown)
	{
		// Dragging is closed while the button is held down and reopened on release.
		if(isDown)
		{
			if (EquipMagLogic)
			{
				EquipMagLogic.CloseDraggable();
			}
            if (EquipItemLogic)
			{
				EquipItemLogic.CallCloseDraggable();
			}
		}
		else
		{
			if (EquipMagLogic)
			{
				EquipMagLogic.OpenDraggable();
			}
			if (EquipItemLogic)
			{
				EquipItemLogic.CallOpenDraggable();
			}
		}
		if (EquipMagLogic)
		{
			EquipMagLogic.CallFunc (nClickId, isDown);
			
			OnDrop(null);
		}
        if (EquipItemLogic)
        {
            EquipItemLogic.CallFunc(nClickId, isDown, iconMode);
			OnDrop(null);
		}
	}

	void OnDrag (Vector2 delta)
	{
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
	}

	void OnDrop (GameObject go)
	{
		if (go != null)
		{
			// Drops count only onto objects named Item0 or BT_Item0; a null target does nothing.
			if (go.name != "Item0" && go.name != "BT_Item0")
			{
				return;
			}
			if (EquipMagLogic)
			{
				EquipMagLogic.CallDrop(nClickId);
			}
			if (EquipItemLogic)
			{
				EquipItemLogic.CallDrop(nClickId);
			}
		}
	}
}
