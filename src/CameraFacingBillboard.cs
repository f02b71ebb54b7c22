/*
 * Keeps a health bar floating over a role. Each UpdateSelf call hides the bar when the role's foot
 * is outside the camera's valid range. Otherwise it projects a point above the role through the
 * main camera and moves the bar to the matching viewport point of the health UI camera. Instances
 * set up while the main camera exists take increasing depth slots from a shared static counter.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {

	private Camera mainCam;
	private Camera healthCam;
	
	private float camScreenWidthD;
	private float camScreenHeightD;
	private bool isActive;
	private float sortId;
	public xdBaseRoleLogicHealthTip brotherObj;
	/// <summary>
	/// Shared by all instances; each Awake that finds the main camera takes the current value as
	/// its depth slot and then advances it.
	/// </summary>
	public static float instNumber = 0;			//控制深度值的，
	public xdBaseRoleLogic role;
	// Use this for initialization
	
	void Awake () {
	    GameObject mainCamera = GameObject.Find("MainCameraBack");
        if(mainCamera)
        {
            mainCam = mainCamera.GetComponent<Camera>();
		    healthCam = GameObject.Find("healthUICamera").GetComponent<Camera>();
		    // Storing reciprocals lets UpdateSelf turn pixel coordinates into 0–1 viewport values
		    // by multiplying.
		    camScreenWidthD = 1f/healthCam.GetScreenWidth();
            camScreenHeightD = 1f/healthCam.GetScreenHeight();
		    sortId = instNumber;
		    instNumber+=1;
        }
        
	}
	void Start () {

	}
	
	public void setHealthActive(bool active)
	{
		isActive = active;
		gameObject.SetActive(isActive);
		if(isActive)
		{
			brotherObj.activeNameText();
		}
	}
	
	public void UpdateSelf()
	{
		if(!isActive || !mainCam || !healthCam)
		{
			if(!mainCam || !healthCam)
			{
				isActive = false;
			}
			return;
		}
		
		//计算与摄像机的距离

		Vector3 nowPos = role.footMan.transform.position - cameraControl.inst.onTerrainPos;
		nowPos.y =0;
		// curCamValidRange is compared with a squared horizontal distance, so a role 10 units away
		// gives 100.
		if(nowPos.sqrMagnitude > cameraControl.inst.curCamValidRange)
		{
			if(gameObject.activeInHierarchy)
			{
				gameObject.SetActive(false);
			}
			return;
		}
		else
		{
			if(!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
				brotherObj.activeNameText();
			}
		}
		
		Vector3 pos = role.footMan.transform.position;
		
		pos.y += role.myCollider.bounds.size.y+0.5f;
		
		

		Vector3 screenPos = mainCam.WorldToScreenPoint(pos);
		
		
		screenPos.x *= camScreenWidthD;
		screenPos.y *= camScreenHeightD;

		
		
		// Example: sortId 3 puts the bar at viewport depth 0.003, so each bar sits at its own
		// distance from the health camera.
		screenPos.z = 0.001f*sortId;
		
		
		Vector3 v = healthCam.ViewportToWorldPoint(screenPos);
		
		//将接收到的坐标赋给血条
		transform.position = v;
	}
}
