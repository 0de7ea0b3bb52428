/*
 * Pan popup where selected bag items are added one click at a time until four ingredients reach
 * exact amounts: water once, egg three times, soybean powder four times and shredded beef twice.
 * IClickPan checks which item is selected, advances that item's counter and picture, and raises
 * index when the item reaches its amount. Going past any amount empties the pan and starts over.
 * When index reaches 4, the items leave the bag and PCM10AddAllRight is saved, which Init uses to
 * rebuild the finished pan.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class PanMgrPop : BagPopBase
    {
        public Image[] m_Beef;
        public Image m_Egg;
        public Image AddWater;
        public Image AddSoybean;
        public Image BridSeed;
        public Image AddBut;
        private Window_Bag bag;
        /// <summary>
        /// Click counts for each ingredient. Each must land exactly on its target, because one more
        /// click triggers the reset at the end of IClickPan.
        /// </summary>
        private int AddBeef=0;
        private int AddSoyabeanIndex = 0;
        private int AddEgg = 0;
        private int AddWaters = 0;
        /// <summary>
        /// Soybean powder is refused until this is set by water; the reset clears it.
        /// </summary>
        private bool IsWaterOn = false;
        /// <summary>
        /// Counts ingredients that have reached their target; 4 completes the dish.
        /// </summary>
        private int index = 0;
        public override void Init(params string[] paramter)
        {
            // A finished pan is rebuilt with every ingredient shown and the beef pieces clickable.
            if (GameDataManager.GetOpreationData("PCM10AddAllRight") == true)//已配置
            {
                AddBut.gameObject.SetActive(false);
                for (int a = 0; a<m_Beef.Length; a++)
                {
                    m_Beef[a].Show();
                    m_Beef[a].raycastTarget = true;
                }
                m_Egg.Show();
                AddWater.Show();
                AddSoybean.Show();
            }
            // Checked after the finished state, so a saved bird seed flag overrides it: the
            // ingredients are hidden and BridSeed is made clickable instead.
            if (GameDataManager.GetOpreationData("PCM10GetBridSeed") == true)
            {
                for (int a = 0; a < m_Beef.Length; a++)
                {
                    m_Beef[a].Hide();
                    m_Beef[a].raycastTarget = false;
                }
                m_Egg.Hide();
                AddWater.Hide();
                AddSoybean.Hide();
                BridSeed.Show();
                BridSeed.raycastTarget = true;
            }
            base.Init(paramter);
        }
        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public void IClickPan()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (bag.IsSelect("M1050mlwater") == true)
            {
                // Water completes on its first click. A second click raises AddWaters to 2 and
                // resets the pan.
                AddWaters++;
                AddWater.Show();
                IsWaterOn = true;
                if(GameDataManager.GetOpreationData("PCM10AddWater") == false)
                {
                    GameDataManager.SaveOperationData("PCM10AddWater");
                }
                index++;
            }
            if (bag.IsSelect("M10Egg")==true)
            {
                AddEgg++;
                // The egg fades in: alpha 85/255 after one click, 170/255 after two, and fully
                // shown on the third.
                switch (AddEgg)
                {
                    case 1:
                        m_Egg.color = new Color(1, 1, 1, 85 / 255f);
                        break;
                    case 2:
                        m_Egg.color = new Color(1, 1, 1, 170 / 255f);
                        break;
                }
                
                if (AddEgg == 3)
                {
                    m_Egg.Show();
                    if (GameDataManager.GetOpreationData("PCM10AddEgg") == false)
                    {
                        GameDataManager.SaveOperationData("PCM10AddEgg");
                    }
                    index++;
                }
            }
            if (bag.IsSelect("M10Soyabeanpowder")==true)
            {
                // Returning here also skips the overflow and completion checks below for this
                // click.
                if (IsWaterOn == false)
                {
                    Window_Chat.ChargeStartChat("282", false);
                    return;
                }
                AddSoyabeanIndex++;
                // Alpha rises in steps of 63, 126 and 190 out of 255, and the powder is fully
                // shown on the fourth click.
                switch (AddSoyabeanIndex)
                {
                    case 1:
                        AddSoybean.color = new Color(1, 1, 1, 63 / 255f);
                        break;
                    case 2:
                        AddSoybean.color = new Color(1, 1, 1, 126 / 255f);
                        break;
                    case 3:
                        AddSoybean.color = new Color(1, 1, 1, 190 / 255f);
                        break;
                }
                if (AddSoyabeanIndex ==4)
                {
                    AddSoybean.Show();
                    if (GameDataManager.GetOpreationData("PCM10AddSoyabeanpowder") == false)
                    {
                        GameDataManager.SaveOperationData("PCM10AddSoyabeanpowder");
                    }
                    index++;
                }
                
            }
            if (bag.IsSelect("M10Beefshredded")==true)
            {
                AddBeef++;
                // The first beef click shows pieces 0 to 2 and the second shows the rest from 3
                // on, so m_Beef needs at least three entries.
                if (AddBeef==1)
                {
                    for (int a = 0; a <= 2; a++)
                    {
                        m_Beef[a].Show();
                    }
                }
                else if (AddBeef == 2)
                {
                    for (int a = 3; a <m_Beef.Length; a++)
                    {
                        m_Beef[a].Show();
                    }
                    if (GameDataManager.GetOpreationData("PCM10AddBeef") == false)
                    {
                        GameDataManager.SaveOperationData("PCM10AddBeef");
                    }
                    index++;
                }
            }
            // One click past any target clears every ingredient and counter, including index, and
            // plays chat 281. Example: a fourth egg makes AddEgg 4 and empties the pan.
            if(AddEgg>3||AddSoyabeanIndex>4||AddBeef>2||AddWaters>1)
            {
                AddWater.Hide();
                m_Egg.Hide();
                AddSoybean.Hide();
                for(int a = 0; a < m_Beef.Length; a++)
                {
                    m_Beef[a].Hide();
                }
                IsWaterOn = false;
                AddEgg = 0;
                AddSoyabeanIndex = 0;
                AddBeef = 0;
                AddWaters = 0;
                index = 0;
                Window_Chat.ChargeStartChat("281", false);
            }
            // Example: water once, egg three times, soybean powder four times after the water, and
            // beef twice, with no extra clicks, gives index 4.
            if (index == 4)
            {
                for (int a = 0; a < m_Beef.Length; a++)
                {
                    m_Beef[a].raycastTarget = true;
                }
                bag.DeleteItem("M1050mlwater");
                bag.DeleteItem("M10Egg");
                bag.DeleteItem("M10Soyabeanpowder");
                bag.DeleteItem("M10Beefshredded");
                GameDataManager.SaveOperationData("PCM10AddAllRight");
                AddBut.gameObject.SetActive(false);
            }
        }
    }
}
