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
        // A part of the open mission's scene, made by the prefab rule and laid under the mission.
        static T PartIn<T>(MissionBase mission) where T : Component
        {
            return Object.Instantiate(GameHost.MakePrefab("tg_prefabs", typeof(T).Name), mission.transform).GetComponent<T>();
        }

        // Reads the open chat to its end.
        static void ReadChat()
        {
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Engine.RunFrames(2);
            for (int i = 0; i < 20 && IsOpen(chat); i++)
            {
                chat.Btn_ContentClick();
                Engine.RunFrames(1);
            }
        }

        // Presses the lock's trigger buttons in that order.
        static void Press(LockBase lk, params int[] triggers)
        {
            foreach (int t in triggers)
            {
                Click(lk.m_Triggers[t]);
            }
        }

        [Fact]
        public void Mission13PlaysItsArtOnceAndOpensTheComputerAndTheSwitchLockOnTheirCodes()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(12);
            Mission13 mission = MissionManager.Instance.m_MissionNow as Mission13;
            // The art plays on the first visit; skipping it saves that it was seen.
            Assert.True(mission.m_IllustrationObject.gameObject.activeSelf);
            mission.m_IllustrationObject.Btn_Skip();
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            Assert.True(GameDataManager.GetQuidData(QuidName.PlayPCM13Illustration));

            // The computer: a wrong code is cleared and leaves it shut, the right one opens it.
            PCM13ComputerEnter computer = PartIn<PCM13ComputerEnter>(mission);
            computer.m_OpreationName = "PCM13Computer";
            computer.m_Key = "0512";
            computer.Init();
            Press(computer, 0, 5, 1, 3);
            Assert.Equal("0513", computer.m_Text.text);
            computer.BtnEnter();
            Assert.Equal("", computer.m_Text.text);
            Assert.False(GameDataManager.GetOpreationData("PCM13Computer"));
            Press(computer, 0, 5, 1, 2);
            computer.BtnEnter();
            Assert.True(GameDataManager.GetOpreationData("PCM13Computer"));

            // The six-digit switch lock (0 next, 1 up, 2 down): six digits of 0 are wrong and set back.
            LockClickSwitchNumber lk = PartIn<LockClickSwitchNumber>(mission);
            lk.m_OpreationName = "PCM13Switch";
            lk.m_Key = new[] { 0, 1, 0, 0, 0, 9 };
            lk.Init();
            Press(lk, 1, 0, 0, 0, 0, 0, 0);
            Assert.Equal("0", lk.m_Texts[0].text);
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Assert.True(IsOpen(chat) && !GameDataManager.GetOpreationData("PCM13Switch"));
            ReadChat();
            // 0, up to 1, 0, 0, 0, down from 0 to 9 opens it.
            Press(lk, 0, 1, 0, 0, 0, 0, 2, 0);
            Assert.Equal("19", lk.m_Texts[1].text + lk.m_Texts[5].text);
            Assert.True(GameDataManager.GetOpreationData("PCM13Switch"));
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
            M14PanelBase panel = PartIn<M14PanelBase>(mission);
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
            // The corn, used before the colour game is won, does nothing.
            Use_PC_M15Corn corn = PartIn<Use_PC_M15Corn>(mission);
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
            ReadChat();
            PCM15Game game = mission.m_game;
            Assert.True(game.gameObject.activeSelf);
            Assert.Equal("100/100 160/160 Round 3", game.m_leftHpText.text + " " + game.m_rightHpText.text + " " + game.m_roundText.text);

            // One colour over and over wins nothing and loses 20 every fourth turn: lost, the board starts anew.
            for (int t = 0; t < 20; t++)
            {
                game.ColorButton(5);
            }
            Assert.True(IsOpen(chat));
            ReadChat();
            Assert.Equal("100/100 160/160", game.m_leftHpText.text + " " + game.m_rightHpText.text);
            // A skip with too little gold is refused.
            game.GameSkip();
            Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
            Assert.Equal("Not enough gold.", cw.m_CWContent.text);
            cw.Btn_CWCancel();
            Assert.True(game.gameObject.activeSelf && !GameDataManager.GetOpreationData(OperationName.PCM15PlayGame));

            // Each colour in turn brings the enemy to 0: won and saved; after the chat the game closes and the bag is back.
            for (int t = 0; t < 40 && !GameDataManager.GetOpreationData(OperationName.PCM15PlayGame); t++)
            {
                game.ColorButton(t % 6);
            }
            Assert.True(GameDataManager.GetOpreationData(OperationName.PCM15PlayGame));
            ReadChat();
            Assert.False(game.gameObject.activeSelf);
            Assert.True(IsOpen(bag));
            ReadChat();

            // The corn grows once the game is won; the plant fades in and out and the result shows.
            Click(corn);
            Engine.RunSeconds(1.5f);
            Assert.True(corn.m_maizeImage.color.a == 1f && !corn.m_showObject[0].activeSelf);
            Engine.RunSeconds(2);
            Assert.True(corn.m_maizeImage.color.a == 0f && corn.m_showObject[0].activeSelf);
            Assert.True(GameDataManager.GetOpreationData("PCM15UseCorn"));
            TestGame.NoExceptions();
        }
    }
}
