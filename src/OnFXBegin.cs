/// <summary>
/// Called when an effect begins.
/// </summary>
public delegate void OnFXBegin();	//特效开始
