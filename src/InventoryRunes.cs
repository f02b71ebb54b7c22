/*
 * Plain data record for one rune stack's type, count, icon and quality.
 */
using UnityEngine;

public class InventoryRunes
{
	public int nType;
	public int nRunesCount;
	public string sReunesAltas;
	public string sRenuesSprite;
	public int nQuality;
}
