// The engine's part of the start, shared by the start command and the tests: data folders, the local
// stand-in server, the prefab rule and the scene object that carries Game.GameManager.
using System;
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
            if (s_Server == null)
            {
                s_Server = LocalServer.Start(Path.Combine(work, "server"));
                Environment.SetEnvironmentVariable("http_proxy", s_Server.Url);
            }
            else
            {
                s_Server.ResourceFolder = Path.Combine(work, "server");
            }
            Engine.PrefabFactory = MakePrefab;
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

        /// <summary>
        /// The prefab rule, in one place: a prefab named N in a game's bundle carries the program's
        /// component class N of that game's namespace (the hub's for start*, then the global one), trailing
        /// digits aside (Window_Store1 is a second Window_Store prefab); the extra parts below come with it.
        /// </summary>
        public static GameObject MakePrefab(string bundle, string name)
        {
            string ns = bundle.StartsWith("belnolor") ? "belnolor"
                : bundle.StartsWith("hc_") ? "Scrpts.Game01"
                : bundle.StartsWith("tg_") ? "Game02" : "Game";
            Type type = FindType(ns, name) ?? FindType(ns, name.TrimEnd("0123456789".ToCharArray()));
            GameObject prefab = type == null
                ? Engine.BlankPrefab(name, typeof(RectTransform))
                : Engine.BlankPrefab(name, Extras(type).Prepend(type).ToArray());
            AddParts(prefab, type);
            return prefab;
        }

        static Type FindType(string ns, string name)
        {
            Type t = Program.GetType(ns + "." + name) ?? Program.GetType(name);
            return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
        }

        // Components a prefab root carries beside the class, as the scene files would give them.
        static Type[] Extras(Type type)
        {
            if (type.Name == "UIRoot")
            {
                return new[] { typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster) };
            }
            return new[] { typeof(RectTransform), typeof(CanvasGroup) };
        }

        // Children that code reaches by name rather than by a field.
        static void AddParts(GameObject prefab, Type type)
        {
        }
    }
}
