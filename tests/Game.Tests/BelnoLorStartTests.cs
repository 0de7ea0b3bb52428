// BelnoLor's start window, store/purchase/gift/sound/language and in-game HUD jobs, run through the game's own windows.
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    using belnolor;

    /// <summary>
    /// Drives BelnoLor's start window, settings, store, dialogs and HUD through the game's own
    /// windows and checks the saved data, sound and SDK call log. StartWindow starts the game and
    /// lets it run until the game manager reports it is initialised. Play then writes a chapter and
    /// a saved scene and calls StartGame, so the game resumes in that scene, and it returns the
    /// HUD. Answer waits for the confirmation dialog, presses yes or cancel, and waits for it to
    /// close. Payment tests turn on ASCSDKInterface.StandInPays, and purchases only take effect
    /// after that.
    /// </summary>
    public class BelnoLorStartTests
    {
        static T Win<T>(WindowName name) where T : WindowBase
        {
            // Looks a window up by name. Tests use this to check windows that a button opened.
            return WindowManager.Instance.GetWindow<T>(name);
        }

        // The start, run until the server time is in (the store and the lucky draw need it).
        static Window_Start StartWindow()
        {
            Game.GameManager gm = TestGame.Start();
            // Waits at most 300 frames. The outcome is not checked, so the test goes on even if
            // the manager never reports itself initialised.
            Engine.RunUntil(() => gm.IsGameManagerInit, 300);
            return Win<Window_Start>(WindowName.Window_Start);
        }

        // Starts the game in that scene (as a saved resume point) and returns the HUD.
        static Window_Common Play(MissionName scene, int chapter = 1)
        {
            // Play begins from a fresh start each time, so a test that already called StartWindow
            // gets a new start here.
            StartWindow();
            // Written before StartGame because StartGame resumes from the saved scene. The
            // settings test shows this when it resumes Mission8.
            GameDataManager.Instance.ChapterIndex = chapter;
            GameDataManager.Instance.SaveMissionData(AppConst.LastSceneTag, (int)scene);
            GameManager.Instance.StartGame();
            // Waits up to 100 frames for the scene and does not check the outcome.
            Engine.RunUntil(() => MissionManager.Instance.m_MissionNow != null, 100);
            return Win<Window_Common>(WindowName.Window_Common);
        }

        // Presses a dialog button and lets the scroll roll shut.
        static void Answer(bool yes)
        {
            Window_CW cw = Win<Window_CW>(WindowName.Window_CW);
            // The button is pressed on the tenth frame after the dialog opened.
            Engine.RunFrames(10);
            if (yes)
            {
                cw.Btn_CWYes();
            }
            else
            {
                cw.Btn_CWCancel();
            }
            Engine.RunFrames(20);
        }

        static AudioSource Bgm()
        {
            // Tests read the music from the first AudioSource on the SoundManager. On the start
            // window its clip is bgm_mainmenu.
            return SoundManager.Instance.GetComponents<AudioSource>()[0];
        }

        [Fact]
        public void StartWindowShowsACharacterAWeatherAndTheSoundState()
        {
            Window_Start ws = StartWindow();

            Assert.True(ws.gameObject.activeSelf);
            // The start window shows exactly one character (a ChXXYNormal) and exactly one of its
            // background objects.
            Assert.Equal(1, ws.m_ChacaterParent.childCount);
            Assert.NotNull(ws.m_ChacaterParent.GetChild(0).GetComponent<ChXXYNormal>());
            Assert.Single(System.Array.FindAll(ws.m_BgGos, g => g.activeSelf));
            Assert.Same(ws.m_DrakTrans, ws.m_FlashImage.GetComponentInParent<HX_Drak>().transform.parent);
            Assert.Equal("bgm_mainmenu", Bgm().clip.name);
            Assert.True(Bgm().isPlaying);

            // The toggle turns sound off, pauses the music, shows the off sprite and saves
            // "Sound":false in the settings file under persistentDataPath. A second press starts
            // the music again.
            ws.Btn_SoundClick();
            Assert.False(GameDataManager.Instance.IsOpenSound);
            Assert.False(Bgm().isPlaying);
            Assert.Same(ws.m_SoundOffSprites[0], ws.m_SoundImage.sprite);
            Assert.Contains("\"Sound\":false", File.ReadAllText(Path.Combine(Application.persistentDataPath, AppConst.SettingFile)));
            ws.Btn_SoundClick();
            Assert.True(Bgm().isPlaying);
            TestGame.NoExceptions();
        }

        [Fact]
        public void UnlockNoticeRunsItsGuideOnceAndASeenGuideGivesTheNoticeAlone()
        {
            Window_Start ws = StartWindow();
            // Opened and closed once so the dialog exists and starts out hidden.
            Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            cw.Close();

            GameDataManager.Instance.SavePurchaseInfo("UnlockEnd1");
            // With UnlockEnd1 saved, the notice shows text 2058. Answering yes runs a three-step
            // guide, and GuideEnd1 and GuideEnd are saved when it ends.
            ws.ChargeUnLock();
            Assert.True(cw.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("2058"), cw.m_CWContent.text);
            Answer(true);
            Game.Guide guide = UIRoot.Instance.m_Guide;
            for (int i = 0; i < 3; i++)
            {
                Assert.True(guide.gameObject.activeSelf);
                guide.Complete();
            }
            Assert.True(GameDataManager.Instance.GetPurchaseInfo("GuideEnd1"));
            Assert.True(GameDataManager.Instance.GetPurchaseInfo("GuideEnd"));
            // The notice for this ending is not shown a second time.
            ws.ChargeUnLock();
            Assert.False(cw.gameObject.activeSelf);

            // The third ending shares the finished "GuideEnd" guide: notice only, marked seen at once.
            GameDataManager.Instance.SavePurchaseInfo("UnlockEnd3");
            // Ending 3 shows text 2060 and saves GuideEnd3 straight away. Because GuideEnd is
            // already saved, answering yes starts no guide.
            ws.ChargeUnLock();
            Assert.Equal(LanguageManager.Instance.GetText("2060"), cw.m_CWContent.text);
            Assert.True(GameDataManager.Instance.GetPurchaseInfo("GuideEnd3"));
            Answer(true);
            Assert.False(guide.gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void StartGoesThroughTheHubChooserToTheFirstScene()
        {
            Window_Start ws = StartWindow();

            // The start button opens the hub chooser. Choosing "HX_Game" loads Mission2 on a fresh
            // save, hides the start window and the chooser, and shows the HUD and the bag.
            ws.Btn_Start();
            Game.Window_Select select = Game.WindowManager.Instance.GetWindow<Game.Window_Select>(Game.WindowName.Window_Select);
            Assert.True(select.gameObject.activeSelf);
            select.OnItemClick("HX_Game");
            Assert.True(Engine.RunUntil(() => MissionManager.Instance.m_MissionNow != null, 200));

            Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.False(ws.gameObject.activeSelf);
            Assert.False(select.gameObject.activeSelf);
            Assert.True(Win<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
            Assert.True(Win<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void SettingsGoBackToStartAndStartContinuesTheSavedScene()
        {
            Window_Common hud = Play(MissionName.Mission2);
            // A plain GoTo saves Mission8 as the scene to resume.
            GameManager.Instance.GoTo(MissionName.Mission8);
            Engine.RunFrames(5);

            // This HUD button opens the settings window with its main panel m_SetttingGo active.
            hud.Btn_ShowCloseConfirm();
            Window_Setting setting = Win<Window_Setting>(WindowName.Window_Setting);
            Assert.True(setting.m_SetttingGo.activeSelf);
            // Going back to start hides the HUD and leaves no mission running. StartGame then
            // returns to the saved Mission8.
            setting.Btn_BackToStart();
            Engine.RunFrames(5);
            Assert.True(Win<Window_Start>(WindowName.Window_Start).gameObject.activeSelf);
            Assert.False(hud.gameObject.activeSelf);
            Assert.Null(MissionManager.Instance.m_MissionNow);

            GameManager.Instance.StartGame();
            Engine.RunFrames(5);
            Assert.Equal(MissionName.Mission8, MissionManager.Instance.m_MissionNow.m_MissionName);
            TestGame.NoExceptions();
        }

        [Fact]
        public void ExtraPanelSlidesAndAnExtraChapterOpensWithTheHud()
        {
            Window_Start ws = StartWindow();

            // After 15 frames the extra panel sits at x 0 and the button panel has moved out to x
            // 800.
            ws.Btn_Extra();
            Engine.RunFrames(15);
            Assert.Equal(0f, ws.m_ExtraPanel.anchoredPosition.x);
            Assert.Equal(800f, ws.m_ButtonPanel.anchoredPosition.x);
            // Takes the scene as an int. Mission14 opens with the HUD shown and the start window
            // hidden.
            ws.Btn_EnterExtra((int)MissionName.Mission14);
            Engine.RunFrames(5);

            Assert.Equal(MissionName.Mission14, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.False(ws.gameObject.activeSelf);
            Assert.True(Win<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void SecondPlaythroughPromptIsAskedOnceAndGoesToTheSavedScene()
        {
            Window_Start ws = StartWindow();
            GameDataManager.Instance.SaveMissionData(AppConst.LastSceneTag, (int)MissionName.Mission6);

            // The second-playthrough prompt uses its own yes and no captions. Cancelling opens no
            // scene.
            ws.Btn_TwoLv();
            Window_CW cw = Win<Window_CW>(WindowName.Window_CW);
            Assert.Equal("前往", cw.m_CWYesText.text);
            Assert.Equal("不去", cw.m_CWNoText.text);
            Answer(false);
            Assert.Null(MissionManager.Instance.m_MissionNow);
            // Once answered, the prompt does not show again.
            ws.Btn_TwoLv();
            Assert.False(cw.gameObject.activeSelf);

            // Answering yes here goes to the saved Mission6.
            ws.Btn_ThreeLv();
            Answer(true);
            Engine.RunFrames(5);
            Assert.Equal(MissionName.Mission6, MissionManager.Instance.m_MissionNow.m_MissionName);
            TestGame.NoExceptions();
        }

        [Fact]
        public void DeleteSaveClearsProgressAndKeepsLanguageAndSound()
        {
            Window_Start ws = StartWindow();
            GameDataManager.Instance.SaveMissionData(AppConst.LastSceneTag, (int)MissionName.Mission8);
            GameDataManager.Instance.ChapterIndex = 3;
            GameDataManager.Instance.StepNow = 1;
            GameDataManager.Instance.SavePurchaseInfo("UnlockEnd1");
            GameDataManager.Instance.Language = 2;
            // Sound is turned off so the test can show it stays off after the delete.
            ws.Btn_SoundClick();

            ws.Btn_DeleteInfos();

            // Asked with 2 as the default, the saved scene reads 2, so the saved Mission8 is gone.
            // Chapter and step are back to 1, the unlock is cleared and the purchase file is
            // deleted.
            Assert.Equal(2, GameDataManager.Instance.GetMissionData(AppConst.LastSceneTag, 2));
            Assert.Equal(1, GameDataManager.Instance.ChapterIndex);
            Assert.Equal(1, GameDataManager.Instance.StepNow);
            Assert.False(GameDataManager.Instance.GetPurchaseInfo("UnlockEnd1"));
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, AppConst.PurchaseFile)));
            // The language and the sound setting survive the delete, and the music stays stopped.
            Assert.Equal(2, GameDataManager.Instance.Language);
            Assert.False(GameDataManager.Instance.IsOpenSound);
            Assert.False(Bgm().isPlaying);
            TestGame.NoExceptions();
        }

        [Fact]
        public void QuitAsksTheApplicationToQuit()
        {
            StartWindow().Btn_QuitGame();
            // The quit button is expected to set Application.QuitRequested. This test does not
            // call NoExceptions.
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void RemoveAdsIsBoughtOnlyWhenPaidAndThenStopsTheAds()
        {
            Window_Start ws = StartWindow();
            ws.Btn_RemoveAd();
            Window_Setting setting = Win<Window_Setting>(WindowName.Window_Setting);
            Assert.True(setting.m_AdRemoveGo.activeSelf);

            // The first press logs a Pay call for IAPItem.BuyAd, but the payment does not succeed.
            // The purchase is not saved, the button stays visible and ads are not marked as
            // bought.
            setting.Btn_RemoveAd();
            Assert.Contains("Pay:" + IAPItem.BuyAd, ASCSDKInterface.Instance.Calls);
            Assert.False(GameDataManager.Instance.GetPurchaseInfo("BuyAd"));
            Assert.True(setting.m_BtnRemoveAdGo.activeSelf);
            Assert.False(AdManager.IsBuyAd);

            // Once payment succeeds, BuyAd is saved, the remove-ads button is hidden and
            // AdManager.IsBuyAd is set.
            ASCSDKInterface.StandInPays = true;
            setting.Btn_RemoveAd();
            Assert.True(GameDataManager.Instance.GetPurchaseInfo("BuyAd"));
            Assert.False(setting.m_BtnRemoveAdGo.activeSelf);
            Assert.True(AdManager.IsBuyAd);
            // The call log is cleared first, so a missing ShowBanner entry shows that the banner
            // call was dropped.
            ASCSDKInterface.Instance.Calls.Clear();
            AdManager.Instance.ShowBannerAd();
            Assert.DoesNotContain("ShowBanner", ASCSDKInterface.Instance.Calls);
            TestGame.NoExceptions();
        }

        [Fact]
        public void StoreOpensFromStartAndAGoldBuyInGameReachesTheHud()
        {
            Window_Start ws = StartWindow();
            // The store can be opened from the start window. It is closed here before Play
            // restarts the game.
            ws.Btn_StoreClick();
            Game.Window_Store store = Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store1);
            Assert.True(store.gameObject.activeSelf);
            store.Close();

            Window_Common hud = Play(MissionName.Mission2);
            Engine.RunFrames(2);
            hud.Btn_ShowCloseConfirm();
            // Opening the store from settings hides the settings window.
            Win<Window_Setting>(WindowName.Window_Setting).Btn_StoreClick();
            store = Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store1);
            Assert.False(Win<Window_Setting>(WindowName.Window_Setting).gameObject.activeSelf);
            int gold = GameDataManager.Instance.GoldCount;
            // An unpaid purchase leaves the gold unchanged. A paid purchase adds gold, and the HUD
            // gold text shows the new total.
            store.m_StoreItems[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(gold, GameDataManager.Instance.GoldCount);

            ASCSDKInterface.StandInPays = true;
            store.m_StoreItems[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(GameDataManager.Instance.GoldCount > gold);
            Assert.Equal(GameDataManager.Instance.GoldCount.ToString(), hud.m_GoldText.text);
            TestGame.NoExceptions();
        }

        [Fact]
        public void GiftCodeIsRefusedAndGivesNoGold()
        {
            Window_Start ws = StartWindow();
            int gold = GameDataManager.Instance.GoldCount;

            // The exchange is refused: the floating text gets the message asserted here and the
            // gold count is unchanged.
            ws.Btn_ExchangeClick();

            Assert.Equal("兑换失败！", UIRoot.Instance.m_FloatingText.text);
            Assert.Equal(gold, GameDataManager.Instance.GoldCount);
            TestGame.NoExceptions();
        }

        [Fact]
        public void LanguageChangeReloadsTheTextsAndWrapsAround()
        {
            Window_Common hud = Play(MissionName.Mission2);
            hud.Btn_ShowCloseConfirm();
            Window_Setting setting = Win<Window_Setting>(WindowName.Window_Setting);

            // Stepping forward from language 1 gives 2 and reloads the texts. Text 100 now reads
            // "Start", and the settings title is refreshed from TextID.Setting.
            setting.Btn_ChangeLanguage(1);
            Engine.RunFrames(2);
            Assert.Equal(2, GameDataManager.Instance.Language);
            Assert.Equal("Start", LanguageManager.Instance.GetText("100"));
            Assert.Equal(LanguageManager.Instance.GetText(((int)TextID.Setting).ToString()), setting.m_TitleText.text);

            // Two steps back go from 2 to 1, and then from 1 wrap round to 7.
            setting.Btn_ChangeLanguage(-1);
            setting.Btn_ChangeLanguage(-1);
            Engine.RunFrames(2);
            Assert.Equal(7, GameDataManager.Instance.Language);
            TestGame.NoExceptions();
        }

        [Fact]
        public void SoundInSettingsPausesAndResumesTheMusic()
        {
            Window_Common hud = Play(MissionName.Mission2);
            hud.Btn_ShowCloseConfirm();
            Window_Setting setting = Win<Window_Setting>(WindowName.Window_Setting);

            // The settings sound button does the same as the start window's: sound off, music
            // paused and the off sprite shown, and pressing it again brings the music back.
            setting.Btn_Sound();
            Assert.False(GameDataManager.Instance.IsOpenSound);
            Assert.False(Bgm().isPlaying);
            Assert.Same(setting.m_SoundOffSprites[0], setting.m_SoundImage.sprite);
            setting.Btn_Sound();
            Assert.True(GameDataManager.Instance.IsOpenSound);
            Assert.True(Bgm().isPlaying);
            TestGame.NoExceptions();
        }

        [Fact]
        public void TipsChargeTheFirstTipOfAStepAndBuyTheNextWithGold()
        {
            Window_Common hud = Play(MissionName.Mission2);
            // The step is set to 1 and then to 2. At step 2 the tips window opens on Tip3.
            GameDataManager.Instance.StepNow = 1;
            GameDataManager.Instance.StepNow = 2;
            Game.DataManager.Gold = 5;

            // Opening the tips saves UnLockTip3 and costs one gold, so the gold goes from 5 to 4.
            hud.Btn_ShowTip();
            Window_Tips tips = Win<Window_Tips>(WindowName.Window_Tips);
            Assert.True(tips.gameObject.activeSelf);
            Assert.Equal("Tip3", tips.m_TipImage.sprite.name);
            Assert.True(GameDataManager.Instance.GetPurchaseInfo("UnLockTip3"));
            Assert.Equal(4, GameDataManager.Instance.GoldCount);

            // Moving on to Tip4 buys it for one more gold (4 to 3). Going back and forward again
            // costs nothing, since Tip4 is already bought.
            tips.Btn_Next();
            Assert.Equal("Tip4", tips.m_TipImage.sprite.name);
            Assert.Equal(3, GameDataManager.Instance.GoldCount);
            tips.Btn_Prev();
            Assert.Equal("Tip3", tips.m_TipImage.sprite.name);
            tips.Btn_Next();
            Assert.Equal("Tip4", tips.m_TipImage.sprite.name);
            Assert.Equal(3, GameDataManager.Instance.GoldCount);

            // The tip button toggles: the first press closes the window, and the next reopens it
            // on Tip3 without charging again.
            hud.Btn_ShowTip();
            Assert.False(tips.gameObject.activeSelf);
            hud.Btn_ShowTip();
            Assert.Equal("Tip3", tips.m_TipImage.sprite.name);
            Assert.Equal(3, GameDataManager.Instance.GoldCount);
            TestGame.NoExceptions();
        }

        [Fact]
        public void TipWithoutEnoughGoldOffersTheStore()
        {
            Window_Common hud = Play(MissionName.Mission2);
            // The single gold is spent on opening the first tip, which leaves 0.
            Game.DataManager.Gold = 1;
            hud.Btn_ShowTip();
            Window_Tips tips = Win<Window_Tips>(WindowName.Window_Tips);

            // With no gold left, the next tip is not bought. The view stays on Tip1 and the dialog
            // shows text 129. Answering yes opens the store.
            tips.Btn_Next();

            Window_CW cw = Win<Window_CW>(WindowName.Window_CW);
            Assert.Equal(LanguageManager.Instance.GetText("129"), cw.m_CWContent.text);
            Assert.Equal("Tip1", tips.m_TipImage.sprite.name);
            Assert.False(GameDataManager.Instance.GetPurchaseInfo("UnLockTip2"));
            Assert.Equal(0, GameDataManager.Instance.GoldCount);
            Answer(true);
            Assert.True(Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store1).gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void NoticeMailCanBeHiddenForGood()
        {
            Window_Common hud = Play(MissionName.Mission2);

            hud.Btn_ShowMail();
            // Cancelling leaves the notice mail enabled. The next press shows text 2083, and
            // answering yes sets CloseChange and disables the mail button.
            Answer(false);
            Assert.False(GameDataManager.Instance.CloseChange);
            hud.Btn_ShowMail();
            Assert.Equal(LanguageManager.Instance.GetText("2083"), Win<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Answer(true);

            Assert.True(GameDataManager.Instance.CloseChange);
            Assert.False(hud.m_ChangeMail.enabled);
            TestGame.NoExceptions();
        }

        [Fact]
        public void RatingWindowOffersItsRateButtonAfterTheSpinAndRatingGivesGold()
        {
            Play(MissionName.Mission2);
            Window_Mail mail = WindowManager.Instance.OpenWindow<Window_Mail>(WindowName.Window_Mail);
            Engine.Frame();
            // The rate button does not take clicks while the spin runs. After 1.1 seconds it is
            // active and clickable.
            Assert.False(mail.m_AppriseTrigger.raycastTarget);
            Engine.RunSeconds(1.1f);
            Assert.True(mail.m_AppriseTrigger.gameObject.activeSelf);
            Assert.True(mail.m_AppriseTrigger.raycastTarget);

            int gold = GameDataManager.Instance.GoldCount;
            // Rating and answering yes set IsApprise and add 3 gold.
            mail.Btn_MailClick();
            Answer(true);
            Assert.True(GameDataManager.Instance.IsApprise);
            Assert.Equal(gold + 3, GameDataManager.Instance.GoldCount);
            TestGame.NoExceptions();
        }

        [Fact]
        public void MapSwitchesToThePairedSceneWithACrossFade()
        {
            // Chapter 4, starting in Mission8, whose map trigger takes clicks from the start.
            Window_Common hud = Play(MissionName.Mission8, 4);
            Assert.True(hud.m_MapTrigger.raycastTarget);

            hud.Btn_OpenMap();
            Window_Map map = Win<Window_Map>(WindowName.Window_Map);
            // Scenes come in pairs on the map. The name background for Mission8 is at index
            // Mission8 / 2, using integer division, and shows the second name sprite.
            Assert.Same(map.m_NameSprites[1], map.m_NamesBg[(int)MissionName.Mission8 / 2].sprite);
            map.Btn_Exchange();
            // The switch is done once the cross-fade's black image stops catching raycasts,
            // checked for up to 200 frames. Mission3 is then running and saved as the scene to
            // resume.
            Assert.True(Engine.RunUntil(() => !UIRoot.Instance.m_LoadImage.raycastTarget, 200));

            Assert.Equal(MissionName.Mission3, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.Equal((int)MissionName.Mission3, GameDataManager.Instance.GetMissionData(AppConst.LastSceneTag));
            Assert.False(map.gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void MapInMission11StartsItsChatInsteadOfSwitching()
        {
            Window_Common hud = Play(MissionName.Mission11);
            hud.Btn_OpenMap();

            // In Mission11 the map button starts a chat and the scene stays the same. After 30
            // unread frames, chat 60 is not yet saved as watched.
            Win<Window_Map>(WindowName.Window_Map).Btn_Exchange();
            Engine.RunFrames(30);

            Assert.Equal(MissionName.Mission11, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(Win<Window_Chat>(WindowName.Window_Chat).gameObject.activeSelf);
            Assert.False(GameDataManager.Instance.GetOpreationData("WatchChat60"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void TitleFadedInOpensTheMapAndFadedOutDoesNot()
        {
            Window_Common hud = Play(MissionName.Mission8, 4);

            // The map trigger takes clicks only while the scene title is faded in.
            hud.HideMissionName();
            Assert.False(hud.m_MapTrigger.raycastTarget);
            hud.ShowMissionName();
            Assert.True(hud.m_MapTrigger.raycastTarget);
            TestGame.NoExceptions();
        }

        [Fact]
        public void TypedCaptionGoesWithTheBlackScreen()
        {
            Window_Common hud = Play(MissionName.Mission2);
            bool typed = false;

            // The caption typed on the black screen calls back within a second.
            hud.ShowBlackScreen("2083", () => typed = true);
            Engine.RunSeconds(1f);
            Assert.True(typed);
            // A normal hide fades the title to alpha 0 within 1.1 seconds. Hiding with true
            // disables the title text at once.
            hud.HideBlackScreen();
            Engine.RunSeconds(1.1f);
            Assert.Equal(0f, hud.m_TitleText.color.a);
            hud.ShowBlackScreen("2083", () => { });
            hud.HideBlackScreen(true);
            Assert.False(hud.m_TitleText.enabled);
            TestGame.NoExceptions();
        }

        [Fact]
        public void LuckyDrawFromTheHudSpinsAndShowsTheGoldInTheHud()
        {
            Window_Common hud = Play(MissionName.Mission2);
            Engine.RunFrames(2);
            // The lucky-draw count is read before the spin so the test can show that one spin uses
            // one draw.
            int count = Game.DataManager.LuckyCount;

            hud.Btn_OpenLucky();
            Window_Lucky lucky = Game.WindowManager.Instance.GetWindow<Window_Lucky>(Game.WindowName.Window_Lucky);
            Assert.True(lucky.gameObject.activeSelf);
            lucky.Btn_LockVideo();
            // After 15 seconds the spin has ended: the close button is shown, one draw is used,
            // and the HUD gold text shows the current gold.
            lucky.OnStartClick();
            Engine.RunSeconds(15);

            Assert.True(lucky.m_CloseBtn.gameObject.activeSelf);
            Assert.Equal(count - 1, Game.DataManager.LuckyCount);
            Assert.Equal(GameDataManager.Instance.GoldCount.ToString(), hud.m_GoldText.text);
            TestGame.NoExceptions();
        }

        [Fact]
        public void AdConfirmGivesItsRewardOnlyForAWatchedAd()
        {
            Play(MissionName.Mission2);
            int done = 0;

            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(3, () => done++);
            // Answering yes plays the ad and gives the reward once.
            Answer(true);
            Assert.Equal(1, done);
            // The SDK's answer for a skipped video, to the handler the dialog's ad call registered.
            ASCSDKInterface.Instance.OnVideoCallBack(ASCSDKInterface.CallBackStatus.kCallBackFail);
            // A later fail callback does not give the reward a second time.
            Assert.Equal(1, done);
            TestGame.NoExceptions();
        }

        [Fact]
        public void GoldConfirmRunsTheActionThenTakesTheGoldAndCancelTakesNothing()
        {
            Play(MissionName.Mission2);
            Game.DataManager.Gold = 5;
            int done = 0;

            // Returns true when there is enough gold and asks first. Cancelling neither runs the
            // action nor takes any gold.
            Assert.True(GameDataManager.Instance.ChargeGoldUse(3, () => done++));
            Answer(false);
            Assert.Equal(0, done);
            Assert.Equal(5, GameDataManager.Instance.GoldCount);
            // On yes the action runs before any gold is taken, which is why it still sees 5. The 3
            // gold is taken afterwards, leaving 2.
            GameDataManager.Instance.ChargeGoldUse(3, () => { Assert.Equal(5, GameDataManager.Instance.GoldCount); done++; });
            Answer(true);
            Assert.Equal(1, done);
            Assert.Equal(2, GameDataManager.Instance.GoldCount);

            // With 2 gold, a cost of 3 returns false and shows text 129. The action never runs and
            // the gold stays at 2.
            Assert.False(GameDataManager.Instance.ChargeGoldUse(3, () => done++));
            Assert.Equal(LanguageManager.Instance.GetText("129"), Win<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Answer(true);
            Assert.Equal(1, done);
            Assert.Equal(2, GameDataManager.Instance.GoldCount);
            TestGame.NoExceptions();
        }

        [Fact]
        public void SkipOpensThePuzzleForGoldAndRefusesWithoutEnough()
        {
            Play(MissionName.Mission2);
            // The blank prefab carries a RectTransform and a SkipItem. The cost and the lock's
            // operation name are set on the prefab, so the copy made from it has them too.
            GameObject prefab = Engine.BlankPrefab("SkipItem", typeof(RectTransform), typeof(SkipItem));
            prefab.GetComponent<SkipItem>().m_Consume = 3;
            prefab.GetComponent<SkipItem>().m_Lock.m_OpreationName = "OpenM2Lock";
            SkipItem skip = Object.Instantiate(prefab, UIRoot.Instance.m_PopPanel).GetComponent<SkipItem>();
            // The gold label shows the cost as soon as the copy is made.
            Assert.Equal("3", skip.m_GoldText.text);

            Game.DataManager.Gold = 2;
            // With only 2 gold the skip is refused and the dialog shows text 129. Answering yes
            // leaves the lock shut and the skip button visible.
            skip.Btn_Skip();
            Assert.Equal(LanguageManager.Instance.GetText("129"), Win<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Answer(true);
            Assert.False(GameDataManager.Instance.GetOpreationData("OpenM2Lock"));
            Assert.True(skip.gameObject.activeSelf);

            Game.DataManager.Gold = 5;
            // With 5 gold, answering yes saves OpenM2Lock, hides the skip button and leaves 2
            // gold.
            skip.Btn_Skip();
            Answer(true);
            Assert.True(GameDataManager.Instance.GetOpreationData("OpenM2Lock"));
            Assert.False(skip.gameObject.activeSelf);
            Assert.Equal(2, GameDataManager.Instance.GoldCount);
            TestGame.NoExceptions();
        }
    }
}
