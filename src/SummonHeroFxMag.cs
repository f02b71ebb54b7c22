/*
 * Loads the effect prefabs named in FXName from Resources under Par/UIFX into FXDic once, then
 * plays a quality's list of effects by instantiating each one under FXRoot. The effect at index
 * LoadingModelProcess carries the hook: if IsEnding is set its end, otherwise its begin, calls
 * OnFXEnd or OnFXBegin after LoadingModelDelay. Those methods trigger the stored LoadingUI
 * callback, now or after LoadingUIDelay, and then the stored end or begin callback. Update
 * destroys effects whose SummonHeroFX reports that it has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummonHeroFxMag : MonoBehaviour
{
	public string[] FXName;

	private Dictionary<string, GameObject> FXDic = new Dictionary<string, GameObject>();

	public GameObject FXRoot;

	public string[] FXMonsterAnimationWhite;

	public string[] FXMonsterAnimationGreen;

	public string[] FXMonsterAnimationBlue;

	public string[] FXMonsterAnimationPurple;

	public string[] FXGoddessAnimationPurple;

	public string[] FXGoddessAnimationOrange;

	public string[] FXGoddessAnimationGold;

	public int LoadingModelProcess;

	public float LoadingModelDelay;

	public bool IsEnding;

	public float LoadingUIDelay;

	public bool IsAfterEnding;

	private OnFXEnding PlayEnding;

	private OnFXBegin PlayBegin;

	private LoadingUI LoadUIButtons;

	public bool hasLoadEffect;

	private List<GameObject> PlayingFX = new List<GameObject>();

	private void Start()
	{
		// Start and PlayFX share hasLoadEffect, so whichever runs first fills FXDic and the other
		// skips it.
		if (!hasLoadEffect)
		{
			hasLoadEffect = true;
			LoadEffectRes();
		}
	}

	private void Update()
	{
		AutoClearFX();
	}

	private void LoadEffectRes()
	{
		for (int i = 0; i < FXName.Length; i++)
		{
			if (FXName[i] != string.Empty)
			{
				GameObject value = Resources.Load("Par/UIFX/" + FXName[i]) as GameObject;
				if (value == null)
				{
					Debug.Log("lose " + FXName[i]);
				}
				// A name whose prefab failed to load is still added with a null value, and a
				// repeated name in FXName makes Add throw.
				FXDic.Add(FXName[i], value);
			}
		}
	}

	public void PlayFXByQuality(bool bIsMonster, OnFXEnding FXEnd, OnFXBegin FXBegin, LoadingUI LoadUI, int nQuality)
	{
		if (bIsMonster)
		{
			// Both branches map quality the same way: 1 to 4 use the white, green, blue and purple
			// monster lists, 5 uses goddess orange and 6 uses goddess gold; any other value plays
			// nothing.
			switch (nQuality)
			{
			case 1:
				PlayFX(FXMonsterAnimationWhite, FXEnd, FXBegin, LoadUI);
				break;
			case 2:
				PlayFX(FXMonsterAnimationGreen, FXEnd, FXBegin, LoadUI);
				break;
			case 3:
				PlayFX(FXMonsterAnimationBlue, FXEnd, FXBegin, LoadUI);
				break;
			case 4:
				PlayFX(FXMonsterAnimationPurple, FXEnd, FXBegin, LoadUI);
				break;
			case 5:
				PlayFX(FXGoddessAnimationOrange, FXEnd, FXBegin, LoadUI);
				break;
			case 6:
				PlayFX(FXGoddessAnimationGold, FXEnd, FXBegin, LoadUI);
				break;
			}
		}
		else
		{
			switch (nQuality)
			{
			case 1:
				PlayFX(FXMonsterAnimationWhite, FXEnd, FXBegin, LoadUI);
				break;
			case 2:
				PlayFX(FXMonsterAnimationGreen, FXEnd, FXBegin, LoadUI);
				break;
			case 3:
				PlayFX(FXMonsterAnimationBlue, FXEnd, FXBegin, LoadUI);
				break;
			case 4:
				PlayFX(FXMonsterAnimationPurple, FXEnd, FXBegin, LoadUI);
				break;
			case 5:
				PlayFX(FXGoddessAnimationOrange, FXEnd, FXBegin, LoadUI);
				break;
			case 6:
				PlayFX(FXGoddessAnimationGold, FXEnd, FXBegin, LoadUI);
				break;
			}
		}
	}

	public void PlayFX(string[] FXName, OnFXEnding FXEnd, OnFXBegin FXBegin, LoadingUI LoadUI)
	{
		if (!hasLoadEffect)
		{
			hasLoadEffect = true;
			LoadEffectRes();
		}
		// An empty list runs the begin path at once, so the model and UI still load with no effect
		// shown.
		if (FXName.Length <= 0)
		{
			SetOnFXBegin(FXBegin);
			SetLoadUI(LoadUI);
			OnFXBegin();
			return;
		}
		for (int i = 0; i < FXName.Length; i++)
		{
			if (FXDic.ContainsKey(FXName[i]))
			{
				GameObject gameObject = Object.Instantiate(FXDic[FXName[i]]) as GameObject;
				gameObject.transform.parent = FXRoot.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.identity;
				// Only this index gets the hook; if LoadingModelProcess is beyond the list or that
				// name is missing from FXDic, neither callback ever fires.
				if (i == LoadingModelProcess)
				{
					if (IsEnding)
					{
						SetOnFXEnd(FXEnd);
						SetLoadUI(LoadUI);
						gameObject.GetComponent<SummonHeroFX>().SetOnFXPlayingEnd(OnFXEnd, LoadingModelDelay);
					}
					else
					{
						SetOnFXBegin(FXBegin);
						SetLoadUI(LoadUI);
						gameObject.GetComponent<SummonHeroFX>().SetOnFXPlayingBegin(OnFXBegin, LoadingModelDelay);
					}
				}
				gameObject.GetComponent<SummonHeroFX>().PlayFX();
				Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
				foreach (Transform obj in componentsInChildren)
				{
					if (obj.gameObject.name == "lbi")
					{
						obj.gameObject.GetComponent<Collider>().enabled = false;
					}
				}
				// Kept in PlayingFX so that AutoClearFX can destroy the effect once it reports
				// finished.
				PlayingFX.Add(gameObject);
			}
			else
			{
				Debug.Log("To not find" + FXName[i]);
			}
		}
	}

	public void OnFXEnd()
	{
		// With a non-zero LoadingUIDelay, the end callback runs first and the UI callback follows
		// that many seconds later.
		if (LoadingUIDelay == 0f)
		{
			LoadUIButtons();
		}
		else
		{
			StartCoroutine(WaitUITime(LoadingUIDelay));
		}
		PlayEnding();
	}

	/// <summary>
	/// Also called directly by PlayFX for an empty list, so PlayBegin and LoadUIButtons must be set
	/// before it runs.
	/// </summary>
	public void OnFXBegin()
	{
		if (LoadingUIDelay == 0f)
		{
			LoadUIButtons();
		}
		else
		{
			StartCoroutine(WaitUITime(LoadingUIDelay));
		}
		PlayBegin();
	}

	public void SetOnFXEnd(OnFXEnding Ending)
	{
		PlayEnding = Ending;
	}

	public void SetOnFXBegin(OnFXBegin Begin)
	{
		PlayBegin = Begin;
	}

	public void SetLoadUI(LoadingUI LoadUI)
	{
		LoadUIButtons = LoadUI;
	}

	public void AutoClearFX()
	{
		for (int i = 0; i < PlayingFX.Count; i++)
		{
			if (PlayingFX[i].GetComponent<SummonHeroFX>().IsDestory())
			{
				PlayingFX[i].transform.parent = null;
				Object.Destroy(PlayingFX[i]);
				PlayingFX.RemoveAt(i);
			}
		}
	}

	public IEnumerator WaitUITime(float fWaitTime)
	{
		yield return new WaitForSeconds(fWaitTime);
		LoadUIButtons();
	}
}
