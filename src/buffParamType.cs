/// <summary>
/// How a buff property changes the role property, read from the buff table (columns 6, 9 and 12).
/// </summary>
public enum buffParamType
{
	bpat_valueAdd,		//数值增加
	bpat_valueSub,		//数值减少
	bpat_percentAdd,	//百分比增加
	bpat_percentSub,	//百分比减少
}
