using UnityEngine;

/// <summary>
/// Text comes from the string manager, read once in Start.
/// </summary>
public class Exam_Item_Init : MonoBehaviour {
    public UILabel tiaozhan;

    // Use this for initialization
    void Start()
    {
        tiaozhan.text = UIStringMag.inst.tiaozhan;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
