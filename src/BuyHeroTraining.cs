/*
 * Guides the player through the hero purchase as a chain of tip prefabs. IniTrain shows the first
 * tip, and each TipBoxOnClick closes the current tip and shows the next one. When the index passes
 * the end of StepS, the training ends by calling back to the manager through Exit. Reaching
 * ChangeToMainTeamStep also opens the dungeon function in the index panel.
 */
using UnityEngine;

public class BuyHeroTraining : TrainRoot {

    public int[] StepS;
    public string TrainName = "BuyHero";
    public string OneTrainPath = "UI/Training/Button/BuyHero";
    /// <summary>
    /// This is compared with NowStep after it is incremented, so a value of 0 can never match. The
    /// default of -1 never matches either.
    /// </summary>
    public int ChangeToMainTeamStep = -1;

    lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
    int NowStep = -1;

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
            // The click position goes to the manager only when the caller asks for the background
            // collider check.
            MagMe.TipBoxOnClick(bosPos);
        }
        CloseNowStep();
        NowStep++;
        if (NowStep < StepS.Length)
        {
            if (NowStep == ChangeToMainTeamStep)
            {
                UIIndexPanelLogic.Ins.IniOpenFun((int)ButtonFuncList_.Dungeon);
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
        // A missing StepS or an index outside its range ends the whole training instead of
        // skipping the step.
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
            // The tip is given this object, so it can report its click back to TipBoxOnClick.
            lgTrainingTipPrefabMagCS.IniTipPrefab(TargetFather, this);

        }
        else
        {
            // A prefab that fails to load also ends the training.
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
        // MagMe is cleared after the tip is closed, so that Exit becomes a no-op afterwards.
        MagMe = null;
        GameObject.Destroy(this.gameObject);
    }
}
