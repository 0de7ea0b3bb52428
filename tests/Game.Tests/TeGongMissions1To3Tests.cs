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
            Assert.True(mission.m_fanPanel.gameObject.activeSelf);
            Engine.ClickAt(guide.m_FingerTrans.position);
            Engine.RunSeconds(2);
            Assert.True(GameDataManager.GetQuidData("guid14"));
            Assert.False(guide.gameObject.activeSelf || mission.m_fanPanel.gameObject.activeSelf);
            Assert.Equal("Chat 111", Window<Window_Chat>(WindowName.Window_Chat).m_ContentText.text);
            TestGame.NoExceptions();
        }

        // Images the scene holds hidden until a puzzle shows them.
        static void Hidden(params Image[] images)
        {
            foreach (Image i in images)
            {
                i.color = new Color(1, 1, 1, 0);
            }
        }

        [Fact]
        public void Mission2FlowerpotOpensTheDresserWhosePowerLineBoilsTheKettleAndTheFixedSinkFillsIt()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(1);
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            Assert.True(IsOpen(Window<Window_Chat>(WindowName.Window_Chat)));
            // The room's parts with the names and needs the scene gives them.
            BrokenFlowerGetOrSetItem flowerpot = Part<BrokenFlowerGetOrSetItem>();
            flowerpot.m_OperationName = "PCM2BrokenFlower";
            Hidden(flowerpot.m_keyImage, flowerpot.m_brokenFlowerImage);
            OpenDresserDoor dresser = Part<OpenDresserDoor>();
            dresser.m_OperationName = "PCM2OpenDresserDoor";
            dresser.m_NeedOperationName = "PCM2BrokenFlower";
            dresser.m_GetItemName = new[] { "M2PowerLine" };
            BoilGetOrSetItem boil = Part<BoilGetOrSetItem>();
            boil.m_OperationName = "PCM2Boil";
            boil.m_NeedItemName = "M2PowerLine";
            boil.m_ItemDestroy = true;
            Hidden(boil.m_mirrorWordImage);
            HandSinkGetOrSetItem sink = Part<HandSinkGetOrSetItem>();
            sink.m_OperationName = "PCM2HandSink";
            Hidden(sink.m_hs_electricKettleImage, sink.m_hs_fullWaterImage);
            GetOrSetItem sinkButton = Part<GetOrSetItem>();
            sinkButton.m_OperationName = "PCM2TouchHandSinkButton";

            // The dresser stays shut before the flowerpot is broken; the broken flowerpot shows the key.
            Click(dresser);
            Engine.RunSeconds(2);
            Assert.False(GameDataManager.GetOpreationData("PCM2OpenDresserDoor") || bag.IsContain("M2PowerLine"));
            Assert.Equal(0, dresser.m_doorImage.transform.localPosition.x);
            Click(flowerpot);
            Engine.RunSeconds(2);
            Assert.True(GameDataManager.GetOpreationData("PCM2BrokenFlower"));
            Assert.Equal(1, flowerpot.m_keyImage.color.a);
            Assert.Equal(-140, flowerpot.m_flowerImage.transform.localPosition.y);
            // With the key the dresser slides open and the power line goes into the bag.
            Click(dresser);
            Engine.RunSeconds(2);
            Assert.True(GameDataManager.GetOpreationData("PCM2OpenDresserDoor") && bag.IsContain("M2PowerLine"));
            Assert.Equal(-88, dresser.m_doorImage.transform.localPosition.x);

            // The kettle boils only with the power line selected; the steam shows the mirror's word.
            Click(boil);
            Engine.RunSeconds(5);
            Assert.False(GameDataManager.GetOpreationData("PCM2Boil"));
            Assert.Equal(0, boil.m_mirrorWordImage.color.a);
            SelectInBag("M2PowerLine");
            Click(boil);
            Assert.False(boil.m_leftTouchButton.interactable);
            Engine.RunSeconds(5);
            Assert.True(GameDataManager.GetOpreationData("PCM2Boil") && boil.m_leftTouchButton.interactable);
            Assert.Equal(1, boil.m_mirrorWordImage.color.a);
            Assert.False(bag.IsContain("M2PowerLine"));

            // The sink gives no water before its pipe is mended (the pipe lock's result) and its button touched.
            Click(sink);
            Engine.RunSeconds(2);
            Assert.Equal(Quaternion.identity, sink.m_hs_switchImage.transform.localRotation);
            Assert.False(GameDataManager.GetOpreationData("PCM2HandSink"));
            GameDataManager.SaveOperationData("PCM2UserWaterPipelineLock"); // what the pipe lock saves (tested with the locks)
            Click(sink);
            Engine.RunSeconds(2);
            Assert.False(GameDataManager.GetOpreationData("PCM2HandSink"));
            Assert.Equal(0, sink.m_hs_electricKettleImage.color.a);
            Click(sinkButton);
            Click(sink);
            Engine.RunSeconds(4);
            Assert.True(GameDataManager.GetOpreationData("PCM2HandSink"));
            Assert.Equal(1, sink.m_hs_electricKettleImage.color.a);
            Assert.Equal(1, sink.m_hs_fullWaterImage.color.a);
            TestGame.NoExceptions();
        }

        [Fact]
        public void Mission3SyringePigmentsBeakersChannelsAndTheCardAndFingerprintDoor()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(2);
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            Assert.True(IsOpen(Window<Window_Chat>(WindowName.Window_Chat)));
            // What the player picked up in the room.
            foreach (string item in new[] { "M3NullSyringe", "M3PigmentYellow", "M3PigmentMagenta", "M3PigmentOrange", "M3Magcard", "M3FingerprintAdhesiveTape" })
            {
                bag.GetItem(GameDataManager.GetItemInfo(item), false);
            }

            // The syringe draws blood only with the empty syringe selected.
            BlutabnahmeGetOrSetItem blood = Part<BlutabnahmeGetOrSetItem>();
            blood.m_OperationName = "PCM3Blutabnahme";
            blood.m_NeedItemName = "M3NullSyringe";
            blood.m_ItemDestroy = true;
            blood.m_GetItemName = new[] { "M3Syringe" };
            Click(blood);
            Engine.RunSeconds(4);
            Assert.False(GameDataManager.GetOpreationData("PCM3Blutabnahme") || bag.IsContain("M3Syringe"));
            SelectInBag("M3NullSyringe");
            Click(blood);
            Engine.RunSeconds(4);
            Assert.True(GameDataManager.GetOpreationData("PCM3Blutabnahme") && bag.IsContain("M3Syringe"));
            Assert.False(bag.IsContain("M3NullSyringe"));

            // Mixing: yellow and orange make nothing; yellow and cyan (the syringe) green, magenta and yellow red,
            // magenta and cyan blue, the red and blue beakers violet; with all four the pigments are spent.
            ToningUtensilPop toning = Part<ToningUtensilPop>();
            toning.Init();
            toning.Btn_Open();
            foreach (string item in new[] { "M3PigmentYellow", "M3PigmentOrange" })
            {
                SelectInBag(item);
                toning.OnClickUtensil();
            }
            Assert.False(bag.IsContain("M3BeakerGreen") || bag.IsContain("M3BeakerRed"));
            foreach (string item in new[] { "M3PigmentYellow", "M3Syringe", "M3PigmentMagenta", "M3PigmentYellow", "M3PigmentMagenta", "M3Syringe", "M3BeakerRed" })
            {
                SelectInBag(item);
                toning.OnClickUtensil();
            }
            Assert.True(bag.IsContain("M3BeakerGreen") && bag.IsContain("M3BeakerRed") && bag.IsContain("M3BeakerBlue"));
            Assert.False(GameDataManager.GetOpreationData("M4PigmentOver"));
            SelectInBag("M3BeakerBlue");
            toning.OnClickUtensil();
            Assert.True(bag.IsContain("M3BeakerViolet") && GameDataManager.GetOpreationData("M4PigmentOver"));
            Assert.False(bag.IsContain("M3Syringe") || bag.IsContain("M3PigmentYellow") || toning.gameObject.activeSelf);
            // It closes showing the new beaker, not that the mix came to nothing.
            Assert.Equal("Beaker violet", UIRoot.Instance.m_TopText.text);

            // The channels: red in every slot is wrong and is poured out; each beaker in its own slot opens the lock.
            WaterChannelPanel channels = Part<WaterChannelPanel>();
            channels.m_OpreationName = "PCM3WaterChannel";
            channels.m_Key = new[] { 0, 1, 2, 3 };
            channels.m_Triggers = channels.m_Triggers[..4];
            Hidden(channels.m_waterChannelImage);
            channels.Init();
            channels.Btn_Open();
            SelectInBag("M3BeakerRed");
            for (int i = 0; i < 4; i++)
            {
                Click(channels.m_Triggers[i]);
                Engine.RunSeconds(5);
            }
            Engine.RunSeconds(1);
            Assert.False(GameDataManager.GetOpreationData("PCM3WaterChannel"));
            Assert.Equal(0, channels.m_waterChannelImage[2].color.a);
            string[] beakers = { "M3BeakerRed", "M3BeakerViolet", "M3BeakerBlue", "M3BeakerGreen" };
            for (int i = 0; i < 4; i++)
            {
                SelectInBag(beakers[i]);
                Click(channels.m_Triggers[i]);
                Engine.RunSeconds(5);
            }
            Assert.True(GameDataManager.GetOpreationData("PCM3WaterChannel"));
            Assert.DoesNotContain(beakers, bag.IsContain);

            // The recorder: nothing selected does nothing; the card swipes and lights the fingerprint pad,
            // which takes only the fingerprint tape and then shows the open door.
            FingerprintLock recorder = Part<FingerprintLock>();
            SwipingCardGetOrSetItem card = recorder.cardItem;
            FingerprintCardOrItem fingerprint = recorder.fingerprintItem;
            card.m_OperationName = "PCM3OpenM3Door";
            card.m_fingerprintButton = fingerprint.GetComponent<Image>();
            card.m_fingerprintButton.raycastTarget = false;
            fingerprint.m_OperationName = "PCM3SetM3FingerprintImage";
            fingerprint.m_NeedItemName = "M3FingerprintAdhesiveTape";
            fingerprint.m_ItemDestroy = true;
            card.m_closePop = fingerprint.m_closePop = null; // they close no other pop
            Hidden(fingerprint.m_doorImage);
            recorder.Init();
            recorder.Btn_Open();
            recorder.OnClickRecorderButton();
            Engine.RunSeconds(3);
            Assert.False(GameDataManager.GetOpreationData("PCM3OpenM3Door") || card.m_fingerprintButton.raycastTarget);
            SelectInBag("M3Magcard");
            recorder.OnClickRecorderButton();
            Engine.RunSeconds(3);
            Assert.True(GameDataManager.GetOpreationData("PCM3OpenM3Door") && card.m_fingerprintButton.raycastTarget);
            Click(fingerprint);
            Engine.RunSeconds(3);
            Assert.False(GameDataManager.GetOpreationData("PCM3SetM3FingerprintImage"));
            Assert.True(recorder.gameObject.activeSelf);
            Assert.Equal(0, fingerprint.m_doorImage.color.a);
            SelectInBag("M3FingerprintAdhesiveTape");
            Click(fingerprint);
            Engine.RunSeconds(3);
            Assert.True(GameDataManager.GetOpreationData("PCM3SetM3FingerprintImage"));
            Assert.True(fingerprint.m_doorImage.color.a == 1 && fingerprint.m_doorImage.raycastTarget);
            Assert.False(recorder.gameObject.activeSelf || bag.IsContain("M3FingerprintAdhesiveTape"));
            TestGame.NoExceptions();
        }
    }
}
