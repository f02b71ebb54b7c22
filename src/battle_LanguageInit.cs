/*
 * Although it derives from Multiplex_Control, it fills its labels directly in Awake and does not
 * add itself to InitScripts, so InitLanguage123 does not reach it.
 */
using UnityEngine;

public class battle_LanguageInit : Multiplex_Control {
    public UILabel[] battle_Language;

    public override void InitLanguage()
    {
        for (int i = 0; i < battle_Language.Length; i++)
        {
            battle_Language[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("battle_Language" + (i + 1).ToString());
        }
    }

    void Awake()
    {
        InitLanguage();

    }
    // Update is called once per frame
    void Update()
    {

    }
}
