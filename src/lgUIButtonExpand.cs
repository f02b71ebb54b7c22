/*
 * Greys out and restores an NGUI button by swapping its background sprite to a grey atlas and
 * back, and by toggling its BoxCollider. Awake fills missing sprite and label references from the
 * children and keeps the label text as BtName. SetButtonGray records the original atlas name once,
 * and SetButtonNormal reloads the atlas by that name; b_nowIsGray keeps the two calls in step.
 */
using UnityEngine;

public class lgUIButtonExpand : MonoBehaviour 
{
	
	//按钮名称
	public string BtName = string.Empty ;
	
	
	public UISprite ButtonBG;
	public UILabel ButtonName;
	
	bool b_nowIsGray = false ;
	
	string ButtonBGAtlasName = string.Empty ;
	
	
	public string GrayColor = "[9C9C9C]";
	
	void Awake () 
	{
		if( null == ButtonBG )
		{
			ButtonBG = gameObject.GetComponentInChildren<UISprite>();
		}
		
		
		if( null == ButtonName )
		{
			ButtonName = gameObject.GetComponentInChildren<UILabel>();
		}
		if( BtName == string.Empty )
		{
			BtName = ButtonName.text ;
		}
	}
	
	
	public void SetButtonGray()
	{
		SetButtonGray(false);
	}
	
	/// <summary>
	/// Does nothing while the button is already grey. If transGrayAtlas returns null, the atlas and
	/// flag stay unchanged, but the collider is still disabled and the label still recoloured, so
	/// the button stops taking clicks either way.
	/// </summary>
	public void SetButtonGray(bool changeBtName)
	{
		if( ButtonBG && false == b_nowIsGray )
		{
			if( ButtonBGAtlasName == string.Empty )
			{
				ButtonBGAtlasName = ButtonBG.atlas.name ;
			}
		
			UIAtlas PassAtlas = lgAtlasMag.transGrayAtlas( ButtonBG.atlas );
			if( PassAtlas != null )
			{
				ButtonBG.atlas = PassAtlas;
				b_nowIsGray = true ;
			}
			
			BoxCollider l_BoxCollider = gameObject.GetComponent<BoxCollider>();
			l_BoxCollider.enabled = false;
			
			if( changeBtName && null != ButtonName )
			{
				// The [-] ends the colour set by GrayColor.
				ButtonName.text = GrayColor + BtName + "[-]" ;
			}
		}
	}
	
	
	public void SetButtonNormal()
	{
		SetButtonNormal(false);
	}
	
	/// <summary>
	/// Re-enables the collider; restores the atlas only after a successful grey swap, reloading
	/// it by the name saved at that time.
	/// </summary>
	public void SetButtonNormal(bool changeBtName)
	{
		if( ButtonBG && ( true == b_nowIsGray )  && ButtonBGAtlasName != string.Empty )		
		{
			ButtonBG.atlas = lgAtlasMag.inst.GetThisAtlas( ButtonBGAtlasName );
			b_nowIsGray = false ;
			
			BoxCollider l_BoxCollider = gameObject.GetComponent<BoxCollider>();
			l_BoxCollider.enabled = true ; 
			
			if( changeBtName && null != ButtonName )
			{
				ButtonName.text = BtName ;
			}
		}
		else if( ButtonBG )
		{
			BoxCollider l_BoxCollider = gameObject.GetComponent<BoxCollider>();
			if( null != l_BoxCollider )
			{
				l_BoxCollider.enabled = true ;
			}
		}
	}
	
	
}
