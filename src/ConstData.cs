/*
 * Declares the game's shared enumerations: window identifiers, item kinds, depth layers,
 * characters, localized text IDs, sprite text IDs, missions, frame-playback modes, gender, store
 * products and sounds. Window_Tips uses WindowName, MissionName and SoundName, and other code can
 * use them as typed keys instead of raw integers.
 */
using UnityEngine;

/// <summary>
/// Each window has an explicit value from 0 to 11. Window_Tips opens Window_CW through this enum to
/// show the not-enough-gold message.
/// </summary>
public enum WindowName
{
    Window_Start = 0,
    Window_Common = 1,
    Window_Bag = 2,
    Window_Chat = 3,
    Window_Tips = 4,
    Window_CW = 5,
    Window_Map = 6,
    Window_Setting = 7,
    Window_Store = 8,
    Window_Exchange = 9,
    Window_EndSelect = 10,
    Window_Mail = 11,
}
public enum ItemType
{
    Normal = 0,
    BagPop = 1,
    Tip = 2,
    Combi = 3,
    Split = 4,
}
/// <summary>
/// The values grow from Down to Top, so numeric comparisons follow that order.
/// </summary>
public enum Depth
{
    Down = 0,
    Mid = 1,
    Top = 2,
}
public enum ChacaterName
{
    XXYNormal = 0,
    XXYDemon = 1,
    BaiHu = 2,
}

/// <summary>
/// The values fall in two explicit blocks, starting at 100 and at 200. An entry can be added
/// without shifting the numbers of the others.
/// </summary>
public enum TextID
{
    BtnStart = 100,
    BtnRestorePurchase = 101,
    Levels = 102,
    RestorePurchaseSuccess = 103,
    RestorePurchaseFailed = 104,
    BtnRemoveAd = 105,
    BackToStartConfirm = 106,
    Appraise = 107,
    Yes = 108,
    Cancel = 109,
    TrappedTitle = 110,
    PurchaseNumTip = 111,
    PurchaseSuccess = 112,
    PurchaseFailed = 113,
    TrappedContent = 114,
    ConfirmUseTip = 115,
    BtnFreeTip = 116,
    BtnFullTip = 117,
    CongratulationsTitle = 118,
    CongratulationsContent = 119,
    BtnBuyMissionNowTip = 120,
    BtnBuyAllMissionTip = 121,
    AdLimited = 122,
    NoAd = 123,
    WaitAd = 124,
    AdReady = 125,
    RewardGold = 126,
    BtnSkipPuzzles = 127,
    IsSkipPuzzles = 128,
    GoldNotEnough = 129,
    BtnWatchAd = 130,
    BtnBuyGold = 131,
    Language = 132,
    Setting = 133,
    BackToStart = 134 ,
    BtnFreeGold = 135,
    BtnGetGold = 136,
    BtnRetry = 137,
    UnLockTitle = 138,
    BtnApprise=139,
    ConnectionFailTitle = 140,
    ConnectionFialContent=141,


    MainRoom = 200,
    ForeGround = 201,
    SideGround = 202,
    ClanHall = 203,
    MainHall = 204,
    PaintingRoom =205,
}


public enum SpriteTextId
{
    Start = 0,
    Extra = 1,
    Ch1 = 2,
    Ch2 = 3,
    Ch3 = 4,
    Ch4 = 5,
    Ch5 = 6,
    Ch6 = 7,
    Meet = 8,
    Book = 9,
}
/// <summary>
/// No values are assigned, so each member's integer is its declaration position, not the number in
/// its name. For example, Mission6 is 1 and Mission2 is 2. Reordering these lines changes every
/// stored or cast value. Window_Tips compares against Mission13.
/// </summary>
public enum MissionName
{
    Mission1,
    Mission6,
    Mission2,
    Mission7,
    Mission3,
    Mission8,
    Mission5,
    Mission10,
    Mission4,
    Mission9,
    Mission11,
    Mission12,
    Mission13,
    Mission14,
    Mission15,
    Mission16,
}
public enum PlayFrameType
{
    Forward = 0,
    PingPong = 1
}
/// <summary>
/// UNKNOW is 0, the default value of an unassigned Gender field.
/// </summary>
public enum Gender
{
    UNKNOW =0,
    MALE =1,
    FEMALE=2
}
public enum PlayFrameEndType
{
    None = 0,
    Disable = 1,
    Destroy = 2,
}

/// <summary>
/// The values are sparse (0, 15, 30, 35, 60). Casting any other integer to ProductName gives an
/// unnamed value.
/// </summary>
public enum ProductName
{
    remove_ad = 0,
    jade_1 = 15,
    promotion_jade = 30,
    jade_2 = 35,
    jade_3=60
}
/// <summary>
/// Background tracks take 0 to 7 and effects continue without gaps from 8 to 51. Inserting a member
/// in the middle renumbers everything after it.
/// </summary>
public enum SoundName
{
    bgm_dreamscene = 0,
    bgm_endmemory = 1,
    bgm_fight = 2,
    bgm_mainmenu = 3,
    bgm_normalmemory = 4,
    bgm_rain = 5,
    bgm_realscene = 6,
    bgm_stardream = 7,

    effect_attack = 8,
    effect_beaddown = 9,
    effect_beattacked = 10,
    effect_bird = 11,
    effect_book = 12,
    effect_bowshot = 13,
    effect_button = 14,
    effect_change = 15,
    effect_chicken = 16,
    effect_chickenpeck = 17,
    effect_chiselwall = 18,
    effect_cleanleave = 19,
    effect_cutbamboo = 20,
    effect_cutrope = 21,
    effect_fire = 22,
    effect_firework = 23,
    effect_fish = 24,
    effect_flash = 25,
    effect_foot = 26,
    effect_ghost = 27,
    effect_hummer = 28,
    effect_kneeldown = 29,
    effect_mandown = 30,
    effect_mill = 31,
    effect_millyan = 32,
    effect_movechess = 33,
    effect_opencurtain = 34,
    effect_opendoor = 35,
    effect_opendraw = 36,
    effect_pickup = 37,
    effect_playshadow = 38,
    effect_qin0 = 39,
    effect_qin1 = 40,
    effect_qin2 = 41,
    effect_qin3 = 42,
    effect_qin4 = 43,
    effect_qin5 = 44,
    effect_qin6 = 45,
    effect_shavel = 46,
    effect_sworddown = 47,
    effect_textile = 48,
    effect_wain = 49,
    effect_washhand = 50,
    effect_water = 51,
}
