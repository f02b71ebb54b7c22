// Stand-in for the UniWebView plug-in's demo script UniWebDemo (shows an alert in its web view when
// the demo cube hits its target). It keeps the last alert text and draws nothing.
using UnityEngine;

public class UniWebDemo : MonoBehaviour
{
    public string lastAlert;

    public void ShowAlertInWebview(float time, bool first)
    {
        lastAlert = (first ? "First hit! " : "") + "Time: " + time;
    }
}
