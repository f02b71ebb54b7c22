/*
 * Shows the result of a PK fight. Awake finds the rank, coin and repute labels under the children
 * named RankTips, Reward1 and Reward2, and showResult writes the values of a PKReward_ into them.
 */
using UnityEngine;

public class xd_ui_resultPk : MonoBehaviour
{
    /// <summary>
    /// When true, showResult leaves the rank label as it is and writes only the coin and repute.
    /// </summary>
    public bool chgPaiming = false;
    private UILabel paiMing;
    private UILabel huodeJinqian;
    private UILabel huodeShengwang;
    public static xd_ui_resultPk getLogic(GameObject obj)
    {
        return obj.GetComponent<xd_ui_resultPk>();
    }
    void Awake()
    {
        var listObj = gameObject;
        Transform[] trans = listObj.transform.GetComponentsInChildren<Transform>();
        foreach (Transform var in trans)
        {
            GameObject thisObj = var.gameObject;
            switch (thisObj.name)
            {
                //pk结果
                case "RankTips":
                    this.paiMing = thisObj.transform.FindChild("Label_Num").gameObject.GetComponent<UILabel>();
                    break;
                case "Reward1":
                    this.huodeJinqian = thisObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
                    break;
                case "Reward2":
                    this.huodeShengwang = thisObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
                    break;
            }
        }
    }
    void Start()
    {
    }
    void Update()
    {
    }
    public void showResult(PKReward_ rw)
    {
        // A null reward or a null reward body leaves every label unchanged.
        if (rw == null || rw.reward == null)
        {
            return;
        }
        if (!this.chgPaiming)
        {
            this.paiMing.text = "" + rw.thisRank;
        }
        this.huodeJinqian.text = "" + rw.reward.coin;
        this.huodeShengwang.text = "" + rw.reward.repute;
    }
}
