/// <summary>
/// Race of a role (roleBaseData.race), an index of UIStringMag.UI_RoleRace_to_des.
/// </summary>
public enum baby_propEnum
{
	HUMAN = 1,
	FURRY = 2,
	MACHANICS = 3,
	DARK = 5,
	DRAGON = 6,
}
