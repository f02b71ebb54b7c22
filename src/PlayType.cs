/// <summary>
/// Sound channel of SoundMag.Play/Stop: background music, effects, story voice
/// (lgMusicPlayMag players 1, 2 and 3).
/// </summary>
public enum PlayType
{
	PT_BG,
	PT_Effect,
	PT_JuQing,
}
