/// <summary>
/// One group of towers in a wave (WaveTaInfo_.TaList).
/// </summary>
public class TaInfo_
{
	public int TaId;
	public int TaType;
	public int Amount;
	public int Level;
	public double Intensity;
	public double Interval;
	public string CreatePos;
	public string SkillId;
	public string AStr;
}
