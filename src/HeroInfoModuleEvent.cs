/*
 * Forwards NGUI drag deltas received by this object to whatever handler is assigned to drag.
 */
using UnityEngine;

public class HeroInfoModuleEvent : MonoBehaviour
{
	public HeroInfoModuleEvent.eventDrag drag;

	private void OnDrag(Vector2 delta)
	{
		if (this.drag != null)
		{
			this.drag(delta);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public delegate void eventDrag(Vector2 delta);
}
