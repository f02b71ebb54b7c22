/*
 * Shows the chosen target's name, icon and health in a panel reached through the static inst.
 * setChooseTarget moves a health-change subscription from the old target to the new one. It uses
 * the red bar for targets against the main player and the green bar otherwise. heathChg then fills
 * whichever bar is in use. The panel starts hidden and appears when a target is chosen.
 */
using UnityEngine;

public class xd_ui_chooseTargetInfo : MonoBehaviour
{
    UILabel infoName;
    UISlider HPLine_PHero0;
    UISlider HPLine_PHero0_green;
    UISprite careerIcon;
    xdBaseRoleLogic curChooseTarget = null;
    /// <summary>
    /// Selects which bar heathChg fills; set again for each target.
    /// </summary>
    bool isGreen = false;

    //-------------------
    // static var
    public static xd_ui_chooseTargetInfo inst = null;
    //--------------------------
    void Awake()
    {
        // The last instance to wake becomes inst.
        inst = this;

        GameObject objChild = transform.FindChild("Panel_Info").gameObject;

        HPLine_PHero0 = objChild.transform.Find("HPLine_wanglaoshi2/HPLine_Red_PHero0").gameObject.GetComponent<UISlider>();
        HPLine_PHero0_green = objChild.transform.Find("HPLine_wanglaoshi2/HPLine_Green_PHero0").gameObject.GetComponent<UISlider>();
        infoName = objChild.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
        careerIcon = objChild.transform.FindChild("Character/IMG/Sprite").gameObject.GetComponent<UISprite>();

        gameObject.SetActive(false);
    }
    //------------------------

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //-----------------------------------------------------------------
    public void setClearTarget()
    {
        // Unsubscribes and blanks the name, but leaves the panel's visibility as it is.
        if (curChooseTarget)
        {
            infoName.text = string.Empty;
            curChooseTarget.nXzFuncByHealthChgList.Remove(heathChg);
            curChooseTarget = null;
        }
    }
    //-----------------------------------------------------------------
    public void setChooseTarget(xdBaseRoleLogic target)
    {
        // Choosing the same non-null target again does nothing, so it is never subscribed twice;
        // null always passes through and hides the panel.
        if (curChooseTarget == target && target!=null)
        {
            //设置相同
            return;
        }

        //任何情况下可以清理
        if (curChooseTarget)
        {
            infoName.text = string.Empty;
            curChooseTarget.nXzFuncByHealthChgList.Remove(heathChg);
        }

        curChooseTarget = target;
        if (curChooseTarget)
        {
            if(target.checkTargetRelative(xdBaseRoleLogic.mainPlayer)==xdRolePropSpc.enuXdCampState.against)
            {
                isGreen = false;
                HPLine_PHero0.gameObject.SetActive(true);
                HPLine_PHero0_green.gameObject.SetActive(false);
            }
            else
            {
                isGreen = true;
                HPLine_PHero0.gameObject.SetActive(false);
                HPLine_PHero0_green.gameObject.SetActive(true);
            }
            gameObject.SetActive(true);
            string nameLength = target.propIO.propName;
            // Names over 7 characters keep the first 6 plus "...": "abcdefghij" shows "abcdef...",
            // while a 7-character name stays whole.
            if (nameLength.Length > 7)
            {
                nameLength = nameLength.Substring(0,6) + "...";
            }
            infoName.text = nameLength;
            curChooseTarget.nXzFuncByHealthChgList.Add(heathChg);
            // This immediate call fills the bar before the first health change arrives.
            heathChg(curChooseTarget);

            // The icon's sprite name comes from a table indexed by career.
            careerIcon.spriteName = equipDefine.hero_type_spirite[target.propIO.career];
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    //-----------------------------------------------------------------
    private void heathChg(xdBaseRoleLogic whoChg)
    {
        if (whoChg && HPLine_PHero0 && HPLine_PHero0_green)
        {
            double dAge = whoChg.propIO.getAgeHealthProp();
            double dTotal = whoChg.propIO.getFinalHealthProp();
            // The fraction is current health over final health, written only to the bar chosen for
            // this target.
            if(isGreen)
            {
                HPLine_PHero0_green.sliderValue = (float)(dAge / dTotal);
            }
            else
            {
                HPLine_PHero0.sliderValue = (float)(dAge / dTotal);
            }
        }
    }
    //-----------------------------------------------------------------
}
