/*
 * A clickable page tab whose highlight object follows IsChecked. A click checks the tab and
 * records its page number and itself in the lazily created ServerManager, which ServerList reads
 * every frame.
 */
using UnityEngine;

public class ServerPage : MonoBehaviour
{
	//激活对象，选中状态背景
	public GameObject mActive;
	//是否选中
	private bool isChecked;
	//标题的文字
	public UILabel mTitle;
	//数组中的位置
	public int mInfoIndex;

	//设置服务器标题
	public void SetInfo (string str)
	{
		mTitle.text = str;
	}

	//点击函数
	void OnClick ()
	{ 
		Debug.Log ("serverPage Click");
		IsChecked = true; 
		ServerManager.Ins.Index = mInfoIndex;
		//传递选中效果
		ServerManager.Ins.selectPage = this;
	}
	public bool IsChecked {
		get { return isChecked; }
		set {
			isChecked = value;
			// The highlight always mirrors the flag.
			mActive.SetActive (isChecked);
		}
	}
}

public class ServerManager
{
	public static ServerManager ins;
	public static ServerManager Ins {
		get {
			if (ins == null) {
				ins = new ServerManager ();
			}
			return ins;
		}
	}
	public int Index;
	public ServerPage selectPage;
}
