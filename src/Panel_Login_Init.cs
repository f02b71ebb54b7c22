/*
 * Added to the refresh list in Awake; a refresh sets each Panel_Login label from "Panel_Login"
 * plus its one-based index.
 */
using UnityEngine;

public class Panel_Login_Init:Multiplex_Control {
    public UILabel[] Panel_Login;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Login.Length; i++)
        {
            Panel_Login[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Login" + (i+1).ToString());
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
