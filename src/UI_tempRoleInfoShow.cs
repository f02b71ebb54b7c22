using UnityEngine;
using xdRolePropSpc;
using xdMapZoneSpc;

public class UI_tempRoleInfoShow : MonoBehaviour {

    //instance
    public static UI_tempRoleInfoShow Inst = null;
    /// <summary>
    /// Returns the component on "MainGameLogic", adding it if absent. If that object does not
    /// exist, it is created.
    /// </summary>
    public static UI_tempRoleInfoShow inst
    {
        get
        {
            if (!Inst)
            {
                //main game map use instance find must set up a game object named "MainGameLogic"
                GameObject mainLogic = GameObject.Find("MainGameLogic");
                if (!mainLogic)
                    mainLogic = new GameObject("MainGameLogic");
                if (mainLogic)
                    Inst = mainLogic.GetComponent<UI_tempRoleInfoShow>();

                if (!Inst)
                {
                    //append instance
                    Inst = mainLogic.gameObject.AddComponent<UI_tempRoleInfoShow>();
                }
            }

            return Inst;
        }
    }

    GUIText GUI_HP;
    GUIText GUI_Select_HP;
    GUIText GUI_Select_Name;

    xdBaseRoleLogic viewMainPlayer;

    float batTime = 99.0f;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Removes this component and clears Inst, so the next access attaches a fresh one.
    /// </summary>
    public void destroySelf()
    {
        UI_tempRoleInfoShow me = GetComponent<UI_tempRoleInfoShow>();
        GameObject.Destroy(me);

        Inst = null;
    }

    // Update is called once per frame
    void Update()
    {
    }


}
