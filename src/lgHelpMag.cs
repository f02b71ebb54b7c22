/*
 * Shows a paged help view. On the first OpenUI it builds one page per entry of the lgAtlasMag.inst
 * help arrays, plus a matching row of indicator dots, centers the dots and highlights page 0.
 * Later opens only re-highlight page 0. nowShowId tracks the highlighted page. Highlighting
 * unmasks that page, plays its scale tween forward and lights its dot, while the previous page is
 * masked again. When a drag settles, IOnDragFinished rounds the scroll offset to a page index. The
 * close paths reset the scroll position and clip range and unhighlight the current page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// lg帮助菜单.
/// </summary>
public class lgHelpMag : MonoBehaviour
{
	public GameObject helpPanel;
	public GameObject helpPanelUIGridRoot;
	public UIGrid helpPanelUIGridCS;
	//
	public GameObject helpPoint;
	public GameObject helpPointUIGridRoot;
	public UIGrid helpPointUIGridCS;
	
	public UIDraggablePanel DraggablePanel;
	public UICenterOnChild UICenterOnChildCS;
	
	private bool hasIniHelp = false;
	
	private int HelpTipPanelNum = 0;
	private List<lgInfoItem> HelpTipPanelList = new List<lgInfoItem>();

	/// <summary>
	/// Spacing used to center the dot row; it should match the dot grid's cell spacing.
	/// </summary>
	public float OnePointSizeX = 50;
	private List<lgInfoItem> pointList = new List<lgInfoItem>();
	
	/// <summary>
	/// -1 means no page is highlighted.
	/// </summary>
	private int nowShowId = -1;
    
    public TweenPosition ComeinPanelTweenPosition;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void OpenUI()
	{
        if( !hasIniHelp ) 
            IniHelp();
        else {
            // Clearing nowShowId first keeps SetThisPointshow from skipping page 0 because it
            // already counts as shown.
            nowShowId = -1;
            SetThisPointshow( 0 );
        }
		if( ComeinPanelTweenPosition != null )
			ComeinPanelTweenPosition.Play( true );
	}
	
	private void ClearUi()
	{
		int i = 0;
		for( i = 0; i < HelpTipPanelList.Count; i++ ) {
			HelpTipPanelList[i].gameObject.SetActive( false );
			// Destroy takes effect only at the end of the frame, so detaching first removes the
			// object from its grid at once.
			HelpTipPanelList[i].gameObject.transform.parent = null;
			GameObject.Destroy( HelpTipPanelList[i].gameObject );
		}
		HelpTipPanelList.Clear();
		
		for( i = 0; i < pointList.Count; i++ ) {
			pointList[i].gameObject.SetActive( false );
			pointList[i].gameObject.transform.parent = null;
			GameObject.Destroy( pointList[i].gameObject );
		}
		pointList.Clear();
	}
	
	private void ResetPanel()
	{
		if( DraggablePanel == null )
			return;
		Vector3 tp = DraggablePanel.gameObject.transform.localPosition;
		tp.x = 0;
		DraggablePanel.gameObject.transform.localPosition = tp;
		UIPanel uip = DraggablePanel.gameObject.GetComponent<UIPanel>();
		if( uip != null )
			uip.clipRange = new Vector4( 0, 0, 0, 0 );
	}
	
	public void ReturnOnClick( GameObject fromObject )
	{
		ResetPanel();
		SetThisPointshow( -1 );
		gameObject.SetActive( false );
		if( fromObject != null ) {
			fromObject.SendMessage( "UIReturnBack" );
		}
	}
	
	public void QuitUI()
	{
		ResetPanel();
		SetThisPointshow( -1 );
		gameObject.SetActive( false );
	}

	public void CloseUI()
	{
		ResetPanel();
		SetThisPointshow( -1 );
	}
	
	private void IniHelp()
	{
		hasIniHelp = true;
		CreateHelpPanel();
		CreatePoint();
		SetPointsInCenter();
		SetThisPointshow( 0 );
		if( UICenterOnChildCS != null )
			UICenterOnChildCS.onFinished = new SpringPanel.OnFinished( IOnDragFinished );
	}

	private void CreateHelpPanel()
	{
		// The title and sprite arrays are indexed with the same i, so they need at least as many
		// entries as the atlas name array.
		HelpTipPanelNum = lgAtlasMag.inst.HelpTipAtlasName_.Length;
		if( HelpTipPanelNum > 0 && helpPanel != null && helpPanelUIGridRoot != null && helpPanelUIGridCS != null ) {
			for( int i = 0; i < HelpTipPanelNum; i++ ) {
				
				GameObject obj = GameObject.Instantiate( helpPanel ) as GameObject;
				// Local position and scale are saved and restored because setting transform.parent
				// keeps the world transform and would change them.
				Vector3 pos = obj.transform.localPosition;
				Vector3 localScale = obj.transform.localScale;
				obj.transform.parent = helpPanelUIGridRoot.transform;
				obj.transform.localScale = localScale;
				obj.transform.localPosition = pos;
				
				lgInfoItem helpPanel_ = obj.GetComponent<lgInfoItem>();
				if( helpPanel_ != null ) {
					helpPanel_.SetShow( lgAtlasMag.inst.HelpTipTitle_[i] );
					helpPanel_.SetShowIcon( lgAtlasMag.inst.HelpTipAtlasName_[i], lgAtlasMag.inst.HelpTipspriteName_[i] );
                    helpPanel_.SetMaskPanelShow( true );
				}
				HelpTipPanelList.Add( helpPanel_ );
			}
			helpPanelUIGridCS.Reposition();
		}
	}
	
	private void CreatePoint()
	{
		if( helpPoint == null || helpPointUIGridRoot == null || helpPointUIGridCS == null )
			return;
		
		// A dot is kept only if it has an lgInfoItem. SetThisPointshow does nothing unless the dot
		// count equals HelpTipPanelNum.
		for( int i = 0; i < HelpTipPanelNum; i++ ) {
			
			GameObject obj = GameObject.Instantiate( helpPoint ) as GameObject;
			Vector3 pos = obj.transform.localPosition;
			Vector3 localScale = obj.transform.localScale;
			obj.transform.parent = helpPointUIGridRoot.transform;
			obj.transform.localScale = localScale;
			obj.transform.localPosition = pos;
			
			lgInfoItem point = obj.GetComponent<lgInfoItem>();
			if( point != null ) {
				point.SetShowIconActive( false );
			    point.SetShowIcon2Active( true );
				pointList.Add( point );
			}
		}
		helpPointUIGridCS.Reposition();
	}
	
	private void SetThisPointshow( int id )
	{
		if( HelpTipPanelNum != pointList.Count )
			return;
		// 关闭
		if( id == -1 ) {
			if( nowShowId >= 0 && nowShowId < HelpTipPanelNum ) {
				pointList[nowShowId].SetShowIconActive( false );
				HelpTipPanelList[nowShowId].SetMaskPanelShow( true );
			}
			return;
		}
		else if( id != nowShowId && id < HelpTipPanelNum ) {
			// reset	
			if( nowShowId >= 0 && nowShowId < HelpTipPanelNum ) {
				pointList[nowShowId].SetShowIconActive( false );
				HelpTipPanelList[nowShowId].SetMaskPanelShow( true );
				
				TweenScale ts = HelpTipPanelList[nowShowId].gameObject.GetComponent<TweenScale>();
				if( ts != null )
					ts.Play( false );
			}
			// set
			HelpTipPanelList[id].SetMaskPanelShow( false );

			TweenScale ts2 = HelpTipPanelList[id].gameObject.GetComponent<TweenScale>();
			if( ts2 != null )
				ts2.Play( true );
			
			pointList[id].SetShowIconActive( true );
			
			nowShowId = id;
		}
	}
	
	private void SetPointsInCenter()
	{
		if( HelpTipPanelNum <= 0 )
			return;
		// This moves the dot row left by half its width. For example, 5 dots at 50 apart give
		// -100, which centers dots at 0 to 200 around 0.
		float tx = ( HelpTipPanelNum - 1 ) * OnePointSizeX / -2;
		Vector3 tp = helpPointUIGridRoot.transform.localPosition;
		tp.x = tx;
		helpPointUIGridRoot.transform.localPosition = tp;
	}
	
	public void IOnDragFinished()
	{
		// The panel moves left as the user scrolls forward, so x is negated and clamped at 0.
		float newwx = -DraggablePanel.transform.localPosition.x;
		if( newwx < 0 ) {
			newwx = 0;
		}
		float fneednewid = newwx / ( helpPanelUIGridCS.cellWidth );
		int neednewid = (int)fneednewid;
		// This rounds half up. With a cell width of 200, an x of -430 gives 2.15 and page 2, while
		// -500 gives 2.5 and page 3.
		if( fneednewid - neednewid >= 0.5f ) {
			neednewid++;
		}
		SetThisPointshow( neednewid );
	}
	
}
