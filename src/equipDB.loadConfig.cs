using Mono.Data.Sqlite;

public partial class equipDB
{
    /// <summary>
    /// Reads the equipment (table equip: id, quality, pos, name, fbxName, icon "atlas,sprite", strStamina,
    /// strStrength, strAgile, strWit and the two props' params "base,qModify,lvlModify", prop_type1,
    /// prop_type2, str_q_up_item1..3 "item,count", quality_up_to_id 0 at the top), each finished by
    /// initEquipData and registered by addEquip; then what raising them costs in equipConfig: the slot
    /// and quality weights (equip_wight: six numbers each), the coin of each level (equip_lvlup: lvl,
    /// coin) and the materials of each slot and quality (equip_quality_need: pos, qua, five
    /// "item,count", "0" for none). Then the heroes' equipment (normal_equip: id, name, icon, quality, type,
    /// job, prop, sell), finished by InitData and registered by addNormalEquipDate; the coin of each of its
    /// levels (normal_equip_lvlup: lvl, coin) in NormalEquipSys.LvlCoin, and its star rules (normal_equip_star:
    /// quality, star, star_limit, material "item,count" or "0", mofy) in qualityUpRuleCfg.list_normalEquip. Then the
    /// heraldry's crests (heraldry: id, name, icon, describe, lvl_need, skill_id, pos1..pos4 the parts' real_id,
    /// texiao, txxiao_limian), finished by init and registered by addHeraldryData, and their parts (god_equip: id, name,
    /// icon, quality, describe, real_id, lvl_limit, lvlup_coin, lvlup_item, lvl_per, proptype, sell_coin,
    /// quality_need), finished by initDate in addGodEquipData; and the chance of each quality stage of theirs
    /// (heraldry_quality_up: qua_lvl, per) in QualityUpLv.
    /// </summary>
    public void loadConfig(DbAccess db)
    {
        SqliteDataReader sqReader = db.ReadFullTable("equip");
        while (sqReader.Read())
        {
            equipData e = UnityEngine.ScriptableObject.CreateInstance<equipData>();
            e.id = sqReader.GetInt32(0);
            e.quality = (equipDefine.equip_quality_type)sqReader.GetInt32(1);
            e.pos = (equipDefine.equip_pos)sqReader.GetInt32(2);
            e.name = sqReader.GetString(3);
            e.fbxName = sqReader.GetString(4);
            e.icon = sqReader.GetString(5);
            e.strStamina = sqReader.GetString(6);
            e.strStrength = sqReader.GetString(7);
            e.strAgile = sqReader.GetString(8);
            e.strWit = sqReader.GetString(9);
            e.prop_type1 = (xdRolePropSpc.enuXdRoleProp)sqReader.GetInt32(10);
            e.str_prop1_param = sqReader.GetString(11);
            e.prop_type2 = (xdRolePropSpc.enuXdRoleProp)sqReader.GetInt32(12);
            e.str_prop2_param = sqReader.GetString(13);
            e.str_q_up_item1 = sqReader.GetString(14);
            e.str_q_up_item2 = sqReader.GetString(15);
            e.str_q_up_item3 = sqReader.GetString(16);
            e.quality_up_to_id = sqReader.GetInt32(17);
            e.initEquipData();
            addEquip(e);
        }
        sqReader.Dispose();
        sqReader.Close();

        equipConfig cfg = equipConfig.Ins;
        sqReader = db.ReadFullTable("equip_wight");
        if (sqReader.Read())
        {
            cfg.equip_wight_type = sqReader.GetString(0);
            cfg.equip_wight_qua = sqReader.GetString(1);
            cfg.initWight();
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("equip_lvlup");
        while (sqReader.Read())
        {
            equipLvlUpCfg lvlup = new equipLvlUpCfg();
            lvlup.lvl = sqReader.GetInt32(0);
            lvlup.coin = sqReader.GetInt32(1);
            cfg.addLvlup(lvlup);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("equip_quality_need");
        while (sqReader.Read())
        {
            cfg.readConfigQua(sqReader.GetInt32(0), sqReader.GetInt32(1), sqReader.GetString(2), sqReader.GetString(3),
                sqReader.GetString(4), sqReader.GetString(5), sqReader.GetString(6));
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("normal_equip");
        while (sqReader.Read())
        {
            NormalEquipDate ne = new NormalEquipDate();
            ne.id = sqReader.GetInt32(0);
            ne.name = sqReader.GetString(1);
            ne.icon = sqReader.GetString(2);
            ne.quality = sqReader.GetInt32(3);
            ne.Etype = (EquipType)sqReader.GetInt32(4);
            ne.JobType = sqReader.GetString(5);
            ne.proptype = sqReader.GetString(6);
            ne.Sell_Coin = sqReader.GetString(7);
            ne.InitData();
            addNormalEquipDate(ne);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("normal_equip_lvlup");
        while (sqReader.Read())
        {
            NormalEquipSys.Ins.LvlCoin[sqReader.GetInt32(0)] = sqReader.GetInt32(1);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("normal_equip_star");
        while (sqReader.Read())
        {
            NormalEquipUpStar rule = new NormalEquipUpStar();
            rule.quality = sqReader.GetInt32(0);
            rule.star = sqReader.GetInt32(1);
            rule.star_limit = sqReader.GetInt32(2);
            string[] material = sqReader.GetString(3).Split(',');
            if (material.Length == 2)
            {
                rule.NeedMaterial = new NormalEquipMaterial();
                rule.NeedMaterial.MaterialId = int.Parse(material[0]);
                rule.NeedMaterial.Count = int.Parse(material[1]);
            }
            rule.mofy = sqReader.GetFloat(4);
            qualityUpRuleCfg.Ins.list_normalEquip.Add(rule);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("heraldry");
        while (sqReader.Read())
        {
            heraldryData h = new heraldryData();
            h.id = sqReader.GetInt32(0);
            h.name = sqReader.GetString(1);
            h.icon = sqReader.GetString(2);
            h.describe = sqReader.GetString(3);
            h.lvl_need = sqReader.GetInt32(4);
            h.skill_id = sqReader.GetInt32(5);
            h.pos1 = sqReader.GetInt32(6);
            h.pos2 = sqReader.GetInt32(7);
            h.pos3 = sqReader.GetInt32(8);
            h.pos4 = sqReader.GetInt32(9);
            h.texiao = sqReader.GetString(10);
            h.txxiao_limian = sqReader.GetString(11);
            addHeraldryData(h);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("god_equip");
        while (sqReader.Read())
        {
            godEquipData g = new godEquipData();
            g.id = sqReader.GetInt32(0);
            g.name = sqReader.GetString(1);
            g.icon = sqReader.GetString(2);
            g.quality = sqReader.GetInt32(3);
            g.describe = sqReader.GetString(4);
            g.real_id = sqReader.GetInt32(5);
            g.lvl_limit = sqReader.GetInt32(6);
            g.lvlup_coin = sqReader.GetString(7);
            g.lvlup_item = sqReader.GetString(8);
            g.lvl_per = sqReader.GetFloat(9);
            g.proptype = sqReader.GetString(10);
            g.sell_coin = sqReader.GetString(11);
            g.quality_need = sqReader.GetString(12);
            addGodEquipData(g);
        }
        sqReader.Dispose();
        sqReader.Close();

        sqReader = db.ReadFullTable("heraldry_quality_up");
        while (sqReader.Read())
        {
            addQualityUplv(sqReader.GetInt32(1));
        }
        sqReader.Dispose();
        sqReader.Close();
    }
}
