/// <summary>
/// A request to the battle music player: what to do and the music or event name.
/// </summary>
public struct BattleMusicMsg_
{
	public BattleMusicMsgType_ PlayType;
	public string PlayDate;
}
