/*
 * Builds and places a floating description panel. A caller sets its three sprites with
 * CreateAtlas. SetDescrip then fills the labels, blanks a zero price or level, and calls
 * FitContent. FitContent sizes the backgrounds to the text height and places the panel above or to
 * the right of the given parent. For clickable panels it also converts the parent's screen
 * position into UIRoot height units and moves the panel down when it sits too near the top edge.
 */
using UnityEngine;

/// <summary>
/// 悬浮窗口，工具
/// </summary>
public class UIOnPressPopPanel : MonoBehaviour
{
    public Transform UIBg;
    public Transform TextBg;
    public UILabel Label_Title;
    public UILabel Label_Text;
    public UILabel Label_Equip_Type;

    public bool IssetOffer = false;
    public GameObject PriceSprite;
    public UILabel Price;
    public UILabel Lvl;
    public UISprite BG;
    public UISprite FG;
    public UISprite IMG;
    public Vector3 LeftTop;
    public Vector3 LeftBottom;
    public Vector3 RightTop;
    public Vector3 RightBottom;
    /// <summary>
    /// Subtracted from the background height to give the panel's y offset in the TOP position.
    /// </summary>
    public int PlusDestence;

    public void CreateAtlas(string BGAtlasName, string BGSpriteName, string FGAtlasName, string FGSpriteName, string IMGAtlasName, string IMGSpriteName)
    {
        BG.atlas = lgAtlasMag.inst.GetThisAtlas(BGAtlasName);
        BG.spriteName = BGSpriteName;


        FG.atlas = lgAtlasMag.inst.GetThisAtlas(FGAtlasName);
        FG.spriteName = FGSpriteName;

        IMG.atlas = lgAtlasMag.inst.GetThisAtlas(IMGAtlasName);
        IMG.spriteName = IMGSpriteName;

    }
    /// <summary>
    /// Copies atlas and sprite name from existing sprites instead of looking the atlases up by
    /// name.
    /// </summary>
    public void CreateAtlas(UISprite BGName, UISprite FGName, UISprite IMGName)
    {
        BG.atlas = BGName.atlas;
        BG.spriteName = BGName.spriteName;


        FG.atlas = FGName.atlas;
        FG.spriteName = FGName.spriteName;

        IMG.atlas = IMGName.atlas;
        IMG.spriteName = IMGName.spriteName;
    }
    /// <summary>
    /// 设置显示
    /// </summary>
    /// <param name="_father"></param>
    /// <param name="_Title">标题</param>
    /// <param name="_Text">简介</param>
    /// <param name="Equip_Type">碎片：（戒指）&不显示</param>
    /// <param name="_Money">没钱&不显示</param>
    /// <param name="_Level">&不显示</param>
    /// <param name="_Issetoffer">//是否是可点击的（合成之类的），true会根据位置调整显示位置</param>
    /// <param name="position">Position.</param>
    public void SetDescrip(GameObject _father, string _Title, string _Text, string Equip_Type, int _Money, int _Level, bool _Issetoffer, DisplayPosition position)
    {
        Label_Title.text = _Title;
        Label_Text.text = _Text;
        if (_Money.ToString().Equals("0") || _Money.ToString() == null)
        {
            Price.text = string.Empty;
            PriceSprite.SetActive(false);
        }
        else
        {
            Price.text = _Money.ToString();
        }

        if (_Level.ToString().Equals("0") || _Level.ToString() == null)
        {
            Lvl.text = string.Empty;
        }
        else
        {
            Lvl.text = "Lv." + _Level.ToString();
        }
        // A non-empty equipment type is wrapped in full-width parentheses; an empty string clears
        // the label.
        if (Equip_Type == string.Empty)
        {
            Label_Equip_Type.text = string.Empty;
        }
        else
        {
            Label_Equip_Type.text = "（" + Equip_Type + "）";
        }
        IssetOffer = _Issetoffer;
        FitContent(_father, position);

    }

    /// <summary>
    /// 计算窗口大小
    /// </summary>
    private void FitContent(GameObject _father, DisplayPosition position)
    {
        // Heights follow the text. E.g. a label with relativeSize.y 3 and y scale 20 is 60 tall,
        // which gives a text background of 75 and, with a BG scale of 100, an outer background of
        // 190.
        TextBg.localScale = new Vector3(TextBg.localScale.x, Label_Text.relativeSize.y * Label_Text.transform.localScale.y + 15, 0);
        UIBg.localScale = new Vector3(UIBg.localScale.x, Label_Text.relativeSize.y * Label_Text.transform.localScale.y + BG.transform.localScale.y + 30, 0);
        if (position == DisplayPosition.TOP)
        {
            this.transform.parent = _father.transform;
            // y is the outer background height minus PlusDestence, so taller text lifts the panel
            // further above its parent.
            this.transform.localPosition = new Vector3(0f, UIBg.localScale.y - PlusDestence, -500);
        }
        else if (position == DisplayPosition.RIGHT)
        {
            // Setting parent keeps world position in Unity, so the offset is placed relative to
            // _father and then held in world space after the move under Panel_Equipment.Ins.
            this.transform.parent = _father.transform;
            this.transform.localPosition = new Vector3(230, -15f, -500);
            this.transform.parent = Panel_Equipment.Ins.transform;
        }
        //如果显示的是可点击的
        if (IssetOffer)
        {
            //转换到手机尺度像素
            GameObject UI_Root = GameObject.Find("UI Root (2D)");
            UIRoot _UIRoot = UI_Root.GetComponent<UIRoot>();
            Camera cur = MyTools.Tools.FindChild("2IndexCamera_UI（2D）", UI_Root).camera;
            Vector3 posi = cur.WorldToScreenPoint(_father.transform.position);
            // The screen position is scaled to the root's activeHeight so the edge check works in the
            // same range on any screen.
            float posiY = posi.y * _UIRoot.activeHeight / UnityEngine.Screen.height;
            // E.g. on a screen 1280 pixels tall with activeHeight 640, a parent at screen y 1200
            // maps to 600. That is above 640 - 130 = 510, so the panel is moved below.
            int ClickMax = _UIRoot.activeHeight;
            //上面的空间不够时可选掉到下面（根据合成的图标适配）
            if (posiY > ClickMax - 130)
            {
                if (position == DisplayPosition.TOP)
                {
                    // In TOP mode the parent is still _father, so this places the panel 150 units
                    // under it.
                    this.transform.localPosition = new Vector3(0f, -150, -500);
                }
                else if (position == DisplayPosition.RIGHT)
                {
                    this.transform.parent = _father.transform;
                    this.transform.localPosition = new Vector3(230, -130, -500);
                    this.transform.parent = Panel_Equipment.Ins.transform;
                }
            }

        }
        // Reparenting keeps world scale, so the local scale is set back to one afterwards.
        this.transform.localScale = Vector3.one;
    }

    public enum DisplayPosition
    {
        TOP,
        RIGHT,
    }
}
