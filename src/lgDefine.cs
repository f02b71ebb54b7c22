/*
 * Holds a lazily created ScriptableObject singleton and a static helper that writes a count of
 * seconds into a label as hours:minutes:seconds.
 */
using UnityEngine;
using SimpleJson;

public class lgDefine : ScriptableObject {

    #region singleton Ins
    static lgDefine Inst = null;
    public static lgDefine inst {
        get {
            // Unity's bool check is also false for a destroyed instance, so a destroyed singleton
            // is recreated.
            if(!Inst){
                Inst = ScriptableObject.CreateInstance<lgDefine>();
            }
            return Inst;
        }
    }

    #endregion

    #region static method
    public static void defineFormatTime(int sec, UILabel uiSecMinHour)
    {
        if (sec < 0)
        {
            sec = 0;
        }
        // For example, 3725 gives "01:02:05". Hours never wrap, so 90000 gives "25:00:00".
        int min     = sec / 60;
        int second  = sec % 60;

        int hour    = min / 60;
        min         = min % 60;

        string strTime = hour.ToString("00") + ":" + min.ToString("00") + ":" + second.ToString("00");

        uiSecMinHour.text = strTime ;
    }

    #endregion
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
