/*
 * Creates a roleBehaviorEventInner in Awake and starts it with the object's xdBaseRoleLogic in
 * Start, then forwards every Update to it. On destroy it drops the inner's logic and prop
 * references and calls OnDestroy on each non-null entry in its update-event list. It then clears
 * that list.
 */
using UnityEngine;

public class roleBehaviorEvent : MonoBehaviour
{
	public roleBehaviorEventInner inner;
	
	public void setRecoveryHealthPause( float recRudc, float effTime )
	{
		inner.reduceRecHealth = recRudc; //更具减少量需要开启新的计算方式
		inner.reduceRecHealthAge = effTime; //持续时间
	}

	public void OnDestroy()
	{
		inner.mLg = null;
		inner.mProp = null;
		
		for( int i = 0; i < inner.mUpdateEventPropList.Count; ++ i )
		{
			if(inner.mUpdateEventPropList[i] != null)
			{
				inner.mUpdateEventPropList[i].OnDestroy();
			}
		}
	
		inner.mUpdateEventPropList.Clear();
	}
	
	#region MonoBehaviour main function
	public void Awake()
	{
		inner = new roleBehaviorEventInner();
	}
	
	public void Start()
	{
		inner.Start( GetComponent<xdBaseRoleLogic>() );
	}
	
	void Update ()
	{
		inner.Update();
	}
	
	#endregion
}
