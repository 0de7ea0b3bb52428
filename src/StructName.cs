using UnityEngine;

public struct NotCenterStruct
{
    /// <summary>
    /// Here "object" is System.Object, unlike the Object in LoadFinishCallBack below.
    /// </summary>
    public object regTaget;
    public System.Action<object> action;
}

/// <summary>
/// With "using UnityEngine", Object here resolves to UnityEngine.Object, not System.Object.
/// </summary>
public delegate void LoadFinishCallBack(Object Asset);


///<summary>
///各种TalkingData数据结构类型
///</summary>
public enum AccountType
{
    /// <summary>
    /// Values are explicit and skip 7 to 10; keep each number as written rather than relying on
    /// declaration order.
    /// </summary>
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,
    WEIXIN = 6,
    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20
}
public enum TDGender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2
}
public enum CallBackStatus
{
    SUCCEED = 0,
    FAILURE = 1
}
public enum GameName
{
    None
  , HuangCun
  , TeGong
  , BelnoLor
}
public enum NotificationName
{
    RefreshGlod
  , RefreshLanguage
  , RefreshLucky
}
public enum AssetBundleNames
{
    /// <summary>
    /// The tens digit groups bundles per game: 0 start, 1 hc, 2 tg, 3 belnolor. The ones digit
    /// follows a different order in the start group, where textures is 0, than in the game groups,
    /// where gamedata is 1. Leading zeros are plain decimal.
    /// </summary>
    starttextures = 00,
    startprefabs = 01,
    startsounds = 02,
    startgamedatas = 03,

    hc_gamedata = 11,
    hc_textures = 12,
    hc_prefabs = 13,
    hc_sounds = 14,
    hc_other = 15,

    tg_gamedata = 21,
    tg_textures = 22,
    tg_prefabs = 23,
    tg_sounds = 24,
    tg_other = 25,

    belnolor_gamedata = 31,
    belnolor_textures = 32,
    belnolor_prefabs = 33,
    belnolor_sounds = 34,
    belnolor_other = 35,

}
