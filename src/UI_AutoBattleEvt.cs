/*
 * Toggles a battle control between an auto sprite and a manual highlight sprite, and tracks the
 * mode in autoBase. Awake publishes the instance through the static inst and then hides the whole
 * object. Start, which resets to the user mode, therefore runs only once something activates the
 * object. Presses drive the toggle, not clicks.
 */
using UnityEngine;

public class UI_AutoBattleEvt : MonoBehaviour {
    
    bool autoBase;
    bool isUp = true;
    UISprite xundianniu;
    UISprite highLight;

    public static UI_AutoBattleEvt inst = null;

	void Awake()
	{
        inst = this;
        xundianniu = transform.FindChild("IMG_AutoBattle").gameObject.GetComponent<UISprite>();
        highLight = transform.FindChild("IMG_ManualBattle").gameObject.GetComponent<UISprite>();
        xundianniu.gameObject.SetActive(true);
        highLight.gameObject.SetActive(false);
        // The object is hidden but inst stays set, so other code can call setToAiPlayer or
        // setToUserPlayer before the control is shown.
        this.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
        setToUserPlayer();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void setToAiPlayer()
    {
        // activeInHierarchy also reads false for a sprite while this object is inactive.
        if (!highLight.gameObject.activeInHierarchy)
        {
            highLight.gameObject.SetActive(true);
            xundianniu.gameObject.SetActive(false);
        }

        autoBase = true;
    }

    public void setToUserPlayer()
    {
        if (highLight.gameObject.activeInHierarchy)
        {
            highLight.gameObject.SetActive(false);
            xundianniu.gameObject.SetActive(true);
        }

        autoBase = false;
    }

    void OnPress(bool fPress)
    {
        if (fPress)
        {
            // isUp makes each press toggle once. It is cleared on press-down and set again only on
            // release, so a second press-down without a release does nothing.
            if (isUp)
            {
                isUp = false;

                if (autoBase)
                {
                    setToUserPlayer();
                }
                else
                {
                    setToAiPlayer();
                }
            }
        }
        else
        {
            if (!isUp)
            {
                isUp = true;
            }
        }
    }



    void OnClick()
    {
    }
}
