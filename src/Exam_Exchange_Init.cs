using UnityEngine;

/// <summary>
/// Text comes from the string manager, read once in Start.
/// </summary>
public class Exam_Exchange_Init : MonoBehaviour {
    public UILabel Change;

    // Use this for initialization
    void Start()
    {
        Change.text = UIStringMag.inst.ChangeIn;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
