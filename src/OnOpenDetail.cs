/*
 * Hides its object on load, then plays the same effect sound when the object is shown and again
 * when it is hidden.
 */
using UnityEngine;


public class OnOpenDetail : MonoBehaviour {

	private bool bPlayCloseSound = false;

	void Awake () {
		gameObject.SetActive (false);
	}
	void Start () {
	
	}

	void Update () {

	}

	void OnEnable(){
		if (SoundMag.Ins) {
			SoundMag.Ins.Play("BUI4",false,PlayType.PT_Effect);

			bPlayCloseSound = true;
		}
	}

	void OnDisable(){
		// Plays only after OnEnable played the open sound, so a disable with no prior enable stays
		// silent.
		if (SoundMag.Ins && bPlayCloseSound) {
			SoundMag.Ins.Play("BUI4",false,PlayType.PT_Effect);;

			bPlayCloseSound = false;
		}
	}
}
