/*
 * Shows the evolution training as a fixed series of tip prefabs, one per entry in StepS. IniTrain
 * shows the first tip and then opens the dungeon function in the index panel. Each call to
 * TipBoxOnClick replaces the tip with the next one. A missing prefab, a bad index, or the end of
 * the list all end the training through Exit.
 */
using UnityEngine;

public class EvolutionTrain : TrainRoot {

    public int[] StepS;
    public string TrainName = "Evolution";
    public string OneTrainPath = "UI/Training/Button/Evolution";

    lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
    int NowStep = -1;

    public override void IniTrain()
    {
        NowStep = 0;
        TipThisStep(NowStep);

        // This runs after the first tip has been built.
        UIIndexPanelLogic.Ins.IniOpenFun((int)ButtonFuncList_.Dungeon);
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
            // When CheckBgBtCollider is set, the click position is forwarded to the manager before
            // this training moves on.
            MagMe.TipBoxOnClick(bosPos);
        }
        CloseNowStep();
        NowStep++;
        if (NowStep < StepS.Length)
        {
            // NowStep is checked against the length here, and TipThisStep checks it again.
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
        // The name is TrainName joined to the step value, for example Evolution2 for an entry of
        // 2, and it is loaded from OneTrainPath.
        string NowTrainName = TrainName + StepS[NowStep].ToString();
        GameObject go = Resources.Load(OneTrainPath + "/" + NowTrainName, typeof(GameObject)) as GameObject;
        if (go != null)
        {
            GameObject go2 = Instantiate(go) as GameObject;
            lgTrainingTipPrefabMagCS = go2.GetComponent<lgTrainingTipPrefabMag>();
            // The prefab's side enum, cast to int, is the index into the UI root's anchor array.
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
        // The tip is destroyed before the training's own GameObject.
        GameObject.Destroy(this.gameObject);
    }
}
