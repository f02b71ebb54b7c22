/*
 * Reports to the webview demo the seconds since Start whenever this object collides with an object
 * named Target.
 */
using UnityEngine;

public class UniWebViewCube : MonoBehaviour
{
    public UniWebDemo webViewDemo;

    private float startTime;
    private bool firstHit = true;

    void Start () 
    {
        startTime = Time.time;
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name == "Target")
        {
            webViewDemo.ShowAlertInWebview(Time.time-startTime, firstHit);
            // Later hits pass false.
            firstHit = false;
        }
    }
}
