// HuangCun's jobs through its own classes, launched from the hub as the program joins it.
using System.IO;
using Example;
using Scrpts.Game01;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    using GameManager = Scrpts.Game01.GameManager;
    using MissionName = Scrpts.Game01.MissionName;
    using SoundManager = Scrpts.Game01.SoundManager;
    using UIRoot = Scrpts.Game01.UIRoot;
    using WindowManager = Scrpts.Game01.WindowManager;
    using WindowName = Scrpts.Game01.WindowName;
    using Window_Start = Scrpts.Game01.Window_Start;

    public class HuangCunTests
    {
        // Starts the hub, lays HuangCun's bundles in DownRes with its version key (BagItems with one more item,
        // a bag pop named after the lock class), then launches it as the hub's first game: its start window.
        static GameManager Launch()
        {
            // work is the data folder for this run; its persistent subfolder is where the bundles
            // are written below.
            string work = TestGame.Prepare();
            Game.GameManager hub = GameHost.StartScene();
            // Both waits must succeed: the hub's start window opens, and the hub finishes its own
            // init within 300 frames, before anything is launched through it.
            Assert.True(GameHost.RunUntilStartWindow() && Engine.RunUntil(() => hub.IsGameManagerInit, 300));
            // BuyItem set to "1" marks the games as bought, so the hub treats HuangCun as
            // unlocked.
            DataManager.SaveSetting("BuyItem", "1");
            // Catalogue index 1 is HuangCun, the second entry of the hub's list after BelnoLor and
            // before TeGong.
            GameItemData item = DataManager.gameConfig.list[1];
            foreach (string ab in item.ABNames)
            {
                Directory.CreateDirectory(Path.Combine(work, "persistent", "DownRes", ab));
                foreach (string f in Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, ab)))
                {
                    // Only BagItems.json changes: each closing "\n]}" becomes one more item whose
                    // first text is LockChessMoveBase, which the bag-pop test later selects. Every
                    // other file gets the same text back, so it is copied as is. A file without
                    // that sequence gains nothing.
                    File.WriteAllText(Path.Combine(work, "persistent", "DownRes", ab, Path.GetFileName(f)), File.ReadAllText(f).Replace("\n]}",
                        f.EndsWith("BagItems.json") ? ",{\"Texts\": [\"LockChessMoveBase\", \"\", \"1\", \"\"]}]}" : "\n]}"));
                }
            }
            // The version key is stored with itself as its value. Without it the hub lists
            // HuangCun as needing an update rather than as ready to start.
            DataManager.SaveSetting("HuangCun" + HC_Game.ver, "HuangCun" + HC_Game.ver);
            // Launches HuangCun directly, without going through the hub's game list.
            HC_Game.Instance.ShowStartWindow(hub, item);
            // Waits up to 600 frames until HuangCun's GameManager singleton exists and the hub's
            // game root holds HC_GameManager as its first child.
            Assert.True(Engine.RunUntil(() => GameManager.Instance != null && hub.m_GameRoot.GetChild(0).name == "HC_GameManager", 600));
            Engine.RunFrames(5);
            return GameManager.Instance;
        }

        /// <summary>
        /// A window that was never created gives null through ?. and so compares false, just like
        /// an inactive one.
        /// </summary>
        static bool HubOpen(Game.WindowName name) => Game.WindowManager.Instance.GetWindow<global::WindowBase>(name)?.gameObject.activeSelf == true;
        /// <summary>
        /// Looks the window up in HuangCun's own WindowManager, not the hub's Game.WindowManager;
        /// the result is null if that window was never opened.
        /// </summary>
        static T Win<T>(WindowName name) where T : Scrpts.Game01.WindowBase => WindowManager.Instance.GetWindow<T>(name);
        static Window_Common Common => Win<Window_Common>(WindowName.Window_Common);
        static Window_Bag Bag => Win<Window_Bag>(WindowName.Window_Bag);
        /// <summary>
        /// The running mission; it is null again after going home through the settings window.
        /// </summary>
        static MissionBase Now => MissionManager.Instance.m_MissionNow;

        // A two-cell sliding-tile lock, solved when its tile moves left onto the empty cell; it uses up M1Key.
        static LockChessMoveBase Arm(LockChessMoveBase lk)
        {
            // The flag saved when the lock opens, which GetOpreationData("M1Lock") reads back.
            lk.m_OpreationName = "M1Lock";
            lk.m_ColCount = 2;
            // With two columns both arrays form one row. Target {1,0} and start {0,1} differ only
            // by swapping the two cells, which the bag-pop test does by tapping the second
            // trigger.
            lk.m_Key = new[] { 1, 0 };
            lk.m_MyKey = new[] { 0, 1 };
            lk.m_DeleteItemNames = new[] { "M1Key" };
            return lk;
        }

        [Fact]
        public void LaunchesAsStartWindowWhoseButtonsGoToTheChooserStoreSoundGiftQuitAndDeleteSave()
        {
            GameManager gm = Launch();
            Window_Start start = Win<Window_Start>(WindowName.Window_Start);
            Assert.True(start.gameObject.activeSelf && SoundManager.Instance.m_ASBGM.isPlaying);
            // Launching HuangCun switches the hub's game type to baixiaoquan.
            Assert.Equal((int)GameType.baixiaoquan, DataManager.GameType);

            // The mission button goes to the hub's chooser, which enters HuangCun again: its last mission.
            GameDataManager.LastMission = 2;
            start.Btn_MissionClick();
            Assert.True(HubOpen(Game.WindowName.Window_Select));
            // Entry 1 is HuangCun. Choosing it while HuangCun already runs keeps the same
            // GameManager, as the next lines check.
            Game.WindowManager.Instance.GetWindow<Game.Window_Select>(Game.WindowName.Window_Select).m_ItemPreant.GetComponentsInChildren<GameItem>()[1].Btn_Click();
            Assert.True(Engine.RunUntil(() => Now != null, 600));
            Assert.Same(gm, GameManager.Instance);
            Assert.Equal(MissionName.Mission3, Now.m_MissionName);
            Assert.True(Bag.gameObject.activeSelf && Common.gameObject.activeSelf);
            // Once the mission shows, the loading background no longer takes raycasts, so taps
            // reach the mission.
            Assert.False(start.gameObject.activeSelf || HubOpen(Game.WindowName.Window_Select) || UIRoot.Instance.m_LoadingBg.raycastTarget);

            // A key in the bag, refreshed into the bag UI, gives the later delete something to
            // remove.
            GameDataManager.SaveGetBagData("M1Key");
            Bag.ResetBagInfo();
            gm.BackToStart();
            start.Btn_StoreClick();
            Assert.True(HubOpen(Game.WindowName.Window_Store));
            start.Btn_SoundClick();
            Assert.False(DataManager.IsOpenSound || SoundManager.Instance.m_ASBGM.isPlaying);
            Assert.Same(start.m_SoundBtnSprites[1], start.m_SoundBtnImage.sprite);
            DataManager.Gold = 7;
            start.Btn_OpenGift();
            // Gold is appended to the message so one assertion checks both: the refusal text shows
            // and the 7 gold stay.
            Assert.Equal("兑换失败！" + 7, UIRoot.Instance.m_FloatingText.text + DataManager.Gold);
            start.Btn_QuitGame();
            Assert.True(Application.QuitRequested);

            // Delete save: the bag goes, mission 1 starts, the sound stays off.
            start.Btn_DeleteInfos();
            Assert.Equal(MissionName.Mission1, Now.m_MissionName);
            Assert.True(GameDataManager.LastMission == 0 && Bag.m_ItemList.Count == 0);
            // BagData_HC is the bag's save file under the persistent data path. The sound setting,
            // switched off earlier, must still be off.
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "BagData_HC")) || DataManager.IsOpenSound);
            TestGame.NoExceptions();
        }

        [Fact]
        public void EachMissionKeepsItsOwnFlagsUntilTheSaveIsDeleted()
        {
            GameManager gm = Launch();
            gm.StartGame();
            GameDataManager.SaveOperationData("M1Lock");
            // StartMission(1) opens the second mission, where the first mission's flag does not
            // show.
            gm.StartMission(1);
            Assert.False(GameDataManager.GetOpreationData("M1Lock"));
            gm.StartMission(0);
            // Back in the first mission the flag reads true both without a mission name and with
            // Mission1 given explicitly.
            Assert.True(GameDataManager.GetOpreationData("M1Lock") && GameDataManager.GetOpreationData("M1Lock", MissionName.Mission1));
            gm.BackToStart();
            Win<Window_Start>(WindowName.Window_Start).Btn_DeleteInfos();
            Assert.False(GameDataManager.GetOpreationData("M1Lock"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void DeleteSaveOfTheMissionDropsItsBagAndFlags()
        {
            GameManager gm = Launch();
            gm.StartGame();
            GameDataManager.SaveGetBagData("M1Key");
            GameDataManager.SaveOperationData("M1Lock");
            gm.BackToStart();
            // DeleteSave is called directly here, and the game is started again afterwards, so the
            // saved bag list and the rebuilt bag UI are both checked.
            Win<Window_Start>(WindowName.Window_Start).DeleteSave();
            gm.StartGame();
            Assert.True(GameDataManager.m_BagData.Count == 0 && Bag.m_ItemList.Count == 0);
            Assert.False(GameDataManager.GetOpreationData("M1Lock"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void HintsAreViewedAndBoughtWithGoldUntilGoldRunsShort()
        {
            Launch().StartGame();
            // The confirm window is opened in advance, so its text can be read when gold runs
            // short.
            Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            DataManager.Gold = 3;
            Common.Btn_Help();
            Window_AlreadyBuyTip tip = Win<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
            Assert.True(tip.transform.Find("FirstBuyPanel").gameObject.activeSelf);
            Assert.Equal("Use 2 gold?", tip.firstCcontentText.text);
            // With 3 gold a 2-gold hint leaves 1. The tips panel shows hint 1001 with 2 as the
            // next price, and TipConsume_HC records the unlock.
            tip.Btn_FirstPanelBuyTip();
            Assert.Equal(1, DataManager.Gold);
            Assert.True(tip.transform.Find("TipsPanel").gameObject.activeSelf);
            Assert.Equal("1001 2", tip.m_PicName.text + " " + tip.m_NextTipGold.text);
            Assert.Contains("\"unlock\":true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "TipConsume_HC")));

            // "Next" past the last bought hint buys the next one: too little gold first, then enough.
            tip.OnBtnNextTouch();
            Assert.Equal("Not enough gold.", cw.m_CWContent.text);
            Assert.False(tip.gameObject.activeSelf);
            DataManager.Gold = 2;
            Common.Btn_Help();
            // With exactly 2 gold, help then next buys hint 1002 and leaves 0, and the next button
            // is hidden.
            tip.OnBtnNextTouch();
            Assert.Equal("1002 0", tip.m_PicName.text + " " + tip.m_TotalGoldText.text);
            Assert.False(tip.m_BtnNextImage.gameObject.activeSelf);
            tip.OnBtnPreTouch();
            Assert.Equal("1001", tip.m_PicName.text);
            TestGame.NoExceptions();
        }

        [Fact]
        public void SkipAndResetAPuzzleThroughTheConfirmWindow()
        {
            Launch().StartGame();
            GameDataManager.SaveGetBagData("M1Key");
            Bag.ResetBagInfo();
            // The lock is built from the hc_prefabs prefab under the running mission and armed to
            // use up the M1Key placed in the bag just before.
            LockChessMoveBase lk = Arm(Object.Instantiate(GameHost.MakePrefab("hc_prefabs", "LockChessMoveBase"), Now.transform).GetComponent<LockChessMoveBase>());
            lk.Init();
            int resets = 0;
            // The reset button runs the given callback once per press.
            Common.ShowResetBtn(() => resets++);
            Common.Btn_Reset();
            Assert.Equal(1, resets);
            DataManager.Gold = 3;
            // The skip costs 3 and runs lk.LockOpen. With exactly 3 gold it goes through: gold 0,
            // the lock's flag saved, M1Key gone from the bag, and both buttons hidden.
            Common.ShowSkipBtn(3, lk.LockOpen);
            Common.Btn_Skip();
            Window_CW cw = Win<Window_CW>(WindowName.Window_CW);
            Assert.Equal("Skip this puzzle for 3 gold? Skip", cw.m_CWContent.text + " " + cw.m_CWYesText.text);
            cw.Btn_CWYes();
            Assert.Equal(0, DataManager.Gold);
            Assert.True(GameDataManager.GetOpreationData("M1Lock") && Bag.m_ItemList.Count == 0);
            Assert.False(Common.m_SkipImage.enabled || Common.m_ResetImage.enabled);

            // Too little gold: the confirm turns into "not enough gold", whose button opens the hub's store.
            Common.ShowSkipBtn(3, () => Assert.Fail("skipped without gold"));
            Common.Btn_Skip();
            cw.Btn_CWYes();
            Assert.Equal("Not enough gold. Get gold", cw.m_CWContent.text + " " + cw.m_CWOKText.text);
            cw.Btn_CWYes();
            Assert.True(HubOpen(Game.WindowName.Window_Store));
            TestGame.NoExceptions();
        }

        [Fact]
        public void LuckyDrawOpensTheHubsWheelAndSettingsGoBackToTheStartWindow()
        {
            Launch().StartGame();
            Common.Btn_ShowLucky();
            Assert.True(HubOpen(Game.WindowName.Window_Lucky));
            // The wheel window shows DataManager.LuckyCount after its fixed prefix.
            Assert.Equal("剩余抽奖次数:" + DataManager.LuckyCount, Game.WindowManager.Instance.GetWindow<Window_Lucky>(Game.WindowName.Window_Lucky).m_SyCountText.text);
            // Going back to start first shows HuangCun's settings window; only Home ends the
            // mission.
            Common.Btn_BackToStart();
            Scrpts.Game01.Window_Setting setting = Win<Scrpts.Game01.Window_Setting>(WindowName.Window_Setting);
            Assert.True(setting.gameObject.activeSelf && setting.m_HorizontalGo.activeSelf);
            Assert.Equal("Settings", setting.m_TitleText.text);
            setting.Btn_Home();
            Assert.Null(Now);
            // Home clears the mission and closes the settings, bag and common windows, and
            // GameDataManager.OtherOpen reads false again.
            Assert.False(setting.gameObject.activeSelf || Bag.gameObject.activeSelf || Common.gameObject.activeSelf || GameDataManager.OtherOpen);
            Assert.True(Win<Window_Start>(WindowName.Window_Start).gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void PopsAndBagPopsOpenSolveAndCloseKeepingOrDeletingTheItem()
        {
            Launch().StartGame();
            GameDataManager.SaveGetBagData("M1Key");
            GameDataManager.SaveGetBagData("LockChessMoveBase");
            Bag.ResetBagInfo();
            PopBase pop = Object.Instantiate(GameHost.MakePrefab("hc_prefabs", "PopBase"), Now.transform).GetComponent<PopBase>();
            pop.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 300);
            // Opening moves the pop under the mission manager's pop panel and turns on the close
            // mask.
            pop.Btn_Open();
            Assert.True(pop.transform.parent == MissionManager.Instance.m_PopPanel && UIRoot.Instance.m_PopCloseMask.enabled);
            // The frame grows by 80 in each direction around the pop: 600 by 300 becomes 680 by
            // 380.
            Assert.Equal(new Vector2(680, 380), UIRoot.Instance.m_PopFg.rectTransform.sizeDelta);
            Common.Btn_PopClose();
            Assert.False(pop.gameObject.activeSelf || UIRoot.Instance.m_PopCloseMask.enabled);

            // A bag pop closed unsolved: the item stays, unselected.
            Bag.SelectItem("LockChessMoveBase");
            LockChessMoveBase lk = MissionManager.Instance.m_PopPanel.GetComponentInChildren<LockChessMoveBase>();
            Assert.True(lk.gameObject.activeSelf && Bag.m_SelectedItem == Bag.m_ItemList[1]);
            UIRoot.Instance.Btn_ClosePop();
            Assert.True(!lk.gameObject.activeSelf && Bag.m_SelectedItem == null && Bag.m_ItemList.Count == 2);

            // Solved by a tap: the lock saves, deletes the key and closes itself.
            Bag.SelectItem("LockChessMoveBase");
            // m_CompleteClose makes the lock close its pop itself once solved.
            Arm(lk).m_CompleteClose = true;
            lk.m_Triggers[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(GameDataManager.GetOpreationData("M1Lock"));
            // Only the lock item remains, because the solved lock deleted M1Key.
            Assert.Equal(new[] { "LockChessMoveBase" }, GameDataManager.m_BagData);
            // The close happens over frames; 40 are run before checking it.
            Engine.RunFrames(40);
            Assert.False(lk.gameObject.activeSelf || UIRoot.Instance.m_PopCloseMask.enabled || Bag.m_SelectedItem != null);
            TestGame.NoExceptions();
        }

        [Fact]
        public void TextsComeInTheSavedLanguage()
        {
            Launch().StartGame();
            // The saved language is 2, and text ids resolve in it.
            Assert.Equal(2, GameDataManager.Language);
            Assert.Equal("Rate the game?", Scrpts.Game01.LanguageManager.Instance.GetText("2049"));
            DataManager.Gold = 5;
            Scrpts.Game01.Window_Tips tips = WindowManager.Instance.OpenWindow<Scrpts.Game01.Window_Tips>(WindowName.Window_Tips);
            Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            // Cw and the tips window are both open, so the 2-gold use shows up in the tips gold
            // count: 5 minus 2 gives 3.
            cw.ShowUseGoldConfirm(2, () => { });
            Assert.Equal("Use 2 gold? Yes Cancel", cw.m_CWContent.text + " " + cw.m_CWYesText.text + " " + cw.m_CWNoText.text);
            cw.Btn_CWYes();
            Assert.Equal("3", tips.m_GoldCountText.text);
            UIRoot.Instance.ShowTop("109");
            // ShowTop shows text 109 as stored, with the [consume] placeholder left unfilled.
            Assert.Equal("Skip this puzzle for [consume] gold?", UIRoot.Instance.m_TopText.text);
            TestGame.NoExceptions();
        }
    }
}
