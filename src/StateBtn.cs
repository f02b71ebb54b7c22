using UnityEngine;

public class StateBtn : MonoBehaviour {

    public GameObject[] ActiveGO;
    public GameObject[] DisActiveGO;

    // Use this for initialization
    void Start () {
        changeState(0);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// idx indexes both arrays, so each needs at least idx+1 entries, even where that entry is
    /// null.
    /// </summary>
    public void changeState(int idx){
        if (ActiveGO[idx] != null)
        {
            ActiveGO[idx].SetActive(true);
        }
        if (DisActiveGO[idx] != null)
        {
            DisActiveGO[idx].SetActive(false);
        }
    }
}
