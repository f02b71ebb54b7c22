/// <summary>
/// Attack type of monsters and skills, read from the role table (column 32) into roleBaseData.rat.
/// No code names a member.
/// </summary>
public enum role_attack_type
{
}
