// TeGong's missions 7 to 9 from the start, each puzzle on a right and a wrong input.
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
        // The line the open chat types, read to its end; the chat is then clicked shut.
        static string ReadChatAndClose()
        {
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Engine.RunSeconds(1);
            string line = IsOpen(chat) ? chat.m_ContentText.text : "";
            chat.Btn_ContentClick();
            return line;
        }

        [Fact]
        public void Mission7ClimbsTheWallIntoTheRoomAndOpensItsLocks()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(6);
            Mission7 mission = (Mission7)MissionManager.Instance.m_MissionNow;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            // The climb waits behind the comic; skipping it saves that it was seen and starts chat 200.
            Assert.True(mission.m_Pop.activeSelf && mission.m_IllustrationObject.gameObject.activeSelf && !bag.gameObject.activeSelf);
            mission.m_IllustrationObject.Btn_Skip();
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            Assert.True(GameDataManager.GetQuidData("PCM7PlayIllustration"));
            Assert.Equal("Chat 200", ReadChatAndClose());

            // The wall: a right hold first only hints; skipping it with no gold is refused.
            BGmag wall = Part<BGmag>(mission.m_Pop.transform);
            wall.window.raycastTarget = false;
            Engine.Frame();
            wall.IClickRightBut2();
            Assert.Equal("Text 2504", UIRoot.Instance.m_TopText.text);
            Game.DataManager.Gold = 0;
            wall.ICostGold();
            Assert.True(IsOpen(Window<Window_CW>(WindowName.Window_CW)));
            Window<Window_CW>(WindowName.Window_CW).Btn_CWCancel();
            // Three brittle bricks on the way lose the climb: game over, then the wall is as new.
            foreach (System.Action hold in new System.Action[] { wall.IClickLeftBut0, wall.IClickRightBut2, wall.IClickLeftBut3,
                wall.IClickRightBut3, wall.IClickRightBut4, wall.IClickLeftBut4, wall.IClickLeftBut5 })
            {
                hold();
                Engine.RunSeconds(1.5f);
            }
            Assert.Equal("Game over", wall.m_GameOverText.text);
            Engine.RunSeconds(1);
            Assert.True(wall.LeftBrick[1].color.a == 1 && wall.LeftBut[1].raycastTarget && !wall.window.raycastTarget);
            wall.TouchShadow();
            Assert.True(Window<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
            // A brick clicked right after a hold, before the wall scrolls: it still scrolls to that hold's layer.
            wall.IClickLeftBut0();
            Engine.RunSeconds(1.5f);
            wall.IClickRightBut2();
            Engine.RunSeconds(0.5f);
            wall.IClickLeftBut3();
            Engine.RunSeconds(2);
            Assert.Equal(-531.7f, wall.transform.localPosition.y, 1);
            wall.ResetGame();
            // The sound holds in turn climb to the window.
            foreach (System.Action hold in new System.Action[] { wall.IClickLeftBut0, wall.IClickRightBut2, wall.IClickRightBut3,
                wall.IClickLeftBut4, wall.IClickRightBut5, wall.IClickLeftBut6 })
            {
                Assert.False(wall.window.raycastTarget);
                hold();
                Engine.RunSeconds(1.5f);
            }
            Assert.True(wall.window.raycastTarget);
            wall.GoRoom();
            Assert.True(GameDataManager.GetOpreationData("GoRoom") && bag.gameObject.activeSelf);
            Assert.False(mission.m_Pop.activeSelf);
            Assert.Equal("Chat 201", ReadChatAndClose());

            // The truck's case: a wrong code leaves it shut with its card out; the right one opens it and hides the card.
            TruckCaseLock truckCase = Part<TruckCaseLock>(mission.transform);
            truckCase.m_OpreationName = "M7TruckCaseOpen";
            truckCase.m_Key = new[] { 2, 1 };
            truckCase.m_Texts = truckCase.m_Texts.Take(2).ToArray();
            truckCase.m_Triggers = truckCase.m_Triggers.Take(2).ToArray();
            truckCase.Init();
            truckCase.ShowSuitcaseCard();
            Click(truckCase.m_Triggers[0]);
            Assert.False(GameDataManager.GetOpreationData("M7TruckCaseOpen"));
            Assert.True(truckCase.SuitcaseCard.activeSelf);
            Click(truckCase.m_Triggers[0]);
            Click(truckCase.m_Triggers[1]);
            Assert.True(GameDataManager.GetOpreationData("M7TruckCaseOpen"));
            Assert.False(truckCase.SuitcaseCard.activeSelf);

            // The dial lock: a turn of one dial turns the others; one turn is wrong, a second opens it.
            Locked dials = Part<Locked>(mission.transform);
            dials.m_OpreationName = "M7DialsOpen";
            dials.m_MaxKey = 4;
            dials.m_Key = new[] { 1, 1, 2 };
            dials.m_Triggers = dials.m_Triggers.Take(3).ToArray();
            dials.Init();
            dials.Btn_Open();
            Assert.Equal("Chat 221", ReadChatAndClose());
            Click(dials.m_Triggers[0]);
            Assert.False(GameDataManager.GetOpreationData("M7DialsOpen"));
            Click(dials.m_Triggers[1]);
            Assert.True(GameDataManager.GetOpreationData("M7DialsOpen"));

            // The flower: without the item it needs (the scene names it; M7Key stands in) it stays dry; with it the three
            // watering frames play and the paper shows.
            WaterFlower flower = Part<WaterFlower>(mission.transform);
            flower.m_OperationName = "M7WaterFlower";
            flower.m_NeedItemName = "M7Key";
            flower.m_FloatingTextId = "2706";
            flower.m_ShowImages = new[] { flower.Paper02 };
            flower.Paper02.color = Color.clear;
            Click(flower);
            Assert.Equal("Text 2706", UIRoot.Instance.m_TopText.text);
            Assert.False(GameDataManager.GetOpreationData("M7WaterFlower"));
            SelectInBag("M7Key");
            Click(flower);
            Assert.True(GameDataManager.GetOpreationData("M7WaterFlower"));
            Engine.RunSeconds(1.5f);
            Assert.True(flower.Paper02.color.a == 0 && flower.Watering1[1].color.a > 0);
            Engine.RunSeconds(2.5f);
            Assert.Equal(1, flower.Paper02.color.a);
            Assert.Equal("Chat 202", ReadChatAndClose());

            // Beside the bed: the bed and what lies below it each tell their line.
            BesideOfBed bed = Part<BesideOfBed>(mission.transform);
            bed.IClickBed();
            Assert.Equal("Text 2700", UIRoot.Instance.m_TopText.text);
            bed.IClickBelow();
            Assert.Equal("Text 2701", UIRoot.Instance.m_TopText.text);

            // The broken light flickers (dark by 3.3 s, lighting again from 4 s) until its loop is cancelled.
            FixLighting light = Part<FixLighting>(mission.transform);
            Engine.RunSeconds(3.5f);
            Assert.Equal(0, light.Lighting.color.a);
            Engine.RunSeconds(2);
            Assert.True(light.Lighting.color.a > 0.5f);
            light.CancelInvokeFunction();
            Engine.RunSeconds(5);
            Assert.Equal(1, light.Lighting.color.a);
            Assert.Equal("Chat 220", ReadChatAndClose());

            TestGame.NoExceptions();
            // A new save with gold: the paid skip takes one and goes into the room as the climb does.
            Launch();
            Game02.GameManager.Instance.GoTo(6);
            mission = (Mission7)MissionManager.Instance.m_MissionNow;
            mission.m_IllustrationObject.Btn_Skip();
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            ReadChatAndClose();
            wall = Part<BGmag>(mission.m_Pop.transform);
            Engine.Frame();
            Game.DataManager.Gold = 3;
            wall.ICostGold();
            Assert.True(Game.DataManager.Gold == 2 && GameDataManager.GetOpreationData("GoRoom") && !mission.m_Pop.activeSelf);
            Assert.True(Window<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
            Assert.Equal("Chat 201", ReadChatAndClose());
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission8ColoursThePaintingAndEscapesDownTheStairsBeforeTheCountdownEnds()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(7);
            Mission8 mission = (Mission8)MissionManager.Instance.m_MissionNow;
            Window_Common common = Window<Window_Common>(WindowName.Window_Common);
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            // Two talks, then the 241 s countdown runs.
            Assert.Equal("Chat 210", ReadChatAndClose());
            Engine.RunSeconds(0.2f);
            Assert.Equal("Chat 209", ReadChatAndClose());
            Assert.True(GameDataManager.GetOpreationData("M8TalkOver") && common.m_TimerText.enabled);
            Engine.RunSeconds(3);
            Assert.Contains("Time：23", common.m_TimerText.text);

            // The painting: no pencil paints nothing, a wrong colour is no right one; the five right colours finish it.
            Draw draw = Part<Draw>(mission.transform);
            draw.Btn_Open();
            Assert.Equal("Text 2802", UIRoot.Instance.m_TopText.text);
            Color blank = draw.Sky.color;
            draw.ClickSky();
            Assert.Equal(blank, draw.Sky.color);
            SelectInBag("M8Purplepencil");
            draw.ClickSky();
            Assert.NotEqual(blank, draw.Sky.color);
            Assert.False(GameDataManager.GetOpreationData("PCM8YellowRight"));
            (string pencil, System.Action paint)[] strokes = { ("M8Yellowpencil", draw.ClickSky), ("M8Bluepencil", draw.ClickMoon),
                ("M8Greypencil", draw.ClickGrass), ("M8Purplepencil", draw.ClickLand), ("M8Greygreenpencil", draw.ClickMountain) };
            foreach ((string pencil, System.Action paint) in strokes)
            {
                Assert.False(GameDataManager.GetOpreationData("PaintingRightColor"));
                SelectInBag(pencil);
                paint();
            }
            Assert.True(GameDataManager.GetOpreationData("PaintingRightColor") && GameDataManager.GetOpreationData("PCM8PushDown"));
            Assert.False(bag.IsContain("M8Yellowpencil") || bag.IsContain("M8Purplepencil"));
            Assert.Equal("Chat 216", ReadChatAndClose());

            // The picture and the floor note that they were looked at.
            Part<Picture>(mission.transform).Btn_Open();
            Part<FloorPop>(mission.transform).Btn_Open();
            Assert.True(GameDataManager.GetOpreationData("M8LookPicture") && GameDataManager.GetOpreationData("M8LookFloor"));
            MissionManager.Instance.CloseAllPop();

            // The pencil case: a wrong code leaves it shut, the right one opens it and puts its card away.
            PencilCaseLock pencilCase = Part<PencilCaseLock>(mission.transform);
            pencilCase.m_OpreationName = "M8PencilCaseOpen";
            pencilCase.m_Key = new[] { 1, 3 };
            pencilCase.m_Texts = pencilCase.m_Texts.Take(2).ToArray();
            pencilCase.m_Triggers = pencilCase.m_Triggers.Take(2).ToArray();
            pencilCase.Init();
            pencilCase.ShowPencilcaseCard();
            Click(pencilCase.m_Triggers[1]);
            Assert.False(GameDataManager.GetOpreationData("M8PencilCaseOpen"));
            Assert.True(pencilCase.PencilcaseCard.activeSelf);
            Click(pencilCase.m_Triggers[0]);
            Click(pencilCase.m_Triggers[1]);
            Click(pencilCase.m_Triggers[1]);
            Assert.True(GameDataManager.GetOpreationData("M8PencilCaseOpen"));
            Assert.False(pencilCase.PencilcaseCard.activeSelf);

            // The red line shows only through the videocamera, which it uses up; the room then says so.
            ShowRedLine redLine = Part<ShowRedLine>(mission.transform);
            redLine.m_MyImageRaycastTrue[0].raycastTarget = false;
            redLine.Btn_Open();
            Assert.Equal("Chat 213", ReadChatAndClose());
            Assert.False(GameDataManager.GetOpreationData("PCM8UseVideocamera") || redLine.m_MyImageRaycastTrue[0].raycastTarget);
            SelectInBag("M8Videocamera");
            mission.ITouchRoom();
            Assert.Equal("Chat 269", ReadChatAndClose());
            redLine.Btn_Open();
            Assert.True(GameDataManager.GetOpreationData("PCM8UseVideocamera") && redLine.m_MyImageRaycastTrue[0].raycastTarget);
            Assert.False(bag.IsContain("M8Videocamera") || redLine.m_MyTouchBut.raycastTarget);
            Assert.Equal("Chat 218", ReadChatAndClose());
            MissionManager.Instance.CloseAllPop();
            // Back in the room, the used camera leaves the touch on the exit and the red line, not the room.
            common.Btn_Home();
            Game02.GameManager.Instance.StartMission(7);
            mission = (Mission8)MissionManager.Instance.m_MissionNow;
            Assert.True(mission.m_OutBut.raycastTarget && !mission.m_TouchBut.raycastTarget);
            // The red line, laid anew with the room, opens again as used, the camera gone and no chat.
            redLine = Part<ShowRedLine>(mission.transform);
            Assert.True(redLine.transform.parent == MissionManager.Instance.m_PopPanel && !redLine.m_MyTouchBut.raycastTarget);
            Assert.Equal("", ReadChatAndClose());
            MissionManager.Instance.CloseAllPop();

            // Doors: the other one is shut, this one opens.
            mission.IClickOtherDoor();
            Assert.Equal("Text 2800", UIRoot.Instance.m_TopText.text);
            mission.IClickDoorBut();
            Assert.True(GameDataManager.GetOpreationData("PCM8DoorOpen") && !mission.m_HideGameObject.activeSelf);
            Assert.Equal("Chat 211", ReadChatAndClose());

            // Touching the red line warns, then the game is over; the overlay's tap starts mission 8 anew.
            mission.OnClickRedLine();
            Assert.False(common.m_TimerText.enabled);
            Assert.Equal("Chat 270", ReadChatAndClose());
            Assert.Equal("Game over", mission.m_LostText.text);
            Assert.False(bag.gameObject.activeSelf || common.gameObject.activeSelf);
            mission.IClickShadowBut();
            Assert.NotSame(mission, MissionManager.Instance.m_MissionNow);
            Assert.False(GameDataManager.GetOpreationData("PaintingRightColor") || GameDataManager.GetOpreationData("M8TalkOver"));
            Assert.True(bag.gameObject.activeSelf && common.gameObject.activeSelf);

            // Time running out starts it anew as well.
            Assert.Equal("Chat 210", ReadChatAndClose());
            Engine.RunSeconds(0.2f);
            Assert.Equal("Chat 209", ReadChatAndClose());
            mission = (Mission8)MissionManager.Instance.m_MissionNow;
            Engine.RunSeconds(242);
            Assert.NotSame(mission, MissionManager.Instance.m_MissionNow);
            Assert.False(GameDataManager.GetOpreationData("M8TalkOver"));

            // Down the stairs in time: the countdown stops and mission 9 opens.
            Assert.Equal("Chat 210", ReadChatAndClose());
            Engine.RunSeconds(0.2f);
            Assert.Equal("Chat 209", ReadChatAndClose());
            ((Mission8)MissionManager.Instance.m_MissionNow).OnClickStair();
            Assert.False(common.m_TimerText.enabled);
            Engine.RunSeconds(1.5f);
            Assert.Equal(MissionName.G2_Mission9, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.Equal("8", GameDataManager.GetSetttingData("Mission1Finish", ""));
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission9LightsTheRoomOpensTheSpeakerAndSteersTheMagnetThroughTheMaze()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(8);
            Mission9 mission = (Mission9)MissionManager.Instance.m_MissionNow;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            Assert.True(mission.m_MyPanel.activeSelf);

            // The light switch: wrong wire heights flip it off again; three steps on each wire light the dark room.
            LightingPanel switchPanel = Part<LightingPanel>(mission.m_MyPanel.transform);
            switchPanel.m_OpreationName = "M9LightingPanelOpen";
            switchPanel.Init();
            Assert.Equal("Chat 220", ReadChatAndClose());
            foreach (System.Action knob in new System.Action[] { switchPanel.IClickLeftBut, switchPanel.IClickLeftBut, switchPanel.IClickLeftBut,
                switchPanel.IClickRightBut, switchPanel.IClickRightBut })
            {
                knob();
                Engine.RunSeconds(0.6f);
            }
            switchPanel.IsFixed();
            Engine.RunSeconds(0.5f);
            Assert.True(switchPanel.m_SwitchOff.gameObject.activeSelf && switchPanel.m_MyDarkRoom.activeSelf);
            Assert.False(GameDataManager.GetOpreationData("PCM9LightingPanel"));
            for (int i = 0; i < 3; i++)
            {
                switchPanel.IClickLeftBut();
                switchPanel.IClickRightBut();
                Engine.RunSeconds(0.6f);
            }
            switchPanel.IsFixed();
            Assert.True(GameDataManager.GetOpreationData("PCM9LightingPanel") && switchPanel.m_SwitchOn.gameObject.activeSelf);
            Assert.False(switchPanel.m_MyDarkRoom.activeSelf || switchPanel.gameObject.activeSelf);
            Assert.Equal("Text 2902", UIRoot.Instance.m_TopText.text);

            // The big chest gives the screwdriver head once.
            BigChestPop chest = Part<BigChestPop>(mission.transform);
            chest.Init();
            chest.Btn_Open();
            Assert.Equal("Text 2900", UIRoot.Instance.m_TopText.text);
            chest.TouchToolBox();
            Assert.True(bag.IsContain("M9Screwdriverhead") && GameDataManager.GetOpreationData("PCM9GetToolPart2"));
            chest.TouchToolBox();
            Assert.Equal("Chat 276", ReadChatAndClose());
            MissionManager.Instance.CloseAllPop();

            // The speaker opens only with the bolt driver, which it uses up.
            SpeakersPop speaker = Part<SpeakersPop>(mission.transform);
            speaker.GetMagnetBut.raycastTarget = false;
            speaker.Init();
            speaker.IWantMagnet();
            Assert.Equal("Chat 225", ReadChatAndClose());
            Assert.False(GameDataManager.GetOpreationData("OpenTheSpeaker") || speaker.GetMagnetBut.raycastTarget);
            SelectInBag("M9Boltdriver");
            speaker.IWantMagnet();
            Assert.True(GameDataManager.GetOpreationData("OpenTheSpeaker") && speaker.GetMagnetBut.raycastTarget && speaker.SpeakersBackOpen.gameObject.activeSelf);
            Assert.False(bag.IsContain("M9Boltdriver") || speaker.OpenBut.raycastTarget);

            // The maze chest: without the magnet it stays shut; the magnet starts the maze.
            MazeChestPop maze = Part<MazeChestPop>(mission.transform);
            maze.NextBut.SetActive(false);
            maze.ResetBut.SetActive(false);
            maze.Init();
            maze.IClickMaze();
            Assert.Equal("Text 2903", UIRoot.Instance.m_TopText.text);
            Assert.Equal("Chat 222", ReadChatAndClose());
            Assert.False(maze.NextBut.activeSelf || GameDataManager.GetOpreationData("PCM9UseKMagnet"));
            SelectInBag("M9Magnet");
            maze.IClickMaze();
            Assert.True(maze.NextBut.activeSelf && maze.ResetBut.activeSelf && GameDataManager.GetOpreationData("PCM9UseKMagnet"));
            Assert.False(bag.IsContain("M9Magnet"));

            // The arrows move the magnet while held and stop when let go; reset puts it back at the start.
            Magnet magnet = Part<Magnet>(maze.transform);
            magnet.NextBtn = maze.NextBut;
            magnet.ResetBtn = maze.ResetBut;
            foreach ((MoveBase arrow, Vector2 way) in new (MoveBase, Vector2)[] { (Part<UpButton>(maze.transform), Vector2.up),
                (Part<RightButton>(maze.transform), Vector2.right), (Part<DownButton>(maze.transform), Vector2.down),
                (Part<LeftButton>(maze.transform), Vector2.left) })
            {
                arrow.m_Magnet = magnet.gameObject;
                Vector2 from = magnet.transform.position;
                ExecuteEvents.Execute(arrow.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
                Engine.RunSeconds(1);
                ExecuteEvents.Execute(arrow.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
                // 0.2 units a second.
                Vector2 moved = magnet.transform.position;
                Assert.True(Vector2.Distance(moved, from + way * 0.2f) < 0.02f, arrow.name + " " + (moved - from));
                Engine.RunSeconds(1);
                Assert.Equal(moved, (Vector2)magnet.transform.position);
            }
            maze.m_MyMagnet.rectTransform.anchoredPosition = Vector2.zero;
            maze.ResetGame();
            Assert.Equal(new Vector2(-253.8558f, -154f), maze.m_MyMagnet.rectTransform.anchoredPosition);

            // Skipping needs 2 gold: 1 is refused.
            Game.DataManager.Gold = 1;
            maze.NextLevel();
            Assert.True(IsOpen(Window<Window_CW>(WindowName.Window_CW)));
            Window<Window_CW>(WindowName.Window_CW).Btn_CWCancel();
            Assert.False(GameDataManager.GetOpreationData("M9CostGold"));
            Assert.Equal(1, Game.DataManager.Gold);
            // The magnet entering a trigger, as the physics would tell it: a wall's gives nothing, the exit's gives the key.
            magnet.m_Key.raycastTarget = false;
            System.Action<string> enter = n => typeof(Magnet).GetMethod("OnTriggerEnter2D", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(magnet, new object[] { new GameObject(n).AddComponent<Collider2D>() });
            enter("Wall");
            Assert.False(GameDataManager.GetOpreationData("M9KeyOut") || !maze.NextBut.activeSelf);
            enter("Exit");
            Assert.True(GameDataManager.GetOpreationData("M9KeyOut"));
            Assert.False(maze.NextBut.activeSelf || maze.ResetBut.activeSelf || magnet.m_Key.raycastTarget);
            Assert.Equal("Chat 223", ReadChatAndClose());
            Assert.True(magnet.m_Key.raycastTarget);
            Assert.False(magnet.m_MyMove.activeSelf);
            // Paying 2 gold is the other way to the key; the chest shows the key from then on.
            Game.DataManager.Gold = 2;
            maze.NextLevel();
            Assert.True(Game.DataManager.Gold == 0 && GameDataManager.GetOpreationData("M9CostGold"));
            MazeChestPop reopened = Part<MazeChestPop>(mission.transform);
            reopened.m_ReallyKey.raycastTarget = false;
            reopened.Init();
            Assert.True(reopened.m_ReallyKey.raycastTarget && !reopened.NextBut.activeSelf);

            // On to mission 10.
            mission.Btn_Next();
            Assert.Equal(MissionName.G2_Mission10, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.Equal("9", GameDataManager.GetSetttingData("Mission1Finish", ""));
            TestGame.NoExceptions();
        }
    }
}
