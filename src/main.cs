/*
 * At start it finds the "UI Root" object, gathers its panels through BindPanel, and binds a new
 * DemoMediator, a DemoLogicData observer and that object's m_Command to them through Tools.
 * LoadAsset is a coroutine that reads Map_5.unity3d from the streaming assets folder, builds an
 * AssetBundle from the bytes, logs the time taken and instantiates the bundle's main asset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BaseUI;
using MyTools;

public class main : MonoBehaviour 
{
	// Use this for initialization
    void Awake() 
    {
    }

	void Start () 
    {
        GameObject uiroot = GameObject.Find("UI Root");
        List<BasePanel> list = uiroot.BindPanel();
        DemoMediator med = new DemoMediator();
        Tools.BindMediator(med, list);
        DemoLogicData logic = new DemoLogicData();
        Tools.BindObserver(logic, list);
        Tools.BindCommand(logic.m_Command, list);
	}

    IEnumerator LoadAsset()
    {
        var www = new WWW("file://" + Application.streamingAssetsPath + "/Map_5.unity3d");
        yield return 1000000;
        var binary = www.bytes;
        float time = DateTime.Now.Millisecond;
        var abcr = AssetBundle.CreateFromMemory(binary);
        Debug.Log("CreateFromMemory Use Time: " + (DateTime.Now.Millisecond - time));
        yield return abcr;
        GameObject obj = Instantiate(abcr.assetBundle.mainAsset) as GameObject;
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
