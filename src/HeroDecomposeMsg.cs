/*
 * Runs a confirm dialog for decomposing, and a toggle that is saved in PlayerPrefs. Start attaches
 * btHeroDecomposeEvent handlers with click ids 0 to 3 to the buttons and to this object, hides the
 * panel and writes 0 to both saved settings. ShowDecomposePanel records the callback and the
 * decompose type, then opens the panel. CallFunc routes each click: close or confirm hides the
 * panel and calls the callback with false or true, and the on/off buttons swap and save the
 * setting under the key that matches the current type.
 */
using UnityEngine;

public delegate void DecomposeCallback(bool bFlag);

public class HeroDecomposeMsg : MonoBehaviour 
{
    public GameObject DecomposePanel;

    public GameObject CloseButton;

    public GameObject DecomposeButton;
   
    public GameObject ButtonOn;
    public GameObject ButtonOff;

    public UILabel Title;

    public UILabel SyText;

    public UILabel ButtonText;

    public UITweener TweenScale;

    Decompose_Type Nowtype;
    DecomposeCallback CallbackDecompose;
    
    static HeroDecomposeMsg _ins = null;
    public static HeroDecomposeMsg Ins
    {
        get { return _ins; }
    }

    void Awake()
    {
        _ins = this;
    }
	void Start () 
    {
        _ins = this;

        btHeroDecomposeEvent btCloseClick = CloseButton.AddComponent<btHeroDecomposeEvent>();
        btCloseClick.nClickId = 0;
        btCloseClick.HeroDecomposeMsgLogic = this;

        // Clicking this object itself counts as a close (id 0), just like the close button.
        btHeroDecomposeEvent btCloseClick2 = gameObject.AddComponent<btHeroDecomposeEvent>();
        btCloseClick2.nClickId = 0;
        btCloseClick2.HeroDecomposeMsgLogic = this;

        btHeroDecomposeEvent btDecomposeButton = DecomposeButton.AddComponent<btHeroDecomposeEvent>();
        btDecomposeButton.nClickId = 1;
        btDecomposeButton.HeroDecomposeMsgLogic = this;

        btHeroDecomposeEvent btButtonOn = ButtonOn.AddComponent<btHeroDecomposeEvent>();
        btButtonOn.nClickId = 2;
        btButtonOn.HeroDecomposeMsgLogic = this;

        btHeroDecomposeEvent btButtonOff = ButtonOff.AddComponent<btHeroDecomposeEvent>();
        btButtonOff.nClickId = 3;
        btButtonOff.HeroDecomposeMsgLogic = this;


        ButtonOn.SetActive(true);
        ButtonOff.SetActive(false);
        DecomposePanel.SetActive(false);
        WriteSetup(0);
        WriteEquipSetup(0);
	}
	
	void Update () 
    {
	
	}

    /// <summary>
    /// Ids 0 and 1 hide the panel before running the callback, so the callback sees the close
    /// already started. Ids 2 and 3 flip which toggle button is visible and store 1 or 0. A
    /// BabyDecompose type goes to "ShowDecompose" and every other type goes to
    /// "ShowEquipDecompose".
    /// </summary>
    public void CallFunc(int nClickId)
    {
        SoundMag.Ins.Play("BUI4",false,PlayType.PT_Effect);
        if (nClickId == 0)
        {
            HideDecomposePanel();
            CallbackDecompose(false);
        }
        if (nClickId == 1)
        {
            HideDecomposePanel();
            CallbackDecompose(true);
        }
        if (nClickId == 2)
        {
            ButtonOn.SetActive(false);
            ButtonOff.SetActive(true);

            if (Nowtype == Decompose_Type.BabyDecompose)
                WriteSetup(1);
            else
                WriteEquipSetup(1);
        }
        if (nClickId == 3)
        {
            ButtonOn.SetActive(true);
            ButtonOff.SetActive(false);
            if (Nowtype == Decompose_Type.BabyDecompose)
                WriteSetup(0);
            else
                WriteEquipSetup(0);
        }
    }
    void WriteSetup(int nValue)
    {
        PlayerPrefs.SetInt("ShowDecompose", nValue);
    }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the key has never been written.
    /// </summary>
    public int ReadSetup()
    {
        return PlayerPrefs.GetInt("ShowDecompose");
    }

    void WriteEquipSetup(int nValue)
    {
        PlayerPrefs.SetInt("ShowEquipDecompose", nValue);
    }
    public int ReadEquipSetup()
    {
        return PlayerPrefs.GetInt("ShowEquipDecompose");
    }
    
    public void SetText(string _title,string _sytext,string _buttonText)
    {
        Title.text = _title;
        SyText.text = _sytext;
        ButtonText.text = _buttonText;
    }

    /// <summary>
    /// The toggle is reset to its "on" button each time the panel opens, whatever value is saved.
    /// Any onFinished handler is cleared before the scale tween is played.
    /// </summary>
    public void ShowDecomposePanel(DecomposeCallback Decompose,Decompose_Type _type)
    {
        ButtonOn.SetActive(true);
        ButtonOff.SetActive(false);

        Nowtype = _type;

        DecomposePanel.SetActive(true);

        if (TweenScale != null)
        {
            TweenScale.onFinished = null;
            TweenScale.Play(true);
            TweenScale.Reset();
        }
        CallbackDecompose = Decompose;
    }
    /// <summary>
    /// The panel is only deactivated by ClosePanelCallBack once the tween finishes, so nothing here
    /// hides it when TweenScale is not set.
    /// </summary>
    public void HideDecomposePanel()
    {
        if (TweenScale != null)
        {
            UIIndexPanelLogic.Ins.ClosePanelCallBack ( TweenScale, ClosePanelCallBack );
        }       
    }
    void ClosePanelCallBack ( UITweener tween )
    {
        DecomposePanel.SetActive ( false );
    }
}
