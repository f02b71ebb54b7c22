/*
 * Registers for later refreshes and also fills its Notice labels at once in Awake, using whatever
 * the table holds at that moment.
 */
using UnityEngine;

public class Notice_Init:Multiplex_Control {
    public UILabel[] Notice;
    bool Init=false;
	public override void InitLanguage()
    {
        for (int i = 0; i < Notice.Length; i++)
        {
            Notice[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Notice" + (i+1).ToString());
        }
    }
	 
    void Awake()
    {
        Multiplex_Language_Control.Ins.InitScripts.Add(this);
		// Any exception from this early fill is discarded so Awake still completes.
		try{
			InitLanguage();
		}catch{}

    }

	void Update()
	{
	}
}
