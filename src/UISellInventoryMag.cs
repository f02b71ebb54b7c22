/*
 * Drives a quantity dialog used both to sell and to use an item. A caller registers a callback
 * with SetSellCallback, opens the dialog with SetSellMaxCount, and gets back whether sell was
 * pressed together with the chosen count. The slider and the plus and minus buttons keep
 * nSellCount between 1 and the maximum and recompute the total as count times unit price. Closing
 * or selling plays the scale tween backward, and ClosePanelCallback hides the panel and grayer
 * when the tween finishes. Ins is set in Awake and Start and cleared on destroy.
 */
using System;
using UnityEngine;

/// <summary>
/// 卖物品界面
/// </summary>
public class UISellInventoryMag : MonoBehaviour
{
    private static UISellInventoryMag _ins = null;
    public static UISellInventoryMag Ins
    {
        get { return UISellInventoryMag._ins; }
    }

    public GameObject SellPanel;
    public GameObject CloseButton;
    public GameObject AddButton;
    public GameObject ReduceButton;
    public GameObject SellButton;
    public GameObject PanelGrayer;//灰度屏幕

    public GameObject SelNum;
    public GameObject Sum;

    public UILabel ShowSellCount;//出售数量
    public UILabel ShowSellTotalPrice;//出售总价
    
    public UISlider SellCount;//物品数量
    public UILabel Title;
    private int nSellCount = 1;//出售滑动条值(描述：将以int形式出现在lable上)

    /// <summary>
    /// Held as a float so that the count divided by it gives a fractional slider value.
    /// </summary>
    private float fSellMaxCount; //最大出售量，浮点型

    /// <summary>
    /// Must be set before close or sell is clicked; invoking it while it is null throws.
    /// </summary>
    private SellCallBack CallBackSell;//出售回调 

    private int nSinglePrice; //单物品价格
    private int nSellTotalPrice; //物品总价
    private bool Is_Sell;//无用


    public bool IsGrayPanel = true;


    public void OnDestroy()
    {
        _ins = null;
    }
	// Use this for initialization
    void Awake()
    { 
         _ins = this; 
    }
	void Start () 
	{
        _ins = this; 
        //UI事件绑定
        btSellInventoryEvent tCObj;
        tCObj = CloseButton.AddComponent<btSellInventoryEvent>();
        tCObj.nClickId = 0;
        tCObj.SellLogic = this;

        // Clicks on the dialog's own object also close it, the same as CloseButton.
        tCObj = this.gameObject.AddComponent<btSellInventoryEvent>();
        tCObj.nClickId = 0;
        tCObj.SellLogic = this;

        tCObj = SellButton.AddComponent<btSellInventoryEvent>();
        tCObj.nClickId = 1;
        tCObj.SellLogic = this;

        tCObj = AddButton.AddComponent<btSellInventoryEvent>();
        tCObj.nClickId = 2;
        tCObj.SellLogic = this;

        tCObj = ReduceButton.AddComponent<btSellInventoryEvent>();
        tCObj.nClickId = 3;
        tCObj.SellLogic = this;

       
        //调节倍率
        SellCount.sliderValue = 1.0f;
        nSellCount = 0;
        // Hooked only after the initial slider value has been set.
        SellCount.onValueChange = OnValueChange;
        SellPanel.SetActive(false);
    }

    /// <summary>
    /// 滑动条regulate
    /// </summary>
    /// <param name="val"></param>
    public void OnValueChange(float val)
    {
        // Convert.ToInt32 rounds to the nearest integer with ties going to even: with a maximum of
        // 5, a slider value of 0.5 gives 2.
        nSellCount = Convert.ToInt32(val * fSellMaxCount);
        
        if (nSellCount < 1)
        {
            nSellCount = 1;
            // Equals 1/max, for example 0.2 for a maximum of 5, which puts the knob at a count of
            // 1; if the slider calls back for this change, 0.2 times 5 maps to 1 and no further
            // clamp happens.
            SellCount.sliderValue = (fSellMaxCount - (fSellMaxCount - 1)) / fSellMaxCount;
        }
            ShowSellCount.text = nSellCount.ToString();

        //计算出总价
        nSellTotalPrice = nSellCount * nSinglePrice;
        ShowSellTotalPrice.text = nSellTotalPrice.ToString();
    }

    void Update ()
    {
    }

    /// <summary>
    /// 丢弃框回调
    /// </summary>
    /// <param name="nCount">最大数量</param>
    /// <param name="nPrice">物品单价</param>
    public void SetSellMaxCount(int nCount, int nPrice,bool _Is_Sell)
    {
        Is_Sell = _Is_Sell;

        SellPanel.SetActive(true);
        TweenScale Scaletween = SellPanel.transform.FindChild("Panel_Scale").GetComponent<TweenScale>();
        Scaletween.Play(true);

        Scaletween.Reset();
        // Clears the ClosePanelCallback left by a previous close, so finishing this opening tween
        // doesn't hide the panel again.
        Scaletween.onFinished = null;


        // Use mode hides the total and moves the count label.
        if (_Is_Sell == true)//判断窗口调用情况
        {
            Title.text = UIStringMag.inst.Bag_Sell;
            Sum.SetActive(true);
            SelNum.transform.localPosition = new Vector3(-218.3823f, 75.57715f, 0);
        }
        else {
            Title.text = UIStringMag.inst.Bag_Use;
            Sum.SetActive(false);
            SelNum.transform.localPosition = new Vector3(-63.64962f, 75.57715f, 0);
        }
        // The dialog opens at the full amount: 5 items at 20 each show a count of 5 and a total of
        // 100.
        SellCount.sliderValue=1;
        nSellCount = nCount;
        fSellMaxCount = nCount;
        ShowSellCount.text = nSellCount.ToString();


        //计算总价
        nSinglePrice = nPrice;
        nSellTotalPrice = nCount * nSinglePrice;
        ShowSellTotalPrice.text = nSellTotalPrice.ToString();

        // The grayer is shown only when IsGrayPanel is set, but every close hides it regardless.
        if (IsGrayPanel)
        {
            PanelGrayer.SetActive(true);
        }
    }

    public void SetSellCallback(SellCallBack CallBack)
    {
        CallBackSell = CallBack;
    }

    public void CallFunc(int nClickId)
    {
        if (nClickId == 0)
        {
            SoundMag.Ins.Play("DUI19", false, PlayType.PT_Effect); 
            TweenScale Scaletween = SellPanel.transform.FindChild("Panel_Scale").GetComponent<TweenScale>();
            Scaletween.Play(false);
            Scaletween.Reset();
            
            Scaletween.onFinished = ClosePanelCallback;

            // Cancel reports false with the current count; the panel stays visible until the tween
            // finishes.
            CallBackSell(false, nSellCount);
        }

        //出售按钮
        if (nClickId == 1)
        {
            SoundMag.Ins.Play("DUI4", false, PlayType.PT_Effect); 
            TweenScale Scaletween = SellPanel.transform.FindChild("Panel_Scale").GetComponent<TweenScale>();
            Scaletween.Play(false);
            Scaletween.Reset();
            
            Scaletween.onFinished = ClosePanelCallback;

            // Reports true with the chosen count to the registered callback.
            CallBackSell(true, nSellCount);
        }

        //数量加
        if (nClickId == 2)
        {
            SoundMag.Ins.Play("DUI19", false, PlayType.PT_Effect);
            
            // Stops at the maximum; the slider follows as count over maximum, so 3 of 5 gives 0.6,
            // which OnValueChange would map back to 3.
            if (nSellCount < fSellMaxCount)
            {
                nSellCount += 1;
                SellCount.sliderValue = nSellCount / fSellMaxCount;
                ShowSellCount.text = nSellCount.ToString();

                nSellTotalPrice = nSellCount * nSinglePrice;
                ShowSellTotalPrice.text = nSellTotalPrice.ToString();
            }
        }

        //数量减
        if (nClickId == 3)
        {
            SoundMag.Ins.Play("DUI19", false, PlayType.PT_Effect); 
            // The count never drops below 1.
            if (nSellCount > 1)
            {
                nSellCount -= 1;
                SellCount.sliderValue = nSellCount / fSellMaxCount;
                ShowSellCount.text = nSellCount.ToString();

                nSellTotalPrice = nSellCount * nSinglePrice;
                ShowSellTotalPrice.text = nSellTotalPrice.ToString();
            }
        }
    }

    /// <summary>
    /// Runs as the tween's onFinished after a close or a sell.
    /// </summary>
    void ClosePanelCallback(UITweener tween)
    {
        SellPanel.SetActive(false);
        PanelGrayer.SetActive(false);
    }



}
