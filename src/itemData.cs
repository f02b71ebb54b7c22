/*
 * Holds one item table row and the values derived from it. After the raw fields are filled,
 * initTable splits icon into atlas and sprite names, turns the comma list str_map into the nonzero
 * ids in list_productin, and parses the propType JSON into MaterialsEquipProp entries.
 * RewardContent builds the reward contents from reward_id on first read.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
//道具数据

public class MaterialsEquipProp
{
    public int proprety;    
    public float Pro_Value;  
}

public class itemData
{
    public int id;
    public string icon;
    public string name;
    public int quality;
    public itemDefine.item_using_type using_type;
    public float using_param;
    public itemDefine.item_use_condition condition_type;
    public float limit_param;
    public string describe;
    public bool is_visible;//是否在背包里显示
    public int price;
    public int reward_id;
    public string icon_atlas;
    public string icon_spriteName;
    public int is_can_use;  // 1可使用 0不可使用
    public int can_sale;    //1可卖 0不可卖
    public int layer_count = 20;//物品一格叠加数
    public string str_map = "0";//配方

    private rewardContent _reward_content;
    public rewardContent RewardContent
    {
        get
        {
            // Built once and then cached; if no reward data exists it logs and returns null,
            // leaving the cache empty, so each later read looks the data up and logs again.
            if (_reward_content == null)
            {
                _reward_content = new rewardContent();
                rewordContentData rewordData = rewardDB.Ins.getRewordContentData(reward_id);
                if (rewordData == null)
                {
                    UnityEngine.Debug.LogError("道具具体内容未配置 道具ID： " + id);
                    _reward_content = null;
                    return _reward_content;
                }
                _reward_content.init(rewordData.reward);
            }
            return _reward_content;
        }
    }

    public int priceInDiamond; // 没用的属性

    public List<int> list_productin = new List<int>();
    public List<MaterialsEquipProp> MEquipPropList = new List<MaterialsEquipProp>();

    public string propType;


    public void initTable()
    {
        //物品图标
        string[] aryTemp = icon.Split(',');
        // Needs exactly the form atlas,sprite; three parts or a single part clear both names.
        if (aryTemp.Length == 2)
        {
            icon_atlas = aryTemp[0];
            icon_spriteName = aryTemp[1];
        }
        else
        {
            icon_atlas = string.Empty;
            icon_spriteName = string.Empty;
            UnityEngine.Debug.Log("道具图标不对....." + name);
        }
        string[] materials = str_map.Split(',');
        // The default "0" adds nothing, while "12,0,7" adds 12 and 7. A part that isn't an integer
        // makes Convert.ToInt32 throw, and a second call appends the ids again.
        for (int i = 0; i < materials.Length; i++)
        {
            int temp = Convert.ToInt32(materials[i]);
            if (temp != 0)
            {
                list_productin.Add(temp);
            }
        }

        // Expects an array of objects such as [{"id":3,"base":1.5}], which gives proprety 3 and
        // Pro_Value 1.5; each element is serialized and parsed again so it can be read as a
        // dictionary.
        if (this.propType != "0" && this.propType != null)
        {
            object json = Json.Deserialize(this.propType);
            IList<object> jsonIList = json as IList<object>;
            for (int i = 0; i < jsonIList.Count; i++)
            {
                string json2 = Json.Serialize(jsonIList[i]);
                System.Collections.IDictionary dictionary = (
              System.Collections.IDictionary)Json.Deserialize(json2);

                MaterialsEquipProp TMP = new MaterialsEquipProp();

                TMP.proprety = Convert.ToInt32(dictionary["id"]);
                double Pross = Convert.ToDouble(dictionary["base"]);
              
                TMP.Pro_Value = (float)Pross;

                MEquipPropList.Add(TMP);
              
            }

        }
    }
}
