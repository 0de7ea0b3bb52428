// TeGong's generic locks, each opened as a bag pop and played through its trigger buttons.
using System.Collections.Generic;
using System.Linq;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    using Game02;

    public partial class TeGongTests
    {
        static bool Opened(string name) => GameDataManager.GetOpreationData(name + "Open");

        [Fact]
        public void CodeLocksOpenOnTheirCodeAndClearAWrongOne()
        {
            Launch();
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            bag.GetItem(GameDataManager.GetItemInfo("M1Broom"), false);

            // Click lock: a wrong code of full length flashes and is cleared; the right one opens and uses up the broom.
            LockClickBase click = OpenPop<LockClickBase>("LockClickBase", l => { l.m_Key = "12"; l.m_DeleteItemNames = new[] { "M1Broom" }; }, 3);
            Tap(click, 2, 1);
            Assert.False(Opened("LockClickBase") || click.m_Triggers[0].raycastTarget);
            Engine.RunSeconds(1);
            Assert.True(click.m_Triggers[0].raycastTarget && bag.IsContain("M1Broom"));
            Tap(click, 1, 2);
            Assert.True(Opened("LockClickBase"));
            Assert.False(bag.IsContain("M1Broom") || click.m_Triggers[0].GetComponent<Button>().interactable);

            // Keypad: a wrong code stays shut; delete and clear mend the entry.
            LockClickButton keypad = OpenPop<LockClickButton>("LockClickButton", l => l.m_Key = "34", 10);
            Tap(keypad, 3, 5);
            Assert.False(Opened("LockClickButton"));
            keypad.Btn_Delete();
            Assert.Equal("3", keypad.m_Text.text);
            keypad.Btn_Clear();
            Tap(keypad, 3, 4);
            Assert.True(Opened("LockClickButton"));

            // Number word: a full wrong code takes no more digits; clear, then the code opens.
            LockNumberWordBase word = OpenPop<LockNumberWordBase>("LockNumberWordBase", l => l.m_Key = new[] { 1, 2 }, 10);
            Tap(word, 2, 1, 3);
            Assert.Equal("21", word.m_Texts[0].text + word.m_Texts[1].text);
            Assert.False(Opened("LockNumberWordBase"));
            word.Btn_Clear();
            Tap(word, 1);
            word.Btn_Delete();
            Tap(word, 1, 2);
            Assert.True(Opened("LockNumberWordBase"));

            // English word: letters past its length are ignored; the word opens in any case.
            LockEnglishWordBase english = OpenPop<LockEnglishWordBase>("LockEnglishWordBase", l => l.m_Key = "Door");
            foreach (string k in new[] { "d", "o", "r", "r", "x" })
            {
                english.Btn_TriggerClick(k);
            }
            Assert.Equal("dorr", english.m_ContentText.text);
            Assert.False(Opened("LockEnglishWordBase"));
            english.Btn_Delete();
            english.Btn_Delete();
            english.Btn_TriggerClick("O");
            english.Btn_TriggerClick("R");
            Assert.True(Opened("LockEnglishWordBase"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void OrderLocksOpenOnTheirSequenceOfClicks()
        {
            Launch();
            // Sequence buttons: clicks without the key stay shut, also on the start button; the key anywhere in the clicks opens.
            LockSequenceButtonBase seq = OpenPop<LockSequenceButtonBase>("LockSequenceButtonBase", l => l.m_Key = "21", 3);
            Tap(seq, 1, 2);
            seq.Btn_StartClick();
            Assert.False(Opened("LockSequenceButtonBase"));
            Tap(seq, 1);
            Assert.True(Opened("LockSequenceButtonBase"));

            // Fixed order: a click too many resets the counts after the flash; one run per trigger opens.
            LockClickFixedOrder order = OpenPop<LockClickFixedOrder>("LockClickFixedOrder", l => l.m_Key = new[] { 1, 2 }, 2);
            Tap(order, 0, 0);
            Assert.False(Opened("LockClickFixedOrder") || order.m_Triggers[0].raycastTarget);
            Engine.RunSeconds(1);
            Tap(order, 0, 1, 1);
            Assert.True(Opened("LockClickFixedOrder"));

            // Switch number: next (0), up (1), down (2) over six digits; a wrong entry goes back to 000000.
            LockClickSwitchNumber sw = OpenPop<LockClickSwitchNumber>("LockClickSwitchNumber", l => l.m_Key = new[] { 1, 0, 0, 0, 0, 9 }, 3);
            Tap(sw, 1, 0, 0, 0, 0, 0, 0);
            Assert.False(Opened("LockClickSwitchNumber"));
            Assert.Equal("0", sw.m_Texts[0].text);
            Tap(sw, 1, 0, 0, 0, 0, 0, 2, 0);
            Assert.Equal("9", sw.m_Texts[5].text);
            Assert.True(Opened("LockClickSwitchNumber"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void DialLocksOpenWhenEveryTriggerShowsItsKey()
        {
            Launch();
            // Text dials count up and wrap at their maximum.
            LockTextBase text = OpenPop<LockTextBase>("LockTextBase", l => { l.m_Key = new[] { 0, 2 }; l.m_MaxKey = 3; }, 2);
            Tap(text, 0, 1);
            Assert.Equal("11", text.m_Texts[0].text + text.m_Texts[1].text);
            Tap(text, 0, 0);
            Assert.False(Opened("LockTextBase"));
            Tap(text, 1);
            Assert.True(Opened("LockTextBase"));

            // Sprite dials show their sprite.
            LockSpriteBase sprite = OpenPop<LockSpriteBase>("LockSpriteBase", l => l.m_Key = new[] { 2, 0 }, 2);
            Tap(sprite, 0);
            Assert.Same(sprite.m_Sprites[1], sprite.m_Triggers[0].sprite);
            Assert.False(Opened("LockSpriteBase"));
            Tap(sprite, 0);
            Assert.True(Opened("LockSpriteBase"));

            // Rotating dials turn by a step of 360 / max.
            LockRotateBase rotate = OpenPop<LockRotateBase>("LockRotateBase", l => { l.m_Key = new[] { 1, 3 }; l.m_MaxKey = 4; }, 2);
            Tap(rotate, 0, 1, 1);
            Engine.RunSeconds(0.2f);
            Assert.Equal(180f, rotate.m_Triggers[1].rectTransform.localEulerAngles.z, 1);
            Assert.False(Opened("LockRotateBase"));
            Tap(rotate, 1);
            Assert.True(Opened("LockRotateBase"));

            // Moving parts step by their distance from where they started, and start over when the pop is opened again.
            LockMoveBase move = OpenPop<LockMoveBase>("LockMoveBase", l => { l.m_Key = new[] { 2, 0 }; l.m_MaxKey = 3; l.m_Distance = new Vector2(0, 10); l.isInit = true; }, 2);
            Vector2 start = move.m_MoveTrans[0].anchoredPosition;
            Tap(move, 0);
            Engine.RunSeconds(1);
            Assert.Equal(start + new Vector2(0, 10), move.m_MoveTrans[0].anchoredPosition);
            Assert.False(Opened("LockMoveBase"));
            move.Btn_Open();
            Assert.Equal(start, move.m_MoveTrans[0].anchoredPosition);
            Tap(move, 0);
            Assert.False(Opened("LockMoveBase"));
            Tap(move, 0);
            Assert.True(Opened("LockMoveBase"));

            // Slider digits open once the last slide ends.
            LockSliderText slider = OpenPop<LockSliderText>("LockSliderText", l => { l.m_Key = new[] { 1 }; l.m_ItemSpace = 20; }, 1);
            Tap(slider, 0);
            Assert.False(Opened("LockSliderText"));
            Engine.RunSeconds(1);
            Assert.Equal(20f, slider.m_ContentTrans[0].anchoredPosition.y);
            Assert.True(Opened("LockSliderText"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void SpriteGroupLockOpensWhenItsAnimationEndsAndShowsItsKeyWhenOpenedAgain()
        {
            Launch();
            System.Action<LockSpriteGroupAnimaion> data = l =>
            {
                l.m_SpriteGroup = new[] { new LSpriteGroup { m_Sprites = new[] { new Sprite(), new Sprite(), new Sprite() }, m_Key = 2 } };
                l.m_AnimInfos = new[] { new AnimationInfo { m_AnimType = AnimType.Move, m_Trans = l.m_ShowImages[0].rectTransform, m_Value = new Vector3(0, 100, 0) } };
            };
            LockSpriteGroupAnimaion group = OpenPop("LockSpriteGroupAnimaion", data, 1);
            // One step short stays shut; the key plays the animation, and the lock opens when it ends.
            Tap(group, 0);
            Assert.False(Opened("LockSpriteGroupAnimaion"));
            Tap(group, 0);
            Assert.False(Opened("LockSpriteGroupAnimaion"));
            Engine.RunSeconds(2);
            Assert.Equal(new Vector2(0, 100), group.m_ShowImages[0].rectTransform.anchoredPosition);
            Assert.True(Opened("LockSpriteGroupAnimaion"));
            // Opened again, it shows the key's sprite at once.
            MissionManager.Instance.DestroyBagPop("LockSpriteGroupAnimaion");
            Engine.Frame();
            group = OpenPop("LockSpriteGroupAnimaion", data, 1);
            Assert.Same(group.m_SpriteGroup[0].m_Sprites[2], group.m_Triggers[0].sprite);

            // Two animations, the second ending first: each runs its own callback as it ends.
            group = OpenPop<LockSpriteGroupAnimaion>("LockSpriteGroupAnimaion2", l =>
            {
                data(l);
                l.m_AnimInfos = new[] { l.m_AnimInfos[0], new AnimationInfo { m_AnimType = AnimType.Move, m_Trans = l.m_ShowImages[1].rectTransform, m_Time = 0.5f } };
                l.m_AnimInfos[0].m_Delay = 0.5f;
                l.m_AnimInfos[0].m_CallBack = l.m_ShowImages[0].gameObject.AddComponent<Game02.EventTrigger>();
                l.m_AnimInfos[1].m_CallBack = l.m_ShowImages[1].gameObject.AddComponent<Game02.EventTrigger>();
            }, 1);
            string ended = "";
            for (int i = 0; i < 2; i++)
            {
                int n = i;
                group.m_AnimInfos[i].m_CallBack.m_CallBackEvent = new UnityEngine.Events.UnityEvent();
                group.m_AnimInfos[i].m_CallBack.m_CallBackEvent.AddListener(() => ended += n);
            }
            Tap(group, 0, 0);
            Engine.RunSeconds(0.7f);
            Assert.Equal("1", ended);
            Engine.RunSeconds(1);
            Assert.Equal("10", ended);
            TestGame.NoExceptions();
        }

        [Fact]
        public void AnimationOperationRunsEachEntrysCallbackOnEveryForwardPlay()
        {
            Launch();
            string fired = "";
            OperationAnimaion op = Part<OperationAnimaion>();
            op.m_OperationName = "PCAnimation";
            op.m_AnimInfos = new[] { AnimType.Move, AnimType.Rotate }.Select((type, i) =>
            {
                EventTrigger callBack = new GameObject("CallBack").AddComponent<EventTrigger>();
                callBack.m_CallBackEvent = new UnityEngine.Events.UnityEvent();
                callBack.m_CallBackEvent.AddListener(() => fired += i);
                return new AnimationInfo { m_AnimType = type, m_Trans = op.GetComponent<RectTransform>(), m_Delay = i, m_CallBack = callBack };
            }).ToArray();
            op.Init();
            // Played, rewound and played again: each entry's callback runs once a forward play.
            Click(op);
            Engine.RunSeconds(3);
            Click(op);
            Engine.RunSeconds(3);
            Click(op);
            Engine.RunSeconds(3);
            Assert.Equal("0101", fired);
            TestGame.NoExceptions();
        }

        [Fact]
        public void ArrangementLocksOpenOnTheirSelectionSwapOrSlide()
        {
            Launch();
            // Select: a wrong choice of the right count stays shut; unchoosing it and choosing the key opens.
            LockSelectBase select = OpenPop<LockSelectBase>("LockSelectBase", l => l.m_Key = new List<int> { 1, 3 }, 4);
            Tap(select, 1, 2);
            Assert.Equal(Color.grey, select.m_Triggers[2].color);
            Assert.False(Opened("LockSelectBase"));
            Tap(select, 2, 3);
            Assert.Equal(Color.white, select.m_Triggers[2].color);
            Assert.True(Opened("LockSelectBase"));

            // Swap: labels 1 2 3 swap in pairs; 213 opens.
            LockSwapBase swap = OpenPop<LockSwapBase>("LockSwapBase", l => l.m_Keys = new[] { "213" }, 3);
            Tap(swap, 0, 2);
            Assert.Equal("321", string.Concat(swap.m_Texts.Take(3).Select(t => t.text)));
            Assert.False(Opened("LockSwapBase"));
            Tap(swap, 2, 0, 0, 1);
            Assert.True(Opened("LockSwapBase"));

            // Sliding tiles on two rows of three whose left column is the way in: a tile slides onto the empty cell,
            // a tile with none beside it stays; 1 2 / 3 4 opens.
            LockChessMoveBase chess = OpenPop<LockChessMoveBase>("LockChessMoveBase", l =>
            {
                l.m_ColCount = 3;
                l.m_Key = new[] { 0, 1, 2, -1, 3, 4 };
                l.m_MyKey = new[] { 0, 3, 2, -1, 1, 4 };
                l.m_Distance = new Vector2(50, 50);
            }, 6);
            RectTransform tile3 = chess.m_MoveTrans[2];
            Assert.Equal(new Vector2(50, 0), tile3.anchoredPosition);
            Tap(chess, 2, 1);
            Engine.RunSeconds(1);
            Assert.Equal(new[] { 3, 0, 2, -1, 1, 4 }, chess.m_MyKey);
            Assert.Equal(Vector2.zero, tile3.anchoredPosition);
            Tap(chess, 0);
            Assert.False(Opened("LockChessMoveBase"));
            Tap(chess, 4, 1, 0);
            Engine.RunSeconds(1);
            Assert.Equal(new Vector2(50, -50), tile3.anchoredPosition);
            Assert.True(Opened("LockChessMoveBase"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void BagLocksTakeTheirItemsAndOpenWhenEachIsInPlace()
        {
            Launch();
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            BagItem Give(string name) => bag.GetItem(GameDataManager.GetItemInfo(name), false);

            // Set item: an item in the wrong slot stays shut and is taken back; each in its own slot opens.
            LockSetItemBase set = OpenPop<LockSetItemBase>("LockSetItemBase", l => { l.m_ItemNames = new[] { "M3BeakerBlue", "M3BeakerRed" }; l.m_CanGet = true; }, 2);
            // An empty hand sets nothing.
            Tap(set, 0);
            BagItem red = Give("M3BeakerRed");
            bag.SelectItem(red);
            Tap(set, 0);
            Assert.False(bag.IsContain("M3BeakerRed") || Opened("LockSetItemBase"));
            Assert.Same(set.m_ItemSprites[1], set.m_Triggers[0].sprite);
            Tap(set, 0);
            Engine.RunSeconds(1);
            Assert.True(bag.IsContain("M3BeakerRed"));
            // Red goes into its own slot.
            bag.GetItem("M3BeakerRed", out red);
            bag.SelectItem(red);
            Tap(set, 1);
            // The slot taken back and the one set stay so when the lock is opened anew.
            MissionManager.Instance.DestroyBagPop("LockSetItemBase");
            Engine.Frame();
            set = OpenPop<LockSetItemBase>("LockSetItemBase", l => { l.m_ItemNames = new[] { "M3BeakerBlue", "M3BeakerRed" }; l.m_CanGet = true; }, 2);
            Assert.Same(set.m_ItemSprites[1], set.m_Triggers[1].sprite);
            Assert.False(Opened("LockSetItemBase"));
            bag.SelectItem(Give("M3BeakerBlue"));
            Tap(set, 0);
            Assert.True(Opened("LockSetItemBase"));
            // Without taking back (a lock of the scene), a slot refuses an item not its own; one set stays fixed when the lock is made anew.
            LockSetItemBase OwnSlots()
            {
                LockSetItemBase l = Part<LockSetItemBase>();
                l.m_OpreationName = "SetOwnItems";
                l.m_ItemNames = new[] { "M3BeakerBlue", "M3BeakerRed" };
                l.m_Triggers = l.m_Triggers.Take(2).ToArray();
                l.Init();
                return l;
            }
            set = OwnSlots();
            bag.SelectItem(Give("M3BeakerRed"));
            Tap(set, 0);
            Assert.True(bag.IsContain("M3BeakerRed") && set.m_Triggers[0].raycastTarget);
            Tap(set, 1);
            Assert.False(bag.IsContain("M3BeakerRed") || set.m_Triggers[1].raycastTarget);
            set = OwnSlots();
            Assert.False(set.m_Triggers[1].raycastTarget);
            bag.SelectItem(Give("M3BeakerBlue"));
            Tap(set, 0);
            Assert.True(GameDataManager.GetOpreationData("SetOwnItems"));

            // Maze: the piece is set from the bag, then walks where its cell lets it; the finish cell opens.
            System.Action<LockMazeBase> maze = l =>
            {
                l.m_NeedToSet = true;
                l.m_SetItemName = "M1Broom";
                l.m_ColDount = 2;
                l.m_FinishIndex = 3;
                l.m_OffsetDis = new Vector2(10, 10);
                l.m_MazeInfos = new[] { new MazePointInfo { m_CanMove = new[] { false, false, false, true } }, new MazePointInfo { m_CanMove = new[] { false, true, true, false } }, new MazePointInfo(), new MazePointInfo() };
            };
            LockMazeBase mz = OpenPop("LockMazeBase", maze, 4);
            // Its place takes only the broom.
            mz.Btn_SetItem();
            Assert.False(GameDataManager.GetOpreationData("LockMazeBaseOpenSetItem"));
            bag.SelectItem(Give("M1Broom"));
            Click(mz.m_SetTrigger);
            Assert.True(GameDataManager.GetOpreationData("LockMazeBaseOpenSetItem") && !bag.IsContain("M1Broom"));
            // A wall below the start: the piece stays; right, then down reaches the finish.
            Tap(mz, 1);
            Assert.Equal(0, GameDataManager.GetMissionData("LockMazeBaseOpenPos", 0));
            Tap(mz, 3);
            Engine.RunSeconds(1);
            Assert.Equal(new Vector2(10, 0), mz.m_ItemImage.rectTransform.anchoredPosition);
            Assert.False(Opened("LockMazeBase"));
            Tap(mz, 1);
            Assert.True(Opened("LockMazeBase"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void SolvedLocksOpenAgainFromTheSaveShowingTheirKey()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(4);
            // Each lock's flag is saved as solving it does; it is made again, as its scene holds it, once the mission is back.
            List<System.Action> again = new List<System.Action>();
            void Solved<T>(System.Action<T> data, System.Func<T, bool> showsKey) where T : LockBase
            {
                GameDataManager.SaveOperationData(typeof(T).Name + "Open");
                again.Add(() =>
                {
                    T lk = Part<T>();
                    lk.m_OpreationName = typeof(T).Name + "Open";
                    lk.m_Triggers = lk.m_Triggers.Take(2).ToArray();
                    data(lk);
                    lk.Init();
                    lk.Btn_Open();
                    Engine.Frame();
                    // Open: its key shown, its triggers off, its shut-state images hidden.
                    Assert.True(showsKey(lk) && lk.m_Triggers.All(t => !t.raycastTarget) && lk.m_HideImages.All(i => i.color.a == 0), typeof(T).Name);
                });
            }
            string Texts(Text[] texts) => string.Concat(texts.Select(t => t.text));
            bool Turned(Image i, float z) => Mathf.Abs(i.rectTransform.localEulerAngles.z - z) < 0.1f;

            // Text and number dials show their digits.
            Solved<LockTextBase>(l => { l.m_Texts = l.m_Texts.Take(2).ToArray(); l.m_Key = new[] { 2, 1 }; }, l => Texts(l.m_Texts) == "21");
            Solved<CodeCaseLock>(l => { l.m_Texts = l.m_Texts.Take(2).ToArray(); l.m_Key = new[] { 2, 1 }; }, l => Texts(l.m_Texts) == "21" && l.m_lib.transform.localPosition.Equals(new Vector3(0, 85, 0)));
            Solved<PencilCaseLock>(l => { l.m_Texts = l.m_Texts.Take(2).ToArray(); l.m_Key = new[] { 2, 1 }; }, l => Texts(l.m_Texts) == "21" && !l.PencilcaseCard.activeSelf);
            Solved<SudokuLock>(l => { l.m_Texts = l.m_Texts.Take(2).ToArray(); l.m_Key = new[] { 2, 1 }; }, l => Texts(l.m_Texts) == "21" && !l.m_breakButton.gameObject.activeSelf && !l.m_resetButton.gameObject.activeSelf);
            Solved<TruckCaseLock>(l => { l.m_Texts = l.m_Texts.Take(2).ToArray(); l.m_Key = new[] { 2, 1 }; }, l => Texts(l.m_Texts) == "21");
            Solved<LockNumberWordBase>(l => { l.m_Texts = l.m_Texts.Take(2).ToArray(); l.m_Key = new[] { 2, 1 }; }, l => Texts(l.m_Texts) == "21");
            Solved<LockClickButton>(l => l.m_Key = "34", l => l.m_Text.text == "34");
            Solved<PCM13ComputerEnter>(l => l.m_Key = "19", l => l.m_Text.text == "19");
            Solved<LockEnglishWordBase>(l => l.m_Key = "Door", l => l.m_ContentText.text == "Door");
            Solved<LockSwapBase>(l => l.m_Keys = new[] { "21" }, l => l.m_Texts.All(t => t.color.a == 0));
            Solved<LockSliderText>(l => { l.m_Key = new[] { 1 }; l.m_ItemSpace = 20; }, l => l.m_ContentTrans[0].anchoredPosition.y == 20);

            // Sprite dials show their key's sprites, also on the main view, the staff and the wall.
            Solved<LockSpriteBase>(l => l.m_Key = new[] { 2, 1 }, l => l.m_Triggers[0].sprite == l.m_Sprites[2] && l.m_Triggers[1].sprite == l.m_Sprites[1]);
            Solved<StaffMapCaseLock>(l => l.m_Key = new[] { 1, 1 }, l => l.m_Triggers[0].sprite == l.m_Sprites[1]);
            Solved<M5CodeCaseLock>(l => { l.m_Key = new[] { 2, 1 }; l.m_mainTriggers = l.m_mainTriggers.Take(2).ToArray(); }, l => l.m_mainTriggers[0].sprite == l.m_Sprites[2]);
            Solved<StaffCaseLock>(l => l.m_Key = new[] { 2, 1 }, l => l.m_staffImage[0].sprite == l.m_Sprites[2] && l.m_staffImage[1].color.a == 1);
            Solved<WallGearLock>(l => l.m_Key = new[] { 2, 1 }, l => l.m_mainFormImages[0].sprite == l.m_Sprites[2] && l.m_slassImage.transform.localPosition.y == 158);
            Solved<DrawingLock>(l => l.m_Key = new[] { 2, 1 }, l => l.m_Triggers[0].sprite == l.m_Sprites[2] && !l.m_breakButton.gameObject.activeSelf && l.m_drawImage.transform.localPosition.x == 292);
            Solved<LarderPlanel>(l => l.m_Key = new[] { 1, 2 }, l => l.m_water[0].sprite == l.m_cupSprites1[1] && l.m_main_water[1].sprite == l.m_cupSprites2[2]);
            Solved<DistributionBoxPanel>(l => l.m_Key = new[] { 1, 0 }, l => l.m_breakImage[0].color.a == 1 && l.m_breakImage[1].color.a == 0);
            Solved<LockSelectBase>(l => l.m_Key = new List<int> { 1 }, l => l.m_Triggers.All(t => t.color.Equals(Color.grey)));

            // Turning dials and gears stand at their key.
            Solved<LockRotateBase>(l => { l.m_MaxKey = 4; l.m_Key = new[] { 1, 3 }; }, l => Turned(l.m_Triggers[0], 270) && Turned(l.m_Triggers[1], 90));
            Solved<Locked>(l => { l.m_MaxKey = 4; l.m_Key = new[] { 1, 3 }; }, l => Turned(l.m_Triggers[0], 270));
            Solved<SafePop>(l => { l.m_MaxKey = 4; l.m_Key = new[] { 1, 3 }; }, l => Turned(l.m_Triggers[1], 90));
            Solved<WaterPipelineLock>(l => { l.m_MaxKey = 4; l.m_Key = new[] { 1, 3 }; }, l => Turned(l.m_Triggers[0], 270) && !l.m_breakButton.gameObject.activeSelf);
            Solved<GearLock>(l => { l.m_MaxKey = 6; l.m_Key = new[] { -1, 1 }; }, l => Turned(l.m_Triggers[1], 300));

            // Moving pieces stand where the key puts them.
            Solved<LockMoveBase>(l => { l.m_Key = new[] { 2, 0 }; l.m_Distance = new Vector2(0, 10); }, l => l.m_MoveTrans[0].anchoredPosition == new Vector2(0, 20));
            Solved<LockChessMoveBase>(l => { l.m_ColCount = 3; l.m_Key = new[] { 0, 1, 2, -1, 3, 4 }; l.m_Distance = new Vector2(50, 50); }, l => l.m_MoveTrans[2].anchoredPosition == new Vector2(50, -50));
            Solved<LockMazeBase>(l => { l.m_ColDount = 2; l.m_FinishIndex = 3; l.m_OffsetDis = new Vector2(10, 10); }, l => l.m_ItemImage.rectTransform.anchoredPosition == new Vector2(10, -10) && !l.m_SetTrigger.raycastTarget);
            Solved<LockHanoiTowerBase>(l => l.m_Infos = new[] { new LockHaoiTowerInfo { m_VerticalLayout = l.m_Triggers[0].rectTransform, m_Key = new[] { 1, 0 }, m_MyKey = new List<HanoiTowerPart>() } }, l => l.m_Parts[1].m_trans.parent == l.m_Triggers[0].rectTransform && l.m_Triggers[0].rectTransform.GetChild(0) == l.m_Parts[0].m_trans && !l.m_Parts[0].m_Trigger.raycastTarget);
            Solved<LockRockerBase>(l => l.m_Key = "13", l => !l.m_Rocker.m_Trigger.raycastTarget);

            // The beam, the sewer's box and the locks that show only their open images.
            Solved<LockSequenceBase>(l => l.m_Key = "21", l => l.m_mission.m_keyImage.transform.localPosition.y == -240);
            Solved<SewerPop>(l => l.m_Key = "12", l => !l.m_MyBox.activeSelf);
            Solved<M6WallCaseLock>(l => l.m_Key = new[] { 3, 1 }, l => l.m_keyImage.transform.localPosition.Equals(new Vector3(-12, -36, 0)));
            Solved<LockSequenceButtonBase>(l => l.m_Key = "21", l => true);
            Solved<SafeDepositBoxLock>(l => l.m_Key = "001", l => true);
            Solved<M17BassPanel>(l => l.m_Key = "21", l => true);
            Solved<PCM18PianoPanel>(l => l.m_Key = "21", l => true);
            Solved<WaterChannelPanel>(l => l.m_Key = new[] { 1, 2 }, l => true);

            // Back at the start and in again: the mission's data comes from its file; every lock opens solved.
            Game02.GameManager.Instance.BackToStart();
            Game02.GameManager.Instance.StartMission(0);
            Game02.GameManager.Instance.BackToStart();
            Game02.GameManager.Instance.StartMission(4);
            again.ForEach(a => a());
            TestGame.NoExceptions();
        }

        [Fact]
        public void HanoiTowerLockTakesADiscDroppedOnAPegAndOpensWhenThePegsHoldTheirKeys()
        {
            Launch();
            LockHanoiTowerBase hanoi = OpenPop<LockHanoiTowerBase>("LockHanoiTowerBase", l =>
            {
                // Two pegs side by side; both discs start on the first.
                RectTransform[] pegs = new RectTransform[2];
                for (int i = 0; i < 2; i++)
                {
                    pegs[i] = new GameObject("Peg" + i, typeof(RectTransform)).GetComponent<RectTransform>();
                    pegs[i].SetParent(l.transform, false);
                    pegs[i].anchoredPosition = new Vector2(400 * i - 200, 0);
                    pegs[i].sizeDelta = new Vector2(100, 200);
                }
                l.m_Parts[1].m_Key = 1;
                l.m_Infos = new[]
                {
                    new LockHaoiTowerInfo { m_VerticalLayout = pegs[0], m_Key = new int[0], m_MyKey = new List<HanoiTowerPart> { l.m_Parts[0], l.m_Parts[1] } },
                    new LockHaoiTowerInfo { m_VerticalLayout = pegs[1], m_Key = new[] { 1, 0 }, m_MyKey = new List<HanoiTowerPart>() },
                };
            });
            HanoiTowerPart top = hanoi.m_Parts[1];
            Vector3 from = top.m_trans.position;
            // Dropped beside the pegs, the disc goes back.
            Drag(top, new Vector2(0, 1000));
            Assert.Equal(from, top.m_trans.position);
            // Dropped on the second peg it stays there; both discs there in the key's order open the lock.
            Drag(top, (Vector2)(hanoi.m_Infos[1].m_VerticalLayout.position - from));
            Assert.Same(hanoi.m_Infos[1].m_VerticalLayout, top.m_trans.parent);
            Assert.False(Opened("LockHanoiTowerBase"));
            Drag(hanoi.m_Parts[0], (Vector2)(hanoi.m_Infos[1].m_VerticalLayout.position - hanoi.m_Parts[0].m_trans.position));
            Assert.True(Opened("LockHanoiTowerBase"));
            TestGame.NoExceptions();
        }
    }
}
