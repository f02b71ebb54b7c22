/*
 * Sums the drag deltas NGUI reports while the object is held, and on release hands the total to
 * myCB_OnDragFinished and starts again from zero.
 */
using UnityEngine;
using SimpleJson;

public class lgDupanelCheckDrag : MonoBehaviour {

    private Vector3 pos;
    private Vector2 perdrag = Vector2.zero;


   public CB_OnDragFinished myCB_OnDragFinished;

	private void OnDrag(Vector2  delta) {
        perdrag += delta;

	}


    private void OnDragFinished() {
        if (myCB_OnDragFinished != null)
        {
            myCB_OnDragFinished(perdrag);
        }
        // The reset happens even when no callback is set, and a release without any drag reports
        // zero.
        perdrag = Vector2.zero;
    }

    private void OnPress(bool pressed) {
        if(pressed == false)
        {
            OnDragFinished();
        }
    }
}
