/*
 * Each gameModulebase registers itself with the lazily created ModuleMgr singleton when
 * constructed, and ModuleMgr.re_login_game later forwards the call to every registered module in
 * registration order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏基本模块类
/// </summary>
public class gameModulebase 
{

    public gameModulebase()
    {
        ModuleMgr.Ins.addSonModule(this);
    }

    public virtual void re_login_game()
    {

    }

    public virtual void init()
    {

    }

}


/// <summary>
/// 模块管理器
/// </summary>
public class ModuleMgr
{

    public List<gameModulebase> list_modules = new List<gameModulebase>();
  

    private static ModuleMgr _ins = null;

    public static ModuleMgr Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new ModuleMgr();
            }

            return _ins;
        }
    
    
    }

    /// <summary>
    /// 加载子模块
    /// </summary> 
    public void addSonModule(gameModulebase mod)
    {
        list_modules.Add(mod);
    }


    public void re_login_game()
    {
        // The count is read once, so modules added to the list during this loop are not visited in
        // this pass.
        int nCount = list_modules.Count;

        for (int i = 0; i < nCount; i++)
        {
            gameModulebase item = list_modules[i];
            item.re_login_game();
        }
    }


}
