// TeGong's missions 1 to 3 played from the start through Game02.GameManager, each puzzle on a right and a wrong input.
using System.Collections.Generic;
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
        // Reads the open chats and taps each guide step inside its hole until the step is that one; returns the steps tapped.
        static List<string> FollowGuide(string until)
        {
            Game.Guide guide = UIRoot.Instance.m_Guide;
            var steps = new List<string>();
            for (int i = 0; i < 400 && !(guide.gameObject.activeSelf && guide.m_OperationName == until); i++)
            {
                Engine.Frame();
                Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
                if (IsOpen(chat))
                {
                    chat.Btn_ContentClick();
                }
                else if (guide.gameObject.activeSelf)
                {
                    steps.Add(guide.m_OperationName);
                    Engine.RunSeconds(1); // the finger reaches the hole
                    Engine.ClickAt(guide.m_FingerTrans.position);
                }
            }
            return steps;
        }

        // The scene's full-screen backdrop under the mission's parts, which the guide passes a tap in its hole on to.
        static void Backdrop(MissionBase mission)
        {
            GameObject bg = new GameObject("Backdrop", typeof(RectTransform), typeof(Image));
            bg.transform.SetParent(mission.transform, false);
            bg.transform.SetAsFirstSibling();
            ((RectTransform)bg.transform).sizeDelta = new Vector2(1136, 640); // the design size
        }

        [Fact]
        public void Mission1TutorialStepsProgressAreSavedAndResumeAfterAReload()
        {
            Mission1 mission = Launch();
            Game.Guide guide = UIRoot.Instance.m_Guide;
            int gold = GameDataManager.Gold;
            Backdrop(mission);
            mission.m_IllustrationObject.Btn_Skip();
            Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
            Assert.Equal(new[] { "guid01" }, FollowGuide("guid02"));
            Engine.RunSeconds(1);
            Assert.Equal(gold + 3, GameDataManager.Gold); // guid02's gift

            // A tap outside the hole leaves the step where it is, unsaved.
            Engine.ClickAt(guide.m_FingerTrans.position * -1);
            Assert.True(guide.gameObject.activeSelf && guide.m_OperationName == "guid02");
            Assert.False(GameDataManager.GetQuidData("guid02"));

            // Taps inside the holes lead through each step to guid13 (guid08 points at guid01's spot again).
            Assert.Equal(new[] { "guid02", "guid03", "guid04", "guid05", "guid06", "guid07", "guid01", "guid09", "guid10", "guid11", "guid12" },
                FollowGuide("guid13"));
            Engine.RunSeconds(1);
            Engine.ClickAt(guide.m_FingerTrans.position);
            Assert.False(guide.gameObject.activeSelf);
            foreach (string step in new[] { "guid02", "guid03", "guid04", "guid05", "guid06", "guid07", "guid09", "guid10", "guid11", "guid12", "guid13" })
            {
                Assert.True(GameDataManager.GetQuidData(step), step);
            }
            Assert.False(GameDataManager.GetQuidData("guid14"));

            // Back at the start and in again: the tutorial resumes at guid11, which skips the fan steps to guid14.
            Window<Window_Common>(WindowName.Window_Common).Btn_BackToStart();
            Window<Window_Setting>(WindowName.Window_Setting).Btn_Home();
            Window<Window_Start>(WindowName.Window_Start).m_MissionBtns[0].onClick.Invoke();
            mission = MissionManager.Instance.m_MissionNow as Mission1;
            Backdrop(mission);
            Assert.Equal(new[] { "guid11" }, FollowGuide("guid14"));
            Engine.RunSeconds(1);
            Engine.ClickAt(guide.m_FingerTrans.position);
            Engine.RunSeconds(2);
            Assert.True(GameDataManager.GetQuidData("guid14"));
            Assert.False(guide.gameObject.activeSelf || mission.m_fanPanel.gameObject.activeSelf);
            Assert.Equal("Chat 111", Window<Window_Chat>(WindowName.Window_Chat).m_ContentText.text);
            TestGame.NoExceptions();
        }
    }
}
