/// <summary>
/// Screen of the emblem UI; each ends back to the one before it.
/// </summary>
public enum HeraldryUi_
{
	Ui_null,
	ChooseHd,	//选择英雄
	OneHdUI,	//一个英雄主界面
	UpHdUI,		//升级
}
