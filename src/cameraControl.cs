/*
 * Positions a follow camera: each LateUpdate places the "MainCameraBack" object, and this
 * component's transform copies that pose, so shake and move smoothing change only this transform.
 * On start, init and setPreviewMode find a start camera path under "mainMap", extend it to end at
 * the follow pose and play it on the back camera; LateUpdate mirrors it and calls previewOverFunc
 * when it stops. Afterwards the camera sits above footman along a direction tilted by camPrAngle
 * about X and turned by wCycAngle about Y, at curCamToPlayerDist.
 */
using UnityEngine;


public class cameraControl : MonoBehaviour {
	public delegate void funcByPreviewOver( GameObject camPath );
	/// <summary>
	/// Cached instance; destroySelf clears it so the next inst access searches the scene again.
	/// </summary>
	public static cameraControl Inst = null;
	private static float lastSpace;
	/// <summary>
	/// Squared view size; curCamValidRange scales it by curCamToPlayerDistPer, e.g. 1600 at the
	/// farthest distance.
	/// </summary>
	public static readonly float SCENECAM_VIEWSIZE_SQR = 1600; 
	public enum fingerState {
		FS_NORMAL,
		FS_BLOW_UP,
		FS_REDUCE,
	}

	public fingerState curState;
	public float lastDist;
	public Vector3 originPosition;
	public Quaternion originRotation;
	public Quaternion baseRotation;
	public float shake_intensity;
	public float shake_decay = 0.002f;
	public float coef_shake_intensity=0.3f;
	public float wCycAngle;
	public float curCamValidRange;
	/// <summary>
	/// Nearest and farthest follow distances; addCamDist clamps curCamToPlayerDist into 7..13.
	/// </summary>
	public static float camToPlayerDist = 7;
	public static float camToPlayerDistMax = 13;
	public float curCamToPlayerDist = camToPlayerDistMax;	//开始视野
	public float curCamToPlayerDist4_3 = camToPlayerDistMax;	//开始视野
	/// <summary>
	/// Distance as a fraction of the maximum, e.g. 7/13 ≈ 0.54 at the nearest.
	/// </summary>
	public float curCamToPlayerDistPer = 1.0f;
	/// <summary>
	/// Tilt about X: rotating the up vector by -45 gives (0, 0.707, -0.707), so the camera sits
	/// above and behind along -Z before any orbit turn.
	/// </summary>
	public float camPrAngle=-45.0f;
	public GameObject camPath=null;
	public GameObject backCam=null;
	public Camera backCamCam=null;

	public bool shook = false;
	public bool preview = false;
	public bool prePreview = false;
	public bool texieView = false;
	public bool ignorePreview = false;

	[HideInInspector]
	public funcByPreviewOver previewOverFunc=null;
	Vector3 mCamToRoleVec;
	public GameObject footman=null;
	public Vector3 onTerrainPos = Vector3.zero;

	float camMoveAnimTime = 0.3f;
	Vector3 camMoveStartPos = Vector3.zero;
	xdMapZoneSpc.xdFx mTalkFx=null;

	CameraPathBezierAnimator cpa;
	bool autoWcyc=false;
	float autoWcycSpeed;
	float autoWcycYuanDist;
	float autoWcycYuanFromDist;
	float autoWcycYuanToDist;
	float autoWcycYuanDistTime;
	float autoWcycYuanDistAge;
	
	int camMoveAnim=0;
	float camMoveAnimAge=0;
	float camLoopShake=1.0f;
	float camLoopShakeOrg=1.0f;

	bool mPutCameraNearly=false;
	Vector3 camTexieLastPos = Vector3.zero;

	
	float jingguoWait=0;
	float jingguoTime=0;
	bool timeScaleAnim = false;
	/// <summary>
	/// Lazily finds "Main Camera" under the "camera" object and adds this component if it is not
	/// already there.
	/// </summary>
	public static cameraControl inst
	{ 
		get
		{
			if (Inst == null)
			{
				GameObject camera = GameObject.Find("camera").transform.FindChild("Main Camera").gameObject;
				if (camera)
				{
					cameraControl cc = camera.GetComponent<cameraControl>();
					if (cc == null)
						Inst = camera.AddComponent<cameraControl>();
					else
						Inst = cc;
				}
			}
			return Inst;
		} 
	}


	/// <summary>
	/// Peak zoom-in speed (204) used while mPutCameraNearly; beginTimeScale is the time scale the
	/// slow-motion ramp starts from.
	/// </summary>
	float curSpeed = 220.0f - 16f;
	float beginTimeScale = 0.2f;
	void Awake()
	{
		// 50 degrees about X; used as the rotation of the end point appended to the preview path.
		baseRotation = Quaternion.AngleAxis(50,new Vector3(1,0,0));
	}
	
	// Use this for initialization
	void Start () {
		myStart();
	}

	public void myStart()
	{
		init ();
		setPreviewMode();
	}

	public void destroySelf()
	{
		Inst = null;
		backCam = null;
		GameObject.Destroy(this);
	}
	
	void init()
	{
		// A time scale strictly between 0 and 0.2 is reset to normal; a paused 0 is left alone.
		if (Time.timeScale > 0 && Time.timeScale < beginTimeScale)
		{
			Time.timeScale = 1.0f;
		}

		backCam = GameObject.Find("MainCameraBack");
		backCamCam = backCam.GetComponent<Camera>();
		// An aspect from 1.3 to 1.49 takes in 4:3 (1.333), which uses the separate 4:3 start
		// distance.
		if (Camera.main.aspect > 1.3f && Camera.main.aspect < 1.49f)
		{
			curCamToPlayerDist = curCamToPlayerDist4_3;
		}
		shake_intensity = 0;
		curCamToPlayerDistPer = curCamToPlayerDist/camToPlayerDistMax;
	}

	void initCamPath()
	{
		GameObject mapObj = GameObject.Find("mainMap");
		if (mapObj == null)
		{
			NoticeMsg.Ins.CallNoticeMsg("网路错误,需要重新登录",dotaClient.Ins.re_login_game);
			return;
		}
		// Looks for "StartCameraPath" first and falls back to "StartCameraPath_point"; the suffix
		// later decides whether an end point is appended.
		Transform camPoint = mapObj.transform;
		Transform tempCamPath = null;
		tempCamPath = camPoint.FindChild("StartCameraPath");
		if (!tempCamPath)
		{
			tempCamPath = camPoint.FindChild("StartCameraPath_point");
		}
		// Only an active path is used; with ignorePreview it is deactivated and camPath stays
		// null, so no preview plays.
		if (tempCamPath != null && tempCamPath.gameObject.activeInHierarchy)
		{
			if (ignorePreview)
			{
				tempCamPath.gameObject.SetActive(false);
			}else
			{
				camPath = tempCamPath.gameObject;
			}
		}
	}
	
	/// <summary>
	/// Clamps after adding, e.g. 12 + 3 gives 13 and 8 - 4 gives 7, then refreshes the fraction and
	/// the target outline.
	/// </summary>
	public void addCamDist(float addDist)
	{
		curCamToPlayerDist += addDist;
		if (curCamToPlayerDist > camToPlayerDistMax)
		{
			curCamToPlayerDist = camToPlayerDistMax;
		}
		if (curCamToPlayerDist < camToPlayerDist)
		{
			curCamToPlayerDist = camToPlayerDist;
		}
		curCamToPlayerDistPer = curCamToPlayerDist/camToPlayerDistMax;
		adjustSrOutLineWidthWithCamera();
	}
	
	
	
	/// <summary>
	/// Thicker outline when closer: at 7 units per is 1 - 0.54 = 0.46; at 13 it would be 0 and is
	/// raised to the 0.3 floor.
	/// </summary>
	public void adjustSrOutLineWidthWithCamera()
	{
		if (xdBaseRoleLogic.playerMainPlayer)
		{
			xdBaseRoleLogic target = xdBaseRoleLogic.playerMainPlayer.mSelectQuanTarget;
			if (target)
			{
				float per = 1-curCamToPlayerDistPer;
				if (per <= 0.3f)
					per = 0.3f;
				target.setRoleMaterialOutLineWidth(footManLogic.FOOTMAN_OL_WIDTH * per);
			}
		}
		
	}
	/// <summary>
	/// Wraps only once, e.g. 350 + 20 gives 10 and -5 gives 355.
	/// </summary>
	public void addWCycAngle(float addAngle)
	{
		wCycAngle += addAngle;
		if (wCycAngle > 360)
		{
			wCycAngle-=360;
		}
		if (wCycAngle < 0)
		{
			wCycAngle=360 +wCycAngle;
		}
	}
	
	/// <summary>
	/// Opening saves the current distance, jumps to fromDist and resets the angle; LateUpdate then
	/// spins by speed degrees per second and lerps the distance to lajinDist over distTime. Closing
	/// restores the saved distance.
	/// </summary>
	public void camAutoWcycOpen(bool open, float speed, float lajinDist, float fromDist, float distTime)
	{
		autoWcyc = open;
		if (open)
		{
			wCycAngle = 0;
			autoWcycYuanDistAge = 0;
			autoWcycYuanDist = curCamToPlayerDist;
			curCamToPlayerDist = fromDist;
			autoWcycSpeed = speed;
			autoWcycYuanToDist = lajinDist;
			autoWcycYuanFromDist = fromDist;
			autoWcycYuanDistTime = distTime;
		}else
		{
			curCamToPlayerDist = autoWcycYuanDist;
		}
	}
	
	public void setAnimFootman(GameObject _footman, float moveTime)
	{
		if (footman == _footman || !_footman)
		{
			return;
		}
		
		footman = _footman;
		// With a near-zero time the footman is already assigned, so setFootman's equality guard
		// returns and LateUpdate snaps to it on the next frame.
		if (moveTime < 0.00001f)
		{
			setFootman(_footman);
			return;
		}
		
		if (footman && !backCam)
		{
			backCam = GameObject.Find("MainCameraBack");
			backCamCam = backCam.GetComponent<Camera>();
		}
		camMoveAnim =1;
		camMoveAnimAge= 0;
		camMoveAnimTime = moveTime;
		// LateUpdate lerps from this start position toward the freshly computed follow position
		// over moveTime.
		camMoveStartPos = backCam.transform.localPosition;
	}
	
	/// <summary>
	/// Clears any previous talk effect and outline, then, when open, freezes the camera in front of
	/// _footman facing it; LateUpdate only bobs this pose while texieView is set.
	/// </summary>
	public void setTexieCameraOnFootMan(GameObject _footman, bool open, bool isTalk)
	{
		if (mTalkFx != null)
		{
			mTalkFx.closeFxInner();
			mTalkFx.fx.gameObject.SetActive(false);
			mTalkFx = null;
		}
		
		if (footman != null)
		{
			xdBaseRoleLogic sourceLogic = footman.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
			sourceLogic.setRoleMaterial2(false,footManLogic.FOOTMAN_OL_EMPTY);
		}
		
		texieView = open;
		if (!texieView)
		{
			return;
		}
		
		if (_footman != null)
		{
			backCam.transform.localRotation = new Quaternion(0,0,0,1);
			Vector3 nor = new Vector3(0,1,0);
			Vector3 xia = new Vector3(1,0,0);
			Quaternion temr = Quaternion.AngleAxis(camPrAngle, xia);
			mCamToRoleVec = temr*nor;
			mCamToRoleVec = Quaternion.AngleAxis(autoWcyc ? wCycAngle : 0, nor)*mCamToRoleVec;
			
			xdBaseRoleLogic lgScript = _footman.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
			Vector3 pos = _footman.transform.position;
			// Height is 10 plus 70% of the scaled collider height minus 1, e.g. a collider height
			// of 2 at scale 1 gives 10.4.
			pos.y = 10.0f + lgScript.GetComponent<BoxCollider>().size.y * lgScript.FootManScale*0.7f - 1.0f;
			pos = pos + mCamToRoleVec*4.0f;
			
			// Keeps the vertical rise and horizontal length of the tilted offset but turns the
			// horizontal part onto the footman's forward, so the camera ends up in front of it
			// looking back.
			Vector3 nvec = pos - _footman.transform.position;
			float soy = nvec.y;
			nvec.y =0;
			Vector3 camNor = _footman.transform.forward*nvec.magnitude;
			camNor.y = soy;
			mCamToRoleVec = camNor.normalized;
			camNor = camNor+_footman.transform.position;
			camNor.y = pos.y;
			camTexieLastPos = camNor;

			backCam.transform.localPosition = camNor;
			transform.localPosition = camNor;
			backCam.transform.forward = -mCamToRoleVec;
			transform.localRotation = backCam.transform.localRotation;
			
			footman = _footman;
			if (isTalk)
			{
				xdBaseRoleLogic lg = _footman.transform.FindChild("lbi").GetComponent<xdBaseRoleLogic>();
				if (lg != null)
				{
					mTalkFx = lg.setHitFx(lg, "Talk_A",0);
					mTalkFx.fx.gameObject.SetActive(true);
					mTalkFx.setLoopPlay(-1);
					// Layer 2 is Unity's Ignore Raycast layer.
					mTalkFx.fx.gameObject.layer = 2;
					lg.setRoleMaterial2(true,footManLogic.FOOTMAN_OL_TALK);
					lg.setRoleMaterialOutLineWidth2(footManLogic.FOOTMAN_OL_WIDTH*1.0f);
				}
			}
		}
	}
	
	public void setFootman(GameObject _footman)
	{
		if (footman == _footman || !_footman)
		{
			return;
		}
		

		footman = _footman;
		if (footman && !backCam)
		{
			backCam = GameObject.Find("MainCameraBack");
			backCamCam = backCam.GetComponent<Camera>();
		}
	}
	
	public void activePutCameraNearly()
	{
		setFootman(xdBaseRoleLogic.mainPlayer.footMan);
		mPutCameraNearly = true;
	}
	/// <summary>
	/// Without a path, finishes at once: restores the dialog alpha and calls previewOverFunc with
	/// the path that tests false, returning false.
	/// </summary>
	public bool activePreview()
	{
		if (!prePreview)
		{
			setPreviewMode();
		}
		if (!camPath)
		{
			xdBattleUIMgr.inst.setDialogAlphaOut(1);
			if (previewOverFunc != null)
			{
				previewOverFunc(camPath);
			}
			return false;
		}
		
		preview = true;
		prePreview = false;
		cpa = camPath.GetComponent<CameraPathBezierAnimator>();
		cpa.Play();
		return true;
	}
	
	public void setPreviewMode()
	{
		if (prePreview || preview)
			return;
		
		if (backCam == null)
			init();
		
		
		if (camPath == null)
			initCamPath();
		
		if (!camPath)
			return;
		
		prePreview = true;
		// Aims the path animator at the back camera and plays it by hand from activePreview.
		CameraPathBezier cpb = camPath.GetComponent<CameraPathBezier>();
		cpa = camPath.GetComponent<CameraPathBezierAnimator>();
		cpa.animationTarget = backCam.transform;
		cpa.playOnStart = false;
		
		bool isControlOne = camPath.name.Contains("_point");
		CameraPathBezierControlPoint ps = cpb.controlPoints[0];
		// Unless the path is a "_point" one, appends an end point at the follow pose with
		// baseRotation and the first point's FOV, so the flight lands where following begins.
		if (!isControlOne)
		{
			cpb.AddNewPoint();
			CameraPathBezierControlPoint pe = cpb.controlPoints[cpb.numberOfControlPoints - 1];
			pe.FOV = ps.FOV;
			pe.transform.localPosition = setCamToFootmanPos();
			pe.transform.localRotation = baseRotation;
		}
		
		activePreview();
	}
	
	/// <summary>
	/// Same offset as LateUpdate's follow pose, at height 10; returns the zero vector without a
	/// footman.
	/// </summary>
	public Vector3 setCamToFootmanPos()
	{
		Vector3 camPos=Vector3.zero;
		if (footman)
		{
			Vector3 nor = new Vector3(0,1,0);
			Vector3 xia = new Vector3(1,0,0);
			Quaternion temr = Quaternion.AngleAxis(camPrAngle, xia);
			Vector3 temnor = temr*nor;
			temnor = Quaternion.AngleAxis(autoWcyc ? wCycAngle : 0, nor)*temnor;
			
			Vector3 pos = footman.transform.position;
			pos.y = 10.0f;
			camPos = pos + temnor*curCamToPlayerDist;
		}
		return camPos;
	}
	
	/// <summary>
	/// Freezes time, moves to the boss over 0.8, starts the zoom-in, and lets the ramp raise time
	/// once the move ends.
	/// </summary>
	public void setTimeScaleAnimActivePutCameraNearly(xdBaseRoleLogic bossLg)
	{
		if (bossLg == null)
			return;

		setTimeScaleAnim();
		setAnimFootman(bossLg.footMan, 0.8f);
		mPutCameraNearly = true;
		bossLg.doEmitGoldFx();
		Time.timeScale = 0;

	}
	
	public void setTimeScaleAnim()
	{
		Time.timeScale = 0;
		jingguoTime =0;
		jingguoWait = 0;
		timeScaleAnim = true;
	}
	
	void LateUpdate () {
		// Waits for the move animation to finish; fixedDeltaTime is not scaled by Time.timeScale,
		// so this counter still advances while time is at 0.
		if (timeScaleAnim && camMoveAnim < 1)
		{
			if (Time.timeScale < beginTimeScale)
			{
				Time.timeScale = beginTimeScale;
			}
			
			jingguoWait+= Time.fixedDeltaTime;
			if (jingguoWait > 2.0f)
			{
				jingguoTime += Time.fixedDeltaTime;
				// After a 2-unit wait, scale = 0.2 + 0.15·t³, which reaches 1 when t³ ≈ 5.33,
				// about 1.75 units later.
				Time.timeScale = beginTimeScale + 0.15f*(jingguoTime*jingguoTime*jingguoTime);
				if (Time.timeScale >= 1.0f)
				{
					timeScaleAnim = false;
				}
			}
		}
		
		if (texieView)
		{
			// Bobs ±0.3 at 0.08 per scaled second; the starting value 1 is clamped to 0.3 on the
			// first frame, and a full swing takes 7.5 seconds.
			camLoopShake+= Time.deltaTime*0.08f*camLoopShakeOrg;
			if (camLoopShake > 0.3f)
			{
				camLoopShakeOrg = -1;
				camLoopShake = 0.3f;
			}else if (camLoopShake < -0.3f)
			{
				camLoopShakeOrg = 1;
				camLoopShake = -0.3f;
			}
			
			Vector3 pos = camTexieLastPos;
			pos.y += camLoopShake;
			backCam.transform.localPosition = pos;
			transform.localPosition = pos;
			return;
		}else
		{
			if (autoWcyc)
			{
				addWCycAngle(autoWcycSpeed*Time.deltaTime);
				// Distance lerp of the automatic orbit; it writes curCamToPlayerDist directly,
				// outside the 7..13 clamp.
				if (autoWcycYuanDistAge < autoWcycYuanDistTime)
				{
					autoWcycYuanDistAge+= Time.deltaTime;
					float lerpp = autoWcycYuanDistAge/autoWcycYuanDistTime;
					if (lerpp > 1)
						lerpp = 1;
					curCamToPlayerDist = Mathf.Lerp(autoWcycYuanFromDist, autoWcycYuanToDist, lerpp);
				}
			}
		}
		if (preview)
		{
			transform.localPosition = backCam.transform.localPosition;
			transform.localRotation = backCam.transform.localRotation;
			
			if (cpa && !cpa.isPlaying)
			{
				cpa = null;
				preview = false;
				xdBattleUIMgr.inst.setDialogAlphaOut(1);
				if (previewOverFunc != null)
				{
					previewOverFunc(camPath);
				}
			}
			
			// Doubled during preview; if a footman is set, the assignment below replaces it in the
			// same frame.
			curCamValidRange = SCENECAM_VIEWSIZE_SQR*curCamToPlayerDistPer*2.0f;
		}else
		{
			// Between path setup and playback the follow logic is skipped.
			if (prePreview)
			{
				return;
			}
			
			if (mPutCameraNearly)
			{
				// ang is (d - 7)/6, so speed falls quadratically: 204 at 13, 51 at 10; the 0.1
				// floor keeps it moving until the clamp lands exactly on 7, which makes the
				// equality test below hold.
				float ang = 1.0f-(camToPlayerDistMax - curCamToPlayerDist)/(camToPlayerDistMax-camToPlayerDist);
				float sp = curSpeed*ang*ang;
				float addj = sp*Time.fixedDeltaTime;
				if (addj < 0.1f)
				{
					addj = 0.1f;
				}
				addCamDist(-addj);
				if (curCamToPlayerDist == camToPlayerDist)
				{
					mPutCameraNearly = false;
				}
			}
			
			if (footman)
			{
				backCam.transform.localRotation = new Quaternion(0,0,0,1);
				Vector3 nor = new Vector3(0,1,0);
				Vector3 xia = new Vector3(1,0,0);
				Quaternion temr = Quaternion.AngleAxis(camPrAngle, xia);
				mCamToRoleVec = temr*nor;
				mCamToRoleVec = Quaternion.AngleAxis(autoWcyc ? wCycAngle : 0, nor)*mCamToRoleVec;
				
				Vector3 pos = footman.transform.position;
				pos.y = 10.0f;
				pos = pos + mCamToRoleVec*curCamToPlayerDist;
				
				
				backCam.transform.localPosition = pos;
				transform.localPosition = pos;
				backCam.transform.forward = -mCamToRoleVec;
				transform.localRotation = backCam.transform.localRotation;
			}
			
			if (camMoveAnim == 1 )
			{
				// Uses fixedDeltaTime so the move also runs while time is frozen; e.g. 0.8 at a
				// 0.02 step takes 40 frames.
				camMoveAnimAge+= Time.fixedDeltaTime;
				float lp = camMoveAnimAge/camMoveAnimTime;
				
				
				lp = lp>1? 1:lp;
				
				Vector3 des = backCam.transform.localPosition;
				
				if (camMoveAnimAge > camMoveAnimTime)
				{
					camMoveAnim = 0;
				}
				transform.localPosition = Vector3.Lerp(camMoveStartPos, des, lp);
				backCam.transform.localPosition = transform.localPosition;
			}
		}
		
		if (footman)
		{
			// Intersects the back camera's view ray with a horizontal plane; a miss (parallel or
			// behind) stores the zero vector.
			Plane plane = new Plane(Vector3.up, new Vector3(0, footManLogic.getFootManBestHigh2(Vector3.zero), 0));
			Ray ray =  new Ray(backCam.transform.position, backCam.transform.forward);
			float distance = 0;
			bool contant = plane.Raycast(ray, out distance);
			if (contant) {
				onTerrainPos = ray.origin+ray.direction*distance;
			}else
			{
				onTerrainPos = Vector3.zero;
			}
			
			curCamValidRange = SCENECAM_VIEWSIZE_SQR*curCamToPlayerDistPer;
		}
		
		if (shake_intensity > 0 && shook) {
			// Lowers intensity by shake_decay each frame, so the default 0.002 ends a 0.3 shake
			// after 150 frames.
			shake_intensity -= shake_decay;
			if (shake_intensity <= 0) {
				shook = false;
				shake_intensity = 0;
				// Puts this transform back on the unshaken back-camera pose.
				transform.localPosition = backCam.transform.localPosition;
				transform.localRotation = backCam.transform.localRotation;
			} else {
				originPosition = backCam.transform.localPosition;
				originRotation = backCam.transform.localRotation;
				transform.localPosition = originPosition + (Random.insideUnitSphere * shake_intensity);
				transform.localRotation = new Quaternion(
					originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
					originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
					originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
					originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
			}
		}

	}
	
	/// <summary>
	/// Starts a shake at coef_shake_intensity; LateUpdate decays it.
	/// </summary>
	public void Shake() {
		shake_intensity = coef_shake_intensity;
		shook = true;
	}
	
	
	// Update is called once per frame
	
	void Update () {
	
	}
}
