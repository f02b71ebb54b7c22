/*
 * Fills one chat entry and sizes its background to the message text.
 */
using UnityEngine;

public class lgChatListItem : MonoBehaviour {
	
	public UILabel Name;
	public UILabel Content;

	public UnityEngine.GameObject Bg;
	
	public UILabel SendTime;
	
	public int LineNum=1;
	
	public float StartBgY=90;
	
	
	public void SetName( string _Name )
	{
		Name.text = _Name;
	}
	
	public void SetContent( string _Content )
	{
		Content.text = _Content;
		
		// Background height is StartBgY plus the scaled text height minus 28; with the default 90
		// and a text 30 units high, that gives 92.
		Bg.transform.localScale = new Vector3( Bg.transform.localScale.x , StartBgY+Content.relativeSize.y*Content.transform.localScale.y-28.0f , Bg.transform.localScale.z );
		
		// Scaled heights up to 30 count as one line, up to 60 as two, and anything taller as
		// three.
		if(Content.relativeSize.y*Content.transform.localScale.y <= 30.0f)
		{		
			LineNum=1;
		}
		
		else  if(Content.relativeSize.y*Content.transform.localScale.y > 30.0f  && Content.relativeSize.y*Content.transform.localScale.y <= 60.0f)
		{
			LineNum=2;
			
		}
		
		else  if(Content.relativeSize.y*Content.transform.localScale.y > 60.0f )
		{
			LineNum=3;
		}
	}
	
	public void SetTime( string _Time )
	{
		SendTime.text = _Time;
	}
	
}
