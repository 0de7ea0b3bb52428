/*
 * Declares the Game02 enums: animation kinds, cursor directions, draw depths, item kinds,
 * missions, frame playback modes, windows, sounds and text ids. Except TextID, every enum numbers
 * its members from zero in declaration order. Inserting or reordering a member therefore changes
 * the integer behind every later name. TextID pins each value explicitly.
 */
using UnityEngine;

namespace Game02
{
    public enum AnimType
    {
        Move,
        PunchRotate,
        Rotate,
        Jump,
        Fade
    }

    /// <summary>
    /// The four straight directions are 0 to 3 and the four diagonals are 4 to 7, so (int)DownLeft
    /// is 4.
    /// </summary>
    public enum CursorDirection
    {
        Down, Up, Left, Right,
        DownLeft, DownRight, UpLeft, UpRight
    }

    /// <summary>
    /// Down, Mid and Top are 0, 1 and 2. Same-named Depth enums in other namespaces are distinct
    /// types and need a cast between them.
    /// </summary>
    public enum Depth
    {
        Down,
        Mid,
        Top
    }

    public enum ItemType
    {
        Normal,
        BagPop,
        Tip,
        Combi,
        Split
    }

    /// <summary>
    /// Each value is one below the number in its name: G2_Mission1 is 0 and G2_Mission18 is 17.
    /// </summary>
    public enum MissionName
    {
        G2_Mission1, G2_Mission2, G2_Mission3, G2_Mission4, G2_Mission5, G2_Mission6,
        G2_Mission7, G2_Mission8, G2_Mission9, G2_Mission10, G2_Mission11, G2_Mission12,
        G2_Mission13, G2_Mission14, G2_Mission15, G2_Mission16, G2_Mission17, G2_Mission18
    }

    public enum PlayFrameType
    {
        Forward, PingPong
    }
    public enum PlayFrameEndType
    {
        None, Disable, Destroy
    }

    public enum WindowName
    {
        Window_Start,
        Window_Bag,
        Window_Tips,
        Window_Chat,
        Window_CW,
        Window_Common,
        Window_Setting,
        Window_Store,
        Window_Pause,//吃东西结束
        Window_Aprise,//评论
        Window_AlreadyBuyTip
    }
    /// <summary>
    /// nullbgm takes value 0, ahead of bgm at 1. Names that differ only by case or an underscore,
    /// such as pourWater and PourWater1 or pianoA and piano_A, are separate members with separate
    /// values.
    /// </summary>
    public enum SoundName
    {
        nullbgm,
        bgm,
        gameBgm,
        button,
        pickup,
        turntable,
        pourWater,
        entranceGuard,//门卫        
        openDoor,
        openDoorSlide,
        openSwitch,
        fightFan,
        carWhistle,
        hairDryer,
        machineStart,
        reset,
        unlocking, //开锁
        /// <summary>
        /// The underscore order flips after A: piano_A precedes pianoA (17, 18), but pianoB
        /// precedes piano_B (19, 20).
        /// </summary>
        piano_A,
        pianoA,
        pianoB,
        piano_B,
        pianoC,
        piano_C,
        pianoD,
        piano_D,
        pianoE,
        piano_E,
        pianoF,
        piano_F,
        pianoG,
        piano_G,
        missionButton,

        fall,// 掉落
        entry,//进入
        boil,//冒泡
        clipping,//剪掉
        incision,//切口
        glassBroken,//玻璃碎
        copyKey,
        installGrip,//安装把手
        packagingTapePutOn,//贴胶带
        packagingTapePutDOwn,//撕胶带
        TvSnowflake,//电视雪花
        tvSound2,//电视声波
        tvSound1,//电视转台
        openCabinetSlide,//打开抽屉柜（滑动）
        usePigment,//使用颜料
        rotateSwitch,//转换开关
        flowerpotBroken,//花盆碎
        DownStairs,//下楼梯声

        PourWater1,//倒水声

        OpenRefrigerator,//打开电冰箱
        CloseRefrigerator,//关闭冰箱
        CutRope,//剪绳子
        UseCloth,//使用抹布
        OpenMetalBox,//打开金属盒
        Throw,//投掷
        OpenDrawer,//打开抽屉
        Broken,//破碎
        TurnOnSwitch,//打开开关
        TurnSwithch,//转动开关
        GatlingShot,//加特林
        ShotWithSilencer,//消音器射击
        UseMatch,//使用火柴
        BrokenStone,//断石
        PageTurning,//翻页声
        GetWater,//取水
        Piano1,
        Piano1High,
        Piano2,
        Piano2High,
        Piano3,
        Piano3High,
        Piano4,
        Piano4High,
        Piano5,
        Piano5High,
        Piano6,
        Piano6High,
        Piano7,
        Piano7High,
        UsePencil,//使用铅笔
        BottleBroken,//碎瓶子
        FrictionBetweenMetals,//金属摩擦
        pc_hair_dryer,
        pc_hammer,
        pc_pourWater,
        pc_paging,
        pc_piano1,
        pc_piano2,
        pc_piano3,
        pc_piano4,
        pc_piano5,
        pc_piano6,
        pc_piano7,
        pc_piano1h,
        pc_piano2h,
        pc_piano3h,
        pc_boxing,
        pc_billiards,
    }
    /// <summary>
    /// Values are fixed in two bands, 100 to 126 and 200 to 215. No member owns 127 to 199, 213 or
    /// 214, and Enum.IsDefined returns false for a cast of any of those numbers.
    /// </summary>
    public enum TextID
    {
        Language = 100,
        SettingTitle = 101,
        PurchaseSuccess = 102,
        PurchaseFailed = 103,
        TrapedTitle = 104,
        UseGoldContent = 105,
        AdRewardGold = 106,
        AdEnough = 107,
        AdNotReady = 108,
        SkipContent = 109,
        RewardGold = 110,
        GoldNotEnough = 111,
        ConnectionFailedTitle = 112,
        ConnectionFailedContent = 113,
        CongratulationTitle = 114,
        CongratulationContent = 115,
        RestoreSuccess = 116,
        RestoreFailed = 117,
        ApriseContent = 118,
        LanguageTitle = 119,
        SoundTitle = 120,
        Mission1 = 121,
        Mission2 = 122,
        Mission3 = 123,
        StoreTitle = 124,
        DeleteSaveContent = 125,
        TipTitle = 126,
        BtnRestorePurchase = 200,
        BtnRemoveAd = 201,
        BtnYes = 202,
        BtnCancel = 203,
        BtnBuyGold = 204,
        BtnFreeGold = 205,
        BtnGetGold = 206,
        BtnWatchAd = 207,
        BtnSkip = 208,
        BtnAppraise = 209,
        BtnRestry = 210,
        BtnBackToStart = 211,
        NoTipShow = 212,
        IllustrationSkip = 215
    }
}
