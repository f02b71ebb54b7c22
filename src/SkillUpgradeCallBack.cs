/// <summary>
/// Reports the role, the chosen skill id and whether it is to be upgraded.
/// </summary>
public delegate void SkillUpgradeCallBack(normalRoleBase Role, int nChooseId, bool bIsUpgrade);	//技能升级回调
