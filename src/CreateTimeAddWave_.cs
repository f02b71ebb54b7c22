/// <summary>
/// One entry of a creator's TimeAddWaveList (stage JSON): comma-separated wave ids, one picked at
/// random, and the delay after which it is spawned.
/// </summary>
public class CreateTimeAddWave_
{
	public string WaveId;
	public double CreateTime;
}
