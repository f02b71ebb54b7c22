/*
 * Fakes loading progress on a scroll bar. Awake picks a random hold fraction and a random fill
 * duration. While the battle scene leader has an async load below 0.9 progress, the bar holds at
 * that fraction. After that, it fills linearly to 1 over the duration.
 */
using UnityEngine;

public class loadingProcessBar : MonoBehaviour
{
	UIScrollBar bar;
	public float time = 0;
	public float lastPrc;
	void Awake()
	{
		bar = this.GetComponent<UIScrollBar>();
		bar.barSize = 0;
		time = 0;
		prc = UnityEngine.Random.Range( 0.2f, 0.53f );
		timeTime = UnityEngine.Random.Range( 0.9f, 2.1f );
	}
	
	float prc = 0;
	public float timeTime = 3;

	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime;
		lastPrc = time / timeTime;
		if( lastPrc > 1 ) lastPrc = 1f;
		if( xdBattleSceneLeader.inst && xdBattleSceneLeader.inst.async != null && xdBattleSceneLeader.inst.async.progress < 0.9f )
		{
			bar.barSize = prc;
			// Rewinding time to match the held fraction lets the bar continue from prc instead of
			// jumping; e.g. prc 0.3 and timeTime 2 give time 0.6.
			time = timeTime * prc;
		}
		else
		{
			bar.barSize = lastPrc;
		}
		
	}
}
