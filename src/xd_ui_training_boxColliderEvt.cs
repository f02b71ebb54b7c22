using UnityEngine;

/// <summary>
/// collIdx must match a BTTrainBoxId_ value; the cast does not check it.
/// </summary>
public class xd_ui_training_boxColliderEvt : MonoBehaviour
{
	public int collIdx;
	void OnClick()
	{
		if( xdBattleUIMgr.inst.trainColliderEvent != null )
		{
			xdBattleUIMgr.inst.trainColliderEvent( (BTTrainBoxId_)collIdx );
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
