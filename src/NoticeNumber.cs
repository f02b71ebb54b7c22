/*
 * Places a count badge over a target button and can pulse its scale. SetNoticePos moves the panel
 * under the button and then to a per-slot offset chosen by index. SetNoticeCount and SetNoticeN
 * set the label text. Amin alternates grow and shrink phases, each lasting fSpeed seconds, using
 * step sizes taken from fNoticeScaleXSize and fNoticeScaleYSize.
 */
using UnityEngine;

public class NoticeNumber : MonoBehaviour {

    public UILabel NoticeCount;
    public GameObject NoticePanel;

    public float[] NoticePosX;
    public float[] NoticePosY;

    public float[] fNoticeScaleXSize;
    public float[] fNoticeScaleYSize;

    public float[] fSpeed;

    public int ModifIndex;

    Vector3 vOldPanel;
    float TimeStart;
    float fscaleX;
    float fLastScaleX;
    float fscaleY;
    float fLastScaleY;
    float fNoticePosZ;
    int nPosIndex;
    bool bFlag = true;
    Vector3 vTo;
    /// <summary>
    /// An index past the end of either offset array is ignored. The panel's old local scale seeds
    /// fscaleX and fscaleY for Amin before the scale is reset to one. SetPos then replaces the
    /// (0,0,z-10) position with the slot offset at z-100.
    /// </summary>
    public void SetNoticePos(GameObject TargetButton, int nPosIdex)
    {
        if (nPosIdex >= NoticePosX.Length || nPosIdex >= NoticePosY.Length)
        {
            return;
        }
        vOldPanel = NoticePanel.transform.localScale;
        fscaleX = vOldPanel.x;
        fscaleY = vOldPanel.y;
        TimeStart = Time.time;
        NoticePanel.transform.parent = TargetButton.transform;
        fNoticePosZ = TargetButton.transform.localPosition.z;
        NoticePanel.transform.localPosition = new Vector3(0, 0, fNoticePosZ - 10);
        NoticePanel.transform.localScale = Vector3.one;
        nPosIndex = nPosIdex;
        ModifIndex = nPosIdex;
        SetPos(nPosIndex);
    }


    /// <summary>
    /// Counts above 99 show "N", so 100 gives "N" and 42 gives "42". Zero or a negative count
    /// leaves the label as it was.
    /// </summary>
    public void SetNoticeCount(int nCount)
    {
        if(nCount>0)
        {
            if(nCount>99)
            {
                NoticeCount.text = "N";
            }
            else
            {
                NoticeCount.text = nCount.ToString();
            }
        }
    }
    public void SetNoticeN()
    {
        if(null!=NoticeCount)
        {
            NoticeCount.text = "N";
        }
    }
	// Use this for initialization
	void Start () {
        // nPosIndex is still 0 here unless SetNoticePos ran first.
        fLastScaleX = fNoticeScaleXSize[nPosIndex];
        fLastScaleY = fNoticeScaleYSize[nPosIndex];
	}
   
    void SetPos(int Index)
    {
        NoticePanel.transform.localPosition = new Vector3(NoticePosX[Index], NoticePosY[Index], fNoticePosZ-100);
    }
    /// <summary>
    /// Each call moves the scale by one step, so the pulse size depends on how often this runs.
    /// While growing there is no upper bound. Shrinking first caps both axes at 1.1 once either
    /// reaches it and stops at 1.0: with step 0.02 the scale goes 1.08, 1.06 and so on down to 1.0.
    /// After fSpeed[nPosIndex] seconds the phase flips and the timer restarts. Steps are reloaded
    /// only when returning to growing.
    /// </summary>
    void Amin()
    {
        if ((Time.time - TimeStart) < fSpeed[nPosIndex])
        {
            //放大
            if (bFlag)
            {
                fscaleX += fLastScaleX;
                fscaleY += fLastScaleY;
                NoticePanel.transform.localScale = new Vector3(fscaleX, fscaleY, 1);

            }
            else  //缩小
            {

                if (fscaleX >= 1.1f || fscaleY >= 1.1f)
                {
                    fscaleX = 1.1f;
                    fscaleY = 1.1f;
                }
                fscaleX -= fLastScaleX;
                fscaleY -= fLastScaleY;
                if (fscaleX >= 1.0f && fscaleY >= 1.0f)
                {
                    NoticePanel.transform.localScale = new Vector3(fscaleX, fscaleY, 1);
                }
                else
                {
                    fscaleX = 1.0f;
                    fscaleY = 1.0f;
                    NoticePanel.transform.localScale = new Vector3(fscaleX, fscaleY, 1);
                }
               
            }

        }
        else
        {
            if (!bFlag)
            {
                
                bFlag = true;
                fLastScaleX = fNoticeScaleXSize[nPosIndex];
                fLastScaleY = fNoticeScaleYSize[nPosIndex];
            }
            else
            {
                bFlag = false;
            }
            TimeStart = Time.time;
        }
    }
	// Update is called once per frame
	void Update () {
	}
}
