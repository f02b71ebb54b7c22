using UnityEngine;

/// <summary>
/// Shakes the object it sits on (the battlefield UI camera) when the doors close. Shake starts at
/// coef_shake_intensity, which falls by shake_decay per second; each frame the object is moved off
/// its rest position by a random offset of that size, and put back when the shake has died out.
/// </summary>
public class shakeCameraUIban : MonoBehaviour
{
	public float coef_shake_intensity = 0.3f;
	public float shake_decay = 1f;
	private float shake_intensity = 0f;
	private bool shook = false;
	private Vector3 originPosition;

	public void Shake()
	{
		// A shake started during another keeps the first rest position.
		if (!shook)
		{
			originPosition = transform.localPosition;
		}
		shake_intensity = coef_shake_intensity;
		shook = true;
	}

	void Update()
	{
		if (!shook)
			return;
		shake_intensity -= shake_decay * Time.deltaTime;
		if (shake_intensity <= 0)
		{
			shook = false;
			shake_intensity = 0;
			transform.localPosition = originPosition;
		}
		else
		{
			transform.localPosition = originPosition + (Random.insideUnitSphere * shake_intensity);
		}
	}
}
