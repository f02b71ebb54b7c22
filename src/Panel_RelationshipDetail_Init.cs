/*
 * Registered for refreshes; each Panel_RelationshipDetail label is filled from its numbered key,
 * so the third label reads "Panel_RelationshipDetail3".
 */
using UnityEngine;

public class Panel_RelationshipDetail_Init:Multiplex_Control {
    public UILabel[] Panel_RelationshipDetail;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_RelationshipDetail.Length; i++)
        {
            Panel_RelationshipDetail[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_RelationshipDetail" + (i+1).ToString());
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
