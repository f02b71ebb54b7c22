/// <summary>
/// What a hero card reports when clicked: its slot, the role's real_id and its state.
/// </summary>
public struct HeroCard_CBMsg
{
	public int Posid;
	public int real_Id;
	public HeroState_ thisState;
}
