// The engine's part of the start, shared by the start command and the tests: data folders, the local
// stand-in server, the prefab rule and the scene object that carries Game.GameManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class GameHost
    {
        static LocalServer s_Server;

        /// <summary>The local server standing in for the time and resource servers.</summary>
        public static LocalServer Server => s_Server;

        /// <summary>The program's assembly (src/).</summary>
        public static readonly Assembly Program = typeof(Game.GameManager).Assembly;

        /// <summary>The folder of the shipped data (Assets/), copied beside the binaries.</summary>
        public static string DataPath => Path.Combine(AppContext.BaseDirectory, "Assets");

        /// <summary>
        /// Lays the engine's side anew: an empty scene, its own data folder under <paramref name="work"/>,
        /// the local server (serving <paramref name="work"/>/server as the resource server) and the prefab rule.
        /// </summary>
        public static void Prepare(string work)
        {
            Engine.Reset();
            Directory.CreateDirectory(Path.Combine(work, "persistent"));
            Directory.CreateDirectory(Path.Combine(work, "server"));
            Engine.SetDataFolders(Path.Combine(work, "persistent"), DataPath);
            s_Server?.Stop();
            s_Server = LocalServer.Start(Path.Combine(work, "server"));
            LocalServer.UseAsProxy(s_Server);
            Engine.PrefabFactory = MakePrefab;
            // A new process runs HttpRequestManager's static constructor again; in this one its object is made anew.
            if (HttpRequestManager.Instance == null)
            {
                HttpRequestManager.Instance = new GameObject("HttpRequestManager").AddComponent<HttpRequestManager>();
            }
        }

        /// <summary>Builds the start scene and lets the engine run its first frame: Game.GameManager's Awake.</summary>
        public static Game.GameManager StartScene()
        {
            GameObject gameRoot = new GameObject("GameRoot");
            GameObject platformRoot = new GameObject("PlatformRoot");
            GameObject uiRoot = UnityEngine.Object.Instantiate(MakePrefab("startprefabs", "UIRoot"), platformRoot.transform);
            uiRoot.name = "UIRoot";

            GameObject go = new GameObject("GameManager");
            go.SetActive(false);
            Game.GameManager gm = go.AddComponent<Game.GameManager>();
            gm.m_GameRoot = gameRoot.transform;
            gm.m_PlatformRoot = platformRoot.transform;
            go.SetActive(true);
            return gm;
        }

        /// <summary>Runs frames until the first catalogue game's (BelnoLor's) start window is open.</summary>
        public static bool RunUntilStartWindow(int maxFrames = 3000)
        {
            return Engine.RunUntil(() => belnolor.WindowManager.Instance != null
                && belnolor.WindowManager.Instance.GetWindow<belnolor.Window_Start>(belnolor.WindowName.Window_Start) != null, maxFrames);
        }

        /// <summary>
        /// The prefab rule, in one place: a prefab named N in a game's bundle carries the program's component
        /// class N of that game's namespace (the hub's for start*, any game's for Resources), else the global
        /// class N. Trailing digits name a second prefab of a class (Window_Store1), TeGong's scenes are
        /// "G2_" + the class, and a few prefabs carry a class of another name (Aliases). A scene with no
        /// class of its own carries the game's MissionBase. Every root carries a RectTransform, a CanvasGroup
        /// and a Button, every object under it an Image, as the UI's prefabs do.
        /// </summary>
        public static GameObject MakePrefab(string bundle, string name)
        {
            string[] ns = bundle.StartsWith("belnolor") ? new[] { "belnolor" }
                : bundle.StartsWith("hc_") ? new[] { "Scrpts.Game01" }
                : bundle.StartsWith("tg_") ? new[] { "Game02" }
                : bundle == "Resources" ? new[] { "Game", "belnolor", "Game02", "Scrpts.Game01" } : new[] { "Game" };
            string cls = Aliases.TryGetValue(name, out string alias) ? alias
                : name.StartsWith("G2_") ? name.Substring(3) : name;
            Type type = FindType(ns, cls) ?? FindType(ns, cls.TrimEnd("0123456789".ToCharArray()))
                ?? (cls.StartsWith("Mission") ? FindType(ns, "MissionBase") : null);
            Type[] parts = type != null && type.Name == "UIRoot"
                ? new[] { type, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster) }
                : new[] { typeof(RectTransform), typeof(CanvasGroup), typeof(Button), type };
            Engine.BlankParts = new[] { typeof(Image) };
            Engine.BlankArrayLength = 12;
            GameObject prefab = Engine.BlankPrefab(name, parts.Where(t => t != null).ToArray());
            foreach (MonoBehaviour c in prefab.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (Parts.TryGetValue(c.GetType().Name, out Action<MonoBehaviour> add))
                {
                    add(c);
                }
                // A lock's triggers are buttons.
                if (c.GetType().GetField("m_Triggers")?.GetValue(c) is Image[] triggers)
                {
                    foreach (Image t in triggers.Where(t => t != null && t.GetComponent<Button>() == null))
                    {
                        t.gameObject.AddComponent<Button>();
                    }
                }
                // A part's field of a mission's type points at the open mission it stands in.
                foreach (FieldInfo f in c.GetType().GetFields().Where(f => typeof(Game02.MissionBase).IsAssignableFrom(f.FieldType)))
                {
                    if (Game02.GameManager.Instance != null && f.FieldType.IsInstanceOfType(Game02.MissionManager.Instance.m_MissionNow))
                    {
                        f.SetValue(c, Game02.MissionManager.Instance.m_MissionNow);
                    }
                }
            }
            return prefab;
        }

        // What the scene files give beyond the blank fields: children the code finds by name, the class a
        // template carries, the products' ids, components the code looks up on an object it holds.
        static readonly Dictionary<string, Action<MonoBehaviour>> Parts = new Dictionary<string, Action<MonoBehaviour>>
        {
            { "GameLoading", c => { c.gameObject.AddComponent<CanvasGroup>(); Child(c.transform, "ProgressBar", typeof(ProgressBar)); } },
            { "StoreItem", c => { c.gameObject.AddComponent<Button>(); foreach (string n in new[] { "NumText", "MoneyText", "NumText2", "FirstBuyObj/Image (2)/Text" }) Child(c.transform, n, typeof(Text)); } },
            { "Window_Store", c => { if (c is Game.Window_Store w) for (int i = 0; i < w.m_StoreItems.Length; i++) w.m_StoreItems[i].m_ID = i + 1; } },
            { "Window_Select", c => { GameObject item = Engine.BlankPrefab("GameItem", typeof(RectTransform), typeof(Button), typeof(GameItem)); item.transform.SetParent(c.transform, false); ((Game.Window_Select)c).m_GameItem = item; } },
            { "Guide", c => { foreach (RectTransform f in new[] { ((Game.Guide)c).m_FingerTrans, ((Game.Guide)c).fingerInterval }) f.GetComponent<Image>().raycastTarget = false; } },
            { "Window_AlreadyBuyTip", c => { Child(c.transform, "TipsPanel", null); Child(c.transform, "FirstBuyPanel", null); if (c is Scrpts.Game01.Window_AlreadyBuyTip h) h.m_TipImage.gameObject.AddComponent<AspectRatioFitter>(); } },
            { "UIRoot", c => { if (c is belnolor.UIRoot) foreach (Type t in new[] { typeof(Camera), typeof(belnolor.TransitionManager) }) Child(c.transform, "UICamera", t); if (c is Game02.UIRoot g) g.m_PopPanel.gameObject.AddComponent<RectMask2D>(); if (c is Scrpts.Game01.UIRoot h) h.m_PopPanel.gameObject.AddComponent<RectMask2D>(); } },
            { "Window_Bag", c => { if (c is Game02.Window_Bag b) { b.m_VerticalTrans.gameObject.AddComponent<VerticalLayoutGroup>(); b.m_BagItemPrefab = Engine.BlankPrefab("BagItem", typeof(RectTransform), typeof(Game02.BagItem)); b.m_BagItemPrefab.transform.SetParent(c.transform, false); } } },
            { "LightingPanel", c => { GameObject room = Engine.BlankPrefab("m_MyDarkRoom", typeof(RectTransform), typeof(Game02.FixLighting)); room.transform.SetParent(c.transform, false); ((Game02.LightingPanel)c).m_MyDarkRoom = room; } },
            { "PCM15Game", c => ((Game02.PCM15Game)c).m_chunkObject = Engine.BlankPrefab("m_chunkObject", typeof(RectTransform), typeof(Image), typeof(Game02.PCMChunkObject)) },
            { "LockMazeBase", c => ((Game02.LockMazeBase)c).m_SetTrigger.gameObject.AddComponent<Button>() },
            { "Knife", c => c.gameObject.AddComponent<Image>() },
            { "Feather", c => c.gameObject.AddComponent<Image>() },
        };

        // The child at that path (made if missing), carrying that component.
        static void Child(Transform parent, string path, Type component)
        {
            foreach (string n in path.Split('/'))
            {
                Transform next = parent.Find(n);
                if (next == null)
                {
                    next = new GameObject(n, typeof(RectTransform)).transform;
                    next.SetParent(parent, false);
                }
                parent = next;
            }
            if (component != null && parent.GetComponent(component) == null)
            {
                parent.gameObject.AddComponent(component);
            }
        }

        static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>
        {
            { "Drak", "HX_Drak" }, { "XXYNormal", "ChXXYNormal" }, { "XXYDemon", "ChXXYDemon" }, { "BaiHu", "ChBaiHu" },
        };

        static Type FindType(string[] ns, string name)
        {
            foreach (string n in ns)
            {
                Type t = Program.GetType(n + "." + name);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    return t;
                }
            }
            Type g = Program.GetType(name);
            return g != null && typeof(Component).IsAssignableFrom(g) ? g : null;
        }
    }
}
