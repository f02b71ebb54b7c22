/*
 * Registers itself in Awake and fills its ChangeName labels only when the language manager asks
 * registered components to refresh.
 */
using UnityEngine;

public class ChangeName_Init:Multiplex_Control {
    public UILabel[] ChangeName;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < ChangeName.Length; i++)
        {
            // Element i uses key "ChangeName" plus i+1, so element 2 reads "ChangeName3".
            ChangeName[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("ChangeName" + (i+1).ToString());
        }
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }
}
