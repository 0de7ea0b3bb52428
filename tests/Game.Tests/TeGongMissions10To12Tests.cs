// TeGong's missions 10 to 12, opened through Game02.GameManager with their scene parts placed as the scenes hold them.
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
        // The mission's scene part of that class, placed under the parent as the scene holds it, its data set as the
        // scene file would; a pop is then initialised as MissionBase.Init does.
        static T Placed<T>(Component parent, System.Action<T> data = null) where T : Component
        {
            T part = Part<T>(parent);
            data?.Invoke(part);
            (part as PopBase)?.Init();
            return part;
        }

        [Fact]
        public void Mission10LightsTheFireCutsTheDoorAndSneaksPastTheGuardsToTheNextMission()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(9);
            Mission10 mission = MissionManager.Instance.m_MissionNow as Mission10;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            mission.LittleGame.SetActive(false);
            EndChat();

            // No match: no fire. The match lights it and the pan takes clicks.
            mission.IWantFire();
            Assert.False(GameDataManager.GetOpreationData("PCM10Fired"));
            EndChat();
            SelectInBag("M10Match");
            mission.IWantFire();
            Assert.True(GameDataManager.GetOpreationData("PCM10Fired") && mission.m_MyPanBut.raycastTarget);

            // The match put away, the door stays shut; the pliers cut it and the way out opens the stealth game.
            bag.UseItem(true);
            mission.IClickCutBut();
            mission.IClickLittleGameBut();
            Assert.False(GameDataManager.GetOpreationData("M10CutDoor") || mission.LittleGame.activeSelf);
            EndChat();
            SelectInBag("M10Pliers");
            mission.IClickCutBut();
            Assert.True(GameDataManager.GetOpreationData("M10CutDoor") && !bag.IsContain("M10Pliers"));
            mission.IClickLittleGameBut();
            Assert.True(mission.LittleGame.activeSelf && !bag.gameObject.activeSelf && GameDataManager.GetOpreationData("M10Leave"));
            EndChat();

            // The yard: the player starts on 2, bottles lie on 3 and 5, guards stand on 7, 9 (the door) and 11.
            MovePosMgr yard = Placed<MovePosMgr>(mission.LittleGame.transform, g =>
            {
                int[][] ways = { new[] { 1 }, new[] { 0, 2 }, new[] { 1, 3 }, new[] { 2, 4 }, new[] { 3, 5, 9 }, new[] { 4, 6 },
                    new[] { 5, 7 }, new[] { 6, 11 }, new[] { 9 }, new[] { 4, 8, 10 }, new[] { 9, 11 }, new[] { 7, 10 } };
                for (int i = 0; i < 12; i++)
                {
                    g.m_IClickPos[i].m_PointIdICanMove = ways[i];
                    g.m_IClickPos[i].m_MyAroundPointId = i == 3 ? new[] { 1, 8 } : i == 8 ? new[] { 9, 10 } : ways[i];
                    g.m_IClickPos[i].m_MyPoint.localPosition = new Vector3(10 * i, 0, 0);
                }
                g.Role.transform.localPosition = new Vector3(20, 0, 0);
            });
            Engine.Frame();
            // A node not next to the player: nobody moves.
            yard.IClickPoint(9);
            Engine.RunSeconds(1);
            Assert.Equal(new Vector3(20, 0, 0), yard.Role.transform.localPosition);

            // Throwing the bottle where no guard hears it and walking on to the door: the guard there sees the player.
            foreach (int node in new[] { 3, 1, 4, 9 })
            {
                yard.IClickPoint(node);
                Engine.RunSeconds(2);
            }
            EndChat();
            Assert.True(yard.m_GameOverText.text.Length > 0 && !yard.GoNextLevel.raycastTarget);
            Engine.RunSeconds(1);
            Assert.Equal(new Vector3(20, 0, 0), yard.Role.transform.localPosition);
            yard.TouchShadow();
            // A reset from the bottle's node puts the player back on the start.
            yard.IClickPoint(3);
            Engine.RunSeconds(1);
            yard.IResetGame();
            Engine.RunSeconds(1);
            Assert.Equal(new Vector3(20, 0, 0), yard.Role.transform.localPosition);
            // Too little gold buys no way out.
            Game.DataManager.Gold = 1;
            mission.IClickCostBut();
            Assert.Equal("Not enough gold.", Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            Assert.Equal(MissionName.G2_Mission10, MissionManager.Instance.m_MissionNow.m_MissionName);

            // The bottle thrown next to the door's guard draws him off it; the player walks out through the open door.
            foreach (int node in new[] { 3, 8, 4, 9 })
            {
                yard.IClickPoint(node);
                Engine.RunSeconds(2);
            }
            Assert.True(yard.GoNextLevel.raycastTarget);
            Assert.Equal(new Vector3(90, 0, 0), yard.Role.transform.localPosition);

            // The door's button goes on to mission 11; going back out skips the game.
            mission.M10Btn_Next();
            Assert.Equal(MissionName.G2_Mission11, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(bag.gameObject.activeSelf);
            Game02.GameManager.Instance.GoTo(9);
            mission.IClickLittleGameBut();
            Assert.Equal(MissionName.G2_Mission11, MissionManager.Instance.m_MissionNow.m_MissionName);

            TestGame.NoExceptions();
            // A new save with gold: in the yard, the paid way out takes 2 and goes on to mission 11 as the door does.
            Launch();
            Game02.GameManager.Instance.GoTo(9);
            mission = MissionManager.Instance.m_MissionNow as Mission10;
            EndChat();
            SelectInBag("M10Pliers");
            mission.IClickCutBut();
            mission.IClickLittleGameBut();
            EndChat();
            Assert.True(mission.LittleGame.activeSelf);
            Game.DataManager.Gold = 5;
            mission.IClickCostBut();
            Assert.Equal(3, Game.DataManager.Gold);
            Assert.Equal(MissionName.G2_Mission11, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(Window<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf && GameDataManager.GetSetttingData("Mission1Finish", "") == "10");
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission10YardGuardSteppingTowardANoiseWatchesTheNodeAhead()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(9);
            Mission10 mission = MissionManager.Instance.m_MissionNow as Mission10;
            mission.LittleGame.SetActive(false);
            EndChat();
            // A yard where the door's guard (9) hears the bottle on 8 from afar and steps there, while the guard on 7 runs to it.
            MovePosMgr yard = Placed<MovePosMgr>(mission, g =>
            {
                int[][] ways = { new[] { 1 }, new[] { 0, 2 }, new[] { 1, 3 }, new[] { 2, 4 }, new[] { 3, 6 }, new int[0],
                    new[] { 4, 7 }, new[] { 6, 8 }, new[] { 7 }, new[] { 8, 10 }, new[] { 9, 11 }, new[] { 10 } };
                for (int i = 0; i < 12; i++)
                {
                    g.m_IClickPos[i].m_PointIdICanMove = ways[i];
                    g.m_IClickPos[i].m_MyAroundPointId = i == 3 ? new[] { 1, 8 } : i == 8 ? new[] { 7, 9 } : ways[i];
                }
            });
            Engine.Frame();
            // Stepped down to 8, he looks on to 7: the player walking there is seen.
            foreach (int node in new[] { 3, 8, 4, 6, 7 })
            {
                yard.IClickPoint(node);
                Engine.RunSeconds(3);
            }
            Assert.True(IsOpen(Window<Window_Chat>(WindowName.Window_Chat)));
            EndChat();
            Assert.True(yard.m_GameOverText.text.Length > 0);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission11FindsTheSilencerCracksBothComputersAndShootsBothSoldiers()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(10);
            Mission11 mission = MissionManager.Instance.m_MissionNow as Mission11;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            mission.m_LittleGame.SetActive(false);
            EndChat();

            // The piano: a wrong melody locks the keys a moment; the right one moves the silencer out.
            PianoPop piano = Placed<PianoPop>(mission, p => p.m_Key = new[] { 5, 3, 1, 13, 0 });
            piano.Btn_Open();
            foreach (int key in new[] { 5, 3, 1, 13, 2 })
            {
                piano.IClickPianoKey(key);
            }
            Assert.True(piano.StopTouchBut.raycastTarget && !piano.m_PianoKey[0].raycastTarget);
            Engine.RunSeconds(1.5f);
            Assert.True(!piano.StopTouchBut.raycastTarget && piano.m_PianoKey[0].raycastTarget);
            foreach (int key in piano.m_Key)
            {
                piano.IClickPianoKey(key);
            }
            EndChat();
            Engine.RunSeconds(2);
            Assert.True(GameDataManager.GetOpreationData("PCM11GetSilence") && piano.GetSilenceBut.raycastTarget && !piano.m_PianoBut.raycastTarget);

            // The left computer takes its digits on Enter: too few or wrong ones are cleared, the code opens it.
            LeftComputerPop left = Placed<LeftComputerPop>(mission, l => { l.m_OpreationName = "LeftComputerPop"; l.m_Key = new[] { 2, 0, 1, 7 }; });
            left.Btn_Open();
            EndChat();
            foreach (int[] digits in new[] { new[] { 2, 0, 1 }, new[] { 2, 0, 1, 6 }, left.m_Key })
            {
                Assert.False(GameDataManager.GetOpreationData("LeftComputerPop"));
                foreach (int d in digits)
                {
                    Click(left.m_Triggers[d]);
                }
                left.IClickEnterBut();
            }
            Assert.True(GameDataManager.GetOpreationData("LeftComputerPop"));

            // The right computer: a wrong word is refused, the password (in capitals too) opens it.
            RightComputerPop right = Placed<RightComputerPop>(mission, r => { r.m_OpreationName = "RightComputerPop"; r.m_Key = "kill"; });
            right.Btn_Open();
            EndChat();
            foreach (string c in new[] { "k", "i", "l", "o" })
            {
                right.Btn_TriggerClick(c);
            }
            right.ClickEnterBut();
            Assert.Equal("Wrong password,Please input again", right.m_ContentText.text);
            foreach (string c in new[] { "K", "I", "L", "L" })
            {
                right.Btn_TriggerClick(c);
            }
            right.ClickEnterBut();
            Assert.True(GameDataManager.GetOpreationData("RightComputerPop"));

            // The water dispenser fills only the empty cup; the man's hand moves once.
            WaterDispenserPop water = Placed<WaterDispenserPop>(mission);
            water.ICatchWater();
            Engine.RunSeconds(2);
            Assert.False(GameDataManager.GetOpreationData("PCM11FullWater"));
            SelectInBag("M11Watercup");
            water.ICatchWater();
            Engine.RunSeconds(2);
            Assert.True(GameDataManager.GetOpreationData("PCM11FullWater") && bag.IsContain("M11Cupfilledwithwater") && !bag.IsContain("M11Watercup"));
            Placed<ManBodyPop>(mission).IMoveManHand();
            Assert.True(GameDataManager.GetOpreationData("PCM11Moved"));
            EndChat();
            Placed<GirlBodyPop>(mission).Btn_Open();
            Assert.True(IsOpen(Window<Window_Chat>(WindowName.Window_Chat)));
            EndChat();

            // No gun, no shooting; the silenced pistol opens the sniper game.
            mission.IReadyTokill();
            Assert.False(mission.m_LittleGame.activeSelf);
            EndChat();
            SelectInBag("M11Pistolwithasilencer");
            mission.IReadyTokill();
            Assert.True(mission.m_LittleGame.activeSelf && GameDataManager.GetOpreationData("M11UseGun") && !bag.IsContain("M11Pistolwithasilencer"));
            KillGamePanel sniper = Placed<KillGamePanel>(mission.m_LittleGame.transform);

            // Too little gold buys no skip; two misses lose the round and it starts again.
            Game.DataManager.Gold = 1;
            sniper.ICostGold();
            Assert.Equal("Not enough gold.", Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            sniper.Soldier1.transform.localPosition = new Vector3(0, 200, 0);
            sniper.Soldier2.transform.localPosition = new Vector3(0, -200, 0);
            sniper.Sight.transform.localPosition = Vector3.zero;
            sniper.IShootSomeOne();
            sniper.IShootSomeOne();
            EndChat();
            Assert.True(sniper.m_GameOverText.text.Length > 0 && sniper.Soldier1.gameObject.activeSelf && !GameDataManager.GetOpreationData("IWin"));
            sniper.TouchShadow();

            // The sight on each soldier in turn: both fall, the game is won and mission 12 opens.
            foreach (Image soldier in new[] { sniper.Soldier1, sniper.Soldier2 })
            {
                sniper.Sight.transform.localPosition = soldier.transform.localPosition;
                sniper.IShootSomeOne();
            }
            Assert.True(GameDataManager.GetOpreationData("IWin") && !sniper.Soldier2.gameObject.activeSelf);
            EndChat();
            Assert.Equal(MissionName.G2_Mission12, MissionManager.Instance.m_MissionNow.m_MissionName);

            // Back in mission 11 after the win, the gun leads straight on to mission 12.
            Game02.GameManager.Instance.GoTo(10);
            EndChat();
            (MissionManager.Instance.m_MissionNow as Mission11).IReadyTokill();
            Assert.Equal(MissionName.G2_Mission12, MissionManager.Instance.m_MissionNow.m_MissionName);

            TestGame.NoExceptions();
            // A new save with gold: the paid skip takes 2 and ends the sniper game as the win does.
            Launch();
            Game02.GameManager.Instance.GoTo(10);
            mission = MissionManager.Instance.m_MissionNow as Mission11;
            EndChat();
            SelectInBag("M11Pistolwithasilencer");
            mission.IReadyTokill();
            sniper = Placed<KillGamePanel>(mission.m_LittleGame.transform);
            Game.DataManager.Gold = 5;
            sniper.ICostGold();
            Assert.True(Game.DataManager.Gold == 3 && GameDataManager.GetOpreationData("IWin") && !sniper.Soldier2.gameObject.activeSelf);
            EndChat();
            Assert.Equal(MissionName.G2_Mission12, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(Window<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission12BreaksTheChestWiresTheLightOpensTheWindowLocksAndGoesOnAfterItsStory()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(11);
            Mission12 mission = MissionManager.Instance.m_MissionNow as Mission12;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            EndChat();

            // The chest breaks only under the hammer; the dagger cuts the cable free.
            mission.IClickBut();
            EndChat();
            mission.IClickWire();
            EndChat();
            Assert.False(GameDataManager.GetOpreationData("PCM12ChestBroken") || GameDataManager.GetOpreationData("PCM12GetWire"));
            SelectInBag("M12Hammer");
            mission.IClickBut();
            SelectInBag("M12Dagger");
            mission.IClickWire();
            Assert.True(GameDataManager.GetOpreationData("PCM12ChestBroken") && GameDataManager.GetOpreationData("PCM12GetWire"));
            Assert.True(bag.IsContain("M12Cable") && !bag.IsContain("M12Dagger") && !bag.IsContain("M12Hammer"));
            Engine.RunSeconds(1);

            // The light takes the cable and opens the red wire puzzle, then the green one.
            LightingPop lighting = Placed<LightingPop>(mission);
            GreenMgr green = Placed<GreenMgr>(mission, g => { g.m_OpreationName = "PCM12GreenMgr"; g.m_LightPop = lighting; });
            RedMgr red = Placed<RedMgr>(mission, r => { r.m_OpreationName = "PCM12RedMgr"; r.m_MyGreen = green; });
            lighting.m_red = red;
            lighting.m_green = green;
            lighting.Btn_Open();
            SelectInBag("M12Cable");
            lighting.ShowFixed();
            Assert.True(red.gameObject.activeSelf && GameDataManager.GetOpreationData("PCM12UseCable") && !bag.IsContain("M12Cable"));

            // A layer left shut stops the current at its barrier and the puzzle resets.
            red.IClickBut0();
            red.IClickBut1();
            red.IClickFristBarrier();
            Engine.RunSeconds(1);
            Assert.True(red.m_FristBarrie.raycastTarget && !GameDataManager.GetOpreationData("PCM12RedMgr"));
            // Each layer opened before its barrier: the current runs through to the green puzzle.
            red.IClickBut0();
            red.IClickFristBarrier();
            foreach (System.Action[] step in new[] { new System.Action[] { red.IClickBut1, red.IClickBarrier0 }, new System.Action[] { red.IClickBut2, red.IClickBarrier1 },
                new System.Action[] { red.IClickBut3, red.IClickBarrier2 }, new System.Action[] { red.IClickBut4, red.IClickBarrier3 } })
            {
                step[0]();
                step[1]();
            }
            Engine.RunSeconds(1);
            Assert.True(GameDataManager.GetOpreationData("PCM12RedMgr") && green.gameObject.activeSelf);
            green.IClickBut0();
            green.IClickFristBarrier();
            foreach (System.Action[] step in new[] { new System.Action[] { green.IClickBut1, green.IClickBarrier0 }, new System.Action[] { green.IClickBut2, green.IClickBarrier1 },
                new System.Action[] { green.IClickBut3, green.IClickBarrier2 }, new System.Action[] { green.IClickBut4, green.IClickBarrier3 } })
            {
                step[0]();
                step[1]();
            }
            Engine.RunSeconds(1);
            Assert.True(GameDataManager.GetOpreationData("PCM12GreenMgr") && !green.m_MyFixBut.raycastTarget);
            EndChat();

            // The window's colour lock and number lock: a wrong setting stays shut; both set open the window.
            ColorLockMgr colors = Placed<ColorLockMgr>(mission, l =>
            {
                l.m_OpreationName = "PCM12ColorLockMgr";
                l.m_Key = new[] { 5, 3, 1, 0 };
                l.m_Triggers = l.m_Triggers.Take(4).ToArray();
            });
            NumberLockMgr numbers = Placed<NumberLockMgr>(mission, l =>
            {
                l.m_OpreationName = "PCM12NumberLockMgr";
                l.m_Key = new[] { 2, 1 };
                l.m_Triggers = l.m_Triggers.Take(2).ToArray();
                l.m_Texts = l.m_Texts.Take(2).ToArray();
                l.m_MyImageRaycastTrue = l.m_MyImageRaycastTrue.Take(1).ToArray();
                l.m_MyImageRaycastTrue[0].raycastTarget = false;
            });
            colors.Btn_Open();
            Click(colors.m_Triggers[1]);
            Assert.False(GameDataManager.GetOpreationData("PCM12ColorLockMgr"));
            Click(colors.m_Triggers[0]);
            Assert.True(GameDataManager.GetOpreationData("PCM12ColorLockMgr"));
            numbers.Btn_Open();
            Click(numbers.m_Triggers[0]);
            Assert.False(GameDataManager.GetOpreationData("PCM12NumberLockMgr") || numbers.m_MyImageRaycastTrue[0].raycastTarget);
            foreach (int t in new[] { 0, 1 })
            {
                Click(numbers.m_Triggers[t]);
            }
            Assert.True(GameDataManager.GetOpreationData("PCM12NumberLockMgr") && numbers.m_MyImageRaycastTrue[0].raycastTarget && !numbers.gameObject.activeSelf);
            EndChat();

            // The painting's six lights: out of order they all go out, in order the painting slides aside.
            PaintingPop painting = Placed<PaintingPop>(mission, l =>
            {
                l.m_OpreationName = "M12PaintingPop";
                l.m_Triggers = l.m_Triggers.Take(6).ToArray();
                l.m_Lighting = l.m_Lighting.Take(6).ToArray();
            });
            painting.Btn_Open();
            foreach (int light in new[] { 1, 0, 2, 3, 4, 5 })
            {
                Click(painting.m_Triggers[light]);
            }
            Engine.RunSeconds(1.5f);
            Assert.True(painting.m_Lighting[0].color.a == 0 && !GameDataManager.GetOpreationData("M12PaintingPop"));
            for (int light = 0; light < 6; light++)
            {
                Click(painting.m_Triggers[light]);
            }
            Assert.True(GameDataManager.GetOpreationData("M12PaintingPop") && !painting.m_PaintingBg.gameObject.activeSelf);

            // The star pop tells its hint.
            Placed<StarPop>(mission).Btn_Open();
            Assert.Equal(LanguageManager.Instance.GetText("21202"), UIRoot.Instance.m_TopText.text);

            // The board shows its secret only to the mirror on the stick.
            BoardBg board = Placed<BoardBg>(mission);
            board.IClickBoard();
            EndChat();
            Assert.False(GameDataManager.GetOpreationData("PCM12UseRightItem"));
            SelectInBag("M12Selfiestickwithamirror");
            board.IClickBoard();
            Assert.True(GameDataManager.GetOpreationData("PCM12UseRightItem") && !bag.IsContain("M12Selfiestickwithamirror"));
            EndChat();

            // Next: the chat, then the story, then mission 13; back in mission 12, Next goes straight on.
            mission.Btn_Next();
            EndChat();
            Assert.True(mission.m_IllustrationObject.gameObject.activeSelf);
            mission.m_IllustrationObject.Btn_Skip();
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            Assert.Equal(MissionName.G2_Mission13, MissionManager.Instance.m_MissionNow.m_MissionName);
            Game02.GameManager.Instance.GoTo(11);
            (MissionManager.Instance.m_MissionNow as Mission12).Btn_Next();
            Assert.Equal(MissionName.G2_Mission13, MissionManager.Instance.m_MissionNow.m_MissionName);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission12WirePuzzlesResetAndOpenThroughTheirLockEntries()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(11);
            Mission12 mission = MissionManager.Instance.m_MissionNow as Mission12;
            EndChat();
            LightingPop lighting = Placed<LightingPop>(mission);
            GreenMgr green = Placed<GreenMgr>(mission, g => { g.m_OpreationName = "PCM12GreenMgr"; g.m_LightPop = lighting; });
            RedMgr red = Placed<RedMgr>(mission, r => { r.m_OpreationName = "PCM12RedMgr"; r.m_MyGreen = green; });
            red.Btn_Open();

            // The reset entry shuts an opened layer again, on either puzzle.
            red.IClickBut0();
            green.IClickBut0();
            red.LockReset();
            green.LockReset();
            Engine.RunSeconds(1);
            Assert.True(red.m_MyImage[0].color.a == 1 && red.m_MyOpneImage[0].color.a == 0 && green.m_MyOpneImage[0].color.a == 0);

            // The open entry skips the red wires to the green puzzle, and the green one lights the lamp, both saved.
            red.LockOpen();
            Assert.True(GameDataManager.GetOpreationData("PCM12RedMgr") && !red.gameObject.activeSelf && green.gameObject.activeSelf);
            green.LockOpen();
            Assert.True(GameDataManager.GetOpreationData("PCM12GreenMgr") && !green.gameObject.activeSelf && lighting.gameObject.activeSelf);
            Assert.False(green.m_MyFixBut.raycastTarget);
            EndChat();
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission10KitchenMeasuresTheWaterCooksThePanAndKeepsTheFireAfterAReturn()
        {
            Launch();
            // The scene holds the pan's button off until the fire burns.
            System.Func<string, string, GameObject> make = Engine.PrefabFactory;
            Engine.PrefabFactory = (b, n) =>
            {
                GameObject p = make(b, n);
                if (p.GetComponent<Mission10>() is Mission10 m)
                {
                    m.m_MyPanBut.raycastTarget = false;
                }
                return p;
            };
            Game02.GameManager.Instance.GoTo(9);
            Engine.PrefabFactory = make;
            Mission10 mission = MissionManager.Instance.m_MissionNow as Mission10;
            Assert.False(mission.m_MyPanBut.raycastTarget);
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            EndChat();

            // The fridge gives the egg and the beef once each; emptied, its empty shelf answers.
            Refrigerator fridge = Placed<Refrigerator>(mission);
            fridge.IClickOpen();
            fridge.IClickEgg();
            fridge.IClickEgg();
            fridge.IClickBeef();
            Assert.True(bag.IsContain("M10Egg") && bag.IsContain("M10Beefshredded") && fridge.NullBut.raycastTarget);
            Engine.RunSeconds(1);
            // Open and emptied, its empty shelf answers.
            fridge.ITouchNullBut();
            Assert.True(IsOpen(Window<Window_Chat>(WindowName.Window_Chat)));
            EndChat();
            // Shut, the fridge's empty shelf takes no clicks and says nothing.
            fridge.IClickClose();
            fridge.ITouchNullBut();
            Assert.False(IsOpen(Window<Window_Chat>(WindowName.Window_Chat)) || fridge.NullBut.raycastTarget || fridge.RefrigeratorOpen.gameObject.activeSelf);

            // The cups of 10, 7 and 3: pouring back and forth gives nothing; the pours to 5 give the water once.
            GetWater cups = Placed<GetWater>(mission);
            cups.Btn_Open();
            System.Action[] big = { cups.IColickBig }, medium = { cups.IColickMedium }, small = { cups.IColickSmall };
            foreach (System.Action[][] pour in new[] { new[] { big, medium }, new[] { medium, big } })
            {
                pour[0][0]();
                pour[1][0]();
            }
            Assert.False(bag.IsContain("M1050mlwater"));
            // A reset with a cup lifted sets it down: the next tap lifts a cup, it pours nothing.
            cups.IColickBig();
            cups.LockReset();
            cups.IColickMedium();
            Assert.Equal(0f, cups.m_MediumWater.rectTransform.sizeDelta.y);
            cups.IColickMedium();
            foreach (System.Action[][] pour in new[] { new[] { big, medium }, new[] { medium, small }, new[] { small, big }, new[] { medium, small },
                new[] { small, big }, new[] { medium, small }, new[] { big, medium }, new[] { medium, small } })
            {
                pour[0][0]();
                pour[1][0]();
            }
            Assert.True(bag.IsContain("M1050mlwater") && GameDataManager.GetOpreationData("PCM10GetRightWater") && !cups.gameObject.activeSelf);
            Engine.RunSeconds(1);
            cups.Btn_Open();
            Assert.False(cups.gameObject.activeSelf);
            EndChat();

            // The pan: powder before water is refused, a second water spills it all; the right amounts cook the dish.
            PanMgrPop pan = Placed<PanMgrPop>(mission);
            SelectInBag("M10Soyabeanpowder");
            pan.IClickPan();
            EndChat();
            SelectInBag("M1050mlwater");
            pan.IClickPan();
            pan.IClickPan();
            Assert.False(GameDataManager.GetOpreationData("PCM10AddAllRight"));
            EndChat();
            foreach ((string item, int times) in new[] { ("M1050mlwater", 1), ("M10Egg", 3), ("M10Soyabeanpowder", 4), ("M10Beefshredded", 2) })
            {
                SelectInBag(item);
                for (int i = 0; i < times; i++)
                {
                    pan.IClickPan();
                }
            }
            Assert.True(GameDataManager.GetOpreationData("PCM10AddAllRight") && !bag.IsContain("M10Egg") && !bag.IsContain("M1050mlwater"));

            // The beef moved with the spoon: out of order it falls back; in the order 2, 4, 1, 5, 3 the bird seed shows.
            BeefMgr beef = Placed<BeefMgr>(mission);
            System.Action[] pieces = { beef.IClickBeef1, beef.IClickBeef2, beef.IClickBeef3, beef.IClickBeef4, beef.IClickBeef5 };
            SelectInBag("M10Spoon");
            foreach (int piece in new[] { 1, 2, 3, 4, 5 })
            {
                pieces[piece - 1]();
            }
            Assert.True(beef.m_Beef1.raycastTarget && !GameDataManager.GetOpreationData("PCM10GetBridSeed"));
            foreach (int piece in new[] { 2, 4, 1, 5, 3 })
            {
                pieces[piece - 1]();
            }
            Assert.True(GameDataManager.GetOpreationData("PCM10GetBridSeed") && !bag.IsContain("M10Spoon"));

            // The file cuts the sewer grate open; without it nothing happens.
            Knife knife = Placed<Knife>(mission);
            knife.OpenSewer();
            Assert.False(GameDataManager.GetOpreationData("PCM10OpenSewer"));
            SelectInBag("M10File");
            knife.OpenSewer();
            Engine.RunSeconds(3.5f);
            Assert.True(GameDataManager.GetOpreationData("PCM10OpenSewer") && knife.m_Box.raycastTarget && !bag.IsContain("M10File"));
            SewerPop sewer = Placed<SewerPop>(mission);
            sewer.MyBox();
            Assert.True(sewer.m_MyBox.activeSelf && !sewer.m_KnifeBut.gameObject.activeSelf);

            // The recipe's last page is seen.
            RecipePop recipe = Placed<RecipePop>(mission);
            for (int page = 0; page < 3; page++)
            {
                recipe.IClickRightBut();
            }
            Assert.True(GameDataManager.GetOpreationData("PCM10PageBottom") && !recipe.m_RightBut.raycastTarget);

            // The match lights the fire, then burns the feather: the table shows its secret.
            SelectInBag("M10Match");
            mission.IWantFire();
            Feather feather = Placed<Feather>(mission);
            Engine.Frame();
            Click(feather);
            Engine.RunSeconds(4);
            Assert.True(feather.m_Secret.raycastTarget && !bag.IsContain("M10Match"));
            TablePop table = Placed<TablePop>(mission);
            Assert.True(table.m_Secret.raycastTarget);
            // The burnt feather's place on the table tells its hint.
            table.FeatherOver();
            Assert.Equal("Text 21008", UIRoot.Instance.m_TopText.text);

            // Back from the start window, the mission is built anew: the fire still burns for the pan, the water is done.
            Window<Window_Common>(WindowName.Window_Common).Btn_BackToStart();
            Window<Window_Setting>(WindowName.Window_Setting).Btn_Home();
            Window<Window_Start>(WindowName.Window_Start).Btn_MissionClick(9);
            mission = MissionManager.Instance.m_MissionNow as Mission10;
            Assert.True(mission.m_MyPanBut.raycastTarget && !mission.m_GetWaterBut.raycastTarget);
            TestGame.NoExceptions();
        }
    }
}
