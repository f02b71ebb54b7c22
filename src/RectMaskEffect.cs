using UnityEngine;

/// <summary>
/// Cooldown mask over a skill button. StartEffect starts it covering the whole button, setCDPre
/// gives the elapsed share of the cooldown (0 to 1), and while started the mask is resized every
/// frame so that its height is the share still to run. clearStart stops the per-frame update.
/// </summary>
public class RectMaskEffect : MonoBehaviour
{
	private bool isStart = false;
	private float cdPre = 0f;
	private bool fullScaleSaved = false;
	private Vector3 fullScale = Vector3.one;

	public void StartEffect(float coolDownAge)
	{
		// The scale the mask has when first started is its full size.
		if (!fullScaleSaved)
		{
			fullScale = transform.localScale;
			fullScaleSaved = true;
		}
		cdPre = 0f;
		isStart = true;
	}

	public void setCDPre(float pre)
	{
		cdPre = pre;
	}

	public void clearStart()
	{
		isStart = false;
	}

	void Update()
	{
		if (!isStart)
			return;
		Vector3 s = fullScale;
		s.y = fullScale.y * (1f - cdPre);
		transform.localScale = s;
	}
}
