using UnityEngine;

/// <summary>
/// Hides every listed panel once on start; it never shows them again.
/// </summary>
public class MoveShare : MonoBehaviour 
{

    public GameObject[] ClosePanel;

	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < ClosePanel.Length; i++)
        {
            ClosePanel[i].SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
