/// <summary>
/// Hero attack type, read from the role table (column 31) into roleBaseData.attack_type. The values
/// start at 1: xdBattleSceneLeader stores attack_type - 1 as rpDamageSort, where 0 is physical, 1
/// magic and above 1 true damage. No code names a member.
/// </summary>
public enum attackType
{
}
