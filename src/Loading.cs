/*
 * Drives a loading overlay: StartLoading shows the panel and sets bLoadingState, which makes
 * Update spin LoadingIcon until StopLoading clears it. Separate methods toggle a version-loading
 * message, a progress slider and an info label. Ins returns the instance registered in Awake,
 * instantiating a prefab from Resources when none exists yet.
 */
using System;
using UnityEngine;

public class Loading : MonoBehaviour {

    public GameObject LoadingPanel = null;
    public GameObject LoadingIcon = null;
    public bool bIsNeedGrayPanel = false;
    public GameObject GrayPanel = null;
    public bool LoadingTest = false;
    private bool bLoadingState = false;
	
	public GameObject loadDBMsg;
	public UILabel infotext;
	public GameObject info_parent;
    public float fRotate = 90.0f;
    public GameObject LoadingBar = null;
	public UILabel LoadDBLab;


    private static Loading _ins = null;
    public static Loading Ins
    {
        get
        {
            if (_ins == null)
            {
                // Relies on the instantiated prefab carrying a Loading component whose Awake sets
                // _ins during Instantiate; otherwise the getter returns null.
                GameObject GM = Resources.Load("UI/UI_Notice (2D)", typeof(GameObject)) as GameObject;
                GameObject UI = Instantiate(GM, new Vector3(0, -20.01983f, 0), Quaternion.identity) as GameObject;

                // The path must match the prefab hierarchy, or FindChild yields null and this line
                // throws.
                UI.transform.FindChild("Camera_UI/Anchor/Panel_Share/Panel_Trumpet").gameObject.SetActive(false);
            }

            return _ins;
        }
    }

    public void StartLoading()
    {
        if (LoadingPanel != null)
        {
            LoadingPanel.SetActive(true);
        }
        // GrayPanel must be assigned whenever bIsNeedGrayPanel is true, since it is dereferenced
        // without a check.
        if(bIsNeedGrayPanel)
        {
            GrayPanel.SetActive(true);
        }
        
        bLoadingState = true;

        // Unused assets are unloaded and a full collection is forced only while the main state is
        // mainScene.
        if (dotaClient.Ins.mainState.GetCurState().stateName == "mainScene")
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    public void StopLoading()
    {
        if (LoadingPanel != null)
        {
            LoadingPanel.SetActive(false); 
        }
        if (GrayPanel != null)
        {
            GrayPanel.SetActive(false);
        }
        
        bLoadingState = false;
    }

    public void openLoadingVersion()
    {
        if (loadDBMsg != null)
        {
            loadDBMsg.SetActive(true);
        }
    }

    public void closeLoadingVersion()
    {
        if (loadDBMsg != null)
        {
            loadDBMsg.SetActive(false);
        }
    }

    public void StartLoadingBar(float _Value)
    {
        // Activating first lets the activeSelf check below pass, so the value is written in the
        // same call.
        if (LoadingBar != null && !LoadingBar.activeSelf)
        {
            LoadingBar.SetActive(true);
        }
        if (LoadingBar != null && LoadingBar.activeSelf)
        {
            LoadingBar.GetComponent<UISlider>().sliderValue = _Value;
        }
    }

    public void StopLoadingBar()
    {
        if (LoadingBar != null)
        {
            LoadingBar.SetActive(false);
        }
    }

    void Awake()
    {
        _ins = this;
    }

	public void setInfo(string info)
	{
		// info_parent and infotext must be assigned in the Inspector; neither is null-checked.
		info_parent.SetActive (true);
		infotext.text = info;
	}

	public void closeInfo()
	{
		info_parent.SetActive (false);
	}


    void Update()
    {
        if (bLoadingState)
        {
            // Degrees per frame: at fRotate 90 and 60 fps the icon turns about -1.5 degrees each
            // frame, one full turn every 4 seconds.
            float Rotz = Time.deltaTime * fRotate * -1;

            Vector3 vec = new Vector3(0, 0, Rotz);
            LoadingIcon.transform.Rotate(vec);
        }
        else
        {

        }
    }
}
