/*
 * Runs a rune bag panel with three category tabs. Start attaches btRunesEvent handlers carrying
 * click ids 0 to 3 to the close and tab buttons, builds a 25-slot grid and then fills it.
 * ButtonSelect chooses which rune list UpdateItems copies into the slots, and CallFunc changes it,
 * swaps the tab highlight objects and refills the slots. Closing hides RunesPanel and clears
 * bInitFlag, so the next Update that runs refreshes the slots once and sets the flag again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 符文背包
/// </summary>
public class UIRunesMag : MonoBehaviour 
{
    public GameObject RunesPanel;       //打开关闭

    public GameObject ItemPrefb;
    public UIGrid ItemGrid;

    /// <summary>
    /// Slot objects in creation order; slot i displays entry i of whichever rune list is selected.
    /// </summary>
    private List<GameObject> lsItems = new List<GameObject>();   //符文
    List<InventoryRunes> PowerRunesList = new List<InventoryRunes>();    //力量
    List<InventoryRunes> AGIRunesList = new List<InventoryRunes>();      //敏捷
    List<InventoryRunes> INTRunesList = new List<InventoryRunes>();      //智力

    public GameObject CloseButton;
    public GameObject AGIButton;
    public GameObject AGIBUttonActive;
    public GameObject INTButton;
    public GameObject INTButtonActive;
    public GameObject STRButton;
    public GameObject STRButtonActive;

    private bool bInitFlag = false;
    /// <summary>
    /// 1 reads AGIRunesList, 2 INTRunesList and 3 PowerRunesList; it starts at 1 to match the
    /// agility highlight that Start turns on.
    /// </summary>
    private int ButtonSelect = 1;
    
	void Start () 
	{
        //UI事件绑定
        btRunesEvent tCObj;
        // Each handler's nClickId is the value CallFunc switches on: 0 close, 1 agility, 2
        // intelligence, 3 strength.
        tCObj = CloseButton.AddComponent<btRunesEvent>();
        tCObj.nClickId = 0;
        tCObj.RunesLogic = this;

        tCObj = AGIButton.AddComponent<btRunesEvent>();
        tCObj.nClickId = 1;
        tCObj.RunesLogic = this;

        tCObj = INTButton.AddComponent<btRunesEvent>();
        tCObj.nClickId = 2;
        tCObj.RunesLogic = this;

        tCObj = STRButton.AddComponent<btRunesEvent>();
        tCObj.nClickId = 3;
        tCObj.RunesLogic = this;

        // Slots must exist before UpdateItems indexes them, so creation comes first.
        CreateItems();      //创建物品
        UpdateRunesData();  //更新符文属性
        UpdateItems();      //刷新物品

        AGIBUttonActive.SetActive(true);
	}

    /// <summary>
    /// 创建物品
    /// </summary>
    void CreateItems()
    {
        // The count check keeps a second call from adding another 25 slots.
        if (lsItems.Count == 0)
        {
            //创建五行
            for (int i = 0; i < 5; i++ )
            {
                //一行五个
                for (int j = 0; j < 5; j++ )
                {
                    GameObject TempRes = (GameObject)(GameObject.Instantiate(ItemPrefb));

                    //创建物体
                    TempRes.transform.parent = ItemGrid.transform;
                    TempRes.transform.localPosition = new Vector3(0, 0, 0);
                    TempRes.transform.localScale = Vector3.one;
                    // Concatenation runs left to right, so column 3 of row 2 gets the name Item32.
                    TempRes.name = "Item" + j + i;

                    // Only flags the NGUI grid, which lays out its children later rather than on
                    // each instantiation.
                    ItemGrid.repositionNow = true;

					lsItems.Add(TempRes);
                }
            }
        }
    }

    /// <summary>
    /// 更新符文数据
    /// </summary>
    void UpdateRunesData()
    {
        
    }

    void UpdateItems()
    {
        // Only slots up to the current list's count are written and shown; slots past it are
        // hidden.
        int nShown = ButtonSelect == 1 ? AGIRunesList.Count : ButtonSelect == 2 ? INTRunesList.Count : ButtonSelect == 3 ? PowerRunesList.Count : lsItems.Count;
        // With ButtonSelect 1 and three agility runes, slots 0 to 2 are active and slots 3 to 24
        // are hidden.
        for (int i = 0; i < lsItems.Count; i++)
        {
            lsItems[i].SetActive(i < nShown);
        }
        switch (ButtonSelect)
        {
            case 1:
                // Each list must hold no more entries than there are slots (25), or lsItems[i]
                // throws; every slot prefab needs a RunesItemEvent component.
                for (int i = 0; i < AGIRunesList.Count; i++)
                {
					lsItems[i].GetComponent<RunesItemEvent>().SetItemPic(AGIRunesList[i].sReunesAltas,AGIRunesList[i].sRenuesSprite);
					// The slot index is passed on as that slot's button id.
					lsItems[i].GetComponent<RunesItemEvent>().SetButton(i);
					lsItems[i].GetComponent<RunesItemEvent>().SetItemCount(AGIRunesList[i].nRunesCount);
					lsItems[i].GetComponent<RunesItemEvent>().SetSkinQuality(AGIRunesList[i].nQuality);
                }

                break;
            case 2:
                for (int i = 0; i < INTRunesList.Count; i++)
                {
					lsItems[i].GetComponent<RunesItemEvent>().SetItemPic(INTRunesList[i].sReunesAltas,INTRunesList[i].sRenuesSprite);
					lsItems[i].GetComponent<RunesItemEvent>().SetButton(i);
					lsItems[i].GetComponent<RunesItemEvent>().SetItemCount(INTRunesList[i].nRunesCount);
					lsItems[i].GetComponent<RunesItemEvent>().SetSkinQuality(INTRunesList[i].nQuality);
                }

                break;
            case 3:
                for (int i = 0; i < PowerRunesList.Count; i++)
                {
					lsItems[i].GetComponent<RunesItemEvent>().SetItemPic(PowerRunesList[i].sReunesAltas,PowerRunesList[i].sRenuesSprite);
					lsItems[i].GetComponent<RunesItemEvent>().SetButton(i);
					lsItems[i].GetComponent<RunesItemEvent>().SetItemCount(PowerRunesList[i].nRunesCount);
					lsItems[i].GetComponent<RunesItemEvent>().SetSkinQuality(PowerRunesList[i].nQuality);
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// UI按钮响应
    /// </summary>
    /// <param name="nClickId"></param>
    public void CallFunc(int nClickId)
    {
        switch (nClickId)
        {
            case 0:
                RunesPanel.SetActive(false);
                // Clearing the flag makes the next Update refill the slots; ButtonSelect is kept,
                // so the panel reopens on the last tab.
                bInitFlag = false;
                break;
            case 1:
                // Each tab case sets the selection before refreshing, because UpdateItems reads
                // ButtonSelect.
                ButtonSelect = 1;
                AGIBUttonActive.SetActive(true);
                INTButtonActive.SetActive(false);
                STRButtonActive.SetActive(false);

                UpdateRunesData();
                UpdateItems();
                break;
            case 2:
                ButtonSelect = 2;
                AGIBUttonActive.SetActive(false);
                INTButtonActive.SetActive(true);
                STRButtonActive.SetActive(false);

                UpdateRunesData();
                UpdateItems();
                break;
            case 3:
                ButtonSelect = 3;
                AGIBUttonActive.SetActive(false);
                INTButtonActive.SetActive(false);
                STRButtonActive.SetActive(true);

                UpdateRunesData();
                UpdateItems();
                break;
            default:
                break;
        }
    }

	void Update () 
	{
        // Gives one refresh on the first frame and one more after each close.
        if (!bInitFlag)
        {
            UpdateRunesData();
            UpdateItems();

            bInitFlag = true;
        }
	}
}
