// TeGong's bag jobs (item pop, big picture, combine, split) and the locks and parts whose mission the code
// doesn't tell, each run from the start in the mission TeGong opens.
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
        static ItemInfo MadeItem(string name, ItemType type) => new ItemInfo(name, new Sprite(), type, new Sprite());

        [Fact]
        public void BagPopItemOpensFromTheBagAndGoesOnceItsOperationsAreDone()
        {
            Launch();
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            BagItem item = bag.GetItem(GameDataManager.GetItemInfo("CompassBag"), false);
            Click(bag.GetItem(GameDataManager.GetItemInfo("M1Broom"), false));
            // Selecting the compass (after the broom) opens its pop; the scene gives it one operation.
            GetOrSetItem needle = null;
            System.Action<CompassBag> data = p =>
            {
                needle = Object.Instantiate(GameHost.MakePrefab("tg_prefabs", "GetOrSetItem"), p.transform).GetComponent<GetOrSetItem>();
                needle.m_OperationName = "PCReadCompass";
                p.m_Operations = new OperationBase[] { needle };
                p.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 300);
            };
            CompassBag compass = WithScene("CompassBag", data, () => Click(item));
            Assert.True(compass.gameObject.activeSelf && bag.IsSelect("CompassBag"));
            // Its frame stands 40 round its size.
            Assert.Equal(new Vector2(580, 380), UIRoot.Instance.m_PopFg.rectTransform.sizeDelta);
            // A second tap closes it; the operation not done, the compass stays in the bag.
            Click(item);
            Assert.False(compass.gameObject.activeSelf || bag.IsSelectItem());
            Assert.True(bag.IsContain("CompassBag"));
            // Reopened, its operation done and closed: the compass is used up and its pop destroyed.
            Click(item);
            Assert.True(compass.gameObject.activeSelf);
            Click(needle);
            Click(item);
            Engine.Frame();
            Assert.True(GameDataManager.GetOpreationData("PCReadCompass"));
            Assert.False(bag.IsContain("CompassBag") || compass != null);
            TestGame.NoExceptions();
        }

        [Fact]
        public void TipItemShowsItsBigPicture()
        {
            Launch();
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            ItemInfo note = MadeItem("Note", ItemType.Tip);
            BagItem item = bag.GetItem(note, false, false);
            // Selected, it shows large; tapping the big picture changes nothing; a second tap closes it.
            Click(item);
            Assert.True(bag.m_CSIcon.enabled && bag.m_CSBg.enabled && bag.m_CSIcon.sprite == note.m_BigSprite);
            bag.Btn_BigIconClick();
            Assert.True(bag.IsContain("Note") && bag.m_CSIcon.enabled);
            Click(item);
            Assert.False(bag.m_CSIcon.enabled || bag.IsSelectItem());
            TestGame.NoExceptions();
        }

        [Fact]
        public void CombiPartsMakeTheirItemAndAWrongPairNothing()
        {
            Launch();
            Game02.GameManager.Instance.GoTo(8);
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            // The bag prefab's combination: the tool's two parts make the bolt driver (src names only part 2).
            bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "M9Screwdriverhead", m_Part2Name = "Handle", m_CombiName = new[] { "M9Boltdriver" } } };
            BagItem head = bag.GetItem(GameDataManager.GetItemInfo("M9Screwdriverhead"), false);
            BagItem handle = bag.GetItem(MadeItem("Handle", ItemType.Combi), false, false);
            BagItem spring = bag.GetItem(MadeItem("Spring", ItemType.Combi), false, false);
            // A part shows large; with a part of no combination, the big picture makes nothing.
            Click(head);
            Assert.True(bag.m_CSIcon.enabled);
            Click(spring);
            bag.Btn_BigIconClick();
            Assert.True(bag.IsContain("M9Screwdriverhead") && bag.IsContain("Spring") && !bag.IsContain("M9Boltdriver"));
            // Head then handle: the big picture merges them.
            Click(head);
            Click(handle);
            bag.Btn_BigIconClick();
            Assert.False(bag.IsContain("M9Screwdriverhead") || bag.IsContain("Handle") || bag.m_CSIcon.enabled);
            Assert.True(bag.IsSelect("M9Boltdriver") && GameDataManager.GetOpreationData("M9Ready") && GameDataManager.GetOpreationData("PCM9GetBoltdriver"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void SplitItemGivesItsParts()
        {
            Launch();
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            // The bag prefab's split: a parcel holds the key and the paper.
            bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "Parcel", m_CombiName = new[] { "M7Key", "M7Paper" } } };
            BagItem parcel = bag.GetItem(MadeItem("Parcel", ItemType.Split), false, false);
            // Selected after the broom, the parcel shows large; its big picture splits it.
            Click(bag.GetItem(GameDataManager.GetItemInfo("M1Broom"), false));
            Click(parcel);
            Assert.True(bag.m_CSIcon.enabled);
            bag.Btn_BigIconClick();
            Assert.False(bag.IsContain("Parcel") || bag.m_CSIcon.enabled);
            Assert.True(bag.IsContain("M7Key") && bag.IsContain("M7Paper") && bag.IsSelect("M7Key"));
            Assert.True(GameDataManager.GetOpreationData("PCM7Key") && GameDataManager.GetOpreationData("PCM7GetPaper") && GameDataManager.GetOpreationData("M7Paper"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void CaseWheelLocksOpenOnTheirKey()
        {
            Launch();
            // Number case: 1 1 is wrong, 2 1 opens it once the link and lid have slid.
            CodeCaseLock codeCase = OpenPop<CodeCaseLock>("CodeCaseLock", l => l.m_Key = new[] { 2, 1 }, 2);
            Click(codeCase.m_Triggers[0]);
            Click(codeCase.m_Triggers[1]);
            Engine.RunSeconds(2);
            Assert.Equal("1 1", codeCase.m_Texts[0].text + " " + codeCase.m_Texts[1].text);
            Assert.False(GameDataManager.GetOpreationData("CodeCaseLockOpen"));
            Click(codeCase.m_Triggers[0]);
            Assert.False(GameDataManager.GetOpreationData("CodeCaseLockOpen"));
            Engine.RunSeconds(1.5f);
            Assert.True(GameDataManager.GetOpreationData("CodeCaseLockOpen"));
            Assert.Equal(new Vector2(334, 85), new Vector2(codeCase.m_linkImage.transform.localPosition.x, codeCase.m_lib.transform.localPosition.y));

            // Wallpaper wheels of two pictures: picture 1 on the first only is wrong; on both it slides open.
            WallGearLock gear = OpenPop<WallGearLock>("WallGearLock", l => { l.m_Key = new[] { 1, 1 }; l.m_Sprites = l.m_Sprites.Take(2).ToArray(); }, 2);
            Click(gear.m_Triggers[0]);
            Engine.RunSeconds(2);
            Assert.True(gear.m_mainFormImages[0].sprite == gear.m_Sprites[1] && gear.m_Triggers[0].sprite == gear.m_Sprites[1]);
            Assert.False(GameDataManager.GetOpreationData("WallGearLockOpen"));
            Click(gear.m_Triggers[1]);
            Engine.RunSeconds(1.2f);
            Assert.True(GameDataManager.GetOpreationData("WallGearLockOpen"));
            Assert.Equal(158f, gear.m_slassImage.transform.localPosition.y);
            TestGame.NoExceptions();
        }

        [Fact]
        public void DrawingLockOpensOnTheRightOrderOrForGold()
        {
            Launch();
            // Tiles showing 1 2 0: swapping the first two is wrong; then the first and last is right.
            System.Action<DrawingLock> tiles = l => { l.m_Key = new[] { 0, 1, 2 }; l.m_MyKey = new[] { 1, 2, 0 }; };
            DrawingLock drawing = OpenPop("DrawingLock", tiles, 3);
            Assert.Equal(drawing.m_Sprites[1], drawing.m_Triggers[0].sprite);
            Click(drawing.m_Triggers[0]);
            Click(drawing.m_Triggers[1]);
            Engine.RunSeconds(2);
            Assert.False(GameDataManager.GetOpreationData("DrawingLockOpen"));
            Click(drawing.m_Triggers[0]);
            Click(drawing.m_Triggers[2]);
            Engine.RunSeconds(1.5f);
            Assert.True(GameDataManager.GetOpreationData("DrawingLockOpen"));
            Assert.Equal(292f, drawing.m_drawImage.transform.localPosition.x, 2);

            // Another drawing skipped: without gold the store is offered; with it the drawer opens for 2.
            drawing = OpenPop("DrawingLock2", tiles, 3);
            Game.DataManager.Gold = 1;
            drawing.SwitchBreak();
            Assert.Equal("Not enough gold.", Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Window<Window_CW>(WindowName.Window_CW).Btn_CWCancel();
            Game.DataManager.Gold = 5;
            drawing.SwitchBreak();
            Engine.RunSeconds(1.5f);
            Assert.True(Game.DataManager.Gold == 3 && GameDataManager.GetOpreationData("DrawingLock2Open"));
            Assert.Equal(drawing.m_Sprites[0], drawing.m_Triggers[0].sprite);
            TestGame.NoExceptions();
        }

        [Fact]
        public void RotatingLocksOpenWhenEveryPartPointsRight()
        {
            Launch();
            // Pipes of four turns, keys 1 and 0, the second straight (a half turn off is right too).
            System.Action<WaterPipelineLock> pipes = l => { l.m_MaxKey = 4; l.m_Key = new[] { 1, 0 }; l.isStraightPipe = new[] { false, true }; };
            WaterPipelineLock pipeline = OpenPop("WaterPipelineLock", pipes, 2);
            Click(pipeline.m_Triggers[1]);
            Engine.RunSeconds(2);
            Assert.False(GameDataManager.GetOpreationData("WaterPipelineLockOpen"));
            Click(pipeline.m_Triggers[1]);
            Engine.RunSeconds(2);
            Assert.False(GameDataManager.GetOpreationData("WaterPipelineLockOpen"));
            // The first pipe turned once: the water flows through and the lock opens.
            Click(pipeline.m_Triggers[0]);
            Engine.RunSeconds(1.5f);
            Assert.True(GameDataManager.GetOpreationData("WaterPipelineLockOpen"));
            Assert.Equal(1f, pipeline.m_flowImage[7].color.a);
            // A straight pipe of key 2 is right also where it starts, half a turn off.
            pipeline = OpenPop<WaterPipelineLock>("WaterPipelineLock3", l => { pipes(l); l.m_Key = new[] { 1, 2 }; }, 2);
            Click(pipeline.m_Triggers[0]);
            Engine.RunSeconds(1.5f);
            Assert.True(GameDataManager.GetOpreationData("WaterPipelineLock3Open"));

            // Another pipeline skipped for 2 gold: the pipes snap to their key and the water flows.
            pipeline = OpenPop("WaterPipelineLock2", pipes, 2);
            Game.DataManager.Gold = 5;
            pipeline.SwitchBreak();
            Engine.RunSeconds(1.5f);
            Assert.True(Game.DataManager.Gold == 3 && GameDataManager.GetOpreationData("WaterPipelineLock2Open"));
            Assert.Equal(-90f, pipeline.m_Triggers[0].rectTransform.localEulerAngles.z - 360f, 1);

            // The safe's dial of four: one turn is wrong, two open it.
            SafePop safe = OpenPop<SafePop>("SafePop", l => { l.m_MaxKey = 4; l.m_Key = new[] { 2 }; }, 1);
            Click(safe.m_Triggers[0]);
            Engine.RunSeconds(1);
            Assert.False(GameDataManager.GetOpreationData("SafePopOpen"));
            Click(safe.m_Triggers[0]);
            Assert.True(GameDataManager.GetOpreationData("SafePopOpen"));
            TestGame.NoExceptions();
        }

        [Fact]
        public void SafeDepositBoxOpensOnItsTurnsAndSpinsBackOnWrongOnes()
        {
            Launch();
            // Key: right, right, left (trigger 0 turns right, 1 left).
            SafeDepositBoxLock box = OpenPop<SafeDepositBoxLock>("SafeDepositBoxLock", l => { l.m_Key = "001"; l.m_Power = 30; }, 2);
            RectTransform dial = box.m_Trans;
            // Left, left, right is wrong; a fourth turn spins the dial back to zero.
            foreach (int turn in new[] { 1, 1, 0, 0 })
            {
                Click(box.m_Triggers[turn]);
                Engine.RunSeconds(0.3f);
            }
            Engine.RunSeconds(1.5f);
            Assert.False(GameDataManager.GetOpreationData("SafeDepositBoxLockOpen"));
            Assert.Equal(0f, dial.localEulerAngles.z, 1);
            // Right, right, left opens it.
            foreach (int turn in new[] { 0, 0, 1 })
            {
                Click(box.m_Triggers[turn]);
                Engine.RunSeconds(0.3f);
            }
            Assert.True(GameDataManager.GetOpreationData("SafeDepositBoxLockOpen"));
            Assert.Equal(60f, dial.localEulerAngles.z, 1);

            // A box left to be opened by hand: a turn past its key is wrong and spins the dial back.
            box = OpenPop<SafeDepositBoxLock>("SafeDepositBoxLock2", l => { l.m_Key = "001"; l.m_Power = 30; l.isAuto = false; }, 2);
            foreach (int turn in new[] { 0, 0, 1, 0 })
            {
                Click(box.m_Triggers[turn]);
                Engine.RunSeconds(0.3f);
            }
            Engine.RunSeconds(1.5f);
            Assert.Equal(0f, box.m_Trans.localEulerAngles.z, 1);
            TestGame.NoExceptions();
        }

        [Fact]
        public void KeyCopierAndCabinetDoTheirPartInTheMission()
        {
            Mission1 mission = Launch();
            Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
            // The key copier needs the key selected: without it nothing is made.
            CopyKeyGetOrItem copier = Object.Instantiate(GameHost.MakePrefab("tg_prefabs", "CopyKeyGetOrItem"), mission.transform).GetComponent<CopyKeyGetOrItem>();
            copier.m_OperationName = "PCCopyKey";
            copier.m_NeedItemName = "M7Key";
            copier.m_keyImage.fillAmount = 0;
            copier.Init();
            Click(copier);
            Engine.RunSeconds(2);
            Assert.False(GameDataManager.GetOpreationData("PCCopyKey"));
            Assert.Equal(0f, copier.m_keyImage.fillAmount);
            // With the key: the copy fills in and the step is saved.
            BagItem key = bag.GetItem(GameDataManager.GetItemInfo("M7Key"), false);
            Click(key);
            Click(copier);
            Engine.RunSeconds(2);
            Assert.True(GameDataManager.GetOpreationData("PCCopyKey") && bag.IsContain("M7Key"));
            Assert.True(copier.m_keyImage.fillAmount == 1f && !copier.m_touchImage.raycastTarget);

            // The cabinet opens dry; its tap shows the water, which is gone again on close.
            CabinetPop cabinet = Object.Instantiate(GameHost.MakePrefab("tg_prefabs", "CabinetPop"), mission.transform).GetComponent<CabinetPop>();
            cabinet.GetWater.SetActive(false);
            cabinet.Btn_Open();
            Assert.True(cabinet.gameObject.activeSelf && !cabinet.GetWater.activeSelf);
            cabinet.GetWaterFuction();
            Assert.True(cabinet.GetWater.activeSelf);
            cabinet.Btn_Close();
            Assert.False(cabinet.gameObject.activeSelf || cabinet.GetWater.activeSelf);
            TestGame.NoExceptions();
        }
    }
}
