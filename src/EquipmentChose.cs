/*
 * Shows a scrolling list of equipment wearable in one slot by the current hero's career. It opens
 * on a "Show" message either from EquipmentList, which opens a slot, or from EquipmentInfo, which
 * replaces the worn piece. Rows are pooled: GetEquipmentAvailable grows the pool to the largest
 * list seen, hides the surplus, then fills each row with name, level, stars and, in replace mode,
 * an up or down marker chosen by CompareProperty. Clicking a row sends "EquipOn" to EquipmentList
 * and closes the list, while mTweening and mInScreen keep open and close animations from
 * overlapping.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentChose : BaseItem {

    public GameObject UIGrid;
	public GameObject EquipmentBag_Item0;

	/// <summary>
	/// Pooled rows; they are never destroyed, only hidden when the list shrinks.
	/// </summary>
	private List<Equipment> mEuipmentInBag_list = new List<Equipment>();
	/// <summary>
	/// Slot type passed to NormalEquipSys whenever the list is built.
	/// </summary>
	int mEquipmentType;
	TweenScale mTweenScale;
	bool mTweening;
	/// <summary>
	/// True while replacing the worn piece, which enables the comparison markers; cleared by
	/// ScaleOut.
	/// </summary>
	bool mChangeMode;
	NormalEquipBase mChangedEquipmentInfo;


	protected override void Start () {
        base.Start();
        // Starts hidden until ScaleIn activates it; the template row is hidden so only its clones
        // appear.
        gameObject.SetActive(false);
		mTweenScale = MyTools.Tools.FindChild("Scale",transform).GetComponent<TweenScale>();
		EquipmentBag_Item0.SetActive(false);
	}
	
    protected override void OnRFCHandler(BaseItem fromItem, string type, object parameters)
    {
        switch (type)
        {
            case "Show":
                {
					if(fromItem is EquipmentList)
					{
						Equipment equipment = parameters  as Equipment;
						// The slot type is parsed from the slot object's name, so those names must
						// be integers.
						mEquipmentType = int.Parse(equipment.go.name);
					}
					else if (fromItem is EquipmentInfo)
					{
						mChangeMode = true;
						mChangedEquipmentInfo = parameters  as NormalEquipBase;
						mEquipmentType = mChangedEquipmentInfo.EquipPosition;
					}

					List<NormalEquipBase> dataList = NormalEquipSys.Ins.OneType_Equip(mEquipmentType, Panel_Equipment.Ins.CurrentBabyInfo.prop.hero_career );
					// With nothing to wear, a notice is shown and the list is not opened.
					if (dataList.Count <= 0)
					{	
						NoticeMsg.Ins.CallNoticeMsg1Prefab( UIStringMag.inst.NENoEquipmentCanUse, 0);
						break;
					}
					ScaleIn();
					GetEquipmentAvailable( );
					break;
				}
            case "Hide":
                {
                    ScaleOut();
                }
                break;
           
        }
    }

    public void ScaleIn()
    {
        // Ignored while a tween runs. If the flag still says on screen, the tween is reset and the
        // flag cleared, so the forward play starts from the beginning and TweenFinish flips it
        // back.
        if (mTweening)return;
        gameObject.SetActive(true);
        if (mInScreen)
        {
            mTweenScale.Reset();
            mInScreen = false;
        }
        mTweenScale.Play(true);

        mTweening = true;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void ScaleOut()
    {
        if (mTweening || !mInScreen ) return;
        mTweenScale.Play(false);
        mTweening = true;
        mChangeMode = false;
    }

    /// <summary>
    /// mInScreen flips only when the tween on the "Scale" child ends; arriving off screen
    /// deactivates the whole list.
    /// </summary>
    protected override void TweenFinish(UITweener tweener)
    {
        if (tweener.gameObject.name == "Scale")
        {
            mTweening = false;
            mInScreen = !mInScreen;
            if (!mInScreen)
            {
                gameObject.SetActive(false);
            }
        }
    }



    public override void OnItemPress(GameObject go, bool state)
    {

        if (state)
        {
            for (int i = 0; i < mEuipmentInBag_list.Count; i++)
            {

                if (go == mEuipmentInBag_list[i].icon)
                {
                    // A press held on a row icon schedules ShowEquipmentInfo by name after one
                    // second.
                    Invoke("ShowEquipmentInfo", 1.0f);
                    break;
                }
            }

        }
    }

	public override  void OnItemClick ( GameObject go ,string pathInHierarchy )
	{
        SoundMag.Ins.Play("DUI1", false, PlayType.PT_Effect);
		int index = -1;
		// The clicked object is matched against each row's "4BT_Equip" child; index stays -1 for
		// clicks anywhere else.
		for ( int i = 0 ; i < mEuipmentInBag_list.Count;i++ )
		{
			GameObject connonname = MyTools.Tools.FindChild( "4BT_Equip" , mEuipmentInBag_list[i].go ).gameObject;
			if ( connonname == go )
			{
				index = i;
				break;
			}				
		}
		if ( index != -1 )
		{
            //记录装备穿之前的属性
            Panel_Equipment.Ins.preBabyProperty = Panel_Equipment.Ins.CurrentBabyInfo.prop.clone();
            foreach (var n in Panel_Equipment.Ins.preBabyProperty.mPropertyMap)
            {
                Debug.Log(n.Key + ": " + n.Value);
            }

			// Sent after the snapshot, so the property set from before the change is already
			// stored.
			SendRFC2( "EquipmentList" , "EquipOn" , mEuipmentInBag_list[index].equipBase );
			ScaleOut();
		}

        // A click on the list's own object, outside the rows, only closes it.
        if (go == gameObject)
        {
            ScaleOut();
        }
	}



	

	public void Refresh()
	{
		GetEquipmentAvailable();
	}

	void GetEquipmentAvailable()
	{
		List<NormalEquipBase> dataList = NormalEquipSys.Ins.OneType_Equip(mEquipmentType, Panel_Equipment.Ins.CurrentBabyInfo.prop.hero_career );

		Debug.Log("可穿装备的数量：" + dataList.Count);

		if (dataList.Count <= 0)
			return;


		// New rows are named by their index and get a press handler on their icon. Surplus rows
		// are hidden, and rows inside the count are reactivated in the loop below.
		if (mEuipmentInBag_list.Count < dataList.Count)
		{
			for(int i = mEuipmentInBag_list.Count; i < dataList.Count; i++)
			{
                GameObject go = NGUITools.AddChild(UIGrid, EquipmentBag_Item0);
				go.name = i +"";
                Equipment second = Equipment.CreateEquipment(go , new NormalEquipBase());
				GameObject icon = MyTools.Tools.FindChild( "4BT_Equip" , go).gameObject; 
				AddEventListener(icon);
				second.icon.AddComponent<UIOnPressEvent>();
                mEuipmentInBag_list.Add(second);
			}
		}
		else
		{
			for(int i = dataList.Count; i < mEuipmentInBag_list.Count;i++)
			{
				mEuipmentInBag_list[i].SetActive(false);
			}
		}
		MyTools.Tools.FindChild("Panel_ListDrag",gameObject).gameObject.GetComponent<UIDraggablePanel>().ResetPosition();
		for(int i = 0; i < dataList.Count; i++)
		{
			mEuipmentInBag_list[i].SetActive(true);
			mEuipmentInBag_list[i].equipBase = dataList[i];
			mEuipmentInBag_list[i].SetEquipmentInfo();
			MyTools.Tools.FindChild("Label_Name",mEuipmentInBag_list[i].go.transform).GetComponent<UILabel>().text = dataList[i].Edate.name;
			MyTools.Tools.FindChild("Label_Lv",mEuipmentInBag_list[i].go.transform).GetComponent<UILabel>().text = "Lv."+dataList[i].lvl;
			mEuipmentInBag_list[i].icon.GetComponent<UIOnPressEvent>().SetItem(mEuipmentInBag_list[i].icon,mEuipmentInBag_list[i].equipBase);

			GameObject Add = MyTools.Tools.FindChild("UpPivot",mEuipmentInBag_list[i].go).gameObject;
			GameObject Reduce = MyTools.Tools.FindChild("DownPivot",mEuipmentInBag_list[i].go).gameObject;
			//关掉所有星星
			for(int j = 0; j < 5; j++)
			{
				mEuipmentInBag_list[i].stars[j].SetActive(false);
			}
			//显示星星
			for(int j = 0; j < 5; j++)
			{
				// Each row has five star objects; with Star 3, stars 0 to 2 show and 3 to 4 stay
				// off.
				if(j < mEuipmentInBag_list[i].equipBase.Star)
				{
					mEuipmentInBag_list[i].stars[j].SetActive(true);
				}
				else
				{
					mEuipmentInBag_list[i].stars[j].SetActive(false);
				}
			}

			Add.SetActive(false);
			Reduce.SetActive(false);
			// Both markers are hidden just above. In replace mode, result 1 shows UpPivot, 2 shows
			// DownPivot and 0 shows neither.
			if (mChangeMode) 
			{
				int result = CompareProperty(mEuipmentInBag_list[i].equipBase,mChangedEquipmentInfo);
				if (result == 1)
				{
					Add.SetActive(true);
				}
				else if(result == 2)
				{
					Reduce.SetActive(true);
				}
			}
		}

        UIGrid.GetComponent<UIGrid>().Reposition();
	}


	/// <summary>
	/// 新单位大于当前单位 1
	/// 等于 0
	/// 小于 2
	/// </summary>
	/// <param name="A">New.</param>
	/// <param name="B">Current.</param>
	int CompareProperty(NormalEquipBase A ,NormalEquipBase B)
	{
		// Returns 1 as soon as any property of A beats the same property of B or is missing from
		// B, whatever the others are. Otherwise num counts equal matches: all equal gives 0,
		// anything else 2. With A {atk 10, def 5} and B {atk 10, def 6}, atk adds 1 to num, def is
		// lower, and 1 of 2 returns 2.
		int num = 0;
		for( int i = 0 ; i < A.list_prop_equip.Count;i++	)
		{
			xdRolePropSpc.enuXdRoleProp propType = A.list_prop_equip[i].prop_id;
			bool have = false;
			for(int j = 0; j < B.list_prop_equip.Count;j++)
			{
				if (propType == B.list_prop_equip[j].prop_id)
				{
					have = true;
					if (A.list_prop_equip[i].real_value > B.list_prop_equip[j].real_value)
					{
						return 1;
					}
					else if(A.list_prop_equip[i].real_value == B.list_prop_equip[j].real_value)
					{
						++num;
					}
				}
			}

			if(!have)
			{
				return 1;
			}
		}
		if (num == A.list_prop_equip.Count)
		{
			return 0;
		}
		return 2;
	}
}
