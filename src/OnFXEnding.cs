/// <summary>
/// Called when an effect ends.
/// </summary>
public delegate void OnFXEnding();	//特效结束
