/// <summary>
/// Material a normal equip needs to rise one star: item id and count.
/// </summary>
public class NormalEquipMaterial
{
	public int MaterialId;
	public int Count;
}
