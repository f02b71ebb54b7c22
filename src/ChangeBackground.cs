/*
 * Keeps a static instance and shows one background object from a list at a time, turning off the
 * one shown before.
 */
using UnityEngine;

public class ChangeBackground : MonoBehaviour 
{

    public GameObject[] Background;

    /// <summary>
    /// -1 means no background has been shown yet, so there is nothing to turn off.
    /// </summary>
    int nCurrentBackground = -1;

    static ChangeBackground _ins = null;

    public static ChangeBackground Ins
    {
        get { return _ins; }
    }
    public void OnDestroy()
    { 
        _ins = null;
    }
	// Use this for initialization
    void Awake()
    {
        _ins = this;
    }
	void Start () 
    {  
	}

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Out-of-range indexes are ignored and leave the current background as it is.
    /// </summary>
    public void SetBackground(int nIndex)
    { 
        if(nIndex < 0 || nIndex >= Background.Length)
        {    
            return; 
        }
        if(nCurrentBackground != -1)
        {
            Background[nCurrentBackground].SetActive(false);
        }
        Background[nIndex].SetActive(true);
        nCurrentBackground = nIndex;
    }
}
