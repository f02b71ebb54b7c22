/*
 * Drives one NGUI list entry: up to three text lines, four icons, two action buttons, mask panels,
 * stars and an optional animation. Callers push content through the SetShow overloads and
 * SetShowIcon methods, then register a callback object and method name. Registration wires a
 * UIButtonMessage so clicks come back to this component's own handlers. Each handler plays a click
 * sound, checks a one-shot flag and forwards the ItemId array to the registered object by
 * SendMessage. Gray and black states swap icon and button atlases for variants obtained from
 * lgAtlasMag, and the original button text is remembered so it can be restored.
 */
using UnityEngine;

public class lgInfoItem : MonoBehaviour {
    public UILabel ChangeColorText;
    public UILabel Name,Data,UpData;//三行信息
    public string strName,strData,strUpData;//三行信息的文本
    public UISprite thisIcon;//物品Icon
    public string Icon_Atlas;//Icon图集名
    public string Icon_Sprite;//Icon贴图名

    public UISprite thisIcon2;//物品Icon
    public string Icon_Atlas2;//Icon图集名
    public string Icon_Sprite2;//Icon贴图名

    public UISprite thisIcon3;//物品Icon
    public string Icon_Atlas3;//Icon图集名
    public string Icon_Sprite3;//Icon贴图名

    public UISprite thisIcon4;//物品Icon
    public string Icon_Atlas4;//Icon图集名
    public string Icon_Sprite4;//Icon贴图名

    public GameObject ItemButton;///单个按钮
    public GameObject ItemButton2;
    public int UseBT;//1启用多个按钮
    public UILabel UseBTlabel;//按钮上的文字
    public UILabel UseBTlabel2;
    public UISprite UseBTIcon;
    public GameObject Use_CallBackObj;//按钮回调函数所属物体
    public string Use_CallBackFun;//按钮回调函数

    public GameObject Use_CallBackObj2;//按钮回调函数所属物体
    public string Use_CallBackFun2;//按钮回调函数

    /// <summary>
    /// Set true when a callback is registered and cleared when the click fires, so repeat clicks
    /// are ignored until setItemCanUse re-arms the button.
    /// </summary>
    public bool b_ItemButtonCanUse;//防止连续触发按钮bool
    public bool b_ItemButton2CanUse;//防止连续触发按钮bool

    public bool b_ItemCanChoose;//防止连续触发按钮bool
    public GameObject Choose_CallBackObj;//按钮回调函数所属物体
    public string Choose_CallBackFun;//按钮回调函数
    /// <summary>
    /// Slot 0 holds the item id, slot 1 the bag position and slot 2 the count, going by the three
    /// setters; the whole array is the argument of every callback.
    /// </summary>
    public int[] ItemId = new int[3];//物品ID
    /// <summary>
    /// Original button text captured on the first gray call; while it is empty, nothing has been
    /// captured yet.
    /// </summary>
    private string buttontext = string.Empty;
    private Color buttontextColor = Color.white;
    public GameObject MaskPanel;
    public GameObject MaskPanel2;
    public GameObject MaskPanel3;
    private UIAtlas GrayAtlas;
    private UIAtlas IconGrayAtlas;
    private UIAtlas IconBlackAtlas;
    private UIAtlas IconGrayAtlas2;
    private UIAtlas IconBlackAtlas2;
    private UIAtlas IconGrayAtlas3;
    private UIAtlas IconGrayAtlas4;//灰色图集
    public GameObject[] useFatherPoint;//将要绑定的父级点
    public GameObject[] Stars;
    public int Id;
    public bool InitColor = false;
    private string Colorstring;
    /// <summary>
    /// Drops references to atlases, callback targets and widgets when the component is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        GrayAtlas = null;
        IconGrayAtlas = null;
        Choose_CallBackObj = null;
        Use_CallBackObj = null;
        ItemButton2 = null;
        ItemButton = null;
        MaskPanel = null;
        MaskPanel2 = null;
        MaskPanel3 = null;
        Name = null;
        Data = null;
        UpData = null;
        thisIcon = null;
        thisIcon2 = null;
        thisIcon3 = null;
    }

    /// <summary>
    /// 修改Icon，lebal位置
    /// </summary>
    public void SetPosition()
    {
        //修改lagel和icon的位置为整体居中
        thisIcon.transform.localPosition = new Vector3(thisIcon.transform.localPosition.x, thisIcon.transform.localPosition.y - UseBTlabel.relativeSize.y * UseBTlabel.transform.localScale.y - 25, 0);
        // The icon has just been moved down by the button label's scaled height plus 25, so a
        // label 1 unit high at scale 20 drops it 45. The name is then placed one icon-scale height
        // below the icon's new y.
        Name.transform.localPosition = new Vector3(Name.transform.localPosition.x, thisIcon.transform.localPosition.y - thisIcon.transform.localScale.y, Name.transform.localPosition.z);
    }
    /// <summary>
    /// 设置物品ID
    /// </summary>
    public void SetItemId(int thisid)
    {
        ItemId[0] = thisid;
    }
    /// <summary>
    /// 设置物品在包裹的位置ID
    /// </summary>
    public void SetItemPosId(int thisid)
    {
        ItemId[1] = thisid;
    }


    /// <summary>
    /// 设置物品数量ID
    /// </summary>
    public void SetItemNum(int thisNum)
    {
        ItemId[2] = thisNum;
    }
    /// <summary>
    /// 只改变名称
    /// </summary>
    public void SetShow(string thisName)
    {
        // The single-argument form always clears the two data lines.
        SetShow(thisName, true);
    }


    /// <summary>
    /// With ClearOther false, the data lines keep whatever they already show. The strings are
    /// stored even when a label widget is missing.
    /// </summary>
    public void SetShow(string thisName, bool ClearOther)
    {
        strName = thisName;
        if (Name)
        {
            Name.text = strName;
        }
        if (ClearOther)
        {
            strData = string.Empty;
            strUpData = string.Empty;
            if (Data)
            {
                Data.text = strData;
            }
            if (UpData)
            {
                UpData.text = strUpData;
            }
        }
    }

    /// <summary>
    /// 改变名称和第一行数据
    /// </summary>
    public void SetShow(string thisName, string thisData)
    {
        SetShow(thisName, thisData, true);
    }
    /// <summary>
    /// Updates the name and first data line; ClearOther decides whether the second data line is
    /// blanked.
    /// </summary>
    public void SetShow(string thisName, string thisData, bool ClearOther)
    {
        strName = thisName;
        strData = thisData;

        if (Name)
        {
            Name.text = this.strName;
        }
        if (Data)
        {
            Data.text = strData;
        }
        if (ClearOther)
        {
            strUpData = string.Empty;
            if (UpData)
            {
                UpData.text = strUpData;
            }
        }
    }

    /// <summary>
    /// 改变名称和前三行数据
    /// </summary>
    public void SetShow(string thisName, string thisData, string thisUpdata)
    {
        strName = thisName;
        strData = thisData;
        strUpData = thisUpdata;
        if (Name)
        {
            Name.text = strName;
        }
        if (Data)
        {
            Data.text = strData;
        }
        if (UpData)
        {
            UpData.text = strUpData;
        }
    }

    /// <summary>
    /// 显隐Icon
    /// </summary>
    public void SetShowIconActive(bool active)
    {
        if (thisIcon)
        {
            thisIcon.gameObject.SetActive(active);
        }
    }

    public void SetShowIcon2Active(bool active)
    {
        if (thisIcon2)
        {
            thisIcon2.gameObject.SetActive(active);
        }
    }

    public void SetShowIcon3Active(bool active)
    {
        if (thisIcon3)
        {
            thisIcon3.gameObject.SetActive(active);
        }
    }

    public void SetShowIcon4Active(bool active)
    {
        if (thisIcon4)
        {
            thisIcon4.gameObject.SetActive(active);
        }
    }
    /// <summary>
    /// 改变icon图片
    /// </summary>
    public void SetShowIcon(string Atlas, string Sprite)
    {
        Icon_Atlas = Atlas;
        Icon_Sprite = Sprite;
        // Assigning an icon always re-activates it, even if SetShowIconActive(false) hid it
        // before.
        if (thisIcon)
        {
            thisIcon.gameObject.SetActive(true);
            // The atlas is resolved by name through lgAtlasMag each time, and the sprite name is
            // applied after it.
            thisIcon.atlas = lgAtlasMag.inst.GetThisAtlas(Icon_Atlas);
            thisIcon.spriteName = Icon_Sprite;
        }
    }

    public void SetShowIcon2(string Atlas, string Sprite)
    {
        Icon_Atlas2 = Atlas;
        Icon_Sprite2 = Sprite;
        if (thisIcon2)
        {
            thisIcon2.gameObject.SetActive(true);
            thisIcon2.atlas = lgAtlasMag.inst.GetThisAtlas(Icon_Atlas2);
            thisIcon2.spriteName = Icon_Sprite2;
        }
    }
    public void SetShowIcon3(string Atlas, string Sprite)
    {
        Icon_Atlas3 = Atlas;
        Icon_Sprite3 = Sprite;
        if (thisIcon3)
        {
            thisIcon3.gameObject.SetActive(true);
            thisIcon3.atlas = lgAtlasMag.inst.GetThisAtlas(Icon_Atlas3);
            thisIcon3.spriteName = Icon_Sprite3;
        }
    }
    public void SetShowIcon4(string Atlas, string Sprite)
    {
        Icon_Atlas4 = Atlas;
        Icon_Sprite4 = Sprite;
        if (thisIcon4)
        {
            thisIcon4.gameObject.SetActive(true);
            thisIcon4.atlas = lgAtlasMag.inst.GetThisAtlas(Icon_Atlas4);
            thisIcon4.spriteName = Icon_Sprite4;
        }
    }
    /// <summary>
    /// 设置点击本元素产生的回调函数
    /// </summary>
    public void SetChooseItemButtonCallBack(GameObject thisObj, string callfun)
    {
        // Reuses an existing UIButtonMessage, so repeated registration re-points the same
        // component instead of stacking new ones.
        UIButtonMessage mesPool = gameObject.GetComponent<UIButtonMessage>();
        if (mesPool == null)
        {
            mesPool = gameObject.AddComponent<UIButtonMessage>();
        }
        // Clicks are routed back to this component; the caller's object and method are stored and
        // invoked later by ChooseItemButtonOnClick.
        mesPool.target = gameObject;
        mesPool.functionName = "ChooseItemButtonOnClick";
        mesPool.trigger = UIButtonMessage.Trigger.OnClick;
        Choose_CallBackObj = thisObj;
        Choose_CallBackFun = callfun;
        b_ItemCanChoose = true;//可被点击
    }
    /// <summary>
    /// 设置点击按钮产生的回调函数
    /// </summary>
    public void SetUseItemButtonCallBack(GameObject thisObj, string callfun)
    {
        // Without an ItemButton, nothing is wired and the use flag and callback fields stay
        // unchanged.
        if (ItemButton)
        {
            
            UIButtonMessage mesPool = ItemButton.GetComponent<UIButtonMessage>();
            if (mesPool == null)
            {
                mesPool = ItemButton.AddComponent<UIButtonMessage>();
            }
           
            mesPool.target = gameObject;
            mesPool.functionName = "UseItemButtonOnClick";
            mesPool.trigger = UIButtonMessage.Trigger.OnClick;
            b_ItemButtonCanUse = true;//按钮可点击
            Use_CallBackObj = thisObj;
            Use_CallBackFun = callfun;
           
        }
    }
    /// <summary>
    /// 拉伸技能面板按钮回调
    /// </summary>
    public void SkillUp(GameObject thisObj, string callfun)
    {
        // Uses the same wiring as choose registration but routes clicks to SkillNeedUp, and it
        // does not arm b_ItemCanChoose.
        UIButtonMessage mesPool = gameObject.GetComponent<UIButtonMessage>();
        if (mesPool == null)
        {
            mesPool = gameObject.AddComponent<UIButtonMessage>();
        }
        mesPool.target = gameObject;
        mesPool.functionName = "SkillNeedUp";
        mesPool.trigger = UIButtonMessage.Trigger.OnClick;
        Choose_CallBackObj = thisObj;
        Choose_CallBackFun = callfun;
    }
    /// <summary>
    /// usebtid 0 or 1 shows that button and hides the other; -1 or -2 shows one button and leaves
    /// the other untouched. Any other value leaves usebtn null and does nothing. The 0 and 1 paths
    /// touch both buttons, so both must be assigned.
    /// </summary>
    public void SetUseItemButtonCallBack(GameObject thisObj, string callfun, int usebtid)
    {
        GameObject usebtn=null;
        int usenum = -1;
        if (usebtid == 0)
        {
            ItemButton2.SetActive(false);
            ItemButton.SetActive(true);
            usebtn = ItemButton;
            usenum = 1;
        }
        else if (usebtid == 1)
        {
            ItemButton.SetActive(false);
            ItemButton2.SetActive(true);
            usebtn = ItemButton2;
            usenum = 2;
        }
        else if (usebtid == -1)
        {
            ItemButton.SetActive(true);
            usebtn = ItemButton;
            usenum= 1;
        }
        else if (usebtid == -2)
        {
            ItemButton2.SetActive(true);
            usebtn = ItemButton2;
            usenum = 2;
        }
        if (usebtn)
        {
            UIButtonMessage mesPool = usebtn.GetComponent<UIButtonMessage>();
            if (mesPool == null)
            {
                mesPool = usebtn.AddComponent<UIButtonMessage>();
            }
            mesPool.target = gameObject;
            mesPool.trigger = UIButtonMessage.Trigger.OnClick;
            // usenum chooses which handler and which callback slot the button uses, and it arms
            // only that button's flag.
            if (usenum == 1)
            {
                mesPool.functionName = "UseItemButtonOnClick";
                Use_CallBackObj = thisObj;
                Use_CallBackFun = callfun;
                b_ItemButtonCanUse = true;//按钮可点击
            }
            else if (usenum == 2)
            {
                mesPool.functionName = "UseItemButton2OnClick";
                Use_CallBackObj2 = thisObj;
                Use_CallBackFun2 = callfun;
                b_ItemButton2CanUse = true;//按钮可点击
            }
        }
    }

    /// <summary>
    /// 修改按钮上的文字
    /// </summary>
    public void SetUseBTLabel(string name)
    {
        if (UseBTlabel)
        {
            UseBTlabel.text = name;
        }
    }
    /// <summary>
    /// id 0 targets the first button label and id 1 the second; other ids are ignored.
    /// </summary>
    public void SetUseBTLabel(string name, int id)
    {
        if (id == 0)
        {
            if (UseBTlabel)
            {
                UseBTlabel.text = name;
            }
        }
        else if (id == 1)
        {
            if (UseBTlabel2)
            {
                UseBTlabel2.text = name;
            }
        }
       
      
    }


    public void SetUseBTIcon(string atlasname,string spritename)
    {
        if (UseBTIcon)
        {
            UseBTIcon.gameObject.SetActive(true);
            UseBTIcon.atlas = lgAtlasMag.inst.GetThisAtlas(atlasname);
            UseBTIcon.spriteName = spritename;
        }
    }

    /// <summary>
    /// 物品使用按钮回调函数
    /// </summary>
    public void UseItemButtonOnClick()
    {
        // The sound plays on every click, even when the flag blocks the callback.
        SoundMag.Ins.Play("BUI4",false,PlayType.PT_Effect);
        if (b_ItemButtonCanUse && Use_CallBackObj && Use_CallBackFun != string.Empty)
        {
            // The flag is cleared before sending, so a second click during or after the callback
            // is dropped until the button is re-armed.
            b_ItemButtonCanUse = false;//只允许触发按钮一次
            Use_CallBackObj.SendMessage(Use_CallBackFun, ItemId);
        }
    }

    public void UseItemButton2OnClick()
    {
        SoundMag.Ins.Play("BUI4", false, PlayType.PT_Effect);
        if (b_ItemButton2CanUse && Use_CallBackObj2 && Use_CallBackFun2 != string.Empty)
        {
            b_ItemButton2CanUse = false;//只允许触发按钮一次
            Use_CallBackObj2.SendMessage(Use_CallBackFun2, ItemId);
        }
    }
    /// <summary>
    /// 物品点击回调 一般是预览物品
    /// </summary>
    public void ChooseItemButtonOnClick()
    {
        SoundMag.Ins.Play("BUI4", false, PlayType.PT_Effect);
        if (b_ItemCanChoose && Choose_CallBackObj && Choose_CallBackFun != string.Empty)
        {
			// SetItemChoose(true) clears b_ItemCanChoose, so a chosen item ignores further choose
			// clicks until SetItemChoose(false) is called.
			SetItemChoose(true);
            Choose_CallBackObj.SendMessage(Choose_CallBackFun, ItemId);
        }
    }
    /// <summary>
    /// 拉伸技能面板
    /// </summary>
    public void SkillNeedUp()
    {
        // Unlike the choose handler, this checks no flag, so it fires on every click while still
        // clearing the choose flag.
        SoundMag.Ins.Play("BUI4", false, PlayType.PT_Effect);
        if (Choose_CallBackObj && Choose_CallBackFun != string.Empty)
        {
            SetItemChoose(true);
            Choose_CallBackObj.SendMessage(Choose_CallBackFun, ItemId);
        }
    }
    /// <summary>
    /// 是否能点击预览或者确认选择
    /// </summary>
	public void SetItemChoose(bool b_isChoose)
    {
        // The argument means "has been chosen", so true disables further choosing and false
        // re-enables it.
        if (b_isChoose)
        {
            b_ItemCanChoose = false;
        }
        else {
            b_ItemCanChoose = true;
        }
		
	}
    /// <summary>
    /// Arms or disarms both buttons together.
    /// </summary>
    public void setItemCanUse(bool b_CanUse)
    {
        b_ItemButtonCanUse = b_CanUse;
        b_ItemButton2CanUse = b_CanUse;
    }
    /// <summary>
    /// btid 0 sets both buttons, 1 only the first and 2 only the second; any other value changes
    /// nothing.
    /// </summary>
    public void setItemCanUse(bool b_CanUse, int btid)
    {
        if (btid == 0)
        {
            b_ItemButtonCanUse = b_CanUse;
            b_ItemButton2CanUse = b_CanUse;
        }
        if (btid == 1)
        {
            b_ItemButtonCanUse = b_CanUse;
        }
        else if (btid == 2)
        {
            b_ItemButton2CanUse = b_CanUse;
        }
       
    }
    /// <summary>
    /// 隐藏显示遮罩
    /// </summary>
    /// <param name="isShow"></param>
    public void SetMaskPanelShow(bool isShow)
    {
        if (MaskPanel != null)
        {
            MaskPanel.SetActive(isShow);
        }
    }

    public void SetMaskPanel2Show(bool isShow)
    {
        if (MaskPanel2 != null)
        {
            MaskPanel2.SetActive(isShow);
        }
    }
    public void SetMaskPanel3Show(bool isShow)
    {
        if (MaskPanel3 != null)
        {
            MaskPanel3.SetActive(isShow);
        }
    }
    /// <summary>
    /// 置灰图标
    /// </summary>
    public void SetIconBlack()
    {
        // The current atlas is replaced by its black variant; if lgAtlasMag returns null, the icon
        // keeps its atlas.
        IconBlackAtlas = lgAtlasMag.transBlackAtlas(thisIcon.atlas);
        if (IconBlackAtlas != null)
        {
            thisIcon.atlas = IconBlackAtlas;
        }
    }

    public void SetIcon2Black()
    {
        IconBlackAtlas2 = lgAtlasMag.transBlackAtlas(thisIcon2.atlas);
        if (IconBlackAtlas2 != null)
        {
            thisIcon2.atlas = IconBlackAtlas2;
        }
    }
    /// <summary>
    /// 置灰图标
    /// </summary>
    public void SetIconGray()
    {
        // The gray variant is derived from whatever atlas the icon has now, and a null result
        // leaves the icon unchanged.
        IconGrayAtlas = lgAtlasMag.transGrayAtlas(thisIcon.atlas);
        if (IconGrayAtlas != null)
        {
            thisIcon.atlas = IconGrayAtlas;
        }
    }

    public void SetIcon2Gray()
    {
        IconGrayAtlas2 = lgAtlasMag.transGrayAtlas(thisIcon2.atlas);
        if (IconGrayAtlas2 != null)
        {
            thisIcon2.atlas = IconGrayAtlas2;
        }
    }
    public void SetIcon3Gray()
    {
        IconGrayAtlas3 = lgAtlasMag.transGrayAtlas(thisIcon3.atlas);
        if (IconGrayAtlas3 != null)
        {
            thisIcon3.atlas = IconGrayAtlas3;
        }
    }

    public void SetIcon4Gray()
    {
        IconGrayAtlas4 = lgAtlasMag.transGrayAtlas(thisIcon4.atlas);
        if (IconGrayAtlas4 != null)
        {
            thisIcon4.atlas = IconGrayAtlas4;
        }
    }
    /// <summary>
    /// Guards the label capture and recoloring so repeated gray calls do not wrap the text twice.
    /// </summary>
    bool buttonisgray = false;
    public void SetOnGrayState()
    {
		// Grays the button and disables its collider by default, so it cannot be clicked.
		SetOnGrayState(false);
    }

    public void SetOnGrayState(bool BoxColliderenabled)
    {
		// Only the first UISprite under ItemButton is swapped. The collider is changed only when a
		// gray atlas was found.
		GrayAtlas = lgAtlasMag.transGrayAtlas(ItemButton.GetComponentInChildren<UISprite>().atlas);
		if(GrayAtlas!=null)
		{
			ItemButton.GetComponentInChildren<UISprite>().atlas = GrayAtlas;
			ItemButton.GetComponent<BoxCollider>().enabled = BoxColliderenabled;
		}
        if ((!buttonisgray)&&UseBTlabel!=null)
        {
            buttonisgray = true;
            // The text is captured only while buttontext is empty, so the text and outline color
            // from the first gray call are reused by every later gray and restore.
            if (buttontext == string.Empty)
            {
                buttontext = UseBTlabel.text;
                buttontextColor = UseBTlabel.effectColor;
            }
            UseBTlabel.effectColor = Color.black;
            // NGUI color markup wraps the saved text, and "[-]" closes the color.
            SetUseBTLabel("[9C9C9C]" + buttontext + "[-]");
        }
    }

    /// <summary>
    /// The collider is re-enabled unconditionally; the saved text and effect color are restored
    /// only if something was captured.
    /// </summary>
    public void SetOffGrayState()
    {
        buttonisgray = false;
        ItemButton.GetComponent<BoxCollider>().enabled = true;
        if (buttontext != string.Empty && UseBTlabel != null)
        {
            SetUseBTLabel(buttontext);
            UseBTlabel.effectColor = buttontextColor;
        }
    }
    /// <summary>
    /// 开关Label
    /// </summary>
    public void SetLabelUse(int id,bool isuse)
    {
        // id 0 toggles the name line, 1 the first data line and 2 the second; other ids are
        // ignored.
        if(id==0)
        {
            Name.gameObject.SetActive(isuse);
        }
        else if(id==1)
        {
            Data.gameObject.SetActive(isuse);
        }
        else if(id==2)
        {
            UpData.gameObject.SetActive(isuse);
        }
    }

    /// <summary>
    /// Reads the label widget's current text, not the stored strName field.
    /// </summary>
    public string GetNameStr()
    {
        return Name.text;
    }

    public string GetDataStr()
    {
        return Data.text;
    }

    public string GetUpDataStr()
    {
        return UpData.text;
    }
    /// <summary>
    /// The limit applies to a UIInput on the Data label's parent, which caps how many characters a
    /// player can type there.
    /// </summary>
    public   void SetDataMaxChars(int maxnum)
    {
        if (Data != null)
        {
            GameObject obj = Data.gameObject.transform.parent.gameObject;
            if (obj != null)
            {
                UIInput input = obj.GetComponent<UIInput>();
                if (input != null)
                {
                    input.maxChars = maxnum;
                    
                }
            }
        }
    }

    public void SetChangeColorText(string text)
    {
        if(ChangeColorText)
        {
            ChangeColorText.text = text;
            // Resetting InitColor makes the next ChangeColor capture this new text as its base.
            InitColor = false;
        }
    }
    public void ChangeColor(bool ifchange)
    {
       
        if (ChangeColorText)
        {
            // The base text is captured once, so repeated highlighting does not nest color tags
            // around text already colored.
            if (!InitColor)
            {
                Colorstring = ChangeColorText.text;

                InitColor = true;
            }
            if (ifchange)
            {
                // Wraps the saved base text between the panel's label color prefix and the shared
                // color terminator; false restores the plain base text.
                ChangeColorText.text = UIIndexPanelLogic.Ins.LabelColor + Colorstring + UIStringMag.inst.UI_ColorEnd;
            }
            else
            {
                ChangeColorText.text = Colorstring;
            }
        }
        
    }
    /// <summary>
    /// All stars are hidden, then the first _StarNum are shown, so _StarNum must not exceed
    /// Stars.Length. The child named "Lv" is moved to x = (5 - stars) * 10, minus 5 more when the
    /// level is 9 or lower. For example, 3 stars at level 12 gives x = 20, and at level 7 gives x =
    /// 15.
    /// </summary>
    public void SetStars(int _StarNum,int _lvl)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
			//5-目前最大品阶。
            Stars[i].SetActive(false);
        }
        
        if (_lvl > 9)
        {
            for (int i = 0; i < _StarNum; i++)
            {
                Stars[i].SetActive(true);
            }
            transform.FindChild("Lv").localPosition = new Vector3((5 - _StarNum) * 10, transform.FindChild("Lv").localPosition.y, transform.FindChild("Lv").localPosition.z);
        }
        else
        {
            for (int i = 0; i < _StarNum; i++)
            {
                Stars[i].SetActive(true);
            }
            transform.FindChild("Lv").localPosition = new Vector3((5 - _StarNum) * 10-5, transform.FindChild("Lv").localPosition.y, transform.FindChild("Lv").localPosition.z);
        }
    }
    public Animation SomeAnim;
    /// <summary>
    /// Does nothing without an assigned Animation; false stops every clip on it, not only the named
    /// one.
    /// </summary>
    public void PlaySomeAnim(bool isplay,string animname)
    {
        if (SomeAnim != null)
        {
            if (isplay)
            {
                SomeAnim.Play(animname);
            }
            else
            {
                SomeAnim.Stop();
            }
        }
        
    }
} 
