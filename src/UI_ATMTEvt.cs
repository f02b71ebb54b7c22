/*
 * Switches the player between auto-attack and defend by swapping two sibling buttons, BT_On and
 * BT_Off, in place. The visible button sits at a shared position and the other is parked at
 * -10000. Both buttons run this script and find each other through their parent. Awake reapplies
 * the static showATMT, so each instance starts in the last chosen mode. A click on BT_On turns the
 * mode on and a click on BT_Off turns it off.
 */
using UnityEngine;

public class UI_ATMTEvt : MonoBehaviour {

	GameObject gou;
	GameObject meigou;
	
	Vector3 orgPos = Vector3.zero;

	bool state;

    /// <summary>
    /// Being static, this is shared by both buttons and outlives any one instance, so Awake
    /// restores the last chosen mode.
    /// </summary>
    public static bool showATMT = true;

	// Use this for initialization
	void Awake () {
		gou = transform.parent.FindChild("BT_Off").gameObject;
		meigou = transform.parent.FindChild("BT_On").gameObject;
		// A button counts as on-screen when its x is above -9000. If both are on-screen, BT_On's
		// position wins because it is read second.
		if(gou.transform.localPosition.x > -9000f){
			orgPos = gou.transform.localPosition;
		}
		if(meigou.transform.localPosition.x > -9000f){
			orgPos = meigou.transform.localPosition;
		}
		// These placements are overwritten by the setATMTMode call below, which positions both
		// buttons from showATMT.
		if(gameObject.name == "BT_On"){
            gameObject.transform.localPosition = orgPos;
		}
		if(gameObject.name == "BT_Off"){
            gameObject.transform.localPosition = new Vector3(-10000,-10000,-10000);
		}

        setATMTMode(showATMT);
	}
	
	void Start () {
	
	}

	void Update () {
	
	}

	void OnClick(){
		if(gameObject.name == "BT_On"){
            setATMTMode(true);
		} 
		if(gameObject.name == "BT_Off"){
            setATMTMode(false);
		}
	}

	public void setATMTMode(bool open){
		if(open){
			// When open, BT_Off is shown and BT_On is parked, so the visible button always offers
			// the opposite mode.
			gou.transform.localPosition = orgPos;
			meigou.transform.localPosition = new Vector3(-10000,-10000,-10000);
		}else{
			gou.transform.localPosition = new Vector3(-10000,-10000,-10000);
			meigou.transform.localPosition = orgPos;
		}
        if (open)
        {
            lgByUseBattleScene.inst.SetPlayerAutoAttack();
        }
        else
        {
            lgByUseBattleScene.inst.SetPlayerDefend();
        }
        state = open;
        showATMT = open;
	}
}
