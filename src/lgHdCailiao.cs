/*
 * One material slot in an NGUI list. It shows up to three atlas icons, a name, a data line and a
 * count label. It also switches among three markers: queshao for missing, gou for satisfied and
 * gengai for a button. In the gengai state a click on that button reaches CB_genhuan, which sends
 * the id array to the object and method given to SetGenhuan. Most setters skip any UI reference
 * left unassigned.
 */
using UnityEngine;

public class lgHdCailiao :MonoBehaviour
{
    /// <summary>
    /// Slot 0 holds the item id set by SetId, and slot 1 the position id set by SetPosId. Both
    /// start at -1 and are sent together as one int[] by CB_genhuan.
    /// </summary>
    public int[] id = new int[2] { -1, -1 };
    public UISprite Icon;
	public UISprite Icon2;
	public UISprite Icon3;
    public UILabel Name;
    public UILabel Data;
    public UILabel HasNum;
    public GameObject gou;
    public GameObject queshao;
    public GameObject gengai;
    public string HasNumstr = "1/1";
    /// <summary>
    /// SetQueshao writes this text in red into HasNum.
    /// </summary>
    public string NoNumstr = "0/1";

    private GameObject CB_obj;
    private string CB_fun;
    public void SetId(int thisid)
    {
        id[0] = thisid;
    }
	
	public void SetPosId(int thisid)
	{
		id[1] = thisid;
	}

    public void SetIcon(string atlasname, string spritename)
    {
        if (Icon)
        {
            Icon.atlas = lgAtlasMag.inst.GetThisAtlas(atlasname);
            Icon.spriteName = spritename;
        }
    }
	
	public void SetIcon2(string atlasname, string spritename)
    {
        if (Icon2)
        {
            Icon2.atlas = lgAtlasMag.inst.GetThisAtlas(atlasname);
            Icon2.spriteName = spritename;
        }
    }
	
	public void SetIcon3(string atlasname, string spritename)
    {
        if (Icon3)
        {
            Icon3.atlas = lgAtlasMag.inst.GetThisAtlas(atlasname);
            Icon3.spriteName = spritename;
        }
    }

    /// <summary>
    /// This one-argument overload also blanks Data, so text from an earlier two-argument call does
    /// not linger.
    /// </summary>
    public void SetName(string name)
    {
        if (Name)
        {
            Name.text = name;
        }
        if (Data)
        {
            Data.text = string.Empty;
        }
    }
    public void SetName(string name, string data)
    {
        if (Name)
        {
            Name.text = name;
        }
        if (Data)
        {
            Data.text = data;
        }
    }
    /// <summary>
    /// gengai and HasNum are used without null checks here, so both must be assigned. The text is
    /// wrapped in a colour prefix and the NGUI "[-]" closing tag.
    /// </summary>
    public void SetEquipQueshao(string _No_Need)
    {
        gengai.SetActive(false);
        HasNum.text =  UIStringMag.inst.UI_RedColor +_No_Need+ "[-]";
    }

    public void SetEquipNeed(string _have_Need)
    {
        gengai.SetActive(false);
        HasNum.text = UIStringMag.inst.UI_GreenColor + _have_Need+ "[-]";
        
    }

    /// <summary>
    /// Shows the missing marker, hides the other two and sets the count to the red NoNumstr text.
    /// </summary>
    public void SetQueshao()
    {
        if (queshao)
        {
            queshao.SetActive(true);
        }
        if (gou)
        {
            gou.SetActive(false);
        }
        if (gengai)
        {
            gengai.SetActive(false);
        }
        if (HasNum != null)
        {
            HasNum.text = UIStringMag.inst.UI_RedColor + NoNumstr+ "[-]";
        }
    }

    /// <summary>
    /// Shows only the satisfied marker and leaves the count label as it was.
    /// </summary>
    public void SetGanghao()
    {
        if (queshao)
        {
            queshao.SetActive(false);
        }
        if (gou)
        {
            gou.SetActive(true);
        }
        if (gengai)
        {
            gengai.SetActive(false);
        }
    }


    /// <summary>
    /// The callback is stored only when gengai exists, so without it CB_genhuan sends nothing. An
    /// existing UIButtonMessage is reused, so repeated calls do not stack components.
    /// </summary>
    public void SetGenhuan(GameObject cb_obj, string cb_fun)
    {
        if (queshao)
        {
            queshao.SetActive(false);
        }
        if (gou)
        {
            gou.SetActive(false);
        }
        if (gengai)
        {
            CB_obj = cb_obj;
            CB_fun = cb_fun;
            gengai.SetActive(true);
            UIButtonMessage btmsg = gengai.GetComponent<UIButtonMessage>();
            if (btmsg == null)
            {
                btmsg = gengai.AddComponent<UIButtonMessage>();
            }
            btmsg.target = this.gameObject;
            btmsg.functionName = "CB_genhuan";
        }
    }

    public void CB_genhuan()
    {
         if (CB_obj != null && CB_fun != string.Empty)
         {
             // The receiver gets the whole two-element array, item id then position id, as a
             // single int[] argument.
             CB_obj.SendMessage(CB_fun, id, SendMessageOptions.DontRequireReceiver);
         }
    }

    void Start()
    {
        if (gengai)
        {
            // gengai needs a direct child named Label_XNum_Item0 with a UILabel; otherwise this
            // line throws.
            UILabel t = gengai.transform.FindChild("Label_XNum_Item0").GetComponent<UILabel>();
            t.text = UIStringMag.inst.ChangeOut;
        }
    }
}
