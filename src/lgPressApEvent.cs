using UnityEngine;

/// <summary>
/// AP探测器长按处理
/// </summary>
public class lgPressApEvent : MonoBehaviour {

    /// <summary>
    /// Holding opens the AP info and letting go closes it.
    /// </summary>
    void OnPress(bool IsPress)
    {

        if (IsPress)
        {
            PopInformationWindow.ins.Apinfo.OpenAp();
        }
        else
        {
            PopInformationWindow.ins.Apinfo.CloseAp();

        }

    }


    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
