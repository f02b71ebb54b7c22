/*
 * Plays a particle effect while the object is pressed, using a clone created once under parent and
 * kept hidden until the first press.
 */
using UnityEngine;

public class ClickFlash : MonoBehaviour
{
    public GameObject prefabs;
    public GameObject parent;
    GameObject go;
    bool isplay;
    // Use this for initialization
    void Start()
    {
        go = Instantiate(prefabs) as GameObject;
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(false);
    }

    void OnPress(bool isDown)
    {
        // Pressing shows the clone, and Update restarts its particles every frame while held;
        // release plays them once more.
        isplay = isDown;
        if(isDown)
        {
            go.SetActive(true);
        }
        else
        {
            go.particleSystem.Play();
        }
    }

    void Update()
    {
        if (isplay)
        {
            go.particleSystem.Play();
        }
    }
}
