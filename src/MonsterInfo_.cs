/// <summary>
/// One group of monsters in a wave (WaveMonsterInfo_.MonsterList).
/// </summary>
public class MonsterInfo_
{
	public int MonsterId;
	public int MonsterType;
	public int Amount;
	public int Level;
	public double Intensity;
	public double Interval;
	public string CreatePos;
	public string SkillId;
	public int IsCaption;
	public string AStr;
}
