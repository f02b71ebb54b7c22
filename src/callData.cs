/*
 * Pairs one summoned hero with the bonus reward of its reply.
 */
using UnityEngine;
//召唤新伙伴消息包


public class callData {

	public normalRoleBase baby;

	public rewardContent exReward = new rewardContent();
}
