/*
 * Holds the training root's UI camera and full-screen collider, which the guide manager switches
 * while guides run.
 */
using UnityEngine;



public class lgTrainingUIRoot : MonoBehaviour {

    public GameObject[] AddAnchorS;
    public Camera UICamera;
    public GameObject FullScreenBox;

    //设置全屏大小的碰撞体状态
    public void SetFullScreenBoxActive(bool isActive)
    {
        if (FullScreenBox != null)
        {
            FullScreenBox.SetActive(isActive);
        }
    }
}
