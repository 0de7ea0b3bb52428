// TeGong's missions 7 to 9 from the start, each puzzle on a right and a wrong input.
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
        // A part of the open mission's scene, made by the prefab rule and placed under that parent.
        static T PlacePart<T>(Transform parent) where T : Component
        {
            return Object.Instantiate(GameHost.MakePrefab("tg_prefabs", typeof(T).Name), parent).GetComponent<T>();
        }

        // The line the open chat types, read to its end; the chat is then clicked shut.
        static string ReadChatAndClose()
        {
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Engine.RunSeconds(1);
            string line = IsOpen(chat) ? chat.m_ContentText.text : "";
            chat.Btn_ContentClick();
            return line;
        }

        // A bag item, taken and selected as a tap on it does.
        static void SelectInBag(string name)
        {
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            bag.SelectItem(bag.GetItem(GameDataManager.GetItemInfo(name), false));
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
            BGmag wall = PlacePart<BGmag>(mission.m_Pop.transform);
            wall.window.raycastTarget = false;
            Engine.Frame();
            wall.IClickRightBut2();
            Assert.Equal("Text 2504", UIRoot.Instance.m_TopText.text);
            Game.DataManager.Gold = 0;
            wall.ICostGold();
            Assert.True(IsOpen(Window<Window_CW>(WindowName.Window_CW)));
            Window<Window_CW>(WindowName.Window_CW).Btn_CWCancel();
            // Holds in turn climb to the window; a brittle brick breaks on the way.
            foreach (System.Action hold in new System.Action[] { wall.IClickLeftBut0, wall.IClickRightBut2, wall.IClickLeftBut3,
                wall.IClickRightBut3, wall.IClickLeftBut4, wall.IClickRightBut5, wall.IClickLeftBut6 })
            {
                Assert.False(wall.window.raycastTarget);
                hold();
                Engine.RunSeconds(1.5f);
            }
            Assert.True(wall.window.raycastTarget && wall.LeftBrick[1].color.a == 0);
            wall.GoRoom();
            Assert.True(GameDataManager.GetOpreationData("GoRoom") && bag.gameObject.activeSelf);
            Assert.False(mission.m_Pop.activeSelf);
            Assert.Equal("Chat 201", ReadChatAndClose());

            // The truck's case: a wrong code leaves it shut with its card out; the right one opens it and hides the card.
            TruckCaseLock truckCase = PlacePart<TruckCaseLock>(mission.transform);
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
            Locked dials = PlacePart<Locked>(mission.transform);
            dials.m_OpreationName = "M7DialsOpen";
            dials.m_MaxKey = 4;
            dials.m_Key = new[] { 1, 1, 2 };
            dials.m_Triggers = dials.m_Triggers.Take(3).ToArray();
            dials.Init();
            Click(dials.m_Triggers[0]);
            Assert.False(GameDataManager.GetOpreationData("M7DialsOpen"));
            Click(dials.m_Triggers[1]);
            Assert.True(GameDataManager.GetOpreationData("M7DialsOpen"));

            // The flower: no can, no water; with it the three watering frames play and the paper shows.
            WaterFlower flower = PlacePart<WaterFlower>(mission.transform);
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
            BesideOfBed bed = PlacePart<BesideOfBed>(mission.transform);
            bed.IClickBed();
            Assert.Equal("Text 2700", UIRoot.Instance.m_TopText.text);
            bed.IClickBelow();
            Assert.Equal("Text 2701", UIRoot.Instance.m_TopText.text);

            // The broken light flickers (dark by 3.3 s, lighting again from 4 s) until its loop is cancelled.
            FixLighting light = PlacePart<FixLighting>(mission.transform);
            Engine.RunSeconds(3.5f);
            Assert.Equal(0, light.Lighting.color.a);
            Engine.RunSeconds(2);
            Assert.True(light.Lighting.color.a > 0.5f);
            light.CancelInvokeFunction();
            Engine.RunSeconds(5);
            Assert.Equal(1, light.Lighting.color.a);
            Assert.Equal("Chat 220", ReadChatAndClose());
            TestGame.NoExceptions();
        }
    }
}
