/*
 * Plays a staged reveal of a reward panel. The caller fills in the title, exp, gold and items
 * through the setters, then calls SetAnimationBegin. Update then steps through the Progress
 * stages, waiting MidTime seconds before showing each next element. Items added through
 * SetInventoryItem are parented, hidden, into a first grid of up to four and an overflow grid, and
 * are later revealed one per MidTime interval. SetMove separately slides the whole panel left by
 * 402 units over MoveTime seconds, and can run alongside the reveal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIHavestItem : MonoBehaviour
{
	//依次出现：title, exp, gold, 背包物品1, 扩屏背包物品
	public GameObject Title;
	public UILabel Title_Label;
	public GameObject TitleAnimation;
	public GameObject Exp;
	public UILabel Exp_Label;
	public GameObject Gold;
	public UILabel Gold_Label;
	public GameObject Inventory1;
	public GameObject Inventroy1_UIGrid;
	public GameObject Inventroy2;
	public GameObject Inventroy2_UIGrid;
	public GameObject NoItem;
	/// <summary>
	/// Update advances the reveal only while this is AnimaType.begin; stage 8 sets it to over,
	/// which stops the sequence.
	/// </summary>
	public AnimaType type;
	private float GoTime;
	/// <summary>
	/// Current reveal stage, 0 to 8, advanced only by Update.
	/// </summary>
	private int Progress;
	/// <summary>
	/// Number of items already placed in each grid, used to space the items 99 units apart along x.
	/// </summary>
	private int num1;
	private int num2;
	private bool move;
	private float NowMoveTime;
	private float t;
	private Vector3 InitPos;
	public float MidTime = 0.3f;
	private List<GameObject> Inventory1List = new List<GameObject>();
	private List<GameObject> Inventroy2List = new List<GameObject>();
	public float MoveTime = 0.3f;

	public void SetTitle(string _Title)
	{
		Title_Label.text = _Title;
	}

	public void SetExp(int _Exp)
	{
		Exp_Label.text = "+" + _Exp.ToString();
	}

	public void SetGold(int _Gold)
	{
		Gold_Label.text = "+" + _Gold.ToString();
	}

	public void SetAnimationBegin()
	{
		type = AnimaType.begin;
	}

	/// <summary>
	/// Items must be added before the reveal reaches stage 4, since that stage reads the list
	/// counts. The first four go into the first grid and every later one into the overflow grid;
	/// e.g. the sixth item lands in the overflow grid at x = 99.
	/// </summary>
	public void SetInventoryItem(GameObject _Item)
	{
		// The item's own UIPanel is removed so its widgets are drawn by the panel it is parented
		// into.
		if (_Item.GetComponent<UIPanel>() != null)
		{
			Destroy(_Item.GetComponent<UIPanel>());
		}
		if (Inventory1List.Count == 4)
		{
			//第一行放满后放到扩屏背包
			_Item.SetActive(false);
			_Item.transform.parent = Inventroy2_UIGrid.transform;
			_Item.transform.localScale = Vector3.one;
			_Item.transform.localPosition = new Vector3(99 * num2, 0f, 0f);
			num2++;
			Inventroy2List.Add(_Item);
		}
		else if (Inventory1List.Count < 4)
		{
			// Items start hidden; ShowNextHidden later finds them by activeInHierarchy and reveals
			// them in list order.
			_Item.SetActive(false);
			_Item.transform.parent = Inventroy1_UIGrid.transform;
			_Item.transform.localScale = Vector3.one;
			_Item.transform.localPosition = new Vector3(99 * num1, 0f, 0f);
			num1++;
			Inventory1List.Add(_Item);
		}
	}

	public void SetMove()
	{
		NowMoveTime = 0f;
		t = 0f;
		// The start position is captured on each call, so every SetMove slides another 402 units
		// from wherever the panel is now.
		InitPos = this.transform.localPosition;
		move = true;
	}

	void PlayAnimation(GameObject obj)
	{
		obj.SetActive(true);
		obj.GetComponent<Animation>().enabled = true;
		obj.GetComponent<Animation>().Play();
	}

	/// <summary>
	/// Reveals the first entry that is not active in the hierarchy and reports whether one was
	/// found; false means every entry is already showing.
	/// </summary>
	bool ShowNextHidden(List<GameObject> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].activeInHierarchy)
			{
				PlayAnimation(list[i]);
				return true;
			}
		}
		return false;
	}

	void Update()
	{
		if (type == AnimaType.begin)
		{
			switch (Progress)
			{
				case 0:
					GoTime += Time.deltaTime;
					if (GoTime >= MidTime)
					{
						Title.SetActive(true);
						GoTime = 0f;
						Progress = 1;
					}
					break;
				case 1:
					GoTime += Time.deltaTime;
					if (GoTime >= MidTime)
					{
						PlayAnimation(TitleAnimation);
						GoTime = 0f;
						Progress = 2;
					}
					break;
				case 2:
					GoTime += Time.deltaTime;
					if (GoTime >= MidTime)
					{
						PlayAnimation(Exp);
						GoTime = 0f;
						Progress = 3;
					}
					break;
				case 3:
					GoTime += Time.deltaTime;
					if (GoTime >= MidTime)
					{
						PlayAnimation(Gold);
						GoTime = 0f;
						Progress = 4;
					}
					break;
				// An empty first grid skips all item stages, shows NoItem instead and jumps
				// straight to stage 8.
				case 4:
					if (Inventory1List.Count != 0)
					{
						GoTime += Time.deltaTime;
						if (GoTime >= MidTime)
						{
							Inventory1.SetActive(true);
							GoTime = 0f;
							Progress = 5;
						}
					}
					else
					{
						NoItem.SetActive(true);
						GoTime = 0f;
						Progress = 8;
					}
					break;
				case 5:
					// Repeats while the last item is still hidden; since items are shown in list
					// order, an active last item means all are shown. With MidTime 0.3 and three
					// items, they appear at about 0.3, 0.6 and 0.9 seconds after stage 5 begins.
					if (Inventory1List.Count != 0 && !Inventory1List[Inventory1List.Count - 1].activeInHierarchy)
					{
						GoTime += Time.deltaTime;
						if (GoTime >= MidTime && ShowNextHidden(Inventory1List))
						{
							GoTime = 0f;
						}
					}
					else
					{
						GoTime = 0f;
						Progress = 6;
					}
					break;
				case 6:
					// The overflow stages only do work when more than four items were added.
					if (Inventroy2List.Count != 0)
					{
						GoTime += Time.deltaTime;
						if (GoTime >= MidTime)
						{
							Inventroy2.SetActive(true);
							GoTime = 0f;
							Progress = 7;
						}
					}
					else
					{
						GoTime = 0f;
						Progress = 8;
					}
					break;
				case 7:
					if (Inventroy2List.Count != 0 && !Inventroy2List[Inventroy2List.Count - 1].activeInHierarchy)
					{
						GoTime += Time.deltaTime;
						if (GoTime >= MidTime && ShowNextHidden(Inventroy2List))
						{
							GoTime = 0f;
						}
					}
					else
					{
						GoTime = 0f;
						Progress = 8;
					}
					break;
				case 8:
					type = AnimaType.over;
					break;
			}
		}

		if (move)
		{
			NowMoveTime += Time.deltaTime;
			// t is elapsed time over MoveTime; Mathf.Lerp clamps t, so a last frame that
			// overshoots MoveTime still lands exactly 402 units left of InitPos.
			t = NowMoveTime / MoveTime;
			Vector3 pos = this.transform.localPosition;
			pos.x = Mathf.Lerp(InitPos.x, InitPos.x - 402f, t);
			this.gameObject.transform.localPosition = pos;
			if (NowMoveTime >= MoveTime)
			{
				move = false;
				NowMoveTime = 0f;
				t = 0f;
			}
		}
	}
}
