// TeGong's missions 4 to 6, opened from the start and played through their own puzzles.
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
        [Fact]
        public void Mission4TvShowsTheCodeOnItsChannelOrderAndTheLarderOpensOnItsDrinks()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(3);
            Mission4 mission = (Mission4)MissionManager.Instance.m_MissionNow;
            // Its opening chat is 5.
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Engine.RunFrames(2);
            chat.Btn_ContentClick();
            Assert.Equal("Chat 5", chat.m_ContentText.text);

            // The TV: channels while off only hint; switched on, a wrong order gives snow, 3-5-2-1-4 shows the code.
            M4WatchTv tv = Part<M4WatchTv>();
            tv.Init();
            tv.Btn_Open();
            tv.OnClickChannel(3);
            Assert.Equal("Text 2402", UIRoot.Instance.m_TopText.text);
            tv.OpenTv();
            Assert.True(GameDataManager.GetOpreationData("PCM4OpenTv"));
            foreach (int channel in new[] { 3, 5, 1 })
            {
                tv.OnClickChannel(channel);
            }
            Assert.Same(tv.m_tvSprite[2], tv.m_tvImage.sprite);
            foreach (int channel in new[] { 3, 5, 2, 1 })
            {
                tv.OnClickChannel(channel);
            }
            Assert.False(GameDataManager.GetOpreationData("PCM4TVShowCode"));
            tv.OnClickChannel(4);
            Engine.RunFrames(2);
            Assert.True(GameDataManager.GetOpreationData("PCM4TVShowCode"));
            Assert.Same(tv.m_tvSprite[9], tv.m_mainTvImage.sprite);
            Engine.RunSeconds(2);
            Assert.Same(tv.m_tvSprite[10], tv.m_mainTvImage.sprite);

            // The computers: read to the bottom, not before.
            ComputersPanel computers = Part<ComputersPanel>();
            computers.Init();
            computers.Btn_Open();
            Assert.Equal("Text 2400", computers.m_computersContet.text);
            ScrollRect scroll = computers.gameObject.AddComponent<ScrollRect>();
            computers.roll(scroll);
            Assert.False(GameDataManager.GetOpreationData("PCM4LookComputers"));
            scroll.normalizedPosition = new Vector2(0, 0.1f);
            computers.roll(scroll);
            Assert.True(GameDataManager.GetOpreationData("PCM4LookComputers"));

            // The larder (its door shut till then): its cups want vodka, rum and coffee; rum first in cup 0 is replaced,
            // empty hands pour a cup out, and it opens on the last right drink, using the drinks up.
            LarderPlanel larder = Part<LarderPlanel>();
            larder.m_OpreationName = "PCM4LarderOpen";
            larder.m_Triggers = new[] { larder.m_Triggers[0], larder.m_Triggers[1], larder.m_Triggers[2] };
            larder.m_Key = new[] { 1, 2, 3 };
            larder.Init();
            larder.Btn_Open();
            OpenLarderGetOrSetItem door = Part<OpenLarderGetOrSetItem>();
            door.m_OperationName = "PCM4OpenLarder";
            door.m_NeedOperationName = "PCM4LarderOpen";
            door.m_openLockImage.color = Color.clear;
            door.Init();
            Click(door);
            Assert.False(GameDataManager.GetOpreationData("PCM4OpenLarder"));
            SelectInBag("M4Rum");
            Click(larder.m_Triggers[0]);
            SelectInBag("M4Vodka");
            Click(larder.m_Triggers[0]);
            SelectInBag("M4Rum");
            Click(larder.m_Triggers[1]);
            // The held rum put down: the cup is poured out with empty hands.
            Window<Window_Bag>(WindowName.Window_Bag).GetItem("M4Rum", out BagItem rum);
            Click(rum);
            Click(larder.m_Triggers[1]);
            Assert.Equal("Text 2404", UIRoot.Instance.m_TopText.text);
            SelectInBag("M4Cup");
            Click(larder.m_Triggers[2]);
            Assert.False(GameDataManager.GetOpreationData("PCM4LarderOpen"));
            SelectInBag("M4Rum");
            Click(larder.m_Triggers[1]);
            Assert.True(GameDataManager.GetOpreationData("PCM4LarderOpen"));
            Assert.False(Window<Window_Bag>(WindowName.Window_Bag).IsContain("M4Rum"));

            // The larder's door stayed shut before; now it fades open.
            Click(door);
            Engine.RunSeconds(1.5f);
            Assert.True(GameDataManager.GetOpreationData("PCM4OpenLarder"));
            Assert.True(door.m_lockImage.color.a == 0 && door.m_openLockImage.color.a == 1);

            // The mission's next goes on to mission 5.
            mission.Btn_Next();
            Assert.IsType<Mission5>(MissionManager.Instance.m_MissionNow);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission5BeamGearsSudokuWiresCodeCaseAndWipeOpenOnTheirRightInputs()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(4);
            Mission5 mission = (Mission5)MissionManager.Instance.m_MissionNow;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            mission.m_beamImage2.transform.localPosition = new Vector3(300, 20, 0);

            // The beam's sequence: 1-2 is wrong and clears; 2-1 then start opens it and moves the beam and key.
            LockSequenceBase beam = Part<LockSequenceBase>();
            Assert.Same(mission, beam.m_mission);
            beam.m_OpreationName = "PCM5MoveBeam";
            beam.m_Key = "21";
            beam.Init();
            beam.Btn_Open();
            Click(beam.m_Triggers[1]);
            Click(beam.m_Triggers[2]);
            beam.Btn_StartClick();
            Assert.False(GameDataManager.GetOpreationData("PCM5MoveBeam"));
            Click(beam.m_Triggers[2]);
            Click(beam.m_Triggers[1]);
            beam.Btn_StartClick();
            Assert.True(GameDataManager.GetOpreationData("PCM5MoveBeam"));
            Engine.RunSeconds(1.2f);
            Assert.Equal(new Vector3(0, 20, 0), mission.m_beamImage2.transform.localPosition);
            Assert.Equal(-240f, mission.m_keyImage.transform.localPosition.y);

            // The gears turn only once the sudoku is set.
            GearLock gears = Part<GearLock>();
            gears.m_OpreationName = "PCM5GearOpen";
            gears.m_Triggers = new[] { gears.m_Triggers[0], gears.m_Triggers[1] };
            gears.m_MaxKey = 6;
            gears.m_Key = new[] { -1, 1, -1, 2 };
            gears.Init();
            gears.Btn_TriggerLeftClick(0);
            Assert.Equal("Text 2505", UIRoot.Instance.m_TopText.text);

            // The sudoku: a wrong cell and a break without gold keep it shut; its numbers open it.
            SudokuLock sudoku = Part<SudokuLock>();
            sudoku.m_OpreationName = "PCM5SetSudokuLock";
            sudoku.m_Triggers = new[] { sudoku.m_Triggers[0], sudoku.m_Triggers[1] };
            sudoku.m_Texts = new[] { sudoku.m_Texts[0], sudoku.m_Texts[1] };
            sudoku.m_Key = new[] { 1, 2 };
            sudoku.Init();
            sudoku.Btn_Open();
            Click(sudoku.m_Triggers[1]);
            Game.DataManager.Gold = 1;
            sudoku.BreakButton();
            Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
            Assert.True(IsOpen(cw) && Game.DataManager.Gold == 1);
            cw.Btn_CWCancel();
            Click(sudoku.m_Triggers[0]);
            Assert.False(GameDataManager.GetOpreationData("PCM5SetSudokuLock"));
            Click(sudoku.m_Triggers[1]);
            Assert.True(GameDataManager.GetOpreationData("PCM5SetSudokuLock"));
            Assert.Equal("2", sudoku.m_LockTexts[1].text);
            Assert.False(sudoku.m_breakButton.gameObject.activeSelf);

            // A second sudoku is skipped for gold: it shows its answer.
            SudokuLock paid = Part<SudokuLock>();
            paid.m_OpreationName = "PCM5SudokuSkip";
            paid.m_Key = new[] { 3, 4, 5, 6, 7, 8, 9, 1, 2, 3, 4, 5 };
            paid.Init();
            paid.Btn_Open();
            Game.DataManager.Gold = 5;
            paid.BreakButton();
            Assert.True(GameDataManager.GetOpreationData("PCM5SudokuSkip") && Game.DataManager.Gold == 3);
            Assert.Equal("9", paid.m_Texts[6].text);

            // Now the gears turn: left counts down, right up; the last right turn opens them.
            gears.Btn_Open();
            gears.Btn_TriggerLeftClick(0);
            gears.Btn_TriggerRightClick(0);
            gears.Btn_TriggerLeftClick(1);
            gears.Btn_TriggerRightClick(1);
            Assert.False(GameDataManager.GetOpreationData("PCM5GearOpen"));
            gears.Btn_TriggerRightClick(1);
            Assert.True(GameDataManager.GetOpreationData("PCM5GearOpen"));

            // The distribution box: cutting needs the tongs; wires 0 and 2 cut open it and use them up.
            DistributionBoxPanel box = Part<DistributionBoxPanel>();
            box.m_OpreationName = "PCM5CutWire";
            box.m_Triggers = new[] { box.m_Triggers[0], box.m_Triggers[1], box.m_Triggers[2] };
            box.m_Key = new[] { 1, 0, 1 };
            box.Init();
            box.Btn_Open();
            Click(box.m_Triggers[0]);
            Assert.Equal("Text 2500", UIRoot.Instance.m_TopText.text);
            SelectInBag("M5Tongs");
            Click(box.m_Triggers[0]);
            Assert.False(GameDataManager.GetOpreationData("PCM5CutWire"));
            Click(box.m_Triggers[2]);
            Assert.True(GameDataManager.GetOpreationData("PCM5CutWire"));
            Assert.False(bag.IsContain("M5Tongs"));

            // The code case: each symbol steps on a click; symbols 2 and 1 open it, the main view in step.
            M5CodeCaseLock codeCase = Part<M5CodeCaseLock>();
            codeCase.m_OpreationName = "PCM5CodeCase";
            codeCase.m_Triggers = new[] { codeCase.m_Triggers[0], codeCase.m_Triggers[1] };
            codeCase.m_Key = new[] { 2, 1 };
            codeCase.Init();
            codeCase.Btn_Open();
            Click(codeCase.m_Triggers[0]);
            Click(codeCase.m_Triggers[1]);
            Assert.False(GameDataManager.GetOpreationData("PCM5CodeCase"));
            Click(codeCase.m_Triggers[0]);
            Assert.True(GameDataManager.GetOpreationData("PCM5CodeCase"));
            Assert.Same(codeCase.m_Sprites[2], codeCase.m_mainTriggers[0].sprite);

            // The wipe: no use before the decontaminant is used; then rubbing it clean shows what is under it.
            EaserTip wipe = Part<EaserTip>();
            wipe.m_ShowImages[0].color = Color.clear;
            Rub(wipe);
            Engine.RunSeconds(1.2f);
            Assert.Equal(0f, wipe.m_ShowImages[0].color.a);
            GetOrSetItem spray = Part<GetOrSetItem>();
            spray.m_OperationName = "PCM5UseDecontaminate";
            spray.m_NeedItemName = "M5Decontaminate";
            spray.m_ItemDestroy = true;
            spray.Init();
            SelectInBag("M5Decontaminate");
            Click(spray);
            Assert.True(GameDataManager.GetOpreationData("PCM5UseDecontaminate") && !bag.IsContain("M5Decontaminate"));
            Rub(wipe);
            Engine.RunSeconds(1.2f);
            Assert.Equal(1f, wipe.m_ShowImages[0].color.a);
            Assert.True(wipe.m_RayCastTrueImages[0].raycastTarget);

            // The mission's next goes on to mission 6.
            mission.Btn_Next();
            Assert.IsType<Mission6>(MissionManager.Instance.m_MissionNow);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission6StaffLocksWallCaseAndCarGameOpenOnTheirRightInputsAndEndInMission7()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(5);
            Mission6 mission = (Mission6)MissionManager.Instance.m_MissionNow;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);

            // The fountain plays its eight frames, 0.3 s each, then rests.
            Engine.RunSeconds(0.45f);
            Assert.Same(mission.m_fountainSprite[1], mission.m_fountainImage.sprite);
            Engine.RunSeconds(2.2f);
            Assert.False(mission.m_fountainImage.gameObject.activeSelf);

            // The staff map: nothing in hand sets nothing; with pieces B and C it stays shut, D completes it and gives the stave.
            StaffMapCaseLock map = Part<StaffMapCaseLock>();
            map.m_OpreationName = "PCM6StaffMap";
            map.m_Triggers = new[] { map.m_Triggers[0], map.m_Triggers[1], map.m_Triggers[2] };
            map.m_Key = new[] { 1, 1, 1 };
            map.m_GetItemName = new[] { "M6StaveDebris" };
            map.Init();
            map.Btn_Open();
            map.Btn_StaffMapClick();
            SelectInBag("M6StaveDebrisB");
            Click(map.m_Triggers[2]);
            SelectInBag("M6StaveDebrisC");
            map.Btn_StaffMapClick();
            Assert.False(GameDataManager.GetOpreationData("PCM6StaffMap"));
            SelectInBag("M6StaveDebrisD");
            map.Btn_StaffMapClick();
            Assert.True(GameDataManager.GetOpreationData("PCM6StaffMap") && GameDataManager.GetOpreationData("PCM6GetM6StaveDebris"));
            Assert.True(bag.IsContain("M6StaveDebris"));

            // The wall case: digits 3-0 are wrong, 3-1 fades the lid and slides the key out before it counts as open.
            M6WallCaseLock wall = Part<M6WallCaseLock>();
            wall.m_OpreationName = "PCM6WallCase";
            wall.m_Triggers = new[] { wall.m_Triggers[0], wall.m_Triggers[1] };
            wall.m_Key = new[] { 3, 1 };
            wall.Init();
            wall.Btn_Open();
            for (int i = 0; i < 3; i++)
            {
                Click(wall.m_Triggers[0]);
            }
            Assert.Equal("3", wall.m_main_Texts[0].text);
            Engine.RunSeconds(2);
            Assert.False(GameDataManager.GetOpreationData("PCM6WallCase"));
            Click(wall.m_Triggers[1]);
            Assert.False(GameDataManager.GetOpreationData("PCM6WallCase"));
            Engine.RunSeconds(1.6f);
            Assert.True(GameDataManager.GetOpreationData("PCM6WallCase"));
            Assert.Equal(new Vector3(-12, -36, 0), wall.m_keyImage.transform.localPosition);

            // The staff case, a keyboard of twelve notes: 0-8-2 is wrong; with two deleted, 10-5 opens it and the staff shows the tune.
            StaffCaseLock staff = Part<StaffCaseLock>();
            staff.m_OpreationName = "PCM6StaffCase";
            staff.m_Key = new[] { 0, 10, 5 };
            staff.Init();
            staff.Btn_Open();
            foreach (int note in new[] { 0, 8, 2 })
            {
                staff.Btn_TriggerClick(note);
            }
            Assert.False(GameDataManager.GetOpreationData("PCM6StaffCase"));
            staff.Btn_Delete();
            staff.Btn_Delete();
            staff.Btn_TriggerClick(10);
            staff.Btn_TriggerClick(5);
            Assert.True(GameDataManager.GetOpreationData("PCM6StaffCase"));
            Assert.Same(staff.m_Sprites[10], staff.m_staffImage[1].sprite);

            // The car game: a brake far from the mark misses and shows the shadow, whose touch lets the car pass again.
            CarGamePanel car = Part<CarGamePanel>();
            car.m_IllustrationObject.gameObject.SetActive(false);
            car.Init();
            car.Btn_Open();
            Assert.False(bag.gameObject.activeSelf);
            Engine.RunFrames(2);
            car.Stop();
            Assert.True(car.m_shadowImage.raycastTarget);
            Assert.Equal("Game over", car.m_clewText.text);
            car.TouchShadow();
            Assert.True(car.m_bgImage.raycastTarget && !car.m_shadowImage.raycastTarget);
            // Its skip costs 1 gold: refused with none.
            Game.DataManager.Gold = 0;
            car.BreakButtonTouch();
            Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
            Assert.True(IsOpen(cw));
            cw.Btn_CWCancel();
            Assert.False(car.m_IllustrationObject.gameObject.activeSelf);
            // A brake while the car is on the mark opens the comic; its end leads to mission 7.
            Transform mark = car.m_triangleImage.transform;
            Assert.True(Engine.RunUntil(() => mark.localPosition.x > 390 && mark.localPosition.x < 450, 300));
            car.Stop();
            Assert.True(car.m_IllustrationObject.gameObject.activeSelf);
            car.m_IllustrationObject.Btn_Skip();
            cw.Btn_CWYes();
            Assert.IsType<Mission7>(MissionManager.Instance.m_MissionNow);

            // Back in mission 6, a paid skip of the car also opens the comic; the mission's next goes on to 7.
            Game02.GameManager.Instance.GoTo(5);
            CarGamePanel paid = Part<CarGamePanel>();
            paid.m_IllustrationObject.gameObject.SetActive(false);
            paid.Init();
            paid.Btn_Open();
            Game.DataManager.Gold = 1;
            paid.BreakButtonTouch();
            Assert.True(paid.m_IllustrationObject.gameObject.activeSelf && Game.DataManager.Gold == 0);
            mission.Btn_Next();
            Assert.IsType<Mission7>(MissionManager.Instance.m_MissionNow);
            Assert.True(GameDataManager.GetOpreationData("M6Finish"));
            TestGame.NoExceptions();
        }

        // A press on the part and a rub across it, as the input module sends them.
        static void Rub(Component part)
        {
            Vector3 at = part.transform.position;
            PointerEventData data = new PointerEventData(EventSystem.current) { position = at };
            ExecuteEvents.Execute(part.gameObject, data, ExecuteEvents.pointerDownHandler);
            for (int x = -50; x <= 50; x += 20)
            {
                for (int y = -50; y <= 50; y += 20)
                {
                    data.position = new Vector2(at.x + x, at.y + y);
                    ExecuteEvents.Execute(part.gameObject, data, ExecuteEvents.dragHandler);
                }
            }
            ExecuteEvents.Execute(part.gameObject, data, ExecuteEvents.pointerUpHandler);
        }
    }
}
