/*
 * Shows floating battle numbers. xdBattleNumberMgr keeps a growing pool of xdBattleNumber
 * instances and hands a text such as "-123" to the first inactive one, which builds one textured
 * quad per character under the "GUI" object. Each number is projected from a world point through
 * the main camera into the health UI camera. It then plays through stages whose durations, scales,
 * heights and alpha come from the manager's keyframe arrays. The manager's LateUpdate advances
 * every active number until that number deactivates itself for reuse. Awake must run first,
 * because it fills the shared cameras, the screen reciprocals and the static texture table numTex.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Values index the first dimension of numTex, so they must stay within 0–3; the colour names below
/// are aliases with the same values.
/// </summary>
public enum enuXdBattleNumberStyle{
    Normal = 0,//普通白色数字
	Style_A,
	Style_B,
	Style_C,
	/// <summary>
	/// Colour names the battle scripts use for the four styles.
	/// </summary>
	white = Normal,
	red = Style_A,
	green = Style_B,
	yellow = Style_C,
}

/// <summary>
/// Selects the prefix character: none, '+' (texture column 11) or '-' (texture column 10).
/// </summary>
public enum enuXdBattleNumberSignStyle{
	nullg,//没符号
	addg,//加号
	subg,//减号
}
/// <summary>
/// One pooled floating number: a parent GameObject plus one child quad per character, reused for
/// later numbers after it deactivates.
/// </summary>
public class xdBattleNumber{
    public bool isActive = false;
    /// <summary>
    /// Count of child quads made so far; it only grows, so a reused instance may own more quads
    /// than its current text needs.
    /// </summary>
    public int curNumberInst = 0;
    /// <summary>
    /// Current animation stage, from 0 to XDB_ANIMS-2; stage i interpolates keyframe i to keyframe
    /// i+1.
    /// </summary>
    public int animProcIdx = 0;
	/// <summary>
	/// Added to each digit's texture column; a positive value also doubles the scale.
	/// </summary>
	public int searchTexOffset = 0;
	/// <summary>
	/// Stacking slot set by setNumberOnRoleHead; it is 0 for the first number on a role.
	/// </summary>
	public int numBitOnLg = 0;
	public string text;
	public GameObject applyUser;
	
	/// <summary>
	/// World point the number follows; Update reprojects it every frame.
	/// </summary>
	public Vector3 curNumPos = new Vector3();
    private GameObject selfObject;
    private xdBattleNumberMgr myParent;
    /// <summary>
    /// Unique per instance from the static counter; it offsets the depth so each number gets its
    /// own z.
    /// </summary>
    private int selfId = 0;
    GameObject[] subSelf = new GameObject[10];
    private bool mBig = false;
    private bool mSign = false;
    /// <summary>
    /// Seconds spent in the current stage, not since the number appeared.
    /// </summary>
    public float age;
	
    /// <summary>
    /// Must run once before setNumber: it creates the parent under "GUI" on the healthUI layer and
    /// takes the next id from XDBNUMBER_INIT_NUM.
    /// </summary>
    public void init(){
		selfObject = new GameObject("xdBattleNumber"+xdBattleNumberMgr.XDBNUMBER_INIT_NUM);
        selfObject.transform.parent = GameObject.Find("GUI").transform;
        selfObject.transform.localPosition = Vector3.zero;
		selfObject.transform.localRotation = Quaternion.identity;
        selfObject.layer = LayerMask.NameToLayer("healthUI");
        selfId = xdBattleNumberMgr.XDBNUMBER_INIT_NUM;
		xdBattleNumberMgr.XDBNUMBER_INIT_NUM++;
    }
    public void setNumber(xdBattleNumberMgr parent, int inNum,enuXdBattleNumberStyle style,enuXdBattleNumberSignStyle sign, bool isBig, Vector3 showPos, int _searchTexOffset){
        mBig = isBig;
        mSign = (sign != enuXdBattleNumberSignStyle.nullg);
        myParent = parent;
        searchTexOffset = _searchTexOffset;

        // Scaled by the base width while the children are laid out; the stage-0 scale replaces it
        // further down.
        selfObject.transform.localScale = new Vector3(parent.numSizeBaseWidth, parent.numSizeBaseWidth, 1);
        selfObject.transform.position = Vector3.zero;
        // These statics are shared by every instance and recomputed on each call; with the default
        // base of 0.15, NUMWIDTH is 0.0846 and NUMWIDTHHALF is 0.0423.
        xdBattleNumberMgr.NUMWIDTH = parent.numSizeBaseWidth*0.564f;
        xdBattleNumberMgr.NUMWIDTHHALF = xdBattleNumberMgr.NUMWIDTH * 0.5f;
        string src = string.Empty;
        switch (sign) {
            case enuXdBattleNumberSignStyle.addg:
                src = "+";
                break;
            case enuXdBattleNumberSignStyle.subg:
                src = "-";
                break;
        }
        // A negative inNum brings its own '-' from ToString, which also maps to column 10.
        src += inNum.ToString();

        // Quads are only ever added here; any past the text length are hidden by setActive.
        if (curNumberInst < src.Length)
        {
            int numNum = src.Length;
            // Every quad is made from this one prefab; its texture is swapped per character below.
            GameObject onePre = (GameObject)Resources.Load("Other/UI_Num_Style_A_Red_0", typeof(GameObject));
            for (int i = curNumberInst; i < numNum; i++)
            {
                subSelf[i] = (GameObject)UnityEngine.Object.Instantiate(onePre);
                subSelf[i].name = "sunSelf" + i;
                subSelf[i].transform.parent = selfObject.transform;
                subSelf[i].transform.localPosition = Vector3.zero;
                subSelf[i].transform.localScale = new Vector3(1f, 1f, 1f);
                subSelf[i].layer = LayerMask.NameToLayer("healthUI");
            }

            curNumberInst = src.Length;
        }

        int styleOffset = (int)style;
        // Centres the row on the parent: for "-123" (4 chars) with NUMWIDTHHALF at 0.0423, startX
        // is -0.1269 and the quads sit at -0.1269, -0.0423, 0.0423 and 0.1269.
        float startX = -(((float)src.Length - 1) * xdBattleNumberMgr.NUMWIDTHHALF);
        Vector3 ePos;
        Texture2D tex;
        int iii;
        for (int i = 0; i < src.Length; i++) {
            ePos = Vector3.zero;
            ePos.x = (startX + xdBattleNumberMgr.NUMWIDTH * (float)i);
            // Placed while the parent sits at the world origin, so the offsets carry over when the
            // parent is moved.
            subSelf[i].transform.position = ePos;
            if (src[i] == '-')
                tex = xdBattleNumberMgr.numTex[styleOffset, 10];
			else if(src[i] == '+'){
				tex = xdBattleNumberMgr.numTex[styleOffset, 11];
			}
			else{
                // The character code minus '0' gives 0–9, so with offset 0 the digit '7' picks
                // column 7. Awake loads 20 columns for style 0 but only 12 for the other styles.
                iii = ((int)src[i] - 0x30 + searchTexOffset);
				tex = xdBattleNumberMgr.numTex[styleOffset, iii];
			}
            MeshRenderer mr = subSelf[i].GetComponent<MeshRenderer>();
            mr.material.SetTexture("_MainTex", tex);
        }

        // Screen pixels times the reciprocal screen size give 0–1 viewport coordinates for the
        // health camera.
        Vector3 sp = xdBattleNumberMgr.mainCam.WorldToScreenPoint(showPos);
        sp.x *= xdBattleNumberMgr.camScreenWidthD;
        sp.y *= xdBattleNumberMgr.camScreenHeightD;
		float saveOrder;
		// Base depth by kind is -0.3 for big, -0.2 for unsigned and -0.1 for signed numbers;
		// subtracting 0.001 per id gives -0.305 for a big number with id 5.
		if(mBig){
			saveOrder = -0.3f;
		}else if(!mSign){
			saveOrder = -0.2f;
		}else{
			saveOrder = -0.1f;
		}
        sp.z = saveOrder-0.001f * selfId;
        Vector3 tmp = xdBattleNumberMgr.healthCam.ViewportToWorldPoint(sp);
        selfObject.transform.position = tmp;
        animProcIdx = 0;
        curNumPos = showPos;

        // Starts at keyframe 0, so the first frame matches the value Update will lerp from.
        float scale = isBig ? parent.numBigSizeWidth[0] : parent.numSizeWidth[0];
        if (searchTexOffset > 0)
        {
            scale *= 2f;
        }
        selfObject.transform.localScale = new Vector3(scale, scale, 1);
        int subInst = curNumberInst;
        GameObject oni;
        Color col;
        for (int i = 0; i < subInst; ++i)
        {
            oni = subSelf[i];
            if (oni.activeInHierarchy)
            {
                col = oni.renderer.material.GetColor("_Color");
                col.a = parent.numAlpha[0];
                oni.renderer.material.SetColor("_Color", col);
            }
        }
        // text must be set before setActive(true), which reads its length to choose the visible
        // quads.
        text = src;
		setActive(true);
		// Together with animProcIdx reset above, a reused instance restarts its animation from the
		// first stage.
		age = 0;
	}
    /// <summary>
    /// Turning off drops applyUser; turning on shows the first text.Length quads and hides any left
    /// over from a longer earlier number.
    /// </summary>
    public void setActive(bool active){
		if(!active){
			applyUser = null;
		}
		this.isActive = active;
		this.selfObject.SetActive(active);
        if (active)
        {
            for (int i = 0; i < curNumberInst; i++)
            {
                if (i < text.Length)
                {
                    subSelf[i].SetActive(true);
                }
                else
                {
                    subSelf[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Fraction of the current stage elapsed, not clamped, or 1 when the stage duration is about
    /// zero.
    /// </summary>
    public float getTimePre(){
		float rr = myParent.numRunTime[animProcIdx]>0.00001f?age / myParent.numRunTime[animProcIdx]:1.0f;
		return rr;
	}
    /// <summary>
    /// Called by the manager's LateUpdate, and only while isActive.
    /// </summary>
    public void Update() {
        this.age += Time.deltaTime;
		// Overrun carries into the next stage: with durations 0.2, 0.3 and 0.5, an age of 0.25 in
		// stage 0 becomes 0.05 in stage 1. At most one stage advances per frame. Running past
		// stage XDB_ANIMS-2 (stage 2 for four keyframes) deactivates the number, so the last
		// duration entry is never used.
		if(this.age > myParent.numRunTime[this.animProcIdx]){
			if(this.animProcIdx < xdBattleNumberMgr.XDB_ANIMS-2){
				this.age -= myParent.numRunTime[this.animProcIdx];
				this.animProcIdx++;
			}else{
				this.setActive(false);
				return;
			}
		}
		// Clamped to 1 so the lerps never overshoot the next keyframe.
		float alpTime = myParent.numRunTime[this.animProcIdx]>0.00001f?age / myParent.numRunTime[this.animProcIdx]:1.0f;
		if(alpTime > 1.0f){
			alpTime = 1.0f;
		}
        float scale;
        if (mBig)
        {
            scale = Mathf.Lerp(myParent.numBigSizeWidth[this.animProcIdx], myParent.numBigSizeWidth[this.animProcIdx + 1], alpTime);
        }
        else
        {
		    scale = Mathf.Lerp(myParent.numSizeWidth[this.animProcIdx],myParent.numSizeWidth[this.animProcIdx+1],alpTime);
        }
        // Same doubling as in setNumber, keeping offset textures twice as large through the whole
        // animation.
        if (searchTexOffset > 0)
        {
            scale *= 2f;
        }
		this.selfObject.transform.localScale = new Vector3(scale,scale,1);
		Vector3 sp = xdBattleNumberMgr.mainCam.WorldToScreenPoint(curNumPos);
		sp.x *= xdBattleNumberMgr.camScreenWidthD;
		sp.y *= xdBattleNumberMgr.camScreenHeightD;
		float saveOrder;
		if(mBig){
			saveOrder = -0.3f;
		}else if(!mSign){
			saveOrder = -0.2f;
		}else{
			saveOrder = -0.1f;
		}
        // Same depth rule as in setNumber, recomputed because the world point is reprojected each
        // frame.
        sp.z = saveOrder - 0.001f * this.selfId;

        Vector3 tmp = xdBattleNumberMgr.healthCam.ViewportToWorldPoint(sp);
        if (!mBig)
        {
            // The rising offset is added to the health camera's world point after projection.
            float hei = Mathf.Lerp(myParent.numHeight[this.animProcIdx], myParent.numHeight[this.animProcIdx + 1], alpTime);
            tmp.y += hei;
        }
        else
        {
            float hei = Mathf.Lerp(myParent.numHeightBig[this.animProcIdx], myParent.numHeightBig[this.animProcIdx + 1], alpTime);
            tmp.y += hei;
        }
        this.selfObject.transform.localPosition = tmp;

        int subInst = this.curNumberInst;
        GameObject oni;
        Color col;
        for (int i = 0; i < subInst; ++i) {
            oni = this.subSelf[i];
            if (oni.activeInHierarchy) {
                col = oni.renderer.material.GetColor("_Color");
				// Only alpha changes; the material's RGB stays as it was.
				col.a = Mathf.Lerp(myParent.numAlpha[this.animProcIdx],myParent.numAlpha[this.animProcIdx+1],alpTime);
				oni.renderer.material.SetColor("_Color", col);
			}
        }
    }
}
/// <summary>
/// Owns the pool and the shared resources; reach it through inst so that the component exists on
/// "GUI".
/// </summary>
public class xdBattleNumberMgr:MonoBehaviour{
    /// <summary>
    /// Number of texture columns loaded for style 0; the other styles load TOTAL_TEXNUM_2 columns.
    /// </summary>
    public static readonly int TOTAL_TEXNUM = 20;
    public static readonly int TOTAL_TEXNUM_2 = 12;
	/// <summary>
	/// Keyframe arrays with XDB_ANIMS entries: numRunTime[i] is how long stage i lasts, and the
	/// other arrays give the value at each keyframe.
	/// </summary>
	public float[] numRunTime = new float[XDB_ANIMS];
	public float[] numSizeWidth  = new float[XDB_ANIMS];
	public float[] numBigSizeWidth  = new float[XDB_ANIMS];
	public float[] numHeight = new float[XDB_ANIMS];
	public float[] numHeightBig = new float[XDB_ANIMS];
	public float[] numAlpha = new float[XDB_ANIMS];
	public float numSizeBaseWidth = 0.15f;
	
    /// <summary>
    /// Reciprocals of the health camera's screen size, set in Awake.
    /// </summary>
    public static float camScreenWidthD, camScreenHeightD;
    public static int CHNOFFSET = 11;
    /// <summary>
    /// Count of pooled instances created; heapSize is the array capacity, which starts at 0 and
    /// grows in steps of 8.
    /// </summary>
    private int nolNum;
    private int heapSize;
    private xdBattleNumber[] numberObjectList;
	public static Texture2D[,] numTex = new Texture2D[4,TOTAL_TEXNUM];
	public static float NUMWIDTH = 0.1f;
	public static float NUMWIDTHHALF = 0.05f;
	
	public static int XDBNUMBER_INIT_NUM = 0;
	public static int XDB_ANIMS = 4;
	/// <summary>
	/// X direction pattern for stacked numbers: slot 0 is centre, slot 1 is left and slot 2 is
	/// right.
	/// </summary>
	public static float[] OFFSETSAMEPOS_X = new float[]{0,-1f,1f};
    public static Camera mainCam = null, healthCam = null;
    public static xdBattleNumberMgr Inst = null;
	
	/// <summary>
	/// Per-role stacking record. have counts the numbers shown on obj, starting at -1 so the first
	/// becomes 0. time counts down from 0.7 s after creation and is not reset when more numbers
	/// arrive.
	/// </summary>
	class dieType
	{
		public GameObject obj;
		public float time = 0.7f;
		public int have = -1;
	}
	private List<dieType> dieList = new List<dieType>(0);
	
    /// <summary>
    /// Lazily finds "GUI" and gets or adds the component; the ! test also treats a destroyed Unity
    /// object as missing.
    /// </summary>
    public static xdBattleNumberMgr inst
    {
        get
        {
            if (!Inst)
            {
                GameObject gameobj = GameObject.Find("GUI");
                Inst = gameobj.GetComponent<xdBattleNumberMgr>();
                if (Inst == null)     //如果没找到
                {
                    Inst = gameobj.AddComponent<xdBattleNumberMgr>();
                }
            }
            return Inst;
        }
    }
	/// <summary>
	/// The role's collider must be a BoxCollider, or the cast throws. Its height, capped at 4.5 (a
	/// 6-unit box adds 4.5), lifts the number above the role.
	/// </summary>
	public void setNumberOnRoleHead(xdBaseRoleLogic lg,int inNum,enuXdBattleNumberStyle style,enuXdBattleNumberSignStyle sign,bool isBig,Vector3 showPos,int searchTexOffset)
    {
        BoxCollider box = (BoxCollider)lg.collider;
		float hei = box.bounds.size.y;
		if(hei > 4.5f){
			hei = 4.5f;
		}
		showPos.y += hei;
		xdBattleNumber num = setNumber(inNum,style,sign,isBig,showPos,searchTexOffset,lg.footMan);
		num.numBitOnLg = 0;
		
		//同一时间中相同角色重叠显示的处理
		dieType dt = null;
		dieType tmp;
		// Linear search for this role's record; a new one is added if none is still alive.
		for(int i=0;i<dieList.Count;i++)
		{
			tmp = dieList[i];
			if(tmp.obj == lg.footMan)
			{
				dt = tmp;
				break;	
			}
		}
		if(dt==null)
		{
			dt = new dieType();
			dt.obj = lg.footMan;
			dieList.Add(dt);
		}
		dt.have++;
		
		int hav = dt.have;
		// Slots go centre, left, right and then up one row. have 1 shifts x by -1 × quads × 0.32
		// on row 0; have 3 gives an x shift of 0 on row 1, raising y by 1.06.
		if(hav>0)
		{
			float xspace = OFFSETSAMEPOS_X[hav%3];
			int row = hav/3;//显示行数
			// Uses curNumberInst, the number of quads the pooled instance owns, as the width
			// measure.
			num.curNumPos.x += (xspace*(float)num.curNumberInst)*0.64f*0.5f;
			num.curNumPos.y += row*1.06f;
			num.numBitOnLg = hav;
		}
		// Applied to every number; these curNumPos changes take effect from the next Update, since
		// setNumber already placed the number at showPos.
		num.curNumPos.y -= 1.32f;
    }
	
	//显示数字,要显示的数字,样式,类型,是否大,显示到的世界坐标,选择第几个素材
	public xdBattleNumber setNumber(int inNum, enuXdBattleNumberStyle style,enuXdBattleNumberSignStyle sign, bool isBig, Vector3 showPos, int _searchTexOffset,GameObject user)
    {
        xdBattleNumber stpNumber;
        xdBattleNumber ret = null;
        //检查闲置数字
        for (int i = 0; i < this.nolNum; ++i)
        {
            stpNumber = numberObjectList[i];
            if (!stpNumber.isActive)
            {
                stpNumber.setNumber(this, inNum, style, sign, isBig, showPos, _searchTexOffset);
				stpNumber.applyUser = user;
                return stpNumber;
            }
        }
        //增加新数字
        if (ret == null)
        {
            if (this.nolNum >= heapSize)
            {
                heapSize += 8;
                xdBattleNumber[] newObjList = new xdBattleNumber[this.heapSize];
                for (int i = 0; i < this.nolNum; ++i)
                {
                    newObjList[i] = numberObjectList[i];
                }
                this.numberObjectList = newObjList;
            }
            ret = new xdBattleNumber();
            this.numberObjectList[this.nolNum] = ret;
            ++this.nolNum;

            ret.init();
            ret.setNumber(this, inNum,style,sign, isBig, showPos, _searchTexOffset);
			ret.applyUser = user;
            return ret;
        }

        return null;
    }
    /// <summary>
    /// Fills the shared statics: the two cameras found by name, the screen reciprocals, and numTex
    /// with 20 textures for style 0 and 12 for each of styles 1–3.
    /// </summary>
    private void Awake()
    {
		mainCam = GameObject.Find("MainCameraBack").GetComponent<Camera>();
		healthCam = GameObject.Find("healthUICamera").GetComponent<Camera>();
        camScreenWidthD = 1f / healthCam.GetScreenWidth();
        camScreenHeightD = 1f / healthCam.GetScreenHeight();

        for (int i = 0; i < xdBattleNumberMgr.TOTAL_TEXNUM; ++i)
        {
			numTex[0,i] = (Texture2D)Resources.Load("tex/Style_A_0/UI_Num_Style_A_" + i);
        }
		int totalStyle = 4;
        for (int j = 1; j < totalStyle; ++j)
        {
            for (int i = 0; i < xdBattleNumberMgr.TOTAL_TEXNUM_2; ++i)
            {
				numTex[j,i] = (Texture2D)Resources.Load("tex/Style_A_" + j+"/UI_Num_Style_A_"+i);
            }
        }
    }
    /// <summary>
    /// Clears the statics so the next inst lookup starts over; the pooled GameObjects are not
    /// touched here.
    /// </summary>
    public void destroySelf()
    {
        for (int i = 0; i < xdBattleNumberMgr.TOTAL_TEXNUM; ++i)
        {
            numTex[0,i] = null;
        }
        int totalStyle = 4;
        for (int j = 1; j < totalStyle; ++j)
        {
            for (int i = 0; i < xdBattleNumberMgr.TOTAL_TEXNUM_2; ++i)
            {
                numTex[j,i] = null;
            }
        }
        Inst = null;
        mainCam = null;
		healthCam = null;
    }
    private void LateUpdate()
    {
		// Expired records are removed in place; i advances only when the current record is kept,
		// so no entry is skipped.
		int lim = dieList.Count;
		dieType dt;
		for(int i=0;i<lim;)
		{
			dt = dieList[i];
			dt.time -= Time.deltaTime;
			if(dt.time > 0)
			{
				i++;
			}
			else
			{
				dieList.RemoveAt(i);
				lim = dieList.Count;
			}
		}
		
        // Then advances each active number by one frame.
        for (int i = 0; i < this.nolNum; ++i)
        {
            if (numberObjectList[i].isActive)
            {
                numberObjectList[i].Update();
            }
        }
    }
}
