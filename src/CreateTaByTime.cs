/*
 * Schedules timed creation messages for a sequence of waves, one batch per call to
 * CreatOneBatchTimerEve. Each WaveList entry is a comma-separated set of wave ids, from which one
 * is picked at random and matched against WaveTaInfoList. Matches are serialized to JSON and
 * queued on lgTimerMag, tagged with CreaterIdInThisBat.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Data.Common;

	public class CreateTaByTime{
		
		
		
		public CreateTaByTime(){
			
			TriggerEvent = CreateMonsterTriggerEvent_.eve_CreateTaByTime;
			WaveList = new List<string>(0);
			WallList = new List<int>(0);
			CreateTime = new List<double>(0);
			WaveTaInfoList = new List<WaveTaInfo_>(0);
			batchId = 0;
		}
		
		
		/// <summary>
		/// The list is kept by reference.
		/// </summary>
		public void SetWaveTaInfoList(List<WaveTaInfo_> thisList){
			WaveTaInfoList = thisList;
		}
		
		public void SetCreaterIdInThisBat(int id){
			CreaterIdInThisBat = id;
		}
		
		public int GetCreaterIdInThisBat(){
			return CreaterIdInThisBat;
		}
		
		public CreateMonsterTriggerEvent_ TriggerEvent;
		public double StationaryTime;
		public List<string> WaveList;
		public List<int> WallList;
		public int StartTime;
		private List<WaveTaInfo_> WaveTaInfoList;
		private int batchId;
		private int CreaterIdInThisBat;
		private int MeCreateNum;
		public List<double> CreateTime;
		
		public void CreatOneBatchTimerEve(){
			
			// Once batchId reaches WaveList.Count, further calls schedule nothing.
			if(batchId < WaveList.Count){
				float thisBaseTime = lgTimerMag.inst.GetTimerBaseTime();
				int thisTaNumId = 0;
				float thisTime = 0f;
				
				string theSt = WaveList[batchId];
				string[] theStr = theSt.Split(',');
				// The integer Range excludes its upper bound, so for "3,7,9" the index is 0, 1 or
				// 2.
				int theId = UnityEngine.Random.Range(0,theStr.Length);

				thisTaNumId = int.Parse(theStr[theId]);
				// Only the first batch waits StartTime and also queues one timer per positive
				// CreateTime entry, sending that entry's index as MsgData.
				if(batchId == 0){
					thisTime = thisBaseTime + StartTime;
					for(int i = 0;i < CreateTime.Count;i++){
						if(CreateTime[i] > 0d){
							TimerData_ mTimerData = new TimerData_();
							mTimerData.GoToThisTime = thisBaseTime + (float)CreateTime[i];
							mTimerData.ToTimeSendThisMsg = BattleLogicMessage.msg_CreatTaByTime;
							mTimerData.f_data = CreaterIdInThisBat;
							mTimerData.MsgData = i.ToString();
							lgTimerMag.inst.AddOneTimer(mTimerData);
						}
					}
				}else{
					thisTime = thisBaseTime + (float)StationaryTime;
				}
				TimerData_ _TimerData = new TimerData_();
				_TimerData.GoToThisTime = thisTime;
				_TimerData.ToTimeSendThisMsg = BattleLogicMessage.msg_CreatTaByTime;
				_TimerData.f_data = CreaterIdInThisBat;
				// If no WaveId matches, nothing is queued, yet batchId still advances.
				for(int i = 0;i < WaveTaInfoList.Count;i++){
					if(thisTaNumId == WaveTaInfoList[i].WaveId){
						_TimerData.MsgData =  LitJson.JsonMapper.ToJson(WaveTaInfoList[i]);
						lgTimerMag.inst.AddOneTimer(_TimerData);
					}
				}
				
				batchId ++;
			}
			
		}
		
	}
