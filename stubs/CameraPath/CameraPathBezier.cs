// Stand-in for the Camera Path (Bezier) asset's CameraPathBezier component: the list of control points of
// a camera path. It draws nothing. A path always has its start point, as one made in the editor has.
using System.Collections.Generic;
using UnityEngine;

public class CameraPathBezier : MonoBehaviour
{
    List<CameraPathBezierControlPoint> _controlPoints = new List<CameraPathBezierControlPoint>();

    public List<CameraPathBezierControlPoint> controlPoints
    {
        get
        {
            if (_controlPoints.Count == 0)
            {
                AddNewPoint();
            }
            return _controlPoints;
        }
    }

    public int numberOfControlPoints
    {
        get { return controlPoints.Count; }
    }

    // Appends a point as a child of the path, at the place of the last one.
    public void AddNewPoint()
    {
        GameObject go = new GameObject("point" + _controlPoints.Count);
        go.transform.parent = transform;
        CameraPathBezierControlPoint p = go.AddComponent<CameraPathBezierControlPoint>();
        if (_controlPoints.Count > 0)
        {
            CameraPathBezierControlPoint last = _controlPoints[_controlPoints.Count - 1];
            go.transform.localPosition = last.transform.localPosition;
            go.transform.localRotation = last.transform.localRotation;
            p.FOV = last.FOV;
        }
        _controlPoints.Add(p);
    }
}
