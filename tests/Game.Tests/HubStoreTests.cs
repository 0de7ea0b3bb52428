// The hub's store, lucky wheel, coupon and shop-tip windows, loading cover, floating text and guide,
// run through the program's own classes.
using System;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HubStoreTests
    {
        // Starts the program until BelnoLor's start window is open and the server time is in.
        static GameManager StartHub()
        {
            // Initialisation waits on the server time, so the test fails here if it has not
            // arrived within the limit; the extra frame lets the start window finish opening.
            GameManager gm = TestGame.Start();
            Assert.True(Engine.RunUntil(() => gm.IsGameManagerInit, 300));
            Engine.Frame();
            return gm;
        }

        static bool Shown(Component c, string child)
        {
            return c.transform.Find(child).gameObject.activeSelf;
        }

        /// <summary>
        /// The last message shown through ShowFloatingText, which the purchase, wheel and coupon
        /// paths all report through.
        /// </summary>
        static string Floating => UIRoot.Instance.m_FloatingText.text;

        [Fact]
        public void StoreListsProductsMarksFirstBuyAndBuysOnlyWhenPaid()
        {
            StartHub();
            Window_Store store = Window_Store.OpenWindow();
            StoreItem first = store.m_StoreItems[0];
            // Product 1 gives 10 gold and product 4 gives 300, the amounts the gold checks below
            // are built on.
            Assert.Equal(10, first.iapItem.CN_BuyNum);
            Assert.Equal(300, store.m_StoreItems[3].iapItem.CN_BuyNum);
            Assert.True(Shown(first, "FirstBuyObj"));
            Assert.False(Shown(store.m_StoreItems[1], "FirstBuyObj"));
            Assert.False(store.m_OneBuyOneObj.activeSelf);

            // Unpaid (the stand-in's default): the SDK was asked, nothing changes.
            first.GetComponent<Button>().onClick.Invoke();
            Assert.Contains("Pay:1", ASCSDKInterface.Instance.Calls);
            Assert.Equal("购买失败!", Floating);
            // Gold starts at 5 in a fresh game, so a failed payment must leave exactly that.
            Assert.Equal(5, DataManager.Gold);
            Assert.False(DataManager.GetSetttingData("BuyItem", false));

            // Paid: 10 gold + 2 for the first buy of product 1, games unlocked, no more ads, mark gone.
            ASCSDKInterface.StandInPays = true;
            first.GetComponent<Button>().onClick.Invoke();
            // 5 starting gold plus 10 for product 1 plus the first-buy bonus of 2 gives 17; the
            // window's gold text must follow the same value.
            Assert.Equal(17, DataManager.Gold);
            Assert.Equal("17", store.m_GoldCount.text);
            Assert.Equal("购买成功", Floating);
            Assert.True(DataManager.GetSetttingData("BuyItem", false));
            Assert.True(AdManager.IsBuyAd);
            Assert.False(Shown(first, "FirstBuyObj"));

            // The second buy has no first-buy bonus.
            first.GetComponent<Button>().onClick.Invoke();
            // 17 + 10 = 27: the bonus is paid only once per product.
            Assert.Equal(27, DataManager.Gold);
            TestGame.NoExceptions();
        }

        [Fact]
        public void StoreBuyNotifiesEveryGoldListenerWhenOneRemovesItself()
        {
            StartHub();
            Window_Store store = Window_Store.OpenWindow();
            object once = new object(), other = new object();
            int notified = 0;
            // This observer removes itself while the gold notification is being sent, which checks
            // that dispatch survives a listener leaving mid-loop.
            NotificationCenter.Instance.addObserver(o => NotificationCenter.Instance.RemoveObserver(once), once, NotificationName.RefreshGlod);
            NotificationCenter.Instance.addObserver(o => notified++, other, NotificationName.RefreshGlod);
            ASCSDKInterface.StandInPays = true;
            store.m_StoreItems[1].GetComponent<Button>().onClick.Invoke();
            // Removed so that later notifications in other tests cannot reach the counter.
            NotificationCenter.Instance.RemoveObserver(other);
            // The remaining listener must still be called once, even though the earlier one
            // dropped out during the same broadcast.
            Assert.Equal(1, notified);
            Assert.Equal(DataManager.Gold.ToString(), store.m_GoldCount.text);
            TestGame.NoExceptions();
        }

        [Fact]
        public void StoreItemWithoutFirstBuyMarkOrDoubleTextStillBuys()
        {
            StartHub();
            GameObject go = new GameObject("StoreItem", typeof(RectTransform), typeof(Button));
            // The object is inactive while the StoreItem is added, so Unity defers its Awake until
            // activation and m_ID is already 2 when the item first runs; it has no FirstBuyObj or
            // NumText2 children.
            go.SetActive(false);
            go.AddComponent<StoreItem>().m_ID = 2;
            go.SetActive(true);
            go.GetComponent<Button>().onClick.Invoke();
            Assert.Contains("Pay:2", ASCSDKInterface.Instance.Calls);
            TestGame.NoExceptions();
        }

        [Fact]
        public void StoreCouponCountsDownDoublesOneBuyAndExpires()
        {
            StartHub();
            // Server time is in seconds, so the coupon below lasts two hours.
            int now = (int)DataManager.ServerTime;
            DataManager.LuckyDoubleBuyTime = now + 7200;
            Window_Store store = Window_Store.OpenWindow();
            Assert.True(store.m_OneBuyOneObj.activeSelf);
            // The countdown may not have ticked yet; replacing 02:00:00 with 01:59:59 lets one
            // prefix match both the untouched and the first ticked value.
            Assert.StartsWith("01:59:5", store.m_OneBuyOneTxt.text.Replace("02:00:00", "01:59:59"));
            // NumText2 is the double-amount label an item shows while a coupon is active.
            Assert.True(Shown(store.m_StoreItems[1], "NumText2"));

            // The coupon doubles one buy (60 -> 120) and is used up.
            ASCSDKInterface.StandInPays = true;
            store.m_StoreItems[1].GetComponent<Button>().onClick.Invoke();
            // 5 + 60 doubled to 120 = 125, and the coupon is cleared to -1 after this one use.
            Assert.Equal(125, DataManager.Gold);
            Assert.Equal(-1, DataManager.LuckyDoubleBuyTime);
            Assert.False(store.m_OneBuyOneObj.activeSelf);
            store.m_StoreItems[1].GetComponent<Button>().onClick.Invoke();
            // 125 + 60 = 185: without a coupon the same product pays its normal amount.
            Assert.Equal(185, DataManager.Gold);

            // A coupon runs out in DataManager.Update; the open store hides its countdown.
            store.Close();
            // A coupon two seconds from expiry; after four seconds of running, DataManager.Update
            // must have reset it to -1 and the open store must have hidden its countdown and the
            // double labels.
            DataManager.LuckyDoubleBuyTime = (int)DataManager.ServerTime + 2;
            store = Window_Store.OpenWindow();
            Assert.True(store.m_OneBuyOneObj.activeSelf);
            Engine.RunSeconds(4);
            Assert.Equal(-1, DataManager.LuckyDoubleBuyTime);
            Assert.False(store.m_OneBuyOneObj.activeSelf);
            Assert.False(Shown(store.m_StoreItems[1], "NumText2"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void StoreWithoutServerTimeAsksToRetry()
        {
            TestGame.Prepare();
            // With the server stopped the server time never arrives, so the GameManager stays
            // uninitialised even after 30 more frames.
            GameHost.Server.Stop();
            GameManager gm = GameHost.StartScene();
            Assert.True(GameHost.RunUntilStartWindow());
            Engine.RunFrames(30);
            Assert.False(gm.IsGameManagerInit);

            Window_Store store = Window_Store.OpenWindow();
            // Without server time the store refuses to open and the network-error window asks for
            // a retry instead.
            Assert.False(store.gameObject.activeSelf);
            Assert.True(WindowManager.Instance.GetWindow<Window_NetWorkError>(WindowName.Window_NetWorkError).gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        // The prize of the wheel's sector at that angle (OnStopClick's ranges).
        static string Prize(float z)
        {
            // Folds any angle into 0..360, including negative ones: -30 gives (-30 + 360) % 360 =
            // 330, which falls in the last range and pays 10.
            z = (z % 360 + 360) % 360;
            // Sectors start at 30, 88, 150, 210, 270 and 330 degrees; angles from 330 round
            // through 0 up to 30 pay 10 gold.
            return z >= 30 && z < 88 ? "1" : z >= 88 && z < 150 ? "5" : z >= 150 && z < 210 ? "coupon"
                : z >= 210 && z < 270 ? "thanks" : z >= 270 && z < 330 ? "2" : "10";
        }

        [Fact]
        public void LuckyWheelUnlocksSpinsByVideoPaysThePrizeUnderThePointerUntilNoDrawsLeft()
        {
            StartHub();
            Window_Lucky wheel = Window_Lucky.OpenWindow();
            Assert.Equal("剩余抽奖次数:3", wheel.m_SyCountText.text);
            Assert.True(wheel.m_LockVidoBtn.gameObject.activeSelf);
            Assert.False(wheel.m_BtnStart.gameObject.activeSelf);

            // The wheel starts with 3 draws, so draw is the count left after each spin: 2, then 1,
            // then 0.
            for (int draw = 2; draw >= 0; draw--)
            {
                // A watched rewarded video unlocks one spin.
                wheel.Btn_LockVideo();
                Assert.Contains("ShowVideo", ASCSDKInterface.Instance.Calls);
                Assert.True(wheel.m_BtnStart.gameObject.activeSelf);

                int gold = DataManager.Gold;
                // Cleared so that a coupon prize must set a fresh expiry, and the floating text is
                // emptied so the message checked below comes from this spin.
                DataManager.LuckyDoubleBuyTime = -1;
                UIRoot.Instance.ShowFloatingText(string.Empty);
                wheel.OnStartClick();
                Assert.Equal(draw, DataManager.LuckyCount);
                // The close button is hidden while the wheel spins and returns when it stops,
                // which is how the loop knows the prize has been paid.
                Assert.False(wheel.m_CloseBtn.gameObject.activeSelf);
                Assert.True(Engine.RunUntil(() => wheel.m_CloseBtn.gameObject.activeSelf, 600));

                // The prize is read back from the wheel's final angle, so the test holds for
                // whichever sector the spin lands on.
                string prize = Prize(wheel.node.eulerAngles.z);
                if (prize == "coupon")
                {
                    Assert.Equal(gold, DataManager.Gold);
                    // A coupon lasts 7200 seconds from the draw; the lower bound of 7190 allows
                    // for the seconds the spin itself takes.
                    Assert.InRange(DataManager.LuckyDoubleBuyTime - Norvario.SDK.Tools.Timestamp(), 7190, 7200);
                    Assert.True(WindowManager.Instance.GetWindow<Window_1Buy1>(WindowName.Window_1Buy1).gameObject.activeSelf);
                }
                else if (prize == "thanks")
                {
                    Assert.Equal(gold, DataManager.Gold);
                    Assert.Equal("谢谢惠顾", Floating);
                }
                else
                {
                    Assert.Equal(gold + int.Parse(prize), DataManager.Gold);
                    Assert.Equal("获得" + prize + "金币", Floating);
                }
            }

            // No draws left: no video button, the refill message instead.
            Assert.False(wheel.m_LockVidoBtn.gameObject.activeSelf);
            Assert.False(wheel.m_BtnStart.gameObject.activeSelf);
            wheel.Close();
            Window_Lucky.OpenWindow(1);
            Assert.True(wheel.m_NotCountText.gameObject.activeSelf);
            Assert.Equal("抽奖次数已用完（每日0点刷新）", wheel.m_NotCountText.text);
            Assert.False(wheel.m_LockVidoBtn.gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void LuckyDrawsRefillOnlyOnceTheRefillTimeHasPassed()
        {
            StartHub();
            long now = DataManager.ServerTime;
            // After start the refill time lies in the future, at most one day ahead.
            Assert.InRange(DataManager.LuckyTime - now, 1, 86400);

            DataManager.LuckyCount = 0;
            Engine.Frame();
            // Before the refill time passes, an empty draw count stays empty.
            Assert.Equal(0, DataManager.LuckyCount);

            // A refill time one second in the past makes the next frame restore BaseLuckyCount
            // draws and set a new refill time up to a day ahead.
            DataManager.LuckyTime = (int)now - 1;
            Engine.Frame();
            Assert.Equal(DataManager.BaseLuckyCount, DataManager.LuckyCount);
            Assert.InRange(DataManager.LuckyTime - now, 1, 86400);
            TestGame.NoExceptions();
        }

        [Fact]
        public void CouponWindowAndShopTipOpenTheStore()
        {
            GameManager gm = StartHub();
            DataManager.LuckyDoubleBuyTime = (int)Norvario.SDK.Tools.Timestamp() + 3600;
            Window_1Buy1 coupon = Window_1Buy1.OpenWindow();
            // The coupon starts at one hour; replacing 01:00:00 with 00:59:60 makes the untouched
            // value share the 00:59: prefix with any ticked one.
            Assert.StartsWith("00:59:", coupon.m_OverTime.text.Replace("01:00:00", "00:59:60"));
            coupon.Btn_GoShop();
            Assert.False(coupon.gameObject.activeSelf);
            Window_Store store = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            Assert.True(store.gameObject.activeSelf);
            Assert.True(store.m_OneBuyOneObj.activeSelf);

            // BelnoLor (game 1) has its own store; so has the shop tip of a locked game.
            store.Close();
            // With game 1 selected, the coupon opens Window_Store1 rather than the hub store, and
            // the shop tip does the same.
            gm.GameID = 1;
            coupon = Window_1Buy1.OpenWindow();
            coupon.Btn_GoShop();
            Window_Store store1 = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store1);
            Assert.True(store1.gameObject.activeSelf);
            Assert.False(store.gameObject.activeSelf);
            store1.Close();

            Window_GoShopTip tip = Window_GoShopTip.OpenWindow();
            tip.Btn_GoShop();
            Assert.False(tip.gameObject.activeSelf);
            Assert.True(store1.gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void LoadingCoverClimbsToItsCapAndHidesOncePastOne()
        {
            StartHub();
            GameLoading cover = GameLoading.Instance;
            CanvasGroup group = cover.GetComponent<CanvasGroup>();
            ProgressBar bar = cover.transform.Find("ProgressBar").GetComponent<ProgressBar>();

            cover.StartLoading(1);
            // A target of 0.85 shows the cover and blocks input; over four seconds the bar climbs
            // but stays between 0.85 and its 0.9 cap.
            cover.ShowLoading(0.85f);
            Assert.True(group.blocksRaycasts);
            Engine.RunSeconds(4);
            Assert.Equal(1, group.alpha);
            Assert.InRange(bar.Value, 0.85f, 0.9f);

            // A target above 1 lets the bar finish, after which the cover fades to alpha 0 and
            // stops blocking raycasts.
            cover.ShowLoading(1.1f);
            Engine.RunSeconds(1);
            Assert.False(group.blocksRaycasts);
            Assert.Equal(0, group.alpha);
            Assert.True(bar.Value >= 1);
            TestGame.NoExceptions();
        }

        [Fact]
        public void FloatingTextRisesFadesAndRestarts()
        {
            StartHub();
            Text text = UIRoot.Instance.m_FloatingText;
            UIRoot.Instance.ShowFloatingText("hello");
            Assert.Equal("hello", text.text);
            Assert.Equal(1, text.color.a);
            // After 3.2 seconds the text has faded fully out and its background has risen 200
            // units; the third argument is the number of decimal places compared.
            Engine.RunSeconds(3.2f);
            Assert.Equal(0, text.color.a);
            Assert.Equal(200, UIRoot.Instance.m_FloatingBg.transform.localPosition.y, 1);

            // A new message restarts the effect: full alpha and the background back at height 0.
            UIRoot.Instance.ShowFloatingText("again");
            Assert.Equal(1, text.color.a);
            Assert.Equal(0, UIRoot.Instance.m_FloatingBg.transform.localPosition.y, 1);
            TestGame.NoExceptions();
        }

        [Fact]
        public void GuideDimsAHolePassesTheClickInsideToTheTaggedControlAndSavesTheStep()
        {
            StartHub();
            Guide guide = belnolor.UIRoot.Instance.m_Guide;
            Assert.False(guide.gameObject.activeSelf);

            // A control tagged with the step, under the hole.
            GameObject target = new GameObject("Target", typeof(RectTransform), typeof(Image), typeof(Button), typeof(GuideStep));
            target.transform.SetParent(guide.transform.parent, false);
            target.GetComponent<GuideStep>().StepID = new[] { "StepT" };
            ((RectTransform)target.transform).sizeDelta = new Vector2(40, 40);
            // The target sits at local point (100, 50) of the guide, the centre the hole is given
            // below, and is 40 units wide.
            target.transform.position = guide.transform.TransformPoint(new Vector3(100, 50, 0));
            int clicks = 0;
            target.GetComponent<Button>().onClick.AddListener(() => clicks++);
            bool done = false;

            guide.InitClick(new Vector2(100, 50), 40, "StepT", () => done = true);
            Engine.RunSeconds(1);
            Assert.True(guide.gameObject.activeSelf);
            // The hole's size of 40 reaches the overlay material through its _Silder float.
            Assert.Equal(40, guide.GetComponent<Image>().material.GetFloat("_Silder"));
            Assert.InRange(guide.m_FingerTrans.anchoredPosition.x, 100, 110);

            // Outside the hole the overlay swallows the click.
            Engine.ClickAt(guide.transform.TransformPoint(new Vector3(300, -200, 0)));
            Assert.Equal(0, clicks);
            Assert.True(guide.gameObject.activeSelf);

            // The raycast hits the guide overlay, which still passes the click on to the tagged
            // control in the hole; the guide then runs its callback, hides itself and saves StepT.
            Assert.Equal(guide.gameObject, Engine.ClickAt(target.transform.position));
            Assert.Equal(1, clicks);
            Assert.True(done);
            Assert.False(guide.gameObject.activeSelf);
            Assert.True(belnolor.GameDataManager.Instance.GetPurchaseInfo("StepT"));

            // The hint finger shows at a place without dimming, then hides by itself.
            guide.TipFinger(new Vector2(400, 250));
            Assert.True(guide.gameObject.activeSelf);
            // TipFinger turns off the dimming image and keeps the pointing finger transparent;
            // only the hint image fades in, then fades out again within about twelve seconds.
            Assert.False(guide.GetComponent<Image>().enabled);
            Assert.Equal(0, guide.m_FingerTrans.GetComponent<Image>().color.a);
            Image hint = guide.fingerInterval.GetComponent<Image>();
            Engine.RunSeconds(1);
            Assert.Equal(1, hint.color.a);
            Engine.RunSeconds(12);
            Assert.Equal(0, hint.color.a);

            // A later guide dims and blocks again; TeGong's drops a tap in a hole with nothing under it.
            DataManager.GameType = 2;
            belnolor.UIRoot.Instance.m_WindowPanels[0].gameObject.SetActive(false);
            belnolor.UIRoot.Instance.m_LoadImage.raycastTarget = false;
            guide.InitClick(new Vector2(300, -200), 40, "StepU");
            Assert.True(guide.GetComponent<Image>().enabled);
            // (265, -200) is 35 units from the hole centre, inside its radius of 40, yet with no
            // control under it the guide takes the tap and stays open.
            Assert.Equal(guide.gameObject, Engine.ClickAt(guide.transform.TransformPoint(new Vector3(265, -200, 0))));
            Assert.True(guide.gameObject.activeSelf);
            TestGame.NoExceptions();
        }
    }
}
