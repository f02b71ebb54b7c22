/*
 * A server list button. Clicking it plays a sound, makes its server current in serverListMgr and
 * hides the selection panel. For status "4", initStatus swaps the background to a gray atlas and
 * greys the name label.
 */
using UnityEngine;
using System.Security.AccessControl;

/// <summary>
/// 选择服务器 服务器列表按钮 
/// </summary>
public class bt_server_info : MonoBehaviour
{
    /// <summary>
    /// 要隐藏的物体
    /// </summary>
    public GameObject target;

    public UILabel name;

    public UILabel status;
    public UISprite BG;

    public serverInfo theSerInfo;
    /// <summary>
    /// 点击服务器按钮后 会设定当前服务器信息
    /// </summary>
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
        // Turns the BoxCollider on or off, which decides whether NGUI delivers clicks to this
        // button.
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

        status.text =  _info;
        //item相应显示内容
        if (theSerInfo.status == "4")
        {
            UIAtlas grayAtlas = lgAtlasMag.transGrayAtlas(BG.atlas);
            BG.atlas = grayAtlas;

            // Prefixes an NGUI color tag to the current name, so SetServerName must run first, and
            // calling this twice adds the prefix twice.
            string _fenweri = name.text;
            name.text = "[9C9C9C]" + _fenweri;
        }
    }
}
