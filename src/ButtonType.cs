/// <summary>
/// Tab shown on the hero info panel.
/// </summary>
public enum ButtonType
{
	describe,
	skill,
	friend,
}
