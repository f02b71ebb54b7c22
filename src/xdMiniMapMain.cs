/*
 * Shifts the minimap holder horizontally to suit the main camera's aspect ratio, then makes sure
 * the minimap material has a background texture before it is shown.
 */
using UnityEngine;

public class xdMiniMapMain : MonoBehaviour
{
	void Awake(){		
		float aspect = 0f;
		// Wider than about 16:9 keeps the scene position. Between 1.3 and 1.49 (around 4:3) uses
		// zishiyinOffset2. Every other ratio, including exactly 1.3 and the 1.49–1.77 band, uses
		// zishiyinOffset.
		if( Camera.main.aspect >  1.77f )
		{
		}
		else
			if (Camera.main.aspect > 1.3f && Camera.main.aspect < 1.49f)
		{
			Vector3 ugb = transform.localPosition;
			ugb.x = zishiyinOffset2;
			transform.localPosition = ugb;
		}
		else 
		{
			Vector3 ugb = transform.localPosition;
			ugb.x = zishiyinOffset;
			transform.localPosition = ugb;
		}	
		
	}	
	
	// Use this for initialization
	void Start () 
	{
		Material mat = transform.FindChild("XD_MiniMap").gameObject.renderer.material;
		Texture texMinmap = mat.GetTexture("_MainTex");
		// Loads the battle's minimap background by path when none is assigned. If that load also
		// fails, a game re-login is triggered.
		if( texMinmap == null )
		{
			Texture tex = (Texture)Resources.Load( xdBattleSceneLeader.inst.finalBkTexMini );
			mat.SetTexture("_MainTex", tex );
			if( tex == null )
			{
				dotaClient.Ins.re_login_game( true );
			}
			UnityEngine.Debug.Log( "null texMinmap at "+xdBattleSceneLeader.inst.finalBkTexMini );
		}
	}
	
	// Update is called once per frame
	void Update () 
	{		
	}
	
	public static float zishiyinOffset = -2.571f;
	public static float zishiyinOffset2 = -2.4f;
}
