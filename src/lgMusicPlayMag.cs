/*
 * Plays background music, sound effects, story audio and a special effect through four AudioSource
 * components found on this object. Clips are loaded by name from Resources/music. The static inst
 * property finds or creates a MainGameLogic object, makes sure this component is on it, and
 * initializes it on first access. A background-music switch gates the loop and story sources, and
 * a sound switch gates effects and the special source.
 */
using UnityEngine;

public class lgMusicPlayMag : MonoBehaviour {

    public AudioSource LoopMusicPlayer; //循环背景声音
    public AudioSource MusicPlayer; //音效

    private AudioClip MusicRes;

    public bool b_hasBgMusic = true; //通用开关
    public bool b_hasSound = true; //音效开关

    private bool b_hasIni;
    private bool b_canUse;

    public AudioSource JuqingPlayer; //剧情声音
    private AudioClip JuqingMusicRes;

    public AudioSource BabyPlayer; //乖崽特殊音效
    private AudioClip BabyMusicRes;
    

    /// <summary>
    /// Unity's overloaded null check is used, so a destroyed component counts as missing and is
    /// looked up again.
    /// </summary>
    private static lgMusicPlayMag Inst = null;
    public static lgMusicPlayMag inst
    {
        get
        {
            if (!Inst)
            {
                GameObject obj = GameObject.Find("MainGameLogic");
                if (!obj)
                {
                    obj = new GameObject("MainGameLogic");
                }
                if (obj)
                {
                    Inst = obj.GetComponent<lgMusicPlayMag>();
                }
                if (!Inst)
                {
                    // Adds the component when it is missing.
                    Inst = obj.AddComponent<lgMusicPlayMag>();
                }
            }
            // This also covers a component that was found but whose Start has not run yet.
            if (!Inst.b_hasIni)
            {
                Inst.IniMusicPlayMag();
            }
            return Inst;
        }
    }
    void Start()
    {
        IniMusicPlayMag();
    }

    /// <summary>
    /// The AudioSource order on the GameObject sets the roles: the first is loop, the second
    /// effects, the third story, and the fourth the special source. b_canUse becomes true only when
    /// more than one source is present.
    /// </summary>
    void IniMusicPlayMag()
    {
        b_hasIni = true;
        AudioSource[] Ss = this.gameObject.GetComponents<AudioSource>();
        if (Ss.Length > 1)
        {
            LoopMusicPlayer = Ss[0];
            MusicPlayer = Ss[1];
            JuqingPlayer = Ss[2];
            BabyPlayer = Ss[3];

            LoopMusicPlayer.loop = true;
            MusicPlayer.loop = false;
            b_canUse = true;

            JuqingPlayer.loop = false;
            JuqingPlayer.volume = 1.0f;

            BabyPlayer.loop = false;
            BabyPlayer.volume = 1.0f;
        }
    }

    //播放某个背景音乐（名字）
    public bool PlayThisMusic(string Name)
    {
        return PlayThisMusic(Name, false);
    }

    /// <summary>
    /// Returns false only when the clip or a player is missing. When the matching switch is off,
    /// nothing plays but the method still returns true.
    /// </summary>
    public bool PlayThisMusic(string Name, bool loop)
    {
        if (!b_canUse)
        {
            IniMusicPlayMag();
        }
        MusicRes = (AudioClip)Resources.Load("music/" + Name, typeof(AudioClip));
        if (MusicRes == null || MusicPlayer == null || LoopMusicPlayer == null)
        {
            return false;
        }
        if (loop)
        {
            // Any current loop is stopped even if background music is switched off, so turning the
            // switch off and then calling this silences the loop.
            if (LoopMusicPlayer.isPlaying)
            {
                LoopMusicPlayer.Stop();
            }
            if (b_hasBgMusic)
            {
                LoopMusicPlayer.clip = MusicRes;
                LoopMusicPlayer.Play();
            }
        }
        else
        {
            if (b_hasSound)
            {
                // PlayOneShot lets effects overlap rather than replacing one another.
                MusicPlayer.PlayOneShot(MusicRes);
            }
        }

        // PlayOneShot leaves the clip unassigned; StopMusic checks the source itself, not
        // MusicRes, to stop the effects source.
        MusicRes = null;
        return true;
    }

    //播放某个剧情背景音乐（名字）
    public bool PlayThisJuQingMusic(string Name)
    {
        if (!b_canUse)
        {
            IniMusicPlayMag();
        }
        // The previous story clip is unloaded from memory before a new one is loaded, so only one
        // story clip stays resident.
        if (JuqingPlayer.clip != null)
        {
            Resources.UnloadAsset(JuqingPlayer.clip);
            JuqingPlayer.clip = null;
            System.GC.Collect();
        }

        JuqingMusicRes = (AudioClip)Resources.Load("music/" + Name, typeof(AudioClip));
        if (JuqingMusicRes == null || JuqingPlayer == null)
        {
            return false;
        }
        if (JuqingPlayer.isPlaying)
        {
            JuqingPlayer.Stop();
        }
        if (b_hasBgMusic)
        {
            JuqingPlayer.clip = JuqingMusicRes;
            JuqingPlayer.Play();
        }

        JuqingMusicRes = null;
        return true;
    }

    //播放某个乖崽特殊音效（名字）
    public bool PlayThisBabyMusic(string Name)
    {
        if (!b_canUse)
        {
            IniMusicPlayMag();
        }
        // Like the story player, the previous special clip is unloaded first. This source is gated
        // by the sound switch, not the music switch.
        if (BabyPlayer.clip != null)
        {
            Resources.UnloadAsset(BabyPlayer.clip);
            BabyPlayer.clip = null;
            System.GC.Collect();
        }

        BabyMusicRes = (AudioClip)Resources.Load("music/" + Name, typeof(AudioClip));
        if (BabyMusicRes == null || BabyPlayer == null)
        {
            return false;
        }
        if (BabyPlayer.isPlaying)
        {
            BabyPlayer.Stop();
        }
        if (b_hasSound)
        {
            BabyPlayer.clip = BabyMusicRes;
            BabyPlayer.Play();
        }

        BabyMusicRes = null;
        return true;
    }

    //停止播放当前音乐
    public void StopMusic()
    {
        // This stops only the effects and story sources. The loop and special sources keep
        // playing.
        if (MusicPlayer != null)
        {
            MusicPlayer.Stop();
            MusicRes = null;
        }
        if (JuqingPlayer != null)
        {
            JuqingPlayer.Stop();
            JuqingMusicRes = null;
        }
    }

    //停止播放当前循环音乐
    public bool StopMusicPlayer()
    {
        return StopMusicPlayer(0);
    }

    /// <summary>
    /// all is 0 to stop loop, effects and story together; 1 for loop only; 2 for effects only; and
    /// 3 for story only. Any other value stops nothing, and the method always returns true.
    /// </summary>
    public bool StopMusicPlayer(int all)
    {
        if (!b_canUse)
        {
            IniMusicPlayMag();
        }
        if (all == 0)
        {
            LoopMusicPlayer.Stop();
            MusicPlayer.Stop();
            JuqingPlayer.Stop();
        }
        else if (all == 1)
        {
            LoopMusicPlayer.Stop();
        }
        else if (all == 2)
        {
            MusicPlayer.Stop();
        }
        if (all == 3)
        {
            JuqingPlayer.Stop();
        }
        return true;
    }

    //是否正在播放
    public bool MusicIsPlay(int id)
    {
        // id 1 is the loop source, 2 is effects, and 3 is story. Any other id reports false.
        bool IsPlay = false;
        if (id == 1)
        {
            IsPlay = LoopMusicPlayer.isPlaying;
        }
        if (id == 2)
        {
            IsPlay = MusicPlayer.isPlaying;
        }
        if (id == 3)
        {
            IsPlay = JuqingPlayer.isPlaying;
        }

        return IsPlay;
    }

    //设置循环音量
    public void SetLoopMusicVolume(float Volume)
    {
        LoopMusicPlayer.volume = Volume;
    }
}
