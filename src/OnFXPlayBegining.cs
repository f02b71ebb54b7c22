/// <summary>
/// Called when an effect starts playing.
/// </summary>
public delegate void OnFXPlayBegining();	//特效开始播放
