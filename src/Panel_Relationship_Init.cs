/*
 * Registers in Awake; when the manager refreshes, each Panel_Relationship label takes the text for
 * "Panel_Relationship" plus its one-based position.
 */
using UnityEngine;

public class Panel_Relationship_Init:Multiplex_Control {
    public UILabel[] Panel_Relationship;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Relationship.Length; i++)
        {
            Panel_Relationship[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Relationship" + (i+1).ToString());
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
