// Stand-in for the weapon trail asset's WeaponTrail component (a sword/ammo trail mesh). It keeps the
// settings the callers give it and draws nothing.
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
    public float height = 1f;
    public int createSort;
    public float lineRotAngle;
    public float lineMinDist;
    public Vector3 lineStart;
    public Vector3 lineEnd;

    public float time;
    public float timeFadeIn;
    public float timeFadeOut;
    public float tweenTime;
    public float fadeInTime;
    public float lastTime;
    public float uvAge;

    public void SetTime(float trailTime, float fadeInTime, float fadeOutTime)
    {
        time = trailTime;
        timeFadeIn = fadeInTime;
        timeFadeOut = fadeOutTime;
    }

    public void StartTrail(float timeToTweenTo, float fadeInTime)
    {
        tweenTime = timeToTweenTo;
        this.fadeInTime = fadeInTime;
    }

    public void Itterate(float itterateTime)
    {
        lastTime = itterateTime;
    }

    public void UpdateTrail(float currentTime, float deltaTime)
    {
        lastTime = currentTime;
    }

    public void setLineTrail(float age, GameObject owner)
    {
        uvAge = age;
    }
}
