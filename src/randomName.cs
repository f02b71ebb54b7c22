/*
 * Serves random name parts and a banned-word filter from text resources that are loaded into
 * static collections. Init reads the banned words, separated by '、', into BanWords and records the
 * first character of each word in FirstBanWords. It then fills the two name lists from
 * line-separated resources. Each collection is loaded only while it is empty, so repeated calls
 * add no duplicates. The two name getters need Init to have run, while the two check methods call
 * Init themselves when BanWords is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class randomName  {

    /// <summary>
    /// FirstBanWords holds the first character of every non-empty banned word, so a scan can jump
    /// to positions where a banned word could start before testing longer substrings. BanWords
    /// holds the whole words. Only the keys are used; every value is true.
    /// </summary>
    static Dictionary<string, bool> FirstBanWords = new Dictionary<string, bool>();
    static Dictionary<string, bool> BanWords = new Dictionary<string, bool>();


    /// <summary>
    /// Entries are the non-empty lines of their resources, picked by index in the two getters.
    /// </summary>
    static List<string> lsFirstName = new List<string>();
    static List<string> lsSecondName = new List<string>();

    static string sBanWords;

    static string sFirstName;
    static string sSecondName;

    /// <summary>
    /// 初始化
    /// </summary>
    static public void Init()
    {
        //禁用词
        if (BanWords.Count == 0)
        {
            Object resObj = Resources.Load("Settings/banwords");
            sBanWords = resObj.ToString();
            // Splitting on '、' turns a text like 'ab、cd' into the keys 'ab' and 'cd', and adds 'a'
            // and 'c' to FirstBanWords.
            string[] words = sBanWords.Split('、');
            string oneWord = string.Empty;
            for (int i = 0; i < words.Length; i++)
            {
                // Repeated words in the resource are skipped, since Dictionary.Add throws on a
                // duplicate key.
                if (!BanWords.ContainsKey(words[i]))
                {
                    BanWords.Add(words[i], true);
                }
                if (words[i].Length > 0)
                {
                    oneWord = words[i].Substring(0, 1);
                    if (!FirstBanWords.ContainsKey(oneWord))
                    {
                        FirstBanWords.Add(oneWord, true);
                    }
                }
            }
        }

        //姓1
        if (lsFirstName.Count == 0)
        {
            Object resObj = Resources.Load("Settings/firstname");

            if (null != resObj)
            {
                sFirstName = resObj.ToString();
                // Splitting on both '\n' and '\r' leaves an empty piece between the two characters
                // of a Windows line break, which the check below drops, so 'A\r\nB' yields only
                // 'A' and 'B'.
                string[] words = sFirstName.Split(new char[] { '\n', '\r' });
                for (int j = 0; j < words.Length; j++)
                {
                    if (words[j] != string.Empty)
                    {
                        lsFirstName.Add(words[j]);
                    }
                }
            }
        }

        //姓2
        if (lsSecondName.Count == 0)
        {
            Object resObj = Resources.Load("Settings/secondname");

            if (null != resObj)
            {
                sSecondName = resObj.ToString();
                string[] words = sSecondName.Split(new char[] { '\n', '\r' });
                for (int k = 0; k < words.Length; k++)
                {
                    if (words[k] != string.Empty)
                    {
                        lsSecondName.Add(words[k]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 随机一个姓名
    /// </summary>
    /// <returns></returns>
    static public string GetRandomFirstName()
    {
        int nameNum = lsFirstName.Count;
        // Random.Range with int arguments excludes the upper bound, so the index is in 0..Count-1.
        // On an empty list it returns 0 and the indexer throws, so Init must have loaded a
        // non-empty resource first.
        int name1 = UnityEngine.Random.Range(0, nameNum);
        string returnName = lsFirstName[name1];
        return returnName;

    }

    /// <summary>
    /// 随机一个姓名2
    /// </summary>
    /// <returns></returns>
    static public string GetRandomSecondName()
    {
        int nameNum = lsSecondName.Count;
        int name2 = UnityEngine.Random.Range(0, nameNum);
        string returnName = lsSecondName[name2];
        return returnName;
    }

    /// <summary>
    /// 检查名字是否违禁，违禁返回true
    /// </summary>
    /// <param name="sName"></param>
    /// <returns></returns>
    static public bool CheckBanName(string sName)
    {
        if (BanWords.Count < 1)
        {
            Init();
        }

        string oneWord = string.Empty;
        for (int i = 0; i < sName.Length; i++)
        {
            // Moves i to the first position whose character starts some banned word; if none is
            // left, i keeps its value.
            for (int j = i; j < sName.Length; j++)
            {
                oneWord = sName.Substring(j, 1);
                if (FirstBanWords.ContainsKey(oneWord))
                {
                    i = j;
                    break;
                }
            }

            // Tests each substring starting at i, shortest first. With banned words 'ab' and 'cd',
            // the name 'xcdy' moves i to 1, 'c' fails and 'cd' matches, so true is returned. After
            // a failed start the outer i++ continues from the next character.
            for (int jj = i; jj < sName.Length; jj++)
            {
                oneWord = sName.Substring(i, jj - i + 1);
                if (BanWords.ContainsKey(oneWord))
                {
                    return true;
                }
            }
        }
		return false;
    }

    /// <summary>
    /// 检查不合法名字并用口口口口代替
    /// </summary>
    /// <param name="sName"></param>
    /// <returns></returns>
    static public string CheckBanName2Hao(string sName)
    {
        if (BanWords.Count < 1)
        {
            Init();
        }

        string oneWord = string.Empty;
        string replaceName = sName;
        for (int i = 0; i < sName.Length; i++)
        {
            for (int j = i; j < sName.Length; j++)
            {
                oneWord = sName.Substring(j, 1);
                if (FirstBanWords.ContainsKey(oneWord))
                {
                    i = j;
                    break;
                }
            }

            for (int jj = i; jj < sName.Length; jj++)
            {
                oneWord = sName.Substring(i, jj - i + 1);
                if (BanWords.ContainsKey(oneWord))
                {
                    string banWord = string.Empty;
                    for (int k = 0; k < oneWord.Length; k++)
                    {
                        banWord += "口";
                    }
                    // String.Replace masks every occurrence, not only this one, and the mask has
                    // the same length: with 'cd' banned, 'xcdcd' becomes 'x口口口口'.
                    replaceName = sName.Replace(oneWord, banWord);
					sName = replaceName;
					// With i at -1, the outer i++ restarts the scan at 0 on the masked string, so
					// the whole string is checked again for remaining banned words.
					i=-1;
					break;
                }
            }
        }

        // Equals the input when nothing matched.
        return replaceName;
    }

}
