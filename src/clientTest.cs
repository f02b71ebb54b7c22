/*
 * Bootstraps and drives the client. Start hands autoCloseUICS to dotaClient, starts it, ensures an
 * lgPushNotice component, initialises configVerifyMgr and makes verDes1 the shared versionDes.
 * Update pumps dotaClient.Update every frame, then checks the debug keys and the Escape/Home exit
 * key. It also forwards application pause to dotaClient and reads a file in a coroutine, handing
 * the result to a string callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class clientTest : MonoBehaviour {

	public autoCloseUI autoCloseUICS;

    public int talk_state = 0;
    public string talk_svr;

    private lgPushNotice pushnotice;

    public versionDes verDes0;
    public versionDes verDes1;

	// Use this for initialization
	void Start () {
		dotaClient.Ins.autoCloseUICS = autoCloseUICS;

		dotaClient.Ins.Start();

        pushnotice = gameObject.GetComponent<lgPushNotice>();
        if (pushnotice == null)
        {
            // Added at runtime only when the object has no lgPushNotice already.
            pushnotice = gameObject.AddComponent<lgPushNotice>();
        }

        configVerifyMgr.Ins.init();
        verDes1.SetInstance();        
	}

    public static string USER_NAME = "userName";

    public int g_count = 1;

    public int g_callid = 1;

    #region 聊天回调函数
    public void OnChat_world(SimpleJson.JsonObject result)
    {
        Debug.LogError("OnChat_world: " + result);
    }

    public void OnChat_union(SimpleJson.JsonObject result)
    {
        Debug.LogError("OnChat_union: " + result);
    }

    #endregion
    #region 断线回调函数
    public void onDisconnect(SimpleJson.JsonObject result)
    {
        Console.WriteLine("on sockect disconnected!");
    }
    #endregion
	// Update is called once per frame
	void Update () {
		dotaClient.Ins.Update();

		if (Input.GetKeyDown(KeyCode.F1))
		{
			// F1 clears all saved preferences but writes server_id back; if none was saved, GetInt
			// yields 0 and 0 is stored.
			int id = PlayerPrefs.GetInt("server_id");
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("server_id", id);
		}
		if (Input.GetKeyDown(KeyCode.F2))
		{
			PlayerPrefs.DeleteAll();
		}

        // S encrypts and then decrypts this fixed text with stringEncodeMgr and logs the
        // round-trip result.
        if (Input.GetKeyDown(KeyCode.S))
        {
            string inputstr = "sdfsjdofjsaoidfjasdfsqweqweqweqweqweqweqweqweqweqweqweqweqweqweqweqweqwe23e42343464754786jtherhgdfasassadqwqwqw:qwe231212?///asdasdasdasdasdasdasdas" ;

            string str1 = stringEncodeMgr.Ins.Encrypt(inputstr);

            string str2 = stringEncodeMgr.Ins.Decrypt(str1);

            Debug.LogError(str2);

        }

		if (Input.GetKeyDown(KeyCode.M))
		{
			speakSys.Ins._clear_pomelo ();
		}

        if (Input.GetKeyDown(KeyCode.N))
        {
            g_count++;
        }

		// X ends Update for this frame, so the Escape/Home check below is skipped when both are
		// pressed together.
		if (Input.GetKeyDown(KeyCode.X))
		{
			return;
		}

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            yj_sdk.Instance.exit();
        }
	}

    public void Quit_game(bool isQuit)
    {
        if (isQuit)
        {
            if (dotaClient.Ins != null)
            {
                dotaClient.Ins.is_quitGame = true;
            }
            Application.Quit();
        }
    }

	void OnDestroy()
	{

	}

	void OnApplicationPause(bool pauseStatus) 
	{
		dotaClient.Ins.on_pause (pauseStatus);
	}

    public Cb_ReadFile cb_readfile;
    //=========================读取单个文件========================
    public void ReadOneFile(string path, Cb_ReadFile cbresult)//路径，回调函数
    {
        // Stored in a field; each read takes its own copy when it starts, so it invokes the
        // callback it was started with.
        cb_readfile = cbresult;
        StartCoroutine(ReadOneFile(path));
    }

    IEnumerator ReadOneFile(string path)
    {
        Cb_ReadFile cb = cb_readfile;
        WWW wwwfile = new WWW(path);
        yield return wwwfile;
        // Runs once the request has finished and passes the response body as text.
        if (cb != null) cb(wwwfile.text);    //回调函数必须接受一个string参数
    }
}
