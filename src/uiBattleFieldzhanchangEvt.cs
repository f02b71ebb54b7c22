/*
 * Handles a click that enters battlefield sort through mainMag.jinruzhanchang, playing a sound
 * first. Entry goes ahead when tries remain, or when none remain but get_fight_cor_count reaches
 * one_times_need_cor; otherwise a notice is shown. Nothing happens without mainMag.
 */
using UnityEngine;

public class uiBattleFieldzhanchangEvt : MonoBehaviour {

    public int sort;
    public uiBattleFieldMag mainMag;

    void OnClick() {
        if (mainMag == null) {
            return;
        }
        battleFieldDb bb = SoBattleSys.Ins.battleInfo;
        if (bb.shengyucishu < 1)        //如果没有剩余次数
        {
            if (itemPackMgr.Ins.get_fight_cor_count() >= SoBattleSys.Ins.one_times_need_cor)        //如果光环数足够挑战一次
            {
                SoundMag.Ins.Play("EUI3", false, PlayType.PT_Effect);       //音效
                mainMag.jinruzhanchang(sort);
            }
            else     //光环数不够(一次挑战一次需要的光环数)
            {
                NoticeMsg.Ins.CallNoticeMsg1Prefab("DT103", 0);
                return;
            }
        }
        else      //还有剩余次数
        {
            SoundMag.Ins.Play("EUI3", false, PlayType.PT_Effect);       //音效
            mainMag.jinruzhanchang(sort);
        }
    }
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
