/// <summary>
/// Called when the summon animation is closed.
/// </summary>
public delegate void CloseSummonHero();	//关闭召唤动画
