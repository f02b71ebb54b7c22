/// <summary>
/// Called when a hero card is clicked.
/// </summary>
public delegate void CallHero();	//英雄卡片点击回调
