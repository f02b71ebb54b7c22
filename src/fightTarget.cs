/// <summary>
///   探索遇到的战斗对象, 值同探索事件的 eventType
/// </summary>
public enum fightTarget
{
	TARGET_MONSTER = 1,
	TARGET_PLAYER = 2,
}
