/*
 * Serves one shared component on the "MainGameLogic" object that returns the fighting hero list
 * from teamMgr and the resting list from babyPackMgr, keeping each latest result in a field.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgHeroDefine : MonoBehaviour {

	private static lgHeroDefine Inst = null;
	
	public bool WriteMark;
	public bool OpenByHeroList;
	public HeroCard_CBMsg ShowHeroMsg;
	public worldPlayer thisHelper;
	public int IsFriend;
	private List<normalRoleBase> HeroCombatList = new List<normalRoleBase>();
	private List<normalRoleBase> HeroListInPackage = new List<normalRoleBase>();
	public static lgHeroDefine inst{
		get{
			// Unity's null check also treats a destroyed component as missing, so the lookup runs
			// again after it is destroyed.
			if (!Inst) {
				GameObject _lgSocialSender = GameObject.Find ("MainGameLogic");
				if(_lgSocialSender){
					Inst = _lgSocialSender.GetComponent<lgHeroDefine>();
				}

				// Adds the component when the object has none, so later calls reuse it.
				if (!Inst) {
					Inst = _lgSocialSender.gameObject.AddComponent<lgHeroDefine>();
				}
			}
			return Inst;
		}
	}
	public List<normalRoleBase> GetHeroCombatList(){
		// Fetched again on every call; the field only keeps the latest result.
		HeroCombatList = teamMgr.Ins.get_fight_babys ();
		return HeroCombatList;
	}
	
	public List<normalRoleBase> GetHeroListInPackage(){
		List<normalRoleBase> HeroListPackage = babyPackMgr.Ins.get_rest_babys ();
		HeroListInPackage = HeroListPackage;
		return HeroListInPackage;
	}
}
