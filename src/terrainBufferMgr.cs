/*
 * Pools area buffers placed on the terrain and spreads their per-frame work across frames.
 * applyBuffer reuses an idle pooled buffer with the same id, or builds a new one and passes it to
 * every registered creation callback. Update gives at most UPDATE_NUM in-use buffers a full
 * update(true) each frame, and idle buffers it passes get update(false). It moves through the pool
 * with a cursor kept between frames, so the full updates rotate. The singleton is found or
 * attached on the object named mainMap, and destroySelf tears down every buffer and clears the
 * static so the next access looks it up again.
 */
using UnityEngine;
using System.Collections.Generic;
namespace xdSkill;

public class terrainBufferArtSetting : MonoBehaviour
{
    public GameObject terrainFx      = null;
    public GameObject terrainCycleFx = null;
    public GameObject hitRoleFx      = null;
}

public class terrainBufferMgr : MonoBehaviour
{
    public static terrainBufferMgr Inst=null;
    
    public static int UPDATE_NUM = 2;
    private int updateIdx = 0;
    /// <summary>
    /// Sized from UPDATE_NUM when the component is created; Update writes at most updateCnt
    /// entries, and updateCnt never exceeds UPDATE_NUM, so UPDATE_NUM must not be raised after a
    /// manager exists.
    /// </summary>
    private xdTerrainBuffer[] updateObject = new xdTerrainBuffer[UPDATE_NUM];

    public static terrainBufferMgr inst
    {
        get
        {
            // Returns null when no object named mainMap exists; otherwise reuses the
            // terrainBufferMgr already on it or adds one.
            if (Inst == null)
            {
                GameObject pInst = GameObject.Find("mainMap");
                if (pInst)
                {
                    terrainBufferMgr pXdgm = pInst.GetComponent<terrainBufferMgr>();
                    if(pXdgm==null)
                    {
                        Inst = pInst.AddComponent<terrainBufferMgr>();
                    }
                    else
                    {
                        Inst = pXdgm;
                    }
                }
            }
            return Inst;
        }
    }

    public delegate void funcCreateTerrainBuffer(xdTerrainBuffer newTerBuff);
    [HideInInspector]
    public List<funcCreateTerrainBuffer> funcCreateTerBuffList = new List<funcCreateTerrainBuffer>(0);

    private List<xdTerrainBuffer> mBuffList  = new List<xdTerrainBuffer>(0);

    public xdTerrainBuffer applyBuffer(int id, int quality, int lv, xdBaseRoleLogic roleLg, Vector3 pos, Quaternion rot)
    {
        for (int i = 0; i < mBuffList.Count; i++)
        {
            xdTerrainBuffer p = mBuffList[i];
            // Buffers under userCtrl are never handed out again here, even when idle.
            if (!p.used && p.tmpData.id == id && !p.userCtrl)
            {
                p.tmpData.initData(id, quality, lv);
                p.start(roleLg, pos, rot);
                return p;
            }
        }

        xdTerrainBuffer oneXTB = new xdTerrainBuffer();
        areaBuffBase temdata = helpFunction.create_areabuff_Instance(id, quality, lv);
        oneXTB.init(temdata);
        oneXTB.start(roleLg, pos, rot);
        mBuffList.Add(oneXTB);

        // Creation callbacks run only for newly built buffers, after start, so a reused buffer
        // does not notify them again; null entries are skipped.
        for (int i = 0; i < funcCreateTerBuffList.Count; i++)
        {
            funcCreateTerrainBuffer p = funcCreateTerBuffList[i];
            if (p != null)
            {
                p(oneXTB);
            }
        }
        return oneXTB;
    }

    void Start () {
	
	}

    public void destroySelf()
    {
        for (int i = 0; i < mBuffList.Count; i++)
        {
            mBuffList[i].destroySelf();
        }
        funcCreateTerBuffList.Clear();
        mBuffList.Clear();
        if (Inst)
        {
            Inst = null;
        }
    }

    void Update()
    {
        if (mBuffList.Count > 0)
        {
            for (int i = 0; i < mBuffList.Count; i++)
            {
                mBuffList[i].updateFlag = false;
            }
            xdTerrainBuffer chk = null;
            // The loop ends once updateCnt buffers got a full update, or, when too few are in use,
            // each run of Count visits without enough used buffers counts as one; with 3 buffers
            // and none in use, updateCnt is 2, stayCnt reaches 4 after three visits so chkNum
            // becomes 1, and three more visits end the loop.
            int updateCnt       = mBuffList.Count < (UPDATE_NUM) ? mBuffList.Count:UPDATE_NUM;
            int chkNum          = 0;
            int stayCnt         = 1;
            while (chkNum < updateCnt)
            {
                if (updateIdx >= mBuffList.Count)
                {
                    updateIdx = 0;
                }
                chk = mBuffList[updateIdx];
                stayCnt++;
                if (chk.used && !chk.updateFlag)
                {
                    chk.update(true);
                    updateObject[chkNum] = chk;
                    chkNum++;
                }
                else
                {
                    if (!chk.updateFlag)
                    {
                        chk.update(false);
                    }
                    if (stayCnt>mBuffList.Count)
                    {
                        chkNum++;
                        stayCnt = 1;
                    }
                }
                updateIdx++;
            }
        }
    }
}
