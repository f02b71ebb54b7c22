/*
 * Plays battle sounds by turning messages into calls on the shared lgMusicPlayMag player.
 * IniBattleMusicMag copies that player's background-music and sound switches. On its first call
 * only, it also fills three lookup tables from the text resource Settings/MusicEveData.
 * PlayMusicMsg branches on the message type. Background and direct plays pass PlayDate straight to
 * the player, while the event, elite and boss types first map PlayDate to a music name through the
 * tables. Stop requests go to the same player.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Each value picks one branch of PlayMusicMsg. PlayNull plays nothing, PlayBg is gated by
/// b_hasBgMusic, and every other type is gated by b_hasSound.
/// </summary>
public enum BattleMusicMsgType_
{
    PlayNull = 0,
	PlayBg = 1,
	PlayThisMusic = 2,
	PlayEve = 3,
	PlayEliteAppear = 4,
	PlayBossAppear = 5,
}
public class lgBattleMusicMag 
{
    /// <summary>
    /// Limits ReadMusicEveData to one run per instance, because a second read would call
    /// Dictionary.Add with keys already present and throw.
    /// </summary>
    private bool b_hasReadEveData = false;
    public bool b_hasBgMusic = true;
    public bool b_hasSound = true;
    private Dictionary<string, string> MusicEveDataBook = new Dictionary<string, string>();  //初次加载的时候把口令文件写入到这个字典里，以便游戏中的指挥调配
    private Dictionary<string, string> EliteAppearDataBook = new Dictionary<string, string>();  //初次加载的时候把口令文件写入到这个字典里，以便游戏中的指挥调配
    private Dictionary<string, string> BossAppearDataBook = new Dictionary<string, string>();  //初次加载的时候把口令文件写入到这个字典里，以便游戏中的指挥调配
    public lgBattleMusicMag() 
    {
        
    }
    //------------------------------------------------------------
    //启动战斗音乐管理
    public void IniBattleMusicMag()
    {
        //把口令文件写入到这个字典里，以便游戏中的指挥调配
        b_hasBgMusic = lgMusicPlayMag.inst.b_hasBgMusic;
        // Both switches are copied again on every call, so calling this again picks up changes on
        // lgMusicPlayMag, while the table read below happens only once.
        b_hasSound = lgMusicPlayMag.inst.b_hasSound;
        if (b_hasReadEveData == false)
        {
            b_hasReadEveData = true;
            ReadMusicEveData();
        }
    }
    //------------------------------------------------------------
    //读取一个口令库
    public void ReadMusicEveData()
    {
        // When the resource is absent, no table is filled. ToString on the loaded asset supplies
        // the text, which for a TextAsset is its contents.
        var text = Resources.Load("Settings/MusicEveData");
        if (text == null)
        {
            return;
        }
        string strData = text.ToString();
        string[] strBoxList;
        int i;
        if (strData != string.Empty)
        {
            // Splitting on both '\r' and '\n' leaves an empty entry between the two characters of
            // each CRLF ending, and the empty check below skips those entries.
            strBoxList = strData.Split(new char[2] { '\r', '\n' });
            for (i = 0; i < strBoxList.Length; i++)
            {
                //把str拆分，=前是口令名称，=后是口令对应的音乐
                if (strBoxList[i] != string.Empty)
                {
                    // Each non-empty line must hold key=value. Only s1[1] is kept, so text after a
                    // second '=' is dropped, and a line with no '=' makes s1[1] out of range.
                    string[] s1 = strBoxList[i].Split(new char[1]{'='});
                    if (s1[0]!="BossAppear"&&s1[0]!="EliteAppear")
                    {
                        // A repeated key makes Add throw ArgumentException.
                        MusicEveDataBook.Add(s1[0], s1[1]);
                    }
                    else
                    {
                        if (s1[0]=="BossAppear")
                        {
                            // BossAppear and EliteAppear values hold key,music pairs separated by
                            // ';'. For example, BossAppear=101,a;102,b maps key 101 to a and key
                            // 102 to b. An empty piece, such as one after a trailing ';', has no
                            // s3[1] and throws.
                            string[] s2 = s1[1].Split(new char[1] { ';' });
                            for (int n = 0; n < s2.Length;n++)
                            {
                                string[] s3 = s2[n].Split(new char[1] { ',' });
                                BossAppearDataBook.Add(s3[0], s3[1]);
                            }
                        }
                        else
                        {
                            string[] s2 = s1[1].Split(new char[1] { ';' });
                            for (int n = 0; n < s2.Length; n++)
                            {
                                string[] s3 = s2[n].Split(new char[1] { ',' });
                                EliteAppearDataBook.Add(s3[0], s3[1]);
                            }
                        }
                    }
                }
            }
        }
    }
    //检查这个口令库里的关键字
    public bool CheckHasMusicKeyInElite(string key)
    {
        return EliteAppearDataBook.ContainsKey(key); 
    }

    public bool CheckHasMusicKeyInBoss(string key)
    {
        return BossAppearDataBook.ContainsKey(key);
    }

    //------------------------------------------------------------
    //音乐播放机针对这个音乐口令信息的反应
    public bool PlayMusicMsg(BattleMusicMsg_ thismsg)
    {

        // An empty PlayDate is rejected before any branch runs. PlayNull and every switched-off
        // case fall through to the final false.
        if (thismsg.PlayDate == string.Empty)
        {
            return false;
        }

        switch (thismsg.PlayType)
        {
            case BattleMusicMsgType_.PlayNull:
                break;
            case BattleMusicMsgType_.PlayBg:
                if (b_hasBgMusic)
                {
                    // Only background music passes true as the second argument to PlayThisMusic.
                    return lgMusicPlayMag.inst.PlayThisMusic(thismsg.PlayDate, true);
                }
                break;
            case BattleMusicMsgType_.PlayThisMusic:
                if (b_hasSound)
                {
                    return lgMusicPlayMag.inst.PlayThisMusic(thismsg.PlayDate);
                }
                break;
            case BattleMusicMsgType_.PlayEve:
                if (b_hasSound)
                {
                    string tThisEve=string.Empty;
                    // On a missing key, TryGetValue sets tThisEve to null, replacing the empty
                    // initial value, and that null is what reaches PlayThisMusic.
                    MusicEveDataBook.TryGetValue(thismsg.PlayDate,out tThisEve);
                    return lgMusicPlayMag.inst.PlayThisMusic(tThisEve);
                }
                break;
            case BattleMusicMsgType_.PlayEliteAppear:
                if (b_hasSound)
                {
                    string tThisEve=string.Empty;
                    EliteAppearDataBook.TryGetValue(thismsg.PlayDate,out tThisEve);
                    return lgMusicPlayMag.inst.PlayThisMusic(tThisEve);
                }
                break;
            case BattleMusicMsgType_.PlayBossAppear:
                if (b_hasSound)
                {
                    string tThisEve = string.Empty;
                    BossAppearDataBook.TryGetValue(thismsg.PlayDate, out tThisEve);
                    return lgMusicPlayMag.inst.PlayThisMusic(tThisEve);
                }
                break;
            default:
                break;
        }
        
        return false;
    }

    public bool StopMusicPlayer()
    {
        // The parameterless form stops with mode 0.
        return StopMusicPlayer(0);
    }

    //停止一段音乐
    public bool StopMusicPlayer(int all)   //0 停一下  1 全停
    {
        return lgMusicPlayMag.inst.StopMusicPlayer(all);
    }

}
