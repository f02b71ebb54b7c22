/*
 * Registers itself as the static skill_ui_pack.Ins when it starts and lays out the children of
 * skillPack through its UIGrid.
 */
using UnityEngine;

public class skill_ui_pack : MonoBehaviour {

	public static skill_ui_pack Ins;

	public GameObject skillItem;
	public GameObject skillPack;

	// Use this for initialization
	void Start () {
		skill_ui_pack.Ins = this;

		for (int i = 0; i < 0; i++) {
			GameObject newSkill = Instantiate(skillItem ,Vector3.zero, Quaternion.identity) as GameObject;
			newSkill.transform.parent = skillPack.transform;
			newSkill.transform.localScale = Vector3.one;
		}

		this.skillPack.GetComponent<UIGrid> ().Reposition();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
