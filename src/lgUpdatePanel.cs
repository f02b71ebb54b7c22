/*
 * While a countdown set by SetUadateTime is running, marks every widget of thisPanel as changed
 * each frame.
 */
using UnityEngine;

public class lgUpdatePanel : MonoBehaviour
{
    public UIDraggablePanel dragThisPanel;
    public UIPanel thisPanel;
    private float NowTime = 0.0f;
    private BetterList<UIWidget> mWidgets = new BetterList<UIWidget>();
    void Start()
    {

    }
    void Update()
    {
        if (NowTime > 0 && thisPanel!=null)
        {
            NowTime -= Time.deltaTime;
            mWidgets = thisPanel.widgets;
            for (int i = 0; i < mWidgets.size; ++i)
            {
                mWidgets[i].MarkAsChangedLite();
            }
        }
    }

    public void SetUadateTime(float maxTime)
    {
        // Only lengthens the countdown: with 2 s left, a call with 1 s keeps 2 s.
        if(maxTime>NowTime)
        {
            NowTime = maxTime;
        }
        
    }

}
