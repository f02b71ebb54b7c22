/*
 * Defines data types for role combat display: action groups parsed from config strings, damage
 * records with a base part and an extra part, a fixed-size property list, and camp relation
 * records. setSatQun holds the only parsing logic. The other types just hold values set by their
 * constructors or field initializers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace xdRolePropSpc
{
    /// <summary>
    ///     行为动作类型,进入战场 死亡
    /// </summary>
    public class exmodeSetActTyp
    {
        public string playAnimName;
        public List<float> playPotList = new List<float>(0);
        public List<string> playFxList = new List<string>(0);
        public List<int> playFxIdx = new List<int>(0);
    }
    public class exmodeSetActQunTyp
    {
        public bool useRoot3 = false;// 使用第三根骨头动作
        public bool playFirst = true;// 一开始播放动作
        public List<exmodeSetActTyp> qun = new List<exmodeSetActTyp>(0);
        public float minTime = 0.8f;// 最小时间
        public float maxTime = 1.2f;// 最大时间
        /// <summary>
        /// Returns null for a null or empty array, and skips entries that are null or at most two
        /// characters long. Each remaining entry is split on commas: the first field is the
        /// animation name, and the rest cycle in triples of effect name, effect index and time
        /// point. For example, "atk,fxA,2,0.5,fxB,3,1.25" gives effects [fxA, fxB], indices [2, 3]
        /// and points [0.5, 1.25].
        /// </summary>
        public static exmodeSetActQunTyp setSatQun(string[] _playInfo)
        {
            if (_playInfo != null && _playInfo.Length >= 1)
            {

                exmodeSetActQunTyp t = new exmodeSetActQunTyp();
                // Every group built here has useRoot3 set, unlike the false field default;
                // playFirst, minTime and maxTime keep their defaults.
                t.useRoot3 = true;
                for (int i = 0; i < _playInfo.Length; i++)
                {
                    if (_playInfo[i] != null && _playInfo[i].Length > 2)
                    {
                        exmodeSetActTyp it = new exmodeSetActTyp();
                        t.qun.Add(it);
                        string[] fields = _playInfo[i].Split(',');
                        it.playAnimName = fields[0];
                        int colIdx = 0;
                        for (int j = 1; j < fields.Length; j++)
                        {
                            switch (colIdx)
                            {
                                case 0:
                                    it.playFxList.Add(fields[j]);
                                    break;
                                case 1:
                                    // int.Parse throws FormatException for a non-integer index. A
                                    // trailing incomplete triple leaves the three lists with
                                    // different lengths.
                                    it.playFxIdx.Add(int.Parse(fields[j]));
                                    break;
                                case 2:
                                    // Invariant culture keeps "0.5" parsing as one half even where
                                    // the locale uses a comma as decimal separator.
                                    it.playPotList.Add(float.Parse(fields[j], System.Globalization.CultureInfo.InvariantCulture));
                                    break;
                            }
                            colIdx++;
                            if (colIdx > 2)
                            {
                                colIdx = 0;
                            }
                        }
                    }
                }
                return t;
            }
            return null;
        }

    }

    public  struct xdDamageInfo
    {
        /// <summary>
        /// def holds zero damage of normal type and physical attack type.
        /// </summary>
        public static xdDamageInfo def = new xdDamageInfo(0, xdDamageTyp.normal, xdDamageAttackTyp.physical);
        public float damage;
        public xdDamageTyp type;
        public xdDamageTyp type2;
        public xdDamageAttackTyp attackType;

        /// <summary>
        /// type2 starts equal to type, and only later assignments can make them differ.
        /// </summary>
        public xdDamageInfo(float a, xdDamageTyp b, xdDamageAttackTyp c)
        {
            damage = a;
            type = b;
            type2 = b;
            attackType = c;
        }

    }
    /// <summary>
    ///     头顶飘字人物eff_hd总类型
    /// </summary>
    public class xdDamageInfoAndEx
    {
        /// <summary>
        /// Because xdDamageInfo is a struct, each field gets its own copy of def, so changing
        /// baseDi never alters exDi or the static def.
        /// </summary>
        public xdDamageInfo baseDi = xdDamageInfo.def;
        public xdDamageInfo exDi = xdDamageInfo.def;
    }

    /// <summary>
    ///     角色属性
    /// </summary>
    public  class xdRoleProp
    {
        public string name = "defProp";
        public List<double> propList = new List<double>(0);
        public xdRoleProp()
        {
            // Always creates 41 slots, all zero.
            int len = 41;
            for (int i = 0; i < len; i++)
            {
                propList.Add(0);
            }
        }
        /// <summary>
        /// Fills slot i with i + addJiami; for example, addJiami 0.5 gives 0.5, 1.5, …, 40.5.
        /// </summary>
        public xdRoleProp(float addJiami)
        {
            int len = 41;
            for (int i = 0; i < len; i++)
            {
                propList.Add(i + addJiami);
            }
        }

    }
    /// <summary>
    ///     阵营阵营类型 
    /// </summary>
    public  class xdRoleCampTyp
    {
        public int campId;
        public enuXdCampState state;
        public xdRoleCampTyp(int _campId, enuXdCampState _state)
        {
            campId = _campId;
            state = _state;
        }
    }
    /// <summary>
    ///     阵营类 
    /// </summary>
    public  class xdCampCls
    {
        /// <summary>
        /// No camp: a role keeps it until setRoleCamp, and checkTargetRelative reports
        /// enuXdCampState.normal for it.
        /// </summary>
        public static xdCampCls normal = null;
        public int campId;
        public List<xdRoleCampTyp> relativeList = new List<xdRoleCampTyp>(0);
    }

    /// <summary>
    ///     阵营的探测器
    /// </summary>
    public  class xdRoleExplorer
    {
        public xdRoleExplorer() { }
        public static bool g_Explorer = false;
    }
}
