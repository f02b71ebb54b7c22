/// <summary>
/// Called when an effect finishes playing.
/// </summary>
public delegate void OnFXPlayEnding();	//特效播放结束
