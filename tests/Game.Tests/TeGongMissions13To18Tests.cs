// TeGong's missions 13 to 18 from the start, each driving its own puzzles on a right and a wrong input.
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
        // Drags the part with the pointer ending at that point of its parent.
        static void DragTo(Component part, Vector2 point)
        {
            Input.mousePosition = part.transform.parent.TransformPoint(point);
            Drag(part, Vector2.zero);
        }

        [Fact]
        public void Mission13PlaysItsArtOnceAndOpensTheComputerAndTheSwitchLockOnTheirCodes()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(12);
            Mission13 mission = MissionManager.Instance.m_MissionNow as Mission13;
            // The art plays on the first visit; skipping it saves that it was seen.
            Window_Illustration art = mission.m_IllustrationObject;
            Assert.True(art.m_Images[0].gameObject.activeSelf && !art.m_Images[1].gameObject.activeSelf);
            art.Btn_Skip();
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            Assert.True(!art.gameObject.activeSelf && GameDataManager.GetQuidData(QuidName.PlayPCM13Illustration));

            // The computer: a wrong code is cleared and leaves it shut, the right one opens it.
            PCM13ComputerEnter computer = Part<PCM13ComputerEnter>(mission);
            computer.m_OpreationName = "PCM13Computer";
            computer.m_Key = "0512";
            computer.Init();
            Tap(computer, 0, 5, 1, 3);
            Assert.Equal("0513", computer.m_Text.text);
            computer.BtnEnter();
            Assert.Equal("", computer.m_Text.text);
            Assert.False(GameDataManager.GetOpreationData("PCM13Computer"));
            Tap(computer, 0, 5, 1, 2);
            computer.BtnEnter();
            Assert.True(GameDataManager.GetOpreationData("PCM13Computer"));

            // The six-digit switch lock (0 next, 1 up, 2 down): six digits of 0 are wrong and set back.
            LockClickSwitchNumber lk = Part<LockClickSwitchNumber>(mission);
            lk.m_OpreationName = "PCM13Switch";
            lk.m_Key = new[] { 0, 1, 0, 0, 0, 9 };
            lk.Init();
            Tap(lk, 1, 0, 0, 0, 0, 0, 0);
            Assert.Equal("0", lk.m_Texts[0].text);
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Assert.True(IsOpen(chat) && !GameDataManager.GetOpreationData("PCM13Switch"));
            EndChat();
            // 0, up to 1, 0, 0, 0, down from 0 to 9 opens it.
            Tap(lk, 0, 1, 0, 0, 0, 0, 2, 0);
            Assert.Equal("19", lk.m_Texts[1].text + lk.m_Texts[5].text);
            Assert.True(GameDataManager.GetOpreationData("PCM13Switch"));
            // Its cursor keeps blinking on the last digit.
            Engine.RunSeconds(1);

            // On the next visit the art is not played again: the mission's chat starts instead.
            Game02.GameManager.Instance.BackToStart();
            Game02.GameManager.Instance.StartMission(12);
            Engine.RunSeconds(1);
            Assert.True(IsOpen(chat));
            Assert.Equal("Chat PCM13_1", chat.m_ContentText.text);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission14OpensAndItsPanelOpensAndClosesThroughTheMission()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(13);
            Mission14 mission = MissionManager.Instance.m_MissionNow as Mission14;
            Assert.Equal("Mission 14", Window<Window_Common>(WindowName.Window_Common).m_MissionNameText.text);
            // A panel of the scene opens (its opening saved) and the mission's close button shuts it.
            M14PanelBase panel = Part<M14PanelBase>(mission);
            panel.m_OpenPanelName = "PCM14OpenDesk";
            panel.Init();
            panel.gameObject.SetActive(false);
            panel.Btn_Open();
            Assert.True(panel.gameObject.activeSelf && GameDataManager.GetOpreationData("PCM14OpenDesk"));
            mission.Btn_ClosePanel();
            Assert.False(panel.gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission15StartsTheColourGameWhichRestartsOnALossAndOpensTheCornOnAWin()
        {
            Launch();
            Game.DataManager.Gold = 1;
            Game02.GameManager.Instance.GoTo(14);
            Mission15 mission = MissionManager.Instance.m_MissionNow as Mission15;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            PCM15Game game = mission.m_game;
            game.gameObject.SetActive(false);
            // The corn, used before the colour game is won, does nothing.
            Use_PC_M15Corn corn = Part<Use_PC_M15Corn>(mission);
            corn.m_OperationName = "PCM15UseCorn";
            corn.m_NeedOperationName = OperationName.PCM15PlayGame;
            corn.m_maizeImage.color = Color.clear;
            corn.m_showObject[0].SetActive(false);
            Click(corn);
            Engine.RunSeconds(1);
            Assert.False(GameDataManager.GetOpreationData("PCM15UseCorn") || corn.m_maizeImage.color.a > 0);
            // The bag hides; a second later the chat starts and at its end the game opens.
            Assert.False(IsOpen(bag));
            Engine.RunSeconds(1.5f);
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Assert.True(IsOpen(chat));
            EndChat();
            Assert.True(game.gameObject.activeSelf);
            Assert.Equal("100/100 160/160 Round 3", game.m_leftHpText.text + " " + game.m_rightHpText.text + " " + game.m_roundText.text);

            // One colour over and over wins nothing and loses 20 every fourth turn: lost, the board starts anew.
            for (int t = 0; t < 20; t++)
            {
                game.ColorButton(5);
            }
            Assert.True(IsOpen(chat));
            EndChat();
            Assert.Equal("100/100 160/160", game.m_leftHpText.text + " " + game.m_rightHpText.text);
            // A skip with too little gold is refused.
            game.GameSkip();
            Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
            Assert.Equal("Not enough gold.", cw.m_CWContent.text);
            cw.Btn_CWCancel();
            Assert.True(game.gameObject.activeSelf && !GameDataManager.GetOpreationData(OperationName.PCM15PlayGame));
            // A restart after two turns sets the board back to its start.
            game.ColorButton(1);
            game.ColorButton(2);
            Assert.Equal("Round 1", game.m_roundText.text);
            game.GameRest();
            Assert.Equal("100/100 160/160 Round 3", game.m_leftHpText.text + " " + game.m_rightHpText.text + " " + game.m_roundText.text);
            // Along the top row to its last cell: the green cell below it joins though its left neighbour does not.
            foreach (int c in new[] { 2, 0, 2, 1, 3, 5, 1, 5, 1, 0, 3, 1 })
            {
                game.ColorButton(c);
            }
            Engine.RunSeconds(1);
            Assert.Equal(0f, System.Array.Find(game.m_chunkGroup.GetComponentsInChildren<PCMChunkObject>(), c => c.colorId == 27).m_iconImage.color.a);
            game.GameRest();

            // Each colour in turn brings the enemy to 0: won and saved; after the chat the game closes and the bag is back.
            for (int t = 0; t < 40 && !GameDataManager.GetOpreationData(OperationName.PCM15PlayGame); t++)
            {
                game.ColorButton(t % 6);
            }
            Assert.True(GameDataManager.GetOpreationData(OperationName.PCM15PlayGame));
            EndChat();
            Assert.False(game.gameObject.activeSelf);
            Assert.True(IsOpen(bag));
            EndChat();

            // The corn grows once the game is won; the plant fades in and out and the result shows.
            Click(corn);
            Engine.RunSeconds(1.5f);
            Assert.True(corn.m_maizeImage.color.a == 1f && !corn.m_showObject[0].activeSelf);
            Engine.RunSeconds(2);
            Assert.True(corn.m_maizeImage.color.a == 0f && corn.m_showObject[0].activeSelf);
            Assert.True(GameDataManager.GetOpreationData("PCM15UseCorn"));

            TestGame.NoExceptions();
            // A new save with gold: the paid skip takes 2 and ends the colour game as the win does.
            Launch();
            Game.DataManager.Gold = 5;
            Game02.GameManager.Instance.GoTo(14);
            game = (MissionManager.Instance.m_MissionNow as Mission15).m_game;
            Engine.RunSeconds(2.5f);
            EndChat();
            game.GameSkip();
            Assert.True(Game.DataManager.Gold == 3 && GameDataManager.GetOpreationData(OperationName.PCM15PlayGame));
            EndChat();
            Assert.True(!game.gameObject.activeSelf && IsOpen(Window<Window_Bag>(WindowName.Window_Bag)));
            EndChat();
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission16PlacesTheCardOnItsMarkThenPlaysBilliardsAndShowsTheFiction()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(15);
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            // The table pop with its card, opened as the scene's pop.
            M16TablePopup table = Part<M16TablePopup>(mission);
            M16CardMove card = Part<M16CardMove>(table);
            card.m_OperationName = "PCM16Card";
            card.m_targetPoint = new Vector2(100, 50);
            card.m_excursion = 10;
            card.width = 400;
            card.height = 300;
            table.m_OperationsNew = new OperationBaseNew[] { card };
            M16TouchBall ball = Part<M16TouchBall>(table);
            ball.m_OperationName = "PCM16Billiards";
            ball.m_NeedOperationName = "PCM16Card";
            ball.m_closePop = null;
            table.Init();
            table.Btn_Open();
            Assert.True(table.gameObject.activeSelf);

            // Billiards before the card is placed: nothing plays.
            Click(ball);
            Assert.Null(ball.m_ballAnim.LastPlayed);
            // The card follows the pointer inside its box, not beyond; dropped off its mark it stays movable.
            RectTransform rt = (RectTransform)card.transform;
            DragTo(card, new Vector2(60, 0));
            DragTo(card, new Vector2(300, 0));
            Assert.Equal(new Vector2(60, 0), rt.anchoredPosition);
            Assert.False(GameDataManager.GetOpreationData("PCM16Card"));
            // Dropped on its mark it is saved and moves no more.
            DragTo(card, new Vector2(105, 45));
            DragTo(card, new Vector2(0, 0));
            Assert.Equal(new Vector2(105, 45), rt.anchoredPosition);
            Assert.True(GameDataManager.GetOpreationData("PCM16Card"));

            // Now the cue plays the ball: the arm shows, the animation runs, and 3 s later the arm goes.
            Click(ball);
            Assert.Equal("M16BallAnim", ball.m_ballAnim.LastPlayed);
            Assert.Equal(1f, ball.m_ballArmImage.color.a);
            Assert.True(GameDataManager.GetOpreationData("PCM16Billiards"));
            Engine.RunSeconds(5);
            Assert.Equal(0f, ball.m_ballArmImage.color.a);
            table.Btn_Close();
            Assert.False(table.gameObject.activeSelf);
            // Opened anew, the card sits on its mark.
            rt.anchoredPosition = Vector2.zero;
            table.Init();
            Assert.Equal(new Vector2(100, 50), rt.anchoredPosition);

            // The fiction opens as a bag pop and closes.
            MissionManager.Instance.OpenBagPop("PC_M16Fiction");
            PC_M16Fiction fiction = MissionManager.Instance.m_PopPanel.GetComponentInChildren<PC_M16Fiction>();
            Assert.True(fiction.gameObject.activeSelf);
            fiction.Btn_Close();
            Assert.False(fiction.gameObject.activeSelf);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission17OpensTheBassOnItsTuneThenTheHoleTheHandleAndTheScreen()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(16);
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            // The bass, a pop of the scene: a wrong tune leaves it shut, its tune anywhere in the notes opens it.
            M17BassPanel bass = Part<M17BassPanel>(mission);
            bass.m_OpreationName = "PCM17Bass";
            bass.m_Key = "3142";
            bass.Init();
            bass.Btn_Open();
            Tap(bass, 3, 1, 4, 0);
            Assert.False(GameDataManager.GetOpreationData("PCM17Bass"));
            Tap(bass, 3, 1, 4, 2);
            Assert.True(GameDataManager.GetOpreationData("PCM17Bass"));
            Assert.False(bass.m_Triggers[0].GetComponent<Button>().interactable);
            bass.Btn_Close();

            // The fence slides only after the bass; then the dagger is in the bag.
            PCM17HoleImage hole = Part<PCM17HoleImage>(mission);
            hole.m_OperationName = "PCM17Hole";
            hole.m_NeedOperationName = "PCM17Bass";
            hole.m_closePop = null;
            // The handle takes the dagger; the screen's button works once the handle is turned.
            PCM17HandleSetItem handle = Part<PCM17HandleSetItem>(mission);
            handle.m_OperationName = "PCM17Handle";
            handle.m_NeedItemName = "PC_M17Dagger";
            handle.m_ItemDestroy = true;
            handle.m_closePop = null;
            M17UButton button = Part<M17UButton>(mission);
            button.m_OperationName = "PCM17UButton";
            button.m_NeedOperationName = "PCM17Handle";
            button.m_closePop = null;
            button.m_screenImage.color = Color.clear;

            // Handle and button before their turn: nothing.
            Click(handle);
            Click(button);
            Engine.RunSeconds(1);
            Assert.False(GameDataManager.GetOpreationData("PCM17Handle") || GameDataManager.GetOpreationData("PCM17UButton"));
            Click(hole);
            Engine.RunSeconds(4);
            Assert.Equal(-10f, hole.m_holeImage.rectTransform.localPosition.y);
            Assert.True(bag.IsContain("PC_M17Dagger"));
            // The handle with the dagger selected turns to -30 degrees and uses it up.
            Assert.True(bag.GetItem("PC_M17Dagger", out BagItem dagger));
            Click(dagger);
            Click(handle);
            Engine.RunSeconds(2);
            Assert.Equal(330f, handle.m_holeImage.rectTransform.localEulerAngles.z, 1);
            Assert.False(bag.IsContain("PC_M17Dagger"));
            Click(button);
            Engine.RunSeconds(5);
            Assert.Equal(1f, button.m_screenImage.color.a);
            Assert.True(GameDataManager.GetOpreationData("PCM17UButton"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission18OpensThePianoCupHammerAndKeyDoorAndEndsTheGameWithTG_OverSaved()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(17);
            Mission18 mission = MissionManager.Instance.m_MissionNow as Mission18;
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            // The piano, a pop of the scene: a wrong tune leaves it shut, its tune opens it.
            PCM18PianoPanel piano = Part<PCM18PianoPanel>(mission);
            piano.m_OpreationName = "PCM18Piano";
            piano.m_Key = "4213";
            piano.Init();
            piano.Btn_Open();
            Tap(piano, 4, 2, 1, 4);
            Assert.False(GameDataManager.GetOpreationData("PCM18Piano"));
            Tap(piano, 4, 2, 1, 3);
            Assert.True(GameDataManager.GetOpreationData("PCM18Piano"));
            piano.Btn_Close();

            // The hot cup pours after the piano; the hammer breaks the floor after the cup and gives the key.
            HotCupSetItem cup = Part<HotCupSetItem>(mission);
            cup.m_OperationName = "PCM18HotCup";
            cup.m_NeedOperationName = "PCM18Piano";
            cup.m_closePop = null;
            PCM18UndergroundOrItem hammer = Part<PCM18UndergroundOrItem>(mission);
            hammer.m_OperationName = "PCM18Underground";
            hammer.m_NeedOperationName = "PCM18HotCup";
            hammer.m_GetItemName = new[] { "PCM18Key" };
            hammer.m_closePop = null;
            PCM18UseKey door = Part<PCM18UseKey>(mission);
            door.m_OperationName = "PCM18UseKey";
            door.m_NeedItemName = "PCM18Key";
            door.m_ItemDestroy = true;
            door.m_closePop = null;
            // Hammer and door before their turn: nothing.
            Click(hammer);
            Click(door);
            Engine.RunSeconds(1);
            Assert.False(bag.IsContain("PCM18Key") || GameDataManager.GetOpreationData("PCM18UseKey"));
            cup.m_pourImage.color = Color.clear;
            Click(cup);
            Engine.RunSeconds(1.2f);
            Assert.Equal(1f, cup.m_pourImage.color.a);
            Engine.RunSeconds(2);
            Assert.True(cup.m_pourImage.color.a == 0f && GameDataManager.GetOpreationData("PCM18HotCup"));
            Click(hammer);
            Engine.RunSeconds(4);
            Assert.True(bag.GetItem("PCM18Key", out BagItem key) && GameDataManager.GetOpreationData("PCM18Underground"));

            // The key on the door: after the chat the closing art of this mission plays.
            Click(key);
            Click(door);
            Assert.False(bag.IsContain("PCM18Key"));
            EndChat();
            Window_Illustration art = mission.m_IllustrationObject;
            mission.showMission.gameObject.SetActive(false);
            mission.m_buttonObject.SetActive(false);
            Assert.True(door.m_mission18 == mission && art.gameObject.activeSelf);
            for (int i = 0; i < 40 && art.gameObject.activeSelf; i++)
            {
                art.Btn_Click();
                Engine.RunFrames(1);
            }
            // The ending: TG_Over saved in the hub's settings, text 1114 typed, then the closing buttons.
            Assert.Equal("1", Game.DataManager.GetSetttingData("TG_Over", "0"));
            Assert.True(mission.showMission.gameObject.activeSelf && !mission.m_buttonObject.activeSelf);
            Engine.RunSeconds(2.5f);
            Assert.Equal("The end.", mission.m_WaitText.text);
            Assert.True(mission.m_buttonObject.activeSelf);
            mission.Btn_Like();
            Assert.Equal(AppConst.LikeUrl, Application.LastOpenedURL);
            mission.Btn_MoreGame();
            Assert.Equal(AppConst.MoreGameUrl, Application.LastOpenedURL);
            mission.Btn_BackGame();
            Assert.True(IsOpen(Window<Window_Start>(WindowName.Window_Start)));
            // Past the last mission there is none to go to.
            Game02.GameManager.Instance.GoTo(18);
            Assert.Equal(17, GameDataManager.LastMission);
            TestGame.NoExceptions();
        }
    }
}
