/*
 * Holds art effect records keyed by ID in one instance that Ins creates on first access. The
 * constructor is private, so Ins is the only way to reach it.
 */
using System.Collections.Generic;
using UnityEngine;

public class artEffectDB{
    private artEffectDB()
    {
        dic_artEffect = new Dictionary<int, artEffect>();
    }
    static artEffectDB _ins = null;
    public static artEffectDB Ins
    {
        get {
            if ( _ins == null)
            {
                _ins = new artEffectDB();
            }
            return _ins;
        }
    }

    Dictionary<int, artEffect> dic_artEffect;

    /// <summary>
    /// A duplicate ID returns -1 and leaves the stored entry in place; otherwise the new count
    /// comes back, such as 3 after the third distinct add.
    /// </summary>
    public int addArtEffect(artEffect art)
    {
        if(dic_artEffect.ContainsKey(art.ID))
        {
            Debug.Log("addArtEffect .....");
            return -1;
        }
        dic_artEffect.Add(art.ID, art);
        return this.dic_artEffect.Count;
    }
    
    /// <summary>
    /// Returns null rather than throwing when the id is absent.
    /// </summary>
    public artEffect getArtEffect(int id)
    {
        artEffect eff = null;
        dic_artEffect.TryGetValue(id, out eff);
        return eff;
    }

}
