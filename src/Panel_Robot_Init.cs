/*
 * Registers in Awake; on refresh, element i of Panel_Robot shows the text stored under
 * "Panel_Robot" plus i+1.
 */
using UnityEngine;

public class Panel_Robot_Init:Multiplex_Control {
    public UILabel[] Panel_Robot;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Robot.Length; i++)
        {
            Panel_Robot[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Robot" + (i+1).ToString());
        }
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }

	void Update()
	{
	}
}
