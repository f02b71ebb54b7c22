/// <summary>
/// Whether a hero rests or is in the fighting team (normalRoleBase.State, baby_rest at first).
/// </summary>
public enum babyState
{
	baby_rest,		//休息
	baby_fight,		//出战
}
