/*
 * Builds one tip box for a guide step: IniTipPrefab attaches this object under a parent, loads the
 * tip box prefab chosen by ChooseTipBoxType from the manager's TipBoxPath, fills its text, plays
 * its voice line and places a 3D role model in it. Clicks on the box go to the owning TrainRoot,
 * and DestroySelf removes the box, the model and this object. MagMe must be set before
 * CreatTipBox, and the box must exist before text or model can be set.
 */
using UnityEngine;

public class lgTrainingTipPrefabMag : MonoBehaviour
{

    //这个提示框将要附属的父节点
    public UIAnchor.Side FatherSideType;

    //选择提示框 0 是对话框, 数字查阅 UITipBoxMenu
    public int ChooseTipBoxType;

    //这个是提示框要附属的节点
    public GameObject TipBoxRoot;

    //这个是创建出来的提示框 需要射线碰撞传值
    public GameObject useTipBox;

    //当这个是提示框类型0的时候 提示框的显示内容的ID数 负数为不显示对话框
    public int TipStringId = -1;
    /// <summary>
    /// Voice string id, played when the tip is built and stopped when the box is clicked; -1 means
    /// none.
    /// </summary>
    public int MusicTipStringId = -1;

    //这个是创建出来的人物模型 需要销毁的时候手动销毁
    private GameObject Role3d;
    /// <summary>
    /// Name the role model was created from, needed to release its bundle in DestroySelf.
    /// </summary>
    private string Role3dname = string.Empty;
    //这个是3D人物的名字DataId  10000 为主角   负数为不创建随从
    public int RoleName3did = -1;
    private string RoleName3d = string.Empty;

    //这个是随从的应该创建到那个位置
    public int usepointid = -1;

    private TrainRoot MagMe;

    //这个表示的是TIP框点击触发后查询的碰撞体是INexit还是background
    public bool CheckBgBtCollider;



    //创建这个时用
    public void IniTipPrefab(GameObject father, TrainRoot Mag)
    {
        MagMe = Mag;
        //保存一下 来自预设里的数据  
        //如果引导预设有附着节点
        if (father != null)
        {
            //把引导预设的位置缩放信息保存下来
            Vector3 pos = gameObject.transform.localPosition;
            // Setting transform.parent keeps the world position, so the prefab's own local
            // position and scale are saved and reapplied under the new parent.
            Vector3 lossy = gameObject.transform.localScale;

            //把引导预设附着在父节点上
            gameObject.transform.parent = father.transform;

            //把引导预设位置缩放信息附到引导预设上
            gameObject.transform.localPosition = pos;
            gameObject.transform.localScale = lossy;
        }

        //创建提示框
        CreatTipBox();

        //统一设置提示框  文字
        if (TipStringId != -1)
        {
            //取得文本
            string useTip = UIStringMag.inst.ReaderTrainTipStr(TipStringId);

            SetTipLabel(useTip);
        }
        if (MusicTipStringId != -1)
        {
            string useTip = UIStringMag.inst.ReaderTrainTipStr(MusicTipStringId);
            SoundMag.Ins.Play(useTip, false, PlayType.PT_JuQing);
        }

        //统一设置提示框  角色
        if (RoleName3did != -1)
        {
            // 10000 uses the player's own model; any other id is looked up as a tip string naming
            // the model.
            if (RoleName3did == 10000)
            {
                RoleName3d = dotaClient.Ins.theMe.prop.fbxName;
            }
            else
            {
                RoleName3d = UIStringMag.inst.ReaderTrainTipStr(RoleName3did);
            }
            
            if (RoleName3d != string.Empty)
            {
                SetTipRole3d(RoleName3d);
            }
        }
    }

    //在父物体Destroy之前调用
    public void DestroySelf()
    {
        MagMe = null;
        //自己创建的对话框 自己负责Destroy
        if (useTipBox != null)
        {
            // The box is detached and hidden first so it vanishes at once, since Destroy only
            // takes effect at the end of the frame.
            useTipBox.transform.parent = null;
            useTipBox.SetActive(false);
            Object.Destroy(useTipBox);
            useTipBox = null;
        }
        //自己负责销毁创建的角色
        if (Role3d != null && Role3dname != string.Empty)
        {
            // The model is handed back through resourceBundleMgr instead of being destroyed here.
            resourceBundleMgr.myInst.removeBundle(Role3dname, Role3d);
        }
        gameObject.transform.parent = null;
        gameObject.SetActive(false);

        Object.Destroy(gameObject);
    }

    //创建提示框
    void CreatTipBox()
    {
        //检测是否有可用提示框
        if (ChooseTipBoxType >= 0)
        {
            if (MagMe != null)
            {
                // MagMe.MagMe is the lgTrainingMag; an index past TipBoxTypeName leaves useTipBox
                // null, and text and model are then skipped.
                if (ChooseTipBoxType < MagMe.MagMe.TipBoxTypeName.Length)
                {
                    string TipBoxPath = MagMe.MagMe.TipBoxPath +
                        MagMe.MagMe.TipBoxTypeName[ChooseTipBoxType];
                    GameObject TipBoxObj = Resources.Load(TipBoxPath, typeof(GameObject)) as GameObject;
                    if (TipBoxObj != null)
                    {
                        useTipBox = Instantiate(TipBoxObj) as GameObject;
                    }
                }
            }
        }
        if (TipBoxRoot == null)
        {
            // Without an attach node, the box goes under this object.
            TipBoxRoot = gameObject;
        }
        if (useTipBox != null)
        {

            //保存一下 来自预设里的数据
            Quaternion lossy = useTipBox.transform.localRotation;
            Vector3 pos = useTipBox.transform.localPosition;
            Vector3 lossys = useTipBox.transform.localScale;

            //把提示框附属到当前游戏物体上
            useTipBox.transform.parent = TipBoxRoot.transform;

            //把提示框位置信息附上游戏物体上
            useTipBox.transform.localPosition = pos;
            useTipBox.transform.localScale = lossys;
            useTipBox.transform.localRotation = lossy;
        }
    }


    //通知父节点  提示框被点击！
    public void TipBoxOnClick(Vector3 bosPos)
    {
        if (MusicTipStringId != -1)
        {
            SoundMag.Ins.Stop(PlayType.PT_JuQing);
        }
        if (MagMe != null)
        {
            MagMe.TipBoxOnClick(bosPos, CheckBgBtCollider);//这个表示的是TIP框点击触发后查询的碰撞体是INexit还是background
        }
    }

    //设置文本
    public void SetTipLabel(string TipStr)
    {
        if (useTipBox != null)
        {
            lgInfoItem nowInfoItem = useTipBox.GetComponent<lgInfoItem>();
            if (nowInfoItem != null)
            {
                nowInfoItem.SetShow(TipStr);
            }
        }
    }

    //设置人物模型
    public void SetTipRole3d(string TipStr)
    {
        if (useTipBox != null)
        {
            lgInfoItem nowInfoItem = useTipBox.GetComponent<lgInfoItem>();
            if (nowInfoItem != null)
            {
                if (usepointid != -1)
                {
                    //判断使用的节点
                    if (usepointid < nowInfoItem.useFatherPoint.Length)
                    {
                        Role3dname = TipStr;
                        Role3d = lgAtlasMag.inst.creatrole(TipStr, nowInfoItem.useFatherPoint[usepointid], 4);
                    }
                }
            }
        }
    }
}
