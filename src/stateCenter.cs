/*
 * Registry of named states plus a map from each state name to the names it may move to.
 * initStateCenter sets the first state once. changeState moves only along a linked edge, calling
 * onLeave on the old state before onEnter on the new one. update forwards to the current state.
 * States are matched by name, so a second state with the same name is refused.
 */
using UnityEngine;
using System.Collections.Generic;

public class stateCenter
{



	List<stateBase> list_state;
	/// <summary>
	/// Key is the source state's name. The value lists target names in the order they were linked.
	/// </summary>
	public Dictionary<string, List<string>> dic_changeMap;
	
	private stateBase curState;
    public stateBase GetCurState()
    {
        return curState;
    }
	
	public stateCenter ()
	{
		list_state = new List<stateBase>();
		dic_changeMap = new Dictionary<string, List<string>>();
	}
	
	stateBase getState(string name)
	{
		foreach(stateBase s in list_state)
		{
			if(s.stateName == name)
				return s;
		}
		
		return null;
	}
	
	public bool registerState(stateBase s)
	{
		if(haveState(s))
		   return false;
		
		list_state.Add(s);
		return true;
	}
	
	public bool haveState(stateBase s)
	{
		string name = s.stateName;
		foreach(stateBase ss in list_state)
		{
			if(ss.stateName == name)
			   return true;
		}
		
		return false;
	}

	/// <summary>
	/// Registers both states if needed. Returns false only when the same link already exists.
	/// </summary>
	public bool linkState(stateBase s1, stateBase s2)
	{
		if(!haveState(s1))
		   registerState(s1);
		
		if(!haveState(s2))
		   registerState(s2);
		
		List<string> list;
		dic_changeMap.TryGetValue(s1.stateName, out list);
		
		if(list == null)
		{
			list = new List<string>();
			dic_changeMap.Add(s1.stateName, list);
		}
		
		if(list.Contains(s2.stateName))
		{
			UnityEngine.Debug.Log("state is exists...");
			return false;
		}
		
		list.Add(s2.stateName);
		
		
		return true;
	}
	
	/// <summary>
	/// Returns false if the state is unregistered or a current state is already set, so it takes
	/// effect at most once.
	/// </summary>
	public bool initStateCenter(stateBase s)
	{
		if(!haveState(s))
		   return false;
		
		if(curState != null)
		   return false;
		
		curState = s;
		curState.onEnter();
		
		return true;
	}
	
	public void initStateCenter(string stateName)
	{
		stateBase s = null;
		foreach(stateBase ss in list_state)
		{
			if(ss.stateName == stateName)
			{
				s = ss;
				break;
			}
		}
		initStateCenter(s);
	}
	
	/// <summary>
	/// Returns false when there is no current state or the name is not linked from it. The current
	/// state does not change in either case.
	/// </summary>
	public bool changeState(string name)
    {
        Debug.Log("changeState:" + name);

        if (dotaClient.Ins.isTestMod)
            Debug.LogError("准备切换新状态到： " + name);

        if (curState == null)	
            return false;

		List<string> list;
		dic_changeMap.TryGetValue(curState.stateName, out list);
        if (list == null)
        {
            if(dotaClient.Ins.isTestMod)
                Debug.LogError("111111切换失败，原来状态为: " + curState.stateName);
            return false;
        }
        if (!list.Contains(name))
        {
            if (dotaClient.Ins.isTestMod)
                Debug.LogError("切换失败，原来状态为: " + curState.stateName);
            return false;
        }
        if (curState != null)
        {
            if (dotaClient.Ins.isTestMod)
                Debug.LogError("切换新状态成功 消亡的老状态为： " + curState.stateName);
        }
        
        
		stateBase ss = getState(name);
		
        curState.onLeave();
		curState = ss;
        curState.onEnter();
		
		return true;
	}
	

	
	/// <summary>
	/// Called once per tick by its owner. It does nothing until a start state is set.
	/// </summary>
	public void update()
	{
		if(curState != null)
		   curState.onUpdate();
	}
	
	public stateBase getStateByName(string name)
	{
		for(int i = 0; i < list_state.Count; i++)
		{
			if(list_state[i].stateName == name)
			{
				return list_state[i];
			}
		}
		return null;
	}
}
