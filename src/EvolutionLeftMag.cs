using UnityEngine;

/// <summary>
/// One row of a property comparison: title, current value, next value and an up or down arrow.
/// Values are shown as whole numbers after an NGUI colour tag.
/// </summary>
public class EvolutionLeftMag : MonoBehaviour
{
	public UILabel Title;			//属性名
	public UILabel Value;			//当前值
	public UILabel NextValue;		//下一级的值
	public GameObject JiantouUp;	//上升箭头
	public GameObject JiantouDown;	//下降箭头

	void Awake()
	{
		if (Title == null) Title = transform.FindChild("Label_Title").GetComponent<UILabel>();
		if (Value == null) Value = transform.FindChild("Label_Value").GetComponent<UILabel>();
		if (NextValue == null) NextValue = transform.FindChild("Label_NextValue").GetComponent<UILabel>();
		if (JiantouUp == null) JiantouUp = transform.FindChild("Jiantou_Up").gameObject;
		if (JiantouDown == null) JiantouDown = transform.FindChild("Jiantou_Down").gameObject;
	}

	public void SetTitle(string sTitle)
	{
		Title.text = sTitle;
	}

	public void SetValue(float fValue, string sColor)
	{
		Value.text = sColor + string.Format("{0:f0}", fValue);
	}

	/// <summary>
	/// Every property kind is shown the same way, as a whole number.
	/// </summary>
	public void SetValue(int nPropId, float fValue, string sColor)
	{
		SetValue(fValue, sColor);
	}

	public void SetValue(int nValue)
	{
		Value.text = nValue.ToString();
	}

	public void SetValue(string sValue)
	{
		Value.text = sValue;
	}

	/// <summary>
	/// Text of the current value as given, e.g. "28/30" for a level row.
	/// </summary>
	public void set_left_value_string(string sValue, string sColor)
	{
		Value.text = sColor + sValue;
	}

	public void SetNextValue(bool bShow, float fValue, string sColor)
	{
		NextValue.gameObject.SetActive(bShow);
		NextValue.text = sColor + string.Format("{0:f0}", fValue);
	}

	public void SetShowJiantou(bool bUp, bool bDown)
	{
		JiantouUp.SetActive(bUp);
		JiantouDown.SetActive(bDown);
	}

	/// <summary>
	/// Hides the next value and the arrows, leaving title and current value.
	/// </summary>
	public void hide_life_info()
	{
		NextValue.gameObject.SetActive(false);
		JiantouUp.SetActive(false);
		JiantouDown.SetActive(false);
	}
}
