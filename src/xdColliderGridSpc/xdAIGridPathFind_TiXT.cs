/*
 * Tracks which objects stand on each grid cell, turns a cell path into straight segments and moves
 * a distance cursor along them. xdGrid holds the objects on one cell and marks the cell blocked
 * while any are present. searchApply takes a cell path in pathList and rebuildPathListEx turns it
 * into straight segments in rePathList, joined on shared cell edges. goAheadOnPath then moves the
 * cursor (curLenEx, curPtEx) along those segments and stops early before a segment whose cell is
 * occupied. analyseThroughGrid traces a straight line column by column and reports the first
 * blocked cell it meets. rebuildPathListEx must run after pathList, startZo, ex, ey and ep are set
 * and before goAheadOnPath, because it resets the cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using xdRolePropSpc;
namespace xdColliderGridSpc
{
	public class xdCGSC
	{
		// 偏移量矩阵辅助类
		public static int[,] arraySearchNbh = new int[,]{{-1,-1}, {-1,0}, {-1,1},
															{ 0,-1},			{ 0,1},
															{ 1,-1}, { 1,0}, { 1,1},
															{ 0,0 }
													   };
	}
}
public class xdGrid
{
	/// <summary>
	/// Only the first onObjListCount slots are live; the array grows by 4 when full.
	/// </summary>
	public xdMapZoneSpc.zoneObjectTyp[] onObjList = new xdMapZoneSpc.zoneObjectTyp[4];
	public int	   onObjListTableSize = 4;
	public int	   onObjListCount=0;
	public int     x;										// x坐标
	public int     y;                                       // y坐标
	public int     fv=0;                                    // forget - key, all run points has this symbol
	public int     hv=0;                                    // hover - the dist of end and this
	public int     gv=0;                                    // gauge - the value from start and this		
	public int	   opFlag=0;
	public bool    isBlock=false;
	public bool    isBlockBackUp=false;
	public xdGrid  parent=null;							// if get parent grid
	public xdGrid[,] gridList=null;
	public Vector3 wldCenterPos;		// 世界位置
	public Vector3 wldLeftUpPos;		// 世界位置
	public Vector3 wldRightDownPos;		// 世界位置
	
	public void OnDestroy()
	{
		parent = null;
		gridList = null;		
		onObjList[0] = null;
		onObjList[1] = null;
		onObjList[2] = null;
		onObjList[3] = null;
	}
	
	/// <summary>
	/// Adds zo once and ignores duplicates. A full array is copied into one 4 slots larger, so a
	/// fifth object makes it size 8. isBlock is set whenever any object is present, so this call
	/// blocks the cell again after cutLiveObjectBlock.
	/// </summary>
	public void putObjectIn(xdMapZoneSpc.zoneObjectTyp zo)
	{
		bool b_flag=true;
		for(int i=0;i<onObjListCount;i++)
		{
			if(zo == onObjList[i])
			{
				b_flag = false;
				break;
			}
		}
		if(b_flag)
		{
			if(onObjListCount >= onObjListTableSize)
			{
				onObjListTableSize+=4;
				xdMapZoneSpc.zoneObjectTyp[] newList = new xdMapZoneSpc.zoneObjectTyp[onObjListTableSize];
				for(int i=0;i<onObjListCount;i++)
				{
					newList[i] = onObjList[i];
				}
				onObjList = newList;
			}
			onObjList[onObjListCount] = zo;
			onObjListCount++;
		}
		if(onObjListCount>0)
		{
			isBlock = true;
		}
	}
	
	// 如果是该裂变为游离物体的zoneObject，则调用此函数从该格子中主动释放出去
	public void removeObjectOut(xdMapZoneSpc.zoneObjectTyp zo)
	{	
		// Removal moves the last live entry into the freed slot, so order is not kept. The cell
		// unblocks once no object remains.
		for(int i=0;i<onObjListCount;i++)
		{
			if(zo == onObjList[i])
			{
				onObjListCount--;
				onObjList[i] = onObjList[onObjListCount];
				break;
			}
		}
		if(onObjListCount<1)
		{
			isBlock=false;
		}
	}
	
		

	// 检测该格子里是否有静态物体
	public bool isContainStaticGrid()
	{
		for(int i=0;i<onObjListCount;i++)
		{
			if(!onObjList[i].mIsLiveLive)
			{
				return true;
			}
		}
		return false;
	}	
	
	public void cutLiveObjectBlock()
	{
		isBlock = false;
	}
	
	/// <summary>
	/// Picks the object with the most buildBlockList entries; one with none counts as 9. Ties keep
	/// the earlier object, and the result is null on an empty cell. Example: counts 0, 5 and 12
	/// give 9 for the first, skip the 5, and the third wins with 12.
	/// </summary>
	public xdMapZoneSpc.zoneObjectTyp getBigestGridZoneObject()
	{
		int physicsRadius=0;
		xdMapZoneSpc.zoneObjectTyp find=null;
		xdMapZoneSpc.zoneObjectTyp zo;
		for(int i=0;i<onObjListCount;i++)
		{
			zo = onObjList[i];
			if(zo.buildBlockList.Count > 0)
			{
				if(zo.buildBlockList.Count > physicsRadius)
				{
					physicsRadius = zo.buildBlockList.Count;
					find = zo;
				}
			}
			else if(physicsRadius < 9)		// 做下限定
			{
				physicsRadius=9;
				find = zo;
			}
		}
		return find;
	}
	
	// 确认是否是在该Grid里
	public bool isObjectOnGrid(xdMapZoneSpc.zoneObjectTyp zo)
	{
		for(int i=0;i<onObjListCount;i++)
		{
			if(zo == onObjList[i])
			{
				return true;
			}
		}
		return false;
	}
}

/// <summary>
/// One straight piece of a rebuilt path from sp to ep; lp is their difference and g is the cell the
/// piece runs through.
/// </summary>
public class rePathTyp
{
	public Vector3 sp;
	public Vector3 ep;
	public Vector3 lp;
	public xdGrid  g;						// 计算战略优化的预计算缓存
	public float	segLenPross;			// 每一段的偏移量
		
	public void OnDestroy()
	{
		g = null;
	}
}

public class searchApply
{
	/// <summary>
	/// Distance already travelled along rePathList and the index of the segment it lies on; clear
	/// and rebuildPathListEx reset both.
	/// </summary>
	public float curLenEx;
	public int curPtEx;
	public int curPt;					//当前的单段线路节点
	public float tolLen;				//线路的总长度
	public int rs;						//结果
	public int ex;  					// 最后一个送过来的格子索引。
	public int ey;  					// 最后一个送过来的格子索引。
	public Vector3 ep;						// 最后一个送过来的格子的格子中心坐标
	public bool inSearchList;
	public List<rePathTyp> rePathList = new List<rePathTyp>(0);		// 对应的每段路径的精细化向量
	public List<xdGrid> pathList = new List<xdGrid>(0);
	public xdMapZoneSpc.zoneObjectTyp startZo=null;
	public xdMapZoneSpc.zoneObjectTyp destZo=null;
	public xdMapZoneSpc.zoneObjectTyp collidZoObject=null;
	
	/// <summary>
	/// Reused buffer of boundary rows for analyseThroughGrid, starting with 6 entries and grown as
	/// needed.
	/// </summary>
	private List<crossLineTyp> mXSegCrossLine = new List<crossLineTyp>(0);
	
	public searchApply()
	{
		for(int i=0;i<6;i++)
		{
			crossLineTyp newCrossXseg = new crossLineTyp();
			mXSegCrossLine.Add(newCrossXseg);
		}
	}
	
	/// <summary>
	/// Also calls OnDestroy on every grid in pathList, which nulls those cells' links and their
	/// first four object slots.
	/// </summary>
	public void OnDestroy()
	{
		startZo = null;
		destZo=null;
		collidZoObject=null;
		int i=0;
		for(; i<pathList.Count; i++)
		{
			pathList[i].OnDestroy();
		}
		for(i=0; i<rePathList.Count; i++)
		{
			rePathList[i].OnDestroy();
		}
		pathList.Clear();
		rePathList.Clear();
		mXSegCrossLine.Clear();
	}
	
	public void clear()
	{
		tolLen=0f;
		curPtEx=0;
		curLenEx=0f;
		pathList.Clear();
		rePathList.Clear();
	}
	
	/// <summary>
	/// Call in segment order, because segLenPross takes tolLen before this length is added.
	/// Example: lengths 2 then 3 give segLenPross 0 and 2, and tolLen 5.
	/// </summary>
	private void setDuanLen(rePathTyp firstRpt)
	{
		firstRpt.lp = firstRpt.ep - firstRpt.sp;
		firstRpt.segLenPross = tolLen;
		tolLen += firstRpt.lp.magnitude;
	}	
	
	// 真·拍路径环节。
	public int goAheadOnPath(xdMapZoneSpc.zoneObjectTyp zo, float goLen, out Vector3 rtPos, Vector3 goPos)
	{
		// With no path, no distance or the cursor already at tolLen, goPos and -1 are returned.
		if(rePathList.Count < 1 || goLen==0 || curLenEx == tolLen)
		{
			rtPos = goPos;
			return -1;
		}
		
		int findPos=curPtEx;
		rePathTyp itRp = rePathList[findPos];	// 我没有ref功能 - -!
		float whereToStop=curLenEx+goLen;
		float pnowPt = curLenEx - itRp.segLenPross;

		// 1.若落在当前段上
		if(goLen < itRp.lp.magnitude-pnowPt)
		{
			curLenEx = whereToStop;
			float gooVal = itRp.lp.magnitude < 0.000001f ? 1f : (pnowPt+goLen)/itRp.lp.magnitude;
			rtPos = Vector3.Lerp(itRp.sp,itRp.ep,gooVal);
			return 1;						// 表示直接就找到了目标点
		}
		
		// 2.若落在二段以上的线路上
		bool isBlock=false;
		int i;
		float tpRp;
		rePathTyp lastRp;
		// Each segment's cell is checked for occupation before its end is compared with the stop
		// distance. Example with the same segments, cursor 1 and goLen 2: the stop at 3 is past 2,
		// so segment 1 (ending at 5) is taken and the point lies 1/3 along it.
		for(i=findPos; i<rePathList.Count;i++)
		{
			lastRp = itRp;	// 如果出去了就回退到边缘，所以要记录
			itRp = rePathList[i];
			tpRp = itRp.segLenPross+itRp.lp.magnitude;
			curPtEx = i;
			if(xdAIGridPathFind.inst.isRangeGridOutOfSelf(itRp.g,zo,out collidZoObject))
			{
				itRp = lastRp;
				curPtEx = Mathf.Max(i-1,findPos);
				isBlock = true;
				break;
			}
			if(whereToStop < tpRp)
			{
				break;
			}
		}
		// On a block the cursor stops at the end of the last clear segment, 0 is returned and
		// collidZoObject holds what was hit.
		if(isBlock)
		{
			curLenEx = itRp.segLenPross+itRp.lp.magnitude;
			float gooValEx = itRp.lp.magnitude < 0.000001f ? 1f : itRp.lp.magnitude/itRp.lp.magnitude;
			rtPos = Vector3.Lerp(itRp.sp,itRp.ep,gooValEx);
			return 0;
		}
		
		if(tolLen < whereToStop) // 路已经走完了都还不够
		{
			curLenEx = tolLen;
			rtPos = itRp.ep;
			return 2; // 已经到路的尽头
		}
		else
		{
			curLenEx = whereToStop;
			float gooValEx = itRp.lp.magnitude < 0.000001f ? 1f : (curLenEx-itRp.segLenPross)/itRp.lp.magnitude;
			rtPos = Vector3.Lerp(itRp.sp,itRp.ep,gooValEx);
			return 2;
		}
	}

	
	class crossLineTyp
	{
		//  0:平行，没有交点
		//  1:有交点
		public int valid=0;
		// y坐标
		public int lineGridsHeight=0;
		// 3D交点
		public Vector3 crossPt=Vector3.zero;
	}
	
	// p1,p2是XSERG所在的点，p3,p4是线所在的两个点
	// 如果不平行则返回1，同时返回交点ckPt
	// 如果平行返回0
	int intersectionPoint(Vector3 u1, Vector3 u2, Vector3 v1, Vector3 v2, out Vector3 crPt)
	{
		// d is the 2D cross product of the two directions in the XZ plane, and near zero means the
		// lines are parallel. t is measured along u1→u2, so crPt can fall outside that segment; it
		// keeps u1.y.
		float d  = (u1.x-u2.x)*(v1.z-v2.z) - (u1.z-u2.z)*(v1.x-v2.x);
		float dd = d>0 ? d : -d;
		if( dd<1e-8)
		{
			crPt = Vector3.zero;
			return 0;
		}
		
		// 得到t,s
		float t;
		crPt = u1;
		t = ((u1.x - v1.x)*(v1.z - v2.z) - (u1.z - v1.z)*(v1.x - v2.x))/d;
		crPt.x += (u2.x - u1.x)*t;
		crPt.z += (u2.z - u1.z)*t;
		
		return 1;
	}
	
	// 这段函数计算一条射线穿越了哪几个格子，得到一个cross线线段的结果。
	public Vector3 analyseThroughGrid(xdMapZoneSpc.zoneObjectTyp zo, Vector3 s, Vector3 e,out bool isBlock, bool isKickLiveLive)
	{
		// Returns e if every cell on the line is free. Otherwise it sets isBlock and returns the
		// centre of the last free cell passed, or s if none was passed yet. isKickLiveLive picks
		// isRangeGridLiveOutOfSelf as the cell test.
		isBlock = false;		
		Vector3 br = Vector3.zero;
		// 求开始点所在的格子函数
		Vector2 std = xdAIGridPathFind.inst.transWorldPosToGridPos(s);
		xdGrid gs = xdAIGridPathFind.inst.grids[(int)std.x,(int)std.y];
		// 求结束点所在的格子函数
		std = xdAIGridPathFind.inst.transWorldPosToGridPos(e);
		xdGrid ge = xdAIGridPathFind.inst.grids[(int)std.x,(int)std.y];		
		// 战略触发，两个点在一个格子
		s.y = 0f;
		e.y = 0f;
		if(gs == ge)
		{
			return e;
		}
			
		// 开始规划。
		int x2,x1,y2,y1;
		bool xInvertSymbolic=false;		//反向符号
		if(gs.x>ge.x)
		{
			xInvertSymbolic = true;
			x2 = gs.x;
			x1 = ge.x;
		}
		else
		{
			x2 = ge.x;
			x1 = gs.x;
		}
		
		if(gs.y>ge.y)
		{
			y2 = gs.y;
			y1 = ge.y;
		}
		else
		{
			y2 = ge.y;
			y1 = gs.y;
		}
		
		// Entry 0 holds the row at the low-x end, the middle entries hold the rows where the line
		// crosses each column's right edge, and the last entry holds the row at the high-x end.
		// Entries i and i+1 therefore bound the rows visited in one column.
		int ggsIn=1; // 0层有两个点
		crossLineTyp clt = mXSegCrossLine[0];
		clt.valid = 1;
		clt.lineGridsHeight = xInvertSymbolic ? ge.y : gs.y;
		
		int alwaysInMap = xdAIGridPathFind.inst.mMapWd-1;
		int alwaysInMapEx = xdAIGridPathFind.inst.mMapHt-1;
		// 根据循环规则，创建循环串联的列的list,注意x轴的不同，会引起与直线的交点的最大计算定理的不同，删减变化开头和结尾的cross列相交点
		int p1_pos = x2;
		xdGrid grid1 = null;
		xdGrid grid2 = null;
		xdGrid firstGrid = xdAIGridPathFind.inst.grids[0,0];
		for(int i=x1; i<p1_pos; i++)
		{
			if(ggsIn < mXSegCrossLine.Count)
			{
				clt = mXSegCrossLine[ggsIn];
			}
			else
			{
				clt = new crossLineTyp();
				mXSegCrossLine.Add(clt);
			}
			ggsIn++;

			// 取得创建CROSS线段的起点和终点
			grid1 = xdAIGridPathFind.inst.grids[i,0];
			grid2 = xdAIGridPathFind.inst.grids[i,alwaysInMapEx];
			Vector3 crossXSegSt = grid1.wldRightDownPos;
			Vector3 crossXSegEd = grid2.wldRightDownPos;
			crossXSegEd.z += xdAIGridPathFind.inst.gridSize;
			
			clt.crossPt = Vector3.zero;
			clt.valid = intersectionPoint(crossXSegSt,crossXSegEd, s, e, out clt.crossPt);
				
			// 创建AtoB线段与此cross线段的关联格子算法，确认xcross线段里所有相关的格子，并加入更优化的popPos列表。
			if(clt.valid > 0)
			{
				// Row is measured from grid [0,0]'s left-up z and clamped between the end rows.
				// Example: gridSize 1, origin z 0, crossing z 3.7 gives row 3.
				int moreSuitRow = Mathf.FloorToInt((clt.crossPt.z - firstGrid.wldLeftUpPos.z)/xdAIGridPathFind.inst.gridSize);
				clt.lineGridsHeight = Mathf.Min(Mathf.Max(moreSuitRow, y1), y2);
			}
			else
			{
				break;
			}
		}

		if(ggsIn < mXSegCrossLine.Count)
		{
			clt = mXSegCrossLine[ggsIn];
		}
		else
		{
			clt = new crossLineTyp();
			mXSegCrossLine.Add(clt);
		}
		ggsIn ++;
		clt.valid = 1;
		clt.lineGridsHeight = xInvertSymbolic ? gs.y : ge.y;
		
		// 确认begins点和end的路线
		crossLineTyp lastClt;
		xdGrid lastGrid = gs;
		int beginColSymbolic = xInvertSymbolic ? -1 : 1;//方向符号
		int posGeSt = gs.x;
		p1_pos = xInvertSymbolic ? 0 : ggsIn-1;
		bool isCloseToObject;
		// Columns run from gs toward ge, walking the entries backwards when gs lies to the right.
		// Within each column every row between the two bounding entries is tested, starting with
		// gs itself.
		for(int i=xInvertSymbolic ? ggsIn-1 : 0; i!=p1_pos; )	/*开始循环处理每一个格子*/
		{
			clt = mXSegCrossLine[i];
			lastClt = mXSegCrossLine[i+beginColSymbolic];	/*lastClt 用来处理当前线路号self and last的处理*/

			// 确认该线路号线起点与终点的高度差距
			int heightBetween = clt.lineGridsHeight;
			int destHeightBetween = lastClt.lineGridsHeight;
			int realVal = destHeightBetween > heightBetween ? 1 : -1;

			int n;
			for(n=heightBetween;; n+=realVal)
			{
				grid1 = xdAIGridPathFind.inst.grids[posGeSt, n];
				isCloseToObject = isKickLiveLive ? xdAIGridPathFind.inst.isRangeGridLiveOutOfSelf(grid1,zo,out collidZoObject) :
												   xdAIGridPathFind.inst.isRangeGridOutOfSelf(grid1,zo,out collidZoObject);
				if(isCloseToObject)
				{
					isBlock = true;
					if(lastGrid == gs)
					{
						br = s;
					}
					else
					{
						br = lastGrid.wldCenterPos;
					}
					return br;
				}
				lastGrid = grid1;

				if(n == destHeightBetween)
				{
					break;
				}
			}
			posGeSt+=beginColSymbolic;
			i += beginColSymbolic;
		}
		
		br = e;
		return br;
	}
	
	
	// 重构路径
	public void rebuildPathListEx()
	{
		// pathList runs from the goal cell at index 0 to the start cell at the end. The first
		// segment starts at startZo's position, and each segment ends on the edge its cell shares
		// with the next cell. The last segment ends at ep when pathList[0] is cell (ex, ey), and
		// at that cell's centre otherwise.
		rePathList.Clear();
		tolLen=0f;
		curPtEx=0;
		curLenEx=0f;
		
		int pps=pathList.Count;
		if(pps < 1)
		{
			return;
		}
		int uraPathPos = pps-1;
		int subX = 0;
		int subY = 0;
		
		rePathTyp firstRpt = new rePathTyp();
		rePathList.Add(firstRpt);
		firstRpt.sp = startZo.obj.transform.position;
		firstRpt.sp.y = 0f;
		firstRpt.g = pathList[uraPathPos];
		if(uraPathPos > 0)
		{
			subX = pathList[uraPathPos-1].x - firstRpt.g.x;
			subY = pathList[uraPathPos-1].y - firstRpt.g.y;
		}
		else // 刚好只有一段
		{
			if(pathList[0].x != ex || pathList[0].y != ey)		// 标准的过渡性直线下
			{
				firstRpt.ep = firstRpt.g.wldCenterPos;
			}
			else //直线指向目标点格子
			{
				firstRpt.ep = ep;
				firstRpt.ep.y=0f;
			}	
			setDuanLen(firstRpt);
			return;
		}

		firstRpt.ep = pathList[uraPathPos].wldCenterPos;
		// Example: from cell (3,4) toward (4,4) subX is 1, so the end moves HALFGRIDSIZE in +x
		// onto the shared edge.
		firstRpt.ep.x += subX*xdAIGridPathFind.HALFGRIDSIZE;
		firstRpt.ep.z += subY*xdAIGridPathFind.HALFGRIDSIZE;
		setDuanLen(firstRpt);
		
		rePathTyp lastPath = firstRpt;
		for(int j=uraPathPos-1; j>0; j--)
		{
			subX = pathList[j-1].x - pathList[j].x;
			subY = pathList[j-1].y - pathList[j].y;
			
			rePathTyp nextPath = new rePathTyp();
			rePathList.Add(nextPath);
			nextPath.g = pathList[j];
			nextPath.sp = lastPath.ep;
			nextPath.ep = nextPath.g.wldCenterPos;
			nextPath.ep.x += subX*xdAIGridPathFind.HALFGRIDSIZE;
			nextPath.ep.z += subY*xdAIGridPathFind.HALFGRIDSIZE;
			setDuanLen(nextPath);
			lastPath = nextPath;
		}
		
		rePathTyp lastestPath = new rePathTyp();
		rePathList.Add(lastestPath);
		lastestPath.g = pathList[0];
		lastestPath.sp = lastPath.ep;
		// 最后一段的判断
		if(pathList[0].x != ex || pathList[0].y != ey)
		{
			lastestPath.ep = lastestPath.g.wldCenterPos;
		}
		else
		{
			lastestPath.ep = ep;
			lastestPath.ep.y = 0f;
		}	
		setDuanLen(lastestPath);
	}	
}
