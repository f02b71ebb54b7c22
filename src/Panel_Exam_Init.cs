/*
 * Registers itself; when the manager refreshes, element i shows the text for "Panel_Exam" plus
 * i+1, e.g. "Panel_Exam2".
 */
using UnityEngine;

public class Panel_Exam_Init:Multiplex_Control {
    public UILabel[] Panel_Exam;
    
	public override void InitLanguage()
    {
        for (int i = 0; i < Panel_Exam.Length; i++)
        {
            Panel_Exam[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Panel_Exam" + (i+1).ToString());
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
