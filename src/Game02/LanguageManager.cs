using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game02
{
    /// <summary>
    /// Texts of TeGong from tg_gamedata: "LanguageText" rows [id, language 1, language 2, ...] and
    /// "ChatTexts" rows [id, language 1, ..., speaker]. Languages are numbered as GetNowLanguage
    /// gives them; a row with fewer columns gives its last text. The speakers go to
    /// GameDataManager.InitChatsManData for Window_Chat.
    /// </summary>
    public class LanguageManager : MonoBehaviour
    {
        private static LanguageManager m_Instance;
        public static LanguageManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<LanguageManager>();
                }
                return m_Instance;
            }
        }

        private Dictionary<string, string> m_TextDic = new Dictionary<string, string>();

        public void Init()
        {
            m_TextDic.Clear();
            // -1: no language chosen yet, the system language is taken and saved
            int language = GameDataManager.Language;
            if (language == -1)
            {
                language = GetNowLanguage();
                GameDataManager.Language = language;
            }

            GameDatas texts = LoadTable("LanguageText");
            for (int i = 0; i < texts.Infos.Length; i++)
            {
                string[] row = texts.Infos[i].Texts;
                m_TextDic.Add(row[0], row[Math.Min(language, row.Length - 1)]);
            }

            GameDatas chats = LoadTable("ChatTexts");
            Dictionary<string, int> chatMan = new Dictionary<string, int>();
            for (int i = 0; i < chats.Infos.Length; i++)
            {
                string[] row = chats.Infos[i].Texts;
                m_TextDic.Add(row[0], row[Math.Min(language, row.Length - 2)]);
                chatMan.Add(row[0], int.Parse(row[row.Length - 1]));
            }
            GameDataManager.InitChatsManData(chatMan);
        }

        private GameDatas LoadTable(string Name)
        {
            TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.tg_gamedata, Name);
            return JsonUtility.FromJson<GameDatas>(asset.text);
        }

        /// <summary>
        /// An unknown id is logged and gives an empty text.
        /// </summary>
        public string GetText(string id)
        {
            string str;
            if (!m_TextDic.TryGetValue(id, out str))
            {
                Debug.LogError(string.Format("ID = {0} Language Not Found", id));
                return string.Empty;
            }
            return str;
        }

        /// <summary>
        /// The text of the id names the sprite in tg_textures.
        /// </summary>
        public Sprite GetSpriteText(string id)
        {
            return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures, GetText(id));
        }

        /// <summary>
        /// Language number of the device language; unlisted languages count as English.
        /// </summary>
        public int GetNowLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return 1;
                case SystemLanguage.English:
                    return 2;
                case SystemLanguage.French:
                    return 3;
                case SystemLanguage.Russian:
                    return 4;
                case SystemLanguage.German:
                    return 5;
                case SystemLanguage.Japanese:
                    return 6;
                case SystemLanguage.Korean:
                    return 7;
                default:
                    return 2;
            }
        }
    }
}
