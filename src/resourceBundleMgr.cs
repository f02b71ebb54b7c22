/*
 * Hands out GameObject prefabs either through Unity's Resources folder or from AssetBundle files
 * on disk, switched by isUseResource. In bundle mode, createObjectFromAssetBundle reuses a
 * recorded bundle by name or creates and records a new one, and counts each instantiated copy.
 * removeBundle destroys a copy and lowers that count, unloading the bundle at zero. clearBundle
 * unloads every recorded bundle at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class resourceBundleMgr{
    public bool isUseResource = true;
    public static resourceBundleMgr inst = null;
    /// <summary>
    /// Creates the single instance on first access; inst is public, so it can also be assigned
    /// directly.
    /// </summary>
    public static resourceBundleMgr myInst
    {
        get { 
            if (inst == null)
            {
                inst = new resourceBundleMgr();
            }
            return inst;
        }
    }
    /// <summary>
    /// One loaded bundle, its lookup name, and how many instantiated copies are counted as in use.
    /// </summary>
    private class resAsset
    {
        public AssetBundle bd;
        public Object inse;
        public string name;
        public int useCount;
    }
    private List<resAsset> bundleList = new List<resAsset>();
    /// <summary>
    /// Raises the count of every entry whose name matches; with no match nothing changes.
    /// </summary>
    public void addAssetBundle(string name)
    {
        resAsset tmpB = null;
        for (int i = 0; i < bundleList.Count; i++)
        {
            tmpB = bundleList[i];
            if (tmpB.name == name )
            {
                tmpB.useCount ++;
            }
        }
    }
    public GameObject createObjectFromAssetBundle(string path,string name,bool getInstCopy)
    {
        GameObject tmp = null;
        if (isUseResource)
        {
            // Strips as many leading characters as this prefix has, then loads root+name; e.g.
            // path "/ResourcesBundles/ui/" and name "btn" loads "ui/btn". A path shorter than the
            // prefix makes Remove throw.
            string tmpResourcePath = "/ResourcesBundles/";
            int idx = (path.Length - tmpResourcePath.Length);
            string root = path.Remove(0, tmpResourcePath.Length);
            tmp = Resources.Load(root+name, typeof(GameObject)) as GameObject;
            if (tmp != null&&getInstCopy)
            {
                tmp = Object.Instantiate(tmp) as GameObject;
            }
            return tmp;
        }
        else
        {
            resAsset tmpB = null;
            //查找是否已经载入
            for (int i = 0; i < bundleList.Count; )
            {
                tmpB = bundleList[i];
                if (tmpB.name == name)
                {
                    Object[] go = tmpB.bd.LoadAll(typeof(GameObject));
                    for (int index = 0; index < go.Length; index++)
                    {
                        GameObject g = (GameObject)go[index];
                        // A match needs the object name to equal name and a child named "lbi";
                        // otherwise tmp stays null.
                        if (g.name == name && g.transform.FindChild("lbi") != null)
                        {
                            tmp = g;
                            break;
                        }
                    }

                    // Only instantiated copies raise the count; returning the shared prefab leaves
                    // it unchanged.
                    if (tmp != null && getInstCopy)
                    {
                        tmp = Object.Instantiate(tmp) as GameObject;
                        tmpB.useCount++;
                    }                   
                    return tmp;
                }
                else
                {
                    if (tmpB.useCount < 1)//清除无人引用的bundle
                    {
                        tmpB.bd.Unload(true);
                        bundleList.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            //如果没有查到，则创建新的AssetBundle
            string tmpN = path + name;
            // e.g. path "/b/" and name "x" reads dataPath + "/b/x.unity3d".
            AssetBundle bundle = AssetBundle.CreateFromFile(Application.dataPath + tmpN + ".unity3d");
            if (bundle != null)
            {

                Object[] go = bundle.LoadAll(typeof(GameObject));
                for (int index = 0; index < go.Length; index++)
                {
                    GameObject g = (GameObject)go[index];
                    if (g.name == name && g.transform.FindChild("lbi") != null)
                    {
                        tmp = g;
                        break;
                    }
                }

                resAsset resource = new resAsset();
                resource.bd = bundle;
                resource.inse = null;
                resource.name = name;
                // A new entry starts at 1 only if a copy was made, else at 0, so a later search
                // for another name unloads it.
                if (tmp != null && getInstCopy)
                {
                    tmp = Object.Instantiate(tmp) as GameObject;
                    resource.useCount = 1;
                }
                else
                {
                    resource.useCount = 0;
                }
                bundleList.Add(resource);
            }
            return tmp;
        }
    }
    /// <summary>
    /// In bundle mode go is destroyed only when name matches a recorded entry.
    /// </summary>
    public void removeBundle(string name,GameObject go)
    {
        if (isUseResource)
        {
            Object.Destroy(go);
        }
        else
        {
            resAsset tmpB = null;
            //查找是否已经载入
            for (int i = 0; i < bundleList.Count; i++)
            {
                tmpB = bundleList[i];
                if (tmpB.name == name)
                {
                    Object.Destroy(go);
                    tmpB.useCount--;
                    if (tmpB.useCount < 1)
                    {
                        tmpB.bd.Unload(true);
                        bundleList.RemoveAt(i);
                    }
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Unloads every bundle whatever its count, then empties the list; does nothing in Resources
    /// mode.
    /// </summary>
    public void clearBundle()
    {
        if (isUseResource)
        {
            return;
        }
        resAsset tmpB = null;
        for (int i = 0; i < bundleList.Count; i++)
        {
            tmpB = bundleList[i];
            tmpB.useCount = 0;
            tmpB.bd.Unload(true);
        }
        bundleList.Clear();
    }
}
