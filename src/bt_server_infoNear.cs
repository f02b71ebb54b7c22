/*
 * A single button that shows the current server. Start loads the server from serverListMgr, sets
 * the name, then runs initStatus. Clicking reselects the server and hides the selection panel. For
 * status "4" it greys the name and disables its own collider, without changing the atlas.
 */
using UnityEngine;
using System.Security.AccessControl;

/// <summary>
/// 玩家出生时，选择服务器
/// </summary>
public class bt_server_infoNear : MonoBehaviour
{
    /// <summary>
    /// 要隐藏的物体
    /// </summary>
    public GameObject target;

    public UILabel name;

    public UILabel status;
    public UISprite BG;

    public serverInfo theSerInfo;
    void Start()
    {
        // SetServerName runs before initStatus because the maintenance branch prefixes the
        // existing name text.
        theSerInfo = serverListMgr.Ins.getCurServer();
        SetServerName(theSerInfo.name);
        initStatus();
    }
    void OnClick()
    {
        SoundMag.Ins.Play("AUI5", false, PlayType.PT_Effect);
        Debug.Log("服务器信息 name:  " + theSerInfo.name);
        serverListMgr.Ins.setCurServerID(theSerInfo.id);

        //关闭 
        target = GameObject.Find("Panel_SelServer");
        target.SetActive(false);
    }

    /// <summary>
    /// 设置服务器名称
    /// </summary>
    /// <param name="sName"></param>
    public void SetServerName(string sName)
    {
        name.text = sName;
    }
    /// <summary>
    /// 禁用按钮
    /// </summary>
    /// <param name="state"></param>
    public void enable(bool state)
    {
        BoxCollider col = GetComponent<BoxCollider>();
        col.enabled = state;
    }
    /// <summary>
    /// 初始化服务器状态
    /// </summary>
    public void initStatus()
    {
        if (theSerInfo == null)
        {
            Debug.LogError("初始化服务器列表错误");
            return;
        }
        string _info = theSerInfo.getStatusName();

        status.text = _info;
        //item相应显示内容
        if (theSerInfo.status == "4")
        {
            string _fenweri = name.text;
            name.text = "[9C9C9C]" + _fenweri;
            // With the collider disabled, this button no longer receives clicks.
            enable(false);
        }
    }
}
