using UnityEngine;


//用到登录界面
public class uiDenglujiangliClick : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
