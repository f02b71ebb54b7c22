/*
 * Holds one skill's id, quality, level and position, and sends its id to skillLogic's forge when
 * clicked.
 */
using UnityEngine;

public class skill_ui_info : MonoBehaviour {
	public int skill_id;
	public int quality;
	public int lvl;
	public int pos;

	void OnClick(){
		Debug.Log ("技能点击 id:  " + this.skill_id);
		skillLogic.Ins.put_skill_to_forge (this.skill_id);
	}

	public void initInfo(int id,int q,int l,int p){
		this.skill_id = id;
		this.quality = q;
		this.lvl = l;
		this.pos = p;
	}
}
