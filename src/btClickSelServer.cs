/*
 * Opens the server list. It copies every server from serverListMgr into the ServerList component,
 * resets the left page panel's scroll, and rebuilds one page button per range of servers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class btClickSelServer : MonoBehaviour
{
    public GameObject serverListUI;
    public GameObject serverLeftPages;

    public GameObject serverLeft_ui;

    ServerList serverList;

    /// <summary>
    /// The Y value of the clip range that the panel is reset to on each click.
    /// </summary>
    public float leftPageClipY = -22.66f;

    // Use this for initialization
    void Start()
    {
        serverList = serverListUI.GetComponent<ServerList>();

        
		
    }

	void OnClick()
	{
        SoundMag.Ins.Play("AUI4",false,PlayType.PT_Effect);
        // The list is rebuilt from scratch on every click, so repeated clicks do not duplicate
        // entries.
        serverList.serverListInfos.Clear();

        Dictionary<int, serverInfo> serverInfos = serverListMgr.Ins.dic_servers;

        foreach (KeyValuePair<int, serverInfo> serInfo in serverInfos)
        {
            serverList.serverListInfos.Add(serInfo.Value);
        }
        serverList.Index = 0;

        UIGrid uiGrid = serverLeftPages.GetComponent<UIGrid>();
        // Both the clip range and the panel position are reset, so the page column starts at its
        // initial scroll position.
        UIPanel uiPanel = serverLeftPages.transform.parent.GetComponent<UIPanel>();
        
        //UIFrid panel 归 位
        uiPanel.clipRange = new Vector4(0, leftPageClipY, uiPanel.clipRange.z, uiPanel.clipRange.w);
        Vector3 pos = uiPanel.transform.localPosition;
        pos.y = 0;
        uiPanel.transform.localPosition = pos;

        //销毁 子物体
        foreach (Transform child in serverLeftPages.transform)
        {
            // Object.Destroy is deferred to the end of the frame, so the old pages are still
            // children while the new ones are added.
            Object.Destroy(child.gameObject);
        }

        // Pages are built from the last index down. The page with the highest index gets the
        // smallest offset, one cell below the grid origin, and becomes the selected page.
        for (int i = serverList.maxIndex - 1; i >= 0; i--)
        {

            GameObject go = NGUITools.AddChild(uiGrid.gameObject, serverLeft_ui);

            go.transform.localPosition = new Vector3(0, (serverList.maxIndex - i) * -uiGrid.cellHeight, -10);

            ServerPage page = go.GetComponent<ServerPage>();
           
            // One-based server range shown on the page. For example, with count 10 and i 2 this
            // gives 21 to 30; with only 25 servers it is capped to 21~25.
            int index = serverList.count * i + 1;
            int index2 = index + (serverList.count - 1);
            if (index2 > serverList.serverListInfos.Count)
                index2 = serverList.serverListInfos.Count;
            page.SetInfo(index + "~" + index2 +  UIStringMag.inst.qu);
            page.mInfoIndex = i;
            if (i == serverList.maxIndex - 1)
            {
                ServerManager.Ins.selectPage = page;
                ServerManager.Ins.Index = i;
            }
        }
        uiGrid.repositionNow = true;

    }
}
