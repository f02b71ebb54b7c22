/*
 * Shows one page of the server list in a grid and refreshes the data every three minutes. setData
 * fills serverListInfos from serverListMgr on first use, reverses it, then rebuilds the grid for
 * the current page. Update copies the page number and the selected tab from the ServerManager
 * singleton, so pages change through ServerPage clicks. Setting Index clears the old tab highlight
 * and redraws the page.
 */
using UnityEngine;
using System.Collections.Generic;
public class ServerList : MonoBehaviour
{
	//服务器最大显示数量
	public int count = 10;
	//服务器列表
	public List<serverInfo> serverListInfos = new List<serverInfo> ();
	public UIGrid grid;
	protected int index;			// 默认列表分页
	public int maxIndex;			// 最大列表页数
	public GameObject server_ui;	// 服务器分页预制对象

	public ServerPage selectPage;
	public GameObject bg_dark;

	public static ServerList ins;
 	private GameObject target;
		
	private float RefreshDataTime=180.0f;
	private float time ;
	/// <summary>
	/// Set once a refresh is requested; while it is true, Update stops counting down.
	/// </summary>
	public bool isBeginCallBack=false;
	
	void Awake ()
	{
		ins = this;
		time = RefreshDataTime;
	}

	void CloseServerList(GameObject go)
	{
		target = GameObject.Find ("Panel_SelServer");
		target.SetActive (false);
	}

	public void Update ()
	{
		//三分钟刷新一次数据
		if(time<=0)
		{
			// Adding the period keeps any overshoot, so -0.02 becomes 179.98.
			time+=RefreshDataTime;
			ReFresh();
			isBeginCallBack = true;
		}
		else if(!isBeginCallBack)
		{
			time -= Time.deltaTime;
		}
		//设置选中效果
		if (this.Index != ServerManager.Ins.Index) {
			Index = ServerManager.Ins.Index;
			//设置选中的背景效果
			selectPage = ServerManager.Ins.selectPage;
			// Runs whenever the index differs from ServerManager's, which also covers the first
			// frame when the two start apart.
			selectPage.IsChecked = true;
		}
	}

	
						  // 设置当前页
	public int Index {
		get { return index; }
		set {
			int preIndex = value;
			// value and index are compared before index changes, so the old tab is unchecked only
			// on a real page change.
			if (index != preIndex && selectPage != null) {
				//委托函数，将之前的选中效果去掉
				selectPage.IsChecked = false;
			}
			index = value;
			//设置数据
			setData ();
		}
	}

	public void ReFresh ()
	{
		serverListInfos.Clear (); 
		Loading.Ins.StartLoading(); 
		configVerifyMgr.Ins.ask_net_config(); 
	}
	
	public void setData()
	{
		// A list that is still filled is reused. ReFresh empties it so that the next setData
		// reloads it.
		if (serverListInfos.Count <= 0) {
			//第一次读取数组列表
			Dictionary<int,serverInfo> tempDics = serverListMgr.Ins.dic_servers;//从服务器管理读取服务器列表
			foreach (KeyValuePair<int,serverInfo> temp in tempDics) {
				serverListInfos.Add (temp.Value); 		//将数据添加到列表中
			} 
			serverListInfos.Reverse (); 				//将数组的顺序颠倒
		} 	 
		//清除该服务器下面的子对象
		foreach( Transform child in grid.transform )
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		// The page count rounds up: 23 servers at 10 per page give 2 + 1 = 3 pages.
		int v = serverListInfos.Count % count > 0 ? 1 : 0;
		maxIndex = serverListInfos.Count / count + v;

		serverListMgr.Ins.grid = grid;

		// For example, page 2 with 23 servers starts at 20, and its end is clamped from 30 to 23.
		int end = (index + 1) * count;
		//结束位置的数组值大于最大
		if (end > serverListInfos.Count)	end = serverListInfos.Count;
		int num = 0;
		//从0开始，一直加至最开始服务器列表的时候
		for (int i = index * count; i < end; i++) {
 			// Reads the page slice from its end backwards, so with start 20 and end 23 the items
 			// shown are 22, 21 and 20.
 			serverInfo tempSer = serverListInfos [end - 1 - num]; 	//将最下面到最上面的服务器顺着读取
			GameObject go = (GameObject)Instantiate (server_ui, Vector3.zero, Quaternion.identity); 	//实例化服务器列表对象    
			bt_server_info bt = go.GetComponentInChildren <bt_server_info> ();	//挂载读取服务器列表shell层控制
			bt.theSerInfo = tempSer;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			// num fills rows of maxPerLine cells from left to right, and each new row moves down
			// by cellHeight.
			go.transform.localPosition = new Vector3 (num % grid.maxPerLine * grid.cellWidth, num / grid.maxPerLine * -grid.cellHeight, -10);
			//设置该服务器的名字
			bt.SetServerName (tempSer.getName()); 
			bt.initStatus ();
			num++;
		}
 	}
}
