// Stand-in for the Camera Path (Bezier) asset's animator: Play moves animationTarget from point to point
// of the CameraPathBezier on the same object (straight between points) over pathTime seconds, then stops.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
    public Transform animationTarget;
    public bool playOnStart = true;
    public float pathTime = 10f;
    public bool isPlaying;

    float age;

    void Start()
    {
        if (playOnStart)
        {
            Play();
        }
    }

    public void Play()
    {
        age = 0;
        isPlaying = true;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        age += Time.deltaTime;
        float t = age / pathTime;
        if (t >= 1)
        {
            t = 1;
            isPlaying = false;
        }
        CameraPathBezier path = GetComponent<CameraPathBezier>();
        if (animationTarget == null || path == null)
        {
            return;
        }
        int n = path.numberOfControlPoints;
        float seg = t * (n - 1);
        int i = Mathf.Min((int)seg, n - 1);
        int j = Mathf.Min(i + 1, n - 1);
        Transform a = path.controlPoints[i].transform;
        Transform b = path.controlPoints[j].transform;
        animationTarget.position = Vector3.Lerp(a.position, b.position, seg - i);
        animationTarget.rotation = Quaternion.Slerp(a.rotation, b.rotation, seg - i);
    }
}
