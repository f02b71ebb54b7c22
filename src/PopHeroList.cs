/// <summary>
/// Called to pop up the hero list.
/// </summary>
public delegate void PopHeroList();	//弹出英雄列表
