using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// List of heroes to swap into an evolution slot. Clicking an entry closes the list and reports
/// the entry's index through the exchange callback; the close button (id -1) only closes it.
/// </summary>
public class EvolutionExchangeMag : MonoBehaviour
{
	public delegate void ExchangeHeroCallback(int nIndex);

	public GameObject ItemPrefab;		//英雄条目
	public UIGrid HeroGrid;
	public GameObject CloseButton;

	private List<GameObject> lsItem = new List<GameObject>();
	private ExchangeHeroCallback ExchangeHero;

	private static EvolutionExchangeMag _ins = null;
	/// <summary>
	/// Set in Awake, so it is null until the component has woken.
	/// </summary>
	public static EvolutionExchangeMag Ins
	{
		get
		{
			return _ins;
		}
	}

	void Awake()
	{
		_ins = this;
	}

	void Start()
	{
		if (CloseButton != null)
		{
			btEvolutionExchangeMagEvent btClose = CloseButton.AddComponent<btEvolutionExchangeMagEvent>();
			btClose.nClickId = -1;
			btClose.EvolutionExchangeMagLogic = this;
		}
	}

	/// <summary>
	/// Shows the list with one entry per hero, in list order; entries of an earlier list are
	/// destroyed first.
	/// </summary>
	public void CreateHeroList(List<normalRoleBase> Heros)
	{
		for (int i = 0; i < lsItem.Count; i++)
		{
			Destroy(lsItem[i]);
		}
		lsItem.Clear();
		gameObject.SetActive(true);
		for (int i = 0; i < Heros.Count; i++)
		{
			GameObject obj = Instantiate(ItemPrefab) as GameObject;
			obj.transform.parent = HeroGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			EvolutionItem item = obj.GetComponent<EvolutionItem>();
			item.SetHero(Heros[i]);
			item.SetButton(i);
			lsItem.Add(obj);
		}
		HeroGrid.repositionNow = true;
	}

	public void SetExchangeHeroCallback(ExchangeHeroCallback Callback)
	{
		ExchangeHero = Callback;
	}

	public void CallFunc(int nClickId)
	{
		gameObject.SetActive(false);
		if (nClickId >= 0 && ExchangeHero != null)
		{
			ExchangeHero(nClickId);
		}
	}
}
