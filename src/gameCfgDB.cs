/*
 * Each new instance adds itself to a shared static list, so every registered config can be reached
 * for re_login_game.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏内置　的数据
/// </summary>
public class gameCfgDB
{
    public gameCfgDB()
    {
        list_total_cfg.Add(this);
    }

    public static List<gameCfgDB> list_total_cfg = new List<gameCfgDB>();

    public virtual  void re_login_game()
    {

    }

}
