// Stand-in host side: data folders and blank art assets for the Unity stand-ins (the Unity engine is not available here).
using System;
using System.IO;
using UnityEngine;

namespace StandIn
{
    public static partial class Engine
    {
        /// <summary>Sets Application.persistentDataPath (created if missing) and dataPath (streamingAssetsPath = dataPath + "/StreamingAssets").</summary>
        public static void SetDataFolders(string persistentDataPath, string dataPath)
        {
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            Application.dataPath = dataPath;
        }

        /// <summary>A blank art asset of that name (Sprite, Texture2D, Texture, RenderTexture, AudioClip, Material), or null for other types.</summary>
        public static UnityEngine.Object BlankAsset(Type type, string name)
        {
            UnityEngine.Object asset;
            if (type == typeof(Sprite))
            {
                asset = new Sprite();
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                asset = new Texture2D(Sprite.BlankSize, Sprite.BlankSize);
            }
            else if (type == typeof(RenderTexture))
            {
                asset = new RenderTexture(Sprite.BlankSize, Sprite.BlankSize, 0);
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip();
            }
            else if (type == typeof(Material))
            {
                asset = new Material((Shader)null);
            }
            else
            {
                return null;
            }
            asset.name = name;
            return asset;
        }
    }
}
