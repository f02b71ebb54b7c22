using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Union dungeon window: the union bosses (the chosen one is unionSys.Boss, the target of
/// UnionBossFight), the loot of the chosen boss, the bids of the equip on auction and the
/// distribution records, each listed one line per entry from unionSys.theUinion.
/// </summary>
public class lgClanDungeonMag : MonoBehaviour
{
	public static lgClanDungeonMag ins = null;

	public GameObject FubenPanel;	//Boss列表
	public GameObject RewardPanel;	//战利品
	public GameObject AucPanel;		//竞拍
	public GameObject RecPanel;		//分配记录
	public UILabel BossLabel;
	public UILabel RewardLabel;
	public UILabel AucLabel;
	public UILabel RecLabel;
	public UILabel ScoreLabel;		//工会积分、我的出价和排名
	public UIInput BidInput;		//出价

	public int ChooseBossIndex = 0;
	public int ChooseEquipIndex = 0;

	void Awake()
	{
		ins = this;
		if (FubenPanel == null) FubenPanel = transform.FindChild("FubenPanel").gameObject;
		if (RewardPanel == null) RewardPanel = transform.FindChild("RewardPanel").gameObject;
		if (AucPanel == null) AucPanel = transform.FindChild("AucPanel").gameObject;
		if (RecPanel == null) RecPanel = transform.FindChild("RecPanel").gameObject;
		if (BossLabel == null) BossLabel = FubenPanel.transform.FindChild("Label").GetComponent<UILabel>();
		if (RewardLabel == null) RewardLabel = RewardPanel.transform.FindChild("Label").GetComponent<UILabel>();
		if (AucLabel == null) AucLabel = AucPanel.transform.FindChild("Label").GetComponent<UILabel>();
		if (RecLabel == null) RecLabel = RecPanel.transform.FindChild("Label").GetComponent<UILabel>();
		if (ScoreLabel == null) ScoreLabel = transform.FindChild("Label_Score").GetComponent<UILabel>();
		if (BidInput == null) BidInput = AucPanel.transform.FindChild("BidInput").GetComponent<UIInput>();
	}

	/// <summary>
	/// Opens the window on the boss list and asks the server for the bosses.
	/// </summary>
	public void OpenFubenPanel()
	{
		gameObject.SetActive(true);
		ShowPanel(FubenPanel);
		unionSys.Ins.ask_union_Boss_Info();
	}

	/// <summary>
	/// Lists the bosses and makes the chosen one (ChooseBossIndex, the first when out of range)
	/// the fight target.
	/// </summary>
	public void FubenPanelUpdateUI()
	{
		ShowPanel(FubenPanel);
		List<UnionBoss> bosses = unionSys.Ins.theUinion.UnionBossList;
		if (ChooseBossIndex < 0 || ChooseBossIndex >= bosses.Count)
		{
			ChooseBossIndex = 0;
		}
		string text = string.Empty;
		for (int i = 0; i < bosses.Count; i++)
		{
			UnionBoss boss = bosses[i];
			text += (i == ChooseBossIndex ? "> " : string.Empty) + "Boss " + boss.Boss_Id + " Lv." + boss.Boss_Lvl
				+ " HP " + string.Format("{0:f0}", boss.Boss_Blood) + " " + boss.Last_Key_Player + "\n";
		}
		BossLabel.text = text;
		unionSys.Ins.Boss = bosses.Count > 0 ? bosses[ChooseBossIndex] : null;
		UpdateScore();
	}

	/// <summary>
	/// Starts the fight against the chosen boss.
	/// </summary>
	public void UnionBossFight()
	{
		if (unionSys.Ins.Boss != null)
		{
			unionSys.Ins.ask_Start_UnionFight(unionSys.Ins.Boss.Boss_Id);
		}
	}

	/// <summary>
	/// The team setting for the chosen boss, whose fight button starts the fight (UnionBossFight).
	/// </summary>
	public void OpenBossCamp()
	{
		PopInformationWindow.ins.Panel_TeamSetting.GetComponent<CampGrid>().OpenUnionBossCamp();
	}

	/// <summary>
	/// Asks for the loot of the chosen boss.
	/// </summary>
	public void OpenReward()
	{
		if (unionSys.Ins.Boss != null)
		{
			unionSys.Ins.ask_union_boss_equip_data(unionSys.Ins.Boss.Boss_Id);
		}
	}

	/// <summary>
	/// Asks for the bids on the chosen equip of the loot (ChooseEquipIndex).
	/// </summary>
	public void OpenAuc()
	{
		BossEquipInfo info = ChosenEquip();
		if (info != null)
		{
			unionSys.Ins.ask_union_equip_Auc_Data(info.Boss_id, info.Equip_Id);
		}
	}

	/// <summary>
	/// Bids the points typed in on the chosen equip.
	/// </summary>
	public void Bid()
	{
		BossEquipInfo info = ChosenEquip();
		int score;
		if (info != null && int.TryParse(BidInput.text, out score))
		{
			unionSys.Ins.ask_equip_auc(info.Boss_id, info.Equip_Id, score);
		}
	}

	/// <summary>
	/// Asks who got the chosen boss's loot.
	/// </summary>
	public void OpenRec()
	{
		if (unionSys.Ins.Boss != null)
		{
			unionSys.Ins.ask_DistrRec(unionSys.Ins.Boss.Boss_Id);
		}
	}

	private BossEquipInfo ChosenEquip()
	{
		List<BossEquipInfo> list = unionSys.Ins.theUinion.UnionBossEquipList;
		return ChooseEquipIndex >= 0 && ChooseEquipIndex < list.Count ? list[ChooseEquipIndex] : null;
	}

	/// <summary>
	/// Loot of the boss: equip, count and highest bid.
	/// </summary>
	public void OpenRewardUpdateUI()
	{
		ShowPanel(RewardPanel);
		string text = string.Empty;
		foreach (BossEquipInfo info in unionSys.Ins.theUinion.UnionBossEquipList)
		{
			text += equipName(info.GetEquipInfo(), info.Equip_Id) + " x" + info.Count + " " + info.Max_score + "\n";
		}
		RewardLabel.text = text;
	}

	/// <summary>
	/// Bids on the equip, highest first.
	/// </summary>
	public void Ask_Auc_Data_UpdateUI()
	{
		ShowPanel(AucPanel);
		string text = string.Empty;
		foreach (AucData bid in unionSys.Ins.theUinion.UnionAucDatalist)
		{
			text += bid.Player_name + " Lv." + bid.Player_Lvl + " " + bid.Score + "\n";
		}
		AucLabel.text = text;
		UpdateScore();
	}

	/// <summary>
	/// After a bid: the bid list and the scores again, and where the bid ranks.
	/// </summary>
	public void Ask_Auc_UpdateUI()
	{
		Ask_Auc_Data_UpdateUI();
		unionSys.Ins.ask_Equip_Rank();
	}

	/// <summary>
	/// After a successful bid the loot list, whose highest bids may have changed, is shown again.
	/// </summary>
	public void AucSuccessUpdateUI()
	{
		OpenRewardUpdateUI();
	}

	/// <summary>
	/// Who got which equip for how many points.
	/// </summary>
	public void AucDataUpdateUI()
	{
		ShowPanel(RecPanel);
		string text = string.Empty;
		foreach (DistrRecInfo rec in unionSys.Ins.theUinion.UnionDistrRecList)
		{
			text += rec.PlayerName + " " + equipName(rec.GetEquipInfo(), rec.Equip_id) + " " + rec.Score + "\n";
		}
		RecLabel.text = text;
	}

	/// <summary>
	/// After the rank of my bid came.
	/// </summary>
	public void Ask_UpdateUI()
	{
		UpdateScore();
	}

	private void UpdateScore()
	{
		clientUnion u = unionSys.Ins.theUinion;
		ScoreLabel.text = u.Union_Score + " " + u.Auc_Score + " " + u.Auc_Rank;
	}

	private void ShowPanel(GameObject panel)
	{
		FubenPanel.SetActive(panel == FubenPanel);
		RewardPanel.SetActive(panel == RewardPanel);
		AucPanel.SetActive(panel == AucPanel);
		RecPanel.SetActive(panel == RecPanel);
	}

	private static string equipName(NormalEquipDate data, int id)
	{
		return data != null ? data.name : id.ToString();
	}
}
