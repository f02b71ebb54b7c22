/*
 * Clones one prefab into named GameObjects under a shared root, keeps them in AiObjList, and finds
 * or destroys them through that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgAiObjMag
{
	public GameObject NullObj;
	public GameObject AiObjRoot;
	string NullObjName = "NullAiObj";
	string NullObjPath = "UI/";

	public List<GameObject> AiObjList = new List<GameObject>();
	public GameObject CreateOneNullObj(string name)
	{
		GameObject newobj = null;
		// The prefab is loaded from Resources once and cached; the root is a further clone of the
		// same prefab, made on first use.
		if (NullObj == null) NullObj = Resources.Load(NullObjPath + NullObjName, typeof(GameObject)) as GameObject;
		if (NullObj != null)
		{
			newobj = GameObject.Instantiate(NullObj, Vector3.zero, Quaternion.identity) as GameObject;
			if (AiObjRoot == null)
			{
				AiObjRoot = GameObject.Instantiate(NullObj, Vector3.zero, Quaternion.identity) as GameObject;
				AiObjRoot.name = "AiObjRoot";
			}
			newobj.name = name;
			newobj.transform.parent = AiObjRoot.transform;
		}
		// If the prefab did not load, null is still added to the list and returned.
		AiObjList.Add(newobj);
		return newobj;
	}

	public void ClearAiObjList()
	{
		for (int i = 0; i < AiObjList.Count; i++)
		{
			if (AiObjList[i] == null) continue;
			AiObjList[i].SetActive(false);
			AiObjList[i].transform.parent = null;
			// Detached before Destroy so the root stops listing it at once; the root itself is
			// kept.
			GameObject.Destroy(AiObjList[i]);
		}
		AiObjList.Clear();
	}

	/// <summary>
	/// The first name match wins; returns null when nothing matches or the match has no
	/// lgRoleAIMag.
	/// </summary>
	public lgRoleAIMag GetAiObj(string name)
	{
		lgRoleAIMag ai = null;
		for (int i = 0; i < AiObjList.Count; i++)
		{
			if (AiObjList[i] != null && AiObjList[i].name == name)
			{
				ai = AiObjList[i].GetComponent<lgRoleAIMag>();
				break;
			}
		}
		return ai;
	}
}
