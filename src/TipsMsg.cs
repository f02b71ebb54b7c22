/*
 * Returns the text for a key from a comma-separated settings file loaded by Resources under
 * Settings, caching one file's entries at a time in static fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class TipsMsg : MonoBehaviour
{

    static string sReadLine;
    static Dictionary<string, string> TipMsg = new Dictionary<string, string>();
    static string sLoadedName;

    void Start()
    {
    }



    public static string GetTipsString(string TipsName, string sKey)
    {
        // Loads the file on the first call, and reloads when TipsName differs from the file
        // currently held.
        if (TipMsg.Count == 0 || sLoadedName != TipsName)
        {
            TipMsg.Clear();
            sLoadedName = TipsName;
            Object temp = Resources.Load("Settings/" + TipsName);
            sReadLine = temp.ToString();
            // Splitting on both CR and LF leaves empty strings between the two characters of CRLF
            // line endings; the check below skips them.
            string[] lines = sReadLine.Split('\r', '\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i] != System.String.Empty)
                {
                    // Only the first two fields count, so a,b,c stores key a with value b. A line
                    // without a comma, or a key seen twice, makes this step throw.
                    string[] g = lines[i].Split(',');
                    TipMsg.Add(g[0], g[1]);
                }
            }
        }

        // An unknown key returns an empty string.
        if (TipMsg.ContainsKey(sKey))
            return TipMsg[sKey];
        else
            return string.Empty;
    }


    void Update()
    {
    }
}
