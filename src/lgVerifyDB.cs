/*
 * Checks each config database zip in the cache against the MD5 the server lists for it, and
 * downloads any that differ. CheckNextDB walks configVerifyMgr's list in order. CheckAddSaveDB
 * hashes the cached file and, on a mismatch, starts a coroutine download. The downloaded WWW
 * reaches GetFile through SendMessage. GetFile saves and rehashes the file, then either retries
 * once or resumes CheckNextDB. When every entry matches, it closes the loading view, shows the
 * login window and changes the main state to Changestate. CheckDBId, fileName and the Error flag
 * are shared across these calls.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;	//验证库相关
using System.Collections;

public class lgVerifyDB : MonoBehaviour
{
	public string DBurl = "http://172.16.1.7/dotatest/goddess/configFiles/";
	public string Changestate = "firstBoardState";
	/// <summary>
	/// Index into DBconfigS of the entry being checked. StartVerifyDB sets it to -1 so the first
	/// increment lands on 0.
	/// </summary>
	private int CheckDBId;
	/// <summary>
	/// Once set, CheckNextDB, CheckAddSaveDB, GetFile, GetStrMd5 and GetThisFileByUrl all return at
	/// once.
	/// </summary>
	bool Error=false;
	/// <summary>
	/// Allows one re-download after a hash mismatch. Each first download sets it, and issuing the
	/// retry clears it.
	/// </summary>
	bool CanDownOnceMore=false;
	
	private FileInfo finfo;
	private FileStream stream;
	byte[] hashValue;  
	System.Collections.Generic.List<configInfo> DBconfigS =new System.Collections.Generic.List<configInfo>();
	/// <summary>
	/// Set by CheckAddSaveDB and read by GetFile when saving. A download is saved under the name of
	/// the most recently checked entry.
	/// </summary>
	string fileName = "//dota_config.db";
	WWW www;
	bool DownDB = false;
	public UILabel DownDBLabel;
	float prog = 0;
	/// <summary>
	/// An empty url or changestate keeps the current field value. The label and config list are set
	/// before CheckNextDB because the first check may start a download that drives the label.
	/// </summary>
	public void StartVerifyDB(string url , string changestate)
	{
		
		if(url != string.Empty){
			DBurl = url;
		}
		if(changestate != string.Empty){
			Changestate = changestate;
		}
		DownDBLabel = Loading.Ins.LoadDBLab;
		GetDBConfig();
		Loading.Ins.openLoadingVersion();
		 UICollector.Ins.SetShowLogin_Window(false);
		CheckDBId = -1;
		CheckNextDB();
	}
	
	public void EndVerifyDB()
	{
		
	}
	
	
	
	
	void GetDBConfig()
	{
		DBconfigS = configVerifyMgr.Ins.list_cfg;
	}
	
	/// <summary>
	/// Skips every entry whose cached zip already matches, and stops at the first that needed a
	/// download, leaving CheckDBId on it for GetFile. Example with three entries: index 0 matches,
	/// the index moves to 1, index 1 mismatches and breaks, and the index stays 1. GetFile's later
	/// call then moves it to 2.
	/// </summary>
	void CheckNextDB()
	{
		if (Error ==true)
		{
			return;
		}
		CheckDBId++; //取出一个
		while (CheckDBId < DBconfigS.Count )
		{
			
			string ConfigId = DBconfigS[CheckDBId].no;
			string serDBmd5 = DBconfigS[CheckDBId].zipMd5;
			
			bool DBOver =CheckAddSaveDB( ConfigId, serDBmd5);
			
			if (DBOver ==false) //下载的
			{
				break;
			}
			CheckDBId++; //取出一个
		}
		//配置读取完了
		if(CheckDBId >= DBconfigS.Count )
		{
			// Reached only once the index has passed the last entry, so the list and file handles
			// are dropped before leaving.
			DBconfigS =null;
			finfo = null;
			stream = null;
			hashValue = null;
			
			Loading.Ins.closeLoadingVersion();
			UICollector.Ins.SetShowLogin_Window(true);
			dotaClient.Ins.mainState.changeState(Changestate);//跳到下个状态
			
			
		}
		
		
	}

	/// <summary>
	/// Returns true only when the cached hash is non-empty and equals the server MD5, ignoring
	/// case. Otherwise it starts a download and returns false.
	/// </summary>
	bool CheckAddSaveDB(string ConfigId , string serDBmd5  )
	{
		if (Error ==true)
		{
			return false;
		}
		bool OverFile = false;
		
		fileName = configVerifyMgr.Ins.getConfigFullName(ConfigId);
		
		string localDBfile = Application.temporaryCachePath + "//" + fileName +  ".zip";	
		Debug.LogError("本地地址为：　" + fileName);
		// Rejects names that resolve outside the cache folder, for example through ".." segments.
		// It then aborts verification and still moves to the next state.
		if (!IsInCacheFolder(localDBfile))
		{
			Debug.LogError("CheckAddSaveDB() invalid file name = " + fileName);
			Error =true;
			Loading.Ins.closeLoadingVersion();
			UICollector.Ins.SetShowLogin_Window(true);
			dotaClient.Ins.mainState.changeState(Changestate);//跳到下个状态
			return false;
		}
		string locDBmd5 =GetStrMd5(localDBfile); //获取到本地需要验证的数据库的MD5值
		if(locDBmd5 != string.Empty &&  string.Compare(locDBmd5,serDBmd5,true) == 0   )
		{
			OverFile =true;
		}
		else
		{
			CanDownOnceMore = true;
			int RandID = UnityEngine.Random.Range(1000, 7777);
            // The server MD5 is appended as the query string, so the URL changes whenever the
            // expected content changes.
            string url = DBurl + ConfigId.ToString() + "/" + fileName + ".zip?" + serDBmd5;
            GetThisFileByUrl(url , this.gameObject ,"GetFile");
		}
		
		return OverFile;
		
	}
	
	/// <summary>
	/// Callback for GetThisFileFromServer. On a WWW error it only logs. Otherwise it overwrites the
	/// cached zip and compares its hash with the current entry's zipMd5.
	/// </summary>
	void GetFile(WWW thiswww)
	{
		if(Error ==true)
		{
			return ;
		}
		// Check for any error
		if (thiswww.error != null)
		{
			 Debug.LogError("GetFile() thiswww.error = " + thiswww.error);
		}
		else{

			
			string savePath = Application.temporaryCachePath + "//" + fileName + ".zip";
			byte[] rawData = thiswww.bytes;
			
			if(File.Exists(savePath))
			{
				File.Delete(savePath);
			}
			
			File.WriteAllBytes(savePath,rawData);	
			Debug.LogError("保存文件为：　"+savePath);
			
			string strMd5 = GetStrMd5(savePath);
			if(dotaClient.Ins.isTestDB)
			{
				
				Debug.LogError("GetFile() strMd5 = " + strMd5 + " DBconfigS[CheckDBId].md5" + DBconfigS[CheckDBId].zipMd5);
			}
			if(string.Compare(strMd5, DBconfigS[CheckDBId].zipMd5, true) != 0)
			{
				Debug.LogError("比较ｍｄ５　１　：　" +strMd5+"md52 ::" + DBconfigS[CheckDBId].zipMd5);
				Debug.LogError("Compare.error = ");
				
				if(CanDownOnceMore)
				{
					CanDownOnceMore = false;
					int RandID = UnityEngine.Random.Range(1000, 7777111);
                    string url = DBurl + DBconfigS[CheckDBId].no.ToString() + "/" + fileName + ".zip?" + DBconfigS[CheckDBId].zipMd5;
                    GetThisFileByUrl(url , this.gameObject , "GetFile");
				}
			}
			else{
				// Hash matched, so checking resumes from the entry after CheckDBId.
				CheckNextDB();
			}
			
		}	
		
	}
	
	
	
	private bool IsInCacheFolder(string path)
	{
		// The trailing separator stops a sibling folder from passing the prefix test. For example,
		// with base "/c/cache/", the path "/c/cacheX/a.zip" fails.
		string baseDir = Path.GetFullPath(Application.temporaryCachePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath(path);
		return fullPath.StartsWith(baseDir, System.StringComparison.Ordinal);
	}
	
	/// <summary>
	/// Returns uppercase hex, two characters per hash byte. It returns an empty string if the file
	/// is missing or Error is set. The read-only attribute is cleared before opening. An
	/// IOException sets Error and jumps to the next state.
	/// </summary>
	public string GetStrMd5(string directory)
	{
		if (Error==true)
		{
			return string.Empty;
		}
		string strMd5 = string.Empty;
		finfo = new FileInfo(directory);
		if (finfo.Exists)
		{
			(finfo as FileSystemInfo).Attributes = FileAttributes.Normal;
		}
		if (File.Exists(directory))
		{
			
			try
			{
				
				stream = File.Open(directory, FileMode.Open, FileAccess.Read);
				MD5 md5 = MD5.Create();
				stream.Position=0 ;
				hashValue = md5.ComputeHash(stream);
				for (int i = 0; i < hashValue.Length; i++)
				{
					strMd5 += string.Format("{0:X2}", hashValue[i]);
				}
				stream.Close();
			}
			catch(System.IO.IOException)
			{
				Error =true;
				Loading.Ins.closeLoadingVersion();
				UICollector.Ins.SetShowLogin_Window(true);
				dotaClient.Ins.mainState.changeState(Changestate);//跳到下个状态
				
			}
			
		}
		return strMd5;
	}
	
	
	public void GetThisFileByUrl(string url , GameObject CB_Obj , string CB_fun)
	{
		if(Error ==true)
		{
			return;
		}
		StartCoroutine(GetThisFileFromServer(url , CB_Obj , CB_fun));
		
	}
	public void SaveFile(string directory, byte[] data)
	{
		if(  File.Exists(directory))
		{
			File.Delete(directory);
		}
		File.WriteAllBytes(directory, data);		
	}
	
	/// <summary>
	/// Shows the label at 0%, yields until the WWW finishes, then hides the label. It hands the WWW
	/// to the method named CB_fun on CB_Obj.
	/// </summary>
	IEnumerator GetThisFileFromServer(string url , GameObject CB_Obj , string CB_fun)
	{
		DownDB =true;
		Debug.LogError("取服务器ｄｂ地址为：　" + url);
		Debug.LogError(url);
	
		if(DownDBLabel != null)
		{
			DownDBLabel.gameObject.SetActive(true);
			DownDBLabel.text = 0 + "%";
		}
		
		www = new WWW(url);
		
		yield return www;
		
		DownDB =false;
		
		if(DownDBLabel != null)
		{
		DownDBLabel.gameObject.SetActive(false);
		}
		if(dotaClient.Ins.isTestDB)
		{
			Debug.LogError("GetThisFileFromServer() url = " + url);
		}
		
		if(CB_Obj != null && CB_fun != string.Empty)
		{
		 CB_Obj.SendMessage(CB_fun, www,SendMessageOptions.DontRequireReceiver);
		}
		
		
		
	}

	/// <summary>
	/// While a download runs, progress (0 to 1) is shown as a percentage with one decimal; for
	/// example, 0.456 becomes "45.6%".
	/// </summary>
	void Update()
	{
		if(DownDB)
		{
			if(DownDBLabel != null)
			{
				prog = www.progress*100;
				DownDBLabel.text = prog.ToString("0.0")+"%";
			}
		}
	}
	
}
