using UnityEngine;

/// <summary>
/// One emblem of the union emblem picker: a click sends its icon id to the callback set by SetFun.
/// </summary>
public class lgUnionImgEvent : MonoBehaviour
{
	public int UnionImgId;

	private GameObject CB_obj;
	private string CB_Fun = string.Empty;

	public void SetUnionImgid(int id)
	{
		UnionImgId = id;
	}

	public void SetFun(GameObject obj, string fun)
	{
		CB_obj = obj;
		CB_Fun = fun;
	}

	void OnClick()
	{
		if (CB_obj != null && CB_Fun != string.Empty)
		{
			CB_obj.SendMessage(CB_Fun, UnionImgId, SendMessageOptions.DontRequireReceiver);
		}
	}
}
