/// <summary>
/// pvp/悬赏栏阵型界面，点击小人后弹出重新上阵界面，刷新头像
/// </summary>

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Arena defence formation panel. It creates head cards under headPosList once, fills them from
/// CampInfoList's kJJCDefence list, marks the captain and shows the summed fight value.
/// </summary>
public class MyInfoPanel : MonoBehaviour
{

	public List<lgHeroCardMag> headList = new List<lgHeroCardMag>();
	public List<GameObject> headPosList = new List<GameObject>();
	public GameObject heroHeadPic0Prefab;
	public GameObject bt_setLeader;
	public UILabel label_Num;
	public static MyInfoPanel Ins;

	//此面板是否已初始化
	private bool isInit;

	void Awake()
	{
		Ins = this;
	}

	void Start()
	{
		// Uses += so any other click handlers on the button are kept.
		UIEventListener.Get(bt_setLeader).onClick += OPenCamp;
	}

	void OPenCamp(GameObject go)
	{
		UpdateCampObjs();
		PopInformationWindow.ins.ShowInitCamp();
	}

	//刷新阵列信息
	public void UpdateCampInfo()
	{
		//获得角色数据列表
		CampInfoList.Ins.formation = CampInfoList.Formation.kJJCDefence;
		// The formation is set first so GetCampList loads the arena defence list.
		CampInfoList.Ins.GetCampList();
	}

	//刷新阵列界面
	public void UpdateCampObjs()
	{
		// Head objects are created only on the first refresh.
		if (!isInit)
		{
			isInit = true;
			//初始化角色对象列表
			Init_HeroHeadPic0_Objs();
		}

		UpdateCampInfo();

		List<normalRoleBase> CampList = CampInfoList.Ins.CampListData;

		//刷新角色对象列表
		for (int i = 0; i < headList.Count; i++)
		{
			// CampList is indexed by head slot, so it needs at least headList.Count entries. A
			// null entry clears BabyInfo, so UpdateAttackValue skips that slot.
			if (CampList[i] != null)
			{
				headList[i].InitTouxiang(CampList[i], false, true);
				normalRoleBase role = CampList[i];
				if (CampList[i].isCaptain)
					headList[i].SetIsLeader(true);
				else
				{
					headList[i].SetIsLeader(false);
				}
				headList[i].gameObject.SetActive(true);
			}
			else
			{
				headList[i].BabyInfo = null;
				headList[i].SetIsLeader(false);
				headList[i].gameObject.SetActive(false);
			}
		}
		UpdateAttackValue();
	}

	//初始化角色对象
	void Init_HeroHeadPic0_Objs()
	{
		for (int i = 0; i < headPosList.Count; i++)
		{
			//实例化 表格
			GameObject go = Instantiate(heroHeadPic0Prefab) as GameObject;
			UIPanel p = go.AddComponent<UIPanel>();
			p.enabled = false;

			go.transform.parent = headPosList[i].transform;
			go.transform.localPosition = Vector3.zero;

			go.transform.localScale = Vector3.one;

			go.SetActive(false);

			headList.Add(go.GetComponent<lgHeroCardMag>());
			p.enabled = true;
		}
	}

	//根据上阵的角色计算上阵的战斗力的值
	void UpdateAttackValue()
	{
		// Adds getFight for every slot that has BabyInfo; empty slots add nothing.
		int val = 0;
		for (int i = 0; i < headList.Count; i++)
		{
			if (headList[i].BabyInfo != null)
			{
				val += headList[i].BabyInfo.getFight();
			}
		}
		label_Num.text = val.ToString();
	}
}
