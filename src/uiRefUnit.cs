/*
 * Holds public references to sprites, labels and game objects, with no behavior of its own.
 */
using UnityEngine;

public class uiRefUnit {
	public UISprite Pos0Icon;
	public UISprite Pos0IconBG;
	public UISprite Pos0IconFG;
	public UILabel Pos0Level;
	public UILabel Pos0Name;
	public GameObject changeBT;
	public UISprite lockChange;
	
	public GameObject activeObj;
}
