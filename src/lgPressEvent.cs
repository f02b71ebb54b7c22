using UnityEngine;

/// <summary>
/// Has only empty Start and Update methods.
/// </summary>
public class lgPressEvent : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
