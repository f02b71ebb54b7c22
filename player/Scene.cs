// The Unity player's scene data, as far as the client reads it: which scripts the start scene's
// objects and the prefabs the code instantiates carry. Their references are set by Program.Wire;
// every other scene or prefab object is made by the engine stand-in on first use.
using System.Collections.Generic;

namespace Player
{
    public static class Scene
    {
        public class Entry
        {
            public string Path;
            public string[] Scripts;
            public bool Active = true;
        }

        // Scene objects in load order: MainGameLogic (clientTest) first, as the scripts' Awake look it
        // up; UIMgr shows one panel at a time once the client runs.
        public static readonly List<Entry> Objects = new List<Entry>
        {
            new Entry { Path = "MainGameLogic", Scripts = new[] { "clientTest" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_SelAvatar", Scripts = new[] { "selRolePack" } },
            new Entry { Path = "UI Root (2D)/UI_Panle_Index", Scripts = new[] { "UIIndexPanelLogic", "accInfoMgr" } },
            new Entry { Path = "UI Root (2D)", Scripts = new[] { "UIMgr", "UICollector", "ChangeBackground", "SoundMag" } },
            new Entry { Path = "sdk_fs", Scripts = new[] { "yj_sdk" } },
        };

        /// <summary>Whether a script of this type stands on one of the scene objects above.</summary>
        public static bool Holds(System.Type t)
        {
            foreach (Entry e in Objects)
                foreach (string s in e.Scripts)
                    if (s == t.Name) return true;
            return false;
        }

        // Prefabs the code loads with Resources.Load and instantiates, expecting these scripts' Awake
        // (Loading.Ins and NoticeMsg.Ins instantiate "UI/UI_Notice (2D)").
        public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
        {
            { "UI/UI_Notice (2D)", new[] { "Loading", "NoticeMsg" } },
        };
    }
}
