using UnityEngine;
namespace Scrpts.Game01
{
    /// <summary>
    /// This namespace is also declared in GameEnum.Types.cs, so no enum name may appear in both
    /// files.
    /// </summary>
    public enum WindowName
    {
        Window_Start,
        Window_Bag,
        Window_Tips,
        Window_Chat,
        Window_CW,
        Window_Common,
        Window_Setting
        , Window_Store, Window_Pause,//吃东西结束
        Window_Aprise,//评论
        Window_AlreadyBuyTip
    }
    public enum TextID
    {
        /// <summary>
        /// Only Language and BtnRestorePurchase are numbered; the rest count up from them, so
        /// TipTitle is 126 and BtnBackToStart is 211. Inserting a member before an entry renumbers
        /// it and everything after it.
        /// </summary>
        Language = 100, SettingTitle,
        PurchaseSuccess, PurchaseFailed,
        TrapedTitle, UseGoldContent,
        AdRewardGold, AdEnough,
        AdNotReady, SkipContent, RewardGold,
        GoldNotEnough, ConnectionFailedTitle,
        ConnectionFailedContent, CongratulationTitle, CongratulationContent,
        RestoreSuccess, RestoreFailed, ApriseContent,
        LanguageTitle, SoundTitle,
        Mission1, Mission2, Mission3,
        StoreTitle, DeleteSaveContent, TipTitle
       ,
        BtnRestorePurchase = 200,
        BtnRemoveAd, BtnYes, BtnCancel, BtnBuyGold, BtnFreeGold,
        BtnGetGold, BtnWatchAd, BtnSkip, BtnAppraise, BtnRestry
        , BtnBackToStart
    }

    public enum MissionName
    {
        /// <summary>
        /// Mission1 is 0, so a value is the mission number minus one.
        /// </summary>
        Mission1, Mission2, Mission3, Mission4,
        Mission5, Mission6, Mission7, Mission8, Mission9
    }

    public enum SoundName
    {
        bgm,
        button,
        pickup,
        footSteps,//脚步声
        randomMusic,//随机音乐
        dirveCar,//开车
        brakeCar,//刹车
        rollover,//翻车
        trafficCollision,//撞车
        PryWoodenFence,//撬木栅栏
        OpentheWoodenCase,//打开木箱
        Phonevideobackground,//手机视频背景音效
        Lock,//锁车门
        Put,//放下瓶子
        knockOnWood,//敲木头
        daggerLoose,//撸短刀
        fetchWater,//打水音效
        waterPumping,//抽水
        river,//流水
        ghostAppear,//鬼出没
        ghostAppearBgm,//鬼出场声
        stoneMobile,//碑移动
        ignition,//点火
        putOutFire,//灭火
        LackElectricity,//缺电
        pourOil,//倒油
        engine,//发动机
        Irongate,//铁门
        Rotatingdisk,//转盘
        cut,//切开
        stoneBridgeCollapsed,//石桥崩塌
        phonographLeft,//播放器左边
        phonographRight,//播放器右
        Openthecoffin,//打开棺材
        TaijiRotation,//太极旋转
        OpenDrawer,//打开抽屉
        Hedug,//挖开
        gear,//转动
        jump,//跳跃
        Amatch,
        explosion,
        Woodendoor,
        eighthTaiJiRotation,
        lastroom
    }
}
