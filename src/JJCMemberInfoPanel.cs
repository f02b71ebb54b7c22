/// <summary>
/// pvp悬赏栏成员界面脚本，按地方名次开启
/// </summary>

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Member detail popup showing a ranked player's name, rank digits, up to five hero heads and total
/// fight value. For kJJC, the data is requested from worldPlayerMgr and arrives in
/// CB_ask_world_player_info. For kJJC_TZ, a pkPlayer is read directly.
/// </summary>
public class JJCMemberInfoPanel : MonoBehaviour {
	public GameObject PaiMing;
	public UILabel successCount;
	public UILabel gonghui;
	public UIGrid grid;
	public UILabel AttackValue;
	public GameObject prefab;
	public GameObject IMGNumber;
	/// <summary>
	/// Set by the caller before OPen. It is cast to playerRank for kJJC and to pkPlayer for
	/// kJJC_TZ.
	/// </summary>
	public object playerRankData;
	public UILabel lbl_playName;

	public GameObject panelContent;

	/// <summary>
	/// Remembers the last world id requested. A repeat kJJC open for the same id skips the request,
	/// and -1 forces a new one.
	/// </summary>
	private int worldID = -1;

	List<GameObject> heroHeads = new List<GameObject>();
	public List<GameObject> picList = new List<GameObject>();

	public void Awake()
	{
		// Five head slots are created once and later shown or hidden per player.
		for (int i = 0; i < 5; i++)
		{
			GameObject go = Instantiate(prefab) as GameObject;
			go.transform.parent = grid.transform;
			Vector3 pos = go.transform.localPosition;
			pos.z = 0;
			go.transform.localPosition = pos;
			go.transform.localScale = Vector3.one;
			heroHeads.Add(go);
		}

		grid.repositionNow = true;

		// The content is parked off-screen at y 2000 until callback moves it to y 0.
		panelContent.transform.position = new Vector3(0, 2000, -50);
	}

	public void OPen(JJCMemberType state)
	{
		if (state == JJCMemberType.kJJC)
		{
			playerRank t_player = (playerRank)playerRankData;
			// A new world id starts loading and sends a request; the same id simply shows the
			// content that was already filled in.
			if (worldID != t_player.world_id)
			{
				Loading.Ins.StartLoading();
				worldID = t_player.world_id;
				UIStringMag.inst.Num_Pic(t_player.rank, picList, PaiMing, IMGNumber, 51, true);
				//请求是谁？的消息
				worldPlayerMgr.Ins.CB_Obj = this.gameObject;
				// The callback is found by this name string, which must match
				// CB_ask_world_player_info; that method stops the loading indicator.
				worldPlayerMgr.Ins.CB_Fun = "CB_ask_world_player_info";
				worldPlayerMgr.Ins.ask_world_player_info_for_jjc(worldID);
			}
			else
			{
				callback();
			}
		}
		else if (state == JJCMemberType.kJJC_TZ)
		{
			Loading.Ins.StartLoading();
			// Cleared so that a later kJJC open always sends a fresh request.
			worldID = -1;
			pkPlayer t_player = (pkPlayer)playerRankData;
			lbl_playName.text = t_player.player.nickName;
			UIStringMag.inst.Num_Pic(t_player.fightRank, picList, PaiMing, IMGNumber, 51, true);

			List<normalRoleBase> teamHeroList = new List<normalRoleBase>();
			// The player goes first, then the babies. Only the first five entries get a head, and
			// their fight values are summed.
			teamHeroList.Add(t_player.player);

			if (t_player.list_baby.Count > 0)
				teamHeroList.AddRange(t_player.list_baby.ToArray());

			int AttackCount = 0;
			for (int i = 0; i < 5; i++)
			{
				if (teamHeroList != null && i < teamHeroList.Count && teamHeroList[i] != null)
				{
					heroHeads[i].SetActive(true);
					heroHeads[i].GetComponent<lgHeroCardMag>().InitTouxiang(teamHeroList[i], false, true);
					AttackCount += teamHeroList[i].getFight();
				}
				else
				{
					heroHeads[i].SetActive(false);
				}
			}
			AttackValue.text = AttackCount.ToString();
			Loading.Ins.StopLoading();
			callback();
		}
	}

	public void CB_ask_world_player_info(pkPlayer thisRole)
	{
		pkPlayer t_player = thisRole;
		lbl_playName.text = t_player.player.nickName;
		List<normalRoleBase> teamHeroList = new List<normalRoleBase>();

		// This path fills heads only from list_baby; the player is not added to the lineup.
		if (t_player.list_baby.Count > 0)
			teamHeroList.AddRange(t_player.list_baby.ToArray());

		int AttackCount = 0;
		for (int i = 0; i < 5; i++)
		{
			if (teamHeroList != null && i < teamHeroList.Count && teamHeroList[i] != null)
			{
				heroHeads[i].SetActive(true);
				heroHeads[i].GetComponent<lgHeroCardMag>().InitTouxiang(teamHeroList[i], false, true);
				AttackCount += teamHeroList[i].getFight();
			}
			else
			{
				heroHeads[i].SetActive(false);
			}
		}
		AttackValue.text = AttackCount.ToString();
		successCount.text = t_player.win.ToString();
		gonghui.text = t_player.union_name;
		Loading.Ins.StopLoading();
		callback();
	}

	//弹出一个框
	private void callback()
	{
		// Brings the content on-screen, then plays the position and scale tweens forward.
		panelContent.transform.position = new Vector3(0, 0, -50);

		UIPVPMag.Ins.panel_JJCMember.GetComponent<TweenPosition>().Play(true);

		//缩放
		TweenScale ts = UIPVPMag.Ins.panel_JJCMember.GetComponentInChildren<TweenScale>();
		ts.enabled = true;
		ts.Play(true);
		ts.Reset();
	}
}
