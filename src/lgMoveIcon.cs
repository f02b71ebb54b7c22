/*
 * Places an icon under the mouse cursor and fills in its sprites and labels. Show turns the object
 * on or off and places it at once, then Update keeps moving it to the cursor each frame while it
 * is shown. The Set methods swap the atlas, looked up by name through lgAtlasMag.inst, and sprite
 * of each layer, or set the label texts.
 */
using UnityEngine;

public class lgMoveIcon : MonoBehaviour {
	public UISprite BG;

	public UISprite IMG;

	public UISprite FG;

	public UILabel Name;

	public UILabel Data;

	public Camera CurrentCamera;


	private bool bIsShow = false;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (bIsShow) {
			Vector3 pos = Input.mousePosition;
			pos.z = -20f;
			if(CurrentCamera!=null)
			{
				// Dividing by screen size turns pixels into 0..1 viewport units, and clamping
				// keeps the icon on screen when the cursor leaves the window, e.g. x=1200 on a
				// 1000-wide screen becomes 1.
				pos.x = Mathf.Clamp01(pos.x / Screen.width);
				pos.y = Mathf.Clamp01(pos.y / Screen.height);
				gameObject.transform.position = CurrentCamera.ViewportToWorldPoint(pos);
				if(CurrentCamera.isOrthoGraphic){
					gameObject.transform.localPosition = NGUIMath.ApplyHalfPixelOffset(gameObject.transform.localPosition,gameObject.transform.localScale);
				}
			}
		}
	
	}
	public void Show(bool isShow)
	{
		bIsShow = isShow;
		gameObject.SetActive(bIsShow);
		if(isShow)
		{
			// Repeats the Update placement so the icon appears at the cursor without waiting for
			// the next Update.
			Vector3 pos = Input.mousePosition;
			pos.z = -20f;
			if(CurrentCamera!=null)
			{
				pos.x = Mathf.Clamp01(pos.x / Screen.width);
				pos.y = Mathf.Clamp01(pos.y / Screen.height);
				gameObject.transform.position = CurrentCamera.ViewportToWorldPoint(pos);
				if(CurrentCamera.isOrthoGraphic){
					gameObject.transform.localPosition = NGUIMath.ApplyHalfPixelOffset(gameObject.transform.localPosition,gameObject.transform.localScale);
				}
			}
		}
	}


	public void SetIMG(string icon_atlas, string icon_spriteName)
	{
		if(IMG)
		{
			IMG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
			IMG.spriteName =icon_spriteName;
		}

	}
	public void SetBG(string icon_atlas, string icon_spriteName)
	{
		if(BG)
		{
			BG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
			BG.spriteName =icon_spriteName;
		}
	}
	public void SetFG(string icon_atlas, string icon_spriteName)
	{
		if(FG)
		{
			FG.atlas = lgAtlasMag.inst.GetThisAtlas(icon_atlas);
			FG.spriteName =icon_spriteName;
		}
	}
	/// <summary>
	/// Sets the name.
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetName(string name)
	{
		if(Name)
		{
			Name.text = name;
		}
		// This form hides the Data label, and the two-argument form shows it again.
		if (Data) {
			Data.gameObject.SetActive(false);		
		}
	}
	public void SetName(string name,string data)
	{
		if(Name)
		{
			Name.text = name;
		}
		if (Data) {
			Data.gameObject.SetActive(true);
			Data.text = data;
		}
	}
}
