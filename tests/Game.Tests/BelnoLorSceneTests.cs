// BelnoLor's scenes through its own managers: missions, chapters, pops and panels, bag, chat, Mission 1 and its parts.
using System.Reflection;
using belnolor;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    using GameManager = belnolor.GameManager;
    using MissionName = belnolor.MissionName;
    using UIRoot = belnolor.UIRoot;
    using WindowManager = belnolor.WindowManager;
    using WindowName = belnolor.WindowName;

    /// <summary>
    /// Drives BelnoLor scenes through the game's managers and checks the results in the shared
    /// singletons. Every test starts the game with TestGame.Start, either directly or through Play,
    /// and ends with TestGame.NoExceptions. WaitFor advances engine frames until MissionManager
    /// reports the wanted mission. Read taps through a running chat, Get puts a named item into the
    /// bag, and Part instantiates a scene part from the belnolor_prefabs set. The static shortcuts
    /// are read again on every use, so each access sees whichever manager instance is current at
    /// that moment.
    /// </summary>
    public class BelnoLorSceneTests
    {
        static GameDataManager Data => GameDataManager.Instance;
        static Window_Bag Bag => WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        static Window_Chat Chat => WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
        /// <summary>
        /// Null while no mission runs. The first test relies on this after BackToStart.
        /// </summary>
        static MissionBase Now => MissionManager.Instance.m_MissionNow;

        // The start window, then the mission as Btn_Start would open it.
        static T Play<T>(MissionName name) where T : MissionBase
        {
            // Opens the start window first so that StartMission runs with the same managers a real
            // start would have.
            TestGame.Start();
            GameManager.Instance.StartMission(name);
            return WaitFor<T>(name);
        }

        static T WaitFor<T>(MissionName name) where T : MissionBase
        {
            // Gives up after 300 frames and fails with "no " plus the mission name. The cast below
            // throws if the running mission is not a T.
            Assert.True(Engine.RunUntil(() => Now != null && Now.m_MissionName == name, 300), "no " + name);
            return (T)Now;
        }

        // Taps through the running chat.
        static void Read()
        {
            // Each Btn_ContentClick moves the chat on by one line. The loop ends once the chat
            // clears m_IsChatting.
            while (Chat.m_IsChatting)
            {
                Chat.Btn_ContentClick();
            }
        }

        static BagItem Get(string item)
        {
            ItemInfo info;
            // Fails the test if the item name has no ItemInfo. Otherwise Bag.GetItem adds the item
            // and returns its slot, and the bag test shows the name is then in m_BagData and in
            // the bag file.
            Assert.True(Data.GetItemInfo(item, out info));
            return Bag.GetItem(info);
        }

        static T Part<T>(string name) where T : Component
        {
            // GetComponent gives null if the part has no T on its root.
            return Object.Instantiate(GameHost.MakePrefab("belnolor_prefabs", name)).GetComponent<T>();
        }

        [Fact]
        public void StartGameResumesTheSavedSceneThatGoToSaves()
        {
            TestGame.Start();
            GameManager.Instance.StartGame();
            // With no saved scene, StartGame opens Mission2 and shows the bag alongside it.
            MissionBase first = WaitFor<MissionBase>(MissionName.Mission2);
            Assert.True(Bag.gameObject.activeSelf);

            first.Btn_GoToMission((int)MissionName.Mission6);
            WaitFor<MissionBase>(MissionName.Mission6);
            Assert.False(first.gameObject.activeSelf);
            // GoTo with false does not move the saved scene: LastSceneTag still holds Mission6,
            // which was saved by the scene button.
            GameManager.Instance.GoTo(MissionName.Mission3, false);
            WaitFor<MissionBase>(MissionName.Mission3);
            Assert.Equal((int)MissionName.Mission6, Data.GetMissionData(AppConst.LastSceneTag));

            // Leaving for the start window clears the running mission and hides the bag. The next
            // StartGame resumes the saved Mission6.
            GameManager.Instance.BackToStart();
            Assert.Null(Now);
            Assert.False(Bag.gameObject.activeSelf);
            GameManager.Instance.StartGame();
            WaitFor<MissionBase>(MissionName.Mission6);
            TestGame.NoExceptions();
        }

        [Fact]
        public void ChaptersTwoToFiveMoveOnAndSaveTheChapter()
        {
            Play<MissionBase>(MissionName.Mission2);
            // Picked up in chapter 1 so the test can show that entering chapter 2 takes it out of
            // the bag.
            Get("M3Broom");

            // Chapters 2, 3 and 4 each open a scene (Mission7, Mission5, Mission10) and save the
            // chapter number. The ChapterIndex property and the "ChapterIndex" mission data give
            // the same value.
            GameManager.Instance.EnterChapter2();
            WaitFor<Mission7>(MissionName.Mission7);
            Assert.Equal(2, Data.GetMissionData("ChapterIndex"));
            Assert.DoesNotContain("M3Broom", Data.m_BagData);
            GameManager.Instance.EnterChapter3();
            WaitFor<MissionBase>(MissionName.Mission5);
            GameManager.Instance.EnterChapter4();
            WaitFor<MissionBase>(MissionName.Mission10);
            Assert.Equal(4, Data.ChapterIndex);

            // Chapter 5 opens no scene. It sets Step50 and shows the dialog window, and the saved
            // scene stays at Mission10.
            GameManager.Instance.EnterChapter5();
            Assert.Equal(5, Data.GetMissionData("ChapterIndex"));
            Assert.True(Data.GetOpreationData("Step50"));
            Assert.True(WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW).gameObject.activeSelf);
            Assert.Equal((int)MissionName.Mission10, Data.GetMissionData(AppConst.LastSceneTag));
            TestGame.NoExceptions();
        }

        [Fact]
        public void PanelsStackPopsReplaceEachOtherAndLeavingTheSceneClosesThem()
        {
            MissionBase m = Play<MissionBase>(MissionName.Mission2);
            PanelBase panel = m.m_Panels[0];
            PopBase a = m.m_Pops[0], b = m.m_Pops[1];
            // The panel is hidden first so that Btn_Open starts from a closed state.
            panel.gameObject.SetActive(false);

            panel.Btn_Open();
            Assert.True(panel.gameObject.activeSelf);
            m.Btn_ClosePanel();
            Assert.False(panel.gameObject.activeSelf);
            // With this dark-transition flag set, opening is delayed: the panel is still hidden
            // right away and is active after 1.1 seconds.
            panel.m_IsDrakOpenClose[0] = true;
            panel.Btn_Open();
            Assert.False(panel.gameObject.activeSelf);
            Engine.RunSeconds(1.1f);
            Assert.True(panel.gameObject.activeSelf);

            // Opening a pop moves it under m_PopPanel. Opening a second pop hides the first, so
            // only the latest one is shown and it is what GetLastPop returns.
            a.Btn_Open();
            Assert.Same(MissionManager.Instance.m_PopPanel, a.transform.parent);
            b.Btn_Open();
            Assert.False(a.gameObject.activeSelf);
            Assert.Same(b, UIRoot.Instance.GetLastPop());
            // Closing the last pop also hides the shared pop backdrop m_PopsGo.
            UIRoot.Instance.Btn_PopClose();
            Assert.False(b.gameObject.activeSelf);
            Assert.False(UIRoot.Instance.m_PopsGo.activeSelf);

            a.Btn_Open();
            // A scene change closes any open pop and panel and empties the pop stack.
            GameManager.Instance.GoTo(MissionName.Mission6);
            WaitFor<MissionBase>(MissionName.Mission6);
            Assert.False(a.gameObject.activeSelf);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Null(UIRoot.Instance.GetLastPop());
            TestGame.NoExceptions();
        }

        [Fact]
        public void BlackHiddenAtOnceLetsInputThroughAgain()
        {
            Play<MissionBase>(MissionName.Mission2);

            // ShowBlack makes the black image catch raycasts, which blocks input. HideBlack(true)
            // makes it transparent and lets clicks through again without any frame being run.
            UIRoot.Instance.ShowBlack(true);
            Assert.True(UIRoot.Instance.m_LoadImage.raycastTarget);
            UIRoot.Instance.HideBlack(true);
            Assert.Equal(0f, UIRoot.Instance.m_LoadImage.color.a);
            Assert.False(UIRoot.Instance.m_LoadImage.raycastTarget);
            TestGame.NoExceptions();
        }

        [Fact]
        public void BagGetsSelectsUsesAndDeletesItemsAndOpensTheirPops()
        {
            Play<MissionBase>(MissionName.Mission2);
            BagItem pen = Get("M8YellowPen");
            BagItem book = Get("M10Book");
            // Bag order follows pick-up order, and each pick-up is written to the bag file at
            // once.
            Assert.Equal(new[] { "M8YellowPen", "M10Book" }, Data.m_BagData);
            Assert.Contains("M10Book", FileManager.ReadFile(AppConst.BagFile));

            pen.Btn_ItemClick();
            Assert.True(Bag.IsSelect("M8YellowPen"));
            // Selecting the book drops the pen's selection and opens the book's own pop. A second
            // click on the book closes that pop and clears the selection.
            book.Btn_ItemClick();
            Assert.False(Bag.IsSelect("M8YellowPen"));
            M10Book pop = UIRoot.Instance.GetLastPop() as M10Book;
            Assert.NotNull(pop);
            Assert.True(pop.gameObject.activeSelf);
            book.Btn_ItemClick();
            Assert.False(pop.gameObject.activeSelf);
            Assert.Null(Bag.m_SelectedItem);

            pen.Btn_ItemClick();
            // UseItem consumes the selected pen and DeleteItem removes the book by name. This
            // leaves the bag data empty and the pen slot without an ItemInfo.
            Bag.UseItem();
            Bag.DeleteItem("M10Book");
            Assert.Empty(Data.m_BagData);
            Assert.Null(pen.m_Info);
            TestGame.NoExceptions();
        }

        [Fact]
        public void ChatShowsItsLinesSavesWatchedAndRunsItsFinishCallBack()
        {
            Play<MissionBase>(MissionName.Mission2);
            bool finished = false;

            // StartChat returns true when the chat begins. The first line shows the chat id. A
            // finish callback set after the start still runs once the last line is read.
            Assert.True(Chat.StartChat("60"));
            Chat.SetFinishCallBack(() => finished = true);
            Assert.Equal("（对话60）", Chat.m_ContentText.text);
            // Refused because a chat is already running.
            Assert.False(Chat.StartChat("63"));
            Read();
            Assert.True(finished);
            // A finished chat is saved as watched. That is why restarting chat 60 below is
            // refused, as is an unknown id.
            Assert.True(Data.GetOpreationData("WatchChat60"));
            Assert.False(Chat.gameObject.activeSelf);

            Assert.False(Chat.StartChat("60"));
            Assert.False(Chat.StartChat("no such chat"));
            // With false the chat runs but is not saved as watched, so WatchChat63 stays unset.
            Assert.True(Chat.StartChat("63", false));
            Read();
            Assert.False(Data.GetOpreationData("WatchChat63"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission1ChatsLeadThroughEachGuideStepOnce()
        {
            Mission1 m = Play<Mission1>(MissionName.Mission1);
            Game.Guide guide = UIRoot.Instance.m_Guide;
            var chats = new System.Collections.Generic.List<string>();
            var steps = new System.Collections.Generic.List<string>();
            // Up to 300 frames, stopping once Guide19 is recorded. Each frame does one thing,
            // checking in this order: read a running chat, complete a shown guide step, or close
            // an open panel.
            for (int i = 0; i < 300 && !Data.GetPurchaseInfo("Guide19"); i++)
            {
                Engine.Frame();
                if (Chat.m_IsChatting)
                {
                    chats.Add(Chat.m_ContentText.text);
                    Read();
                }
                else if (guide.gameObject.activeSelf)
                {
                    steps.Add(guide.m_OperationName);
                    guide.Complete(); // the tap inside the hole, passed on to the step's target
                }
                else if (UIRoot.Instance.m_PanelCloseStacks.Count > 0)
                {
                    m.Btn_ClosePanel(); // the player leaves the bed
                }
            }

            // Trim drops the full-width brackets and Substring(2) drops the two characters before
            // the number. So the text of chat 60 would become "60", and the list compares the chat
            // ids in the order they appeared.
            Assert.Equal(new[] { "3", "4", "54", "55", "56", "45", "57", "58", "63" }, chats.ConvertAll(t => t.Trim('（', '）').Substring(2)));
            // Each guide step appears exactly once and in order. Guide15 and Guide16 never show up
            // on this path.
            Assert.Equal(new[] { "Guide1", "Guide2", "Guide3", "Guide4", "Guide5", "Guide6", "Guide7", "Guide8", "Guide9", "Guide10",
                "Guide11", "Guide12", "Guide13", "Guide14", "Guide17", "Guide18", "Guide19" }, steps);
            Assert.True(Data.IsFirstIn);
            Assert.True(Data.GetOpreationData("WatchChat45"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission1Chat5AfterThePaintingWaitsOutAGuideOnShow()
        {
            TestGame.Start();
            // Marks the opening chats and the painting as already done, so Mission1 starts at the
            // point after the painting.
            foreach (string op in new[] { "WatchChat3", "WatchChat4", "WatchChat45", "DrawM1Paint" })
            {
                Data.SaveOperationData(op);
            }
            GameManager.Instance.StartMission(MissionName.Mission1);
            WaitFor<Mission1>(MissionName.Mission1);
            Engine.Frame();

            // While the shake runs, the player closes the locked box: chat 64, then its guide.
            M1Box box = Part<M1Box>("M1Box");
            box.m_OpreationName = "OpenM1Box";
            box.Init();
            box.Btn_Open();
            UIRoot.Instance.Btn_PopClose();
            Read();
            Engine.RunSeconds(2f);
            Assert.True(UIRoot.Instance.m_Guide.gameObject.activeSelf);
            UIRoot.Instance.m_Guide.Complete();
            Engine.RunSeconds(2f);

            Assert.True(Chat.m_IsChatting);
            Assert.Equal("（对话5）", Chat.m_ContentText.text);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission1CallBacksOpenTheDoorAndSetTheSteps()
        {
            Mission1 m = Play<Mission1>(MissionName.Mission1);
            m.m_PopVase.Btn_Open();
            // DrawM1Paint finishes within 2.2 seconds. By then the vase pop is closed, the
            // foreground trigger takes clicks and the open-door image is fully visible.
            m.DrawM1Paint();
            Engine.RunSeconds(2.2f);
            Assert.False(m.m_PopVase.gameObject.activeSelf);
            Assert.True(m.m_ForeTrigger.raycastTarget);
            Assert.Equal(1f, m.m_DoorOpenImage.color.a);

            Vector2 mod = m.m_ModTrans.anchoredPosition;
            // SetM1Vase shakes m_ModTrans. It has moved after three frames and is back at its
            // start within a second.
            m.SetM1Vase();
            Engine.RunFrames(3);
            Assert.NotEqual(mod, m.m_ModTrans.anchoredPosition);
            Engine.RunSeconds(1f);
            Assert.Equal(mod, m.m_ModTrans.anchoredPosition);

            // Step51 is set only once GetM6TableBox is also saved. The first call, made without
            // it, leaves Step51 unset.
            m.GetM1Abacus();
            Assert.False(Data.GetOpreationData("Step51"));
            Data.SaveOperationData("GetM6TableBox");
            m.GetM1Abacus();
            Assert.True(Data.GetOpreationData("Step51"));

            // Step58 needs both paint blocks 3 and 4 saved. With only block 3 the first call
            // leaves it unset.
            Data.SaveOperationData("GetM1PaintBlock3");
            m.GetM1PaintBlock3();
            Assert.False(Data.GetOpreationData("Step58"));
            Data.SaveOperationData("GetM1PaintBlock4");
            m.GetM1PaintBlock4();
            Assert.True(Data.GetOpreationData("Step58"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void M1BoxOpensOnlyOnItsCodeAndAClosedLockedBoxLeadsToTheTipGuide()
        {
            Play<MissionBase>(MissionName.Mission2);
            M1Box box = Part<M1Box>("M1Box");
            box.m_OpreationName = "OpenM1Box";
            box.Init();
            box.Btn_Open();
            // Each tap of a digit's button steps that digit up by one from zero. So 2, 3, 5 and 5
            // taps give the code 2355, and one more tap on the last digit gives 2356.
            void Tap(int digit, int times)
            {
                for (int i = 0; i < times; i++)
                {
                    box.m_Triggers[digit].GetComponent<Button>().onClick.Invoke();
                }
            }

            Tap(0, 2); Tap(1, 3); Tap(2, 5); Tap(3, 5); // 2355
            // A wrong code leaves the box shut and its digit buttons still clickable.
            Assert.False(Data.GetOpreationData("OpenM1Box"));
            Assert.True(box.m_Triggers[0].raycastTarget);
            // Closing the box while it is still locked leads to a chat and then to the Guide20
            // step.
            UIRoot.Instance.Btn_PopClose();
            Assert.True(Chat.m_IsChatting);
            Read();
            Assert.Equal("Guide20", UIRoot.Instance.m_Guide.m_OperationName);
            UIRoot.Instance.m_Guide.Complete();

            box.Btn_Open();
            Tap(3, 1); // 2356
            // The right code saves OpenM1Box, shows the open box and switches off the digit
            // buttons. Closing the box then plays chat 65.
            Assert.True(Data.GetOpreationData("OpenM1Box"));
            Assert.True(box.m_OpenGo.activeSelf);
            Assert.False(box.m_Triggers[0].raycastTarget);
            UIRoot.Instance.Btn_PopClose();
            Assert.True(Chat.m_IsChatting);
            Read();
            Assert.True(Data.GetOpreationData("WatchChat65"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void M10BookTurnsPagesAndAQuickSecondTurnEndsTheFirst()
        {
            Play<MissionBase>(MissionName.Mission2);
            Get("M10Book").Btn_ItemClick();
            M10Book book = (M10Book)UIRoot.Instance.GetLastPop();

            // Switched off here so the test can see the page turn switch it back on.
            book.m_RightBookImages[0].raycastTarget = false;
            // The left page stops taking clicks at once and is transparent after one frame. After
            // 0.3 seconds the right page is fully shown and clickable.
            book.Btn_LeftPage(0);
            Assert.False(book.m_LeftBookImages[0].raycastTarget);
            Engine.Frame();
            Assert.Equal(0f, book.m_LeftBookImages[0].color.a);
            Assert.False(book.m_RightBookImages[0].raycastTarget);
            Engine.RunSeconds(0.3f);
            Assert.Equal(1f, book.m_RightBookImages[0].color.a);
            Assert.True(book.m_RightBookImages[0].raycastTarget);

            book.Btn_RightPage(0);
            // A second turn started right after the first ends the first one at once: the left
            // page is back at full alpha and clickable.
            book.Btn_LeftPage(1);
            Assert.Equal(1f, book.m_LeftBookImages[0].color.a);
            Assert.True(book.m_LeftBookImages[0].raycastTarget);
            TestGame.NoExceptions();
        }

        [Fact]
        public void M10BowlTurnsTheSelectedPenIntoItsColour()
        {
            Play<MissionBase>(MissionName.Mission2);
            M10Bowl bowl = Part<M10Bowl>("M10Bowl");
            bowl.m_ColorIndex = 1; // red
            bowl.Init("M10Bowl");
            // Btn_BowlClick is private, so the test calls it through reflection.
            MethodInfo click = typeof(M10Bowl).GetMethod("Btn_BowlClick", BindingFlags.Instance | BindingFlags.NonPublic);
            BagItem pen = Get("M8YellowPen");

            // With no pen selected the click changes nothing.
            click.Invoke(bowl, null); // no pen selected
            Assert.Equal(new[] { "M8YellowPen" }, Data.m_BagData);
            pen.Btn_ItemClick();
            // The selected yellow pen is replaced in the same slot by the bowl's red pen, and
            // Step49 is saved.
            click.Invoke(bowl, null);
            Assert.Equal(new[] { "M10RedPen" }, Data.m_BagData);
            Assert.True(Data.GetOpreationData("Step49"));

            pen.Btn_ItemClick(); // the slot now holds the red pen: the bowl's own colour
            // A pen that already has the bowl's colour is left as it is and stays selected.
            click.Invoke(bowl, null);
            Assert.Equal(new[] { "M10RedPen" }, Data.m_BagData);
            Assert.True(Bag.IsSelect("M10RedPen"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void Pop1TableOpensAndClosesADrawer()
        {
            Play<MissionBase>(MissionName.Mission2);
            Pop1_Table table = Part<Pop1_Table>("Pop1_Table");
            table.Btn_Open();

            // Each call toggles drawer 2: the first call shows its image and makes it clickable,
            // and the second hides it again.
            table.Btn_OpenTable(2);
            Assert.Equal(1f, table.m_TableImages[2].color.a);
            Assert.True(table.m_TableImages[2].raycastTarget);
            table.Btn_OpenTable(2);
            Assert.Equal(0f, table.m_TableImages[2].color.a);
            Assert.False(table.m_TableImages[2].raycastTarget);
            TestGame.NoExceptions();
        }
    }
}
