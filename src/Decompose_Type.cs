/// <summary>
/// What the decompose prompt breaks up.
/// </summary>
public enum Decompose_Type
{
	BabyDecompose,
	EquipDecompose,
}
