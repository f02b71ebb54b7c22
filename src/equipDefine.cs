/// <summary>
/// Holds shared equipment constants: slot and quality enums, plus static tables of display names
/// and UI sprite names that callers index with small integers. The quality frame tables put a
/// generic frame at index 0 and tiers White to Gold at indices 1 to 6, which line up with the
/// equip_quality_type values pure to gold. Some tables add an empty-slot sprite at index 7 and
/// others stop at 6. Nothing here checks bounds, so an index past an array's length throws.
/// </summary>
public class equipDefine
{
    public enum equip_pos
    {
        ep_none,
        ep_weapons = 1, //武器 
        ep_clothes = 2,//衣服 
        ep_helmet = 3,//帽子 
        ep_necklace = 4,//项链 
        ep_ring = 5, //戒指 
        ep_shoes = 6,
        /// <summary>
        /// ep_count equals ep_shoes (6), the highest slot value, so it works as an inclusive upper
        /// bound: the valid slots run from 1 to 6.
        /// </summary>
        ep_count = ep_shoes,
    }

    public enum equip_quality_type
    {
        eqt_none,
        eqt_pure = 1, //白 
        eqt_greed =2, //绿 
        eqt_blue = 3,  //蓝
        eqt_violet =4,  //紫 
        eqt_orange =5,  //橙 
        eqt_gold=6,
        /// <summary>
        /// eqt_count equals eqt_orange (5), so it stops below eqt_gold (6); a loop bounded by
        /// eqt_count covers pure to orange only.
        /// </summary>
        eqt_count = eqt_orange,
    }

    /// <summary>
    /// Chinese property display names, 38 in all; the first entry is blank, so the named entries
    /// run from index 1 to 37.
    /// </summary>
    static public string[] prop_descrip_cn = new string[] { "", "生命值", "生命恢复", "魔法值" ,"魔法恢复" ,"白天视野" ,"晚上视野" 
									    ,"转身速度" ,"移动速度", "物防穿透","魔防穿透", "攻击", "不能攻击","攻击速度", "爆击加成", "爆击等级"
									    ,"物防","魔防","闪避等级","生命窃取","护盾","伤害类型","角色等级","角色品质"
                                        ,"射程","警戒范围","AI范围","视野范围","停顿警戒攻击方式","是否为射击攻击类型"
                                        ,"力量","敏捷","智力","耐力","生命恢复百分比","抗性","施法加速","法术"};
    /// <summary>
    /// Seven entries kept in step with hero_type_spirite; in both arrays, indices 0 and 1 hold the
    /// same value.
    /// </summary>
    static public string[] hero_type_name = new string[] { "战士", "战士", "法师", "射手", "刺客", "护卫", "辅助" };
    /// <summary>
    /// Index 0 is a generic head sprite; indices 1 to 6 come in male and female pairs for Hero0,
    /// Hero1 and Hero2.
    /// </summary>
    static public string[] Hero_Big_Head = new string[]{"UI_Icon_Headpic",
        "UI_Icon_Headpic_Hero0_M_Big",
        "UI_Icon_Headpic_Hero0_F_Big",
        "UI_Icon_Headpic_Hero1_M_Big",
        "UI_Icon_Headpic_Hero1_F_Big",
        "UI_Icon_Headpic_Hero2_M_Big",
        "UI_Icon_Headpic_Hero2_F_Big"};//头像
    /// <summary>
    /// Index 0 is the generic background and index 7 an empty-slot variant; the other eight-entry
    /// quality tables use the same layout.
    /// </summary>
    static public string[] HeroQuality_Head_Bottom = new string[] {"UI_Icon_Frame_BG",
        "UI_Icon_HeropicFrame_BG_White","UI_Icon_HeropicFrame_BG_Green","UI_Icon_HeropicFrame_BG_Blue",
        "UI_Icon_HeropicFrame_BG_Purple","UI_Icon_HeropicFrame_BG_Orange","UI_Icon_HeropicFrame_BG_Gold",
        "UI_Icon_HeropicFrame_BG_Empty"};//背景 (底板)
    static public string[] HeroQuality_Head_Edge = new string[] {"UI_Icon_Frame","UI_Icon_HeropicFrame_White",
        "UI_Icon_HeropicFrame_Green","UI_Icon_HeropicFrame_Blue","UI_Icon_HeropicFrame_Purple","UI_Icon_HeropicFrame_Orange",
        "UI_Icon_HeropicFrame_Gold","UI_Icon_HeropicFrame_Empty"};//边框
    /// <summary>
    /// Only seven entries and no empty variant, so index 7 is out of range here. The same holds for
    /// HeroQuality_Head_BG_Bottom, InventoryQuality_Head_Edge and both skill tables.
    /// </summary>
    static public string[] HeroQuality_Head_BG_Edge = new string[] {"UI_Icon_Frame","UI_Icon_HeropicFrame_White",
        "UI_Icon_HeropicFrame_Green","UI_Icon_HeropicFrame_Blue","UI_Icon_HeropicFrame_Purple","UI_Icon_HeropicFrame_Orange",//有底板英雄边框
        "UI_Icon_HeropicFrame_Gold"};
    static public string[] HeroQuality_Head_BG_Bottom = new string[] {"UI_Icon_Frame_BG",
        "UI_Icon_HeropicFrame_BG_White","UI_Icon_HeropicFrame_BG_Green","UI_Icon_HeropicFrame_BG_Blue",//有底板英雄底板
        "UI_Icon_HeropicFrame_BG_Purple","UI_Icon_HeropicFrame_BG_Orange","UI_Icon_HeropicFrame_BG_Gold"};

    static public string[] InventoryQuality_Head_Bottom = new string[] {"UI_Icon_Frame_BG",
        "UI_Icon_ItemsFrame_BG_White","UI_Icon_ItemsFrame_BG_Green","UI_Icon_ItemsFrame_BG_Blue",
        "UI_Icon_ItemsFrame_BG_Purple","UI_Icon_ItemsFrame_BG_Orange","UI_Icon_ItemsFrame_BG_Gold",
        "UI_Icon_ItemsFrame_BG_Empty"};//背景 (底板)
    static public string[] InventoryQuality_Head_Edge = new string[] {"UI_Icon_Frame","UI_Icon_ItemsFrame_White","UI_Icon_ItemsFrame_Green","UI_Icon_ItemsFrame_Blue","UI_Icon_ItemsFrame_Purple",
        "UI_Icon_ItemsFrame_Orange","UI_Icon_ItemsFrame_Gold"};//边框

    static public string[] SoulQuality_Head_Edge = new string[] {"UI_Icon_Frame","UI_Icon_SoulFrame_White",
        "UI_Icon_SoulFrame_Green","UI_Icon_SoulFrame_Blue","UI_Icon_SoulFrame_Purple","UI_Icon_SoulFrame_Orange",
        "UI_Icon_SoulFrame_Gold","UI_Icon_SoulFrame_Empty"};//边框

    /// <summary>
    /// Tiers 1 to 6 reuse the hero background sprites; only index 7 uses a soul-specific sprite.
    /// </summary>
    static public string[] SoulQuality_Head_Bottom = new string[] {"UI_Icon_Frame_BG",
        "UI_Icon_HeropicFrame_BG_White",
        "UI_Icon_HeropicFrame_BG_Green",
        "UI_Icon_HeropicFrame_BG_Blue",
        "UI_Icon_HeropicFrame_BG_Purple",
        "UI_Icon_HeropicFrame_BG_Orange",
        "UI_Icon_HeropicFrame_BG_Gold",
        "UI_Icon_SoulFrame_BG_NQ"};//背景 (底板)
    
    static public string[] SkillQuality_Head_Edge = new string[] {"UI_Icon_Frame",
        "UI_Icon_SkillFrame_White",
        "UI_Icon_SkillFrame_Green",
        "UI_Icon_SkillFrame_Blue",
        "UI_Icon_SkillFrame_Purple",
        "UI_Icon_SkillFrame_Orange",
        "UI_Icon_SkillFrame_Gold"};//边框

    /// <summary>
    /// Holds the same frame sprites as SkillQuality_Head_Edge, not background sprites.
    /// </summary>
    static public string[] SkillQuality_Head_Bottom = new string[] {"UI_Icon_Frame",
        "UI_Icon_SkillFrame_White",
        "UI_Icon_SkillFrame_Green",
        "UI_Icon_SkillFrame_Blue",
        "UI_Icon_SkillFrame_Purple",
        "UI_Icon_SkillFrame_Orange",
        "UI_Icon_SkillFrame_Gold" };

    
    static public string[] hero_type_spirite = new string[] { "UI_Icon_Character_Str", "UI_Icon_Character_Str", "UI_Icon_Character_Int", "UI_Icon_Character_Arc", "UI_Icon_Character_Ass", "UI_Icon_Character_Def", "UI_Icon_Character_Sup" };
    static public string[] InventoryItem_Icon = new string[] { "UI_Icon_Inventory", "UI_Icon_Currency_LotOfGoldCoin", "UI_Icon_Currency_LotOfGem", "UI_Icon_Currency_LotOfFame", "UI_Icon_Currency_LotOfCredit", "UI_Icon_Currency_LotOfSoul" };
    /// <summary>
    /// Seven entries against six in InventoryItem_Icon. Indices 1 to 4 are alpha variants of the
    /// same currencies, index 5 uses a different soul sprite, and index 6 exists only here.
    /// </summary>
    static public string[] CurrencyItem_Icon = new string[] { "UI_Icon_Currency", "UI_Icon_Currency_LotOfGoldCoin_Alpha", "UI_Icon_Currency_LotOfGem_Alpha", "UI_Icon_Currency_LotOfFame_Alpha", "UI_Icon_Currency_LotOfCredit_Alpha", "UI_Icon_Currency_Soul", "UI_Icon_Currency_Chocolate" };
    /// <summary>
    /// Edge and background pairs with two entries each: index 0 is generic and index 1 is the NQ
    /// item frame.
    /// </summary>
    static public string[] Item_Icon_Edge = new string[] { "UI_Icon_Frame", "UI_Icon_ItemsFrame_NQ" };
    static public string[] Item_Icon_Bottom = new string[] { "UI_Icon_Frame_BG", "UI_Icon_ItemsFrame_BG_NQ" };
} 
