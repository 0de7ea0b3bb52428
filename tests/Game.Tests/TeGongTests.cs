// TeGong's jobs, launched from the hub and run through Game02's own classes.
using System.IO;
using System.Linq;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    using Game02;

    public partial class TeGongTests
    {
        static string s_Work;

        // Starts the hub, lays TeGong's bundles as downloaded (with the version key), launches it from the game list
        // and starts mission 1 from TeGong's start window.
        internal static Mission1 Launch(bool startMission = true)
        {
            s_Work = TestGame.Prepare();
            Game.GameManager gm = GameHost.StartScene();
            Assert.True(GameHost.RunUntilStartWindow() && Engine.RunUntil(() => gm.IsGameManagerInit, 300));
            Game.DataManager.SaveSetting("BuyItem", "1");
            Game.DataManager.SaveSetting("TeGong" + TG_Game.ver, "TeGong" + TG_Game.ver);
            foreach (string ab in Game.DataManager.gameConfig.list[2].ABNames)
            {
                Directory.CreateDirectory(Persistent("DownRes/" + ab));
                foreach (string f in Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, ab)))
                {
                    File.Copy(f, Persistent("DownRes/" + ab + "/" + Path.GetFileName(f)));
                }
            }
            Game.WindowManager.Instance.OpenWindow<Game.Window_Start>(Game.WindowName.Window_Start).Btn_MissionClick();
            Game.WindowManager.Instance.GetWindow<Game.Window_Select>(Game.WindowName.Window_Select).m_ItemPreant.GetComponentsInChildren<global::GameItem>()[2].Btn_Click();
            Assert.True(Engine.RunUntil(() => Game02.GameManager.Instance != null && IsOpen(Window<Window_Start>(WindowName.Window_Start)), 600));
            if (startMission)
            {
                Window<Window_Start>(WindowName.Window_Start).m_MissionBtns[0].onClick.Invoke();
            }
            return MissionManager.Instance.m_MissionNow as Mission1;
        }

        internal static string Persistent(string file) => Path.Combine(s_Work, "persistent", file);
        internal static T Window<T>(WindowName name) where T : WindowBase => WindowManager.Instance.GetWindow<T>(name);
        internal static bool IsOpen(WindowBase window) => window != null && window.gameObject.activeSelf;
        internal static void Click(Component c) => ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        [Fact]
        public void StartWindowListsTheOpenMissionsAndDeletesASaveAfterSettingsGoHome()
        {
            Launch(false);
            Window_Start start = Window<Window_Start>(WindowName.Window_Start);
            Assert.False(start.m_MissionBtns[1].interactable);
            start.Btn_MissionClick(1);
            Assert.Null(MissionManager.Instance.m_MissionNow);
            start.m_MissionBtns[0].onClick.Invoke();
            Assert.False(IsOpen(start));
            Assert.Equal("Mission 1", Window<Window_Common>(WindowName.Window_Common).m_MissionNameText.text);
            Game02.GameManager.Instance.GoTo(1);
            Assert.Equal(MissionName.G2_Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(start.m_MissionBtns[1].interactable);

            // Progress in mission 2; settings go home; its save is deleted.
            GameDataManager.SaveOperationData("M2Done");
            Window<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo("M1Broom"), false);
            Window<Window_Common>(WindowName.Window_Common).Btn_BackToStart();
            // Its button sound goes through the effects' source, not the music's.
            Assert.True(SoundManager.Instance.m_ASEffect.LastOneShot != null && SoundManager.Instance.m_ASBGM.LastOneShot == null);
            Window_Setting setting = Window<Window_Setting>(WindowName.Window_Setting);
            Assert.True(setting.m_HorizontalGo.activeSelf);
            setting.Btn_Home();
            Assert.False(IsOpen(setting) || IsOpen(Window<Window_Common>(WindowName.Window_Common)));
            Assert.True(IsOpen(start));
            start.Btn_DeleteSave(1);
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            Assert.False(File.Exists(Persistent("Game2G2_Mission2")) || File.Exists(Persistent("Game2G2_Mission2Bag")));
            start.m_MissionBtns[1].onClick.Invoke();
            Assert.False(GameDataManager.GetOpreationData("M2Done") || Window<Window_Bag>(WindowName.Window_Bag).IsContain("M1Broom"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void TipsSellTheNextHintForGoldOrOfferTheStore()
        {
            Launch();
            Game.DataManager.Gold = 1;
            Window<Window_Common>(WindowName.Window_Common).Btn_Help();
            Window_Tips tips = Window<Window_Tips>(WindowName.Window_Tips);
            Assert.Equal("1 2", tips.m_GoldText.text + " " + tips.m_CostText.text);
            // Too little gold: nothing bought; the dialog's OK opens the hub's store.
            tips.Btn_Buy();
            Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
            Assert.Equal("Not enough gold.", cw.m_CWContent.text);
            Assert.True(Game.DataManager.Gold == 1 && GameDataManager.getMissionTipUnlock().Length == 0);
            cw.Btn_CWYes();
            Assert.False(IsOpen(tips));
            Assert.True(Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store).gameObject.activeSelf);

            // Enough: the hint is paid, saved unlocked and shown.
            Game.DataManager.Gold = 5;
            Window<Window_Common>(WindowName.Window_Common).Btn_Help();
            tips.Btn_Buy();
            Assert.Equal(3, Game.DataManager.Gold);
            Assert.True(IsOpen(Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip)));
            Assert.Contains("\"ID\":1001,\"picName\":\"M1Tip1\",\"useGold\":2,\"condition\":\"UseBroomDoFan\",\"unlock\":1", File.ReadAllText(Persistent("Game2TipConsume")));
            TestGame.NoExceptions();
        }

        [Fact]
        public void BagGetsSelectsAndUsesAnItem()
        {
            Mission1 mission = Launch();
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            BagItem item = bag.GetItem(GameDataManager.GetItemInfo("M1Broom"));
            Assert.False(item.m_Icon.enabled);
            Engine.RunSeconds(2);
            Assert.True(item.m_Icon.enabled);
            Assert.Contains("M1Broom", File.ReadAllText(Persistent("Game2G2_Mission1Bag")));
            Click(item);
            Assert.True(bag.IsSelect("M1Broom") && item.m_SelectImage.enabled);
            mission.broomStopFan();
            Assert.True(item.m_Info == null && GameDataManager.GetOpreationData("UseBroomDoFan"));
            Assert.DoesNotContain("M1Broom", File.ReadAllText(Persistent("Game2G2_Mission1Bag")));
            TestGame.NoExceptions();
        }

        [Fact]
        public void IllustrationPlaysItsSlidesAndSkipsToTheMissionsChat()
        {
            Window_Illustration comic = Launch().m_IllustrationObject;
            Assert.True(comic.gameObject.activeSelf && comic.m_Images[0].gameObject.activeSelf);
            comic.Btn_Click();
            Assert.True(!comic.m_Images[0].gameObject.activeSelf && comic.m_Images[1].gameObject.activeSelf);
            comic.Btn_Skip();
            Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
            Assert.Equal("Skip the story?", cw.m_CWContent.text);
            cw.Btn_CWYes();
            Assert.False(comic.gameObject.activeSelf);
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Engine.RunFrames(2);
            chat.Btn_ContentClick();
            Assert.Equal("Chat 11", chat.m_ContentText.text);
            Assert.Equal("Boy", chat.m_ChNameTexts[0].text);
            chat.Btn_ContentClick();
            Engine.RunFrames(3);
            Assert.True(GameDataManager.GetQuidData("PlayIllustration") && IsOpen(chat));
            TestGame.NoExceptions();
        }

        [Fact]
        public void ChatSeatsANewSpeakerOppositeTheLastOneAndRunsTheFinishOfAChatItOpens()
        {
            Launch();
            // Soldier A, Soldier B, A again, then Headquarters: the newcomer takes B's side, not A's.
            string[] lines = { "1_1", "2_1", "3_1", "5_1" };
            GameDataManager.m_ChatParagraphDic["T"] = lines;
            for (int i = 0; i < 4; i++)
            {
                GameDataManager.m_ChatManDic[lines[i]] = new[] { 1, 2, 1, 3 }[i];
            }
            Window_Chat.ChargeStartChat("T", false);
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Engine.RunFrames(2);
            for (int i = 0; i < 6; i++)
            {
                chat.Btn_ContentClick();
            }
            Assert.Equal("Headquarters Soldier A", chat.m_ChNameTexts[0].text + " " + chat.m_ChNameTexts[1].text);

            // Its finish opens the next chat with a finish of its own, which runs when that one ends.
            bool finished = false;
            Window_Chat.SetFinishCallBack(() =>
            {
                Window_Chat.ChargeStartChat("6", false);
                Window_Chat.SetFinishCallBack(() => finished = true);
            });
            EndChat();
            Assert.True(finished);
            TestGame.NoExceptions();
        }

        // Runs open (a bag click or OpenBagPop) while the prefab of that name gets the data a scene file sets.
        internal static T WithScene<T>(string name, System.Action<T> data, System.Action open) where T : BagPopBase
        {
            System.Func<string, string, GameObject> make = Engine.PrefabFactory;
            Engine.PrefabFactory = (b, n) =>
            {
                GameObject p = make(b, n);
                if (n == name && p.GetComponent<T>() is T pop)
                {
                    data(pop);
                }
                return p;
            };
            open();
            Engine.PrefabFactory = make;
            return MissionManager.Instance.m_PopPanel.GetComponentInChildren<T>();
        }

        // Opens the lock of that prefab as a bag item does, saving name + "Open", its data set as the scene file
        // would; it keeps that many of its trigger buttons.
        internal static T OpenPop<T>(string name, System.Action<T> data, int triggers = 0) where T : LockBase
        {
            System.Action<T> lockData = pop =>
            {
                pop.m_OpreationName = name + "Open";
                pop.m_Triggers = pop.m_Triggers.Take(triggers).ToArray();
                data(pop);
            };
            return WithScene(name, lockData, () => MissionManager.Instance.OpenBagPop(name));
        }

        // A part of the open mission's scene, made by the prefab rule and laid under that parent (else the mission).
        internal static T Part<T>(Component parent = null) where T : Component
        {
            return Object.Instantiate(GameHost.MakePrefab("tg_prefabs", typeof(T).Name), (parent ?? MissionManager.Instance.m_MissionNow).transform).GetComponent<T>();
        }

        // Clicks the lock's triggers in that order, as the player taps them.
        internal static void Tap(LockBase lk, params int[] triggers)
        {
            foreach (int i in triggers)
            {
                Click(lk.m_Triggers[i]);
            }
        }

        // A bag item (taken first if the bag lacks it), selected as a tap on it does unless it is selected already.
        internal static void SelectInBag(string name)
        {
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            if (!bag.GetItem(name, out BagItem item))
            {
                item = bag.GetItem(GameDataManager.GetItemInfo(name), false);
            }
            if (!bag.IsSelect(name))
            {
                bag.SelectItem(item);
            }
        }

        // Clicks through the open chat until it closes.
        internal static void EndChat()
        {
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Assert.True(Engine.RunUntil(() =>
            {
                chat.Btn_ContentClick();
                return !IsOpen(chat);
            }, 300));
        }

        // A drag of the part by that much, sent to it as the input module sends it.
        internal static void Drag(Component part, Vector2 by)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { delta = by };
            ExecuteEvents.Execute(part.gameObject, data, ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(part.gameObject, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(part.gameObject, data, ExecuteEvents.endDragHandler);
        }

        [Fact]
        public void RockerLockOpensOnItsPushes()
        {
            Launch();
            LockRockerBase rocker = OpenPop<LockRockerBase>("LockRockerBase", l => l.m_Key = "13");
            RectTransform stick = rocker.m_Rocker.m_trans;
            Vector2 home = stick.anchoredPosition;
            // Down, Down is wrong: the stick springs back. Up, Right opens the lock and the stick stays.
            foreach (Vector2 push in new[] { Vector2.down, Vector2.down, Vector2.up, Vector2.right })
            {
                Assert.False(GameDataManager.GetOpreationData("LockRockerBaseOpen"));
                Assert.Equal(home, stick.anchoredPosition);
                Drag(rocker.m_Rocker, push * 50);
                Engine.RunSeconds(1);
            }
            Assert.True(GameDataManager.GetOpreationData("LockRockerBaseOpen"));
            Assert.Equal(home + new Vector2(40, 0), stick.anchoredPosition);
            TestGame.NoExceptions();
        }

        [Fact]
        public void JigsawLockTakesPiecesFromTheBagAndOpensWhenAllAreInPlace()
        {
            Launch();
            System.Action<LockJigsawBase> data = l =>
            {
                l.m_PartName = "PC_M13_Hairdryer0";
                l.m_Parts = new[] { l.m_Parts[0], l.m_Parts[1] };
                l.m_Parts[0].m_Trigger.raycastTarget = l.m_Parts[1].m_Trigger.raycastTarget = false;
                l.m_Parts[1].m_TargetPos = new Vector2(100, 0);
            };
            LockJigsawBase jigsaw = OpenPop("LockJigsawBase", data);
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            // A piece set from the bag is there to drag, also when the lock is opened anew.
            bag.SelectItem(bag.GetItem(GameDataManager.GetItemInfo("PC_M13_Hairdryer02"), false));
            jigsaw.Btn_SetPart();
            Assert.False(bag.IsContain("PC_M13_Hairdryer02"));
            MissionManager.Instance.DestroyBagPop("LockJigsawBase");
            Engine.Frame();
            jigsaw = OpenPop("LockJigsawBase", data);
            JigsawPart piece = jigsaw.m_Parts[1];
            Assert.True(piece.m_Trigger.color.a == 1f && piece.m_Trigger.raycastTarget);
            // Near its place a piece snaps there; all in place opens the lock.
            Drag(piece, new Vector2(90, 10));
            Assert.Equal(new Vector2(100, 0), piece.m_trans.anchoredPosition);
            Assert.False(GameDataManager.GetOpreationData("LockJigsawBaseOpen"));
            Drag(jigsaw.m_Parts[0], new Vector2(5, 5));
            Assert.True(GameDataManager.GetOpreationData("LockJigsawBaseOpen"));
            TestGame.NoExceptions();
        }
    }
}
