/*
 * Holds one equipment configuration row; initDate expands its JSON text fields into the typed
 * cost, property and sell-price configs.
 */
using System.Collections.Generic;

// loot 物品基类数据结构 
public class godEquipData : itemData
{
    public int lvl_limit = 0;//等级上限 
    public string lvlup_coin;//升级费用
    public string lvlup_item;//升级所需物品 
    public float lvl_per;//升级百分之几吧= -- 配置这个值 
    public string proptype;//属性种类
    public string sell_coin;
    public int real_id;
    public string quality_need;//生阶增加等级材料
	public res_by_base_lvl_cfg sell_price;
    public List<god_equip_up_need_cfg> list_up_need = new List<god_equip_up_need_cfg>();
    public List<rolePropCfg> list_prop = new List<rolePropCfg>();
    public godEquipData()
    {
        
    }

    /// <summary>
    /// Appends without clearing, so it must run only once per row. The coin cost goes first, then
    /// each element of the lvlup_item JSON array is re-serialized into its own config, and proptype
    /// expands into list_prop the same way. If either field is not a JSON array, the cast gives
    /// null and Count throws.
    /// </summary>
    public void initDate()
    {
        layer_count = 0;
        this.initTable();
        god_equip_up_need_cfg cfg = new god_equip_up_need_cfg();
        cfg.CFG_NEED = this.lvlup_coin;
        list_up_need.Add(cfg);

        object obj = MiniJSON.Json.Deserialize(this.lvlup_item);
        IList<object> lvlup_item_cfg = obj as IList<object>;
        for (int i = 0; i < lvlup_item_cfg.Count; i++)
        {
            string itemneed = MiniJSON.Json.Serialize(lvlup_item_cfg[i]);
            god_equip_up_need_cfg item_cfg = new god_equip_up_need_cfg();
            item_cfg.CFG_NEED = itemneed;
            list_up_need.Add(item_cfg);
        }

        object addmeiju = MiniJSON.Json.Deserialize(this.proptype);
        IList<object> addprop_cfg = addmeiju as IList<object>;
        for (int i = 0; i < addprop_cfg.Count; i++)
        {
            string addprop = MiniJSON.Json.Serialize(addprop_cfg[i]);
            rolePropCfg item_cfg = new rolePropCfg();
            item_cfg.PROP_CFG = addprop;
            list_prop.Add(item_cfg);
        }

        sell_price = new res_by_base_lvl_cfg();
        sell_price.CFG_NEED = this.sell_coin;
    }
}
