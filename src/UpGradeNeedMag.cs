/*
 * Draws one required-item cell and forwards clicks on it. InitNeed_SetPick stores the item and
 * sets its frame and icon, SetNumber shows a count string built by the caller, and SetFun names
 * the object and method that OpneGo_Fuben later calls with the stored item; SetFun must run before
 * any click.
 */
using UnityEngine;

public class UpGradeNeedMag : MonoBehaviour {

    //获取升级所需道具，//初始化绘制宝宝信息，全套都在这里
    //UI格子中只读取need信息
    //给新实例化的格子传need数值 over
    //道具格子正常显示不用改
    //------data----------原neeed 表
    itemResourcesData need;
    public UISprite BG;
    public UISprite FG;
    public UISprite IMG;
    public UILabel Number;

    GameObject FuncObj;
    string FuncName;


	void Start () {

	}
	
	void Update () {
	
	}


    //---------------------------初始化绘制格子--------------
    //加载道具表上的icon资源 over
    //-----------_neednumber在传进来此时就是个完整的字符串x/y
    public void InitNeed_SetPick(itemResourcesData _need)
    {
        this.need = _need;
        SetPic();
    }

    public void SetPic()
    {
        // In each quality table, element 0 names the atlas and the element at the item's quality
        // index names the sprite.
        BG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
        BG.spriteName = equipDefine.InventoryQuality_Head_Bottom[need.quality];
        FG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
        FG.spriteName = equipDefine.InventoryQuality_Head_Edge[need.quality];
        IMG.atlas = lgAtlasMag.inst.GetThisAtlas(need.icon_atlas);
        IMG.spriteName = need.icon_spriteName;
    }

    public void SetNumber(string _neednumber)
    {
        Number.text = _neednumber;
    }

    //提供获取道具信息
    public itemResourcesData GetItem()
    {
         return need;
    }

    //设置回掉位置和回掉函数

    public void SetFun(GameObject funcobj,string funcname)
    {
        this.FuncObj = funcobj;
        this.FuncName = funcname;
    }

    //获取Item信息,跳转掉落表,打开跳转掉落表界面init
    public void OpneGo_Fuben()
    {
        SoundMag.Ins.Play("EUI13", false, PlayType.PT_Effect);
        itemResourcesData item = new itemResourcesData();
        item = need;
        // Sends the item to the method registered through SetFun on the object given there.
        FuncObj.SendMessage(FuncName,item);
    }


}
