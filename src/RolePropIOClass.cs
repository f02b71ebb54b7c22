/*
 * Keeps three kinds of role property: base values, current values in ageProp (such as health), and
 * a list of additive modifiers. It combines them into final values and pushes walk speed, attack
 * cooldown and health-change callbacks to the owning mLg. Every setter also writes a shadow entry
 * in checkBackProp or checkBackAgeProp that holds value + index + 13.3. Every getter recomputes
 * that difference, and when it is off by more than 2, calls judgeSys.Ins.ask_report_waigua and
 * answers from the shadow instead. For that reason, writes must go through the setters; a direct
 * write to baseProp makes the next read report and return the old value.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// An empty component; all the property logic is in xdRolePropIOPut.
/// </summary>
public class xdRolePropIO : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
public class xdRolePropIOPut
{
	public bool controlHealth = false;		//	不受血量控制
	public int career=0;						//	职业
	public int race=0;							//	种族

	public xdRolePropSpc.xdRoleProp ageProp = new xdRolePropSpc.xdRoleProp();
	public xdRolePropSpc.xdRoleProp baseProp = new xdRolePropSpc.xdRoleProp();
	public List<xdRolePropSpc.xdRoleProp> addPropList = new List<xdRolePropSpc.xdRoleProp>(0);
	public List<xdRolePropIOPut> addPropEvent = new List<xdRolePropIOPut>(0);
	public float eventAge = 0;
	public xdBaseRoleLogic mLg = null;

	/// <summary>
	/// xdRolePropIOPut is not a MonoBehaviour, so Unity never calls this; its owner has to call it.
	/// </summary>
	public void OnDestroy(){
		mLg = null;
		addPropEvent.Clear ();
		addPropList.Clear ();
	}
	/// <summary>
	/// ei, iPropName and v are shared scratch fields for getFinalProp and getFinalHealthProp, so
	/// calls from more than one thread would overwrite each other's values.
	/// </summary>
	int ei=0;
	public string propName = "";

	ObscuredInt iPropName = 0;
	xdRolePropSpc.xdRoleProp checkBackProp = new xdRolePropSpc.xdRoleProp (13.3f);
	xdRolePropSpc.xdRoleProp checkBackAgeProp = new xdRolePropSpc.xdRoleProp (13.3f);
	ObscuredFloat v=0;

	/// <summary>
	/// Example: base 10 at index 5 gives shadow 28.3; 28.3 − 10 − 18.3 = 0, so there is no report.
	/// If base is changed to 20 without the shadow, 8.3 − 18.3 = −10, which reports and returns
	/// 28.3 − 5 − 13.3 = 10.
	/// </summary>
	public float getFinalProp(xdRolePropSpc.enuXdRoleProp propName)
	{
		iPropName = (int)propName;
		v = (float)baseProp.propList [iPropName];

		float lookfor = (float)(checkBackProp.propList [iPropName] - baseProp.propList [iPropName]);
		// The pair is subtracted in double, so float rounding of large values is never reported;
		// a tolerance of ±2 absorbs small drifts.
		lookfor -= iPropName + 13.3f;
		if (lookfor > 2 || lookfor < -2) 
		{
			judgeSys.Ins.ask_report_waigua ();
			v = (float)checkBackProp.propList [iPropName] - iPropName - 13.3f;
		}

		// Adds every modifier's value at this index on top of the base value.
		for (ei = 0; ei < addPropList.Count; ei++)
		{
			v += (float)addPropList[ei].propList[iPropName];
		}
		// Only these six properties are floored at 1; the others may come out zero or negative
		// once modifiers are added.
		if (propName == xdRolePropSpc.enuXdRoleProp.rpHealth
			|| propName == xdRolePropSpc.enuXdRoleProp.rpLevel
			|| propName == xdRolePropSpc.enuXdRoleProp.rpSunViewDist
			|| propName == xdRolePropSpc.enuXdRoleProp.rpNightViewDist
			|| propName == xdRolePropSpc.enuXdRoleProp.rpRotSpeed
			|| propName == xdRolePropSpc.enuXdRoleProp.rpWalkSpeed)
		{
			if (v < 1)
			{
				v = 1;
			}
		}

		return v;
	}
	/// <summary>
	/// Same checks as getFinalProp for index 1, but done in double throughout, and the floor of 1
	/// always applies.
	/// </summary>
	public double getFinalHealthProp()
	{
		iPropName = 1;
		double v = baseProp.propList [iPropName];
		double lookfor = checkBackProp.propList [iPropName] - v;
		lookfor -= iPropName + 13.3f ;
		if (lookfor > 2 || lookfor < -2) 
		{
			judgeSys.Ins.ask_report_waigua ();
			v = checkBackProp.propList [iPropName] - iPropName - 13.3f;
		}

		for (ei = 0; ei < addPropList.Count; ei++)
		{
			v = v + addPropList[ei].propList[iPropName];
		}

		if (v < 1)
		{
			v = 1;
		}
		return v;
	}
	/// <summary>
	/// Returns a new set where each index is its base value plus every modifier, with no floors;
	/// ask_report_waigua is called once for each index whose shadow disagrees.
	/// </summary>
	public xdRolePropSpc.xdRoleProp getFinalProp()
	{
		xdRolePropSpc.xdRoleProp ret = new xdRolePropSpc.xdRoleProp();
		int nLenArr = (int)xdRolePropSpc.enuXdRoleProp.rpCount;
		xdRolePropSpc.xdRoleProp propTyp=null;
		for (int i = 0; i < addPropList.Count; i++)
		{
			propTyp = addPropList[i];
			for (int j = 0; j < nLenArr; j++)
			{
				ret.propList[j] += propTyp.propList[j];
			}
		}
		for (int j = 0; j < nLenArr; j++)
		{
			float lookfor = (float)(checkBackProp.propList [j] - baseProp.propList [j]);
			lookfor -= j + 13.3f ;
			if (lookfor > 2 || lookfor < -2) 
			{
				judgeSys.Ins.ask_report_waigua ();
				ret.propList [j] += (float)checkBackProp.propList [j] - j - 13.3f;
			} 
			else 
			{
				ret.propList [j] += (float)baseProp.propList [j];
			}
		}

		return ret;
	}
	public void setBaseProp(xdRolePropSpc.enuXdRoleProp propName,double _v)
	{
		// resetAlertAttack receives the new value before it is stored.
		if (mLg && propName == xdRolePropSpc.enuXdRoleProp.rpAlertAttackSort)
		{
			mLg.resetAlertAttack((float)_v);
		}
		baseProp.propList[(int)propName] = _v;
		// The shadow has to be written with the base value, or the next read reports and falls
		// back to the shadow.
		checkBackProp.propList [(int)propName] = _v + (int)propName + 13.3f;
		if (mLg)
		{
			// Walk speed and attack cooldown are pushed as final values, modifiers included.
			if (propName == xdRolePropSpc.enuXdRoleProp.rpWalkSpeed)
			{
				mLg.setRoleWalkSpeed(getFinalProp(propName));
			}
			if (propName == xdRolePropSpc.enuXdRoleProp.rpAttackCDTime)
			{
				mLg.setRoleAttackSpeed (getFinalProp (propName));
			}
			if (propName == xdRolePropSpc.enuXdRoleProp.rpHealth)
			{
				// Health callbacks run on every base-health write, even when the value is
				// unchanged.
				xdBaseRoleLogic.funcByHealthChg func=null;
				for (int i = 0; i < mLg.nXzFuncByHealthChgList.Count; i++)
				{
					func = mLg.nXzFuncByHealthChgList[i];
					if (func != null)
					{
						func(mLg);
					}
				}
			}
		}
	}
	public void setBaseProp(xdRolePropSpc.xdRoleProp prop)
	{
		// The old final values are read before the overwrite, so walk speed and attack cooldown
		// are pushed only when they change; health callbacks always run.
		float pOldRpWalkSpeed = getFinalProp (xdRolePropSpc.enuXdRoleProp.rpWalkSpeed);
		float pOldRpAttackCDTime = getFinalProp (xdRolePropSpc.enuXdRoleProp.rpAttackCDTime);
		int nLenArr = (int)xdRolePropSpc.enuXdRoleProp.rpCount;
		for (int i = 0; i < nLenArr; i++) 
		{
			baseProp.propList [i] = prop.propList [i];
			checkBackProp.propList [i] = prop.propList [i] + i + 13.3f;
		}
		if (mLg)
		{
			float curRpWalkSpeed = getFinalProp (xdRolePropSpc.enuXdRoleProp.rpWalkSpeed);
			if (pOldRpWalkSpeed != curRpWalkSpeed) 
			{
				mLg.setRoleWalkSpeed (curRpWalkSpeed);
			}
			float curRpAttackCDTime = getFinalProp (xdRolePropSpc.enuXdRoleProp.rpAttackCDTime);
			if (pOldRpAttackCDTime != curRpAttackCDTime) 
			{
				mLg.setRoleAttackSpeed (curRpAttackCDTime);
			}
			xdBaseRoleLogic.funcByHealthChg func=null;
			for (int i = 0; i < mLg.nXzFuncByHealthChgList.Count; i++)
			{
				func = mLg.nXzFuncByHealthChgList[i];
				if (func != null)
				{
					func(mLg);
				}
			}
		}
	}
	/// <summary>
	/// Returns the base value alone, without modifiers or floors.
	/// </summary>
	public float getBaseProp(xdRolePropSpc.enuXdRoleProp propName)
	{
		int pName = (int)propName;
		float lookfor = (float)(checkBackProp.propList [pName] - baseProp.propList [pName]);
		lookfor -= pName + 13.3f ;
		if (lookfor > 2 || lookfor < -2) 
		{
			judgeSys.Ins.ask_report_waigua ();
			return (float)checkBackProp.propList [pName] - pName - 13.3f;
		} 
		else 
		{
			return (float)baseProp.propList [pName];
		}
	}
	public double getBaseHealthProp()
	{
		int pName = 1;
		double lookfor = checkBackProp.propList [pName] - baseProp.propList [pName];
		lookfor -= pName + 13.3f ;
		if (lookfor > 2 || lookfor < -2) 
		{
			judgeSys.Ins.ask_report_waigua ();
			return checkBackProp.propList [pName] - pName -13.3f;
		} 
		else 
		{
			return baseProp.propList [pName];
		}
	}
	public void setAgeProp(xdRolePropSpc.enuXdRoleProp propName,double _v)
	{
		// With controlHealth set, only this overload ignores health; setAgeProp(prop) and the add
		// and remove methods still change it.
		if (controlHealth && propName == xdRolePropSpc.enuXdRoleProp.rpHealth)
		{
			return;
		}
		float pHpV = (float)ageProp.propList[(int)propName];
		ageProp.propList[(int)propName] = _v;
		// 13.300000190734863 is 13.3f widened to double, so this shadow matches what the float
		// getters subtract.
		checkBackAgeProp.propList [(int)propName] = _v + (int)propName + 13.300000190734863;
		if (mLg)
		{
			// Unlike setBaseProp, the callbacks fire only when the current health actually
			// changes.
			if (propName == xdRolePropSpc.enuXdRoleProp.rpHealth && pHpV != _v)
			{
				xdBaseRoleLogic.funcByHealthChg func=null;
				for (int i = 0; i < mLg.nXzFuncByHealthChgList.Count; i++)
				{
					func = mLg.nXzFuncByHealthChgList[i];
					if (func != null)
					{
						func(mLg);
					}
				}
			}
		}
	}
	public void setAgeProp(xdRolePropSpc.xdRoleProp prop)
	{
		int nLenArr = (int)xdRolePropSpc.enuXdRoleProp.rpCount;
		for (int i = 0; i < nLenArr; i++) 
		{
			ageProp.propList [i] = prop.propList [i];
			checkBackAgeProp.propList [i] = prop.propList [i] + i + 13.300000190734863;
		}

		if (mLg)
		{
			xdBaseRoleLogic.funcByHealthChg func=null;
			for (int i = 0; i < mLg.nXzFuncByHealthChgList.Count; i++)
			{
				func = mLg.nXzFuncByHealthChgList[i];
				if (func != null)
				{
					func(mLg);
				}
			}
		}
	}
	public float getAgeProp(xdRolePropSpc.enuXdRoleProp propName)
	{
		int pName = (int)propName;
		float lookfor = (float)(checkBackAgeProp.propList [pName] - ageProp.propList [pName]);
		lookfor -= pName + 13.3f ;
		if (lookfor > 2 || lookfor < -2) 
		{
			judgeSys.Ins.ask_report_waigua ();
			return (float)checkBackAgeProp.propList [pName] - pName - 13.3f;
		} 
		else 
		{
			return (float)ageProp.propList [pName];
		}
	}
	public double getAgeHealthProp()
	{
		int pName = 1;
		double lookfor = checkBackAgeProp.propList [pName] - ageProp.propList [pName];
		lookfor -= pName + 13.3f;
		if (lookfor > 2 || lookfor < -2) 
		{
			judgeSys.Ins.ask_report_waigua ();
			return checkBackAgeProp.propList [pName] - pName - 13.300000190734863;
		} 
		else 
		{
			return ageProp.propList [pName];
		}
	}

	/// <summary>
	/// Besides listing the modifier, this applies its health and attack to the current values right
	/// away. Health is floored at 1 and attack at 0; for example, health 50 with −80 gives −30,
	/// which becomes 1.
	/// </summary>
	public void setAddProp(xdRolePropSpc.xdRoleProp prop)
	{
		addPropList.Add(prop);
		int attrHp = (int)xdRolePropSpc.enuXdRoleProp.rpHealth;
		int attrAttack = (int)xdRolePropSpc.enuXdRoleProp.rpAttack;
		if (prop.propList[attrHp] != 0)
		{
			ageProp.propList[attrHp] += prop.propList[attrHp];
			if (ageProp.propList[attrHp] < 1)
			{
				ageProp.propList[attrHp] = 1;
			}
			checkBackAgeProp.propList [attrHp] = ageProp.propList [attrHp] + attrHp + 13.300000190734863;
		}
		if (prop.propList[attrAttack] != 0)
		{
			ageProp.propList[attrAttack] += prop.propList[attrAttack];
			if (ageProp.propList[attrAttack] < 0)
			{
				ageProp.propList[attrAttack] = 0;
			}
			checkBackAgeProp.propList [attrAttack] = ageProp.propList [attrAttack] + attrAttack + 13.300000190734863;
		}
		if (mLg)
		{
			float vChk = (float)prop.propList[(int)xdRolePropSpc.enuXdRoleProp.rpWalkSpeed];
			if (vChk != 0)
			{
				mLg.setRoleWalkSpeed(getFinalProp(xdRolePropSpc.enuXdRoleProp.rpWalkSpeed));
			}
			vChk=(float)prop.propList[(int)xdRolePropSpc.enuXdRoleProp.rpAttackCDTime];
			if (vChk != 0)
			{
				mLg.setRoleAttackSpeed(getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime));
			}
			xdBaseRoleLogic.funcByHealthChg func=null;
			for (int i = 0; i < mLg.nXzFuncByHealthChgList.Count; i++)
			{
				func = mLg.nXzFuncByHealthChgList[i];
				if (func != null)
				{
					func(mLg);
				}
			}
		}
	}
	/// <summary>
	/// Removes by reference. Current health is not reduced by the modifier; it is capped at the
	/// final health computed after removal. For example, if final health drops from 150 to 100, a
	/// current 120 becomes 100 and a current 80 stays 80. Attack is subtracted.
	/// </summary>
	public void setRemoveProp(xdRolePropSpc.xdRoleProp prop)
	{
		addPropList.Remove(prop);
		int attrHp = (int)xdRolePropSpc.enuXdRoleProp.rpHealth;
		int attrAttack = (int)xdRolePropSpc.enuXdRoleProp.rpAttack;
		if (prop.propList[attrHp] != 0)
		{
			ageProp.propList[attrHp] = getFinalHealthProp() < ageProp.propList[attrHp] ? getFinalHealthProp() : ageProp.propList[attrHp];
			if (ageProp.propList[attrHp] < 1)
			{
				ageProp.propList[attrHp] = 1;
			}
			checkBackAgeProp.propList [attrHp] = ageProp.propList [attrHp] + attrHp + 13.300000190734863;
		}
		if (prop.propList[attrAttack] != 0)
		{
			ageProp.propList[attrAttack] -= prop.propList[attrAttack];
			if (ageProp.propList[attrAttack] < 0)
			{
				ageProp.propList[attrAttack] = 0;
			}
			checkBackAgeProp.propList [attrAttack] = ageProp.propList [attrAttack] + attrAttack + 13.300000190734863;
		}

		if (mLg)
		{
			float vChk = (float)prop.propList[(int)xdRolePropSpc.enuXdRoleProp.rpWalkSpeed];
			if (vChk != 0)
			{
				mLg.setRoleWalkSpeed(getFinalProp(xdRolePropSpc.enuXdRoleProp.rpWalkSpeed));
			}
			vChk=(float)prop.propList[(int)xdRolePropSpc.enuXdRoleProp.rpAttackCDTime];
			if (vChk != 0)
			{
				mLg.setRoleAttackSpeed(getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime));
			}
			xdBaseRoleLogic.funcByHealthChg func=null;
			for (int i = 0; i < mLg.nXzFuncByHealthChgList.Count; i++)
			{
				func = mLg.nXzFuncByHealthChgList[i];
				if (func != null)
				{
					func(mLg);
				}
			}
		}
	}
	/// <summary>
	/// Removes only the first modifier whose name matches; if none matches, nothing changes and no
	/// callbacks run.
	/// </summary>
	public void setRemoveProp(string name)
	{
		xdRolePropSpc.xdRoleProp removeProp=null;
		xdRolePropSpc.xdRoleProp propTyp=null;
		for (int i = 0; i < addPropList.Count; i++)
		{
			propTyp = addPropList[i];
			if (name == propTyp.name)
			{
				removeProp = propTyp;
				addPropList.Remove(propTyp);
				break;
			}
		}
		if (removeProp != null)
		{
			int attrHp = (int)xdRolePropSpc.enuXdRoleProp.rpHealth;
			int attrAttack = (int)xdRolePropSpc.enuXdRoleProp.rpAttack;
			if (removeProp.propList[attrHp] != 0)
			{
				// Unlike the by-reference overload, this subtracts the modifier's health directly,
				// flooring at 1.
				ageProp.propList[attrHp] -= removeProp.propList[attrHp];
				if (ageProp.propList[attrHp] < 1)
				{
					ageProp.propList[attrHp] = 1;
				}
				checkBackAgeProp.propList [attrHp] = ageProp.propList [attrHp] + attrHp+ 13.300000190734863;
			}
			if (removeProp.propList[attrAttack] != 0)
			{
				ageProp.propList[attrAttack] -= removeProp.propList[attrAttack];
				if (ageProp.propList[attrAttack] < 0)
				{
					ageProp.propList[attrAttack] = 0;
				}
				checkBackAgeProp.propList [attrAttack] = ageProp.propList [attrAttack] + attrAttack + 13.300000190734863;
			}
			if (mLg)
			{
				float vChk = (float)removeProp.propList[(int)xdRolePropSpc.enuXdRoleProp.rpWalkSpeed];
				if (vChk != 0)
				{
					mLg.setRoleWalkSpeed(getFinalProp(xdRolePropSpc.enuXdRoleProp.rpWalkSpeed));
				}
				vChk=(float)removeProp.propList[(int)xdRolePropSpc.enuXdRoleProp.rpAttackCDTime];
				if (vChk != 0)
				{
					mLg.setRoleAttackSpeed(getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackCDTime));
				}
				xdBaseRoleLogic.funcByHealthChg func=null;
				for (int i = 0; i < mLg.nXzFuncByHealthChgList.Count; i++)
				{
					func = mLg.nXzFuncByHealthChgList[i];
					if (func != null)
					{
						func(mLg);
					}
				}
			}
		}
	}
}
