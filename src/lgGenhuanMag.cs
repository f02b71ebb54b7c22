/*
 * A closable popup lists lgInfoItem rows in a scrollable NGUI grid. Rows are added with
 * CreateOneitem and laid out with ItemReposition, and ClearRoot destroys them and returns the
 * scroll view to its starting clip. Show opens the popup with its scale tween. IniSome wires
 * QuitBt to CB_quit, which reverses the tween, clears the rows and notifies the target given to
 * SetQuitCB. The object is deactivated only once the closing tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;
public class lgGenhuanMag: MonoBehaviour
{
    public GameObject ItemPrefab;
    public UIGrid ItemRoot;
    public GameObject QuitBt;
    public UIDraggablePanel movePanel;
    private List<lgInfoItem> ItemList = new List<lgInfoItem>();
    private Vector4 movePanelClipRange = Vector4.zero;
    public UILabel ChangeTip;

    public void Awake()
    {
        // The clip range is captured once at startup so that ClearRoot can restore it after
        // dragging has shifted the panel.
        movePanelClipRange = movePanel.gameObject.GetComponent<UIPanel>().clipRange;
    }

    public void IniSome()
    {
		ChangeTip.text = UIStringMag.inst.ChangeTip;
        if (QuitBt != null)
        {
            UIButtonMessage btMessage = QuitBt.GetComponent<UIButtonMessage>();
            if (btMessage == null)
            {
                btMessage = QuitBt.AddComponent<UIButtonMessage>();
            }
            btMessage.target = this.gameObject;
            btMessage.functionName = "CB_quit";
        }
    }

    public void ClearRoot()
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].gameObject.SetActive(false);
            // Each row is unparented before Destroy, which takes effect only at frame end, so a
            // Reposition in the same frame no longer counts the rows being removed.
            ItemList[i].gameObject.transform.parent = null;
            Destroy(ItemList[i].gameObject);
        }
        ItemList.Clear();

        if (movePanel.panel)
        {
            // Resetting the panel's x offset together with its clip range returns the list to its
            // first row.
            Vector3 nor3 = movePanel.gameObject.transform.localPosition;
            nor3.x = 0;
            movePanel.gameObject.transform.localPosition = nor3;
            movePanel.panel.clipRange = movePanelClipRange;
        }
    }

    public lgInfoItem CreateOneitem()
    {
        // Scale and position are read from the prefab and reapplied after reparenting, because
        // setting parent keeps the world transform and would otherwise change the local values.
        Vector3 nor = ItemPrefab.transform.localScale;
        Vector3 nor3 = ItemPrefab.transform.localPosition;
        GameObject gameObj = (GameObject)GameObject.Instantiate(ItemPrefab);
        gameObj.transform.parent = ItemRoot.gameObject.transform;
        gameObj.transform.localScale = nor;
        gameObj.transform.localPosition = nor3;
        lgInfoItem thisItem = gameObj.GetComponent<lgInfoItem>();
        if (thisItem == null)
        {
            Debug.Log("ERROR---CreateOneitem lgInfoItem =null");
        }
        // The row is added to the list even when the component was missing, so the list can then
        // hold null.
        ItemList.Add(thisItem);
        return thisItem;
    }

    public void ItemReposition()
    {
        ItemRoot.Reposition();
    }

    public void Show(bool isshow)
    {
        this.gameObject.SetActive(isshow);
        this.gameObject.GetComponent<TweenScale>().Play(true);
        this.gameObject.GetComponent<TweenScale>().Reset();
        // Clears any close callback left by CB_quit, so reopening before the closing tween ends
        // does not deactivate the popup again.
        this.gameObject.GetComponent<TweenScale>().onFinished = null;
    }

    public GameObject CB_quitobj;
    public string CB_quitfun;
    public void SetQuitCB(GameObject CB_obj, string CB_fun)
    {
        CB_quitobj = CB_obj;
        CB_quitfun = CB_fun;
    }

    public void CB_quit()
    {
        this.gameObject.GetComponent<TweenScale>().Play(false);
        this.gameObject.GetComponent<TweenScale>().Reset();
        // Deactivation is left to the tween's finish callback so that the shrink animation stays
        // visible.
        this.gameObject.GetComponent<TweenScale>().onFinished = this.CloseGenHuanCallback;
        ClearRoot();
        if (CB_quitobj != null && CB_quitfun != string.Empty)
        {
            // DontRequireReceiver means a target without the named method is ignored and does not
            // raise an error.
            CB_quitobj.SendMessage(CB_quitfun, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void CloseGenHuanCallback(UITweener tween)
    {
        this.gameObject.SetActive(false);
    }
}
