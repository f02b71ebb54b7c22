/*
 * Shows a single pop-up sprite at a given position and hides it after Max_Time seconds, using a
 * timer that runs only while the panel is active.
 */
using UnityEngine;

public class lgUpWordEffect : MonoBehaviour
{
    public GameObject Postion;
    public GameObject Panel_UpStar;
    public UISprite Img_UpStar;
    private float Miss_Time;
    public float Max_Time = 3f;
    public static lgUpWordEffect Ins = null;
    void Awake()
    {
        // Only the first instance becomes Ins, and OnDestroy clears it only when it is that
        // instance.
        if (Ins == null)
        {
            Ins = this;
        }
        Panel_UpStar.SetActive(false);
    }

    /// <summary>
    /// 初始化UpWordEffect
    /// </summary>
    /// <param name="SpriteName">需要显示的Sprite</param>
    /// <param name="PositionX">新的位置X</param>
    /// <param name="PositionY">新的位置Y</param>
    public void InitWordEffect(string SpriteName, float PositionX, float PositionY)
    {
        Img_UpStar.spriteName = SpriteName;
        Postion.transform.localPosition = new Vector3(PositionX, PositionY, Postion.transform.localPosition.z);
        // Turning the panel off and on again restarts the popup even if it is already showing, and
        // the timer is reset to zero.
        Panel_UpStar.SetActive(false);
        Panel_UpStar.SetActive(true);
        Miss_Time = 0f;
    }
    void Update()
    {
        if (Panel_UpStar.activeInHierarchy)
        {
            Miss_Time += Time.deltaTime;
        }
        if (Miss_Time >= Max_Time)
        {
            Panel_UpStar.SetActive(false);
            Miss_Time = 0f;
        }
    }
    void OnDestroy()
    {
        if (Ins == this)
        {
            Ins = null;
        }
    }

    /// <summary>
    /// 清除掉弹出词条
    /// </summary>
    public void ClearWord()
    {
        Panel_UpStar.SetActive(false);
    }
}
