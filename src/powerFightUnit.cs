/// <summary>
/// The hero's stats saved before a boosted explore fight, written back after it.
/// </summary>
public class powerFightUnit
{
	public float life;
	public float phyDefense;
	public float magicDefense;
	public float normalAttack;
}
