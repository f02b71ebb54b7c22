/*
 * A lazily created singleton builds the player's skill list UI and tracks the selected skill id.
 * initPlayerSkills instantiates one skillItem per skillData under skill_ui_pack's skillPack, fills
 * it through initInfo, then lays out the grid. put_skill_to_forge stores selID, which the two
 * panel-init methods later use to look up the skill. The three detail classes at the end are
 * empty, and skillLogic only constructs them.
 */
using System; 
using System.Collections.Generic; 
using UnityEngine;

public class skillLogic
{

  	private bool _init = false;
  	public int selID;
	
	skill_quality_detail_ui panel_quality;
	skill_lvl_detail_ui panel_lvl;
	skill_left_detail_ui panle_left;

	public skillLogic()
	{
		panel_quality = new skill_quality_detail_ui ();
		panel_lvl = new skill_lvl_detail_ui ();
		panle_left = new skill_left_detail_ui ();
	}

	static skillLogic _ins= null;
	public static skillLogic Ins
	{
		get
		{
			if(_ins == null)
			{
				_ins = new skillLogic();
			}
			
			return _ins;
		}
	}
	
	public void initPlayerSkills()
	{
		int n = skill_ui_pack.Ins.skillPack.transform.GetChildCount();
		// The child count, not _init, is what stops a second call from building the list again.
		if(n>=1)
		{
			return;
		}
		
		List<skillData> skills = dotaClient.Ins.theMe.list_skill;
		
		foreach (skillData s in skills) 
		{
			GameObject go = UnityEngine.Object.Instantiate(skill_ui_pack.Ins.skillItem, Vector3.zero, Quaternion.identity) as GameObject;
			skill_ui_info sc = go.GetComponent<skill_ui_info>();
			// Scale and position are set after reparenting, because setting parent keeps the world
			// transform.
			go.transform.parent = skill_ui_pack.Ins.skillPack.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0.0f,0.0f,-10);
			
			sc.initInfo(s.ID,s.quality,s.lvl,1);
		}
		
		skill_ui_pack.Ins.skillPack.GetComponent<UIGrid>().Reposition();
		_init = true;
	}
    public void put_skill_to_forge(int id)
    {
        // selID must be set here before init_Reinforce_panel or init_upgrade_panel run, since both
        // look up the skill by it.
        selID = id;
        skillData s = dotaClient.Ins.theMe.getRoleSkill(id);
        if(panle_left != null)
		{
		}
    }
    public void update_forge_ui()
    {

    }
    public void init_Reinforce_panel()
    {
		skillData s = dotaClient.Ins.theMe.getRoleSkill(selID);
    }

    public void init_upgrade_panel()
    {
		skillData s = dotaClient.Ins.theMe.getRoleSkill (selID);
    }
}

public class skill_left_detail_ui
{

	public skill_left_detail_ui(){}

}

public class skill_quality_detail_ui
{

	public skill_quality_detail_ui(){}
}

public class skill_lvl_detail_ui
{
	
	public skill_lvl_detail_ui(){}

}
