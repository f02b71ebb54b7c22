/*
 * Waits in Update for the local player, then once fills its labels and shows the clan button label
 * gray while the player's level is below the union join level.
 */
using UnityEngine;
public class Panel_Team_Init:Multiplex_Control {
    public UILabel[] Panel_Team;
	UILabel UnionLabel;
	string UnionString;
	bool Init=false;
	public override void InitLanguage()
    {
        for (int i = 0; i <Panel_Team.Length; i++)
        {
            Panel_Team[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Team" + (i+1).ToString());
        }
		// The child path must match the panel's hierarchy; the text read next becomes the
		// uncolored base string.
		UnionLabel = transform.FindChild("Anchor_TopRight").FindChild("UIGrid").FindChild("4BT_Clan").FindChild("Label_Clan").GetComponent<UILabel>();
		UnionString = UnionLabel.text;
		UnionGrayLabel();
    }
	 
    void Awake()
    {
    }

	void Update()
	{
		if(Init==false && dotaClient.Ins!=null && dotaClient.Ins.theMe!=null)
		{
			InitLanguage();
			Init=true;
		}
	}

	void UnionGrayLabel()
	{
		unionCfg tempCfg=configDB.Ins.getConfig(ConfigType.UNION_CFG) as unionCfg;
		if(dotaClient.Ins.theMe.lvl >= tempCfg.join_lvl)
		{
			UnionLabel.text=UnionString;
		}else
		{
			// The [9c9c9c] prefix is an NGUI color tag; with join_lvl 20, level 15 shows the gray
			// text and level 20 the plain text.
			UnionLabel.text="[9c9c9c]"+UnionString;
		}
	}
}
