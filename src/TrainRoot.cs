/*
 * Base class for training sequences. Every method is empty here, GetMessage forwards to DoMessage,
 * and MagMe is the manager that subclasses call back into.
 */
using UnityEngine;

public class TrainRoot : MonoBehaviour {

    public lgTrainingMag MagMe;



    public virtual void IniTrain()
    {

    }

    //外部信息接收
    public virtual void DoMessage(TrainMessage_ msg)
    {

    }

    public virtual void Exit()
    {
        
    }

    //开始什么的
    public void GetMessage(TrainMessage_ msg)
    {
        DoMessage(msg);

    }

    public virtual void TipBoxOnClick(Vector3 bosPos, bool CheckBgBtCollider)
    {

    }

    //清除自己
    public virtual void DestroySelf()
    {

    }

    //UpdateMe
    public virtual void UpdateMeMeMe()
    {
        
    }
}
