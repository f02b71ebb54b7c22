public class BaseData
{
	/// <summary>
	/// Slots of normalRoleBase.list_equip.
	/// </summary>
	public class eEquipPartType
	{
		public const int EquipType_Weapon = (int)equipDefine.equip_pos.ep_weapons;
	}
}
