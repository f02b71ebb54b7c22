/// <summary>
/// Called when the star animation has finished playing.
/// </summary>
public delegate void EndStarAnima();	//星级动画结束
