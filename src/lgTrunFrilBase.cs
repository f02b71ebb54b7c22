/*
 * Decides on each ThinkOnce call whether the AI in My_AiMag should switch targets, returning the
 * new target or null. The checks run in order. If the AI has a forbid-move buff and its target is
 * outside attack view, it takes the nearest role in view. If the target has an immunization buff,
 * it takes the first role in alert range. The cike career delegates the choice. Otherwise the
 * chase flag b_Zhuiji drives a delayed, random switch.
 */
using UnityEngine;
using System.Collections.Generic;


public class lgTrunFrilBase {


	private int			RandomRange1 = 50;
	private int			RandomRange2 = 30;

	/// <summary>
	/// Reused buffer that ChooseRole fills through ref; callers read only index 0.
	/// </summary>
	private List<lgRoleAIMag> 				targetlist 						= new List<lgRoleAIMag>();

	public bool		 						b_CheckTrunFril;
	public lgRoleAIMag						My_AiMag;
	private bool							b_Zhuiji;


	private 	contorlType					CheckbuffContorlType_forbid_move			= contorlType.st_forbid_move;
	private 	contorlType					CheckbuffContorlType_immunization			= contorlType.st_immunization;


	public lgRoleAIMag ThinkOnce(){
		lgRoleAIMag thinkResult = null;
		// With checking off, ThinkOnce always returns null.
		if (!b_CheckTrunFril) {
			return null;	
		}

		if(lgAIFunS.inst.CheckRoleHasSomeBuffcontroltype(My_AiMag.MyLogic,(int)CheckbuffContorlType_forbid_move))
		{
			if(My_AiMag.AttackTarget != null && My_AiMag.AttackTarget.MyLogic != null)
			{
				if(!lgAIFunS.inst.CheckRoleIsInRange(My_AiMag, My_AiMag.AttackTarget, AIChooseRoleMode_.InAttackView))
				{
					lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.NearInAttackView, ref targetlist);
					if(targetlist.Count > 0)
					{
						thinkResult 		= targetlist[0];
						b_Zhuiji = false;
						return thinkResult;
					}
				}
			}
		}

		if(My_AiMag.AttackTarget != null)
		{
			if(My_AiMag.AttackTarget.MyLogic != null)
			{
				if( lgAIFunS.inst.CheckRoleHasSomeBuffcontroltype(My_AiMag.AttackTarget.MyLogic, 
				                                                 (int)CheckbuffContorlType_immunization))
				{
					lgAIFunS.inst.ChooseRole(My_AiMag, AIChooseRoleMode_.InAlert, ref targetlist);
					if(targetlist.Count > 0)
					{
						thinkResult 		= targetlist[0];
						b_Zhuiji = false;
						return thinkResult;
					}
				}
			}
		}

		if (My_AiMag.MyAiCareer != null) {
			if(My_AiMag.MyAiCareer.GetMyCareer()==job_ID.JI_cike)
			{
				// Career-specific result, which may be null, returned as is; the chase logic below
				// is skipped.
				thinkResult = My_AiMag.MyAiCareer.TrunFrilThinkOnce(My_AiMag.MyAiCareer.GetAttackCareer());
				return thinkResult;
			}
		}
	
		// A missing or dead target clears the chase state.
		if( My_AiMag.AttackTarget == null || My_AiMag.AttackTarget.MyLogic == null 
		    	|| lgAIFunS.inst.CheckRoleNowDie(My_AiMag.AttackTarget.MyLogic))
		{
			b_Zhuiji 					= false;
		}

		// A call that sets the flag returns null. The switch attempt happens on a later call, and
		// it repeats while no role is in view or the roll fails.
		if(b_Zhuiji == false)
		{
			if(My_AiMag.AttackTarget != null && My_AiMag.AttackTarget.MyLogic != null)
			{
				if(!lgAIFunS.inst.CheckRoleIsInRange(My_AiMag, My_AiMag.AttackTarget, AIChooseRoleMode_.InAttackView))
				{
					b_Zhuiji 				= true;
				}
			}
		}
		else 
		{
			lgAIFunS.inst.ChooseRole(My_AiMag,AIChooseRoleMode_.InAttackView, ref targetlist);
			if(targetlist.Count > 0)
			{
				// The roll gives 0 to 100 inclusive, so rand < 50 passes for 50 of 101 values,
				// about 49.5 percent.
				int				rand 			= Random.Range(0, 101);
				if(rand < RandomRange1)
				{
					thinkResult 		= targetlist[0];
					b_Zhuiji = false;
				}
			}
		}

		return thinkResult;
	}


}
