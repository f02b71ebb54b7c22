/*
 * One star row: SetStar resets every star to gray, then turns the first N yellow. SetDescripe sets
 * the text and chooses between full opacity and the configured alpha.
 */
using UnityEngine;

public class lgSetStarPosition : MonoBehaviour
{
    public GameObject[] Stars;
    public UILabel Descripe;
    public int middestance = 0;
    public float alpha = 0;

    public void SetStar(int _StarNum)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(true);
            Stars[i].transform.GetComponent<UISprite>().spriteName = "UI_JM_Index_IMG_GrayStar";
        }

        // _StarNum must not exceed Stars.Length. For 3, Stars[0] to Stars[2] turn yellow.
        for (int i = 1; i <= _StarNum; i++)
        {
            Stars[i - 1].transform.GetComponent<UISprite>().spriteName = "UI_JM_Index_IMG_YellowStar";
        }
    }

    public void SetDescripe(string _Descripe, bool is_Alpha)
    {
        Descripe.text = _Descripe;
        if (is_Alpha)
        {
            // Unity Color components run from 0 to 1; the other branch divides the alpha field by
            // 255 to fit that range, so 128 gives about 0.5.
            Descripe.color = new Color(Descripe.color.r, Descripe.color.g, Descripe.color.b, 255);
        }
        else
        {
            Descripe.color = new Color(Descripe.color.r, Descripe.color.g, Descripe.color.b, alpha / 255);
        }
    }

}
