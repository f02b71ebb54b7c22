using UnityEngine;

/// <summary>
/// The equipment icon carried while the player drags an equip between the list and the slots:
/// its picture, quality frame and level, the slot index it came from (-1: none), its data and
/// whether it came from the list.
/// </summary>
public class EquipCursor : MonoBehaviour
{
	static EquipCursor _ins = null;
	public static EquipCursor Ins
	{
		get { return _ins; }
	}

	public UISprite EquipIMG;
	public UISprite EquipQuality;
	public UILabel EquipLevel;

	int nIndex = -1;
	godEquipBase mData = null;
	bool bIsFromList = false;

	static readonly string[] qualityFrames = { "UI_Icon_ItemsFrame_NQ", "UI_Icon_ItemsFrame_White", "UI_Icon_ItemsFrame_Green",
		"UI_Icon_ItemsFrame_Blue", "UI_Icon_ItemsFrame_Purple", "UI_Icon_ItemsFrame_Orange", "UI_Icon_ItemsFrame_Gold" };

	void Awake()
	{
		_ins = this;
	}

	void OnDestroy()
	{
		if (_ins == this)
		{
			_ins = null;
		}
	}

	public void SetEquipIMG(string atlas, string sprite)
	{
		EquipIMG.atlas = lgAtlasMag.inst.GetThisAtlas(atlas);
		EquipIMG.spriteName = sprite;
	}

	public void SetEquipQuality(int quality)
	{
		EquipQuality.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Frame");
		EquipQuality.spriteName = (quality >= 1 && quality < qualityFrames.Length) ? qualityFrames[quality] : qualityFrames[0];
	}

	public void SetEquipLevel(int lvl)
	{
		EquipLevel.text = lvl.ToString();
	}

	public void ShowCursor()
	{
		gameObject.SetActive(true);
	}

	public void HideCursor()
	{
		gameObject.SetActive(false);
	}

	public void SetIndex(int index)
	{
		nIndex = index;
	}

	public int GetIndex()
	{
		return nIndex;
	}

	public void SetData(godEquipBase data)
	{
		mData = data;
	}

	public godEquipBase GetData()
	{
		return mData;
	}

	public void SetIsFromList(bool fromList)
	{
		bIsFromList = fromList;
	}

	public bool GetIsFromList()
	{
		return bIsFromList;
	}
}
