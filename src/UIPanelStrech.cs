/*
 * Fits a clipped UIPanel, plus an optional background and grid, to the screen's aspect ratio at
 * startup. Start compares width over height with 3:2, 16:10, 4:3, 16:9 and 5:4 within 0.01 and
 * picks the matching set of inspector values. The clip range x is offset by the panel's negated
 * local x. A ratio that matches none of these falls back to the 16:9 clip range, but BG and
 * GridInfo change only on a match. The work happens only in Start, so a later resolution change is
 * not applied.
 */
using UnityEngine;

/// <summary>
/// 根据不同的分辨率，调整UIpanel。
/// </summary>
public class UIPanelStrech : MonoBehaviour
{
    /// <summary>
    /// Panel whose clipRange is set; it is read from this object in Start, so this component must
    /// sit on an object that has a UIPanel.
    /// </summary>
    private UIPanel UIDp;
    private bool firstStrech = false;
    private double OldWigthHeight;
    /// <summary>
    /// Clip ranges per aspect ratio, in NGUI's clipRange layout of centre x, centre y, width and
    /// height; only x is shifted at runtime.
    /// </summary>
    public Vector4 RectClipRange32;
    public Vector4 RectClipRange1610;
    public Vector4 RectClipRange169;
    public Vector4 RectClipRange54;
    public Vector4 RectClipRange43;
    public GameObject BG;
    public UIGrid GridInfo;
    /// <summary>
    /// Grid x positions per ratio; the grid keeps its y and z.
    /// </summary>
    public float GridInfo32X;
    public float GridInfo1610X;
    public float GridInfo169X;
    public float GridInfo54X;
    public float GridInfo43X;
    /// <summary>
    /// Background local scales per ratio, applied only when that ratio matches.
    /// </summary>
    public Vector3 BG32;
    public Vector3 BG1610;
    public Vector3 BG169;
    public Vector3 BG54;
    public Vector3 BG43;
    void Start()
    {

        OldWigthHeight = Screen.width /Screen.height;
        UIDp = this.gameObject.GetComponent<UIPanel>();


        // Width and height are converted to double so the ratio keeps its fraction. E.g. 1136x640
        // gives 1.775, within 0.01 of 16/9 = 1.778, so it falls through to the 16:9 branch.
        if (Mathf.Abs((float)((System.Convert.ToDouble( Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(3) / System.Convert.ToDouble(2)))) < 0.01f && !firstStrech)
        {//32
            // The clip centre x subtracts the panel's local x so the clip region stays fixed in
            // parent space when the panel is offset; e.g. at local x 50 with RectClipRange32.x 0,
            // the clip x is -50.
            UIDp.clipRange = new Vector4(-this.gameObject.transform.localPosition.x + RectClipRange32.x, RectClipRange32.y, RectClipRange32.z, RectClipRange32.w);
            firstStrech = true;
            OldWigthHeight =System.Convert.ToDouble(Screen.width) /System.Convert.ToDouble(Screen.height);
        }
        else if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(16) / System.Convert.ToDouble(10)))) < 0.01f && !firstStrech)
        {//1610
            UIDp.clipRange = new Vector4(-this.gameObject.transform.localPosition.x + RectClipRange1610.x, RectClipRange1610.y, RectClipRange1610.z, RectClipRange1610.w);
            firstStrech = true;
            OldWigthHeight = System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height);
        }
        else if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(4) / System.Convert.ToDouble(3)))) < 0.01f && !firstStrech)
        {//43
            UIDp.clipRange = new Vector4(-this.gameObject.transform.localPosition.x + RectClipRange43.x, RectClipRange43.y, RectClipRange43.z, RectClipRange43.w);
            firstStrech = true;
            OldWigthHeight =System.Convert.ToDouble( Screen.width) / System.Convert.ToDouble(Screen.height);
        }
        else if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(16) / System.Convert.ToDouble(9)))) < 0.01f && !firstStrech)
        {//169
            UIDp.clipRange = new Vector4(-this.gameObject.transform.localPosition.x + RectClipRange169.x, RectClipRange169.y, RectClipRange169.z, RectClipRange169.w);
            firstStrech = true;
            OldWigthHeight = System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height);
        }
        else if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(5) / System.Convert.ToDouble(4)))) < 0.01f && !firstStrech)
        {//54
            UIDp.clipRange = new Vector4(-this.gameObject.transform.localPosition.x + RectClipRange54.x, RectClipRange54.y, RectClipRange54.z, RectClipRange54.w);
            firstStrech = true;
            OldWigthHeight = System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height);
        }
        else
        {//169
            // Any ratio not within 0.01 of the five, e.g. 2160x1080 at 2.0, uses the 16:9 clip
            // range.
            UIDp.clipRange = new Vector4(-this.gameObject.transform.localPosition.x + RectClipRange169.x, RectClipRange169.y, RectClipRange169.z, RectClipRange169.w);
            firstStrech = true;
            OldWigthHeight = System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height);
        }
        //设置BackGround
        if (BG)
        {
            // The five ratios lie at least 0.08 apart, so at most one of these separate checks can
            // match; if none does, BG keeps its scene scale.
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(3) / System.Convert.ToDouble(2)))) < 0.01f)
            {
                BG.transform.localScale = BG32;
            }
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(16) / System.Convert.ToDouble(10)))) < 0.01f)
            {
                BG.transform.localScale = BG1610;
            }
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(4) / System.Convert.ToDouble(3)))) < 0.01f)
            {
                BG.transform.localScale = BG43;
            }
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(16) / System.Convert.ToDouble(9)))) < 0.01f)
            {
                BG.transform.localScale = BG169;
            }
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(5) / System.Convert.ToDouble(4)))) < 0.01f)
            {
                BG.transform.localScale = BG54;
            }
            
        }

        if (GridInfo)
        {
            // Same checks as for BG: only the grid's x moves, and a ratio that matches none leaves
            // the grid where it was.
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(3) / System.Convert.ToDouble(2)))) < 0.01f)
            {
                GridInfo.transform.localPosition = new Vector3(GridInfo32X, GridInfo.transform.localPosition.y, GridInfo.transform.localPosition.z);
            }
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(16) / System.Convert.ToDouble(10)))) < 0.01f)
            {
                GridInfo.transform.localPosition = new Vector3(GridInfo1610X, GridInfo.transform.localPosition.y, GridInfo.transform.localPosition.z);
            }
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(4) / System.Convert.ToDouble(3)))) < 0.01f)
            {
                GridInfo.transform.localPosition = new Vector3(GridInfo43X, GridInfo.transform.localPosition.y, GridInfo.transform.localPosition.z);
            }
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(16) / System.Convert.ToDouble(9)))) < 0.01f)
            {
                GridInfo.transform.localPosition = new Vector3(GridInfo169X, GridInfo.transform.localPosition.y, GridInfo.transform.localPosition.z);
            }
            if (Mathf.Abs((float)((System.Convert.ToDouble(Screen.width) / System.Convert.ToDouble(Screen.height)) - (System.Convert.ToDouble(5) / System.Convert.ToDouble(4)))) < 0.01f)
            {
                GridInfo.transform.localPosition = new Vector3(GridInfo54X, GridInfo.transform.localPosition.y, GridInfo.transform.localPosition.z);
            }
        }



    }
}
