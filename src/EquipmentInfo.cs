/*
 * Slides in a detail panel for one equipped piece, showing its icon, name, level, slot type, job
 * text and properties, and routes its buttons to other panels by message. EquipmentList sends
 * "Show" with an Equipment to fill and open it, or "Hide" to close it. The remove, change,
 * level-up and star-up buttons forward the piece to EquipmentList, EquipmentChose,
 * EquipmentUpLevel or EquipmentUpStar; level-up and star-up first store a clone of the hero's
 * properties in Panel_Equipment. Refresh updates the shown values in place, using the icon clone
 * made by SetEquipmentInfo.
 */
using UnityEngine;
using System.Collections.Generic;
public class EquipmentInfo : BaseItem {

	public UILabel Lab_Titile;
	public UILabel Label_Level;
	public UILabel Label_Type;
	public UILabel Lab_tit;
	public GameObject BT_LvUp;
	public GameObject BT_UpStar;
	public GameObject BT_Change;
	public GameObject BT_Remove;
	public GameObject Icon;
	public GameObject equipmentIcon; 
	TweenPosition mTweenPosition;
	TweenAlpha mTweenAlpha;

	/// <summary>
	/// Ten property rows made once in Start and reused. SetEquipmentInfo and Refresh index them by
	/// property, so a piece is expected to have at most ten properties.
	/// </summary>
	List<GameObject> mProperties = new List<GameObject>();
    Equipment mEquipment;
    GameObject PropertyGrid;
    protected override void Start()
    {
		base.Start();
		mTweenPosition = GetComponent<TweenPosition>();
		mTweenAlpha = MyTools.Tools.FindChild("Panel_Alpha" , transform).GetComponent<TweenAlpha>();

        PropertyGrid = MyTools.Tools.FindChild("UIGrid", MyTools.Tools.FindChild("Panel_Detail", transform)).gameObject;

        for (int i = 0; i < 10; i++)
        {

            GameObject lab = NGUITools.AddChild(PropertyGrid, AssetWarehouse.Ins.Equipment_Property);
            lab.SetActive(false);
            mProperties.Add(lab);
        }
        
	}

	public void MoveIn()
	{
		if (mInScreen)return;

        PropertyGrid.GetComponent<UIGrid>().Reposition();
		Debug.Log("EquipmentInfo MoveIn");
		mTweenPosition.Play(true);
		mTweenAlpha.Play(true);
		mInScreen = false;
	}
	
	public void MoveOut()
	{
		if (!mInScreen)return;
		mTweenPosition.Play(false);
		mTweenAlpha.Play(false);
		mInScreen = true;
	}

	protected override void TweenFinish(UITweener tweener)
	{
		if (tweener.gameObject.name == "Panel_Left")
		{
			// The flag flips only when the "Panel_Left" tween ends: MoveIn runs while it is false
			// and ends with it true, MoveOut runs while it is true and ends with it false. The
			// assignments inside MoveIn and MoveOut leave it as it was.
			mInScreen = !mInScreen;
			Debug.Log("mInScreen: " + mInScreen);
		}
	}


    public override void OnItemClick(GameObject go, string pathInHierarchy)
    {
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
        // Removing sends the piece to EquipmentList, slides this panel out and asks lgHeroMag to
        // show its left panel.
        if (go == BT_Remove)
        {
			SendRFC ("EquipmentList" , "RemoveEquipment" , mEquipment );
			MoveOut();
			SendRFC2("lgHeroMag" , "ShowLeft");
        }
        else if (go == BT_Change)
        {
           // Passes the NormalEquipBase, which EquipmentChose reads as the piece to compare
           // candidates against.
           SendRFC ("EquipmentChose" , "Show" , mEquipment.equipBase );
        }
        else if (go == BT_LvUp)
        {
            // At max level only a notice appears; the snapshot and the panel open are skipped. The
            // star branch below uses the same notice text.
            if (mEquipment.equipBase.IsMaxLvl())
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NETopLevel, 0);
                return;
            }
            //记录装备升级之前的属性
            Panel_Equipment.Ins.preBabyProperty = Panel_Equipment.Ins.CurrentBabyInfo.prop.clone();
			SendRFC( "EquipmentUpLevel" ,"Show",mEquipment);
            
        }

        else if (go == BT_UpStar)
        {
            if (mEquipment.equipBase.IsMaxStar())
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab(UIStringMag.inst.NETopLevel, 0);
                return;
            }
            //记录升星之前的属性
            Panel_Equipment.Ins.preBabyProperty = Panel_Equipment.Ins.CurrentBabyInfo.prop.clone();
			SendRFC( "EquipmentUpStar" ,"Show",mEquipment);
        }

    }
    protected override void OnRFCHandler(BaseItem fromItem, string type, object parameters)
    {
		// Messages from any other sender are ignored.
		if ( fromItem.Name == "EquipmentList" )
		{
			switch (type)
			{
				case "Show":
				{
					mEquipment = parameters as Equipment ;
					SetEquipmentInfo() ;
					MoveIn();
				}
				break;
				case "Hide":
				{
					MoveOut();
				}
				break;
			}
		}
    }

    void SetEquipmentInfo()
    {
		// Replaces the previous icon clone with a fresh copy of the equipment's icon under Icon.
		Destroy(equipmentIcon);
		equipmentIcon = NGUITools.AddChild(Icon,mEquipment.icon);
        Lab_Titile.text = mEquipment.equipBase.Edate.name;
        Label_Level.text = "Lv." + mEquipment.equipBase.lvl;

        // Types without a case keep the label text left by the previous piece.
        switch (mEquipment.equipBase.EquipType)
        {
            case EquipType.mainhand:
                Label_Type.text = "（" + UIStringMag.inst.MainHand + "）";
                break;
            case EquipType.offhand:
                Label_Type.text = "（" + UIStringMag.inst.OffHand + "）";
                break;
            case EquipType.doublehandwepon:
                Label_Type.text = "（" + UIStringMag.inst.DoubleHand + "）";
                break;
            case EquipType.helmet:
                Label_Type.text = "（" + UIStringMag.inst.Helmet + "）";
                break;
            case EquipType.gloves:
                Label_Type.text = "（" + UIStringMag.inst.Gloves + "）";
                break;
            case EquipType.armour:
                Label_Type.text = "（" + UIStringMag.inst.Armour + "）";
                break;
            case EquipType.trousers:
                Label_Type.text = "（" + UIStringMag.inst.Trousers + "）";
                break;
            default:
                break;
        }
		Lab_tit.text =  mEquipment.equipBase.GetJobType( );

        //先关闭属性列表
        for (int i = 0; i < mProperties.Count; i++)
        {
            mProperties[i].SetActive(false);
        }
        // Property i fills row i with a name from des_effect_impact_type_cn, indexed by prop_id,
        // and with its real_value.
        for (int i = 0; i < mEquipment.equipBase.list_prop_equip.Count; i++)
        {
            //显示属性列表
            MyTools.Tools.FindChild("Lab_tit", mProperties[i].transform).GetComponent<UILabel>().text =	strSkillDefine.des_effect_impact_type_cn[(int)mEquipment.equipBase.list_prop_equip[i].prop_id];
            MyTools.Tools.FindChild("Lab_num", mProperties[i].transform).GetComponent<UILabel>().text =       mEquipment.equipBase.list_prop_equip[i].real_value.ToString();
            mProperties[i].SetActive(true);
        }
        PropertyGrid.GetComponent<UIGrid>().Reposition();
    }

	public void Refresh( )
	{
		// Does nothing until a piece with data has been shown; equipmentIcon must already exist
		// from SetEquipmentInfo.
		if ( mEquipment != null && mEquipment.equipBase != null && mEquipment.equipBase.Edate != null )
		{
            Lab_Titile.text = mEquipment.equipBase.Edate.name;
            Label_Level.text = "Lv." + mEquipment.equipBase.lvl;


			// The icon clone must carry InventoryItemEvent, through which its sprite and quality
			// frame are updated.
			InventoryItemEvent itemEvent =equipmentIcon.GetComponent<InventoryItemEvent>();
			itemEvent.SetEqupItem( mEquipment.equipBase.Edate.icon_atlas , mEquipment.equipBase.Edate.icon_spriteName );
            itemEvent.SetSkinQuality(mEquipment.equipBase.quality);
			GameObject[] stars = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
                // Stars are found as IMG_Star0 to IMG_Star4 inside the icon clone, then shown for
                // indexes below Star.
                stars[i] = MyTools.Tools.FindChild("IMG_Star" + i, equipmentIcon.transform).gameObject;
                stars[i].SetActive(false);
			}
			//显示星星
			for(int j = 0; j < 5; j++)
			{
				if(j < mEquipment.equipBase.Star)
				{
					stars[j].SetActive(true);
				}
				else
				{
					stars[j].SetActive(false);
				}
			}

			// Unlike SetEquipmentInfo, rows are refilled here without hiding the others first.
			for (int i = 0; i < mEquipment.equipBase.list_prop_equip.Count; i++)
			{
				//显示属性列表
				MyTools.Tools.FindChild("Lab_tit", mProperties[i].transform).GetComponent<UILabel>().text =	strSkillDefine.des_effect_impact_type_cn[(int)mEquipment.equipBase.list_prop_equip[i].prop_id];
				MyTools.Tools.FindChild("Lab_num", mProperties[i].transform).GetComponent<UILabel>().text =       mEquipment.equipBase.list_prop_equip[i].real_value.ToString();
				mProperties[i].SetActive(true);
			}
            PropertyGrid.GetComponent<UIGrid>().Reposition();
		}

	}
}
