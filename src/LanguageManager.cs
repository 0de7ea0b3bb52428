/*
 * Builds localized lookup tables from JSON text assets. In each row, column 0 is the key, and
 * column n holds language n for the text tables or language n+1 for the sprite table. InitTexts
 * clears both dictionaries and refills them for the saved language, and it also passes chat
 * columns to GameDataManager. ChangeLanguage reruns it behind a loading overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance { get; private set; }

    Dictionary<string, string> m_TextDic = new Dictionary<string, string>();


    /// <summary>
    /// Maps a row position in LanguageSprites to a sprite name.
    /// </summary>
    Dictionary<int, string> m_SpriteDic = new Dictionary<int, string>();


    public void Init()
    {
        Instance = this;
        InitTexts();
    }

    public void InitTexts()
    {
        m_TextDic.Clear();
        m_SpriteDic.Clear();
        TextAsset langText = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText");
        LanguageInfos sceneTexts = null;

        LanguageInfos chatsTexts = null;

        LanguageInfos sceneSprites = null;

        try
        {
            sceneTexts = JsonUtility.FromJson<LanguageInfos>(langText.text);
        }
        catch (Exception e)
        {
            Debug.LogError("LanguageText转换出错： " + e.ToString());
        }


        langText = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ChatTexts");
        try
        {
            chatsTexts = JsonUtility.FromJson<LanguageInfos>(langText.text);
        }
        catch (Exception e)
        {
            Debug.LogError("ChatTexts转换出错： " + e.ToString());
        }


        langText = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ItemNames");
        try
        {
            sceneSprites = JsonUtility.FromJson<LanguageInfos>(langText.text);
        }
        catch (Exception e)
        {
            Debug.LogError("ItemNames转换出错： " + e.ToString());
        }

        int data = GameDataManager.Instance.Language;

        // -1 means no saved choice, so the system language picks one and that choice is saved.
        if (data == -1)
        {
            int index = GetNowLanguage();
            GameDataManager.Instance.Language = index;
            data = index;
        }
        for (int i = 0; i < sceneTexts.Infos.Length; i++)
        {
            // Each row's column is chosen by language number; for example, language 2 reads
            // Texts[2].
            m_TextDic.Add(sceneTexts.Infos[i].Texts[0], sceneTexts.Infos[i].Texts[data]);
        }

        for (int i = 0; i < sceneSprites.Infos.Length; i++)
        {
            // Item names go into the same dictionary, so a key repeated across tables makes Add
            // throw.
            m_TextDic.Add(sceneSprites.Infos[i].Texts[0], sceneSprites.Infos[i].Texts[data]);
        }

        Dictionary<string, string[]> ChatInfoDic = new Dictionary<string, string[]>();
        for (int i = 0; i < chatsTexts.Infos.Length; i++)
        {
            m_TextDic.Add(chatsTexts.Infos[i].Texts[0], chatsTexts.Infos[i].Texts[data]);
            // Columns 8 and 9 are copied for every chat, whatever the language.
            string[] TexteData = new string[] { chatsTexts.Infos[i].Texts[8], chatsTexts.Infos[i].Texts[9] };
            ChatInfoDic.Add(chatsTexts.Infos[i].Texts[0], TexteData);
        }
        GameDataManager.Instance.InitChatInfoData(ChatInfoDic);
        langText = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageSprites");
        try
        {
            sceneSprites = JsonUtility.FromJson<LanguageInfos>(langText.text);
        }
        catch (Exception e)
        {
            Debug.LogError("LanguageSprites转换出错： " + e.ToString());
            // Not the item-name table still held from above.
            sceneSprites = null;
        }
        // The sprite table has no key column, so language n sits at column n-1; for example,
        // language 2 reads Texts[1], keyed by row index.
        data--;
        for (int i = 0; i < sceneSprites.Infos.Length; i++)
        {
            m_SpriteDic.Add(i, sceneSprites.Infos[i].Texts[data]);
        }
    }

    public string GetText(string id)
    {
        string textStr = string.Empty;
        // On a miss, TryGetValue sets textStr to null, so the method returns null, not the empty
        // string.
        if (!m_TextDic.TryGetValue(id, out textStr))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }
        return textStr;
    }

    public Sprite GetSpriteText(int id)
    {

        string spriteName = null;
        // On a miss, spriteName is null and is still passed to LoadAsset.
        if (!m_SpriteDic.TryGetValue(id, out spriteName))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }
        return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, spriteName);
    }

    public int GetNowLanguage()
    {
        // The result is a text-table column number; any language not listed falls back to 2, the
        // same column as English.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return 1;
            case SystemLanguage.English:
                return 2;
            case SystemLanguage.German:
                return 3;
            case SystemLanguage.Russian:
                return 4;
            case SystemLanguage.French:
                return 5;
            case SystemLanguage.Japanese:
                return 6;
            case SystemLanguage.Korean:
                return 7;
            default:
                return 2;
        }
    }

    public  void ChangeLanguage( Action FinishCallBack) {
        StartCoroutine(ChangeLanguageCorotine(FinishCallBack));
    }

    IEnumerator ChangeLanguageCorotine( Action FinishCallBack)
    {
        UIRoot.Instance.ShowTransLoading();
        // The reload runs synchronously, so the whole swap finishes within one frame.
        // FinishCallBack is invoked directly, so it must not be null.
        InitTexts();
        UIRoot.Instance.CloseLoading(false);
        FinishCallBack();
        yield break;
    }
}

/// <summary>
/// JSON shape read by JsonUtility: an Infos array whose entries each hold a Texts string array.
/// </summary>
[System.Serializable]
public class LanguageInfos
{
    public LanguageInfo[] Infos;
}
[System.Serializable]
public class LanguageInfo
{
    public string[] Texts;
}

[System.Serializable]
public class SpriteTextInfo
{
    public string Name;
    public Sprite[] Sprites;
}
