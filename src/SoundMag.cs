/*
 * A Unity component maps sound names to clip names through two comma-separated tables loaded from
 * Resources, and forwards play and stop requests to lgMusicPlayMag. Awake registers the instance,
 * fills both tables, reads the on/off flags from PlayerPrefs and pushes them to lgMusicPlayMag, so
 * Ins stays null until a SoundMag has woken. The setters save the flags and stop or restart the
 * matching player. Channel 1 is background, 2 effects and 3 story sound, and Update watches
 * channel 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundMag : MonoBehaviour {
	public bool TestMode;
	public string TestBG;
	public string TestEffect;
	public AudioSource SoundBG,SoundEffect;					//声音容器；背景音和效果音；
	public string sUISoundBGName;
	public string sWarSoundBGName;
	
	private string sSoundBG;
	private string sSoundEffect;
	private bool CheckJuqingJisu=false;
	/// <summary>
	/// Keys are the names callers pass to Play; values are the names handed to lgMusicPlayMag.
	/// </summary>
	private Dictionary<string,string> SoundBGIndex = new Dictionary<string, string>();     //背景音乐索引表
	private Dictionary<string,string> SoundEffectIndex = new Dictionary<string, string>();
	private bool bIsPlayBG = true;		//是否播放背景音
	private bool bIsPlayEffect = true;	//是否播放效果音
	private float Juqing_BGMusicVolume = 1;
	
	private static SoundMag _ins = null;
	public static SoundMag Ins{
		get {
			return _ins;
		}
	}
	
	/// <summary>
	/// A stored 0 means on and 1 means off, so a missing key, which GetInt reads as 0, counts as
	/// on.
	/// </summary>
	private void ReadSetup()
	{
		if(PlayerPrefs.GetInt("MusicBGPlay")==0)
		{
			bIsPlayBG=true;
		}
		else
		{
			bIsPlayBG=false;
		}
		if(PlayerPrefs.GetInt("MusicEffectPlay")==0)
		{
			bIsPlayEffect=true;
		}
		else
		{
			bIsPlayEffect=false;
		}
	}
	
	private void WriteSetup()
	{
		if(bIsPlayBG==true)
		{
			PlayerPrefs.SetInt("MusicBGPlay", 0);
		}
		else
		{
			PlayerPrefs.SetInt("MusicBGPlay", 1);
		}
		if(bIsPlayEffect==true)
		{
			PlayerPrefs.SetInt("MusicEffectPlay", 0);
		}
		else
		{
			PlayerPrefs.SetInt("MusicEffectPlay", 1);
		}		
		PlayerPrefs.Save();
	}
	
	void Awake()
	{
		_ins = this;
		//初始化背景音乐Index表
		Object newConfig = Resources.Load("Settings/MusicBGList");
		string sBGText=newConfig.ToString();
		// Splitting on both \r and \n leaves empty entries between CRLF pairs, which the empty
		// check skips. Each remaining line needs a comma, and a repeated name makes Dictionary.Add
		// throw.
		string[] sBGLine=sBGText.Split('\r','\n');
		for(int i=0;i<sBGLine.Length;i++)
		{
			if(sBGLine[i]!=string.Empty)
			{
				string[] sBeline=sBGLine[i].Split(',');
				SoundBGIndex.Add(sBeline[0],sBeline[1]);
			}
		}
		//初始化音效Index表
		newConfig = Resources.Load("Settings/MusicEffectList");
		sBGText=newConfig.ToString();
		sBGLine=sBGText.Split('\r','\n');
		for(int i=0;i<sBGLine.Length;i++)
		{
			if(sBGLine[i]!=string.Empty)
			{
				string[] sBeline=sBGLine[i].Split(',');
				SoundEffectIndex.Add(sBeline[0],sBeline[1]);
			}
		}
		ReadSetup();
		lgMusicPlayMag.inst.b_hasBgMusic = bIsPlayBG;
		lgMusicPlayMag.inst.b_hasSound = bIsPlayEffect;
		
		if(TestMode==true)
		{
			if(TestBG!=null)
			{
				Play(TestBG,true,PlayType.PT_BG);
			}
			if(TestEffect!=null)
			{
				Play(TestEffect,true,PlayType.PT_Effect);
			}
		}
	}
	public void SetInfo(bool bIsBGPlay,bool bIsEffectPlay)
	{
		bIsPlayBG=bIsBGPlay;
		bIsPlayEffect=bIsEffectPlay;
		WriteSetup();
		lgMusicPlayMag.inst.b_hasBgMusic = bIsBGPlay;
		if(!bIsBGPlay)
		{
			lgMusicPlayMag.inst.StopMusicPlayer(1);			
		}else
		{
			// Turning background music on replays the last background name, which Play stores in
			// sUISoundBGName.
			Play(sUISoundBGName,true,PlayType.PT_BG);
		}
		
		lgMusicPlayMag.inst.b_hasSound = bIsEffectPlay;
		if(!bIsEffectPlay)
		{
			lgMusicPlayMag.inst.StopMusicPlayer(2);
		}
	}
	
	public void SetBGInfo(bool bIsBGPlay)
	{
		bIsPlayBG=bIsBGPlay;
		WriteSetup();
		lgMusicPlayMag.inst.b_hasBgMusic = bIsBGPlay;
		if(!bIsBGPlay)
		{
			lgMusicPlayMag.inst.StopMusicPlayer(1);			
		}else
		{
			Play(sUISoundBGName,true,PlayType.PT_BG);
		}
	}
	public void SetEffectInfo(bool bIsEffectPlay)
	{	
		bIsPlayEffect=bIsEffectPlay;
		WriteSetup();
		lgMusicPlayMag.inst.b_hasSound = bIsEffectPlay;
		if(!bIsEffectPlay)
		{
			lgMusicPlayMag.inst.StopMusicPlayer(2);
		}
	}
	public bool GetBGInfo()
	{
		return bIsPlayBG;
	}
	public bool GetEffectInfo()
	{
		return bIsPlayEffect;
	}

	/// <summary>
	/// Background names are looked up without a presence check and remembered for re-enabling.
	/// Effect and story names are checked against the effect table and logged when missing. Story
	/// sound also starts the end watch in Update.
	/// </summary>
	public void Play(string sClipName,bool bIsLoop = false,PlayType Pt = PlayType.PT_Effect)
	{
		switch(Pt)
		{
		case PlayType.PT_BG:
			sUISoundBGName = sClipName;
			lgMusicPlayMag.inst.PlayThisMusic(SoundBGIndex[sClipName],true);
			break;
		case PlayType.PT_Effect:
			if(SoundEffectIndex.ContainsKey(sClipName))
			{
				lgMusicPlayMag.inst.PlayThisMusic(SoundEffectIndex[sClipName]);
			}else
			{
				Debug.LogError("播放声音错误：  "+sClipName);
			}
			break;

		case PlayType.PT_JuQing:
			if(SoundEffectIndex.ContainsKey(sClipName))
			{
				CheckJuqingJisu = true;
				lgMusicPlayMag.inst.PlayThisJuQingMusic(SoundEffectIndex[sClipName]);
			}else
			{
				Debug.LogError("播放声音错误：  "+sClipName);
			}
			break;
		}
	}
	
	public void Stop(PlayType Pt)
	{
		switch(Pt)
		{
		case PlayType.PT_BG:
			lgMusicPlayMag.inst.StopMusicPlayer(1);
			break;
		case PlayType.PT_Effect:
			lgMusicPlayMag.inst.StopMusicPlayer(2);
			break;
		case PlayType.PT_JuQing:
			lgMusicPlayMag.inst.StopMusicPlayer(3);
			break;
		}
	}
	/// <summary>
	/// Clears the story flag once channel 3 has stopped playing.
	/// </summary>
	void Update()
	{
		if(CheckJuqingJisu)
		{
			if(!lgMusicPlayMag.inst.MusicIsPlay(3))
			{
				CheckJuqingJisu = false;
			}
		}
		
	}
}
