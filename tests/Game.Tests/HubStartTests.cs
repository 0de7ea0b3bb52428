// The hub's start, menu, game list, launches and downloads, run through the program's own classes.
using System.IO;
using System.IO.Compression;
using Example;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a data folder made by TestGame.Prepare and drives the hub's windows,
    /// its settings and the local resource server.
    /// </summary>
    public class HubStartTests
    {
        // Starts the program (again) in the data folder work, until BelnoLor's start window is open.
        static GameManager StartIn(string work)
        {
            // StartIn may run again on the same folder, as several tests do to check what survives
            // a restart.
            GameHost.Prepare(work);
            GameManager gm = GameHost.StartScene();
            Assert.True(GameHost.RunUntilStartWindow(), "BelnoLor's start window did not open");
            Engine.RunUntil(() => gm.IsGameManagerInit, 300);
            return gm;
        }

        static string Persistent(string work, string file)
        {
            return Path.Combine(work, "persistent", file);
        }

        [Fact]
        public void StartImportsTheStandaloneBelnoLorSaveOnce()
        {
            string work = TestGame.Prepare();
            // These three files are BelnoLor's own saves; Purchases and Missions store parallel
            // keys and values arrays.
            File.WriteAllText(Persistent(work, "Settings"), "{\"GoldCount\":12}");
            File.WriteAllText(Persistent(work, "Purchases"), "{\"keys\":[\"NoAd\"],\"values\":[true]}");
            File.WriteAllText(Persistent(work, "Missions"), "{\"keys\":[\"Mission1\"],\"values\":[4]}");

            StartIn(work);
            Assert.Equal(12, DataManager.Gold);
            Assert.True(belnolor.GameDataManager.Instance.GetPurchaseInfo("NoAd"));
            Assert.Equal(4, belnolor.GameDataManager.Instance.m_MissionDic["Mission1"]);
            // The SDK's login record goes out three seconds after the start.
            Assert.True(Engine.RunUntil(() => ASCSDKInterface.Instance.SubmittedData.Count > 0, 300));
            Assert.True(Time.time >= 3f, "login record sent at " + Time.time + " s");
            Assert.Equal(3, ASCSDKInterface.Instance.SubmittedData[0].dataType);

            // A later start leaves the hub's gold alone.
            DataManager.Gold = 3;
            // The Settings file with 12 gold is still in place, so a second import would have
            // changed the gold from 3.
            StartIn(work);
            Assert.Equal(3, DataManager.Gold);
            TestGame.NoExceptions();
        }

        [Fact]
        public void ImportKeepsTheHubsGoldWhenItIsMore()
        {
            string work = TestGame.Prepare();
            // The hub's own GameSetting already holds 20 gold as a string. Against BelnoLor's 12
            // the hub keeps 20.
            File.WriteAllText(Persistent(work, "GameSetting"), "{\"keys\":[\"Gold\"],\"values\":[\"20\"]}");
            File.WriteAllText(Persistent(work, "Settings"), "{\"GoldCount\":12}");

            StartIn(work);
            Assert.Equal(20, DataManager.Gold);
        }

        [Fact]
        public void HubMenuOpensListAndStoreTogglesSoundRefusesGiftAndQuits()
        {
            string work = TestGame.Prepare();
            StartIn(work);
            Window_Start menu = WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
            Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);

            menu.Btn_MissionClick();
            Assert.True(WindowManager.Instance.GetWindow<Window_Select>(WindowName.Window_Select).gameObject.activeSelf);
            menu.Btn_StoreClick();
            Assert.True(WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).gameObject.activeSelf);

            menu.Btn_SoundClick();
            Assert.False(DataManager.IsOpenSound);
            Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
            // The default 1 would come back if nothing had been written, so 0 proves the setting
            // was saved.
            Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
            // PlayBGM does not start the music while sound is off.
            SoundManager.Instance.PlayBGM();
            Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
            Assert.Same(menu.m_SoundBtnSprites[1], menu.m_SoundBtnImage.sprite);

            int gold = DataManager.Gold;
            menu.Btn_OpenGift();
            Assert.Equal("兑换失败！", UIRoot.Instance.m_FloatingText.text);
            Assert.Equal(gold, DataManager.Gold);

            menu.Btn_QuitGame();
            Assert.True(Application.QuitRequested);

            // The sound stays off after a new start: the menu's music does not play.
            StartIn(work);
            menu = WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
            Assert.False(DataManager.IsOpenSound);
            Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
            Assert.Same(menu.m_SoundBtnSprites[1], menu.m_SoundBtnImage.sprite);
            TestGame.NoExceptions();
        }

        [Fact]
        public void GameListShowsCatalogueLocksAndLabels()
        {
            string work = TestGame.Prepare();
            StartIn(work);
            GameItem[] items = OpenList();
            Assert.Equal(new[] { "BelnoLor", "HuangCun", "TeGong" }, System.Array.ConvertAll(items, i => i.m_NameTxt.text));
            Assert.Equal(new[] { "开始游戏", "1元提前解锁", "1元提前解锁" }, System.Array.ConvertAll(items, i => i.m_BtnTxt.text));
            // Only BelnoLor starts unlocked; the other two show their price label and lock.
            Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(items, i => i.m_LockObj.activeSelf));

            // A locked game opens the shop tip; BelnoLor finished offers the next game for sale, still locked.
            items[2].Btn_Click();
            Assert.True(WindowManager.Instance.GetWindow<Window_GoShopTip>(WindowName.Window_GoShopTip).gameObject.activeSelf);
            // HX_Over "1" marks BelnoLor as finished. HuangCun then shows the unlock-now label
            // without its lock, while TeGong keeps its price label.
            DataManager.SaveSetting("HX_Over", "1");
            items = OpenList();
            Assert.Equal("立即解锁", items[1].m_BtnTxt.text);
            Assert.False(items[1].m_LockObj.activeSelf);
            Assert.Equal("1元提前解锁", items[2].m_BtnTxt.text);

            // Bought: every game unlocked, to download, to update (bundles but no version key), or to start.
            DataManager.SaveSetting("BuyItem", "1");
            foreach (string ab in DataManager.gameConfig.list[1].ABNames)
            {
                // Bundle folders alone, without the version key, make HuangCun show the update
                // label. TeGong has neither, so it shows the download label.
                Directory.CreateDirectory(Persistent(work, "DownRes/" + ab));
            }
            items = OpenList();
            Assert.Equal(new[] { "开始游戏", "更新资源", "下载资源" }, System.Array.ConvertAll(items, i => i.m_BtnTxt.text));
            DataManager.SaveSetting("HuangCun" + HC_Game.ver, "HuangCun" + HC_Game.ver);
            items = OpenList();
            Assert.Equal("开始游戏", items[1].m_BtnTxt.text);
            TestGame.NoExceptions();
        }

        // Opens (or reopens) the game list as the hub menu does; its entries in catalogue order.
        static GameItem[] OpenList()
        {
            // Reopening the start window before the list rebuilds the entries, so each call
            // reflects the latest settings.
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start).Btn_MissionClick();
            return WindowManager.Instance.GetWindow<Window_Select>(WindowName.Window_Select).m_ItemPreant.GetComponentsInChildren<GameItem>();
        }

        [Fact]
        public void LaunchesEachGameUnderTheGameRootAndGoesBackToTheHub()
        {
            string work = TestGame.Prepare();
            GameManager gm = StartIn(work);
            DataManager.SaveSetting("BuyItem", "1");
            // Copies shipped bundles for HuangCun and TeGong (catalogue 1 and 2) into DownRes;
            // BelnoLor at 0 needs none.
            for (int g = 1; g < 3; g++)
            {
                GameItemData data = DataManager.gameConfig.list[g];
                foreach (string ab in data.ABNames)
                {
                    CopyFolder(Path.Combine(Application.streamingAssetsPath, ab), Persistent(work, "DownRes/" + ab));
                }
            }
            DataManager.SaveSetting("HuangCun" + HC_Game.ver, "HuangCun" + HC_Game.ver);
            DataManager.SaveSetting("TeGong" + TG_Game.ver, "TeGong" + TG_Game.ver);

            string[] roots = { "BelnolorGameManager", "HC_GameManager", "TG_GameManager" };
            System.Type[] managers = { typeof(belnolor.GameManager), typeof(Scrpts.Game01.GameManager), typeof(Game02.GameManager) };
            int[] types = { (int)GameType.belnolor, (int)GameType.baixiaoquan, (int)GameType.tegong };
            for (int g = 0; g < 3; g++)
            {
                OpenList()[g].Btn_Click();
                CanvasGroup cover = GameLoading.Instance.GetComponent<CanvasGroup>();
                // Right after the click the loading cover blocks input until the game is in place.
                Assert.True(cover.blocksRaycasts, "no loading cover for " + roots[g]);
                // childCount 1 also shows the previous game's root was removed before the next was
                // added.
                Assert.True(Engine.RunUntil(() => gm.m_GameRoot.childCount == 1 && gm.m_GameRoot.GetChild(0).name == roots[g] && !cover.blocksRaycasts, 600), roots[g] + " did not start");
                Assert.NotNull(gm.m_GameRoot.GetChild(0).GetComponent(managers[g]));
                Assert.Equal(types[g], DataManager.GameType);
                // GameID is the catalogue index plus one: BelnoLor 1, HuangCun 2, TeGong 3.
                Assert.Equal(g + 1, gm.GameID);
                Assert.False(WindowManager.Instance.GetWindow<Window_Select>(WindowName.Window_Select).gameObject.activeSelf);
            }

            // TeGong's way back: the hub opens the first game's start window again.
            Game02.GameManager.Instance.BackToFirst();
            Assert.True(GameHost.RunUntilStartWindow());
            Engine.RunFrames(2);
            Assert.Equal("BelnolorGameManager", gm.m_GameRoot.GetChild(0).name);
            Assert.Equal(1, gm.m_GameRoot.childCount);
            Assert.True(UIRoot.Instance.gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        static void CopyFolder(string from, string to)
        {
            // File.Copy without overwrite throws if a target file exists, so each target must
            // start empty. Subfolders are not copied.
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
            {
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            }
        }

        [Fact]
        public void DownloadsWarnsOnMobileDataRetriesUnzipsAndLaunches()
        {
            string work = TestGame.Prepare();
            GameManager gm = StartIn(work);
            DataManager.SaveSetting("BuyItem", "1");
            // On mobile data the hub asks before downloading.
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;

            // Mobile data: HuangCun asks first; cancel downloads nothing.
            OpenList()[1].Btn_Click();
            Window_DownTip tip = WindowManager.Instance.GetWindow<Window_DownTip>(WindowName.Window_DownTip);
            // The prompt names the download size.
            Assert.Contains("44.8", tip.m_Text.text);
            tip.Btn_Cancel();
            // Cancel never creates the download window, so the lookup is null.
            Assert.Null(WindowManager.Instance.GetWindow<Window_Down>(WindowName.Window_Down));

            // Agreed, but the server has no file yet: an error and a retry button.
            OpenList()[1].Btn_Click();
            tip.Btn_Down();
            Window_Down down = WindowManager.Instance.GetWindow<Window_Down>(WindowName.Window_Down);
            // The download reply comes in real time, so frames are run with real pauses.
            Assert.True(RealRunUntil(() => down.m_TryObj.activeSelf));
            Assert.Equal("错误!", down.m_Text.text);

            // A broken file fails to unpack: an error and a retry button again, no version key.
            string served = Path.Combine(work, "server", "huangcun" + HC_Game.ver + ".zip");
            File.WriteAllText(served, "not a zip");
            down.Btn_OnTry();
            Assert.True(RealRunUntil(() => down.m_TryObj.activeSelf));
            Assert.Equal("错误!", down.m_Text.text);
            // A failed unpack leaves the version key empty.
            Assert.Equal("", DataManager.GetSetttingData("HuangCun" + HC_Game.ver, ""));
            // The broken file is removed before MakeZip writes the real zip under the same name.
            File.Delete(served);

            // Retry with the file served: progress, unzip into DownRes, the version key, then the game.
            MakeZip(work, "huangcun" + HC_Game.ver + ".zip", DataManager.gameConfig.list[1].ABNames);
            down.Btn_OnTry();
            Assert.True(RealRunUntil(() => down.m_GoGameObj.activeSelf));
            Assert.Equal(1f, down.m_ProgressBar.Value);
            // Entries unpack as bundle/file, so BagItems.json lands in DownRes/hc_gamedata.
            Assert.True(File.Exists(Persistent(work, "DownRes/hc_gamedata/BagItems.json")));
            // The downloaded zip is deleted after unpacking.
            Assert.False(File.Exists(Persistent(work, "huangcun" + HC_Game.ver + ".zip")));
            Assert.Equal("HuangCun" + HC_Game.ver, DataManager.GetSetttingData("HuangCun" + HC_Game.ver, ""));
            down.Btn_GoGame();
            Assert.True(Engine.RunUntil(() => gm.m_GameRoot.childCount == 1 && gm.m_GameRoot.GetChild(0).name == "HC_GameManager", 600));
            Assert.False(down.gameObject.activeSelf);

            // On Wi-Fi TeGong downloads at once; closing the window stops it: no key, no game.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            MakeZip(work, "tegong" + TG_Game.ver + ".zip", DataManager.gameConfig.list[2].ABNames);
            OpenList()[2].Btn_Click();
            Assert.True(down.gameObject.activeSelf);
            down.Btn_Close();
            // Thirty frames of about 10 ms each give a stopped download time to finish had it kept
            // going.
            RealRunUntil(() => false, 30);
            Assert.False(down.gameObject.activeSelf);
            Assert.Equal("", DataManager.GetSetttingData("TeGong" + TG_Game.ver, ""));
            // HuangCun stays in the game root, so the closed download launched nothing.
            Assert.Equal("HC_GameManager", gm.m_GameRoot.GetChild(0).name);
            TestGame.NoExceptions();
        }

        [Fact]
        public void WithoutServerTimePickingAGameAsksToRetry()
        {
            string work = TestGame.Prepare();
            // With the server stopped, the hub cannot finish its init.
            GameHost.Server.Stop();
            GameManager gm = GameHost.StartScene();
            Assert.True(GameHost.RunUntilStartWindow());
            Engine.RunFrames(30);
            Assert.False(gm.IsGameManagerInit);

            OpenList()[0].Btn_Click();
            Window_NetWorkError error = WindowManager.Instance.GetWindow<Window_NetWorkError>(WindowName.Window_NetWorkError);
            Assert.True(error.gameObject.activeSelf);
            // GameID stays 0: no game was launched.
            Assert.Equal(0, gm.GameID);

            // The network is back: retry takes the server time.
            LocalServer server = LocalServer.Start(Path.Combine(work, "server"));
            // A new server becomes the proxy so the retry can reach it.
            LocalServer.UseAsProxy(server);
            error.Btn_ReTry();
            Assert.False(error.gameObject.activeSelf);
            Assert.True(Engine.RunUntil(() => gm.IsGameManagerInit, 300));
            server.Stop();
            TestGame.NoExceptions();
        }

        // Runs frames with a little real time each, for replies that come in real time.
        static bool RealRunUntil(System.Func<bool> done, int maxFrames = 1000)
        {
            return Engine.RunUntil(() =>
            {
                // Each frame sleeps 10 ms, so the default 1000 frames give at least 10 s of real
                // time, and 30 frames about 0.3 s.
                System.Threading.Thread.Sleep(10);
                return done();
            }, maxFrames);
        }

        // The resource server's zip of those shipped bundles.
        static void MakeZip(string work, string file, string[] bundles)
        {
            // The staging folder sits in work with a name taken from the zip.
            string from = Path.Combine(work, "zip-" + file);
            foreach (string ab in bundles)
            {
                // Each bundle becomes a subfolder, so the zip's entries keep their bundle folder.
                CopyFolder(Path.Combine(Application.streamingAssetsPath, ab), Path.Combine(from, ab));
            }
            // CreateFromDirectory writes into work/server, which the local server serves, and
            // throws if that zip already exists.
            ZipFile.CreateFromDirectory(from, Path.Combine(work, "server", file));
        }
    }
}
