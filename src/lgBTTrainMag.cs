/*
 * BTTrainRoot is the base for tutorial steps, with no-op virtual hooks. lgBTTrainMag keeps at most
 * one active step: it loads the step prefab by name from Resources under prab_Path, ticks it in
 * Execute and tears it down in EndBTTrain.
 */
using System;
using UnityEngine;

public class BTTrainRoot:MonoBehaviour
{
	public bool					b_startTrain;
	public lgBTTrainMag			MyTrainMag;
	
	public int					id						= 1;

	public virtual	void		IniTrain()
	{}

	public	virtual	void		DoMessage(TrainMessage_ msg)
	{
	}


	public	virtual	void		Exit()
	{
	}



	/// <summary>
	/// Forwards to DoMessage, which does nothing unless a subclass overrides it.
	/// </summary>
	public void		GetMessage(TrainMessage_ msg)
	{
		DoMessage(msg);
	}
	
	public virtual	void		DestroySelf()
	{
	}
	
	public virtual void UpdateMeMeMe()
	{}

}

public class lgBTTrainMag
{
	BTTrainRoot					NowTrain;
	
	string						prab_Path				= "UI/BattleTrainning/BattleTraining/";
	
	
	public void Execute(){
		if (NowTrain != null) {
			NowTrain.UpdateMeMeMe();		
		}
	}
	
	public void	IniBTTrainMag(string trainstr){
		// Any running step is ended first, so only one step exists at a time.
		EndBTTrain ();
		GameObject prab = Resources.Load(prab_Path + trainstr, typeof(GameObject)) as GameObject;
		if (prab != null) {
			GameObject ins = (UnityEngine.Object.Instantiate(prab,
			                                            Vector3.zero,
			                                            Quaternion.identity) as GameObject);
			// If the prefab is missing or has no BTTrainRoot, NowTrain stays null and no step
			// starts.
			NowTrain = ins.GetComponent<BTTrainRoot>();
		}
		
		if (NowTrain != null) {
			// Set before IniTrain because a step may call Exit during IniTrain, which routes back
			// here.
			NowTrain.MyTrainMag = this;
			NowTrain.IniTrain ();
		}
	}


	public void	EndBTTrain(){
		if (NowTrain != null) {
			NowTrain.DestroySelf ();
			NowTrain				= null;
		}
	}
}
