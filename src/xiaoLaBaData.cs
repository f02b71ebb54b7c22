/*
 * Turns server notices into banner messages, queues them by level, and lets the display components
 * take and retire them. xiaoLaBaMgr.pushAMessage looks up the config for a notice id and picks one
 * of its non-empty text templates at random. xiaoLaBaMsg.xiaoLaBaDB_To_Msg then expands that
 * template's fill tokens with the notice's parameters into lastMsg. The message waits in
 * labaLvList[lv-1] until display code takes it. When display code is done, it calls popAMessage or
 * a move-to-reserve method, and these keep allListCount equal to the total queued. All access goes
 * through xiaoLaBaMgr.inst, which creates the five level lists on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class xiaoLaBaMsg 
{
    /// <summary>
    /// Id copied from the notice by xiaoLaBaDB_To_Msg.
    /// </summary>
    public int dbId;
    /// <summary>
    /// repeat is the number of extra plays from the config, and curRepeat counts down one per
    /// replay; with repeat 2 a message is shown three times (2→1→0, then retired).
    /// </summary>
    public int repeat;
    public int curRepeat;
    ///单位：秒
    public float time;
	/// <summary>
	/// Final display text built by xiaoLaBaDB_To_Msg; it is cleared at the start of each non-empty
	/// conversion.
	/// </summary>
	public string lastMsg = string.Empty;
	public xiaoLaBaMsg() 
    {
    }

    /// <summary>
    /// 当发送失败放回队列的时候重置放回次数
    /// </summary>
    public void resetRepeat(){
        curRepeat = repeat;
    }

	/// <summary>
	/// The template is comma-separated segments. A segment
	/// "fill_&lt;sort&gt;_&lt;n&gt;[_&lt;extra&gt;]" becomes text built from
	/// netMsg.eventPosMiaoshuList[n-1] according to sort; other segments are copied as text. There
	/// are three passes: build one ansyTransMsg per fill segment, resolve quality segments that
	/// point at another fill, then concatenate everything in template order.
	/// </summary>
	public void xiaoLaBaDB_To_Msg(string ansyInfo, xiaoLaBaNetMsg netMsg){
		// An empty or null template leaves lastMsg and dbId unchanged.
		if (ansyInfo == string.Empty || ansyInfo == null){
			return;
		}
		lastMsg = string.Empty;
		dbId = netMsg.id;
		List<ansyTransMsg> ansyTransMsgList = new List<ansyTransMsg>(0);

		string[] msgSplitArray = ansyInfo.Split(',');
		for (int i = 0; i < msgSplitArray.Length; ++i){
			string[] splitArray = msgSplitArray[i].Split('_');
			// Only "fill" segments with at least three underscore parts become entries; int.Parse
			// below throws on non-numeric parts.
			if (splitArray.Length > 0 && splitArray.Length > 1  && splitArray[0] == "fill"
			     && splitArray.Length > 2){
				enuXiaoLaBaIDSort fillIdx = (enuXiaoLaBaIDSort)int.Parse(splitArray[1]);
				int fillArray = int.Parse(splitArray[2]);

				int qualityInt = -1;
				int tempQIndex = -1;
				ansyTransMsg pMsg = new ansyTransMsg();
                pMsg.fillMsg = string.Empty;
                pMsg.orgMsg = msgSplitArray[i];
				// idx is n-1, and the third pass emits entries by idx 0, 1, 2 and so on, so n also
				// fixes output order.
				pMsg.idx = fillArray - 1;
				pMsg.quality = false;

                // ansyTransMsg is a class, so the switch below still fills in the entry already
                // stored in the list.
                ansyTransMsgList.Add(pMsg);

				switch (fillIdx){
					case enuXiaoLaBaIDSort.role:
						fillArray -= 1;
						if (fillArray < netMsg.eventPosMiaoshuList.Count)
						{
							pMsg.fillMsg = netMsg.eventPosMiaoshuList[fillArray].param1;
							qualityInt = int.Parse(netMsg.eventPosMiaoshuList[fillArray].param2)-1;
						    // param2 is a 1-based quality. For example, "3" prefixes color index 2
						    // before the name in 【】, while "0" gives no color prefix.
						    pMsg.fillMsg = (qualityInt>-1?UIStringMag.inst.UI_QualityFrontColor[qualityInt]:string.Empty) +  "【"+netMsg.eventPosMiaoshuList[fillArray].param1+"】";
						}
						break;
					case enuXiaoLaBaIDSort.equip:
						fillArray -= 1;
						if (fillArray < netMsg.eventPosMiaoshuList.Count){
							// param1 holds an id looked up in equipDB; the entry becomes that
							// item's name in brackets, prefixed with its quality color.
							int idInt = int.Parse(netMsg.eventPosMiaoshuList[fillArray].param1);
							godEquipData edData = equipDB.Ins.getGodEquipData(idInt);
							qualityInt = edData.quality - 1;
						    pMsg.fillMsg = (qualityInt>-1?UIStringMag.inst.UI_QualityFrontColor[qualityInt]:string.Empty) + "[" + edData.name + "]";
						}
						break;
					case enuXiaoLaBaIDSort.hero:
						fillArray -= 1;
						if (fillArray < netMsg.eventPosMiaoshuList.Count){
							int idInt = int.Parse(netMsg.eventPosMiaoshuList[fillArray].param1);
							roleBaseData rData = roleDataDB.Ins.getRoleByID(idInt);
							qualityInt = rData.quality - 1;
						    pMsg.fillMsg = (qualityInt>-1?UIStringMag.inst.UI_QualityFrontColor[qualityInt]:string.Empty) + "[" + rData.Name + "]";
						}
						break;
					case enuXiaoLaBaIDSort.skill:
						break;
					case enuXiaoLaBaIDSort.place:
						break;
					case enuXiaoLaBaIDSort.quality:
						// Quality entries get their text only in the second pass, and only when
						// the fourth part naming the referenced fill is present.
						if (splitArray.Length > 3)
						{
							pMsg.quality = true;
						}
						break;
					case enuXiaoLaBaIDSort.number:
						fillArray -= 1;
						if (fillArray < netMsg.eventPosMiaoshuList.Count){
						    // An optional fourth part is a literal prefix placed before the
						    // parameter value.
						    pMsg.fillMsg = (splitArray.Length>3?splitArray[3]:string.Empty) + netMsg.eventPosMiaoshuList[fillArray].param1;
						}
						break;
					case enuXiaoLaBaIDSort.time:
						fillArray -= 1;
						if (fillArray < netMsg.eventPosMiaoshuList.Count){
							// Seconds are rendered as mm:ss: 125 gives "02:05", negatives clamp to
							// "00:00", and 6000 gives "100:00", since "00" pads to at least two
							// digits.
							int value = int.Parse(netMsg.eventPosMiaoshuList[fillArray].param1);
							if (value < 0) {	value = 0;	}
							int m = value / 60;
							int s = value % 60;
						    string strvalue = m.ToString("00") + ":" + s.ToString("00");
						    pMsg.fillMsg = (splitArray.Length>3?splitArray[3]:string.Empty) + strvalue;
						}
						break;
					case enuXiaoLaBaIDSort.str:
						fillArray -= 1;
						if (fillArray < netMsg.eventPosMiaoshuList.Count){
							pMsg.fillMsg = netMsg.eventPosMiaoshuList[fillArray].param1;
						}
						break;
				}
			}
		}
		int tempFcI = -1;
		ansyTransMsg tempFMsg = null;
		// Second pass. The fourth part of each quality entry is a 1-based position in
		// ansyTransMsgList of the fill whose quality it shows, and the same index reads
		// eventPosMiaoshuList. For "fill_5_4_2", quFIdx is 1, so the second fill's sort decides
		// where the quality comes from, and the text becomes that quality's color plus its name.
		for (int i = 0; i < ansyTransMsgList.Count; ++i){
			tempFMsg = ansyTransMsgList[i];
			if (tempFMsg.quality){
				string[] strArray = tempFMsg.orgMsg.Split('_');
				int quFIdx = int.Parse(strArray[3]) - 1;
				ansyTransMsg qFMsg = ansyTransMsgList[quFIdx];
				string[] odgStrs = qFMsg.orgMsg.Split('_');
				enuXiaoLaBaIDSort fillIdx =(enuXiaoLaBaIDSort) int.Parse(odgStrs[1]);

				switch (fillIdx){
					case enuXiaoLaBaIDSort.role:
						if (quFIdx > -1 && quFIdx < netMsg.eventPosMiaoshuList.Count){
							tempFcI = int.Parse(netMsg.eventPosMiaoshuList[quFIdx].param2)-1;
						    tempFMsg.fillMsg = tempFcI>-1? UIStringMag.inst.UI_QualityFrontColor[tempFcI] + 
									UIStringMag.inst.UI_QualityName[tempFcI]:string.Empty;
						}
						break;
					case enuXiaoLaBaIDSort.equip:
						if (quFIdx > -1 && quFIdx < netMsg.eventPosMiaoshuList.Count){
							int idInt = int.Parse(netMsg.eventPosMiaoshuList[quFIdx].param1);
							godEquipData edData = equipDB.Ins.getGodEquipData(idInt);
							tempFcI = edData.quality - 1;
						    tempFMsg.fillMsg = tempFcI>-1? UIStringMag.inst.UI_QualityFrontColor[tempFcI] + 
									UIStringMag.inst.UI_QualityName[tempFcI]:string.Empty;
						}
						break;
					case enuXiaoLaBaIDSort.hero:
						if (quFIdx > -1 && quFIdx < netMsg.eventPosMiaoshuList.Count){
							int idInt = int.Parse(netMsg.eventPosMiaoshuList[quFIdx].param1);
							roleBaseData rData = roleDataDB.Ins.getRoleByID(idInt);
							tempFcI = rData.quality - 1;
						    tempFMsg.fillMsg = tempFcI>-1? UIStringMag.inst.UI_QualityFrontColor[tempFcI] + 
									UIStringMag.inst.UI_QualityName[tempFcI]:string.Empty;
						}
						break;
					case enuXiaoLaBaIDSort.place:
						break;
					case enuXiaoLaBaIDSort.skill:
						break;
				}
			}
		}

		// Third pass. fillOrder counts emitted fills, and each fill segment appends the entry
		// whose idx equals fillOrder, so values come out in order of n. If no entry matches,
		// nothing is appended and fillOrder stays where it is. Plain segments are appended after a
		// fixed prefix string.
		int fillOrder = 0;
		for (int i = 0; i < msgSplitArray.Length; ++i){
			string[] splitArray = msgSplitArray[i].Split('_');
			if (splitArray.Length > 1 && splitArray[0] == "fill"){
				ansyTransMsg fmsg = null;
				for (int t = 0; t < ansyTransMsgList.Count; ++t){
					fmsg = ansyTransMsgList[t];
					if (fmsg.idx == fillOrder){
						lastMsg += fmsg.fillMsg;
						++fillOrder;
						break;
					}
				}
			}else{
				lastMsg = lastMsg + "[ffc84b]" + msgSplitArray[i];
			}
		}
	}

    /// <summary>
    /// Intermediate result per fill segment: its output slot, whether it is a quality reference,
    /// the built text, and the raw segment that the second pass re-splits.
    /// </summary>
    private class ansyTransMsg
    {
        public int idx;
		public bool quality;
        public string fillMsg = string.Empty;
        public string orgMsg = string.Empty;
    }
}

public class xiaoLaBaMgr
{
    /// <summary>
    /// Backing instance; inst creates and initializes it on first access.
    /// </summary>
    public static xiaoLaBaMgr Inst;

    /// <summary>
    /// Levels 1..5 map to labaLvList[0..4].
    /// </summary>
    public static readonly int MAXLABALIST = 5;
	[HideInInspector]
	public int allListCount;
	[HideInInspector]
	public float uiUserInputMsgSysTime;
	public float uiUserInputMsgSysPrevTime;

	[HideInInspector]
	public List<List<xiaoLaBaMsg>> labaLvList = new List<List<xiaoLaBaMsg>>(0);
	[HideInInspector]
	public List<xiaoLaBaMsg> reserveLabaList = new List<xiaoLaBaMsg>(0);
	[HideInInspector]
	public List<xiaoLaBaMsg> SysreserveLabaList = new List<xiaoLaBaMsg>(0);

    public static xiaoLaBaMgr inst{
        get{
            if (Inst == null){
                Inst = new xiaoLaBaMgr();
                Inst.init();
            }
            return Inst;
        }
    }

    /// <summary>
    /// Adds MAXLABALIST empty lists; inst calls this once, right after creating the instance.
    /// </summary>
    public void init(){
        for (int i = 0; i < MAXLABALIST; ++i){
            List<xiaoLaBaMsg> list = new List<xiaoLaBaMsg>(0);
            labaLvList.Add(list);
        }
    }

    /// <summary>
    /// 如果有重复信息的，进入到保留队列
    /// </summary>
    /// <param name="labaMsg"></param>
    public void moveMsgInReserve(xiaoLaBaMsg labaMsg, int resLv, int resMaxCount){
        // The countdown is restored before validation, so even a rejected message is ready for a
        // fresh replay.
        if (labaMsg != null){
            labaMsg.resetRepeat();
        }
        if (labaMsg == null ||resLv < 0 || resLv > MAXLABALIST || resMaxCount < 1){
            return;
        }
        // resLv arrives 1-based.
        resLv -= 1; //等级从0开始存储信息,拿到真的lv索引
        List<xiaoLaBaMsg> tempList = labaLvList[resLv];
        // The message moves only if it is still in that level's list; otherwise nothing changes.
        for (int i = 0; i < tempList.Count; ++i){
            if (tempList[i] == labaMsg){
                tempList.RemoveAt(i);
                // With resMaxCount 6 and six already stored, the oldest entry (index 0) is dropped
                // before adding, so the size stays 6.
                if (reserveLabaList.Count >= resMaxCount){
                    reserveLabaList.RemoveAt(0);
                }
                reserveLabaList.Add(labaMsg);
                allListCount--;
                break;
            }
        }
    }

    /// <summary>
    /// 如果有重复信息的，进入到保留队列
    /// </summary>
    /// <param name="labaMsg"></param>
    public void SysmoveMsgInReserve(xiaoLaBaMsg labaMsg, int resLv, int resMaxCount){
        // Same flow as moveMsgInReserve, but it fills SysreserveLabaList.
        if (labaMsg != null){
            labaMsg.resetRepeat();
        }
        if (labaMsg == null ||resLv < 0 || resLv > MAXLABALIST || resMaxCount < 1){
            return;
        }
        resLv -= 1; //等级从0开始存储信息,拿到真的lv索引
        List<xiaoLaBaMsg> tempList = labaLvList[resLv];
        for (int i = 0; i < tempList.Count; ++i){
            if (tempList[i] == labaMsg){
                tempList.RemoveAt(i);
                if (SysreserveLabaList.Count >= resMaxCount){
                    SysreserveLabaList.RemoveAt(0);
                }
                SysreserveLabaList.Add(labaMsg);
                allListCount--;
                break;
            }
        }
    }

    
    /// <summary>
    /// 弹出一条信息
    /// </summary>
    /// <param name="labaMsg"></param>
    public void popAMessage(xiaoLaBaMsg labaMsg){
        // Scans every level, removes the first match and decrements allListCount; if nothing
        // matches, nothing changes.
        for (int i = 0; i < MAXLABALIST; ++i){
            List<xiaoLaBaMsg> tempList = labaLvList[i];
            for (int j = 0; j < tempList.Count; ++j){
                if (tempList[j] == labaMsg){
                    tempList.RemoveAt(j);
                    allListCount--;
                    return;
                }
            }
        }
    }
	/// <summary>
	/// Empties all levels, zeroes the count and stops xiaoLaBaShowMgr through CloseUI if it exists;
	/// the reserve lists are kept.
	/// </summary>
	public void clearMessage(){
		for (int i = 0; i < MAXLABALIST; ++i){
			List<xiaoLaBaMsg> tempList = labaLvList[i];
			tempList.Clear();
		}
		allListCount = 0;
		
		if (xiaoLaBaShowMgr.inst != null)
		{
			xiaoLaBaShowMgr.inst.CloseUI();
		}
	}

    /// <summary>
    /// Builds a config entry in code with a fixed id, level and time, and one of two fixed
    /// templates chosen by netId; the templates use the fill format parsed by xiaoLaBaDB_To_Msg.
    /// </summary>
    xiaoLaBaDB createALaBaDB(int netId){
        ///在cfg表中等级填写1-5,在逻辑代码中变化为想要的等级
        xiaoLaBaDB db = new xiaoLaBaDB();
        db.id = 7;
        db.lv = netId == 110 ? 5 : 5;
        db.repeat = netId == 110 ?2:1;
        db.time = 5.0f;
        if (netId == 110){
            db.ansyInfoArray[0] = "fill_1_1_[ffffff],[f0f0f0]刚刚[ffffff]充值了,fill_4_2_[ff0000],钻石[ffffff]，不愧为当世土豪啊！";
        }else{
            db.ansyInfoArray[0] = "fill_1_1_[ffffff],[f0a000]刚刚将,fill_2_2_[ffffff],[f0a000]强化到了,fill_4_3_[ff0000],[f0a000]级！并且到达了,fill_5_4_2,[f0a000]色";
        }
        return db;
    }

    /// <summary>
    /// 加入一条消息到队列,如果信息重复，则根据RepeatTime值，被重复播放N次。
    /// </summary>
    public bool pushAMessage(xiaoLaBaNetMsg netMsg){
        // Returns false and queues nothing when the config is missing, its level is below 1, or
        // closeLaBa is set.
        xiaoLaBaDB db = xiaoLaBaCfg.Ins.getCfg(netMsg.id);
        /// 开发者新增数据开关,小喇叭被关闭
        if (db == null || db.lv < 1 || db.closeLaBa){
            return false;
        }

		List<string> ansyInfoList = new List<string>(0);
		// Up to three templates are collected, skipping empty ones; if none remain, the method
		// returns false.
		if (db.ansyInfoArray[0] != string.Empty){	ansyInfoList.Add(db.ansyInfoArray[0]);		}
		if (db.ansyInfoArray[1] != string.Empty){	ansyInfoList.Add(db.ansyInfoArray[1]);		}
		if (db.ansyInfoArray[2] != string.Empty){	ansyInfoList.Add(db.ansyInfoArray[2]);		}
		if (ansyInfoList.Count < 1){	return false;		}
		
		xiaoLaBaMsg newMsg = new xiaoLaBaMsg();
		// Random.Range with int bounds excludes the upper bound, so each non-empty template is
		// equally likely.
		newMsg.xiaoLaBaDB_To_Msg(ansyInfoList[UnityEngine.Random.Range(0, ansyInfoList.Count)], netMsg);
        newMsg.repeat = db.repeat;
        newMsg.curRepeat = db.repeat;
        newMsg.time = db.time;

		// Appended to the end of the list for its 1-based level.
		labaLvList[db.lv-1].Add(newMsg);
        allListCount++;

        return true;
    }
}
