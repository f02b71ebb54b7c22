// Stand-in for the Camera Path (Bezier) asset's control point component: a point of the path (its
// transform) with the camera's field of view there.
using UnityEngine;

public class CameraPathBezierControlPoint : MonoBehaviour
{
    public float FOV = 60f;
}
