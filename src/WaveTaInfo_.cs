using System.Collections.Generic;

/// <summary>
/// One tower wave of the stage JSON (WaveTaInfoList).
/// </summary>
public class WaveTaInfo_
{
	public int WaveId;
	public int CampId;
	public int CampState;
	public int InBSId;
	public List<TaInfo_> TaList;
}
