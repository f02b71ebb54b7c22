/*
 * Switches a button between its normal and gray looks. SetOnGrayState swaps the sprite to a gray
 * atlas copy and tints the label, and SetOffGrayState reloads the original atlas by name and
 * restores the text.
 */
using UnityEngine;

public class lgBTControlMag : MonoBehaviour {

	public BoxCollider BoxColliderS;
	public UISprite ChangeSprite;
	public UILabel UseBTlabel;
	private bool buttonisgray=false;
	private string buttontext="";
	private UIAtlas GrayAtlas;
	/// <summary>
	/// Restoring goes through lgAtlasMag.GetThisAtlas, so the atlas must be loadable by this name
	/// from the AtlasRoom resources.
	/// </summary>
	private string OldatlasName="";

	public void SetOnGrayState()
	{
		if(buttonisgray==false)
		{
			buttonisgray=true;
			if (ChangeSprite!=null)
			{			
				OldatlasName=ChangeSprite.atlas.name;
				GrayAtlas = lgAtlasMag.transGrayAtlas(ChangeSprite.atlas);
				if(GrayAtlas!=null)
				ChangeSprite.atlas=GrayAtlas;
			}
			if (UseBTlabel!=null)
			{
				// The text is captured only once, so graying again never nests color tags.
				if(buttontext=="")
				buttontext=UseBTlabel.text;
				UseBTlabel.text="[9C9C9C]"+buttontext+"[-]";
			}
		}
	
	}
	
	public void SetOffGrayState()
	{
		if(buttonisgray==true)
		{
			buttonisgray=false;
			if (ChangeSprite!=null)
			{	
				ChangeSprite.atlas=lgAtlasMag.inst.GetThisAtlas(OldatlasName);
			}
			
			if (UseBTlabel!=null)
			{
				UseBTlabel.text=buttontext;
			}
		}

	}
	
	/// <summary>
	/// Grays only the label and leaves buttonisgray false, so SetOffGrayState does not undo it.
	/// </summary>
	public void InitGrayLabel()
	{
		if (UseBTlabel!=null)
		{
			buttontext=UseBTlabel.text;
			UseBTlabel.text="[9C9C9C]"+buttontext+"[-]";
		}
	}
}
