/*
 * Drives one item slot in a Unity UI: it shows an icon, a quality frame, a quality background, a
 * name, a "+N" level label and a selection highlight. Sprites are hidden by moving them to a
 * far-away local position instead of deactivating them, so init must run first to record the
 * positions that showing restores. IniHdItem points two child mouse-event components back at this
 * object's handlers. Each handler then forwards the Id pair to CB_Obj by SendMessage, using the
 * method name set in the matching CB_ field.
 */
using UnityEngine;

public class lgHdItemData : MonoBehaviour
{
    /// <summary>
    /// Id[0] holds the item id and Id[1] the position id, both set by IniHdItem and -1 until then;
    /// the whole array is the SendMessage argument.
    /// </summary>
    public int[] Id = { -1, -1 };
    public GameObject CB_Obj;


    public string CB_ClickFun;
    public string CB_DragFun;
    public string CB_DropFun;
    public string CB_PressUpFun;
    public lgItemMouseEvent Item0;
    public lgItemMouseEvent Item1;
	
	public UISprite HDIcon;
	public UISprite HDquity;
	public UISprite HDquityBG;
	public UILabel HDName;
	public UILabel HDQualitylav;
	public GameObject BeChoose;
	
	/// <summary>
	/// Filled only by init; before init they are zero vectors, so showing a sprite would move it to
	/// its parent's origin.
	/// </summary>
	private Vector3 iconOrgPos;
	private Vector3 iconBGOrgPos;
	private Vector3 iconFGOrgPos;
	public void init()
	{
		if(HDIcon)
		{
			iconOrgPos = HDIcon.transform.localPosition;
			HDIcon.gameObject.SetActive(true);
		}
		
		if(HDquity)
		{
			iconBGOrgPos = HDquity.transform.localPosition;
			HDquity.gameObject.SetActive(true);
		}
		
		if(HDquityBG)
		{
			iconFGOrgPos = HDquityBG.transform.localPosition;
			HDquityBG.gameObject.SetActive(true);
		}
	}
	
	
    public bool isIconShow()
    {
        // Relies on the hide methods parking the icon at x = -10000, so any x above -9999 counts
        // as shown; unlike the setters it does not check HDIcon for null.
        return HDIcon.transform.localPosition.x > -9999f;
    }
	///Icon为空的时候SetShowIcon 会出错
	///为了优化，统一做此处理
	public void SetShowIcon(bool isshow)
	{
		if(HDIcon)
		{
			if(isshow)
			{
				HDIcon.transform.localPosition = iconOrgPos;
			}
			else
			{
				// Moves the icon away instead of calling SetActive(false), which keeps it active;
				// isIconShow detects this offset.
				HDIcon.transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			}
		}
	}
	public void SetShowQuityIcon(bool isshow)
	{
		if(HDquity)
		{
			if(isshow)
			{
				HDquity.transform.localPosition = iconBGOrgPos;
			}
			else
			{
				HDquity.transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			}
		}
	}
	public void SetShowQuityBGIcon(bool isshow)
	{
		if(HDquityBG)
		{
			if(isshow)
			{
				HDquityBG.transform.localPosition = iconFGOrgPos;
			}
			else
			{
				HDquityBG.transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
			}
		}
	}
	
	public void SetName(string name)
	{
		if(HDName)
		{
			HDName.text = name;
		}
	}
	
	public void SetQualitylav(int Qualitylav)
	{
		if(HDQualitylav)
		{
			// A level of 0 hides the label; a level of 3 shows it with the text "+3".
			if(Qualitylav == 0)
			{
				HDQualitylav.gameObject.SetActive(false);
			}
			else
			{
				HDQualitylav.gameObject.SetActive(true);
				HDQualitylav.text = '+' + Qualitylav.ToString();
			}
		}
	}

    public void SetIcon(string Atlas, string Sprite)
    {
        if(HDIcon)
		{
			HDIcon.gameObject.SetActive(true);
			// The atlas is looked up by name through the lgAtlasMag singleton before the sprite
			// name is applied.
			HDIcon.atlas = lgAtlasMag.inst.GetThisAtlas(Atlas);
			HDIcon.spriteName = Sprite;
		}
    }
    public void SetQuaity(string Atlas, string Sprite)
    {
        if (HDquity)
        {
			HDquity.gameObject.SetActive(true);
            HDquity.atlas = lgAtlasMag.inst.GetThisAtlas(Atlas);
            HDquity.spriteName = Sprite;
        }
    }
    public void SetQuaityBG(string Atlas, string Sprite)
    {
        if (HDquityBG)
        {
			HDquityBG.gameObject.SetActive(true);
            HDquityBG.atlas = lgAtlasMag.inst.GetThisAtlas(Atlas);
            HDquityBG.spriteName = Sprite;
        }
    }

    public void IniHdItem(int thisId, int thisPosId)
    {
        Id[0] = thisId;
        Id[1] = thisPosId;

        if(Item0 != null)
        {
            // Item0 gets all four callback names, while Item1 below is given only the click and
            // drop names.
            Item0.Id = 0;       
            Item0.CB_Obj = this.gameObject;
            Item0.CB_ClickFun = "ItemOnClick";
            Item0.CB_DragFun = "ItemOnDrag";
            Item0.CB_PressUpFun = "ItemOnPressUp";
            Item0.CB_DropFun = "ItemOnDrop";
        }
        if(Item1 != null)
        {
            Item1.Id = 1;
            Item1.CB_Obj = this.gameObject;
            Item1.CB_ClickFun = "ItemOnClick";
            Item1.CB_DropFun = "ItemOnDrop";
        }
    }

    public void ItemOnClick(int btid)
    {

        // The child's btid is not used; the receiver gets this slot's Id array, so its method
        // should take an int[].
        if (CB_Obj != null && CB_ClickFun != string.Empty)
        {
            CB_Obj.SendMessage(CB_ClickFun, Id, SendMessageOptions.DontRequireReceiver);
        }
    }
    public void ItemOnDrag(int btid)
    {
        if (CB_Obj != null && CB_DragFun != string.Empty)
        {
            CB_Obj.SendMessage(CB_DragFun, Id, SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// The dropped GameObject is not forwarded; only this slot's Id is sent.
    /// </summary>
    public void ItemOnDrop(GameObject go)
    {
        if (CB_Obj != null && CB_DropFun != string.Empty)
        {

            CB_Obj.SendMessage(CB_DropFun, Id, SendMessageOptions.DontRequireReceiver);
        }
    }
    public void ItemOnPressUp(int btid)
    {
        if (CB_Obj != null && CB_PressUpFun != string.Empty)
        {
            CB_Obj.SendMessage(CB_PressUpFun, Id, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SetBeChoose(bool bechoose)
    {
        if (BeChoose)
        {
            BeChoose.SetActive(bechoose);
			if(bechoose && BeChoose.animation != null)
			{
				// Sampling the clip at time 0 before Play puts the highlight in the clip's first
				// pose at once, instead of whatever pose it was left in.
				AnimationState animationState = BeChoose.animation["Inventory_Active"];
				animationState.weight = 1f;
				animationState.enabled = true;
				animationState.time = 0f;
				BeChoose.animation.Sample();
				animationState.enabled = false;
				BeChoose.animation.Play("Inventory_Active");
			}
        }
    }
}
