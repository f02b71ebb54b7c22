/*
 * Runs a message timer on the MainGameLogic object. While the timer is started and not paused,
 * Update advances an elapsed total by scaled frame time. Each queued TimerData_ whose due time has
 * passed is then sent to BattleLogicMessageDispatcher and dropped. TimerGo(true) must be called
 * before AddOneTimer accepts entries, and it also clears the queue and resets the elapsed time.
 */
using UnityEngine;

public class lgTimerMag : MonoBehaviour {
		#region 变量
		public bool TimerIsGo;
		public bool TimerIsPause;
		System.Collections.Generic.List<TimerData_> myTimerList = new System.Collections.Generic.List<TimerData_>(0);
		//经过的时间值
		float TimerBaseTime;
		public float TimeScale = 1.0f;
		public int BatchInTimer;
		#endregion
		
		#region 生命周期函数
		//静态引用
		static lgTimerMag Inst = null;
		public static lgTimerMag inst {
				get {
						if (!Inst) {
								GameObject thisObj = GameObject.Find("MainGameLogic");
								if (!thisObj) {
										thisObj = new GameObject("MainGameLogic");
								}
								
								if (thisObj) {
										Inst = thisObj.GetComponent<lgTimerMag>();
								}
								if (!Inst) {
										Inst = thisObj.gameObject.AddComponent<lgTimerMag>();
								}
						}
						return Inst;
				}
		}
		void Start() {

		}
	
		// Update is called once per frame 
		void Update() {

				if (TimerIsGo && !TimerIsPause) {
						UpdataTimerList(Time.deltaTime * TimeScale);
				}
		}
		#endregion
		#region 功能函数
		public void UpdataTimerList(float upTime)
		{
				TimerBaseTime += upTime;
				// The index advances only when nothing is removed, so the entry that slides into
				// slot i is checked next. Due times are absolute: an entry due at 5 fires on the
				// first update that brings the total to 5 or more.
				for (int i = 0; i < myTimerList.Count;) {
						if (TimerBaseTime >= myTimerList [i].GoToThisTime) {
								MessageData_ ThisMsg;
								ThisMsg = new MessageData_();
								ThisMsg.ThisMessage = myTimerList [i].ToTimeSendThisMsg;
								ThisMsg.f_data = myTimerList [i].f_data;
								ThisMsg.f_data2 = myTimerList [i].f_data2;
								ThisMsg.str_data = myTimerList [i].MsgData;
								BattleLogicMessageDispatcher.inst.ReceiveMessage(ThisMsg);
								myTimerList.Remove(myTimerList [i]);
						} else {
								i++;
						}
			
				}
		}

		//在计时器中添加一个消息
		public bool AddOneTimer(TimerData_ me)
		{
				// Entries added while the timer is stopped are rejected, and false is returned.
				if (TimerIsGo) {
						myTimerList.Add(me);
						return true;
				} 
				return false;
	
		}

		//在计时器中删除一个消息
		public bool DelOneTimer(BattleLogicMessage msg)
		{
				// Removes only the first entry carrying this message.
				for (int i = 0; i < myTimerList.Count; i++) {
						if (myTimerList [i].ToTimeSendThisMsg == msg) {
								myTimerList.Remove(myTimerList [i]);
								return true;
						}
				}
				return false;
		}
		//在计时器中删除一个消息
		public bool DelOneTimer(BattleLogicMessage msg, float f_data, string MsgData)
		{
				for (int i = 0; i < myTimerList.Count; i++) {
						if (myTimerList [i].ToTimeSendThisMsg == msg) {
								if (myTimerList [i].f_data == f_data) {
										if (myTimerList [i].MsgData == MsgData) {
												myTimerList.Remove(myTimerList [i]);
												return true;
										}
								}
						}
				}
				return false;
		}

		public void SetTimerScale(float thisScale)
		{
				// Negative scales are ignored; a scale of 0 halts progress the same way a pause
				// does.
				if (thisScale >= 0) {
						TimeScale = thisScale;
				}
		}

		public float GetTimerBaseTime()
		{
				return TimerBaseTime;
		}

		public void TimerGo(bool isGo)
		{
				TimerIsGo = isGo;
				TimerIsPause = false;
				myTimerList.Clear();
				TimerBaseTime = 0.0f;
		}

		public void ClearTimerList()
		{
				myTimerList.Clear();
		}

		public void StopTimer()
		{
				ClearTimerList();
				TimerIsGo = false;
				TimerIsPause = false;
				TimerBaseTime = 0.0f;
				// Also drops the static reference, so the next inst access looks the component up
				// again.
				Inst = null;
		}

		public void PauseTimer(bool isPause)
		{
				TimerIsPause = isPause;
		}
		#endregion
}
