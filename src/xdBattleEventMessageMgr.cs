/*
 * Shows a timed warning message on a board found under the battle scene's role info GUI.
 * putMessage takes the text and duration from the fightMessage config and restarts the "Warning"
 * animation. Update then counts the duration down and fades the board out over 0.4 s before hiding
 * it. An extra alpha factor set by setExAlpha is multiplied in every frame. The component is
 * reached through a lazily created singleton on "MainGameLogic".
 */
using UnityEngine;


public class xdBattleEventMessageMgr : MonoBehaviour
{
    public static xdBattleEventMessageMgr Inst = null;

    /// <summary>
    /// Finds or creates "MainGameLogic", then gets or adds this component. Adding it runs Awake at
    /// once, so xdBattleSceneLeader.inst must already be usable.
    /// </summary>
    public static xdBattleEventMessageMgr inst
    {
        get
        {
            if (!Inst)
            {
                GameObject battleLogic = GameObject.Find("MainGameLogic");
                if (!battleLogic)
                {
                    battleLogic = new GameObject("MainGameLogic");
                }
                if (battleLogic)
                {
                    Inst = battleLogic.GetComponent<xdBattleEventMessageMgr>();
                }
                if (!Inst)
                {
                    Inst = battleLogic.gameObject.AddComponent<xdBattleEventMessageMgr>();
                }
            }
            return Inst;
        }
    }

    /// <summary>
    /// Phase of the board: 0 is the timed display and 1 is the 0.4 s fade.
    /// </summary>
    int state = 0;  //0 显示, 1 隐藏

    GameObject mainBoard;
    AnimatedAlpha AlphaBoard;       // 透明度
    UILabel msgLab;                 // 文字
    
    float lifeAge;
    private float exAlpha = 1.0f;

    void Awake()
    {
        mainBoard = xdBattleSceneLeader.inst.roleInfoGuiGroup.transform.Find("Camera/Anchor/Anchor_Top/Panel_Warning_Animation").gameObject;
        
        msgLab = mainBoard.transform.Find("Panel_Warning/Label_Warning").gameObject.GetComponent<UILabel>();

        AlphaBoard = msgLab.transform.parent.GetComponent<AnimatedAlpha>();
        mainBoard.SetActive(false);
        lifeAge = 0;
    }

    public void setExAlpha(float alpha)
    {
        exAlpha = alpha;
    }
    void Start()
    {

    }

    void OnDestroy()
    {
        // Cleared so the next inst access finds or creates a fresh component.
        Inst = null;
    }

    public void putMessage(int id)
    {
        xdBattleEventMsgDb cfgItem = fightMessage.Ins.getCfg(id);

        // An unknown id is ignored, and any message already showing stays.
        if (cfgItem == null) { return; }

        msgLab.text = cfgItem.msg;
        lifeAge = cfgItem.time;
        mainBoard.SetActive(true);
        AnimationState animState = mainBoard.animation["Warning"];
        animState.enabled = true;
        animState.weight = 1f;
        // Rewinding and sampling shows the animation's first pose before Play starts.
        animState.time = 0.0f;
        mainBoard.animation.Sample();
        mainBoard.animation.Play("Warning");
        // Goes back to the display phase even if a fade was running.
        state = 0;
    }
   
    void Update()
    {
        if (mainBoard.activeInHierarchy)
        {
            /// 1.存活描述
            if (state == 0)
            {
                lifeAge -= Time.deltaTime;
                if (lifeAge <= 0)
                {
                    mainBoard.animation.Stop();
                    state = 1;
                    lifeAge = 0.4f;
                }  
            }
                
            ///2.消失描述
            else if (state == 1)
            {
                lifeAge -= Time.deltaTime;
                if (lifeAge <= 0)
                {
                    lifeAge = 0;
                    mainBoard.SetActive(false);
                }
                // With 0.1 s of fade left, the alpha becomes 0.25.
                AlphaBoard.alpha = lifeAge / 0.4f;
            }
        }
        // Multiplied on top of the fade value, so exAlpha 0.5 and a fade of 0.25 give 0.125.
        AlphaBoard.alpha *= exAlpha;
    }
}
