/*
 * Builds the localized lookup tables from JSON text assets in the game-data bundle. Each table is
 * an array of rows: column 0 holds the key and the later columns hold one value per language. The
 * column to read comes from GameDataManager.Instance.Language, which is filled from the system
 * language when it is -1. Rows from the text, item and chat tables go into one id-to-text
 * dictionary, and chat rows also send two extra columns to GameDataManager. Sprite rows go into a
 * second dictionary keyed by row index and are loaded as textures only when asked for.
 * ChangeLanguage rebuilds everything under a loading overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace belnolor
{ 
    public class LanguageManager : MonoBehaviour
    {
        /// <summary>
        /// Maps column-0 ids to text in the current language. All three text tables share it, so an
        /// id that appears in two tables makes Dictionary.Add throw.
        /// </summary>
        Dictionary<string, string> m_TextDic = new Dictionary<string, string>();
        /// <summary>
        /// Maps a sprite table row index to a texture asset name in the current language.
        /// </summary>
        Dictionary<int, string> m_SpriteDic = new Dictionary<int, string>();
        public static LanguageManager Instance { get; private set; }
        public void Init()
        {
            Instance = this;
            InitTexts();
        }

        public void InitTexts()
        {
            // Clearing first lets a language change rebuild the tables without duplicate-key Add
            // errors.
            m_TextDic.Clear();
            m_SpriteDic.Clear();

            TextAsset LanguageDic = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.belnolor_gamedata, "LanguageText");
            LanguageInfos infos = null;
            LanguageInfos chatInfos = null;
            LanguageInfos itemInfos = null;
            try
            {
                infos = JsonUtility.FromJson<LanguageInfos>(LanguageDic.text);
            }
            catch (Exception e)
            {
                Debug.LogError("LanguageText转换出错： " + e.ToString());
            }

            LanguageDic = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.belnolor_gamedata, "ChatTexts");
            try
            {
                chatInfos = JsonUtility.FromJson<LanguageInfos>(LanguageDic.text);
            }
            catch (Exception e)
            {
                Debug.LogError("ChatTexts转换出错： " + e.ToString());
            }

            LanguageDic = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.belnolor_gamedata, "ItemNames");
            try
            {
                itemInfos = JsonUtility.FromJson<LanguageInfos>(LanguageDic.text);
            }
            catch (Exception e)
            {
                Debug.LogError("ItemNames转换出错： " + e.ToString());
            }

            // The language number is also the column index. For example, English is 2, so rows
            // read Texts[2].
            int nowLanguage = GameDataManager.Instance.Language;
            if (nowLanguage == -1)
            {
                int language = GetNowLanguage();
                GameDataManager.Instance.Language = language;
                nowLanguage = language;
            }


            for (int i = 0; i < infos.Infos.Length; i++)
            {
                try
                {
                    // Unlike the item and chat loops below, a failing row here is logged and the
                    // loop continues with the next row.
                    m_TextDic.Add(infos.Infos[i].Texts[0], infos.Infos[i].Texts[nowLanguage]);
                }
                catch (Exception)
                {
                    Debug.LogError(infos.Infos[i]);
                }

            }

            for (int i = 0; i < itemInfos.Infos.Length; i++)
            {
                m_TextDic.Add(itemInfos.Infos[i].Texts[0], itemInfos.Infos[i].Texts[nowLanguage]);
            }



            //Chat
            Dictionary<string, string[]> chatIDDic = new Dictionary<string, string[]>();
            for (int i = 0; i < chatInfos.Infos.Length; i++)
            {
                m_TextDic.Add(chatInfos.Infos[i].Texts[0], chatInfos.Infos[i].Texts[nowLanguage]);
                string[] key = new string[2];
                // Columns 8 and 9 of each chat row are passed to InitChatInfoData as a pair, keyed
                // by the chat id.
                key[0] = chatInfos.Infos[i].Texts[8];
                key[1] = chatInfos.Infos[i].Texts[9];
                chatIDDic.Add(chatInfos.Infos[i].Texts[0], key);
            }
            GameDataManager.Instance.InitChatInfoData(chatIDDic);

            LanguageDic = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.belnolor_gamedata, "LanguageSprites");
            try
            {
                itemInfos = JsonUtility.FromJson<LanguageInfos>(LanguageDic.text);
            }
            catch (Exception e)
            {
                Debug.LogError("LanguageSprites转换出错： " + e.ToString());
                // Not the item-name table still held from above.
                itemInfos = null;
            }
            // The sprite table has no key column, so the language index moves down by one. For
            // example, English 2 reads Texts[1].
            nowLanguage--;
            for (int i = 0; i < itemInfos.Infos.Length; i++)
            {
                // The key is the row position i, so ids passed to GetSpriteText are row indexes.
                m_SpriteDic.Add(i, itemInfos.Infos[i].Texts[nowLanguage]);
            }
        }

        public string GetText(string id)
        {
            string str = string.Empty;

            // On a miss TryGetValue sets str to null, so a missing id is logged and null is
            // returned, not the empty string.
            if (!m_TextDic.TryGetValue(id, out str))
            {
                Debug.LogError(string.Format("ID = {0} Language Not Found", id));
            }
            return str;
        }

        public Sprite GetSpriteText(int id)
        {
            string path = null;
            // On a miss, path stays null and is still passed to LoadAsset.
            if (!m_SpriteDic.TryGetValue(id, out path))
            {
                Debug.LogError(string.Format("ID = {0} Language Not Found", id));
            }
            return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures, path);
        }

        /// <summary>
        /// The numbers returned are table column indexes. Any system language not listed gets 2,
        /// the same as English.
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

        public void ChangeLanguage(Action FinishCallBack)
        {
            StartCoroutine(ChangeLanguageCorotine(FinishCallBack));
        }

        /// <summary>
        /// Nothing is yielded before yield break, so the rebuild, the overlay close and the
        /// callback all finish inside the StartCoroutine call.
        /// </summary>
        System.Collections.IEnumerator ChangeLanguageCorotine(Action FinishCallBack)
        {
            UIRoot.Instance.ShowTransLoading();

            InitTexts();
            UIRoot.Instance.CloseLoading(false);
            FinishCallBack();
            yield break;
        }

    }


    /// <summary>
    /// The JSON shape JsonUtility expects: a top-level object with an "Infos" array, where each
    /// element has a "Texts" string array.
    /// </summary>
    [Serializable]
    public class LanguageInfos
    {
        public LanguageInfo[] Infos;
    }

    [Serializable]
    public class SpriteTextInfo
    {
        public string Name;
        public Sprite[] Sprites;
    }



    [Serializable]
    public class LanguageInfo
    {
        public string[] Texts;
    }
}
