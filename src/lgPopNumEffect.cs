/*
 * Shows queued strings one at a time as labels cloned from a prefab, and removes old labels after
 * a delay. InitPopNums moves the Position object and appends strings to the queue. Update runs two
 * states: state 0 waits for queued strings. State 2 spawns one label each ShowNextTime seconds and
 * destroys the oldest label each ExitTime seconds, and goes back to 0 once both lists are empty.
 * DeleteEffect destroys all labels, empties the queue and returns to state 0.
 */
using System.Collections.Generic;
using UnityEngine;
public class lgPopNumEffect : MonoBehaviour
{

    public GameObject Position;
    public GameObject Label_Prefeb;
    public GameObject Label_father;
    public float ShowNextTime = 1f;
    public float ExitTime = 1F;
    private float MidTime;
    private float NowExitTime;
    /// <summary>
    /// Only 0 (idle) and 2 (running) are ever assigned.
    /// </summary>
    private int Progress;
    public List<string> nums = new List<string>();
    public float WordX;
    public float WordY;
    
    
    private List<string> PopNumS = new List<string>();
    private List<GameObject> PopNumsList = new List<GameObject>();


    /// <summary>
    /// Only the first instance to start becomes Ins, and only its own destruction sets it back to
    /// null.
    /// </summary>
    public static lgPopNumEffect Ins = null;

    //点击ui的时候 传入 位置和编号 以便生成特效
    public void InitPopNums(List<string> Nums, float PositionX, float PositionY)
    {
        //位置
        Position.transform.localPosition = new Vector3(PositionX, PositionY, Position.transform.localPosition.z);

        //编号
        PopNumS.AddRange(Nums);
    }

    void Start()
    {

        if(Ins == null)
        {
            Ins = this;
        }
      
    }

    void OnDestroy()
    {
        if (Ins == this)
        {
            Ins = null;
        }
    }


    void Update()
    {
        switch (Progress)
        {
            case 0:

                if (PopNumS.Count != 0)
                {
                    MidTime = 0;
                    NowExitTime = 0;
                    // Both timers start from zero each time a run begins.
                    Progress = 2;
                }
                break;

            case 2:

                MidTime += Time.deltaTime;

                // The first label waits a full ShowNextTime after the run starts; it is not
                // spawned right away.
                if (PopNumS.Count != 0 && MidTime >= ShowNextTime)
                {
                    //直接生成图片或者是数字
                    GameObject PopNum = GameObject.Instantiate(Label_Prefeb) as GameObject;
                    PopNum.transform.parent = Label_father.transform;
                    PopNum.transform.localPosition = Vector3.zero;
                    PopNum.transform.localScale = Vector3.one;

                    PopNumsList.Add(PopNum);

                    PopNum.transform.FindChild("Label").GetComponent<UILabel>().text = PopNumS[0];

                    PopNumS.RemoveAt(0);
                    MidTime = 0;
                }

                // One timer serves all labels, so the oldest is removed when it runs out, whatever
                // that label's own age.
                NowExitTime += Time.deltaTime;

                if (PopNumsList.Count != 0 && NowExitTime >= ExitTime)
                {
                    GameObject.Destroy(PopNumsList[0]);
                    PopNumsList.RemoveAt(0);
                    NowExitTime = 0;
                }

                // Stays 2 while either list has items; only both empty returns to 0.
                if (PopNumS.Count != 0 && PopNumsList.Count != 0)
                {
                    Progress = 2;
                }
                else if (PopNumS.Count == 0 && PopNumsList.Count == 0)
                {
                    Progress = 0;
                }

                break;
        }
    }

    private void ClearPopList()
    {
        for (int i = 0; i < PopNumsList.Count; i++)
        {
            GameObject.Destroy(PopNumsList[i].gameObject);
        }

        PopNumsList.Clear();
    }


    public  void DeleteEffect()
    {
        ClearPopList();
        PopNumS.Clear();
        Progress = 0;
    }


}
