// TeGong's missions 10 to 12, opened through Game02.GameManager with their scene parts placed as the scenes hold them.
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
            T part = Object.Instantiate(GameHost.MakePrefab("tg_prefabs", typeof(T).Name), parent.transform).GetComponent<T>();
            data?.Invoke(part);
            (part as PopBase)?.Init();
            return part;
        }

        // That item put in the bag and selected, as a player picks it.
        static void Hold(string item)
        {
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            bag.SelectItem(bag.GetItem(GameDataManager.GetItemInfo(item), false));
        }

        // Clicks through the open chat until it closes.
        static void EndChat()
        {
            Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
            Assert.True(Engine.RunUntil(() =>
            {
                chat.Btn_ContentClick();
                return !IsOpen(chat);
            }, 300));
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
            Hold("M10Match");
            mission.IWantFire();
            Assert.True(GameDataManager.GetOpreationData("PCM10Fired") && mission.m_MyPanBut.raycastTarget);

            // The door stays shut without the pliers; they cut it and the way out opens the stealth game.
            bag.UseItem(true);
            mission.IClickCutBut();
            mission.IClickLittleGameBut();
            Assert.False(GameDataManager.GetOpreationData("M10CutDoor") || mission.LittleGame.activeSelf);
            EndChat();
            Hold("M10Pliers");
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

            // The right computer: a wrong word is refused, the password in any case opens it.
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
            Hold("M11Watercup");
            water.ICatchWater();
            Engine.RunSeconds(2);
            Assert.True(GameDataManager.GetOpreationData("PCM11FullWater") && bag.IsContain("M11Cupfilledwithwater") && !bag.IsContain("M11Watercup"));
            Placed<ManBodyPop>(mission).IMoveManHand();
            Assert.True(GameDataManager.GetOpreationData("PCM11Moved"));
            EndChat();

            // No gun, no shooting; the silenced pistol opens the sniper game.
            mission.IReadyTokill();
            Assert.False(mission.m_LittleGame.activeSelf);
            EndChat();
            Hold("M11Pistolwithasilencer");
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
            TestGame.NoExceptions();
        }
    }
}
