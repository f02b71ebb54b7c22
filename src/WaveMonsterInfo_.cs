using System.Collections.Generic;

/// <summary>
/// One monster wave of the stage JSON (MonsterWaveInfoList).
/// </summary>
public class WaveMonsterInfo_
{
	public int WaveId;
	public int CampId;
	public int CampState;
	public int InBSId;
	public int TipId;
	public int AttackId;
	public List<MonsterInfo_> MonsterList;
}
