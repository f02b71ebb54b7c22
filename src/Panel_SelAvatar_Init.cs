/*
 * Registered for refreshes in Awake; each Panel_SelAvatar label gets the text for the prefix plus
 * its one-based index, e.g. "Panel_SelAvatar1".
 */
using UnityEngine;
public class Panel_SelAvatar_Init : Multiplex_Control
{
    public UILabel[] Panel_SelAvatar;

    public override void InitLanguage()
    {
        for (int i = 0; i < Panel_SelAvatar.Length; i++)
        {
            Panel_SelAvatar[i].text =
                Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_SelAvatar" + (i + 1).ToString());
        }
    }

    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
    }

    void Update()
    {
    }
}
