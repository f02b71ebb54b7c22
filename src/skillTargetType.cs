/// <summary>
/// Whom a skill or skill effect acts on, read from the skill table (column 6) and the effect table
/// (column 2). 0 is no member: xdSkillEffect treats it like stt_anyone.
/// </summary>
public enum skillTargetType
{
	stt_enemy = 1,		//敌方
	stt_ours = 2,		//己方
	stt_anyone = 3,		//任何人
}
