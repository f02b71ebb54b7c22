/// <summary>
/// Reports a chosen material hero: its id as a float, the item slot and the index.
/// </summary>
public delegate void SelectedHeroIndex(float fHeroID, int nSelectItem, int nIndex);	//选中进化材料英雄
