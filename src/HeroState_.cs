/// <summary>
/// Whether a hero card is in the fighting team or resting. A card with neither state set (0)
/// sends no callbacks.
/// </summary>
public enum HeroState_
{
	Combat = 1,		//出战
	Sleep = 2,		//休息
}
