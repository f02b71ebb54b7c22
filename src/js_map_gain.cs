/*
 * Value type that gathers integer reward tallies and seven typed lists of gained items, roles and
 * equipment into one record; the lists stay null until initList creates them.
 */
using UnityEngine;
using System.Collections.Generic;


public struct js_map_gain
{
    public int fightLocalSort;
    public int coin;
    public int unionCoin;
    public int yzCoin;
    public int unionScore;
    public int merit;
    public int star;
    public int repute;
    public int soul;
    public List<js_map_over_role_detail> battleHeroList;
    public List<itemPackObj<itemBase>> itemList;
    public List<itemPackObj<itemResourcesData>> itemResourceList;
    public List<itemPackObj<itemResourcesData>> list_soul;
    public List<godEquipData> list_GodEquip;
    public List<normalRoleBase> list_baby_get;
    public List<NormalEquipDate> list_NormalEquip;
    /// <summary>
    /// Call this before adding to any list, since a new or default struct has null lists. Because
    /// this is a struct, copies made afterwards share the same list objects.
    /// </summary>
    public void initList()
    {
        this.battleHeroList = new List<js_map_over_role_detail>();
        this.itemList = new List<itemPackObj<itemBase>>();
        this.itemResourceList = new List<itemPackObj<itemResourcesData>>();
        this.list_soul = new List<itemPackObj<itemResourcesData>>();
        this.list_GodEquip = new List<godEquipData>();
        this.list_baby_get = new List<normalRoleBase>();
        this.list_NormalEquip = new List<NormalEquipDate>();
    }
}
