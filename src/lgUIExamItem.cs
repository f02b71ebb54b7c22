/*
 * Sets the text and visibility of one list item's labels. SetNeedTili, SetNoNeedTili, SetOpenLvl
 * and SetNoOpen each show one cost or lock state and hide the other widgets, so the last of them
 * called decides what is visible. Every widget is checked before use, so an item prefab that lacks
 * some of these labels still works.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

public class lgUIExamItem: lgInfoItem
{
    public UILabel Describe;
    public UILabel NeedTili;
    public UILabel Cishu;
    public UISprite tilisprite;
    public UILabel NoNeedTili;
    public UILabel OpenLvLb;

    public void SetDescribe(string describe)
    {
        // Unity's bool conversion is false for a missing or destroyed label, so the text is
        // skipped then.
        if (Describe)
        {
            Describe.text = describe;
        }
    }

    public void SetNeedTili(string Tili)
    {
        if (NeedTili != null)
        {
            NeedTili.gameObject.SetActive(true);
            NeedTili.text = Tili;
        }

        if (tilisprite != null)
        {
            tilisprite.gameObject.SetActive(true);
        }

        if (NoNeedTili != null)
        {
            NoNeedTili.gameObject.SetActive(false);
        }

        if (OpenLvLb != null)
        {
            OpenLvLb.gameObject.SetActive(false);
        }
    }

    public void SetNoNeedTili()
    {
        if (NeedTili != null)
        {
            NeedTili.gameObject.SetActive(false);
        }

        if (tilisprite != null)
        {
            tilisprite.gameObject.SetActive(false);
        }

        if (NoNeedTili != null)
        {
            NoNeedTili.gameObject.SetActive(true);
        }

        if (OpenLvLb != null)
        {
            OpenLvLb.gameObject.SetActive(false);
        }
    }

    public void SetCishu(string cishu)
    {
        if (Cishu)
        {
            // The count is appended to the shenyucishu prefix from UIStringMag.
            Cishu.text = UIStringMag.inst.shenyucishu + cishu;
        }
    }

    public void SetOpenLvl(string OpenLvl)
    {
        if (OpenLvLb != null)
        {
            OpenLvLb.gameObject.SetActive(true);
            // The level text comes first and the OpenLvl string follows, so "20" shows as "20"
            // plus that suffix.
            OpenLvLb.text = OpenLvl + UIStringMag.inst.OpenLvl;
        }

        if (NeedTili != null)
        {
            NeedTili.gameObject.SetActive(false);
        }

        if (tilisprite != null)
        {
            tilisprite.gameObject.SetActive(false);
        }

        if (NoNeedTili != null)
        {
            NoNeedTili.gameObject.SetActive(false);
        }
    }

    public void SetNoOpen(string noopentip)
    {
        if (OpenLvLb != null)
        {
            OpenLvLb.gameObject.SetActive(true);
            // Same layout as SetOpenLvl, but the caller's text is shown as is, with no suffix.
            OpenLvLb.text = noopentip;
        }

        if (NeedTili != null)
        {
            NeedTili.gameObject.SetActive(false);
        }

        if (tilisprite != null)
        {
            tilisprite.gameObject.SetActive(false);
        }

        if (NoNeedTili != null)
        {
            NoNeedTili.gameObject.SetActive(false);
        }
    }
}
