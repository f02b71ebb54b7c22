/*
 * Builds a uniform square grid over the scene terrain and runs A* pathfinding, occupancy
 * bookkeeping and proximity queries on it. Awake reads the Terrain on the same object and lays out
 * the cells. Other code then stamps units into cell occupant lists with setLiveGridBlock, as a 3x3
 * patch around their cell, and buildings with setBuildStaticGridBlock, as the cells under their
 * box collider. startFind treats a cell as walkable only when it and the cells around it are
 * unblocked, and it temporarily clears the searcher's own patch while it runs. Path requests
 * either run at once or are queued by applySearchRoad and drained a few per tick in Update. The
 * search scratch lists and the per-cell flags are shared between calls, so searches must not
 * interleave.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class xdAIGridPathFind : MonoBehaviour
{
    /// <summary>
    /// Base number of queued path requests Update runs per tick; more are added as the queue grows.
    /// </summary>
    static public readonly int UPDATE_SEARCH_NUM = 1;
    static public readonly float GRIDSIZE = 0.25f;                 //格子大小
    /// <summary>
    /// 0.125 world units; isLineHaveBlockGrid steps along a segment by this distance.
    /// </summary>
    static public readonly float HALFGRIDSIZE = GRIDSIZE * 0.5f; //半格大小
    static public readonly float GRID9TAG = 0.530331f;   //格子范围对角距离
    /// <summary>
    /// Single shared instance; Awake fills it with the first component to wake, and destroySelf
    /// sets it back to null.
    /// </summary>
    public static xdAIGridPathFind Inst;

    /// <summary>
    /// Lazy accessor: if Inst is unset it looks for the GameObject named mainMap and takes, or
    /// adds, this component there.
    /// </summary>
    public static xdAIGridPathFind inst
    {
        get
        {
            if (!Inst)
            {
                GameObject amap = GameObject.Find("mainMap");
                if (amap)
                {
                    Inst = amap.GetComponent<xdAIGridPathFind>();
                }
                if (!Inst)
                {
                    Inst = amap.gameObject.AddComponent<xdAIGridPathFind>();
                }
            }
            return Inst;
        }
    }

    /// <summary>
    /// Cell edge length in world units; every world-to-grid conversion divides by this.
    /// </summary>
    public float gridSize = xdAIGridPathFind.GRIDSIZE;
    public bool checkBlockFlag = false;
    Terrain mTerrain;   //场景地形
    TerrainData mTD;    //场景地形数据
    float mapFrame;     //地图边框

    /// <summary>
    /// Grid width and height in cells, set by initAStarData; all bounds checks test against these.
    /// </summary>
    public int mMapWd;
    public int mMapHt;
    private int mSX, mSY;   //寻路起始坐标
    /// <summary>
    /// Goal cell of the current search, set by startFind and read by testRoad to recognise arrival.
    /// </summary>
    private int mEX, mEY;   //寻路目的地坐标

    /// <summary>
    /// Indexed [x,y], with x along world X and y along world Z.
    /// </summary>
    public xdGrid[,] grids;      //场景网格
    /// <summary>
    /// Sentinel cell with x and y set to -1, returned by getXDGrid for negative coordinates.
    /// </summary>
    private xdGrid mNoGrid = new xdGrid();  //假的网格
    /// <summary>
    /// openList is the binary heap of cells waiting to be expanded; closeList records popped cells
    /// so the next startFind can reset their opFlag.
    /// </summary>
    private List<xdGrid> openList = new List<xdGrid>(0);
    private List<xdGrid> closeList = new List<xdGrid>(0);
    /// <summary>
    /// Spots picked by the position-based searchNearbyNoBlockGrid, kept so their temporary blocking
    /// can be undone.
    /// </summary>
    private List<xdGrid> saveGridList = new List<xdGrid>(0);
    private List<xdGrid> noStaticGridList = new List<xdGrid>(0);

    /// <summary>
    /// Saved isBlock values of the offset cells around the search start, in arraySearchNbh order,
    /// so tempCover8Block can write them back.
    /// </summary>
    private bool[] mTemp9Flag = new bool[8];
    private bool mTemp9CenterFlag;
    /// <summary>
    /// Set by testRoad when the search stops on a blocked cell that belongs to the destination
    /// object; startFind then ends the path one cell earlier.
    /// </summary>
    private bool mBackToPrevGrid;

    /// <summary>
    /// Lays out mMapWd by mMapHt cells starting at the terrain position moved inward by the map
    /// frame. Each cell stores its index, its two world corners and its center, plus a reference to
    /// the whole array.
    /// </summary>
    private void initAStarData()
    {
        mapFrame = sceneZoneManager.MAPFRAME;
        mNoGrid.x = -1;
        mNoGrid.y = -1;

        // Moving the origin inward by mapFrame on X and Z leaves the border strip outside the
        // grid.
        Vector3 terrainPos = mTerrain.GetPosition();
        terrainPos.x += mapFrame;
        terrainPos.z += mapFrame;

        // Example: a terrain 100 units wide with mapFrame 2 gives CeilToInt(96 / 0.25) = 384
        // columns; a partial last cell is rounded up to a whole one.
        mMapWd = Mathf.CeilToInt((mTD.size.x - mapFrame * 2) / gridSize);
        mMapHt = Mathf.CeilToInt((mTD.size.z - mapFrame * 2) / gridSize);

        grids = new xdGrid[mMapWd, mMapHt];

        for (int i = 0; i < mMapWd; i++)
        {
            for (int j = 0; j < mMapHt; j++)
            {
                grids[i, j] = new xdGrid();
                grids[i, j].x = i;
                grids[i, j].y = j;

                grids[i, j].wldLeftUpPos = terrainPos;
                grids[i, j].wldLeftUpPos.x += i * gridSize;
                grids[i, j].wldLeftUpPos.z += j * gridSize;
                grids[i, j].wldRightDownPos = terrainPos;
                grids[i, j].wldRightDownPos.x += (i + 1) * gridSize;
                grids[i, j].wldRightDownPos.z += (j + 1) * gridSize;
                // Midpoint of the two corners; used by the distance checks and by the collider
                // test in setBuildStaticGridBlock.
                grids[i, j].wldCenterPos = Vector3.Lerp(grids[i, j].wldLeftUpPos, grids[i, j].wldRightDownPos, 0.5f);
                grids[i, j].gridList = grids;
            }
        }
    }

    /// <summary>
    /// Calls OnDestroy on every cell and on the sentinel, then drops the grid, the open and close
    /// lists and the terrain references. Inst is cleared so the next inst access searches again. No
    /// other calls should follow on this component, because grids and both lists are null
    /// afterward.
    /// </summary>
    public void destroySelf()
    {
        for (int i = 0; i < mMapWd; i++)
        {
            for (int j = 0; j < mMapHt; j++)
            {
                grids[i, j].OnDestroy();
                grids[i, j] = null;
            }
        }
        grids = null;
        mNoGrid.OnDestroy();

        openList.Clear();
        closeList.Clear();
        openList = null;
        closeList = null;

        mTerrain = null;
        mTD = null;

        Inst = null;
    }

    /// <summary>
    /// Only negative coordinates map to the sentinel; coordinates at or beyond mMapWd or mMapHt go
    /// straight to the array.
    /// </summary>
    public xdGrid getXDGrid(int x, int y)
    {
        if (x < 0 || y < 0)
        {
            return mNoGrid;
        }
        return grids[x,y];
    }
    #region 临时添加BLOCK
    /// <summary>
    /// With cov true, records isBlock of the center and of each in-map offset cell, then calls
    /// cutLiveObjectBlock on each. With cov false it writes the recorded values back. startFind
    /// calls it in that order around a search, so the searcher's own surroundings don't count as
    /// blocked. A second true call before the false one would overwrite the saved values.
    /// </summary>
    private void tempCover8Block(xdGrid gg, bool cov)
    {
        if (cov)
        {
            mTemp9CenterFlag = gg.isBlock;
            gg.cutLiveObjectBlock(); //中心点置空
            for (int i = 0; i < 8; i++)
            {
                int _x = gg.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[i, 0];
                int _y = gg.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[i, 1];
                // Offsets that fall off the map are skipped here and again on restore, so their
                // mTemp9Flag slots go unused.
                if (_x > -1 && _x < mMapWd && _y > -1 && _y < mMapHt)
                {
                    xdGrid ng = grids[_x, _y];
                    mTemp9Flag[i] = ng.isBlock;
                    ng.cutLiveObjectBlock(); //置空
                }
            }
        }
        else
        {
            gg.isBlock = mTemp9CenterFlag;
            for (int i = 0; i < 8; i++)
            {
                int _x = gg.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[i, 0];
                int _y = gg.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[i, 1];
                if (_x > -1 && _x < mMapWd && _y > -1 && _y < mMapHt)
                {
                    xdGrid ng = grids[_x, _y];
                    ng.isBlock = mTemp9Flag[i];
                }
            }
        }
       
    }
    #endregion
    #region 周围地区判定

    //获取指定座标周围是否有静态BLOCK格子
    public bool isRangeGridStaticBlock(int x, int y)
    {
        // The center is not bounds-checked, so callers pass in-map coordinates. The result is true
        // as soon as the center or any in-map offset cell reports a static grid.
        xdGrid g = grids[x, y];
        if (g.isContainStaticGrid())
        {
            return true;
        }
        for (int c = 0; c< 8; c++)
        {
            int x1 = g.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 0];
            int y1 = g.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 1];
            if (x1 > -1 && x1 < mMapWd && y1 > -1 && y1 < mMapHt)
            {
                xdGrid g1 = grids[x1, y1];
                if (g1.isContainStaticGrid())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true for the first blocked cell in the 3x3, center first and then offsets in
    /// arraySearchNbh order, that zoSelf is not on. anortherZo gets the first occupant of that cell
    /// other than zoSelf and can still be null if none is listed. If zoSelf is not placed on the
    /// grid, the answer is false.
    /// </summary>
    public bool isRangeGridOutOfSelf(xdGrid g, xdMapZoneSpc.zoneObjectTyp zoSelf, out xdMapZoneSpc.zoneObjectTyp anortherZo)
    {
        if (zoSelf.inGridX < 0 || zoSelf.inGridY < 0)
        {
            anortherZo = null;
            return false;
        }
        if (g.isBlock && (!g.isObjectOnGrid(zoSelf)))
        {
            anortherZo = null;
            for (int i = 0; i < g.onObjListCount; i++)
            {
                if (g.onObjList[i] != zoSelf)
                {
                    anortherZo = g.onObjList[i];
                    break;
                }
            }
            return true;
        }
        for (int c = 0; c < 8; c++)
        {
            int x = g.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 0];
            int y = g.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 1];
            if (x > -1 && x < mMapWd && y > -1 && y < mMapHt)
            {
                xdGrid g1 = grids[x, y];
                if (g1.isBlock && ( !g1.isObjectOnGrid(zoSelf)))
                {
                    anortherZo = null;
                    for (int i = 0; i < g1.onObjListCount; i++)
                    {
                        if (g1.onObjList[i] != zoSelf)
                        {
                            anortherZo = g1.onObjList[i];
                            break;
                        }
                    }
                    return true;
                }
            }
        }
        anortherZo = null;
        return false;
    }

    //附近有待测动态障碍
    public bool isRangeGridLiveOutOfSelf(xdGrid g, xdMapZoneSpc.zoneObjectTyp zoSelf, out xdMapZoneSpc.zoneObjectTyp anortherZo, bool isLiveLiveBlock = true, int listCount = 1)
    {
        // Like isRangeGridOutOfSelf, but it only considers cells holding more than listCount
        // occupants. It reports a cell only when it holds an occupant other than zoSelf whose
        // mIsLiveLive equals isLiveLiveBlock; a crowded cell without one does not end the scan.
        // With the default listCount of 1, a cell with a single occupant is ignored.
        if (zoSelf.inGridX < 0 || zoSelf.inGridY < 0)
        {
            anortherZo = null;
            return false;
        }


        // A null g means the test runs around zoSelf's own recorded cell.
        if (g == null)
        {
            g = grids[zoSelf.inGridX, zoSelf.inGridY];
        }
        if (g.isBlock && g.onObjListCount > listCount)
        {
            anortherZo = null;
            for (int i = 0; i < g.onObjListCount; i++)
            {
                if (g.onObjList[i] != zoSelf && g.onObjList[i].mIsLiveLive == isLiveLiveBlock)
                {
                    anortherZo = g.onObjList[i];
                    break;
                }
            }
            if (anortherZo != null)
            {
                return true;
            }
        }
        for (int c = 0; c < 8; c++)
        {
            int x = g.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 0];
            int y = g.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 1];
            if (x > -1 && x < mMapWd && y > -1 && y < mMapHt)
            {
                xdGrid g1 = grids[x, y];
                if (g1.isBlock && g1.onObjListCount > listCount)
                {
                    anortherZo = null;
                    for (int i = 0; i < g1.onObjListCount; i++)
                    {
                        if (g1.onObjList[i] != zoSelf && g1.onObjList[i].mIsLiveLive == isLiveLiveBlock)
                        {
                            anortherZo = g1.onObjList[i];
                            break;
                        }
                    }
                    if (anortherZo != null)
                    {
                        return true;
                    }
                }
            }
        }
        anortherZo = null;
        return false;
    }



    #endregion
    #region 寻路相关函数

    //获取指定座标周围是否有动态BLOCK
    private bool isRangeGrid(xdGrid g)
    {
        // Walkability test used by the search: a cell is usable only if neither it nor any in-map
        // offset cell has isBlock set. This matches the 3x3 patch stamped by putRangeGrid and
        // fillRangeGrid.
        if (g.isBlock)
        {
            return true;
        }
        else
        {
            int x, y;
            for (int c = 0; c < 8; c++)
            {
                x = g.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 0];
                y = g.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 1];
                if (x > -1 && x < mMapWd && y > -1 && y < mMapHt)
                {
                    if (grids[x, y].isBlock)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //获取指定座标周围是否有指定的区域障碍物镜像
    private bool isRangeHaveZoneObject(xdGrid g, xdMapZoneSpc.zoneObjectTyp testZoneObj)
    {
        // True when testZoneObj is on the center or on any in-map offset cell; testRoad uses this
        // to let a path end next to its destination object.
        if (g.isObjectOnGrid(testZoneObj))
        {
            return true;
        }
        else
        {
            int x, y;
            for (int c = 0; c < 8; c++)
            {
                x = g.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 0];
                y = g.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 1];
                if (x > -1 && x < mMapWd && y > -1 && y < mMapHt)
                {
                    if (grids[x, y].isObjectOnGrid(testZoneObj))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //清除格子
    private void clearRangeGrid(xdGrid g, xdMapZoneSpc.zoneObjectTyp zo)
    {
        // Inverse of putRangeGrid for the same center cell; setLiveGridBlock relies on this
        // pairing when it moves an object.
        g.removeObjectOut(zo);
        int x, y;
        for (int c = 0; c < 8; c++)
        {
            x = g.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 0];
            y = g.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 1];
            if (x > -1 && x < mMapWd && y > -1 && y < mMapHt)
            {
                grids[x, y].removeObjectOut(zo);
            }
        }
    }

    private void putRangeGrid(xdGrid g, xdMapZoneSpc.zoneObjectTyp zo)
    {
        // Adds zo to the occupant lists of the center and of every in-map offset cell, so one
        // object covers up to nine cells.
        g.putObjectIn(zo);
        int x, y;
        for (int c = 0; c < 8; c++)
        {
            x = g.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 0];
            y = g.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 1];
            if (x > -1 && x < mMapWd && y > -1 && y < mMapHt)
            {
                grids[x, y].putObjectIn(zo);
            }
        }
    }


    /// <summary>
    /// openList is a binary min-heap on fv, walked with 1-based positions: the item at position n
    /// has its parent at floor(n/2). A new item sifts up until its parent's fv is not larger.
    /// </summary>
    private void myOpenListAdd(xdGrid grid)
    {
        openList.Add(grid);

        // n is the 1-based position of the new item and ln is its parent; the list index is the
        // position minus one. Example: a fifth item with fv 3 under a parent at position 2 with fv
        // 7 swaps with it, then is compared with position 1.
        int n = openList.Count;
        int ln = n / 2;
        xdGrid tmpP = null, tmpC = null;

        while (n > 1)
        {
            tmpP = openList[ln - 1];
            tmpC = openList[n - 1];
            if (tmpC.fv < tmpP.fv)
            {
                openList[ln - 1] = tmpC;
                openList[n - 1] = tmpP;
            }
            else
            {
                break;
            }
            n = ln;
            ln = n / 2;
        }
    }

    private void myOpenListRemove()
    {
        // Pops the minimum: the last item overwrites the root, the list shrinks by one, and the
        // new root sifts down. Must only run on a non-empty list; startFind calls it right after
        // reading openList[0] inside its Count > 0 loop.
        openList[0] = openList[openList.Count - 1];
        openList.RemoveAt(openList.Count - 1);
        int n = openList.Count;

        if (n > 1)
        {
            // Indices are 0-based here: p is the sifting item, and dtc = 2p+1 and tc = 2p+2 are
            // its children. When both children have equal fv, the right child tc is chosen.
            int p = 0, tc = 2, dtc = tc - 1;
            xdGrid tmpParent = null, tmpDtc = null, tmpTc = null, tmpC = null; ;

            while (dtc < n)
            {
                tmpParent = openList[p];
                tmpDtc = openList[dtc];
                if (tc < n)
                {
                    tmpTc = openList[tc];
                    int ttc;
                    if (tmpDtc.fv < tmpTc.fv)
                    {
                        tmpC = tmpDtc;
                        ttc = dtc;
                    }
                    else
                    {
                        tmpC = tmpTc;
                        ttc = tc;
                    }

                    if (tmpParent.fv > tmpC.fv)
                    {
                        openList[ttc] = tmpParent;
                        openList[p] = tmpC;
                        p = ttc;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    // Only the left child exists, so the parent is compared with it alone.
                    if (tmpParent.fv > tmpDtc.fv)
                    {
                        openList[dtc] = tmpParent;
                        openList[p] = tmpDtc;
                        p = dtc;
                    }
                    else
                    {
                        break;
                    }
                }

                // Children of the new p, e.g. p = 1 gives tc = 4 and dtc = 3.
                tc = ((p + 1) * 2);
                dtc = tc - 1;
            }
        }
    }

    /// <summary>
    /// Ten times the squared Euclidean distance, not the distance itself. From (0,0) to (3,4) it is
    /// 10 × 25 = 250, while each step costs only 10 or 12, so the search is strongly pulled toward
    /// the goal.
    /// </summary>
    private int get_h_value(int posX, int posY, int ePosX, int ePosY)
    {
        int ay = ePosY - posY;
        int ax = ePosX - posX;
        return 10 * (ay * ay + ax * ax);
    }

    /// <summary>
    /// Relaxes one neighbour of curGrid; opFlag 0 means not yet seen, 1 in the open heap and 2
    /// closed. Returns true only to stop the search: when posGrid is the goal and walkable, or when
    /// it is unwalkable but testZoneObj sits in its 3x3 patch.
    /// </summary>
    private bool testRoad(xdGrid posGrid, xdGrid curGrid, int Addg, xdMapZoneSpc.zoneObjectTyp testZoneObj)
    {
        if (posGrid.opFlag == 2)
        {
            return false;
        }
        bool b = isRangeGrid(posGrid);
        if (!b)
        {
            // The goal is accepted as soon as it is reached as a walkable neighbour, without
            // entering the heap.
            if (posGrid.x == mEX && posGrid.y == mEY)
            {
                posGrid.parent = curGrid;
                return true;
            }
            else
            {
                int gv1 = curGrid.gv + Addg;
                if (posGrid.opFlag < 1)
                {
                    posGrid.gv = gv1;
                    posGrid.hv = get_h_value(posGrid.x, posGrid.y, mEX, mEY);
                    posGrid.fv = posGrid.gv + posGrid.hv;
                    posGrid.parent = curGrid;
                    posGrid.opFlag = 1;
                    myOpenListAdd(posGrid);
                }
                else
                {
                    // A cheaper route to a cell already open updates its gv, fv and parent in
                    // place.
                    if (gv1 < posGrid.gv)
                    {
                        posGrid.parent = curGrid;
                        posGrid.gv = gv1;
                        posGrid.fv = posGrid.gv + posGrid.hv;
                    }
                }
            }
        }
        else
        {
            // Blocked cell: only a targeted object can end the search here; other blocked cells
            // are simply skipped.
            if (testZoneObj != null)
            {
                if (isRangeHaveZoneObject(posGrid, testZoneObj))
                {
                    posGrid.parent = curGrid;
                    mBackToPrevGrid = true;
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// A星寻路 rPathList：寻路结果由终点向起点存放
    /// </summary>
    /// <param name="sx"></param>
    /// <param name="sy"></param>
    /// <param name="ex"></param>
    /// <param name="ey"></param>
    /// <param name="rPathList">寻路结果集</param>
    public int startFind(int sx, int sy, int ex, int ey, List<xdGrid> rPathList, xdMapZoneSpc.zoneObjectTyp testZoneObj) 
    {
        // Cells keep opFlag between calls, so the previous search's closed and open cells are
        // reset before the lists are reused.
        for (int i = 0; i < closeList.Count; i++)
        {
            closeList[i].opFlag = 0;
        }
        for (int i = 0; i < openList.Count; i++)
        {
            openList[i].opFlag = 0;
        }

        rPathList.Clear();
        closeList.Clear();
        // Start equals goal, so the path is that single cell; the start patch was never covered,
        // so nothing needs restoring.
        if (sx == ex && sy == ey)
        {
            rPathList.Add(grids[sx, sy]);
            return 1;
        }
        // Must be undone by the matching false call on every exit; both branches of the result
        // loop below do so.
        tempCover8Block(grids[sx, sy], true);

        mSX = sx;
        mSY = sy;
        mEX = ex;
        mEY = ey;

        grids[sx, sy].gv = 0;
        grids[sx, sy].hv = get_h_value(sx, sy, mEX, mEY);
        grids[sx, sy].fv = grids[sx, sy].gv + grids[sx, sy].hv;
        grids[sx, sy].opFlag = 0;
        grids[sx, sy].parent = null;

        openList.Clear();
        myOpenListAdd(grids[sx, sy]);

        bool rb = false;
        xdGrid rg = null;
        mBackToPrevGrid = false;
        // Step budget from the larger axis distance. With sx = 0, ex = 50 and sy = ey = 0: d = 1
        // and d1 = (int)(40 + 1) = 41, so 41 × 41 = 1681, which stays inside the clamp of 500 to
        // 2300.
        int d = (int)(Mathf.Abs(mEY - sy) * 0.8f + 1);
        int d1 = (int)(Mathf.Abs(mEX - sx) * 0.8f + 1);
        int maxStep = d > d1 ? d * d : d1 * d1;
        maxStep = Mathf.Max(500, Mathf.Min(maxStep, 2300));
        // A static building is never used as an end target; with testZoneObj null, testRoad stops
        // only on the exact goal.
        if (testZoneObj != null)
        {
            if (testZoneObj.style == xdMapZoneSpc.enuZoneObjectStyle.staticBlockObject)
            {
                testZoneObj = null;
            }
        }

        int minDiss = 99999999;
        xdGrid rb2 = null;
        int stepCount = 0;
        xdGrid pOphg = grids[sx, sy];
        int mx, my, px, py;
        // Each pass pops the lowest fv. The budget counts only pops whose hv is larger than the
        // previous pop's hv, i.e. moves away from the goal; passing maxStep of those aborts the
        // search.
        while (openList.Count > 0)
        {
            xdGrid g = openList[0];
            if (g.hv > pOphg.hv)
            {
                stepCount++;
                if (stepCount > maxStep)
                {
                    rb = false;
                    break;
                }
            }

            // rb2 tracks the popped cell with the smallest hv, the fallback end point if the goal
            // is never reached.
            if (g.hv < minDiss)
            {
                minDiss = g.hv;
                rb2 = g;
            }
            pOphg = g;
            g.opFlag = 2;
            myOpenListRemove();
            closeList.Add(g);

            mx = g.x;
            my = g.y;

            // The eight neighbours are tested explicitly with bounds checks; diagonal moves cost
            // 12 and straight ones 10. The first testRoad that returns true ends the loop, with rg
            // holding the cell that stopped it.
            px = mx - 1;
            py = my - 1;
            if (px > -1 && py > -1)
            {
                rb = testRoad(grids[px, py], g, 12, testZoneObj);
                if (rb)
                {
                    rg = grids[px, py];
                    break;
                }
            }
            py = my;
            if (px > -1)
            {
                rb = testRoad(grids[px, py], g, 10, testZoneObj);
                if (rb)
                {
                    rg = grids[px, py];
                    break;
                }
            }
            py = my + 1;
            if (px > -1 && py < mMapHt)
            {
                rb = testRoad(grids[px, py], g, 12, testZoneObj);
                if (rb)
                {
                    rg = grids[px, py];
                    break;
                }
            }

            px = mx;
            py = my - 1;
            if (py > -1)
            {
                rb = testRoad(grids[px, py], g, 10, testZoneObj);
                if (rb)
                {
                    rg = grids[px, py];
                    break;
                }
            }
            py = my + 1;
            if (py < mMapHt)
            {
                rb = testRoad(grids[px, py], g, 10, testZoneObj);
                if (rb)
                {
                    rg = grids[px, py];
                    break;
                }
            }

            px = mx + 1;
            py = my - 1;
            if (px < mMapWd && py > -1)
            {
                rb = testRoad(grids[px, py], g, 12, testZoneObj);
                if (rb)
                {
                    rg = grids[px, py];
                    break;
                }
            }
            py = my;
            if (px < mMapWd)
            {
                rb = testRoad(grids[px, py], g, 10, testZoneObj);
                if (rb)
                {
                    rg = grids[px, py];
                    break;
                }
            }
            py = my + 1;
            if (px < mMapWd && py < mMapHt)
            {
                rb = testRoad(grids[px, py], g, 12, testZoneObj);
                if (rb)
                {
                    rg = grids[px, py];
                    break;
                }
            }
        }

        // The path is written from the end cell back through parent links, so rPathList runs from
        // end to start and includes the start, whose parent is null. If the goal was not reached,
        // the closest explored cell rb2 becomes the end. With mBackToPrevGrid set, the blocked
        // target cell itself is left out. Every exit of this loop returns 1.
        int rs = 0;
        while (true)
        {
            if (rb)
            {
                xdGrid g = mBackToPrevGrid ? rg.parent : rg;
                while (g != null)
                {
                    rPathList.Add(g);
                    g = g.parent;
                }
                tempCover8Block(grids[sx, sy], false);
                rs = 1;
                break;
            }
            else
            {
                if (rb2 != null)
                {
                    rb = true;
                    rg = rb2;
                }
                else
                {
                    tempCover8Block(grids[sx, sy], false);
                    rs = 1;
                    break;
                }
            }
        }
        return rs;
    }
    #endregion

    #region OTHER

    //范围取点分配寻路
    public void dipplySearchRoad(searchApply apply)
    {
        // Cancels a request: clears it and takes it out of the queue; nothing else happens if it
        // was not queued.
        apply.clear();
        apply.inSearchList = false;
        searchList.Remove(apply);
    }

    /// <summary>
    /// A request already in the queue is ignored. Otherwise its destZo is taken from the
    /// destination cell, and the path is either found at once (justNow) or queued for Update.
    /// Either way the search starts from startZo's cell at the time it runs.
    /// </summary>
    public void applySearchRoad(searchApply apply, bool justNow)
    {
        if (!apply.inSearchList)
        {
            xdGrid atg = grids[apply.ex, apply.ey];
            apply.destZo = atg.getBigestGridZoneObject();
            if (justNow)
            {
                apply.clear();
                apply.rs = this.startFind(apply.startZo.inGridX, apply.startZo.inGridY, apply.ex, apply.ey, apply.pathList, apply.destZo);
                apply.rebuildPathListEx();
                apply.inSearchList = false;
                searchList.Remove(apply);
            }
            else
            {
                apply.inSearchList = true;
                searchList.Add(apply);
            }
        }
    }

    public void searchNearbyNoBlockGrid(Vector3 pos, List<xdGrid> gList, int createCount)
    {
        // A createCount below 1 returns before gList is cleared.
        if (createCount < 1)
        {
            return;
        }

        gList.Clear();
        // Fills gList with up to createCount spots whose 3x3 patch is free: first the cell under
        // pos, then rings around it. The ring loop runs for curH = 3, 5, … 21 (curW 7 to 25,
        // stopping before 26). Each ring is the set of cells exactly curH cells away on X or Z. If
        // the rings run out, fewer spots than asked are returned.
        Vector2 sg = transWorldPosToGridPos(pos);
        xdGrid g = grids[(int)sg.x, (int)sg.y];
        if (!isRangeGrid(g))
        {
            gList.Add(g);
            createCount--;
            if (createCount < 1)
            {
                return;
            }
        }

        xdGrid g1;
        int rpg = 26;
        int curW = 7, curH = 3;
        int[] xa = new int[2]; int[] ya = new int[2];

        saveGridList.Clear();
        int i, n, x, y;
        while (curW < rpg)
        {
            // Top and bottom rows of the ring, at full width.
            xa[0] = g.x - curH;
            xa[1] = g.x + curH;
            ya[0] = g.y - curH;
            ya[1] = g.y + curH;

            for (i = 0; i < 2; i++)
            {
                y = ya[i];
                if (y > -1 && y < mMapHt)
                {
                    x = xa[0];
                    n = xa[1] + 1;

                    for (; x < n; x++)
                    {
                        if (x > -1 && x < mMapWd)
                        {
                            g1 = grids[x, y];
                            if (!isRangeGrid(g1))
                            {
                                // Each picked spot's 3x3 is marked blocked for the rest of the
                                // scan so later picks cannot overlap it, and unmarked once enough
                                // are found or the scan ends.
                                fillRangeGrid(g1, true);
                                saveGridList.Add(g1);
                                gList.Add(g1);
                                createCount--;
                                if (createCount < 1)
                                {
                                    for (int ii = 0; ii < saveGridList.Count; ii++)
                                    {
                                        g1 = saveGridList[ii];
                                        fillRangeGrid(g1, false);
                                    }
                                    saveGridList.Clear();
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // The corner cells were covered by the rows, so the side columns start one cell in
            // from each end.
            ya[0]++;
            ya[1]--;
            for (i = 0; i < 2; i++)
            {
                x = xa[i];
                if (x > -1 && x < mMapWd)
                {
                    y = ya[0];
                    n = ya[1] + 1;

                    for (; y < n; y++)
                    {
                        if (y > -1 && y < mMapHt)
                        {
                            g1 = grids[x, y];
                            if (!isRangeGrid(g1))
                            {
                                fillRangeGrid(g1, true);
                                saveGridList.Add(g1);
                                gList.Add(g1);
                                createCount--;
                                if (createCount < 1)
                                {
                                    for (int ii = 0; ii < saveGridList.Count; ii++)
                                    {
                                        g1 = saveGridList[ii];
                                        fillRangeGrid(g1, false);
                                    }
                                    saveGridList.Clear();
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            curW += 2;
            curH += 2;
        }
        // Rings exhausted: every temporary block is undone. A spot is only picked when its whole
        // patch was unblocked, so setting those cells back to false restores them.
        for (int ii = 0; ii < saveGridList.Count; ii++)
        {
            fillRangeGrid(saveGridList[ii], false);
        }
        saveGridList.Clear();
    }


    /// <summary>
    /// 寻找指定zo周围最近一个可站立单位
    /// </summary>
    public xdGrid searchNearbyNoBlockGrid(xdMapZoneSpc.zoneObjectTyp tgZo, xdMapZoneSpc.zoneObjectTyp selfZo)
    {
        // Returns the free cell nearest to selfZo, by squared cell distance, on the innermost ring
        // around tgZo that has any free cell. isRangeGridOutOfSelf is used, so cells blocked only
        // by selfZo count as free. Rings use the same radii, 3 to 21, as the position overload.
        // Returns null if no cell is found or if either object is unplaced.
        if (tgZo.inGridX < 0 || tgZo.inGridY < 0 || selfZo.inGridX < 0 || selfZo.inGridY < 0)
        {
            return null;
        }
        xdGrid ng = null;
        xdGrid g1;
        xdGrid centerGrid = grids[tgZo.inGridX, tgZo.inGridY];
        xdMapZoneSpc.zoneObjectTyp atg;
        int dis;
        int minDis = 999999999;
        
        int fd = 26;
        int i, n, x, y, idx, idy;
        int[] xa = new int[2]; int[] ya = new int[2];
        int curW = 7, curH = 3;
        
        while (curW < fd)
        {
            xa[0] = centerGrid.x - curH;
            xa[1] = centerGrid.x + curH;
            ya[0] = centerGrid.y - curH;
            ya[1] = centerGrid.y + curH;

            for (i = 0; i < 2; i++)
            {
                y = ya[i];
                if (y > -1 && y < mMapHt)
                {
                    x = xa[0];
                    n = xa[1] + 1;

                    for (; x < n; x++)
                    {
                        if (x > -1 && x < mMapWd)
                        {
                            g1 = grids[x, y];
                            if (!isRangeGridOutOfSelf(g1, selfZo, out atg))
                            {
                                idx = selfZo.inGridX - g1.x;
                                idy = selfZo.inGridY - g1.y;
                                dis = idx * idx + idy * idy;
                                if (dis < minDis)
                                {
                                    ng = g1;
                                    minDis = dis;
                                }
                            }
                        }
                    }
                }
            }

            ya[0]++;
            ya[1]--;
            for (i = 0; i < 2; i++)
            {
                x = xa[i];
                if (x > -1 && x < mMapWd)
                {
                    y = ya[0];
                    n = ya[1] + 1;

                    for (; y < n; y++)
                    {
                        if (y > -1 && y < mMapHt)
                        {
                            g1 = grids[x, y];
                            if (!isRangeGridOutOfSelf(g1, selfZo, out atg))
                            {
                                idx = selfZo.inGridX - g1.x;
                                idy = selfZo.inGridY - g1.y;
                                dis = idx * idx + idy * idy;
                                if (dis < minDis)
                                {
                                    ng = g1;
                                    minDis = dis;
                                }
                            }
                         }
                    }
                }
            }
            // The scan stops at the first ring with a candidate, so a cell on an outer ring that
            // is closer to selfZo is never compared.
            if (ng != null)
            {
                return ng;
            }

            curW += 2;
            curH += 2;
        }
        return ng;
    }

    public void getNoStaticGrid(Vector3 centerPos, float r, List<xdGrid> myList, int createCount = 1)
    {
        // Square of side r around centerPos on X and Z: lup is its -X,+Z corner and rdn its +X,-Z
        // corner. Grid x therefore runs from lup and grid y (world Z) from rdn, both with
        // exclusive upper bounds. With r = 1 the square spans about four cells each way.
        Vector3 lup = new Vector3(-0.5f, 0, 0.5f);
        lup = lup * r + centerPos;
        Vector3 rdn = new Vector3(0.5f, 0f, -0.5f);
        rdn = rdn * r + centerPos;

        Vector2 v2l = transWorldPosToGridPos(lup);
        Vector2 v2r = transWorldPosToGridPos(rdn);

        noStaticGridList.Clear();

        int mix = (int)v2l.x;
        int max = (int)v2r.x;
        int miy = (int)v2r.y;
        int may = (int)v2l.y;

        xdGrid tg;
        for (int i = mix; i < max; i++)
        {
            for (int j = miy; j < may; j++)
            {
                tg = grids[i, j];
                if (!tg.isContainStaticGrid())
                {
                    noStaticGridList.Add(tg);
                }
            }
        }
        // Too few candidates: myList is left as it was.
        if (noStaticGridList.Count < createCount)
        {
            return;
        }
        myList.Clear();
        for (int i = 0; i < createCount; i++)
        {
            // Each pick is independent, so the same cell can appear more than once.
            tg = noStaticGridList[UnityEngine.Random.Range(0, noStaticGridList.Count - 1)];
            myList.Add(tg);
        }

        noStaticGridList.Clear();
    }

    /// <summary>
    /// 测试指定区域有没有障碍（提供icollider）
    /// </summary>
    public bool isLineHaveBlockGrid(xdMapZoneSpc.zoneObjectTyp so, Vector3 s, Vector3 e)
    {
        // True if any cell the segment s to e passes through has a blocked 3x3 patch not belonging
        // to so. Samples are taken every HALFGRIDSIZE: a length of 1.0 gives mlen 8, then 9
        // samples at 0.125 … 1.125. Vector3.Lerp clamps t above 1 to e. Segments shorter than
        // 0.125 are never tested.
        if (so.inGridX < 0 || so.inGridY < 0)
        {
            return false;
        }

        float distra = 0;
        Vector3 wldPos;
        float  wlen =(s - e).magnitude;
        int mlen = Mathf.FloorToInt(wlen / HALFGRIDSIZE);
        xdMapZoneSpc.zoneObjectTyp atg = null;
        if (mlen > 0)
        {
            int lx = -111, ly = -111;
            mlen += 1;
            xdGrid og = grids[so.inGridX, so.inGridY];


            for (int i = 0; i < mlen; i++)
            {
                distra += HALFGRIDSIZE;
                wldPos = Vector3.Lerp(s, e, distra / wlen);
                Vector2 v22 = transWorldPosToGridPos(wldPos);
                int cx = (int)v22.x;
                int cy = (int)v22.y;
                // Consecutive samples often share a cell; a cell is tested once for each run of
                // samples that falls in it.
                if (cx != lx || cy != ly)
                {
                    lx = cx; ly = cy;
                    if (isRangeGridOutOfSelf(grids[cx, cy], so, out atg))
                    {
                        return true;
                    }

                }
            }
        }
        return false;
    }




    #endregion

    /// <summary>
    /// Mutual range test on horizontal distance. fView becomes (fView + 1) squared, e.g. 3 becomes
    /// 16, and is compared with squared distances. Building checks receive its root, 4, because
    /// isViewWithBuildTargetGrid compares plain distances. The test runs first from self to the
    /// target's cells, then from the target to self's cells.
    /// </summary>
    public bool isViewWithLiveTargetGrid(xdMapZoneSpc.zoneObjectTyp tgZo, xdMapZoneSpc.zoneObjectTyp mySelf, float fView)
    {
        fView += 1;
        fView *= fView;
        Vector3 olk, tgPos, w1;
        Vector3 myPos = mySelf.obj.transform.position;
        if (mySelf.openViewWithTargetOffset)
        {
            myPos += mySelf.viewWithTargetOffset;
        }

        xdGrid targetTgsOnGrid = null;

        // Target not placed on the grid: its cell is derived from the position of ftLg.footMan.
        if (tgZo.inGridX < 0 || tgZo.inGridY < 0)
        {
            Vector2 tgSgTmp = inst.transWorldPosToGridPos(tgZo.ftLg.footMan.transform.position);
            targetTgsOnGrid = grids[(int)tgSgTmp.x, (int)tgSgTmp.y];
        }
        else
        {
            targetTgsOnGrid = grids[tgZo.inGridX, tgZo.inGridY];
        }
  
        // A live target is tested through the centers of its in-map offset cells, not its center
        // cell; any other target through its building cells.
        if (tgZo.mIsLiveLive)
        {
            for (int o = 0; o < 8; o++)
            {
                int ox = targetTgsOnGrid.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[o, 0];
                int oy = targetTgsOnGrid.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[o, 1];
                if (ox > -1 && ox < mMapWd && oy > -1 && oy < mMapHt)
                {
                    xdGrid g1 = grids[ox, oy];
                    olk = g1.wldCenterPos;
                    w1 = myPos;
                    olk.y = 0;
                    w1.y = 0;
                    if ((olk - w1).sqrMagnitude < fView)
                    {
                        return true;
                    }
                }
            }
        }
        else if (isViewWithBuildTargetGrid(tgZo, mySelf, Mathf.Sqrt(fView)))
        {
            return true;
        }

        // The offset added to self's position above is subtracted from the target's position here,
        // so both directions use the same relative shift.
        tgPos = tgZo.obj.transform.position;
        if (mySelf.openViewWithTargetOffset)
        {
            tgPos -= mySelf.viewWithTargetOffset;
        }

        xdGrid self1OnGrid = null;

        if (mySelf.inGridX < 0 || mySelf.inGridY < 0)
        {
            Vector2 selfSg = inst.transWorldPosToGridPos(mySelf.ftLg.footMan.transform.position);
            self1OnGrid = grids[(int)selfSg.x, (int)selfSg.y];
        }
        else
        {
            self1OnGrid = grids[mySelf.inGridX, mySelf.inGridY];
        }

        if (mySelf.mIsLiveLive)
        {
            for (int o = 0; o < 8; o++)
            {
                int ox = self1OnGrid.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[o, 0];
                int oy = self1OnGrid.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[o, 1];
                if (ox > -1 && ox < mMapWd && oy > -1 && oy < mMapHt)
                {
                    xdGrid g1 = grids[ox, oy];
                    olk = g1.wldCenterPos;
                    w1 = tgPos;
                    olk.y = 0;
                    w1.y = 0;
                    if ((olk - w1).sqrMagnitude < fView)
                    {
                        return true;
                    }
                }
            }
        }
        else if (isViewWithBuildTargetGrid(mySelf, tgZo, Mathf.Sqrt(fView)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True if any cell in tgZo.buildBlockList has its center within fView of mySelf, with height
    /// ignored; an empty list gives false.
    /// </summary>
    public bool isViewWithBuildTargetGrid(xdMapZoneSpc.zoneObjectTyp tgZo, xdMapZoneSpc.zoneObjectTyp mySelf, float fView)
    {
        Vector3 myPos = mySelf.obj.transform.position;
        if (mySelf.openViewWithTargetOffset)
        {
            myPos += mySelf.viewWithTargetOffset;
        }

        Vector3 olk, w1;
        for (int o = 0; o < tgZo.buildBlockList.Count; o++)
        {
            olk = tgZo.buildBlockList[o].wldCenterPos;
            w1 = myPos;
            olk.y = 0;
            w1.y = 0;
            if ((olk - w1).magnitude < fView)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves zo's occupancy stamp. With isblock, it removes zo's 3x3 from its previous cell (if
    /// placed), stamps it at (_x, _y) and records the new cell; asking for the same cell returns
    /// true without changes. With isblock false, it removes the stamp and marks zo as unplaced with
    /// -1.
    /// </summary>
    public bool setLiveGridBlock(xdMapZoneSpc.zoneObjectTyp zo, int _x, int _y, bool isblock)
    {
        if (isblock)
        {          
            if (_x < 0 || _y < 0)
            {
                return false;
            }

            if (_x == zo.inGridX && _y == zo.inGridY)
            {
                return true;
            }

            xdGrid ng = grids[_x, _y];

            // The old patch must be cleared from the previously recorded cell before inGridX and
            // inGridY are overwritten below.
            if (zo.inGridX > -1 && zo.inGridY > -1)
            {
                xdGrid prvg = grids[zo.inGridX, zo.inGridY];
                clearRangeGrid(prvg, zo);
            }
            putRangeGrid(ng, zo);
            zo.inGridX = ng.x;
            zo.inGridY = ng.y;
            return true;
        }
        if (zo.inGridX < 0 || zo.inGridY < 0)
        {
            return false;
        }
        clearRangeGrid(grids[zo.inGridX, zo.inGridY], zo);
        zo.inGridX = -1;
        zo.inGridY = -1;
        return true;
    }

    /// <summary>
    /// Stamps a building by its collider. An X/Z box built from bounds.size around the transform
    /// position selects candidate cells. Each cell whose center lies strictly inside the
    /// BoxCollider, tested in its local space, gets zo and is added to buildBlockList. inGridXWidth
    /// and inGridYHeight hold exclusive end indices. zo.cld must be a BoxCollider.
    /// </summary>
    public void setBuildStaticGridBlock(xdMapZoneSpc.zoneObjectTyp zo, bool isblock)
    {
        GameObject pa = zo.obj;
        if (!pa)
        {
            return;
        }
        if (isblock)
        {
            Bounds bds = zo.cld.bounds;
            Vector3 lup = new Vector3(pa.transform.position.x - (bds.size.x * 0.5f), 0, pa.transform.position.z - (bds.size.z * 0.5f));
            Vector3 rdn = new Vector3(pa.transform.position.x + (bds.size.x * 0.5f), 0f, pa.transform.position.z + (bds.size.z * 0.5f));

            Vector2 v2l = transWorldPosToGridPos(lup);
            Vector2 v2r = transWorldPosToGridPos(rdn);

            zo.inGridX = (int)v2l.x;
            zo.inGridY = (int)v2l.y;

            // The +1 includes the cell that holds rdn.
            zo.inGridXWidth = (int)v2r.x + 1;
            zo.inGridYHeight = (int)v2r.y + 1;

            BoxCollider boxc = (BoxCollider)zo.cld;
            for (int i = zo.inGridX; i < zo.inGridXWidth; i++)
            {
                for (int j = zo.inGridY; j < zo.inGridYHeight; j++)
                {
                    if (i > -1 && i < mMapWd && j > -1 && j < mMapHt)
                    {
                        xdGrid ng = grids[i, j];
                        // MultiplyVector applies only rotation and scale; adding the matrix's
                        // translation column completes the world-to-local transform of the cell
                        // center.
                        Vector3 _P = boxc.transform.worldToLocalMatrix.MultiplyVector(ng.wldCenterPos);
                        Matrix4x4 _PM = boxc.transform.worldToLocalMatrix;
                        Vector3 _PS = _PM.GetColumn(3);
                        Vector3 _Cp1 = _P + _PS;

                        Vector3 _Cp2 = boxc.center + boxc.extents;
                        Vector3 _Cp3 = boxc.center - boxc.extents;
                        // Only X and Z are compared, so the collider's height plays no part.
                        if (_Cp1.x > _Cp3.x && _Cp1.x < _Cp2.x && _Cp1.z > _Cp3.z && _Cp1.z < _Cp2.z)
                        {
                            ng.putObjectIn(zo);
                            zo.buildBlockList.Add(ng);
                        }
                    }
                }
            }
        }
        else
        {
            xdGrid ng = null;
            for (int o = 0; o < zo.buildBlockList.Count; o++)
            {
                ng = zo.buildBlockList[o];
                ng.removeObjectOut(zo);
            }
            zo.inGridX = -1;
            zo.inGridY = -1;
            zo.inGridXWidth = -1;
            zo.inGridYHeight = -1;
            zo.buildBlockList.Clear();
        }
    }


    /// <summary>
    /// Floor of the offset from cell [0,0]'s corner divided by gridSize, clamped to the map. With
    /// that corner at x = 2, world x 3.3 gives floor(1.3 / 0.25) = 5. Points outside the map snap
    /// to a border cell, and before grids exists the result is (0,0).
    /// </summary>
    public Vector2 transWorldPosToGridPos(Vector3 worldPos)
    {
        if (grids != null)
        {
            xdGrid g = grids[0, 0];
            if (g != null)
            {
                int mx = Mathf.Min(Mathf.Max(Mathf.FloorToInt((worldPos.x - g.wldLeftUpPos.x) / gridSize), 0), mMapWd - 1);
                int my = Mathf.Min(Mathf.Max(Mathf.FloorToInt((worldPos.z - g.wldLeftUpPos.z) / gridSize), 0), mMapHt - 1);
                Vector2 v2 = new Vector2(mx, my);
                return v2;
            }
        }
        return new Vector2(0, 0);
    }

    /// <summary>
    /// Writes isBlock directly on the cell and its in-map offset cells, bypassing occupant lists;
    /// searchNearbyNoBlockGrid uses it for temporary reservations.
    /// </summary>
    public void fillRangeGrid(xdGrid g, bool fblock)
    {
        g.isBlock = fblock;
        int x, y;
        for (int c = 0; c < 8; c++)
        {
            x = g.x + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 0];
            y = g.y + xdColliderGridSpc.xdCGSC.arraySearchNbh[c, 1];
            if (x > -1 && x < mMapWd && y > -1 && y < mMapHt)
            {
                grids[x, y].isBlock = fblock;
            }
        }
    }

    /// <summary>
    /// Needs a Terrain on the same GameObject. Only the first instance registers as Inst, but each
    /// instance builds its own grid.
    /// </summary>
    void Awake()
    {
        mTerrain = this.GetComponent<Terrain>();
        mTD = mTerrain.terrainData;
        if (Inst == null)
        {
            Inst = this;
        }
        initAStarData();
    }

    // Use this for initialization
    void Start()
    {
    }

   /// <summary>
   /// FIFO queue of pending requests, filled by applySearchRoad, drained by Update and cancelled by
   /// dipplySearchRoad.
   /// </summary>
   private List<searchApply> searchList = new List<searchApply>(0);
   private float mSearchAge = 0;
   /// <summary>
   /// Minimum seconds between queue drains.
   /// </summary>
   private float mSearchTime = 0.02f;
	// Update is called once per frame
	void Update () 
    {
       // The timer only advances while requests are waiting. Once it passes mSearchTime, Update
       // runs 1 + count/15 searches from the front, e.g. 40 waiting gives 1 + 2 = 3.
       if (searchList.Count > 0 )
       {
            mSearchAge += Time.deltaTime;
            if (mSearchAge > mSearchTime)
            {
                mSearchAge = 0;
                int sc = UPDATE_SEARCH_NUM + Mathf.FloorToInt(searchList.Count / 15);
                for (int i = 0; i < sc; i++)
                {
                    if (searchList.Count > 0)
                    {
                        searchApply sa = searchList[0];
                        sa.clear();
                        sa.rs = this.startFind(sa.startZo.inGridX, sa.startZo.inGridY, sa.ex, sa.ey, sa.pathList, sa.destZo);
                        sa.rebuildPathListEx();
                        sa.inSearchList = false;
                        searchList.RemoveAt(0);
                    }
                }
            }
       }
	}
}
