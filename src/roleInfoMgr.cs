/*
 * A lazily created singleton that holds up to two theMeInfo records, one per ShowInfoRoleType_
 * value, indexed by that value minus one.
 */
using UnityEngine;
public class roleInfoMgr 
{
    public theMeInfo[] list_info;

    private static roleInfoMgr _ins = null;
    /// <summary>
    /// The first access creates the instance and runs init, so the array exists before any add or
    /// get.
    /// </summary>
    public static roleInfoMgr Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new roleInfoMgr();
                _ins.init();
            }
            return _ins;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        list_info = new theMeInfo[2];

        list_info[0] = null;
        list_info[1] = null;
    }
    /// <summary>
    /// 存储一个角色的个人信息
    /// </summary>
    /// <param name="info"></param>
    public void addRoleInfo(theMeInfo info)
    {
        // ShowType 1 goes to slot 0 and ShowType 2 to slot 1, and a new record replaces the old
        // one. Any other value is outside the array and throws.
        list_info[(int)info.ShowType - 1] = info;
    }
    /// <summary>
    /// 读取角色的个人信息
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public theMeInfo getRoleInfo(ShowInfoRoleType_ type)
    {
        int _index = (int)type - 1; 
        return list_info[_index];
    }
    /// <summary>
    /// 更新所有已有角色的个人信息
    /// </summary>
    public void updateAllInfo()
    {
        // Empty slots are skipped.
        for (int i = 0; i < 2; i++)
        {
            if (list_info[i] != null)
            {
                list_info[i].updateInfo();
            }
        }
    }

	void Start () 
    {
	}
	
	void Update () {
	
	}
}
