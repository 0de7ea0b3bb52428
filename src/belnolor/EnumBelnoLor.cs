/*
 * Declares the belnolor enums: item kinds, windows, draw depths, frame playback modes, missions,
 * text ids, characters, sounds and sprite text ids. All except TextID number their members from
 * zero in declaration order. TextID sets two starting values and counts up from each.
 */
using UnityEngine;
namespace belnolor
{
    public enum ItemType
    {
        Normal,
        BagPop,
        Tip,
        Combi,
        Split
    }
    public enum WindowName
    {
        Window_Start,
        Window_Common,
        Window_Bag,
        Window_Chat,
        Window_Tips,
        Window_CW,
        Window_Map,
        Window_Setting,
        Window_Store,
        Window_Exchange,
        Window_EndSelect,
        Window_Mail
    }
    public enum Depth
    {
        Down,
        Mid,
        Top
    }
    public enum PlayFrameType
    {
        Forward, PingPong
    }
    public enum PlayFrameEndType
    {
        None, Disable, Destroy
    }

    /// <summary>
    /// Declaration order interleaves the numbers in the names, so values differ from them: Mission1
    /// is 0, Mission6 is 1, Mission10 is 7 and Mission4 is 8. From Mission11 at 10 onward, each
    /// value is the name's number minus one.
    /// </summary>
    public enum MissionName
    {
        Mission1, Mission6, Mission2, Mission7,
        Mission3, Mission8, Mission5, Mission10, Mission4, Mission9,
        Mission11, Mission12, Mission13, Mission14, Mission15, Mission16
    }
    /// <summary>
    /// Members count up from BtnStart at 100 to ConnectionFialContent at 141, and inserting a name
    /// renumbers every later member. If the run reached 200, its values would repeat MainRoom's
    /// without a compile error.
    /// </summary>
    public enum TextID
    {
        BtnStart = 100, BtnRestorePurchase,
        Levels, RestorePurchaseSuccess,
        RestorePurchaseFailed, BtnRemoveAd,
        BackToStartConfirm, Appraise,
        Yes, Cancel, TrappedTitle,
        PurchaseNumTip, PurchaseSuccess,
        PurchaseFailed, TrappedContent,
        ConfirmUseTip, BtnFreeTip, BtnFullTip,
        CongratulationsTitle, CongratulationsContent,
        BtnBuyMissionNowTip, BtnBuyAllMissionTip,
        AdLimited, NoAd, WaitAd, AdReady,
        RewardGold, BtnSkipPuzzles, IsSkipPuzzles,
        GoldNotEnough, BtnWatchAd, BtnBuyGold,
        Language, Setting, BackToStart, BtnFreeGold,
        BtnGetGold, BtnRetry, UnLockTitle,
        BtnApprise, ConnectionFailTitle, ConnectionFialContent,
        /// <summary>
        /// A second band restarts at 200, so MainRoom through PaintingRoom are 200 to 205.
        /// </summary>
        MainRoom = 200, ForeGround, SideGround, ClanHall,
        MainHall, PaintingRoom
    }
    public enum ChacaterName
    {
        XXYNormal,
        XXYDemon,
        BaiHu,
    }
    public enum SoundName
    {
        bgm_dreamscene,
        bgm_endmemory,
        bgm_fight,
        bgm_mainmenu,
        bgm_normalmemory,
        bgm_rain,
        bgm_realscene,
        bgm_stardream,
        effect_attack,
        effect_beaddown,
        effect_beattacked,
        effect_bird,
        effect_book,
        effect_bowshot,
        effect_button,
        effect_change,
        effect_chicken,
        effect_chickenpeck,
        effect_chiselwall,
        effect_cleanleave,
        effect_cutbamboo,
        effect_cutrope,
        effect_fire,
        effect_firework,
        effect_fish,
        effect_flash,
        effect_foot,
        effect_ghost,
        effect_hummer,
        effect_kneeldown,
        effect_mandown,
        effect_mill,
        effect_millyan,
        effect_movechess,
        effect_opencurtain,
        effect_opendoor,
        effect_opendraw,
        effect_pickup,
        effect_playshadow,
        effect_qin0,
        effect_qin1,
        effect_qin2,
        effect_qin3,
        effect_qin4,
        effect_qin5,
        effect_qin6,
        effect_shavel,
        effect_sworddown,
        effect_textile,
        effect_wain,
        effect_washhand,
        effect_water,
    }
    public enum SpriteTextId
    {
        Start, Extra, Ch1, Ch2, Ch3, Ch4, Ch5, Ch6, Meet,Book
    }
}
