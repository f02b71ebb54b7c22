/*
 * Wraps one particle system. PlayFX starts it now or after FXDelay seconds and fires the begin
 * callback now or after its own delay, and Update watches for playback to stop. On stopping, the
 * end callback runs now or after PlayEndingDelay, and bIsDestory is set, which SummonHeroFxMag
 * polls through IsDestory before destroying the object. Callbacks only take effect if they are set
 * before PlayFX starts the system.
 */
using System.Collections;
using UnityEngine;

public class SummonHeroFX : MonoBehaviour
{
	public ParticleSystem ParticleObj;

	public float FXDelay;

	private OnFXPlayEnding PlayEnding;

	private OnFXPlayBegining PlayBeginning;

	private bool CheckPlaying;

	private bool bIsDestory;

	private float PlayEndingDelay;

	private float PlayBeginningDelay;

	private void Start()
	{
	}

	private void Update()
	{
		// CheckPlaying is cleared on the first frame the system is found stopped, so end handling
		// runs once; with no end callback, the object is still marked for removal.
		if (CheckPlaying && !ParticleObj.isPlaying)
		{
			if (PlayEnding != null)
			{
				if (PlayEndingDelay == 0f)
				{
					PlayEnding();
					bIsDestory = true;
				}
				else
				{
					StartCoroutine(WaitEndingTime(PlayEndingDelay));
				}
				CheckPlaying = false;
			}
			else
			{
				bIsDestory = true;
				CheckPlaying = false;
			}
		}
	}

	public void SetOnFXPlayingEnd(OnFXPlayEnding CallbackEnd, float fDelayTime)
	{
		PlayEnding = CallbackEnd;
		PlayEndingDelay = fDelayTime;
	}

	public void SetOnFXPlayingBegin(OnFXPlayBegining CallbackBegin, float fDelayTime)
	{
		PlayBeginning = CallbackBegin;
		PlayBeginningDelay = fDelayTime;
	}

	public bool IsDestory()
	{
		return bIsDestory;
	}

	public void PlayFX()
	{
		if (FXDelay == 0f)
		{
			CheckPlaying = true;
			ParticleObj.Play();
			if (PlayBeginning != null)
			{
				if (PlayBeginningDelay == 0f)
				{
					PlayBeginning();
				}
				else
				{
					StartCoroutine(WaitBeginTime(PlayBeginningDelay));
				}
			}
		}
		else
		{
			StartCoroutine(WaitFXTime(FXDelay));
		}
	}

	public IEnumerator WaitEndingTime(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		PlayEnding();
		// The object is marked only after the delayed callback has run, so it stays alive through
		// the delay.
		bIsDestory = true;
	}

	public IEnumerator WaitBeginTime(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		PlayBeginning();
	}

	public IEnumerator WaitFXTime(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		CheckPlaying = true;
		ParticleObj.Play();
		if (PlayBeginning != null)
		{
			if (PlayBeginningDelay == 0f)
			{
				PlayBeginning();
			}
			else
			{
				StartCoroutine(WaitBeginTime(PlayBeginningDelay));
			}
		}
	}
}
