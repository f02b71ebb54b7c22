/*
 * Fills one dungeon stage button: it passes the dungeon ids and data to its UIDuButton, sets the
 * name, can hide the robot, lights star sprites by rating and swaps the map sprites.
 */
using UnityEngine;

public class UISmallDuButtonMag : MonoBehaviour {
	public GameObject Du_Button;//父物体
	public GameObject Du_Robot;
	public UIDuButton CS_UIDuButton;
	public UISprite[] StarRatings;
	public UISprite[] MapSpriteS;
	public GameObject TexiaoRoot;
	public string brightstar_atlas= "UI_JM_Index";
	public string brightstar_spriteName = "UI_JM_Index_IMG_YellowStar";

	public string graytstar_atlas= "UI_JM_Index";
	public string graystar_spriteName= "UI_JM_Index_IMG_GrayStar";
	
	public  UILabel Name;


	int nowshowlav=0;

	/// <summary>
	/// Does nothing when no UIDuButton is assigned.
	/// </summary>
	public void BindCS(DungeonType DuType,int BigDuId,int SmallDuId,UIDungeonMag UIDungeonMag,string SomeData){
		if(CS_UIDuButton){
			CS_UIDuButton.thisDuType=DuType;
			CS_UIDuButton.BigDuId=BigDuId;
			CS_UIDuButton.SmallDuId=SmallDuId;
			CS_UIDuButton.thisUIDungeonMag=UIDungeonMag;
			CS_UIDuButton.SomeData=SomeData;
		}
	}

	public void SetName(string name){
		if(Name!=null){
			Name.text=name;
		}
	}

	public void NoShowRobot(){
		if(Du_Robot){
			Du_Robot.SetActive(false);
		}
	}

	public void SetStarRatings(int lav){
		// Accepts 0 up to the number of stars. E.g. with 3 stars and lav 2, stars 0 and 1 turn
		// bright and star 2 turns gray. Out-of-range values leave the stars and getLav unchanged.
		if(StarRatings!=null&&lav<=StarRatings.Length&&lav>=0){
			nowshowlav=lav;
			for(int i=0;i<StarRatings.Length;i++){
				if(i<lav){
					//全点亮
					StarRatings[i].atlas=lgAtlasMag.inst.GetThisAtlas(brightstar_atlas);
					StarRatings[i].spriteName = brightstar_spriteName;
				}else{
					//没点亮
					StarRatings[i].atlas=lgAtlasMag.inst.GetThisAtlas(graytstar_atlas);
					StarRatings[i].spriteName=	graystar_spriteName;
				}
			}
		}
	}
	public int  getLav()
	{
		return nowshowlav;
	}
	public void SetMapSpriteS(string[] spriteNames){


		// spriteNames holds atlas and sprite name pairs, so its length must be exactly twice the
		// sprite count or nothing changes. A pair that names the UI_JM_Index atlas hides that
		// sprite, and a pair with an empty entry leaves it as it is.
		if(MapSpriteS.Length*2==spriteNames.Length){
			for(int i=0;i<MapSpriteS.Length;i++){
				if(spriteNames[i*2]!=string.Empty&&spriteNames[i*2+1]!=string.Empty&&!spriteNames[i*2].Equals("UI_JM_Index")){
					MapSpriteS[i].atlas=lgAtlasMag.inst.GetThisAtlas(spriteNames[i*2]);
					MapSpriteS[i].spriteName=spriteNames[i*2+1];
					}
				if(spriteNames[i*2]!=string.Empty&&spriteNames[i*2+1]!=string.Empty&&spriteNames[i*2].Equals("UI_JM_Index")){
					MapSpriteS[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
