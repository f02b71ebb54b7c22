/*
 * Runs the artifact training. It steps through prefab tips taken from StepS and advances one step
 * per tip click. At one configured step it opens the dungeon function. At another step it stops
 * taking clicks, hides the full-screen box, and takes a snapshot of two god-equipment counts.
 * UpdateMeMeMe then shows the held step's tip after a short delay. It watches those counts every
 * frame and resumes only when the player has moved an item from the pack into the equipped list.
 */
using UnityEngine;

public class ArtifactTrain : TrainRoot {

    public int[] StepS;
    public string TrainName = "Artifact";
    public string OneTrainPath = "UI/Training/Button/Artifact";
    public int ChangeToMainTeamStep = -1;
    /// <summary>
    /// The hold begins when NowStep reaches PauseStep - 1. For example, PauseStep 6 holds at
    /// NowStep 5, and the default of -1 never matches.
    /// </summary>
    public int PauseStep = -1;

    lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
    int NowStep = -1;

    //方便计算
    int hasGodEquipNum = -1;
    int equipGodEquipNum = -1;

    bool b_Pause;
    float delayShowTime;

    public override void IniTrain()
    {
        NowStep = 0;
        TipThisStep(NowStep); 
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
        NowStep++;
        if (NowStep < StepS.Length)
        {
            // This check fires before the tip is shown, so the dungeon function is opened as the
            // step's tip appears.
            if (NowStep == ChangeToMainTeamStep)
            {
                UIIndexPanelLogic.Ins.IniOpenFun((int)ButtonFuncList_.Dungeon);
            }

            if (NowStep == PauseStep-1)
            {
                b_Pause = true;

                // The first count comes from the item pack and the second from the god-equipment
                // system. Both are read now so a later change can be detected.
                hasGodEquipNum = itemPackMgr.Ins.getGodEquipList().Count;
                equipGodEquipNum = godEquipSys.Ins.getGodEquipList().Count;

                MagMe.lgTrainingUIRootCS.SetFullScreenBoxActive(false);

                delayShowTime = 0.3f;
                // This returns without showing a tip. The tip appears about 0.3 seconds later from
                // UpdateMeMeMe.
                return;
            }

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
        string NowTrainName = TrainName + StepS[NowStep].ToString();
        GameObject go = Resources.Load(OneTrainPath + "/" + NowTrainName, typeof(GameObject)) as GameObject;
        if (go != null)
        {
            GameObject go2 = Instantiate(go) as GameObject;
            lgTrainingTipPrefabMagCS = go2.GetComponent<lgTrainingTipPrefabMag>();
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
        MagMe = null;
        GameObject.Destroy(this.gameObject);
    }

    //UpdateMe
    public override void UpdateMeMeMe()
    {
        if (b_Pause)
        {
            if (delayShowTime > 0)
            {
                // The countdown runs only while it is positive, so the held tip is built exactly
                // once, on the frame it crosses zero.
                delayShowTime -= Time.deltaTime;
                if (delayShowTime <= 0)
                {
                    TipThisStep(NowStep);
                }
            }

            int nowHasGodEquipNum = itemPackMgr.Ins.getGodEquipList().Count;
            int nowEquipGodEquipNum = godEquipSys.Ins.getGodEquipList().Count;

            // Both conditions are needed. Starting from 2 in the pack and 0 equipped, equipping
            // one item gives 1 and 1, which resumes. Only gaining or only losing an item does not.
            if (nowHasGodEquipNum < hasGodEquipNum && nowEquipGodEquipNum > equipGodEquipNum)
            {
                b_Pause = false;
                CloseNowStep();
                // The full-screen box hidden at the start of the hold is restored before the next
                // tip is shown.
                MagMe.lgTrainingUIRootCS.SetFullScreenBoxActive(true);
                NowStep++;
                if (NowStep < StepS.Length)
                {
                    TipThisStep(NowStep);
                }
                else
                {
                    Exit();
                }
            }

        }
    }
}
