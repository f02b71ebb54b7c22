using UnityEngine;

public class xiaoLaBaInner : MonoBehaviour
{
    private xiaoLaBaShowMgr labaMgr;

    void OnClick()
    {
        // labaMgr is null if Start found no MainGameLogic, and then clicks do nothing.
        if (labaMgr != null)
        {
            SoundMag.Ins.Play("EUI10", false, PlayType.PT_Effect);
            labaMgr.msgInputBoard.showBox();
        }
    }
    // Use this for initialization
    void Start()
    {
        // Throws in Start if no MainGameLogic object exists.
        labaMgr = GameObject.Find("MainGameLogic").gameObject.GetComponent<xiaoLaBaShowMgr>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
