/*
 * Holds the shared table of localized texts and hands them out by key. One lazily created instance
 * loads a tab-separated resource for the chosen Language into Cells when start() runs. It answers
 * lookups from Cells or, in test mode, from TestCells, and update() triggers the shared string
 * store once a table has entries. Label components add themselves to InitScripts, and
 * InitLanguage123 asks each of them to refill its labels, so the table should be loaded before
 * that call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Multiplex_Language_Control {

    /// <summary>
    /// When true, lookups use TestCells instead of Cells.
    /// </summary>
    public bool TestLanguage=false;
    /// <summary>
    /// 多语言id
    /// </summary>
    public Language_Type Language;
    
    bool Init;
    /// <summary>
    /// Set once the string store has been initialized, so update() triggers it only one time.
    /// </summary>
    bool Init_L=false;
    string[] FirstLine=new string[0];


    private static Multiplex_Language_Control _Ins = null;
    public static Multiplex_Language_Control Ins
    {
        get
        {
            if (_Ins == null)
            {
                _Ins = new Multiplex_Language_Control();
            }
            return _Ins;
        }
    }
    public List<Multiplex_Control> InitScripts = new List<Multiplex_Control>();
    public Dictionary<string, string> Cells=new Dictionary<string,string>();
    public Dictionary<string, string> TestCells = new Dictionary<string, string>();
    int Language_Id = -1;

    private void InitLanguage()
    {
        // The enum value's name becomes the resource suffix, so Language must be chosen before
        // start(); the asset must exist, because Load yields null otherwise.
        Object LanguageObject =Resources.Load("Settings/Multiplex_Language_"+ Language);
        string filetext = LanguageObject.ToString();
        // Splitting on both CR and LF leaves empty entries between CRLF pairs; those fail the
        // check below and are skipped.
        string[] fileLines = filetext.Split(new char[] { '\n', '\r' });

        for (int j = 0; j < fileLines.Length; j++)
        {
            string[] tempKey_Value = fileLines[j].Split(new char[] { '\t' });
            // A line needs a non-empty key and value separated by a tab; extra columns are
            // ignored, so "Panel_Login1\tOK\tx" stores "OK".
            if (tempKey_Value.Length > 1 && tempKey_Value[0] != string.Empty && tempKey_Value[1] != string.Empty )
            {
                // Add throws on a repeated key, so a duplicate key in the file or a second start()
                // stops the load.
                Cells.Add(tempKey_Value[0], tempKey_Value[1]);
            }
        }
    }
    /// <summary>
    /// Adds one entry at run time; as with the file load, a key already present throws.
    /// </summary>
    public void InitMultiLanguage(string _key,string _msg)
    {
        Cells.Add(_key, _msg);
    }
    public void InitTestMultiLangeage(string _key1, string _key2)
    {
        TestCells.Add(_key1, _key2);
    }
    public string GetLanguage_ByKey(string Key)
    {
        if (TestLanguage == false)
        {
            // An empty table is treated the same as a missing key.
            if ((Cells.Count > 0 && Cells.ContainsKey(Key)))
            {
                return Cells[Key];
            }
            else
            {
                Debug.LogError("数据库未配,key@" + Key);
                // A miss logs an error and returns a fixed marker ending in "@" and the key, so
                // the label shows which key is absent.
                return "数据库未配@" + Key;
            }
        }
        else
        {
            if (TestCells.Count > 0 && TestCells.ContainsKey(Key))
            {
                return TestCells[Key];
            }
            else
            {
                Debug.LogError("数据库未配,key@" + Key);
                return "数据库未配@" + Key;
            }

        }
    }

    public void start()
    {
        InitLanguage();
    }
    bool test=false;
    public void update()
    {
        // Cells is checked first, so if it has entries the trigger fires even in test mode.
        if(Cells.Count>0 && Init_L==false)
        {
            UIStringMag.inst.InitMultiLanguage();
            Init_L=true;
        }
        else if(TestLanguage==true)
        {
            if(TestCells.Count>0 && Init_L==false)
            {
                UIStringMag.inst.InitMultiLanguage();
                Init_L=true;
            }
        }
       
    }
    public void InitLanguage123()
    {
        // Calls components in registration order; a component that registers after this call is
        // filled only on the next call.
        for (int i = 0; i < InitScripts.Count;i++ )
        {
            InitScripts[i].InitLanguage();
        }
    }
}
