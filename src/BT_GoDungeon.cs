/*
 * Shows one dungeon entry button: its chapter and name text, star rating, remaining daily attempts
 * and a closed notice, and forwards clicks to other objects by message name. SetName must run
 * before SetLeftTime, because it loads the mapinfo record that SetLeftTime reads. SetStar switches
 * every star back on, so SetUnable has to come after it to keep the stars hidden on a closed
 * dungeon. The click targets are supplied through SetFunc and SetNoDungeonFunc and are reached
 * with SendMessage, passing the stored id.
 */
using UnityEngine;


public class BT_GoDungeon : MonoBehaviour {
    
    public GameObject[] Stars;

    public UILabel Label_DungeonName;

    public UILabel Label_DungeonName2;
    
    public UILabel LeftTime;

    public UILabel Unable;
    
    mapBaseInfo mapinfo;

    int id;

    GameObject funcObj;

    string funcname;

    GameObject NoDunFuncObj;
    string NoDunFuncName;

    public UILabel[] BT_GoDungeons;
    bool Init_L;
    /// <summary>
    /// Builds the label from UI_di, the area number passed through xiaoshuzizhuanda, UI_zhang and
    /// the map name plus Guan; elite maps also get the JingYing text in UI_RedColor, ended by the
    /// NGUI "[-]" color tag. Map types other than elite and normal leave both labels as they were.
    /// </summary>
    public void SetName(int _id)
    {
        id = _id;
        
        string name = string.Empty;
        
        int area_id = 0;
        mapinfo = mapBaseDB.Ins.getMapBaseInfo(_id);
        area_id = mapinfo.areaID;

        // The area is looked up by the map's areaID within the main area type, and only its areaNo
        // is used.
        areaData area_info = mapBaseDB.Ins.getAreaByPos(area_id, mapDefine.areaType.at_main);

        name = mapinfo.Name+ UIStringMag.inst.Guan;
        //如果是精英副本

        if (mapinfo.mapType == mapDefine.mapType.map_elite)
        {

            Label_DungeonName.text = UIStringMag.inst.UI_di +
                UIStringMag.inst.xiaoshuzizhuanda(area_info.areaNo) + UIStringMag.inst.UI_zhang + " " + name + UIStringMag.inst.UI_RedColor + "  " + UIStringMag.inst.JingYing + "[-]";
            Label_DungeonName2.text = string.Empty;

        }
        else if (mapinfo.mapType == mapDefine.mapType.map_normal)
        {
            Label_DungeonName.text = UIStringMag.inst.UI_di + 
                UIStringMag.inst.xiaoshuzizhuanda(area_info.areaNo) + UIStringMag.inst.UI_zhang + " " + name;
            Label_DungeonName2.text = string.Empty;
        }

    }


    /// <summary>
    /// Every star is first turned on and set to the gray sprite, then the first `stars` entries get
    /// the yellow sprite; for example 2 stars on three slots gives Stars[0] and Stars[1] yellow and
    /// Stars[2] gray.
    /// </summary>
    public void SetStar(int _id)
    {

        int stars = mapLogic.Ins.getMapStar(_id);

        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(true);

            Stars[i].transform.GetComponent<UISprite>().spriteName = "UI_JM_Index_IMG_GrayStar";
        }

        for (int i = 1; i <= stars; i++)
        {
            Stars[i - 1].transform.GetComponent<UISprite>().spriteName = "UI_JM_Index_IMG_YellowStar";
        }


    }

    /// <summary>
    /// Reads mapinfo, so SetName must have been called first for the same map.
    /// </summary>
    public void SetLeftTime(int _id)
    {

        bool Open = UIIndexPanelLogic.Ins.CheckOpenDuInfo(_id);

        if (Open == true)
        {
            // A dayTimes of 0 leaves the counter empty instead of showing a limit.
            if (mapinfo.dayTimes == 0)
            {
                LeftTime.text = string.Empty;
            }
            else
            {

                int max = mapinfo.dayTimes;
                int cur = 0;

                // The dic_epic value for this map is subtracted from the daily maximum, and a map
                // with no entry shows the full count; for example max 3 with an entry of 1 gives
                // "( 2/3 )", and an entry of 3 gives 0 drawn in red.
                if (mapLogic.Ins.dic_epic.ContainsKey(mapinfo.ID))
                {
                    cur = max - mapLogic.Ins.dic_epic[mapinfo.ID];
                }
                else
                {
                    cur = max;
                }

                if (cur == 0)
                {
                    LeftTime.text = "( " + UIStringMag.inst.UI_RedColor + cur.ToString() + UIStringMag.inst.UI_ColorEnd + "/" + max.ToString() + " )";
                }
                else
                {
                    LeftTime.text = "( " + cur.ToString() + "/" + max.ToString() + " )";
                }

            }
            
        }
        
        else
        {
            LeftTime.text = string.Empty;
        }
    }

    /// <summary>
    /// For a closed dungeon the stars and the Label_Click child are hidden and the Map_Close text
    /// is shown in red; for an open one the text is cleared and Label_Click shown again.
    /// </summary>
    public void SetUnable(int _id)
    {

        bool Open = UIIndexPanelLogic.Ins.CheckOpenDuInfo(_id);

        if (Open == false)
        {

            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].SetActive(false);
            }

            Unable.text = UIStringMag.inst.UI_RedColor + UIStringMag.inst.Map_Close;
            transform.FindChild("Label_Click").gameObject.SetActive(false);

        }
        else
        {
            Unable.text = string.Empty;
            transform.FindChild("Label_Click").gameObject.SetActive(true);
        }
        
    }

    public int GetId()
    {
        return id;
    }
    
    /// <summary>
    /// Stores the object and method name that OpenBRpanel later calls through SendMessage with this
    /// entry's id.
    /// </summary>
    public void SetFunc(GameObject _funcobj, string _funcanme)
    {
        funcObj = _funcobj;
        funcname = _funcanme;
    }
    public void OpenBRpanel()
    {
        funcObj.SendMessage(funcname, id);
    }


    public void SetNoDungeonFunc(GameObject _NoDunfuncobj, string _NoDunfuncname)
    {

        NoDunFuncObj = _NoDunfuncobj;
        NoDunFuncName = _NoDunfuncname;

    }

    void GoNoDungeonPanel()
    {
        NoDunFuncObj.SendMessage(NoDunFuncName, id);
    }

    /// <summary>
    /// Fills each label from the language key "BT_GoDungeons" plus its 1-based index, so
    /// BT_GoDungeons[0] reads key "BT_GoDungeons1".
    /// </summary>
    void InitLanguage()
    {
        for (int i = 0; i < BT_GoDungeons.Length; i++)
        {
            BT_GoDungeons[i].text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("BT_GoDungeons" + (i + 1));
        }
        Init_L = true;
    }

    /// <summary>
    /// Init_L keeps the language text from being loaded a second time if InitLanguage already ran.
    /// </summary>
    void Start()
    {
        if (!Init_L)
        {
            InitLanguage();
        }
    }
}
