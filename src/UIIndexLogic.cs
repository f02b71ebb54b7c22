/*
 * Keeps a static reference to the last awakened instance and a doorClose flag; Start and Update
 * are empty.
 */
using UnityEngine;

public class UIIndexLogic : MonoBehaviour
{
	public bool doorClose;

	static UIIndexLogic _ins = null;
	public static UIIndexLogic Ins
	{
		get
		{
			return _ins;
		}
	}

	void Awake()
	{
		_ins = this;
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
