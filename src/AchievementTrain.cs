/*
 * Runs a step-by-step training overlay. Each step loads a tip prefab, places it under the anchor
 * that the prefab asks for, and moves on when TipBoxOnClick is called. IniTrain has to run first
 * so that NowStep starts at 0. The manager held in MagMe then passes on clicks and per-frame
 * UpdateMeMeMe calls. One step can hold the sequence until the reward manager reports no completed
 * rewards; after that the next tip appears without a click.
 */
using UnityEngine;

public class AchievementTrain : TrainRoot {

    public int[] StepS;
    public string TrainName = "Achievement";
    public string OneTrainPath = "UI/Training/Button/Achievement";
    /// <summary>
    /// With PauseAtStep 4 the hold starts once NowStep reaches 3. The default of -1 gives -2, which
    /// NowStep never equals, so nothing is held.
    /// </summary>
    public int PauseAtStep = -1;

    lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
    int NowStep = -1;

    bool Pause;

    public override void IniTrain()
    {
        NowStep = 0;
        TipThisStep(NowStep);


        dotaClient.Ins.From2Menu = (int)DungeonType.Normal;
        UIIndexPanelLogic.Ins.IniOpenFun(2);

    }

    //外部信息接收
    public override void DoMessage(TrainMessage_ msg)
    {
       
    }

    public override void Exit()
    {
        if (MagMe != null)
        {
            MagMe.CB_EndTrain();
        }
    }

    public override void TipBoxOnClick(Vector3 bosPos, bool CheckBgBtCollider)
    {
        if (CheckBgBtCollider)
        {
            MagMe.TipBoxOnClick(bosPos);
        }
        CloseNowStep();
        
        // While the sequence is held, clicks do not advance, so the same step's tip is closed and
        // rebuilt below.
        if (!Pause)
        {
            NowStep++;

            if (NowStep == PauseAtStep - 1)
            {
                Pause = true;
            }
        }


        if (NowStep < StepS.Length)
        {
            TipThisStep(NowStep);
        }
        else
        {
            Exit();
        }
    }

    void TipThisStep(int id)
    {
        if (StepS == null || id < 0 || id >= StepS.Length)
        {
            Exit();
            return;
        }
        // The prefab name is TrainName followed by the StepS entry, so an entry of 5 loads
        // UI/Training/Button/Achievement/Achievement5.
        string NowTrainName = TrainName + StepS[NowStep].ToString();
        GameObject go = Resources.Load(OneTrainPath + "/" + NowTrainName, typeof(GameObject)) as GameObject;
        if (go != null)
        {
            GameObject go2 = Instantiate(go) as GameObject;
            lgTrainingTipPrefabMagCS = go2.GetComponent<lgTrainingTipPrefabMag>();
            // The prefab's FatherSideType, cast to int, picks the anchor index in the UI root's
            // AddAnchorS.
            int SetPos = (int)lgTrainingTipPrefabMagCS.FatherSideType;

            GameObject TargetFather = MagMe.lgTrainingUIRootCS.AddAnchorS[SetPos];
            lgTrainingTipPrefabMagCS.IniTipPrefab(TargetFather, this);

        }
        else
        {
            Exit();
        }
    }

    void CloseNowStep()
    {
        if (lgTrainingTipPrefabMagCS != null)
        {
            lgTrainingTipPrefabMagCS.DestroySelf();
        }
    }

    //清除自己
    public override void DestroySelf()
    {
        CloseNowStep();
        lgTrainingTipPrefabMagCS = null;
        // Exit checks MagMe, so clearing it here means a later Exit no longer calls back into the
        // manager.
        MagMe = null;
        GameObject.Destroy(this.gameObject);
    }

    //UpdateMe
    public override void UpdateMeMeMe()
    {
        if (Pause)
        {
            if (NowStep == PauseAtStep-1)
            {
                // This runs every frame while held and only resumes once the count drops to zero
                // or below. It then advances past the held step and shows the next one.
                if (rewardMgr.Ins.get_complete_reward_count() <= 0) //没有任务的时候，继续
                {
                    Pause = false;
                    CloseNowStep();
                    NowStep++;
                    TipThisStep(NowStep);
                }
            }
        }
    }
}
