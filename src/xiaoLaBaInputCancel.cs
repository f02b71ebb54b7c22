using UnityEngine;

public class xiaoLaBaInputCancel : MonoBehaviour
{

    // Use this for initialization
public xiaoLaBaInputCancel() { }
    /// <summary>
    /// Relies on the hierarchy: the xiaoLaBaInput sits two parents up.
    /// </summary>
    public void OnClick()
    {
        SoundMag.Ins.Play("EUI12", false, PlayType.PT_Effect);
        //关闭小喇叭 滴定界面 完成关闭操作
        this.transform.parent.parent.GetComponent<xiaoLaBaInput>().closeBox();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
