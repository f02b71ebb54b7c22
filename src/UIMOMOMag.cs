/*
 * Drives a slide-out button bar. A single toggle opens or closes it by playing MOMOTween forward
 * or backward, swapping the left and right arrow objects and enabling BigBox along with it. Start
 * wires each button's click to a method on this object through UIButtonMessage, and hides the
 * whole bar unless platformSys.Ins.is_momo is set. The panel buttons each close the bar through
 * SetCloseState, and Ins lets other code close the bar or reset it instantly.
 */
using UnityEngine;

public class UIMOMOMag : MonoBehaviour
{
    /// <summary>
    /// Static access point; the first instance to start claims it and OnDestroy clears it.
    /// </summary>
    public static UIMOMOMag Ins = null;
    public UITweener MOMOTween;
    public GameObject LeftButtonPoivt;
    public GameObject RightButtonPoivt;
    public GameObject PlayerServerButton;
    public GameObject MomoBarButton;
    public GameObject ShareButton;
    public GameObject MomoButton;
    public BoxCollider BigBox;
    public bool IsOpen = false;
    /// <summary>
    /// Local position of the tween object at Start, used as the closed position by
    /// SetMomoCloseNoAnimation.
    /// </summary>
    private Vector3 StarPosition;

    void Start()
    {
        if (Ins == null)
        {
            Ins = this;
        }

        if (platformSys.Ins.is_momo == false)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }


        // Must be captured before SetMomoCloseNoAnimation runs, because that call writes this
        // value back.
        StarPosition = MOMOTween.transform.localPosition;
        SetMomoCloseNoAnimation();

        // UIButtonMessage calls the named method by name on its target, so these strings must
        // match method names in this class. Both MomoButton and a click on this object itself
        // toggle the bar.
        MomoButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        MomoButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        MomoButton.GetComponent<UIButtonMessage>().functionName = "InitMomoPanel";


        this.gameObject.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        this.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
        this.gameObject.GetComponent<UIButtonMessage>().functionName = "InitMomoPanel";

        PlayerServerButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        PlayerServerButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        PlayerServerButton.GetComponent<UIButtonMessage>().functionName = "PopCustomServerPanel";

        MomoBarButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        MomoBarButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        MomoBarButton.GetComponent<UIButtonMessage>().functionName = "PopMomobar";

        ShareButton.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        ShareButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        ShareButton.GetComponent<UIButtonMessage>().functionName = "PopSharePanel";
    }


    void InitMomoPanel()
    {
        if (IsOpen == false)
        {
            IsOpen = true;
            // Clearing onFinished drops any callback left by an earlier play before the tween runs
            // in the new direction.
            MOMOTween.onFinished = null;
            MOMOTween.Play(true);
            MOMOTween.Reset();
            LeftButtonPoivt.SetActive(false);
            RightButtonPoivt.SetActive(true);
            BigBox.enabled = true;
        }
        else
        {
            IsOpen = false;
            MOMOTween.onFinished = null;
            MOMOTween.Play(false);
            MOMOTween.Reset();
            LeftButtonPoivt.SetActive(true);
            RightButtonPoivt.SetActive(false);
            BigBox.enabled = false;
        }
    }

    public void SetCloseState()
    {
        IsOpen = false;
        MOMOTween.onFinished = null;
        MOMOTween.Play(false);
        MOMOTween.Reset();
        LeftButtonPoivt.SetActive(true);
        RightButtonPoivt.SetActive(false);
        BigBox.enabled = false;
    }

    /// <summary>
    /// Closes without a tween by writing StarPosition straight back, for cases where the bar must
    /// start or reset already closed.
    /// </summary>
    public void SetMomoCloseNoAnimation()
    {
        IsOpen = false;
        MOMOTween.transform.localPosition = StarPosition;
        LeftButtonPoivt.SetActive(true);
        RightButtonPoivt.SetActive(false);
        BigBox.enabled = false;
    }


    void PopCustomServerPanel()
    {
        NewNoticeMsg.Ins.PopCustomServerPanel();
        SetCloseState();
    }

    void PopMomobar()
    {
        SetCloseState();
    }

    void PopSharePanel()
    {
        SetCloseState();
        NewNoticeMsg.Ins.PopSharePicPanel();
    }

    public void Re_Login_Game()
    {
        SetCloseState();
    }

    void OnDestroy()
    {
        Ins = null;
    }

    void Update()
    {

    }
}
