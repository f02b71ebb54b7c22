/// <summary>
/// Which skill data a description value is read from.
/// </summary>
public enum E_UiSkillGetDataType_
{
	NowSkillData,
	NextLvlSkillData,
	NextQualitySkillData,
}
