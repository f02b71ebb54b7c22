/*
 * Models one owned equipment item built from a godEquipData row. It derives its property values,
 * level-up costs and sell price from base-plus-increment formulas, and tracks whether it is worn
 * and by which heraldryBase. dataRef must be set before most members are used, and initEquip must
 * run after dataRef and qualityLvl are set to fill list_prop. Next-level and next-quality versions
 * are built through godEquipSys as new objects that keep the same uuid and bornTime, and this
 * instance stays unchanged. Quality steps follow qualityUpRuleCfg rules keyed by quality and
 * qualityLvl, and use equipDB to switch rows that share a real_id.
 */
using System.Collections.Generic;
using UnityEngine;

//loot物品基类 
public class godEquipBase : itemBase
{
    /// <summary>
    /// Drives the cost formulas and is capped by dataRef.lvl_limit in getNextLvlEquip; property
    /// values scale with qualityLvl instead.
    /// </summary>
    public int lvl = 0;
    public string uuid;
    public godEquipData dataRef;
    public int bornTime = 0;
    public int qualityLvl = 0;//品级发展到第N阶段
    public bool is_on = false;//是否装备中

    public heraldryBase host = null;//装备中则指向所属纹章
    public List<roleProp> list_prop = new List<roleProp>();//属性 

    /// <summary>
    /// Falls back to a fixed label when dataRef is unset. Otherwise it appends "+qualityLvl" when
    /// qualityLvl is nonzero, so a row named "Blade" at qualityLvl 2 shows "Blade+2".
    /// </summary>
    public string NickName
    {
        get
        {
            if (dataRef == null)
            {
                return "equip";
            }

            if (qualityLvl == 0)
                return dataRef.name;

            return dataRef.name + "+" + qualityLvl;
        }
    }

    public godEquipBase()
    {
        pack_type = item_type.it_equip;
    }

    public void setHost(heraldryBase h)
    {
        host = h;
    }

    /// <summary>
    /// Clears and rebuilds list_prop with one roleProp per config entry, so repeated calls never
    /// duplicate entries. Each value is baseValue + lvl_add * qualityLvl, so baseValue 10 and
    /// lvl_add 3 at qualityLvl 2 give 16.
    /// </summary>
    public void initEquip()
    {
        if (dataRef == null)
        {
            Debug.LogError("装备初始化错误");
            return;
        }

        this.list_prop.Clear();
        int count = dataRef.list_prop.Count;
        for (int i = 0; i < count; i++)
        {
            rolePropCfg propCfg = dataRef.list_prop[i];
            roleProp p = new roleProp();
            p.prop_id = propCfg.prop_id;
            p.prop_value = propCfg.baseValue + propCfg.lvl_add * qualityLvl;
            this.list_prop.Add(p);
        }
    }

    /// <summary>
    /// Because initEquip scales by qualityLvl, raising lvl leaves the property values the same;
    /// only the level-based costs and the sell price rise.
    /// </summary>
    public void do_lvl_up()
    {
        lvl++;
        initEquip();
    }

    /// <summary>
    /// Sets the worn flag and the host together, and onEquipOff clears both.
    /// </summary>
    public void onEquipOn(heraldryBase h)
    {
        this.is_on = true;
        this.setHost(h);
    }

    /// <summary>
    /// Asks the owning heraldry to recompute its totals; when not equipped, nothing happens.
    /// </summary>
    public void relash_host_prop()
    {
        if (host != null)
        {
            host.reflash_prop();
        }


    }
    public void onEquipOff()
    {
        this.setHost(null);
        this.is_on = false;
    }

    /// <summary>
    /// The price is base_need + lvl_add * lvl; for example, base 100 and lvl_add 20 at lvl 3 give
    /// 160.
    /// </summary>
    public override int get_sell_price()
    {
        res_by_base_lvl_cfg sell_price = dataRef.sell_price;
        int ret = sell_price.base_need + sell_price.lvl_add * this.lvl;
        return ret;
    }

    /// <summary>
    /// Builds a fresh list of needs for leaving the current lvl, one per dataRef.list_up_need
    /// entry, with count = base_need + lvl_add * lvl. initDate places the coin cost first and the
    /// item costs after it.
    /// </summary>
    public List<god_equip_up_need> getLvlUpNeed()
    {
        List<god_equip_up_need> list_ret = new List<god_equip_up_need>();

        List<god_equip_up_need_cfg> list_cfg = dataRef.list_up_need;
        int count = list_cfg.Count;
        for (int i = 0; i < count; i++)
        {
            god_equip_up_need_cfg cfg = list_cfg[i];
            god_equip_up_need ret = new god_equip_up_need();
            ret.need_id = cfg.need_id;
            ret.count = cfg.base_need + cfg.lvl_add * this.lvl;
            list_ret.Add(ret);
        }


        return list_ret;
    }

    public godEquipBase getNextLvlEquip()
    {

        int count = list_prop.Count;
        for (int i = 0; i < count; i++)
        {
            roleProp p = list_prop[i];
        }

        // At or above lvl_limit, no next level exists and the method returns null.
        if (lvl >= dataRef.lvl_limit)//已经达到最高等级了
        {
            return null;
        }


        int nextlvl = lvl + 1;
        godEquipBase ret = godEquipSys.Ins.createEquip(dataRef.id, nextlvl, uuid, bornTime);
        return ret;
    }

    /// <summary>
    /// Reads the rule for the current quality and qualityLvl, moves to its next rule, and builds
    /// the equipment at that rule's quality and qualityLvl. When the quality changes, it uses the
    /// row with the same real_id at the new quality. It logs and returns null if either rule or
    /// that row is missing.
    /// </summary>
    public godEquipBase getNextQualityEquip()
    {
        qualityUpRule lastCfg = qualityUpRuleCfg.Ins.getHeraldryCfg(dataRef.quality, qualityLvl);
        if (lastCfg == null)
        {
            UnityEngine.Debug.LogError("生阶规则错误： " + dataRef.quality + "_" + qualityLvl);
            return null;
        }

        qualityUpRule curCfg = lastCfg.get_next_cfg_for_Heraldry();

        if (curCfg == null)
        {
            UnityEngine.Debug.LogError("生阶规则错误： " + dataRef.quality + "_" + qualityLvl);
            return null;
        }

        godEquipData lastData = this.dataRef;
        int cur_quality = curCfg.cur_quality;
        int cur_qualityLvl = curCfg.qua_lvl;

        godEquipData curData = this.dataRef;
        if (cur_quality != this.dataRef.quality)
        {
            curData = equipDB.Ins.getGodEquipDate(this.dataRef.real_id, cur_quality);
        }

        if (curData == null)
        {
            UnityEngine.Debug.LogError("生阶规则错误： " + this.dataRef.real_id + "_" + cur_quality);
            return null;
        }

        godEquipBase ret = godEquipSys.Ins.createEquip_by_qLvl(curData.id, cur_qualityLvl, uuid, bornTime);
        return ret;
    }

    /// <summary>
    /// Tries to jump straight to quality + 1 at qualityLvl 0 for the same real_id, so a quality 3
    /// item becomes its quality 4 row. If no such row exists, it falls back to the next step of the
    /// quality rules.
    /// </summary>
    public godEquipBase getNextBigQualityEquip()
    {
        godEquipData lastData = this.dataRef;
        int cur_quality = dataRef.quality;
        int next_quality = cur_quality + 1;
        lastData = equipDB.Ins.getGodEquipDate(this.dataRef.real_id, next_quality);


        if (lastData != null)
        {
            godEquipBase ret = godEquipSys.Ins.createEquip_by_qLvl(lastData.id, 0, uuid, bornTime);
            return ret;
        }
        else
            return this.getNextQualityEquip();
    }

    /// <summary>
    /// Splits quality_need on ';' into one group per qualityLvl, then splits the group at the
    /// current qualityLvl on ',' into ids. Id 0 is skipped, and every other id adds one entry with
    /// count 1, so "0;5,7" at qualityLvl 1 yields ids 5 and 7. An unknown id makes the whole result
    /// null, a non-numeric id throws, and a qualityLvl past the last group throws.
    /// </summary>
    public List<godEquipCailiao> get_quality_up_need()
    {
        List<godEquipCailiao> list = new List<godEquipCailiao>();

        qualityUpRule lastCfg = qualityUpRuleCfg.Ins.getHeraldryCfg(dataRef.quality, qualityLvl);

        if (lastCfg == null)
        {
            UnityEngine.Debug.LogError("生阶规则错误： " + dataRef.quality + "_" + qualityLvl);
            return null;
        }

        qualityUpRule curCfg = lastCfg.get_next_cfg_for_Heraldry();

        if (curCfg == null)
        {
            UnityEngine.Debug.LogError("生阶规则错误： " + dataRef.quality + "_" + qualityLvl);
            return null;
        }

        int last_quality = dataRef.quality;
        int target_quality = curCfg.cur_quality;
        int target_qualityLvl = curCfg.qua_lvl;

        int lastLvl = qualityLvl;
        string[] needStrs = dataRef.quality_need.Split(';');
        int count = needStrs.Length;
        if (count <= 0)
        {
            UnityEngine.Debug.LogError("纹章生阶配置错误: " + dataRef.quality_need);
            return null;
        }

        string needStr = "";
        needStr = needStrs[lastLvl];
        string[] cl = needStr.Split(',');
        for (int m = 0; m < cl.Length; m++)
        {
            int cailiaoId = int.Parse(cl[m]);
            if (cailiaoId == 0)
                continue;

            godEquipData cailiaoData = equipDB.Ins.getGodEquipData(cailiaoId);
            if (cailiaoData == null)
            {
                UnityEngine.Debug.LogError("纹章生阶配置错误: " + cailiaoId);
                return null;
            }

            godEquipCailiao item = new godEquipCailiao();
            item.cailiao = cailiaoData;
            item.count = 1;
            list.Add(item);
        }


        return list;
    }

    /// <summary>
    /// Puts item id 1 with the current rule's coin_need first, then appends the rule's list_res. If
    /// list_res is missing, the method logs and still returns the coin entry.
    /// </summary>
    public List<item_up_need> get_quality_up_res_need()
    {
        List<item_up_need> list = new List<item_up_need>();

        qualityUpRule lastCfg = qualityUpRuleCfg.Ins.getHeraldryCfg(dataRef.quality, qualityLvl);
        if (lastCfg == null)
        {
            UnityEngine.Debug.LogError("生阶规则错误： " + dataRef.quality + "_" + qualityLvl);
            return null;
        }

        item_up_need cost = new item_up_need();
        cost.itemID = 1;
        cost.itemCount = lastCfg.coin_need;

        list.Add(cost);

        if (lastCfg.list_res != null)
            list.AddRange(lastCfg.list_res);
        else
            UnityEngine.Debug.LogError("纹章碎片配置错误");

        return list;
    }

    /// <summary>
    /// Returns 0 when the current rule is missing or has no next rule; otherwise it returns
    /// dataRef.quality.
    /// </summary>
    public int is_quality_top()
    {
        qualityUpRule lastCfg = qualityUpRuleCfg.Ins.getHeraldryCfg(dataRef.quality, qualityLvl);
        if (lastCfg == null)
        {
            UnityEngine.Debug.LogError("生阶规则错误： " + dataRef.quality + "_" + qualityLvl);
            return 0;
        }

        qualityUpRule curCfg = lastCfg.get_next_cfg_for_Heraldry();
        if (curCfg == null)
        {
            return 0;
        }

        return dataRef.quality;
    }

    public void exeample()
    {

        godEquipBase eb = new godEquipBase();
        List<god_equip_up_need> all_need = eb.getLvlUpNeed();//首先要吧这路需要啥资源格式化出来 
        int count = all_need.Count;
        for (int i = 0; i < count; i++)
        {
            god_equip_up_need data = all_need[i];//获取这个资源数据【物品id，资源数量】
            itemResourcesData item_res_data = itemDataDB.Ins.getItemResource(data.need_id);//找到这个物品的资源数据了
            int ccccc = dotaClient.Ins.theMe.ask_item_count_by_id(data.need_id);//获取当前身上的资源数量
            if (data.count <= ccccc)
			{
            }

        }
    }


}
